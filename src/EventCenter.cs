/*
 * Keeps a static table that maps each EventType to a multicast CallBack, so any component can
 * register a listener and later fire every listener for that type. The other files use it to
 * broadcast audio events, and nothing here ever removes a listener.
 */
using System.Collections.Generic;

//无参数无返回值
public delegate void CallBack();
//无返回值 带一个参数
public delegate void CallBack<T>(T arg);
//无返回值 带两个参数
public delegate void CallBack<T, X>(T arg1, X arg2);
//无返回值 带三个参数
public delegate void CallBack<T, X, Y>(T arg1, X arg2, Y arg3);
//无返回值 带4个参数
public delegate void CallBack<T, X, Y, Z>(T arg1, X arg2, Y arg3, Z arg4);
//无返回值 带5个参数
public delegate void CallBack<T, X, Y, Z, U>(T arg1, X arg2, Y arg3, Z arg4, U arg5);



public enum EventType
{
    AudioOff, AudioOn, AudioPop, AudioTransfer,
    AudioReflect, AudioExit, AudioPressKey, AudioBGM,
    AudioRupture, AudioFall, AudioWave, AudioParticle, AudioPrompt,
    AudioWin
}

/// <summary>
/// 事件中心：按事件类型保存监听，广播时依次调用
/// </summary>
public class EventCenter
{
    /// <summary>
    /// This table is shared by every caller for the life of the process. It only stores the
    /// parameterless CallBack, so the generic CallBack delegates declared above are not used by it.
    /// </summary>
    private static Dictionary<EventType, CallBack> m_EventTable = new Dictionary<EventType, CallBack>();

    public static void AddListener(EventType eventType, CallBack callBack)
    {
        // TryGetValue leaves callBacks null when the type has no entry, and null + callBack is
        // just callBack, so the first registration needs no special case. Adding the same delegate
        // twice makes it run twice.
        m_EventTable.TryGetValue(eventType, out CallBack callBacks);
        m_EventTable[eventType] = callBacks + callBack;
    }
    public static void Broadcast(EventType eventType)
    {
        // 没有监听的事件什么也不做
        if (m_EventTable.TryGetValue(eventType, out CallBack callBack))
        {
            // Listeners run in the order they were added. An exception thrown by one of them stops
            // the rest.
            callBack();
        }
    }
}
