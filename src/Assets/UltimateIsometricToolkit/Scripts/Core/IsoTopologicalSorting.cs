/*
 * Gives each registered object a draw depth by building a graph of which objects stand in front of
 * which and walking it depth-first. Sort rebuilds every edge, then calls Visit on each object, and
 * Visit writes depths from a counter shared across the whole walk.
 */
using System.Collections.Generic;
using Assets.UltimateIsometricToolkit.Scripts.Utils;
using UnityEngine;

namespace Assets.UltimateIsometricToolkit.Scripts.Core
{
    [System.Serializable, AddComponentMenu("UIT/Sorting/IsoTopoligical Sorting")]
    public class IsoTopologicalSorting : SortingStrategy
    {

		private List<IsoTransform> _entities = new List<IsoTransform>();
		private float depthCounter; 
		/// <summary>
		/// visitState and edgeIndex run parallel to _entities by index, with one entry per
		/// registered object.
		/// </summary>
		private List<VisitMark> visitState = new List<VisitMark>();
		private List<List<int>> edgeIndex = new List<List<int>>();
		public override void Resolve(IsoTransform isoTransform)
        {
            var pos = Isometric.IsoToUnitySpace(isoTransform.Position);
            pos.z = isoTransform.transform.position.z;
            isoTransform.transform.position = pos;

            if (!_entities.Contains(isoTransform))
            {
                _entities.Add(isoTransform);
                visitState.Add(VisitMark.None);
                edgeIndex.Add(new List<int>());
            }
        }

        public override IEnumerable<IsoTransform> Entities { get { return _entities; } }

        public override void Remove(IsoTransform isoTransform)
        {
            if (_entities.Remove(isoTransform))
            {
                // Dropping the last entry is enough because Sort resets both parallel lists by
                // index, so only their length has to match _entities.
                visitState.RemoveAt(visitState.Count-1);
                edgeIndex.RemoveAt(edgeIndex.Count-1);
            }
            else
            {
                Debug.LogError("thst isoTrnasform not exist in entities");
            }
        }

        public override void Sort()
        {
			depthCounter = 300;
            for (int i = 0; i < _entities.Count; i++)
			{
				visitState[i] = VisitMark.None;
				edgeIndex[i].Clear();
                for (int j = 0; j < _entities.Count; j++)
				{
                    // An edge from i to j means that i stands in front of j.
                    if (_entities[i].IsInFrontOf(_entities[j]))
					{
                        edgeIndex[i].Add(j);
					}
				}
			}

            for (int i = 0; i < _entities.Count; i++)
			{
				Visit(i);
			}
        }
		private void Visit(int index)
		{
			if (visitState[index] == VisitMark.Complete)
			{
				return;
			}
            if (visitState[index] == VisitMark.Temp)
			{
				// Reaching an object that is still Temp means a cycle. The walk carries on, so the
				// order inside that cycle follows visiting order.
				Debug.LogError("Entities contain cyclic graph. entity : " + _entities[index].name);
				return;
			}
            visitState[index] = VisitMark.Temp;
			// Objects behind are finished first and take the higher depths. If A is in front of B,
			// B gets 300 and A gets 299.
			for (int i = 0; i < edgeIndex[index].Count; i++)
			{
				Visit(edgeIndex[index][i]);
			}
            visitState[index] = VisitMark.Complete;
            _entities[index].Depth = depthCounter;
			depthCounter--;
		}
        public enum VisitMark{
            None,
            Temp,
            Complete
        }
    }

}
