/*
 * Sizes and places the interaction parts of an item that carries a trigger box and a trigger icon,
 * choosing each from the item's current status. Awake caches the trigger-box controller from the
 * _trTriggerBox child and ensures an OverrideActorName component exists. SetupItem lets the base
 * restore the status, then points the actor-name override at the Dialogue System actor.
 * SetupTriggerBox, SetupTriggerIcon and SetupCollider each look for a per-status entry first. When
 * no entry matches, they fall back to values derived from the current sprite or to a "Default"
 * child.
 */
using UnityEngine;
using Welravia;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using PolyNav;
using TMPro;

namespace Welravia
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class BaseInteractableItemView : BaseInteractableItemViewBase
    {
        /// <summary>
        /// Trigger-box controller on the _trTriggerBox child, which supplies the per-status box
        /// entries and the reference box used by the sprite fallback.
        /// </summary>
        protected BaseInteractableItemTriggerBoxVC _baseTriggerBoxVC;
        protected OverrideActorName _overrideActorName;

        public override void Awake()
        {
            
            base.Awake();
            
            _baseTriggerBoxVC = _trTriggerBox.GetComponent<BaseInteractableItemTriggerBoxVC>();
            // GetOrAddComponent means the override component is created when the prefab lacks one,
            // so it is present after Awake.
            _overrideActorName = transform.GetOrAddComponent<OverrideActorName>();
        }

        public override void StatusChanged(int status)
        {
            base.StatusChanged(status);
            
            if (!_isUFrameBindingFinished) return;
            
        }
        
        protected override void SetupOverrideActorName()
        {
            base.SetupOverrideActorName();
            // Guards calls that arrive before Awake has assigned the component.
            if (_overrideActorName == null) return;

            _overrideActorName.internalName = BaseInteractableItem.NameInUnity;
            var actor = DialogueManager.MasterDatabase.GetActor(BaseInteractableItem.NameInUnity);
            if (actor != null)
                _overrideActorName.overrideName = actor.LocalizedName; // 여기선 외부명이 필요
        }

        protected override void InitializeViewComponent()
        {
            base.InitializeViewComponent();
            
            Debug.Log("SetupViewComponent",gameObject);
            
            if (_trTriggerBox != null)
            {
                _baseTriggerBoxVC.Initialize();
            }
        }

        public override void SetupItem()
        {
            // The base call restores Status first, then the actor name is bound to this item.
            base.SetupItem();
            
            SetupOverrideActorName();
        } 
        
        protected virtual void SetupTriggerBox()
        {
            Debug.Log("SetupTriggerBox",gameObject);
            
            BoxCollider2D triggerBox2D = _trTriggerBox.GetOrAddComponent<BoxCollider2D>();
            {
                // The first entry whose objStatus equals the current status is copied into the
                // box, and the method returns at once, so the sprite fallback below is skipped.
                var info = _baseTriggerBoxVC.triggerBoxOffsetInfos;
                if (info != null && info.Length > 0)
                {
                    for (int i = 0; i < info.Length; i++)
                    {
                        if (info[i].objStatus == BaseInteractableItem.Status)
                        {
                            triggerBox2D.offset = info[i].offset;
                            triggerBox2D.size = info[i].size;
                            triggerBox2D.transform.rotation = Quaternion.Euler(info[i].rotation);
                            return;
                        }
                    }
                }
            }

            // Without a sprite there is nothing to measure, so the box keeps whatever size it
            // already had.
            if (_spriteRenderer.sprite == null)
            {
                Debug.Log("sprite is null");
                return;
            }
            
            // A BoxCollider2D added next to a SpriteRenderer is sized by Unity to the sprite
            // bounds. It serves only as a temporary measuring tool and is destroyed at the end.
            var boxCollider2D = gameObject.AddComponent<BoxCollider2D>();
            {
                triggerBox2D.transform.rotation = Quaternion.Euler(Vector3.zero);
                triggerBox2D.offset =  boxCollider2D.offset;
                triggerBox2D.size =  boxCollider2D.size;

                Debug.Log("before triggerBox2D.size : " + triggerBox2D.size,gameObject);
                
                // offsetY is the part of the height removed by the Y damping. With a measured
                // height of 2 and a damping factor of 0.8, offsetY is 0.4, so the centre drops by
                // 0.2 and the box keeps its bottom edge.
                float offsetY = boxCollider2D.size.y * (1f - TRIGGER_BOX_SIZE_OFFSET_Y_DAMPING_PERCENT);
                triggerBox2D.offset = new Vector2(_baseTriggerBoxVC.boxCollider2D.offset.x, _baseTriggerBoxVC.boxCollider2D.offset.y - offsetY/2);
                
                // Each axis is scaled by its damping constant, then raised to its minimum, so very
                // small sprites still get a usable trigger area.
                triggerBox2D.size = new Vector2(Mathf.Max(triggerBox2D.size.x * ITEM_TRIGGER_BOX_SIZE_OFFSET_X_DAMPING_PERCENT, TRIGGER_BOX_SIZE_X_MIN), Mathf.Max(triggerBox2D.size.y * ITEM_TRIGGER_BOX_SIZE_OFFSET_Y_DAMPING_PERCENT,TRIGGER_BOX_SIZE_Y_MIN));
                
                Debug.Log("after triggerBox2D.size : " + triggerBox2D.size,gameObject);

                Destroy(boxCollider2D);
            }
        }

        protected virtual void SetupTriggerIcon()
        {
            Debug.Log("SetupTriggerIcon",gameObject);

            // 여러 상태를 갖는 오브젝트는 해당 상태에 맞는 위치 지정
            Vector3 originalLocalPosition = _trTriggerIcon.localPosition;
            // The icon is reset to the local origin before any per-status offset is applied.
            _trTriggerIcon.localPosition = Vector3.zero;
            
            TriggerIconNewVC triggerIconNewVC = _trTriggerIcon.GetComponent<TriggerIconNewVC>();
            if (triggerIconNewVC == null)
            {
                Debug.LogWarning("Could not find triggerIconVC. please check!",this.gameObject);
                return;
            }
            
            if (triggerIconNewVC.TriggerIconOffsetInfos.Length > 0)
            {
                for (int i = 0; i < triggerIconNewVC.TriggerIconOffsetInfos.Length; i++)
                {
                    // The loop does not break, so if several entries match the status the last one
                    // wins. If none matches, the icon stays at the local origin.
                    if (triggerIconNewVC.TriggerIconOffsetInfos[i].objStatus == BaseInteractableItem.Status)
                    {
                        _trTriggerIcon.localPosition = new Vector3(triggerIconNewVC.TriggerIconOffsetInfos[i].offSetX,
                            triggerIconNewVC.TriggerIconOffsetInfos[i].offSetY, _trTriggerIcon.localPosition.z);
                    }
                }
            }
            else
            {
                // ObjectView의 스프라이트 영역의 y값 위에 위치
                if (_spriteRenderer.sprite != null)
                {
                    // Without offset entries, the icon sits centred above the sprite's world
                    // bounds: top edge (center.y + extents.y) plus TRIGGER_ICON_OFFSET. World
                    // position is used here because bounds are in world space.
                    _trTriggerIcon.position = new Vector3(_spriteRenderer.bounds.center.x, 
                        _spriteRenderer.bounds.center.y + _spriteRenderer.bounds.extents.y + TRIGGER_ICON_OFFSET, 
                        _trTriggerIcon.position.z);
                }
                else
                {
                    // With no entries and no sprite, the icon's original local position is
                    // restored.
                    _trTriggerIcon.localPosition = originalLocalPosition;
                }
            }
        }

        protected virtual void SetupCollider()
        {
            Debug.Log("SetupCollider",gameObject);
            // 아이템을 뛰어넘을 수 있는 오브젝트는 제외
            if (GetComponent<PolyNavObstacle>() != null)
                return;

            // Each child of "Collider" is a collider variant named after a status value. Only one
            // variant is left active.
            Transform trCollider = transform.Find("Collider");
            if (trCollider != null)
            {
                if (trCollider.childCount == 0)
                {
                    Debug.LogError("there is no collider. should make a collider at least");
                    return;
                }

                for (int i = 0; i < trCollider.childCount; i++)
                {
                    trCollider.GetChild(i).gameObject.SetActive(false);
                }

                // The child is matched by the status's ToString text, for example a child named
                // "2" for status 2. If neither that child nor "Default" exists, every variant
                // stays inactive.
                Transform trStatus = trCollider.Find(BaseInteractableItem.Status.ToString());
                if (trStatus != null)
                {
                    trStatus.gameObject.SetActive(true);
                }
                else
                {
                    Transform trDefault = trCollider.Find("Default");
                    if (trDefault != null)
                        trCollider.Find("Default").gameObject.SetActive(true);
                }
            }
        }
    }
}
