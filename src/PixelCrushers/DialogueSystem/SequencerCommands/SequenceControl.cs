/*
 * Each class here is a sequencer command that turns its parameters into an effect request and ends
 * inside its own Start. The five Fx commands build a command object (GenerateFxCommand,
 * GenerateFxToTargetCommand, ControlFxCommand or ClearFxCommand) and publish it through
 * uFrameKernel.EventAggregator, so whatever subscribes to that type does the actual work. The
 * three rain commands skip the event bus and call CameraFxControllerVC on the main camera
 * directly. None of them waits for the effect: Stop follows right after the publish or call.
 */
using GameDataEditor;
using Welravia;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandGenerateFx : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("GenerateFx");
            // Parameters map in order to Name, FxName, x, y, PlayOnAwake and LoopDelay; for
            // example GenerateFx(a, b, 1.5, -2, true, 0.5) publishes Name a, FxName b, Position
            // (1.5, -2, 0), PlayOnAwake true and LoopDelay 0.5.
            var cmd = new GenerateFxCommand();
            cmd.Name = this.GetParameter(0);
            cmd.FxName = this.GetParameter(1);
            // Only x and y are read from parameters, so z always stays 0.
            var tempVec3 = Vector3.zero;
            tempVec3.x = this.GetParameterAsFloat(2);
            tempVec3.y = this.GetParameterAsFloat(3);

            cmd.Position = tempVec3;
            cmd.PlayOnAwake = this.GetParameterAsBool(4);
            cmd.LoopDelay = this.GetParameterAsFloat(5);

            Debug.LogFormat("name : {0}, fxName : {1}, pos : {2}, playOnAwake : {3}, loopDelay : {4}", cmd.Name, cmd.FxName, cmd.Position, cmd.PlayOnAwake, cmd.LoopDelay);
            uFrameKernel.EventAggregator.Publish(cmd);

            Debug.Log("GenerateFx End");
            Stop();
        }
    }

    public class SequencerCommandGenerateFxToTarget : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("GenerateFxToTarget");
            // Same parameter layout as GenerateFx, except that parameters 2 and 3 give an
            // ObjectType and an object name, and the GameObject they resolve to takes the place of
            // a fixed position.
            var cmd = new GenerateFxToTargetCommand();
            cmd.Name = this.GetParameter(0);
            cmd.FxName = this.GetParameter(1);
            ObjectType targetType = GetParameter(2).ConvertStringToEnum<ObjectType>();
            string targetName = this.GetParameter(3);
            cmd.TargetObject = MMTools.GetObject(targetType, targetName);
            // If the lookup finds nothing, no command is published and the command logs and ends
            // here.
            if (cmd.TargetObject == null)
            {
                Debug.LogFormat("can't find target object. targetType : {0}, targetName : {1}", targetType.ToString(), targetName);
                Stop();
                return;
            }
            cmd.PlayOnAwake = this.GetParameterAsBool(4);
            cmd.LoopDelay = this.GetParameterAsFloat(5);
            Debug.LogFormat("name : {0}, fxName : {1}, targetType : {2}, targetName : {3}, playOnAwake : {4}, loopDelay : {5}", cmd.Name, cmd.FxName, targetType.ToString(), targetName, cmd.PlayOnAwake, cmd.LoopDelay);
            uFrameKernel.EventAggregator.Publish(cmd);

            Debug.Log("GenerateFxToTarget End");
            Stop();
        }
    }

    public class SequencerCommandPlayFx : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("[PlayFx]");
            var cmd = new ControlFxCommand();
            cmd.ObjectName = this.GetParameter(0);
            // PlayFx and StopFx publish the same ControlFxCommand type and differ only in this
            // string.
            cmd.ControlCommand = "play";
            
            Debug.LogFormat("objName : {0}, controlCommand : {1}", cmd.ObjectName, cmd.ControlCommand);
            uFrameKernel.EventAggregator.Publish(cmd);

            Debug.Log("PlayFx End");
            Stop();
        }
    }
    
    public class SequencerCommandStopFx : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("StopFx");
            var cmd = new ControlFxCommand();
            cmd.ObjectName = this.GetParameter(0);
            cmd.ControlCommand = "stop";
            
            Debug.LogFormat("objName : {0}, controlCommand : {1}", cmd.ObjectName, cmd.ControlCommand);
            uFrameKernel.EventAggregator.Publish(cmd);

            Debug.Log("StopFx End");
            Stop();
        }
    }

    public class SequencerCommandClearFx : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("ClearFx");
            // Published with no fields set, so it carries no name or target.
            var cmd = new ClearFxCommand();
            
            uFrameKernel.EventAggregator.Publish(cmd);

            Debug.Log("ClearFx End");
            Stop();
        }
    }

    public class SequencerCommandCreateRainFx : SequencerCommand
    {
        public void Start()
        {
            // Works on the main camera's CameraFxControllerVC component directly rather than
            // through the event aggregator.
            Camera.main.GetComponent<CameraFxControllerVC>().SetRainFxToCamera();
            Stop();
        }
    }
    
    public class SequencerCommandClearRainFx : SequencerCommand
    {
        public void Start()
        {
            Camera.main.GetComponent<CameraFxControllerVC>().ClearRainFx();
            Stop();
        }
    }
    
    public class SequencerCommandControlRainFx : SequencerCommand
    {
        public void Start()
        {
            // Both values go unchanged to RainControl; a missing parameter reads as 0.
            var startFlag = this.GetParameterAsInt(0);
            var duration = this.GetParameterAsFloat(1);
            Camera.main.GetComponent<CameraFxControllerVC>().RainControl(startFlag, duration);
            Stop();
        }
    }
}
