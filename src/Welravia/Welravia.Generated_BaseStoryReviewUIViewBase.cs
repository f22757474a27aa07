/*
 * Defines the generated view bases that tie each UI view to its controller. BaseUIViewBase binds
 * the controller's BaseUI and IsActive, so an IsActive change flows through OnIsActiveChanged to
 * the overridable IsActiveChanged. Its AssignFrom copies both values from another controller. The
 * story-review and system-message bases derive from BaseUIView, inheriting that binding and only
 * narrowing ViewModelObject to their own controller type.
 */
using Welravia;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using uFrame.Attributes;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UniRx;
using uFrame.IOC;
using uFrame.Serialization;



namespace Welravia {
    public class BaseUIViewBase : global::uFrame.MVVM.ViewBase {

        public BaseUIController ViewModelObject {
            // The cast throws if the bound view model is of another type.
            get { return (BaseUIController) base.ViewModelObjectDirect; }
            set { base.ViewModelObjectDirect = value; }
        }


        public override void Bind() {
            var data = ViewModelObject;
            // FastBind ties each property to its handler under a fixed numeric key; base.Bind runs
            // after both are registered.
            FastBind(1098505731, data.BaseUI, OnBaseUIChanged);
            FastBind(-53111368, data.IsActive, OnIsActiveChanged);
            base.Bind();
        }

        protected virtual void OnBaseUIChanged(BaseUI value) {
        }

        protected virtual void OnIsActiveChanged(bool value) {
            IsActiveChanged(value);
        }

        public virtual void IsActiveChanged(bool value) {
        }

        public override bool SupportsAssignFrom {
            get { return true; }
        }

        public override void AssignFrom(object source) {

            var casted = source as Welravia.BaseUIController;
            // A source that is not a BaseUIController leaves both values unchanged.
            if (casted != null) ViewModelObject.BaseUI = casted.BaseUI;
            if (casted != null) ViewModelObject.IsActive = casted.IsActive;
        }
    }
    public class BaseStoryReviewUIViewBase : BaseUIView {

        /// <summary>
        /// Hides the inherited property with the story-review controller type; both read the same
        /// ViewModelObjectDirect.
        /// </summary>
        public BaseStoryReviewUIController ViewModelObject {
            get { return (BaseStoryReviewUIController) base.ViewModelObjectDirect; }
            set { base.ViewModelObjectDirect = value; }
        }


        public override bool SupportsAssignFrom {
            get { return true; }
        }

        public override void AssignFrom(object source) {
            base.AssignFrom(source);
        }
    }
    public class BaseSystemMessageUIViewBase : BaseUIView {

        public BaseSystemMessageUIController ViewModelObject {
            get { return (BaseSystemMessageUIController) base.ViewModelObjectDirect; }
            set { base.ViewModelObjectDirect = value; }
        }


        public override bool SupportsAssignFrom {
            get { return true; }
        }

        public override void AssignFrom(object source) {
            base.AssignFrom(source);
        }
    }






}
namespace uFrame.Serialization {
}
namespace uFrame.Kernel.Serialization {
}
