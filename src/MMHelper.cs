/*
 * A singleton manager of coroutines for scene scripting: an internet check reported through modal
 * popups, placing, moving and fading out isometric objects, frame-by-frame fades of text, sprites,
 * images and canvas groups, and a fade-to-black move of the player. Each method returns an
 * IEnumerator, so callers must run it with StartCoroutine or yield on it. The object overloads
 * chain: the named-position CreateObject resolves a Vector3 and hands off to the Vector3 overload,
 * and DestroyObject(string) looks up the object type first. Before any creation, an actor found in
 * the dialogue database whose Lua "Status" field is 0 stops the call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameDataEditor;
using Welravia;
using PixelCrushers.DialogueSystem;
using TMPro;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.UI;

public class MMHelper : AutoSingletonManager<MMHelper>
{
    public override void InitManager()
    {
        base.InitManager();
    }

    /// <summary>
    /// Shows a checking popup, waits one frame so the popup appears before the check runs, then
    /// either closes it or replaces it with a failure popup that has a close button for the user.
    /// Exactly one of the callbacks runs afterwards, and either may be null.
    /// </summary>
    public IEnumerator ValidateInternetConnect(Action callbackOnSuccess, Action callbackOnFail = null)
    {
        uFrameKernel.Instance.Publish(new ShowModalPopupCommand()
        {
            Header = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Internet),
            Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_InternetConnectionCheck)
        });
        
        yield return null;
        bool isInternetConnected;

        if (MMTools.IsInternetConnected())
        {
            uFrameKernel.Instance.Publish(new CloseModalPopupCommand());
            isInternetConnected = true;
        }
        else
        {
            uFrameKernel.Instance.Publish(new ShowModalPopupCommand()
            {
                Header = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Internet),
                Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_InternetConnectionFailed),
                Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Close)
            });
            isInternetConnected = false;
        }

        if (isInternetConnected)
        {
            callbackOnSuccess?.Invoke();
        }
        else
        {
            callbackOnFail?.Invoke();
        }
    }

    public IEnumerator CreateObject(ObjectType objType, string objName, ObjectType posType, string posName, bool fadeIn = false, int directionIndex = 1)
    {
        Debug.LogFormat("ObjType : {0}, ObjName : {1}, PosType : {2}, PosName : {3}, isFadeIn : {4}, directionIndex : {5}", objType, objName, posType, posName, fadeIn, directionIndex);
        // Only names found as actors in the dialogue database are checked; any other object skips
        // the status rule.
        var isActorInDB = DialogueManager.MasterDatabase.GetActor(objName) != null;
        if (isActorInDB)
        {
            if (DialogueLua.GetActorField(objName, "Status").AsInt == 0)
            {
                Debug.LogWarning("object's status is Status_0. Can't change status in Status_0");
                yield break;
            }
        }

        // A yield return cannot sit in a try block that has a catch clause, so the try only
        // computes the position and the hand-off happens after it; a failed lookup logs the
        // exception message and ends the coroutine quietly.
        Vector3 iosPosition;
        try
        {
            iosPosition = MMTools.GetIsoPosition(posType, posName);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            yield break;
        }

        // The Vector3 overload repeats the status check, so on this path it runs twice.
        yield return StartCoroutine(CreateObject(objType, objName, iosPosition, fadeIn, directionIndex));
    }

    public IEnumerator CreateObject(ObjectType objType, string objName, Vector3 iosPos, bool fadeIn = false, int directionIndex = 1)
    {
        Debug.LogFormat("ObjType : {0}, ObjName : {1}, iosPosition : {2}, isFadeIn : {3}, directionIndex : {4}", objType, objName, iosPos, fadeIn, directionIndex);
        var isActorInDB = DialogueManager.MasterDatabase.GetActor(objName) != null;
        if (isActorInDB)
        {
            if (DialogueLua.GetActorField(objName, "Status").AsInt == 0)
            {
                Debug.LogWarning("object's status is Status_0. can't change status in Status_0");
                yield break;
            }
        }

        // An object that already exists is moved to the new position rather than created again.
        var goObj = MMTools.GetObject(objType, objName);
        if (goObj == null)
        {
            // directionIndex is cast to ObjectDirection and used only here, so an existing object
            // keeps its current direction.
            goObj = MMTools.CreateObject(objType, objName, iosPos, fadeIn, (ObjectDirection)directionIndex);
            if (goObj == null)
            {
                Debug.LogError("Faild CreateObject. objectName : " + objName);
                yield break;
            }
        }
        //update iso position
        else
        {
            goObj.GetComponent<Assets.UltimateIsometricToolkit.Scripts.Core.IsoTransform>().Position = iosPos;
        }

        // Both new and moved objects end up visible; with fadeIn the caller also waits for the
        // view's fade to finish.
        if (fadeIn)
        {
            yield return StartCoroutine(goObj.GetComponent<BaseObjectView>().FadeIn());
        }
        else
        {
            goObj.GetComponent<BaseObjectView>().SetVisible(true);
        }
    }

    /// <summary>
    /// Looks up the object type from the name alone, then runs the typed overload.
    /// </summary>
    public IEnumerator DestroyObject(string objName)
    {
        yield return StartCoroutine(DestroyObject(MMTools.GetObjectType(objName), objName));
    }

    public IEnumerator DestroyObject(ObjectType objType, string objName)
    {
        Debug.Log("[Disappear]");
        Debug.LogFormat("ObjType : {0}, ObjName : {1}", objType, objName);
        // The object is made to disappear through its view's FadeOut; a name that cannot be found
        // logs a warning and ends without an error.
        var goObj = MMTools.GetObject(objType, objName);
        if (goObj != null)
        {
            yield return StartCoroutine(goObj.GetComponent<BaseObjectView>().FadeOut());
        }
        else
        {
            Debug.LogWarningFormat("disappear failed. {0} could not be found. ", objName);
            yield break;
        }
    }

    /// <summary>
    /// TextMeshProUGUI FadeIn
    /// </summary>
    public IEnumerator FadeIn(TextMeshProUGUI tmp, float duration = 1.5f)
    {
        tmp.gameObject.SetActive(true);
        // Alpha restarts at 0 whatever it was. Each frame adds deltaTime / duration; with 1.5 s at
        // 60 fps that is about 0.011 per frame, so about 90 frames. A duration of 0 makes the step
        // infinite, and the loop ends after one frame.
        tmp.color = new Color(tmp.color.r, tmp.color.g, tmp.color.b, 0);

        while (tmp.color.a < 1)
        {
            tmp.color = new Color(tmp.color.r, tmp.color.g, tmp.color.b, tmp.color.a + Time.deltaTime / duration);
            yield return null;
        }
    }

    /// <summary>
    /// SpriteRenderer FadeIn
    /// </summary>
    public IEnumerator FadeIn(SpriteRenderer spriteRenderer, float duration = 1.5f)
    {
        // The sprite's GameObject and the renderer itself are both switched on, so a hidden sprite
        // can fade in.
        spriteRenderer.gameObject.SetActive(true);
        spriteRenderer.enabled = true;
        spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0);

        while (spriteRenderer.color.a < 1)
        {
            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, spriteRenderer.color.a + Time.deltaTime / duration);
            yield return null;
        }
    }


    /// <summary>
    /// This overload has no default duration, and it only activates the image when it is not
    /// already active and enabled.
    /// </summary>
    public IEnumerator FadeIn(Image img, float durationTime)
    {
        Debug.Log("FadeInImage");
        if (img.isActiveAndEnabled == false)
        {
            img.gameObject.SetActive(true);
            img.enabled = true;
        }
        img.color = new Color(img.color.r, img.color.g, img.color.b, 0);

        while (img.color.a < 1)
        {
            img.color = new Color(img.color.r, img.color.g, img.color.b, img.color.a + Time.deltaTime / durationTime);
            yield return null;
        }
    }

    public IEnumerator FadeIn(CanvasGroup canvasGroup, float duration)
    {
        // The group's GameObject is activated first, so a hidden panel can fade in.
        canvasGroup.gameObject.SetActive(true);
        canvasGroup.alpha = 0;
        while (canvasGroup.alpha < 1)
        {
            canvasGroup.alpha += Time.deltaTime / duration;
            yield return null;
        }
    }


    public IEnumerator FadeInByColor(Image img, float duration)
    {
        if (img.isActiveAndEnabled == false)
        {
            img.gameObject.SetActive(true);
            img.enabled = true;
        }
        // Fades the RGB channels from black to white while keeping alpha, so any tint the image
        // had is discarded. The loop tests only red: all three channels start at 0 and rise by the
        // same step, so they reach 1 together.
        img.color = new Color(0, 0, 0, img.color.a);
        while (img.color.r < 1)
        {
            img.color = new Color(img.color.r + Time.deltaTime / duration, img.color.g + Time.deltaTime / duration, img.color.b + Time.deltaTime / duration, img.color.a);
            yield return null;
        }
    }

    public IEnumerator FadeOut(SpriteRenderer spriteRenderer, float duration = 1.5f)
    {
        spriteRenderer.gameObject.SetActive(true);
        spriteRenderer.enabled = true;
        // Alpha is forced to 1 first, so a sprite that is already partly faded jumps back to
        // opaque. Once alpha reaches 0 the object is left active and enabled.
        spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1);

        while (spriteRenderer.color.a > 0)
        {
            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, spriteRenderer.color.a - Time.deltaTime / duration);
            yield return null;
        }
    }


    public IEnumerator FadeOut(Image img, float durationTime = 1.5f)
    {
        if (img.isActiveAndEnabled == false)
        {
            img.gameObject.SetActive(true);
            img.enabled = true;
        }
        // As with the sprite, the image restarts at full opacity before fading.
        img.color = new Color(img.color.r, img.color.g, img.color.b, 1);

        //alpha = 1 ->0
        while (img.color.a > 0)
        {
            img.color = new Color(img.color.r, img.color.g, img.color.b, img.color.a - Time.deltaTime / durationTime);
            yield return null;
        }
    }

    public IEnumerator FadeOut(CanvasGroup canvasGroup, float duration = 1.5f)
    {
        // Unlike the other fade-outs, this one does not activate the GameObject; a group on an
        // inactive object gets no visible change.
        canvasGroup.alpha = 1;
        while (canvasGroup.alpha > 0)
        {
            canvasGroup.alpha -= Time.deltaTime / duration;
            yield return null;
        }
    }

    public IEnumerator FadeOutByColor(Image img, float duration = 1.5f)
    {
        if (img.isActiveAndEnabled == false)
        {
            img.gameObject.SetActive(true);
            img.enabled = true;
        }
        // The mirror of FadeInByColor: white to black at the same alpha, with the loop again
        // testing only red.
        img.color = new Color(1, 1, 1, img.color.a);
        while (img.color.r > 0)
        {
            img.color = new Color(img.color.r - Time.deltaTime / duration, img.color.g - Time.deltaTime / duration, img.color.b - Time.deltaTime / duration, img.color.a);
            yield return null;
        }
    }

    /// <summary>
    /// Static, so any MonoBehaviour can start it. The steps are: a 1 s fade to black, moving the
    /// player while the screen is black, a 0.3 s pause, then a 1 s clear, about 2.3 s in all. Each
    /// wait matches its filter's Duration, so the move happens only once the screen is fully dark.
    /// </summary>
    public static IEnumerator ReturnPlayerToPos(Transform canclePos)
    {
        Debug.Log("ReturnPlayerToPos");

        uFrameKernel.EventAggregator.Publish(new SetColorFilterCommand()
        {
            Type = ColorFilterType.Full,
            Color = Color.black,
            Duration = 1f
        });
        yield return new WaitForSeconds(1f);

        // canclePos must carry an IsoTransform; only its isometric position is copied to the
        // player, not its Unity transform.
        MMTools.Player.isoTransform.Position = canclePos.GetComponent<Assets.UltimateIsometricToolkit.Scripts.Core.IsoTransform>().Position;
        yield return new WaitForSeconds(0.3f);

        uFrameKernel.EventAggregator.Publish(new ClearColorFilterCommand()
        {
            Duration = 1f
        });
        yield return new WaitForSeconds(1f);
    }
}
