/*
 * Feeds device frames straight into the receive queue and checks how the program's frame actions
 * update the shared meter data and the handshake timer, without any socket. The constructor runs
 * before each test; it starts the receive thread once and resets DataCollection.
 */
using AudioSystem.Data;
using AudioSystem.PartClass;
using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using System.Threading;
using Xunit;

namespace AudioSystem.Tests
{
    public class FrameActionTests
    {
        public FrameActionTests()
        {
            TestFrameSet.Start();
            DataCollection.GetInstance().InitData();
        }

        private static byte[] DeviceFrame(DataFrame_Type type, Channel_Type channelType, params byte[] payload)
        {
            return SendQueue.GetDataFrame(payload, new User_State { dataFrame_Type = type, channel_Type = channelType });
        }

        [Fact]
        public void LevelFramesLandInTheirSide()
        {
            // The payload pairs a signed level byte with a compressor flag for each output
            // channel: -12 with flag 1, then -40 with flag 0.
            TestFrameSet.Feed(DeviceFrame(DataFrame_Type.LEVEL_TYPE, Channel_Type.CHANNEL_OUT, unchecked((byte)-12), 1, unchecked((byte)-40), 0));
            TestFrameSet.WaitFor(1);
            Assert.Equal(-12, DataCollection.levelOut[0]);
            Assert.True(DataCollection.cprsledOut[0]);
            Assert.Equal(-40, DataCollection.levelOut[1]);
            Assert.False(DataCollection.cprsledOut[1]);
        }

        [Fact]
        public void HandShakeBreaksOnlyWhenRepliesStop()
        {
            int breaks = 0;
            // The break action on the singleton timer only counts breaks here.
            HandShakeTimer.GetInstance().HandShakeBreakAction = () => Interlocked.Increment(ref breaks);
            lock (SendQueue.send_Queue)
            {
                SendQueue.send_Queue.Clear();
            }
            HandShakeTimer.GetInstance().StartTimer();
            // For five seconds the test answers each handshake frame the send queue offers, as a
            // device would; byte 5 of a frame is its type.
            for (int i = 0; i < 50; i++)
            {
                byte[] sent = null;
                lock (SendQueue.send_Queue)
                {
                    if (SendQueue.send_Queue.Count > 0)
                    {
                        sent = SendQueue.send_Queue.Dequeue();
                    }
                }
                if (sent != null && sent[5] == (byte)DataFrame_Type.HANDSHAKE_TYPE)
                {
                    TestFrameSet.Feed(DeviceFrame(DataFrame_Type.HANDSHAKE_TYPE, Channel_Type.CHANNEL_IN));
                }
                Thread.Sleep(100);
            }
            Assert.Equal(0, breaks);

            // The device falls silent while the frames still go out; the meters fall with the link.
            DataCollection.levelIn[0] = -5;
            // Clearing the queue every 100 ms for five seconds stands in for frames going out
            // unanswered; exactly one break must follow.
            for (int i = 0; i < 50; i++)
            {
                lock (SendQueue.send_Queue)
                {
                    SendQueue.send_Queue.Clear();
                }
                Thread.Sleep(100);
            }
            Assert.Equal(1, breaks);
            Assert.Equal(-60, DataCollection.levelIn[0]);
        }
    }
}
