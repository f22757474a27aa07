/*
 * QTESwipeUI controller whose initialization override only calls the base and adds no behaviour.
 */
using UnityEngine;

namespace Welravia
{

    public class QTESwipeUIController : QTESwipeUIControllerBase
    {
        public QTESwipeUIController() : base()
        {
        }

        public override void InitializeQTESwipeUI(QTESwipeUIViewModel viewModel)
        {
            base.InitializeQTESwipeUI(viewModel);
        }
    }
}
