/*
 * Marks an entrance of a level (a child of _GameSceneRoot/Field/Entrances named Entrance_<level>)
 * with the direction the player faces when placed there.
 */
using UnityEngine;
using Welravia;

public class Entrance : MonoBehaviour
{
    public ObjectDirection direction = ObjectDirection.LeftDown;
}
