/*
 * Base view for an NPC, adding a name label, an optional auto-gossip trigger box and a per-name
 * custom-setting prefab on top of the base character view. SwapCharacter adopts a new body and
 * name, then SetupCharacter rebuilds the custom setting from that name. SetupOverrideActorName
 * feeds the actor's localized name into the label. SetupTriggerBox sizes the NPC trigger collider
 * from a per-status entry or from the body's bounds. Fades and visibility also toggle the name
 * label, and returning to the object pool strips the per-character child and resets both
 * trigger-box controllers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using PixelCrushers.DialogueSystem;
using Anima2D;
using Welravia;
using TMPro;

namespace Welravia
{
    public class BaseNPCView : BaseNPCViewBase
    {
        /// <summary>
        /// Both label fields are reassigned in Awake from the "NameUI/TextName" children, so
        /// inspector values are replaced.
        /// </summary>
        public TextMeshProUGUI textName;
        public Transform nameUI;
        private Transform _trAutoGossipTriggerBox = null;
        private BaseNPCTriggerBoxVC _baseNPCTriggerBoxVC;
        private BaseNPCAutoGossipTriggerBoxVC _baseNPCAutoGossipTriggerBoxVC;

        public override void Awake()
        {
            base.Awake();

            nameUI = transform.Find("NameUI");
            // Awake requires a "NameUI" child holding "TextName" with a TextMeshProUGUI. Without
            // them these lookups throw.
            textName = nameUI.Find("TextName").GetComponent<TextMeshProUGUI>();

            if (_trAutoGossipTriggerBox == null)
            {
                _trAutoGossipTriggerBox = transform.Find("AutoGossipTriggerBox");
            }

            // The auto-gossip box is optional. Its controller is cached only when the child
            // exists.
            if (_trAutoGossipTriggerBox != null)
            {
                _baseNPCAutoGossipTriggerBoxVC =
                    _trAutoGossipTriggerBox.GetComponent<BaseNPCAutoGossipTriggerBoxVC>();
            }

            if (_trTriggerBox != null)
            {
                _baseNPCTriggerBoxVC = _trTriggerBox.GetComponent<BaseNPCTriggerBoxVC>();
            }
        }
        
        public override void SwapCharacter(SwapCharacterInfo playerInfo)
        {
            base.SwapCharacter(playerInfo);
            
            Debug.Log("[SwapCharacter]",gameObject);
            
            // The object name is set before SetupCharacter, because SetupCustomSetting picks its
            // prefab by this name.
            gameObject.name = playerInfo.nameInGame;
            body = playerInfo.body;
            // Passing false keeps the body's local position, rotation and scale relative to this
            // NPC instead of preserving its world placement.
            this.body.SetParent(this.transform, false);
            bodyType = playerInfo.bodyType;
            
            isoTransform.Position = playerInfo.isoPosition;
            
            
            characterAutoAction = body.GetComponent<Anima2dCharacterAutoAction>();
            SetupCharacter(playerInfo.status);
        }
        
        public override void SetupCharacter(int status)
        {
            base.SetupCharacter(status);
            SetupCustomSetting();
        }
        
        protected virtual void SetupCustomSetting()
        {
            Debug.Log("SetupCustomSetting",gameObject);
            // Any earlier CustomSetting is removed first. Destroy is deferred until the end of the
            // frame, so the old child still exists briefly alongside the new one.
            Transform trCustomSetting = transform.Find("CustomSetting");
            if (trCustomSetting != null)
            {
                Destroy(trCustomSetting.gameObject);
            }

            GameObject objCustomSetting =
                Resources.Load<GameObject>("Prefabs/Characters/CustomSettings/" + this.name);
            // NPCs without a matching prefab under Prefabs/Characters/CustomSettings simply get no
            // custom setting.
            if (objCustomSetting == null)
                return;
            GameObject objCustomMask = Instantiate(objCustomSetting);
            objCustomMask.transform.SetParent(this.transform, false);
            objCustomMask.name = "CustomSetting";
        }

        protected override void SetupOverrideActorName()
        {
            base.SetupOverrideActorName();
            
            Debug.Log("SetupOverrideActorName",gameObject);
            if (_overrideActorName == null) return;
            
            _overrideActorName.internalName = BaseNPC.NameInUnity;

            PixelCrushers.DialogueSystem.Actor actor = DialogueManager.MasterDatabase.GetActor(BaseNPC.NameInUnity);
            
            // A missing actor gives an empty override name, and the label below shows that same
            // value, so it is blank.
            if (actor == null)
                _overrideActorName.overrideName = String.Empty;
            else
                _overrideActorName.overrideName = actor.LocalizedName; // 여기선 외부명이 필요

            textName.text = _overrideActorName.overrideName;
        }

        protected override void InitializeViewComponent()
        {
            base.InitializeViewComponent();

            if (_trTriggerBox != null)
            {
                _baseNPCTriggerBoxVC.Initialize();
            }
            
            if (_trAutoGossipTriggerBox != null)
            {
                _baseNPCAutoGossipTriggerBoxVC.Initialize();
            }
        }

        protected override void SetupName()
        {
            base.SetupName();
            
            // The in-game name is set equal to the Unity name.
            BaseNPC.NameInGame = BaseNPC.NameInUnity;
        }

        protected override void SetupTriggerBox()
        {
            if (_trTriggerBox != null)
            {
                bool setup = false;
                // As for items, the first entry matching the current status is applied, and the
                // setup flag skips the body-derived fallback.
                var info = _baseNPCTriggerBoxVC.triggerBoxOffsetInfos;
                if (info != null && info.Length > 0)
                {
                    for (int i = 0; i < this.BaseNPCTriggerBoxVC.triggerBoxOffsetInfos.Length; i++)
                    {
                        if (_baseNPCTriggerBoxVC.triggerBoxOffsetInfos[i].objStatus == BaseNPC.Status)
                        {
                            _baseNPCTriggerBoxVC.boxCollider2D.offset = _baseNPCTriggerBoxVC.triggerBoxOffsetInfos[i].offset;
                            _baseNPCTriggerBoxVC.boxCollider2D.size = _baseNPCTriggerBoxVC.triggerBoxOffsetInfos[i].size;
                            _baseNPCTriggerBoxVC.boxCollider2D.transform.rotation = Quaternion.Euler(_baseNPCTriggerBoxVC.triggerBoxOffsetInfos[i].rotation);
                            setup = true;
                            break;
                        }
                    }
                }

                if (setup == false)
                {
                    // The temporary collider is added to the body, where Unity sizes it from that
                    // object's bounds. It is used only as a measurement and destroyed afterwards.
                    var boxCollider2D = body.gameObject.AddComponent<BoxCollider2D>();
                    {
                        _baseNPCTriggerBoxVC.boxCollider2D.transform.rotation = Quaternion.Euler(Vector3.zero);
                        _baseNPCTriggerBoxVC.boxCollider2D.offset = boxCollider2D.offset;
                        _baseNPCTriggerBoxVC.boxCollider2D.size = boxCollider2D.size;

                        // The box is shortened by the Y damping and shifted down by half the
                        // removed height, so its bottom edge stays put. Each axis is then held at
                        // its minimum size.
                        float offsetY = boxCollider2D.size.y * (1f - TRIGGER_BOX_SIZE_OFFSET_Y_DAMPING_PERCENT);
                        _baseNPCTriggerBoxVC.boxCollider2D.offset = new Vector2(_baseNPCTriggerBoxVC.boxCollider2D.offset.x,
                            _baseNPCTriggerBoxVC.boxCollider2D.offset.y - offsetY / 2);

                        _baseNPCTriggerBoxVC.boxCollider2D.size = new Vector2(Mathf.Max(_baseNPCTriggerBoxVC.boxCollider2D.size.x * TRIGGER_BOX_SIZE_OFFSET_X_DAMPING_PERCENT, TRIGGER_BOX_SIZE_X_MIN),
                            Mathf.Max(_baseNPCTriggerBoxVC.boxCollider2D.size.y * TRIGGER_BOX_SIZE_OFFSET_Y_DAMPING_PERCENT, TRIGGER_BOX_SIZE_Y_MIN));

                        Destroy(boxCollider2D);
                    }
                }
            }
        }
        
        public override IEnumerator FadeIn(float duration = 1.5f)
        {
            // The label appears as soon as the fade-in starts. Waiting on StartCoroutine keeps
            // this coroutine running until the base fade ends.
            nameUI.gameObject.SetActive(true);
            yield return StartCoroutine(base.FadeIn(duration));
        }
        
        public override IEnumerator FadeOut(float duration = 1.5f)
        {
            // The label is hidden immediately rather than faded with the body.
            nameUI.gameObject.SetActive(false);
            yield return StartCoroutine(base.FadeOut(duration));
        }
        
        public override void SetVisible(bool visible)
        {
            base.SetVisible(visible);
            
            nameUI.gameObject.SetActive(visible);
        }
        
        protected override void RetrunToObjectPool()
        {
            base.RetrunToObjectPool();
            
            Debug.Log("RetrunToObjectPool",gameObject);
            if (_isObjectPoolObj)
            {
                Debug.Log("bodyType : " + bodyType,gameObject);
                // Pooled NPCs are pushed back under their bodyType key. CustomSetting is then
                // removed, so a later SwapCharacter starts without the previous character's
                // setting.
                ObjectPoolingManager.Instance.PushToObjectPool(bodyType, this.gameObject, this.gameObject.name);

                Transform trCustomSetting = transform.Find("CustomSetting");
                if (trCustomSetting != null)
                {
                    Destroy(trCustomSetting.gameObject);
                }

                // Both trigger-box controllers are reset when present, since the auto-gossip box
                // is optional.
                if (_baseNPCTriggerBoxVC != null)
                    _baseNPCTriggerBoxVC.Reset();
                if (_baseNPCAutoGossipTriggerBoxVC != null)
                    _baseNPCAutoGossipTriggerBoxVC.Reset();
            }
        }
    }
}
