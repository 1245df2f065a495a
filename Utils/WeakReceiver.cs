/*
 * Buffers messages that a WeakSender pushes into it. Dispatch hands each queued message to a
 * callback, together with a flag that is true only on the first dispatch after Register.
 */
using System.Collections.Generic;

namespace Utils
{
    public class WeakReceiver<T>
    {
        public readonly Queue<T> Queue = new Queue<T>();
        public bool Registered { get; internal set; }
        internal bool JustInited;
        internal WeakSender<T> Sender;

        internal void Add(T message)
        {
            Queue.Enqueue(message);
        }

        /// <summary>
        /// Every message goes to the action even after one returns true; the result is true if any
        /// call returned true, and the queue is emptied afterwards.
        /// </summary>
        public bool Dispatch(System.Func<T, bool, bool> action)
        {
            var result = false;
            foreach (var next in Queue)
                if (action(next, JustInited))
                    result = true;
            Queue.Clear();
            JustInited = false;
            return result;
        }

        public void Unregister()
        {
            if (Registered)
            {
                Sender.Unregister(this);
                Registered = false;
                JustInited = false;
                Sender = null;
            }
        }
    }
}
