/*
 * Routes five game command types from the event bus to virtual handlers: main menu status actions,
 * normal status actions, game status changes, returning to the previous status, and ad requests.
 * The handlers here are empty, so none of these commands has any effect until a subclass overrides
 * the matching handler. The subscriptions exist only once Setup has run.
 */
using System;
using UniRx;
using uFrame.Kernel;
using UnityEngine;

namespace Welravia
{
    public class GameServiceBase : SystemServiceMonoBehavior
    {
        public override void Setup () {
            base.Setup ();

            OnEvent<AddActionToMainMenuStatusActionCommand>().Subscribe(AddActionToMainMenuStatusActionCommandHandler);
            OnEvent<AddActionToNormalStatusActionCommand>().Subscribe(AddActionToNormalStatusActionCommandHandler);
            OnEvent<GameStatusChangeCommand>().Subscribe(GameStatusChangeCommandHandler);
            OnEvent<GameStatusChangeToPrevStatusCommand>().Subscribe(GameStatusChangeToPrevStatusCommandHandler);
            OnEvent<RequestAdsCommand>().Subscribe(RequestAdsCommandHandler);
        }

        /// <summary>
        /// This is an override point; left as is, the command is dropped without any effect.
        /// </summary>
        public virtual void AddActionToMainMenuStatusActionCommandHandler(AddActionToMainMenuStatusActionCommand data)
        {

        }

        public virtual void AddActionToNormalStatusActionCommandHandler(AddActionToNormalStatusActionCommand data)
        {

        }

        public virtual void GameStatusChangeCommandHandler(GameStatusChangeCommand data)
        {
                
        }

        public virtual void GameStatusChangeToPrevStatusCommandHandler(GameStatusChangeToPrevStatusCommand data)
        {
                
        }

        public virtual void RequestAdsCommandHandler(RequestAdsCommand data)
        {
                
        }

    }
}
