/*
 * Component with an empty OnDrawGizmos hook, so it draws no gizmos.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class PositionGizmos : MonoBehaviour
{ 
    private void OnDrawGizmos()
    {
    }
}
