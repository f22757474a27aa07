/*
 * Places each registered object on screen from its isometric position and gives it a draw depth by
 * comparing 3D bounds pairwise. Resolve must register an object before Sort sees it, and the
 * IsInFrontOf extension below decides each comparison Sort makes.
 */
using System.Collections.Generic;
using Assets.UltimateIsometricToolkit.Scripts.Utils;
using UnityEngine;

namespace Assets.UltimateIsometricToolkit.Scripts.Core
{
	[System.Serializable, AddComponentMenu("UIT/Sorting/IsoSize Sorting")]
	public class IsoSizeSorting : SortingStrategy
	{
		private List<IsoTransform> _entities = new List<IsoTransform>();

		public override void Resolve(IsoTransform isoTransform)
		{
			// The Unity z is kept from the current transform, so only x and y come from the
			// isometric conversion.
			var pos = Isometric.IsoToUnitySpace(isoTransform.Position);
			pos.z = isoTransform.transform.position.z;
			isoTransform.transform.position = pos;

			if (!_entities.Contains(isoTransform))
			{
				_entities.Add(isoTransform);
			}
		}

		public override IEnumerable<IsoTransform> Entities { get { return _entities; } }

		public override void Remove(IsoTransform isoTransform)
		{
			_entities.Remove(isoTransform);
		}

		public override void Sort()
		{
			for (int i = 0; i < _entities.Count; i++)
			{
				// Depth starts at 300 and drops by one for each object this one stands in front
				// of, so an object in front of two others ends at 298.
				_entities[i].Depth = 300;
                for (int j = 0; j < _entities.Count; j++)
				{
                    if ((_entities[i] != _entities[j]) && (_entities[i].IsInFrontOf(_entities[j])))
					{
                        _entities[i].Depth -= 1;
					}
				}
			}
		}
	}
	public static class IsoTransformExtension
    {
		/// <summary>
		/// The inequalities are strict, so boxes that only touch on a face do not count as
		/// overlapping.
		/// </summary>
		public static bool IsOverlap(this IsoTransform thisIso, IsoTransform iso)
		{
			return (thisIso.Min.x<iso.Max.x
				&& iso.Min.x<thisIso.Max.x
				&& thisIso.Min.z<iso.Max.z
				&& iso.Min.z<thisIso.Max.z
				&& thisIso.Min.y<iso.Max.y
				&& iso.Min.y<thisIso.Max.y);
		}
		public static bool IsInFrontOf(this IsoTransform thisIso ,IsoTransform iso){
			// Order matters here. Boxes that are apart on x and z in opposite directions are never
			// in front. After that, separation on x or z decides, then separation on y. Boxes that
			// overlap on every axis are in front only if both Min.x and Min.z are smaller.
			if (thisIso.Max.x < iso.Min.x && thisIso.Min.z > iso.Max.z)
			{//left
				return false;
			}
			if (thisIso.Max.z < iso.Min.z && thisIso.Min.x > iso.Max.x)
			{//up
				return false;
			}
			if (thisIso.Max.x < iso.Min.x)
			{//x
				return true;
			}
			if (thisIso.Max.z < iso.Min.z)
			{//z
				return true;
			}
			if (thisIso.Min.x > iso.Max.x)
			{//right
				return false;
			}
			if (thisIso.Min.z > iso.Max.z)
			{//down
				return false;
			}
            if (thisIso.Min.y > iso.Max.y)
            {//up
                return true;
            }
			if (thisIso.Max.y < iso.Min.y)
			{//down
				return false;
			}
			if (thisIso.Min.x < iso.Min.x && thisIso.Min.z < iso.Min.z)
			{
				return true;
			}
			return false;    
		}
    }
}
