/*
 * Empty uFrame component that requires a Camera and also runs in edit mode.
 */
using uFrame.Kernel;

using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class CameraFilter : uFrameComponent
{
}
