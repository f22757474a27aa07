/*
 * Component with an empty OnDrawGizmos hook, so it draws no gizmos.
 */
using UnityEngine;

public class EntranceGizmos : MonoBehaviour
{
    private void OnDrawGizmos()
    {
    }
}
