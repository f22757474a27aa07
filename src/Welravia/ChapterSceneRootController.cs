/*
 * Chapter scene root controller. All of its behaviour comes from ChapterSceneRootControllerBase.
 */
using UnityEngine;
using UnityEngine.UI;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using UniRx;

namespace Welravia {
    public class ChapterSceneRootController : ChapterSceneRootControllerBase {
    }
}
