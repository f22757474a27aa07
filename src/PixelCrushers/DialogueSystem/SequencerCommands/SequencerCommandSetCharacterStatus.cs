/*
 * Sets an object's status by building a Lua call to SetObjectStatus with three string arguments
 * and running it through the Dialogue System's Lua interpreter. Each argument is escaped and
 * wrapped in double quotes. This keeps names or statuses containing quotes, backslashes or line
 * breaks inside a single Lua string literal.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using Welravia;


namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  

  public class SequencerCommandSetCharacterStatus : SequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandSetCharacterStatus(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      Debug.Log("[SetObjStatus]");
      ObjectType objType = MMTools.ConvertStringToEnum<ObjectType>(GetParameter(0));
      string objName = GetParameter(1);
      string status = GetParameter(2);

      Debug.LogFormat("objType : {0}, objName : {1}, Status : {2}", objType, objName, status);

      StringBuilder builder = new StringBuilder();
      // For type Character, name Guard and status Angry, the built expression is return
      // SetObjectStatus("Character", "Guard", "Angry").
      builder.AppendFormat("return SetObjectStatus({0}, {1}, {2})",
        "\"" + EscapeLuaString(objType.ToString()) + "\"",
        "\"" + EscapeLuaString(objName) + "\"",
        "\"" + EscapeLuaString(status) + "\"");
      Debug.Log("luaExpresstion : " + builder.ToString());
      Lua.Run(builder.ToString());

      Debug.Log("SetObjStatus End");
      base.Stop();

    }

    private static string EscapeLuaString(string value)
    {
      // Null and empty values both become an empty string, which produces "" as that Lua argument.
      if (string.IsNullOrEmpty(value))
      {
        return string.Empty;
      }

      // Backslashes are escaped first so that the backslashes added for quotes are not doubled
      // again. For example, a"b becomes a\"b; escaping quotes first would instead yield a\\"b,
      // which ends the Lua string early.
      return value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r");
    }
  }
}
