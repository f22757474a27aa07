/*
 * Static trigger helpers that read event progress from quest fields in the Dialogue System's Lua
 * data.
 */
using System.Linq;
using PixelCrushers.DialogueSystem;

/*
 * 이벤트 확인에 사용되는 트리거 함수 클래스
 */

public static class EventTools
{

      public static bool IsEventCompletedAtLeastOnce(string eventMainName)
      {
          return DialogueLua.GetQuestField(eventMainName, "IsCompletedAtLeastOnce").AsBool;
      }
      
      
      public static bool IsEventEntryCompletedAtLeastOnce(string eventMainName, int entryNum)
      {
          var str=DialogueLua.GetQuestField(eventMainName, "EntryCompletedAtLeastOnceList").AsString;
          if (string.IsNullOrEmpty(str) == true)
          {
              return false;
          }
          
          // The field is a comma-separated list. For example, "1,3,12" with entryNum 3 gives true
          // and with 2 gives false. Items are compared exactly, so " 3" would not match.
          return str.Split(',').Contains(entryNum.ToString());
      }
      
      public static bool IsEventUnlocked(string questMainName)
      {
          return DialogueLua.GetQuestField(questMainName, "IsEventUnlocked").AsBool;
      }
}
