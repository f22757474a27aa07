/*
 * Item view type with no members of its own; all behaviour comes from its base.
 */
using UnityEngine;
using Welravia;

namespace Welravia
{
    public class BaseNonInteractableItemView : BaseNonInteractableItemViewBase
    {
    }
}
