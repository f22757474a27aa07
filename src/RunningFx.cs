/*
 * Swaps a behaviour tree's external behaviour among five runtime copies of one asset, moving to
 * the next copy on each press of an on-screen button. The ScrollRect subclass adds nothing to its
 * base.
 */
using UnityEngine;
using UnityEngine.Events;

public class MMScrollRect : UnityEngine.UI.ScrollRect
{
    public MMScrollRect() : base()
    {
    }
}

public class TestBehavior : MonoBehaviour
{
    public BehaviorDesigner.Runtime.BehaviorTree behaviorTree;
    public BehaviorDesigner.Runtime.ExternalBehavior externalBehaviorTree;

    private BehaviorDesigner.Runtime.ExternalBehavior[] externalPool;
    private int index;

    public void Awake()
    {
        externalPool = new BehaviorDesigner.Runtime.ExternalBehavior[5];
        for (var i = 0; i < externalPool.Length; ++i)
        {
            externalPool[i] = Instantiate(externalBehaviorTree);
        }
    }

    public void OnGUI()
    {
        if (GUILayout.Button("Assign"))
        {
            // The tree is disabled before the swap and enabled after it, so it restarts on the
            // newly assigned copy.
            behaviorTree.DisableBehavior();
            behaviorTree.ExternalBehavior = externalPool[index];
            behaviorTree.EnableBehavior();

            // The index wraps after the last copy, so the fifth press uses index 4 and the next
            // uses 0 again.
            index = (index + 1) % (externalPool.Length);
        }
    }
}
