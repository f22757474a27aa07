/*
 * Pairs a UI Toggle with a list of integers. Neither value is serialized: Serialize writes an
 * empty object and Deserialize reads nothing.
 */
using System.Collections.Generic;
using uFrame.Serialization;
using uFrame.Json;
using uFrame.MVVM;
using UnityEngine.UI;

namespace Welravia
{
	public class QuestElementBase : uFrame.MVVM.IJSonSerializable
	{

		/// <summary>
		/// A scene component reference, held only in memory.
		/// </summary>
		private Toggle _ElementToggle;

		private List<int> _EntryCompletedAtLeastOnceList;
		public Toggle ElementToggle
		{
			get { return _ElementToggle; }
			set { _ElementToggle = value; }
		}

		public List<int> EntryCompletedAtLeastOnceList
		{
			get { return _EntryCompletedAtLeastOnceList; }
			set { _EntryCompletedAtLeastOnceList = value; }
		}
		public virtual string Serialize()
		{
			JSONClass wrapper = new JSONClass();
			return wrapper.ToString();
		}

		public virtual void Deserialize(string json)
		{
		}

	}
}
