/*
 * Hooks into the program's receive path for the tests. The frame set subclass records each frame
 * it is handed before the normal handling runs. Feed pushes raw chunks into the receive queue, and
 * WaitFor polls the record; Start must have run for anything to be handled.
 */
using AudioSystem.FrameAction;
using MyCommonFiles.FrameTypeBase;
using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using System.Collections.Generic;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AudioSystem.Tests
{
    /// <summary>
    /// The program's frame set, also keeping what the receive thread hands it; registered once,
    /// and the receive thread started once, as the program does.
    /// </summary>
    public class TestFrameSet : AudioFrameTypeSet
    {
        public static readonly List<byte[]> received = new List<byte[]>();
        /// <summary>
        /// Guards Start, because a Thread can be started only once.
        /// </summary>
        private static bool started;

        public override void HandleReceive(byte[] frame, User_State userState)
        {
            lock (received)
            {
                received.Add(frame);
            }
            base.HandleReceive(frame, userState);
        }

        public static void Start()
        {
            if (started)
            {
                return;
            }
            started = true;
            // If the list already holds a set, this one is not added, and nothing is recorded in
            // received.
            if (FrameTypeSetGenerator.frameList.Count == 0)
            {
                FrameTypeSetGenerator.frameList.Add(new TestFrameSet());
            }
            ReceiveQueue.thread_Receive.IsBackground = true;
            ReceiveQueue.thread_Receive.Start();
        }

        /// <summary>
        /// Waits up to two seconds for the given number of frames.
        /// </summary>
        public static List<byte[]> WaitFor(int count)
        {
            // Polls 200 times at 10 ms intervals. On timeout it returns whatever arrived, possibly
            // fewer frames than count, always as a copy.
            for (int i = 0; i < 200; i++)
            {
                lock (received)
                {
                    if (received.Count >= count)
                    {
                        return new List<byte[]>(received);
                    }
                }
                Thread.Sleep(10);
            }
            lock (received)
            {
                return new List<byte[]>(received);
            }
        }

        public static void Feed(params byte[][] chunks)
        {
            lock (received)
            {
                // Clearing first means WaitFor counts only the frames produced by these chunks.
                received.Clear();
            }
            lock (ReceiveQueue.receive_Queue)
            {
                foreach (byte[] chunk in chunks)
                {
                    ReceiveQueue.receive_Queue.Enqueue(chunk);
                }
            }
        }
    }
}
