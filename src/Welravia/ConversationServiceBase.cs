/*
 * Subscribes to find-valid-conversation commands during setup and passes each one to a virtual
 * handler, which does nothing until a subclass overrides it.
 */
using System;
using Welravia;
using UniRx;
using uFrame.Kernel;
using UnityEngine;


namespace Welravia
{
    public class ConversationServiceBase : SystemServiceMonoBehavior
    {
        public override void Setup()
        {
            base.Setup();
            OnEvent<FindValidConversationCommand>().Subscribe(FindValidConversationCommandHandler);
        }

        public virtual void FindValidConversationCommandHandler(FindValidConversationCommand data)
        {

        }

    }
}
