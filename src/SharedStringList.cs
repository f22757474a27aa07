/*
 * Behavior Designer shared variable holding a string list; a List<string> converts implicitly into
 * a new one.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;



public class SharedStringList : SharedVariable<List<string>>
{
	public static implicit operator SharedStringList(List<string> value) { var sharedVariable = new SharedStringList(); sharedVariable.Value = value; return sharedVariable; }
}
