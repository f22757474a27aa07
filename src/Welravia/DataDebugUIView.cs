/*
 * Debug panel whose Bind wires four buttons to handlers. Saving and the full data reset go out as
 * published commands, while the currency and saved-product resets call EncryptedStorage directly
 * instead of going through commands.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class DataDebugUIView : DataDebugUIViewBase
    {
        public Button btnGameDataSave;
		public Button btnGameDataReset;
        public Button btnCurrencyReset;
        public Button btnAllSavedProductInEncryptedStorageReset;

        public override void Bind()
        {
            base.Bind();
            UGUIExtensions.BindButtonToHandler(this, btnGameDataSave, OnGameDataSaveClicked);
			UGUIExtensions.BindButtonToHandler(this, btnGameDataReset, OnGameDataResetClicked);
            UGUIExtensions.BindButtonToHandler(this, btnCurrencyReset, OnCurrencyResetClicked);
            UGUIExtensions.BindButtonToHandler(this, btnAllSavedProductInEncryptedStorageReset, OnAllSavedProductInEncryptedStorageResetClicked);
        }
        
        private void OnGameDataSaveClicked()
        {
            Publish(new SaveAllDataCommand());
        }
        
		private void OnGameDataResetClicked()
        {
            // The reset is published in debug mode and then immediately followed by a load, so
            // data is reloaded right after it is cleared.
            Publish(new ResetAllDataCommand{DebugMode = true});
            Publish(new LoadAllDataCommand());
        }
        
		private void OnCurrencyResetClicked()
        {
            // Unlike the save and full reset, this acts at once through a static call, with no
            // command published.
            EncryptedStorage.ResetCurrency();
        }
        
        private void OnAllSavedProductInEncryptedStorageResetClicked()
        {
            EncryptedStorage.ResetAllSavedProductList();
        }
    }
}
