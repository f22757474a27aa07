/*
 * Handles UnlockIllustCommand after the base handler runs. It finds the first collection item
 * whose GDE illustID equals the command's IllustID and sets its isUnlocked flag; an ID with no
 * match changes nothing.
 */
using UnityEngine;
using System.Linq;

namespace Welravia
{
    public class IllustGalleryUIController : IllustGalleryUIControllerBase
    {
        public IllustGalleryUIController() : base()
        {
        }

        public override void UnlockIllust(BaseIllustGalleryUIViewModel baseIllustUI, UnlockIllustCommand cmd)
        {
            base.UnlockIllust(baseIllustUI, cmd);

            var foundIllust = baseIllustUI.IllustItemCollection.FirstOrDefault(item => string.Equals(item.GDEIllustData.illustID, cmd.IllustID));

            if (foundIllust != null)
            {
                foundIllust.GDEIllustData.isUnlocked = true;

                // Only story illustrations trigger GDEDataManager.Save here; other types are
                // flagged but not saved by this method.
                if (foundIllust.IllustType == IllustType.Story)
                {
                    GameDataEditor.GDEDataManager.Save();
                }
            }
        }

    }

}
