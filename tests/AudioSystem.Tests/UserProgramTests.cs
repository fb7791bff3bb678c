/*
 * Checks the user data handlers and program files without a device. It covers values written
 * through the handlers, linked channels, the frames queued for the device, reports decoded from
 * device frames, and the export and import of a whole program file. The constructor resets the
 * data to the DA0408C model and empties the send queue before each test, so queued frames can be
 * read back in order.
 */
using AudioSystem.Data;
using AudioSystem.Data.StructData;
using AudioSystem.Data.UserData;
using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using System;
using System.IO;
using Xunit;

namespace AudioSystem.Tests
{
    public class UserProgramTests
    {
        public UserProgramTests()
        {
            TestFrameSet.Start();
            DataCollection.GetInstance().InitData();
            DataCollection.Project_Version = (int)DataCollection.ProjectVersion.DA0408C;
            StructUserData.ChangeUserData();
            lock (SendQueue.send_Queue)
            {
                SendQueue.send_Queue.Clear();
            }
        }

        private static User_State State(Channel_Type type, byte channel, byte module, byte data)
        {
            return new User_State { channel_Type = type, channel_ID = channel, module_ID = module, data_ID = data };
        }

        private static object Read(HandleData handler, Channel_Type type, byte channel, byte module, byte data)
        {
            return handler.Data_handle(State(type, channel, module, data), null);
        }

        private static byte[] NextSent()
        {
            lock (SendQueue.send_Queue)
            {
                // Dequeue throws if nothing was queued, which fails the test.
                return SendQueue.send_Queue.Dequeue();
            }
        }

        [Fact]
        public void SendValueWritesLinkedChannelsAndSendsOneFrame()
        {
            // Output channels 1 and 3 are linked, so writing channel 1 also writes channel 3,
            // while channel 2 keeps 0.
            DataCollection.GetInstance().linkOutGroup[1] = true;
            DataCollection.GetInstance().linkOutGroup[3] = true;
            DataCollection.GetInstance().handleBaseData.SendValue(State(Channel_Type.CHANNEL_OUT, 1, 1, 1), -6.5);
            DataCollection.GetInstance().handleBaseData.SendValue(State(Channel_Type.CHANNEL_OUT, 1, 0, 0), true);

            Assert.Equal(-6.5, Read(DataCollection.GetInstance().handleBaseData, Channel_Type.CHANNEL_OUT, 3, 1, 1));
            Assert.Equal(0.0, Read(DataCollection.GetInstance().handleBaseData, Channel_Type.CHANNEL_OUT, 2, 1, 1));
            byte[] gain = NextSent();
            // Byte 2 carries the link mask: 0x0A has bits 1 and 3 set, matching the two linked
            // channels, so the gain goes out in one frame rather than one per channel.
            Assert.Equal(0x0A, gain[2]);
            Assert.Equal((byte)DataFrame_Type.PC_WRITE_MODULEID, gain[5]);
            // A gain is sent as a 4-byte float starting at byte 13.
            Assert.Equal(4, gain[11]);
            Assert.Equal(-6.5f, BitConverter.ToSingle(gain, 13));
            // The next frame is already the mute, so no extra frame was queued for channel 3; true
            // is sent as the single byte 1.
            byte[] mute = NextSent();
            Assert.Equal(1, mute[11]);
            Assert.Equal(1, mute[13]);
        }

        [Fact]
        public void DeviceReportsAreStoredAsTheirTypes()
        {
            byte[] polarity = SendQueue.GetDataFrame(new byte[] { 1 }, new User_State { channel_ID = 2, module_ID = 2, data_ID = 2 });
            // A one-byte payload of 1 must be stored as the bool true, not as a number.
            UserProgramData.ReceiveFrame(polarity, new User_State { channel_ID = 2, module_ID = 2, data_ID = 2 });

            Assert.Equal(true, Read(DataCollection.GetInstance().handleBaseData, Channel_Type.CHANNEL_IN, 2, 2, 2));
        }

        [Fact]
        public void ReportsForChannelsTheModelLacksAreIgnored()
        {
            // Switches to DA0206 after the constructor set DA0408C; this model is taken to have no
            // input channel 3.
            DataCollection.Project_Version = (int)DataCollection.ProjectVersion.DA0206;
            User_State band = new User_State { dataFrame_Type = DataFrame_Type.DynEQ_TYPE, channel_ID = 3, module_ID = (byte)Input_Control.DYN_EQ_0 };
            UserProgramData.ReceiveFrame(SendQueue.GetDataFrame(new byte[60], band), band);
            User_State freq = State(Channel_Type.CHANNEL_IN, 3, (byte)Input_Control.DYN_EQ_0, (byte)Dynamic_EQ_Data_ID.FREQ);
            UserProgramData.ReceiveFrame(SendQueue.GetDataFrame(BitConverter.GetBytes(500f), freq), freq);
            User_State gain = State(Channel_Type.CHANNEL_IN, 3, 1, 1);
            // A dynamic EQ band, a frequency and a gain arrive for input 3. None of them may
            // throw, and the gain must not be stored.
            UserProgramData.ReceiveFrame(SendQueue.GetDataFrame(BitConverter.GetBytes(-3.5f), gain), gain);

            Assert.Equal(0.0, Read(DataCollection.GetInstance().handleBaseData, Channel_Type.CHANNEL_IN, 3, 1, 1));
        }

        [Fact]
        public void UserProgramFileRoundTrips()
        {
            HandleData handler = DataCollection.GetInstance().handleIIRData;
            User_State write = State(Channel_Type.CHANNEL_OUT, 5, (byte)Output_Delay_Control.LPF, (byte)Output_Delay_Data_ID.SLOPE);
            write.readAndWrite_Type = ReadAndWrite_Type.WRITE;
            // Writes through the IIR handler rather than the base one, so the file must hold
            // filter settings too.
            handler.Data_handle(write, 24);
            write.data_ID = (byte)Output_Delay_Data_ID.EN;
            handler.Data_handle(write, true);
            StructUserData.stuDA0408CData.structUserData.stInChParam[1].stDynamicEQ[0].gain = -4;
            StructUserData.stuDA0408CData.structFIRCoefsData.stOutFIRCoefs[7].firCoefs[511] = 0.5f;
            string path = Path.GetTempFileName();
            UserProgramData.Export(path);
            // Rebuilds the user data between export and import, so the asserts check what Import
            // read back.
            StructUserData.ChangeUserData();

            Assert.True(UserProgramData.Import(path));
            Assert.Equal(24, Read(handler, Channel_Type.CHANNEL_OUT, 5, (byte)Output_Delay_Control.LPF, (byte)Output_Delay_Data_ID.SLOPE));
            Assert.Equal(true, Read(handler, Channel_Type.CHANNEL_OUT, 5, (byte)Output_Delay_Control.LPF, (byte)Output_Delay_Data_ID.EN));
            Assert.Equal(-4, StructUserData.stuDA0408CData.structUserData.stInChParam[1].stDynamicEQ[0].gain);
            Assert.Equal(0.5f, StructUserData.stuDA0408CData.structFIRCoefsData.stOutFIRCoefs[7].firCoefs[511]);

            DataCollection.Project_Version = (int)DataCollection.ProjectVersion.DA0206;
            // The same file is refused once the model is DA0206, and a plain text file is refused
            // as well.
            Assert.False(UserProgramData.Import(path));
            File.WriteAllText(path, "not a program");
            Assert.False(UserProgramData.Import(path));
            File.Delete(path);
        }
    }
}
