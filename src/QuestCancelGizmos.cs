/*
 * Component with an empty OnDrawGizmos hook, so it draws no gizmos.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class QuestCancelGizmos : MonoBehaviour
{
    private void OnDrawGizmos()
    {
    }
}
