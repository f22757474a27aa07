/*
 * Keyword bar controller whose initialization override only calls the base version and adds no
 * behaviour.
 */
using UnityEngine;

namespace Welravia
{
    public class KeywordBarController : KeywordBarControllerBase
    {
        public KeywordBarController() : base()
        {

        }

        public override void InitializeKeywordBar(KeywordBarViewModel viewModel)
        {
            base.InitializeKeywordBar(viewModel);
        }
    }

}
