/*
 * Gives a new relation entry its starting state: StoneNum -1, QuestMainName and GDEData null,
 * IsUnlocked false.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.IOC;
using Welravia;

namespace Welravia
{
	public class RelationInfo : RelationInfoBase
	{
		public RelationInfo()
		{
		    	StoneNum = -1;
		    	QuestMainName = null;
		    	IsUnlocked = false;
		    	GDEData = null;
		}
	}
}
