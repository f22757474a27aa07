/*
 * Builds and maintains the gallery's list of illustration items. LoadIllustItems empties the
 * gallery view model's collection, then creates one item view model per IllustData key from the
 * game data manager, filling in enum types, purchase state and price. ResetIllustItems and
 * UnlockAllPurchasedIllusts only walk that collection, so they affect nothing until a load has
 * run. Unlocks are sent as UnlockIllustCommand through the gallery view model.
 */
using System.Collections.Generic;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using Welravia;
using GameDataEditor;
using uFrame.Json;
using UnityEngine;

namespace Welravia
{
	public class BaseIllustGalleryUIController : BaseIllustGalleryUIControllerBase
	{
        /// <summary>
        /// Filled by the uFrame container, and required before LoadIllustItems, which uses it to
        /// create and initialize every item view model.
        /// </summary>
        [Inject]
		public BaseIllustItemController baseIllustItemController;
		
		public override void LoadIllustItems(BaseIllustGalleryUIViewModel baseIllustUI)
		{
			base.LoadIllustItems(baseIllustUI);

			List<string> dataKeyList;
			GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.IllustData, out dataKeyList);

			// Clearing first keeps a repeated load from duplicating items.
			baseIllustUI.IllustItemCollection.Clear();
			for(int i = 0; i < dataKeyList.Count; i++)
			{
				GDEIllustDataData tempData = new GDEIllustDataData(dataKeyList[i]);
				
				if(tempData == null)
				{
					continue;
				}

				// add illust item
				BaseIllustItemViewModel baseIllustItemVM = baseIllustItemController.CreateBaseIllustItem();
				baseIllustItemController.InitializeBaseIllustItem(baseIllustItemVM);

				baseIllustItemVM.GDEIllustData = tempData;
				baseIllustItemVM.AcquisitionType = MMTools.ConvertStringToEnum<AcquisitionType>(tempData.acquisitionType);
				baseIllustItemVM.IllustType = MMTools.ConvertStringToEnum<IllustType>(tempData.illustType);

				baseIllustItemVM.IAPProductKey = baseIllustItemVM.GDEIllustData.illustID;
				// Only Gold items can count as purchased; for any other type the && stops before
				// the storage lookup, so IsPurchased stays false.
				baseIllustItemVM.IsPurchased = baseIllustItemVM.AcquisitionType == AcquisitionType.Gold && 
				                               EncryptedStorage.IsNCVMPurchased(baseIllustItemVM.IAPProductKey);

				// Gold items read their price from stored product info keyed by illustID; every
				// other acquisition type gets the fixed 9999.
				if(baseIllustItemVM.AcquisitionType == AcquisitionType.Gold)
				{
					baseIllustItemVM.Price = EncryptedStorage.GetNCVMProductInfo(baseIllustItemVM.IAPProductKey).price;
				}
				else
				{
					baseIllustItemVM.Price = 9999;
				}

				Debug.LogFormat( "Added Item {0}, isUnlocked : {1}, isPurchased : {2}", baseIllustItemVM.GDEIllustData.illustID, 
				                (baseIllustItemVM.GDEIllustData.isUnlocked == true) ? "True" : "False",
				                (baseIllustItemVM.IsPurchased == true) ? "True" : "False");

				baseIllustUI.IllustItemCollection.Add(baseIllustItemVM);
			}
		}

		public override void ResetIllustItems(BaseIllustGalleryUIViewModel baseIllustUI)
		{
			base.ResetIllustItems(baseIllustUI);

			for(int i = 0; i < baseIllustUI.IllustItemCollection.Count; i++)
			{
				// Calls ResetAll on the GDE record of each loaded item.
				baseIllustUI.IllustItemCollection[i].GDEIllustData.ResetAll();

			}
		}

		public override void UnlockAllPurchasedIllusts(BaseIllustGalleryUIViewModel baseIllustUI)
		{
			base.UnlockAllPurchasedIllusts(baseIllustUI);

			for(int i = 0; i < baseIllustUI.IllustItemCollection.Count; i++)
			{
				BaseIllustItemViewModel BaseIllustItemVM = baseIllustUI.IllustItemCollection[i];

				// All four tests must hold: Gold acquisition, the acquisitionCondition Lua
				// expression evaluating true, purchased, and not yet unlocked; items already
				// unlocked are skipped.
				if(BaseIllustItemVM.AcquisitionType == AcquisitionType.Gold && 
				   PixelCrushers.DialogueSystem.Lua.IsTrue(BaseIllustItemVM.GDEIllustData.acquisitionCondition) && 
				   BaseIllustItemVM.IsPurchased == true &&
				   BaseIllustItemVM.GDEIllustData.isUnlocked == false)
				{
					baseIllustUI.Execute( new UnlockIllustCommand() { 
						IllustID = BaseIllustItemVM.GDEIllustData.illustID 
					});
				}
			}
		}

		public override void UnlockIllust(BaseIllustGalleryUIViewModel baseIllustUI, UnlockIllustCommand cmd)
		{
		}
	}
}
