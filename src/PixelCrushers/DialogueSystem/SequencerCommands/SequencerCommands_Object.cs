/*
 * Sequencer commands that act on scene objects, looked up through MMTools.GetObject by an
 * ObjectType and a name. Item creation and destruction and the object fades use coroutine Starts
 * that yield on a helper or view coroutine, so those commands stop only once that work finishes.
 * MoveItem starts its own coroutine and stops at the end of it. The rest do their work and stop
 * inside Start. When a looked-up object is missing, the commands log and stop, except
 * SetObjectStatus, which writes the status to Lua instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Welravia;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using PolyNav;
using uFrame.Kernel;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    /// <summary>
    /// 아이템을 생성합니다. 
    ///
    /// Parameters:
    /// 1. 아이템 이름
    ///
    /// 2. (optional) 생성 위치가 될 오브젝트 (ex. PlayerPatima_00, Jennifer). 기본값 : 아이템 이름
    ///
    /// 3. (optional) DirectionIndex : 아이템이 바라 보는 방향. Direction.cs 를 참조해 입력해주세요.(0 : 좌상단, 1 : 우상단, 2 : 우하단, 3 : 좌하단) 기본값 : 0
    /// 
    /// 4. (optional) doFadeIn : 페이드 인 할지 여부. 페이드 인 : true,  즉시 표시 : false. 기본값 : 이벤트 중이면 true
    /// </summary>
    [AddComponentMenu("")] // Use wizard instead
    public class SequencerCommandCreateItem : MMSequencerCommand
    {
        public SequencerCommandCreateItem() : base() 
        {
            
        }
    
        /// <summary>
        /// CreateItem(Key) places Key at an object also named Key with direction 0 and fades in
        /// only during GameStatus.Event; CreateItem(Key, Door, 2, false) places it at Door with
        /// direction 2 and no fade.
        /// </summary>
        public IEnumerator Start()
        {
            Debug.Log("CreateItem");
            
            // Object Init
            var objType = ObjectType.Item;

            var objName = this.GetParameter(0);
            var posName = this.GetParameter(1, objName);
            // The position object's type is inferred from its name rather than given as a
            // parameter.
            var posType = MMTools.GetObjectType(posName);

            // Here direction is index 2 and fade is index 3, the reverse of Appear's full form,
            // where fade comes before direction.
            var directionIndex = this.GetParameterAs<int>(2, 0);
            // The default comes from the game status at the moment this line runs.
            var fadeIn = GetParameterAsBool(3, MMTools.GameManager.GameStatus == GameStatus.Event ? true : false);
            
            Debug.LogFormat("ObjName : {0}, PosType : {1}, PosName : {2}, fadeIn : {3}, directionIndex : {4}", objName, posType, posName, fadeIn, directionIndex);
            
            // The command stays alive until CreateObject's coroutine completes, and only then
            // calls Stop.
            yield return StartCoroutine(MMHelper.Instance.CreateObject(objType, objName, posType, posName, fadeIn, directionIndex));

            Stop();
            Debug.Log("CreateItem End");
        }
    }
    
    [AddComponentMenu("")]
    public class SequencerCommandDestroyItem : MMSequencerCommand
    {
        public SequencerCommandDestroyItem() : base() 
        {
            
        }
        
        /// <summary>
        /// A missing item only produces a warning; the command still finishes normally.
        /// </summary>
        public IEnumerator Start()
        {
            Debug.Log("[DestroyItem]");
            
            var objType = ObjectType.Item;
            var objName = this.GetParameter(0);
            var goObj = MMTools.GetObject(objType, objName);
            // Read after the lookup; fadeOut defaults to true only while the game status is Event.
            var fadeOut = GetParameterAsBool(1, MMTools.GameManager.GameStatus == GameStatus.Event ? true : false);
            
            Debug.LogFormat("ObjType : {0}, ObjName : {1}, fadeOut : {2}", objType, objName, fadeOut);
            
            if (goObj != null)
            {
                var baseObjectView = goObj.GetComponent<BaseObjectView>();
                // Waits for the view's DestroySelf coroutine, so the command keeps running until
                // DestroySelf finishes.
                yield return StartCoroutine(baseObjectView.DestroySelf(fadeOut));
            }
            else
            {
                Debug.LogWarningFormat("DestroyItem failed. {0} could not be found. ", objName);
            }
            
            Debug.Log("DestroyItem End");
            Stop();
        }
    }

    /// <summary>
    /// 아이템의 방향을 설정합니다.
    ///
    /// Parameters:
    /// 1. 아이템 이름
    ///
    /// 2. DirectionIndex : 아이템이 바라 보는 방향. Direction.cs 를 참조해 입력해주세요.(0 : 좌상단, 1 : 우상단, 2 : 우하단, 3 : 좌하단) 기본값 : 0
    /// </summary>
    [AddComponentMenu("")]
    public class SequencerCommandSetItemDirection : SequencerCommand
    {
        /// <summary>
        /// Checks run in order: direction value, item object, BaseItemView component. The first
        /// failure logs an error and stops without changing anything.
        /// </summary>
        public void Start()
        {
            Debug.Log("[ItemDirection]");

            var itemName = this.GetParameter(0);
            // A missing direction defaults to 0; Enum.IsDefined below rejects any int that
            // ObjectDirection doesn't declare.
            var directionInt = this.GetParameterAsInt(1, 0);

            Debug.LogFormat("itemName : {0}, directionIndex : {1}", itemName, directionInt);

            // Direction 인덱스. Direction에 없는 값일 경우 에러
            if (!Enum.IsDefined(typeof(ObjectDirection), directionInt))
            {
                Debug.LogError("wrong direction input : " + directionInt);
                Debug.Log("ItemDirection End");
                Stop();
                return;
            }
            
            var tempObj = MMTools.GetObject(ObjectType.Item, itemName);
            if (tempObj == null)
            {
                Debug.LogError("goItem not exist : " + itemName);
                Debug.Log("ItemDirection End");
                Stop();
                return;
            }
            var baseItemView = tempObj.GetComponent<BaseItemView>();
            if (baseItemView == null)
            {
                Debug.LogError("no baseItemView component : " + itemName);
                Debug.Log("ItemDirection End");
                Stop();
                return;
            }
            baseItemView.SetDirection((ObjectDirection)directionInt);
            Debug.Log("ItemDirection End");
            Stop();
        }    
    }
    
    /// <summary>
    /// 특정 타겟 포지션으로 아이템을 순간이동 시킨다.
    ///
    /// Parameters:
    /// 1. 이동시킬 아이템 객체 이름
    ///
    /// 2. 타겟 오브젝트 이름 (ex. PlayerPatima_00, Jennifer)
    ///
    /// 3. DirectionIndex : 아이템이 바라 보는 방향. Direction.cs 를 참조해 입력해주세요.(0 : 좌상단, 1 : 우상단, 2 : 우하단, 3 : 좌하단) 기본값 : 0
    /// </summary>
    [AddComponentMenu("")]
    public class SequencerCommandSetItemPosition : SequencerCommand
    {
        /// <summary>
        /// Position is copied before the direction is checked, so an undeclared direction still
        /// moves the item and only logs an error.
        /// </summary>
        public void Start()
        {
            Debug.Log("ItemPosition");

            var itemName = this.GetParameter(0);
            var targetObjName = this.GetParameter(1);
            // The target's ObjectType is inferred from its name.
            var posType = MMTools.GetObjectType(targetObjName);
            var directionIndex = this.GetParameterAsInt(2, 0);

            Debug.LogFormat("itemName : {0}, targetType : {1}, targetObject : {2}, direction : {3}", itemName, posType.ToString(), targetObjName, directionIndex);

            var itemGoObj = MMTools.GetObject(ObjectType.Item, itemName);
            if (itemGoObj == null)
            {
                Debug.LogError("character not exist : " + itemName);
                Stop();
                return;
            }

            var targetGoObj = MMTools.GetObject(posType, targetObjName);
            if (targetGoObj == null)
            {
                Debug.LogError("target not exist : " + targetObjName);
                Stop();
                return;
            }
            
            // DirectionIndex 설정
            var itemView = itemGoObj.GetComponent<BaseItemView>();
            var tempIsoTransform = targetGoObj.GetComponent<Assets.UltimateIsometricToolkit.Scripts.Core.IsoTransform>();
            // Uses the target's isometric position from its IsoTransform.
            itemView.SetPosition(tempIsoTransform.Position);
            if (Enum.IsDefined(typeof(ObjectDirection), directionIndex))
            {
                itemView.SetDirection((ObjectDirection)directionIndex);
            }
            else
            {
                Debug.LogError("Should not occur!!. direction is out of range. direction : " + directionIndex);
            }

            Stop();
            Debug.Log("ItemPosition End");
        }
    }
    
    /// <summary>
    /// 특정 타겟 포지션으로 아이템을 이동시킨다.
    ///
    /// Parameters:
    /// 1. 이동시킬 아이템 객체 이름
    ///
    /// 2. 타겟 오브젝트 이름 (ex. PlayerPatima_00, Jennifer)
    ///
    /// 3. (optional) 이동 시간
    ///
    /// 4. (optional) 가속 여부
    /// </summary>
    [AddComponentMenu("")]
    public class SequencerCommandMoveItem : SequencerCommand
    {
        /// <summary>
        /// Checks the item, the target and both IsoTransform components, stopping on the first
        /// failure. On success Start does not stop; MoveSequence calls Stop when the move ends.
        /// </summary>
        public void Start()
        {
            Debug.Log("MoveItem");

            // Parameter1
            var itemName = this.GetParameter(0);
            var itemGoObj = MMTools.GetObject(ObjectType.Item, itemName);
            
            // Parameter2
            var targetObjName = this.GetParameter(1);
            var targetObjType = MMTools.GetObjectType(targetObjName);
            var targetGoObj = MMTools.GetObject(targetObjType, targetObjName);
            
            Debug.LogFormat("itemName : {0}, targetObjName : {1}", itemName, targetObjName);
            
            
            if (itemGoObj == null)
            {
                Debug.LogError("item not exist : " + itemName);
                Stop();
                return;
            }
            if (targetGoObj == null)
            {
                Debug.LogError("target not exist : " + targetObjName);
                Stop();
                return;
            }
            
            // Set to target's position
            var itemIsoObj = itemGoObj.GetComponent<Assets.UltimateIsometricToolkit.Scripts.Core.IsoTransform>();
            if (itemIsoObj == null)
            {
                Debug.LogError("no component : IsoObject");
                Stop();
                return;
            }
            var targetIsoObj = targetGoObj.GetComponent<Assets.UltimateIsometricToolkit.Scripts.Core.IsoTransform>();
            if (targetIsoObj == null)
            {
                Debug.LogError("no component : IsoObject");
                Stop();
                return;
            }
            var targetPos = targetIsoObj.Position;
            
            // Parameter3 : optional
            var duration = this.GetParameterAsFloat(2); 
            // A missing flag reads as false, which gives a linear move.
            var doAccel = this.GetParameterAsBool(3);

            StartCoroutine(MoveSequence(itemIsoObj, targetPos, duration, doAccel));
        }

        /// <summary>
        /// Each frame adds Time.smoothDeltaTime to elapsed, takes step = elapsed / duration,
        /// squares it when doAccel is set, and lerps from the start position. For example, with
        /// duration 2 and elapsed 1, step is 0.5, so the item is halfway; with acceleration it is
        /// 0.25, a quarter of the way.
        /// </summary>
        IEnumerator MoveSequence(Assets.UltimateIsometricToolkit.Scripts.Core.IsoTransform curIsoPos, Vector3 newPos, float duration, bool doAccel)
        {
            Debug.Log("Start MoveSequence");
            float elapsed = 0;
            // The start is captured once, so every lerp runs from the same origin.
            var oldPos = curIsoPos.Position;
            while (elapsed < duration)
            {
                elapsed += Time.smoothDeltaTime;
                float step = elapsed / duration;
                if (doAccel) { step *= step; }
                // Clamp01 stops the last frame, where elapsed can pass duration, from overshooting
                // the target.
                var isoPos = Vector3.Lerp(oldPos, newPos, Mathf.Clamp01(step));
                curIsoPos.Position = isoPos;
                yield return null;
            }
            
            // Ends exactly on the target, including when duration is 0 or negative and the loop
            // never ran.
            curIsoPos.Position = newPos;
            
            Debug.Log("End MoveSequence");
            Stop();
        }
    }
    
    /// <summary>
    /// Generates an event command to change the player character.
    /// </summary>
    [AddComponentMenu("")]
    public class SequencerCommandChangePlayer : SequencerCommand
    {
        /// <summary>
        /// Only a name that PlayableCharacter declares is accepted, and Enum.IsDefined with a
        /// string compares case-sensitively. SetPlayerCharacterCommand is published only when the
        /// name differs from the Lua Player actor's PlayerCharacter field.
        /// </summary>
        public void Start()
        {
            Debug.Log("[ChangePlayer]");
            
            var targetPlayerCharacter = this.GetParameter(0);
           
            Debug.Log("targetPlayerCharacter : " + targetPlayerCharacter);

            if (!Enum.IsDefined(typeof(PlayableCharacter), targetPlayerCharacter))
            {
                Debug.LogErrorFormat("{0} is not playable character", targetPlayerCharacter);
                Stop();
                return;
            }
            
            var curPlayerCharacter = DialogueLua.GetActorField("Player", "PlayerCharacter").AsString;
            
            Debug.Log("curPlayerCharacter : " + curPlayerCharacter);
            // string.Equals compares ordinally and case-sensitively; equal names only log a
            // warning.
            if (!string.Equals(curPlayerCharacter, targetPlayerCharacter))
            {
                uFrameKernel.Instance.Publish(new SetPlayerCharacterCommand
                {
                    PlayerCharacter = GetParameter(0).ConvertStringToEnum<PlayableCharacter>()
                });
            }
            else
            {
                Debug.LogWarning("The current player and the target player are same.");
            }
            
            Debug.Log("ChangePlayer End");
            Stop();
        }
    }
    
    [AddComponentMenu("")]
    public class SequencerCommandFadeInObject : MMSequencerCommand
    {
        public SequencerCommandFadeInObject() : base() 
        {
            
        }
        
        /// <summary>
        /// Parameters are an ObjectType name, an object name and an optional duration that defaults
        /// to 1.5. Waits on the view's FadeIn coroutine; a missing object only logs a warning.
        /// </summary>
        public IEnumerator Start()
        {
            Debug.Log("FadeIn");
            
            // Parameter1
            var objType = GetParameter(0).ConvertStringToEnum<ObjectType>();
            
            // Parameter2
            var objName = this.GetParameter(1);
            
            // Parameter3
            var duration = this.GetParameterAsFloat(2, 1.5f);
            
            var goObj = MMTools.GetObject(objType, objName);

            Debug.LogFormat("ObjType : {0}, ObjName : {1}, Duration : {2}", objType, objName, duration);
            
            if ( goObj != null)
            {
                yield return StartCoroutine(goObj.GetComponent<BaseObjectView>().FadeIn(duration));
            }
            else
            {
                Debug.LogWarningFormat("FadeIn failed. {0} could not be found. ", objName);
            }
            
            Debug.Log("FadeIn End");
            Stop();
        }
    }
    
    [AddComponentMenu("")]
    public class SequencerCommandFadeOutObject : MMSequencerCommand
    {
        public SequencerCommandFadeOutObject() : base() 
        {
            
        }
        
        /// <summary>
        /// Mirrors FadeInObject, but waits on BaseObjectView.FadeOut, with the same parameters and
        /// the same 1.5 default.
        /// </summary>
        public IEnumerator Start()
        {
            Debug.Log("FadeOut");
            
            // Parameter1
            var objType = GetParameter(0).ConvertStringToEnum<ObjectType>();
            
            // Parameter2
            var objName = this.GetParameter(1);
            
            // Parameter3
            var duration = this.GetParameterAsFloat(2, 1.5f);
            
            var goObj = MMTools.GetObject(objType, objName);
            
            Debug.LogFormat("ObjType : {0}, ObjName : {1}, Duration : {2}", objType, objName, duration);
            
            if ( goObj != null)
            {
                yield return StartCoroutine(goObj.GetComponent<BaseObjectView>().FadeOut(duration));
            }
            else
            {
                Debug.LogWarningFormat("FadeOut failed. {0} could not be found. ", objName);
            }
            
            Debug.Log("FadeOut End");
            Stop();
        }
    }

    [AddComponentMenu("")]
    public class SequencerCommandSetObjectStatus : SequencerCommand
    {
        /// <summary>
        /// Skips all work when the Lua actor field Status already equals the requested value; for
        /// example, with 2 stored, SetObjectStatus(NPC, X, 2) stops at once. Status defaults to 0
        /// when the parameter is absent.
        /// </summary>
        public void Start()
        {
            Debug.Log("[SetObjectStatus]");

            // Param
            var objType = GetParameter(0).ConvertStringToEnum<ObjectType>();
            var objName = this.GetParameter(1);
            var status = this.GetParameterAsInt(2, 0);
            
            Debug.LogFormat("objType : {0}, objName : {1}, status : {2}", objType, objName, status);

            // duplicated object dialogue case, cancel processing the same object status dialogue.
            var curStatus = DialogueLua.GetActorField(objName, "Status");
            if (curStatus.AsInt == status)
            {
                Debug.Log("Same status! terminate function.");
                Stop();
                return;
            }

            // Get the gameObject
            var goObj = MMTools.GetObject(objType, objName);
            // With no object in the scene, the status is written straight to the Lua actor field;
            // otherwise it is set on the view's BaseObject.
            if (goObj == null)
            {
                Debug.LogWarning("Could not find obj : " + objName);
                DialogueLua.SetActorField(objName, "Status", status);
            }
            else
            {
                goObj.GetComponent<BaseObjectView>().BaseObject.Status = status;
            }
            
            Stop();
        }
    }
    
    [AddComponentMenu("")]
    public class SequencerCommandSetObjectActive : SequencerCommand
    {
        /// <summary>
        /// A missing third parameter reads as false, so SetObjectActive(NPC, X) deactivates the
        /// object.
        /// </summary>
        public void Start()
        {
            Debug.Log("[SetObjectActive]");
            
            // Param1
            var objType = GetParameter(0).ConvertStringToEnum<ObjectType>();
            
            // Param2
            var objName = this.GetParameter(1);
            
            // Param3
            var isActive = this.GetParameterAsBool(2);
            
            Debug.LogFormat("objType : {0}, objName : {1}", objType, objName);

            var goObj = MMTools.GetObject(objType, objName);
            
            if (goObj != null)
            {
                goObj.SetActive(isActive);
            }
            else
            {
                Debug.LogWarningFormat("{0} Could not be found", objName);
            }
            
            Debug.Log("SetObjActive End");
            Stop();
        }
    }
}
