/*
 * Static message bus keyed by E_MessageType: listeners are parameterless methods, and sending a
 * message calls every listener added for that type. Listeners may add or remove listeners while a
 * message is being sent; a message with no listener does nothing.
 */
using System;
using System.Collections.Generic;

public static class SendMessageCenter
{
    // 每种消息的监听,多个监听合成一个委托
    private static Dictionary<E_MessageType, Action> dicMessage = new Dictionary<E_MessageType, Action>();

    public static void AddMessageListener(E_MessageType type, Action handler)
    {
        Action listeners;
        dicMessage.TryGetValue(type, out listeners);
        dicMessage[type] = listeners + handler;
    }

    public static void RemoveMessageListener(E_MessageType type, Action handler)
    {
        Action listeners;
        if (dicMessage.TryGetValue(type, out listeners))
        {
            dicMessage[type] = listeners - handler;
        }
    }

    public static void RemoveAllListenerByMessage(E_MessageType type)
    {
        dicMessage.Remove(type);
    }

    // 委托不可变,发送途中增删监听不影响这一次发送
    public static void SendMessage(E_MessageType type)
    {
        Action listeners;
        if (dicMessage.TryGetValue(type, out listeners) && listeners != null)
        {
            listeners();
        }
    }
}
