// Stand-in for WindowsInput.Events.Sources' keyboard source contract and its event arguments.
using System;

namespace WindowsInput.Events.Sources
{
    /// <summary>
    /// Raises an event when a key goes down and when it goes up (held keys do not repeat).
    /// </summary>
    public interface IKeyboardEventSource
    {
        event EventHandler<EventSourceEventArgs<KeyDown>> KeyDown;

        event EventHandler<EventSourceEventArgs<KeyUp>> KeyUp;
    }

    /// <summary>
    /// Carries the data of one input event.
    /// </summary>
    public class EventSourceEventArgs<T> : EventArgs
    {
        public EventSourceEventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; }
    }
}
