/*
 * Broadcasts messages to receivers it holds only by weak reference, so being registered does not
 * keep a receiver alive. Send queues each message on every receiver still alive, and with history
 * on it also records the message so Register can replay the full history into a newly registered
 * receiver.
 */
using System;
using System.Collections.Generic;

namespace Utils
{
    public class WeakSender<T>
    {
        private readonly List<T> History = new List<T>();
        private readonly List<WeakReference> ReceiverList = new List<WeakReference>();
        private readonly bool KeepHistory;

        public WeakSender(bool keepHistory)
        {
            KeepHistory = keepHistory;
        }

        public void Register(WeakReceiver<T> receiver)
        {
            // The true argument keeps the reference tracking the receiver after finalization.
            ReceiverList.Add(new WeakReference(receiver, true));
            receiver.Registered = true;
            receiver.JustInited = true;
            receiver.Sender = this;
            if (KeepHistory)
            {
                foreach (var message in History)
                {
                    receiver.Add(message);
                }
            }
        }

        public void Send(T message)
        {
            if (KeepHistory)
            {
                History.Add(message);
            }

            // Drops collected receivers before delivering, so the list does not grow with dead
            // entries.
            ReceiverList.RemoveAll(reference => !reference.IsAlive);
            foreach (var reference in ReceiverList)
            {
                // Target can still be null if the receiver was collected after the pruning above.
                var receiver = reference.Target as WeakReceiver<T>;
                if (receiver != null)
                    receiver.Add(message);
            }
        }

        public void Unregister(WeakReceiver<T> receiver)
        {
            // Matches by reference identity on the receiver object.
            ReceiverList.RemoveAll(reference => reference.Target == receiver);
        }
    }
}
