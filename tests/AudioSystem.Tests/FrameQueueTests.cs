/*
 * Checks the frame format on the send side and the reassembly on the receive side. SendFrame wraps
 * a payload in a header, length, checksum and end byte. The receive thread must rebuild whole
 * frames from split or joined chunks and drop damaged ones.
 */
using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using System.Linq;
using Xunit;

namespace AudioSystem.Tests
{
    public class FrameQueueTests
    {
        public FrameQueueTests()
        {
            TestFrameSet.Start();
        }

        private static byte[] DeviceFrame(byte moduleId, params byte[] payload)
        {
            return SendQueue.GetDataFrame(payload, new User_State { channel_ID = 1, module_ID = moduleId });
        }

        [Fact]
        public void SendFrameQueuesAFramedValue()
        {
            User_State user = new User_State { Linkage = 5, channel_ID = 2, module_ID = 4, data_ID = 55 };
            lock (SendQueue.send_Queue)
            {
                SendQueue.send_Queue.Clear();
            }
            SendQueue.SendFrame(new byte[] { 0xAB, 0xCD }, user);
            SendQueue.SendFrame((byte)0x3E, user);
            // Layout: 0x5A 0x5A, linkage, two zeros, frame type, two zeros, channel, module, data
            // id, payload length low then high byte, payload, checksum, 0xAA.
            Assert.Equal(new byte[] { 0x5A, 0x5A, 5, 0, 0, (byte)DataFrame_Type.PC_WRITE_MODULEID, 0, 0, 2, 4, 55, 2, 0, 0xAB, 0xCD, 0x71, 0xAA }, SendQueue.send_Queue.Dequeue());
            Assert.Equal(new byte[] { 0x5A, 0x5A, 5, 0, 0, (byte)DataFrame_Type.PC_WRITE_MODULEID, 0, 0, 2, 4, 55, 1, 0, 0x3E, 0x36, 0xAA }, SendQueue.send_Queue.Dequeue());
            SendQueue.SendFrame(new byte[300], user);
            byte[] longFrame = SendQueue.send_Queue.Dequeue();
            // The length is little-endian: 300 is 0x012C, so byte 11 is 0x2C and byte 12 is 1.
            Assert.Equal(new byte[] { 300 & 0xFF, 1 }, new[] { longFrame[11], longFrame[12] });
        }

        [Fact]
        public void ReceiveReassemblesSplitAndJoinedFrames()
        {
            byte[] first = DeviceFrame(7, 1, 2, 3);
            byte[] second = DeviceFrame(8, 4);
            byte[] third = DeviceFrame(9);
            // The first frame is split after six bytes and the last two arrive as one chunk; all
            // three must come out whole and in order.
            TestFrameSet.Feed(first.Take(6).ToArray(), first.Skip(6).ToArray(), second.Concat(third).ToArray());
            var frames = TestFrameSet.WaitFor(3);
            Assert.Equal(new[] { first, second, third }, frames);
        }

        [Fact]
        public void ReceiveDropsAFrameWithABadChecksum()
        {
            byte[] bad = DeviceFrame(7, 1, 2, 3);
            // The second-to-last byte is the checksum.
            bad[bad.Length - 2]++;
            byte[] good = DeviceFrame(8, 4);
            TestFrameSet.Feed(bad, good);
            // Only one frame should pass, so this waits the full two seconds before returning.
            var frames = TestFrameSet.WaitFor(2);
            Assert.Equal(new[] { good }, frames);
        }

        [Fact]
        public void ReceiveDropsAnOversizedHeaderAndKeepsTheNextFrame()
        {
            byte[] oversized = DeviceFrame(7).Take(13).ToArray();
            // 5000 bytes announced, above the 4800-byte maximum.
            oversized[11] = 0x88;
            oversized[12] = 0x13;
            byte[] good = DeviceFrame(8, 4);
            TestFrameSet.Feed(oversized, good);
            Assert.Equal(new[] { good }, TestFrameSet.WaitFor(1));
        }
    }
}
