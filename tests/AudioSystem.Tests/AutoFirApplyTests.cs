using AudioSystem.Data;
using AudioSystem.Data.StructData;
using AudioSystem.FrameAction.Action;
using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using System;
using Xunit;
using V = AudioSystem.Data.DataCollection.ProjectVersion;

namespace AudioSystem.Tests
{
    public class AutoFirApplyTests
    {
        public AutoFirApplyTests()
        {
            TestFrameSet.Start();
        }

        [Theory]
        [InlineData(V.DA0408C, Channel_Type.CHANNEL_IN, 2)]
        [InlineData(V.DA0408X, Channel_Type.CHANNEL_OUT, 7)]
        public void DesignGoesOutAsOneSet207Block(V version, Channel_Type side, byte ch)
        {
            DataCollection.Project_Version = (int)version;
            StuDAModel model = StructUserData.GetModelData((int)version);
            StuDAModel.StructFIRCoefs[] slots = side == Channel_Type.CHANNEL_IN ? model.structFIRCoefsData.stInFIRCoefs : model.structFIRCoefsData.stOutFIRCoefs;
            float[] saved = (float[])slots[ch].firCoefs.Clone();
            double[] design = new double[512];
            for (int i = 0; i < 512; i++)
            {
                design[i] = Math.Sin(i) / (i + 1);
            }
            User_State user = new User_State { channel_Type = side, channel_ID = ch, dataFrame_Type = DataFrame_Type.Set207, readAndWrite_Type = ReadAndWrite_Type.WRITE };
            byte[] frame;
            try
            {
                lock (SendQueue.send_Queue)
                {
                    SendQueue.send_Queue.Clear();
                    SendQueue.SendFrame(model.SetFIRCoefs(side, ch, design).Value, user);
                    frame = SendQueue.send_Queue.Dequeue();
                }
            }
            finally
            {
                saved.CopyTo(slots[ch].firCoefs, 0);
                DataCollection.Project_Version = 1;
            }

            Assert.Equal(15 + 2048, frame.Length);
            Assert.Equal(207, frame[5]);
            Assert.Equal((byte)side, frame[6]);
            Assert.Equal(ch, frame[8]);
            Assert.Equal(2048, frame[11] | frame[12] << 8);
            for (int i = 0; i < 512; i++)
            {
                Assert.Equal((float)design[i], BitConverter.ToSingle(frame, 13 + 4 * i));
            }
        }

        [Fact]
        public void OnlyASet207ReplyEndsTheWait()
        {
            WirteFIRCoefs.waitEvent.Reset();
            TestFrameSet.Feed(SendQueue.GetDataFrame(null, new User_State { dataFrame_Type = DataFrame_Type.HANDSHAKE_TYPE }));
            TestFrameSet.WaitFor(1);
            Assert.False(WirteFIRCoefs.waitEvent.WaitOne(100));
            User_State reply = new User_State { channel_ID = 1, dataFrame_Type = DataFrame_Type.Set207 };
            TestFrameSet.Feed(SendQueue.GetDataFrame(null, reply));
            Assert.True(WirteFIRCoefs.waitEvent.WaitOne(2000));
        }
    }
}
