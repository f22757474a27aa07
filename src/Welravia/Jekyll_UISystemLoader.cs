/*
 * Loader subclass whose Load override only defers to Jekyll_UISystemLoaderBase.Load, adding no
 * work before or after it.
 */
using UnityEngine;
using DG.Tweening;

namespace Welravia
{
    public class Jekyll_UISystemLoader : Jekyll_UISystemLoaderBase
    {
        public Jekyll_UISystemLoader() : base()
        {

        }
        public override void Load()
        {
            base.Load();
        }
    }
}
