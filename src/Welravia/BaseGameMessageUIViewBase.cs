/*
 * Links a message-list view to the GameMessagePieceCollection of its BaseGameMessageUIViewModel.
 * Unless _BindGameMessagePieceCollection is cleared, Bind hands the collection to
 * BindToViewCollection along with three hooks. GameMessagePieceCollectionCreateView builds one
 * view per item model, and the Added and Removed hooks, empty here, run as views join or leave.
 * The parent transform and the _GameMessagePieceCollectionViewFirst flag are passed through as the
 * last two arguments.
 */
using TMPro;
using uFrame.MVVM;
using uFrame.MVVM.Attributes;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Services;
using uFrame.MVVM.Views;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;
using System;

namespace Welravia
{
    public class BaseGameMessageUIViewBase : BaseUIView
    {
        /// <summary>
        /// This Transform is passed to BindToViewCollection as the parent for the views it creates
        /// from the collection.
        /// </summary>
        [UFGroup("GameMessagePieceCollection")]
        [FormerlySerializedAs("_GameMessagePieceCollectionparent")]
        [SerializeField()]
        [HideInInspector()]
        protected Transform _GameMessagePieceCollectionParent;

        /// <summary>
        /// Passed unchanged as the final argument of BindToViewCollection. FormerlySerializedAs
        /// keeps values saved under the older field name.
        /// </summary>
        [UFGroup("GameMessagePieceCollection")]
        [SerializeField()]
        [FormerlySerializedAs("_GameMessagePieceCollectionviewFirst")]
        [HideInInspector()]
        protected bool _GameMessagePieceCollectionViewFirst;

        /// <summary>
        /// Defaults to true. When false, Bind skips the collection binding, so this class creates
        /// no child views.
        /// </summary>
        [HideInInspector()]
        [UFToggleGroup("GameMessagePieceCollection")]
        public bool _BindGameMessagePieceCollection = true;
        
        
        
        public override string DefaultIdentifier
        {
            get
            {
                return base.DefaultIdentifier;
            }
        }
        
        public override Type ViewModelType
        {
            get
            {
                return typeof(BaseGameMessageUIViewModel);
            }
        }
        
        public BaseGameMessageUIViewModel BaseGameMessageUI
        {
            get
            {
                return (BaseGameMessageUIViewModel)this.ViewModelObject;
            }
        }
        
        protected override void InitializeViewModel(ViewModel model)
        {
            // This view has no inspector values to copy into the model, so only the base
            // initialization runs.
            base.InitializeViewModel(model);
        }
        
        public override void Bind()
        {
            base.Bind();
            if ((this._BindGameMessagePieceCollection == true))
            {
                // The view passes itself as the owner along with the collection, the create, added
                // and removed hooks, the parent transform and the ordering flag.
                this.BindToViewCollection(this, this.BaseGameMessageUI.GameMessagePieceCollection, this.GameMessagePieceCollectionCreateView, this.GameMessagePieceCollectionAdded, this.GameMessagePieceCollectionRemoved, this._GameMessagePieceCollectionParent, _GameMessagePieceCollectionViewFirst);
            }
        }
        
        /// <summary>
        /// Create the view for viewModel in GameMessagePieceCollection
        /// </summary>
        public virtual uFrame.MVVM.Views.ViewBase GameMessagePieceCollectionCreateView(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            // Defaults to InstantiateView with the item's own model. An override may build the
            // view differently.
            return this.InstantiateView(viewModel);
        }
        
        /// <summary>
        /// view added from GameMessagePieceCollection
        /// </summary>
        public virtual void GameMessagePieceCollectionAdded(uFrame.MVVM.Views.ViewBase view)
        {
        }
        
        /// <summary>
        /// RemovedView from GameMessagePieceCollection
        /// </summary>
        public virtual void GameMessagePieceCollectionRemoved(uFrame.MVVM.Views.ViewBase view)
        {
        }
    }
}
