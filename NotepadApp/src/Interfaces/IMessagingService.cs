/*
 * Declares a publish-subscribe contract limited to BaseMessage types: Send delivers a message,
 * while Subscribe and Unsubscribe add and remove one subscriber's handler per message type.
 */
using CommunityToolkit.Mvvm.Messaging;
using NotepadApp.Messages;

namespace NotepadApp.Interfaces
{
    public interface IMessagingService
    {
        void Send<TMessage>(TMessage message) where TMessage : BaseMessage;


        void Subscribe<TMessage>(object subscriber, MessageHandler<object, TMessage> callback) where TMessage : BaseMessage;

        void Unsubscribe<TMessage>(object subscriber) where TMessage : BaseMessage;

    }
}
