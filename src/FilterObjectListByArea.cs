/*
 * Behavior tree action that edits a shared list in place, removing each object that has no
 * IsoTransform or whose iso X/Z position lies outside a rectangle, and logs the count before and
 * after.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Assets.UltimateIsometricToolkit.Scripts.Core;

[TaskCategory("Welravia")]
public class FilterObjectListByArea : Action
{

    public SharedGameObjectList objectList;
    public SharedRect filterArea;
    public override TaskStatus OnUpdate()
    {

        if (objectList.Value == null)
        {
            return TaskStatus.Failure;
        }

        Debug.Log(objectList.Value.Count);
        for (int i = 0; i < objectList.Value.Count; i++)
        {
            var iso = objectList.Value[i].GetComponent<IsoTransform>();

            if (iso == null)
            {
                objectList.Value.RemoveAt(i);
                // Stepping i back after RemoveAt keeps the element that shifted into slot i from
                // being skipped.
                i--;
            }
            else
            {
                // The rect's y range is tested against the iso Z coordinate.
                if(!filterArea.Value.Contains(new Vector2(iso.Position.x, iso.Position.z)))
                {
                    objectList.Value.RemoveAt(i);
                    i--;
                }
            }
        }
        Debug.Log(objectList.Value.Count);
        
        return TaskStatus.Success;
    }
}
