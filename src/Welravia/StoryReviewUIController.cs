/*
 * Story review UI controller whose initialization override only calls the base and adds no steps.
 */
using UnityEngine;

namespace Welravia
{
    public class StoryReviewUIController : StoryReviewUIControllerBase
    {
        public StoryReviewUIController() : base()
        {
        }

        public override void InitializeStoryReviewUI(StoryReviewUIViewModel viewModel)
        {
            base.InitializeStoryReviewUI(viewModel);

        }


    }
}
