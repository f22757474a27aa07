/*
 * Trigger warning popup opened by OpenTriggerWarningPopupCommand. Its single confirm button stores
 * true under Key_TriggerWarningAgreement, closes the popup and publishes
 * TriggerWarningPopupEndEvent, which the intro flow follows with the guide popup. There is no
 * decline path, so this view only ever stores true.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia
{
    public class TriggerWarningPopupView : TriggerWarningPopupViewBase
    {
        private Button _agreeButton;

        protected override void Awake()
        {
            base.Awake();

            // The confirm button is found by the child name ButtonConfirm under uiContainer;
            // renaming it in the prefab makes this lookup throw.
            _agreeButton = uiContainer.transform.Find("ButtonConfirm").GetComponent<Button>();
            _uiDepthChangedAction = null;
        }

        // Event 는 Awake 되기 전에 호출되어 버리기 때문에 OnEnable, Start 등에서 Subscribe 해봤자 소용없음.
        // 그래서 [Setup] 선언되어 있는 함수에서 Subscribe 해야 함.
        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<OpenTriggerWarningPopupCommand>().Subscribe(_ => { Show(); }).DisposeWith(this);
        }

        public override void Bind()
        {
            base.Bind();

            this.BindButtonToHandler(_agreeButton, OnAgreeClicked);
        }

        private void OnAgreeClicked()
        {
            ObscuredPrefs.SetBool("Key_TriggerWarningAgreement", true);
            Close();
            this.Publish(new TriggerWarningPopupEndEvent());
        }
    }
}
