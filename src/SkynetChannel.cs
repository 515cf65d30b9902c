/*
 * Typed message queue with a wait helper. Send enqueues messages, Get dequeues them first-in
 * first-out, and GetEnumerator yields until a message is waiting or Close has been called.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class ChannelMessage
{
    public string Type;
    public object[] Args;
}

public class SkynetChannel
{
    private   Queue<ChannelMessage> queue = new Queue<ChannelMessage>(5);
    private  bool close = false;

    public ChannelMessage Get()
    {
        // Callers must wait for a message first, because an empty queue throws.
        if (queue.Count == 0) throw new Exception("queue is empty");
        return queue.Dequeue();
    }

    public void Clear()
    {
        queue.Clear();
    }

    public void Close()
    {
        close = true;
    }

    public int Count(string type)
    {
        return queue.Where(e => e.Type == type).Count();
    }
    
    public void Send(string type, params object[] args)
    {
        queue.Enqueue(new ChannelMessage(){Type = type, Args = args});
    }

    /// <summary>
    /// Yields once before checking, so a waiter resumes a step later even when messages are already
    /// queued. Once Close is called, the flag is never reset.
    /// </summary>
    public System.Collections.IEnumerator GetEnumerator()
    {
        while (true)
        {
            yield return null;
            if (queue.Count > 0 || close)
                break;
        }
    }
}
