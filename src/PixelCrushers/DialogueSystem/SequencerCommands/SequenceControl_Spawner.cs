using System;
using System.Collections;
using System.Collections.Generic;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using Welravia;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    /// <summary>
    /// 캐릭터를 생성합니다. 
    ///
    /// Parameters:
    /// ex.
    /// Appear(NPC, Jennifer, NPC, Norah) // Jennifer appears on the "Norah" position
    /// Appear(NPC, Jennifer) // Jennifer appears on the "Jennifer" position
    /// Appear(Jennifer, Norah, 2) // Jennifer appears on the "Norah" position, direction : 2
    /// Appear(Jennifer, Norah) // Jennifer appears on the "Norah" position, direction : 1
    /// 
    /// 1. ObjectType (ex. NPC, Player, Item)
    ///
    /// 2. 객체 이름 (ex. Jennifer, EvilMom)
    ///
    /// 3. 생성될 위치 오브젝트 타입
    ///
    /// 4. 생성 위치가 될 오브젝트 (ex. PlayerPatima_00, Jennifer)
    ///
    /// 5. (optional) doFadeIn : 페이드 인 할지 여부. 페이드 인 : true,  즉시 표시 : false. 기본값 : 이벤트 중이면 true
    /// 
    /// 6. (optional) DirectionIndex : 캐릭터가 바라 보는 방향. Direction.cs 를 참조해 입력해주세요.(0 : 좌상단, 1 : 우상단, 2 : 우하단, 3 : 좌하단) 기본값 : 1
    /// </summary>
    [AddComponentMenu("")] // Use wizard instead
    public class SequencerCommandAppear : MMSequencerCommand
    {
        public SequencerCommandAppear() : base() 
        {
            
        }
        
        public IEnumerator Start()
        {
            var objType = ObjectType.None;
            var posType = ObjectType.None;
            
            Debug.Log("[Appear]");
            
            var briefVersion = Parameters.Length <= 3 && !Enum.IsDefined(typeof(ObjectType), GetParameter(0));
            
            Debug.Log("brifVersion : " + briefVersion);
            
            // Object Init
            if (briefVersion)
            {
                var objName = GetParameter(0);
                objType = MMTools.GetObjectType(objName);

                var posName = GetParameter(1);
                posType = MMTools.GetObjectType(posName);
                
                var isFadeIn = MMTools.GameManager.GameStatus == GameStatus.Event ? true : false;
                var directionIndex = GetParameterAsInt(2, 1);
                
                Debug.LogFormat("ObjType : {0}, ObjName : {1}, PosType : {2}, PosName : {3}, isFadeIn : {4}, directionIndex : {5}", objType, objName, posType, posName, isFadeIn, directionIndex);
                yield return StartCoroutine(MMHelper.Instance.CreateObject(objType, objName, posType, posName, isFadeIn, directionIndex));
            }
            else
            {
                objType = GetParameter(0).ConvertStringToEnum<ObjectType>();
                var objName = GetParameter(1);

                posType = GetParameter(2) != null ? GetParameter(2).ConvertStringToEnum<ObjectType>() : objType;
                var posName = GetParameter(3, objName);
            
                var isFadeIn = GetParameterAsBool(4, MMTools.GameManager.GameStatus == GameStatus.Event ? true : false);
                var directionIndex = GetParameterAs<int>(5, 1);
            
                Debug.LogFormat("ObjType : {0}, ObjName : {1}, PosType : {2}, PosName : {3}, isFadeIn : {4}, directionIndex : {5}", objType, objName, posType, posName, isFadeIn, directionIndex);
                yield return StartCoroutine(MMHelper.Instance.CreateObject(objType, objName, posType, posName, isFadeIn, directionIndex));
            }

            Stop();
            Debug.Log("Appear End");
        }
    }

    [AddComponentMenu("")]
    public class SequencerCommandDisappear : MMSequencerCommand
    {
        public SequencerCommandDisappear() : base() 
        {
            
        }
    }
}
