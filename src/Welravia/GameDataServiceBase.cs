/*
 * Hooks five data commands to virtual handlers when the kernel sets up this service: loading and
 * saving Dialogue System data, and loading, saving and resetting all data. Every handler is empty
 * here, so a subclass must override them to do any work.
 */
using uFrame.Kernel;
using UniRx;
using UnityEngine;

namespace Welravia
{
     public class GameDataServiceBase : SystemServiceMonoBehavior{
   public GameDataServiceBase () {
}
      
      public override void Setup(){
         base.Setup();
         // Subscriptions are made in Setup after base.Setup, and each published command of a type
         // calls its handler once.
         this.OnEvent<LoadDSDataCommand>().Subscribe(LoadDSDataCommandHandler);
         this.OnEvent<SaveDSDataCommand>().Subscribe(SaveDSDataCommandHandler);
         this.OnEvent<LoadAllDataCommand>().Subscribe(LoadAllDataCommandHandler);
         this.OnEvent<ResetAllDataCommand>().Subscribe(ResetAllDataCommandHandler);
         this.OnEvent<SaveAllDataCommand>().Subscribe(SaveAllDataCommandHandler);
      }
      
      public virtual  void LoadDSDataCommandHandler(LoadDSDataCommand data){
      }
      
      public virtual  void SaveDSDataCommandHandler(SaveDSDataCommand data){
      }
      
      public virtual  void LoadAllDataCommandHandler(LoadAllDataCommand data){
      }
      
      public virtual  void ResetAllDataCommandHandler(ResetAllDataCommand data){
      }
      
      public virtual  void SaveAllDataCommandHandler(SaveAllDataCommand data){
      }
   }
}
