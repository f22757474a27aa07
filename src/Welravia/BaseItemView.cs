/*
 * Base view for a sprite-based item. Its visual status is kept in a Dialogue System actor field
 * named "Status". Awake registers the object in the game manager's item collection, and OnDestroy
 * asks for its removal through a published command. Initialize runs SetupItem, which reads the
 * saved status (or 1) into the model. StatusChanged then writes it back to Lua and swaps the
 * sprite from the GDE status entry. It also provides facing flips, alpha fades and visibility
 * toggles.
 */
using UnityEngine;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using System.Collections;
using Anima2D;

namespace Welravia
{
    public class BaseItemView : BaseItemViewBase
    {
        protected SpriteRenderer _spriteRenderer;

        public override void Awake()
        {
            base.Awake();

            Debug.Log("Awake");
            
            _spriteRenderer = GetComponent<SpriteRenderer>();
            
            // The Contains check stops the same object from being listed twice if Awake runs on it
            // again.
            if (!MMTools.GameManager.ItemCollection.Contains(gameObject))
            {
                MMTools.GameManager.ItemCollection.Add(gameObject);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Removal goes through a published command rather than touching the collection
            // directly.
            RemoveItemInGameManagerCollectionCommand command = new RemoveItemInGameManagerCollectionCommand();
            command.CollectionType = CollectionType.Item;
            command.Item = gameObject;
            Publish(command);
        }
        
        public override void Initialize()
        {
            base.Initialize();
            
            SetupItem();
        }
        
        public override void StatusChanged(int status)
        {
            base.StatusChanged(status);
            
            if (!_isUFrameBindingFinished) return;
            
            Debug.Log("status"+status,gameObject);
            // The status is mirrored into the actor's Lua field, so SetupItem can read it back on
            // a later setup.
            DialogueLua.SetActorField(BaseItem.NameInUnity, "Status", status);
            
            // The GDE key is the Unity name joined with the status, for example an item named
            // "Door" at status 2 reads "Door_2".
            GDEObjectStatusDataData gdeObjectStatus = new GDEObjectStatusDataData(BaseItem.NameInUnity + "_" + status);
            SetupSprite(gdeObjectStatus);
        }

        public virtual void SetupItem()
        {
            // Actors absent from the master database have no saved field to read, so they start at
            // status 1.
            int status = DialogueManager.MasterDatabase.GetActor(BaseItem.NameInUnity) != null ? DialogueLua.GetActorField(BaseItem.NameInUnity, "Status").AsInt : 1;
            BaseItem.Status = status;
        }

        public virtual void SetupSprite(GDEObjectStatusDataData gdeObjectStatus)
        {
            // An empty sprite key keeps the current sprite. Otherwise the material is loaded from
            // "SpriteSheet/" under the name of the new sprite's texture.
            if (!string.IsNullOrEmpty(gdeObjectStatus.spriteKey))
            {
                _spriteRenderer.sprite =
                    ResourceManager.GetSpriteByGDEKey(gdeObjectStatus.spriteKey,
                        ResourceManager.CacheLifeTime.None);
                _spriteRenderer.material = ResourceManager.Load<Material>("SpriteSheet/",
                    _spriteRenderer.sprite.texture.name, ResourceManager.CacheLifeTime.None);
            }
        }

        public void FlipToRight(bool flipToRight)
        {
            // Flipping sets x scale to -1. y and z are always forced to 1, so any other scale on
            // this transform is overwritten.
            transform.localScale = flipToRight == false ? new Vector3(1, 1, 1) : new Vector3(-1, 1, 1);
        }
        
        public override IEnumerator FadeIn(float duration = 1.5f)
        {
            base.FadeIn(duration);
            Debug.Log("FadeIn",gameObject);
            // Alpha rises by deltaTime/duration each frame. At 1.5 s and 60 fps that is about
            // 0.011 per frame, roughly 90 frames from 0 to 1.
            while (_spriteRenderer.color.a < 1f)
            {
              _spriteRenderer.color = new Color(_spriteRenderer.color.r, _spriteRenderer.color.g, _spriteRenderer.color.b, _spriteRenderer.color.a + Time.deltaTime / duration);
              yield return null;
            }
        }
        
        public override IEnumerator FadeOut(float duration = 1.5f)
        {
            Debug.Log("FadeOut",gameObject);
            // Mirror of FadeIn: alpha falls by deltaTime/duration per frame until it reaches 0 or
            // below.
            while (_spriteRenderer.color.a > 0f)
            {
                _spriteRenderer.color = new Color(_spriteRenderer.color.r, _spriteRenderer.color.g, _spriteRenderer.color.b, _spriteRenderer.color.a - Time.deltaTime / duration);
                yield return null;
            }
        }

        public override void SetVisible(bool visible)
        {
            Debug.Log("SetVisible " + visible,gameObject);
            if (visible)
            {
                _spriteRenderer.color = new Color(_spriteRenderer.color.r, _spriteRenderer.color.g, _spriteRenderer.color.b, 1f);
            }
            else
            {
                _spriteRenderer.color = new Color(_spriteRenderer.color.r, _spriteRenderer.color.g, _spriteRenderer.color.b, 0f);
            }
        }

        public void SetDirection(ObjectDirection direction)
        {
            // Only Right and RightUp flip the sprite. Every other direction uses the unflipped
            // scale.
            FlipToRight(direction == ObjectDirection.Right || direction == ObjectDirection.RightUp);
        }

        public void SetPosition(Vector3 targetIsoPosition)
        {
            isoTransform.Position = targetIsoPosition;
        }
    }
}
