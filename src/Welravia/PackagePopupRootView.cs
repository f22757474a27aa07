/*
 * Root popup that shows only the child package view whose product ID matches the one named by the
 * last open command. It hides the currency UI while active and shows it again when it becomes
 * inactive.
 */
using UniRx;
using UnityEngine;
using System;
using uFrame.MVVM;
using uFrame.MVVM.Services;

namespace Welravia
{
    public class PackagePopupRootView : PackagePopupRootViewBase
    {
        public PackagePopupView[] packagePopupViews;

        private string _curPackageProductID;

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // The ID is stored before Show so that OnActive can pick the matching child.
            this.OnEvent<OpenPackagePopupCommand>().Subscribe(a => {
                        _curPackageProductID = a.PackageProductID;
                        Show();
                    })
                .DisposeWith(this);
        }

        protected override void OnActive()
        {
            base.OnActive();

            for (int i = 0; i < packagePopupViews.Length; i++)
            {
                // string.Equals is an ordinal, case-sensitive comparison; a null ID matches only a
                // view whose ID is also null.
                if (string.Equals(_curPackageProductID, packagePopupViews[i].rmProductID))
                {
                    packagePopupViews[i].gameObject.SetActive(true);
                }
                else
                {
                    packagePopupViews[i].gameObject.SetActive(false);
                }
            }
            Publish<HideCurrencyUICommand>();
        }

        protected override void OnInactive()
        {
            base.OnInactive();

            for (int i = 0; i < packagePopupViews.Length; i++)
            {
                // After OnActive only the matching view can be active, so hiding the first match
                // is enough.
                if (string.Equals(_curPackageProductID, packagePopupViews[i].rmProductID))
                {
                    packagePopupViews[i].gameObject.SetActive(false);
                    break;
                }
            }
            Publish<ShowCurrencyUICommand>();
        }
    }
}
