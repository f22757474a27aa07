/*
 * Awake copies this GameObject reference and a null into local variables and changes no other
 * state.
 */
using UnityEngine;

public class ExampleClass : MonoBehaviour
{
    void Awake()
    {
        GameObject gam0 = gameObject;
        GameObject gam1 = null;
    }
}
