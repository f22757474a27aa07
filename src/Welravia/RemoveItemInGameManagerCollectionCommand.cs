/*
 * A view model command carrying a CollectionType and a GameObject item.
 */
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using UnityEngine;

namespace Welravia
{
    public class RemoveItemInGameManagerCollectionCommand : ViewModelCommand
    {
        public CollectionType CollectionType { get; set; }
        public GameObject Item { get; set; }
    }
}
