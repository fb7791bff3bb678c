/*
 * Runs the program's own TCP server, send and receive queues and data handlers against a simulated
 * Device that connects as a client. The tests check that values written on the PC reach the
 * device, and that what the device reports comes back into the PC data. StartServer resets the
 * shared static state and must run before Connect, which waits for the device-id read. Each test
 * stops its device and server in finally, because the queues, threads and singletons outlive a
 * single test.
 */
using AudioSystem.Data;
using AudioSystem.Data.StructData;
using AudioSystem.Data.UserData;
using AudioSystem.Data.UserData.BaseData;
using AudioSystem.FrameAction;
using AudioSystem.FrameAction.Action;
using AudioSystem.PartClass;
using DeviceSimulator;
using MyCommonFiles.MyCommunication.CommunicationExample;
using MyCommonFiles.MyCommunication.CommunicationMode;
using MyCommonFiles.MyCommunication.ConnectionState;
using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace AudioSystem.Tests
{
    /// <summary>
    /// The program's own link code against the device stand-in, in the test network namespace.
    /// </summary>
    public class DeviceSimulatorTests
    {
        /// <summary>
        /// Opens the program's TCP server as its link, with the program's settings at their defaults.
        /// </summary>
        internal static TCPSocketServer StartServer()
        {
            // Registers the frame set and starts the receive thread once across all tests; the
            // data reset and model choice below run every time.
            TestFrameSet.Start();
            DataCollection.GetInstance().InitData();
            DataCollection.Project_Version = (int)DataCollection.ProjectVersion.DA0408C;
            StructUserData.ChangeUserData();
            // Clears frames left by an earlier test so they are not sent to the new device.
            lock (SendQueue.send_Queue)
            {
                SendQueue.send_Queue.Clear();
            }
            // A thread can be started only once, so the shared send thread is started by whichever
            // test gets here first and is reused afterwards.
            if ((SendQueue.thread_send.ThreadState & System.Threading.ThreadState.Unstarted) != 0)
            {
                SendQueue.thread_send.IsBackground = true;
                SendQueue.thread_send.Start();
            }
            TCPSocketServer tcpServer = new TCPSocketServer();
            Assert.True(tcpServer.StartServer(null));
            tcpServer.SetOpenState(true);
            CommunicationExamples.tcpServer = tcpServer;
            CommunicationExamples.communicationInterface = tcpServer;
            ConnectionStatus.ConnectionMode = 0;
            // Reset so that Connect waits for this device's id read, not for one signalled during
            // an earlier test.
            ReadDeviceId.waitEvent.Reset();
            return tcpServer;
        }

        internal static void StopServer(TCPSocketServer tcpServer)
        {
            CommunicationExamples.communicationInterface = null;
            CommunicationExamples.tcpServer = null;
            tcpServer.SetOpenState(false);
            // Let the receive thread finish the last level frames before other tests feed it.
            Thread.Sleep(300);
        }

        internal static Device Connect(TCPSocketServer tcpServer)
        {
            Device device = new Device(DataCollection.Project_Version);
            device.Connect(tcpServer.TCPSourceIP, tcpServer.TCPSourcePort);
            // Connecting is not enough on its own: the test waits up to three seconds for the
            // program to finish reading the device id.
            Assert.True(ReadDeviceId.waitEvent.WaitOne(3000));
            return device;
        }

        /// <summary>
        /// Sends a program load or recovery and waits until the device has reported its settings.
        /// </summary>
        private static void Ask(DataFrame_Type type, params byte[] payload)
        {
            ManualResetEvent reported = new ManualResetEvent(false);
            // The ReceivedAction hook signals once a frame of the requested type comes back, and
            // the test waits up to ten seconds for it. The hook is cleared afterwards so that
            // later frames do not touch this event.
            AudioFrameTypeSet.ReceivedAction = received =>
            {
                if (received == type)
                {
                    reported.Set();
                }
            };
            UserProgramData.SendCommand(type, payload);
            Assert.True(reported.WaitOne(10000));
            AudioFrameTypeSet.ReceivedAction = null;
        }

        private static void Write(Channel_Type type, byte channel, byte module, byte data, object value)
        {
            // Goes through SendValue, which updates the PC data and queues a write frame, so the
            // device receives the value too.
            DataCollection.GetInstance().handleBaseData.SendValue(new User_State { channel_Type = type, channel_ID = channel, module_ID = module, data_ID = data }, value);
        }

        private static object Read(Channel_Type type, byte channel, byte module, byte data)
        {
            return DataCollection.GetInstance().handleBaseData.Data_handle(new User_State { channel_Type = type, channel_ID = channel, module_ID = module, data_ID = data, readAndWrite_Type = ReadAndWrite_Type.READ }, null);
        }

        [Fact]
        public void TheProgramTalksToTheSimulatedDevice()
        {
            TCPSocketServer tcpServer = StartServer();
            Device device = null;
            HandShakeTimer timer = HandShakeTimer.GetInstance();
            int breaks = 0;
            try
            {
                // Both meters start at 1, outside the -60 to 0 range asserted later, so passing
                // those checks proves that level frames from the device arrived.
                DataCollection.levelIn[0] = DataCollection.levelOut[7] = 1;
                device = Connect(tcpServer);

                Assert.NotNull(tcpServer.socketClientItem);
                DataCollection.EquipmentInfomation info = DataCollection.GetInstance().EquipmentInfomationData.Single();
                Assert.Equal((int)DataCollection.ProjectVersion.DA0408C, info.deviceModel);
                Assert.Equal("1.0", info.version);

                timer.HandShakeBreakAction = () => Interlocked.Increment(ref breaks);
                timer.StartTimer();
                // About five seconds of frames at the send thread's 90 ms pace, as an import
                // sends: the answering device is not dropped while they drain.
                for (int i = 0; i < 60; i++)
                {
                    SendQueue.SendFrame(new byte[] { 0xAB, (byte)i }, new User_State { channel_Type = Channel_Type.CHANNEL_OUT, channel_ID = 3, module_ID = 1, data_ID = (byte)i });
                }
                // Waits up to ten seconds for the send thread to empty the queue, then 2.5 s more
                // for handshakes and level frames.
                for (int i = 0; i < 100 && SendQueue.send_Queue.Count > 0; i++)
                {
                    Thread.Sleep(100);
                }
                Thread.Sleep(2500);

                Assert.True(device.HandshakesAnswered >= 2);
                Assert.Equal(0, breaks);
                lock (device.Parameters)
                {
                    // The entry for data id 59 holds the last frame's payload, keyed by frame
                    // type, channel type, channel, module and data id.
                    Assert.Equal(new byte[] { 0xAB, 59 }, device.Parameters[(DataFrame_Type.PC_WRITE_MODULEID, Channel_Type.CHANNEL_OUT, 3, 1, 59)]);
                }
                Assert.InRange(DataCollection.levelIn[0], -60, 0);
                Assert.InRange(DataCollection.levelOut[7], -60, 0);
                Assert.Equal(0, device.BadFrames);
            }
            finally
            {
                // The timer is a singleton, so it is stopped and its action cleared for the tests
                // that follow.
                timer.StopTimer();
                timer.HandShakeBreakAction = null;
                // device is null if Connect failed.
                device?.Stop();
                StopServer(tcpServer);
            }
        }

        [Fact]
        public void ChannelCopyMakesTheTargetEqualTheSourceOnThePCAndTheDevice()
        {
            TCPSocketServer tcpServer = StartServer();
            Device device = Connect(tcpServer);
            try
            {
                // Gain 7.5 on input 0 and a true flag on input 3 give the copy something to
                // overwrite, alongside two struct fields set directly.
                Write(Channel_Type.CHANNEL_IN, 0, 6, (byte)Equalizer_Data_ID.GAIN, 7.5);
                Write(Channel_Type.CHANNEL_IN, 3, 2, 2, true);
                StructUserData.stuDA0408CData.structUserData.stInChParam[0].stDynamicEQ[2].freq = 440;
                StructUserData.stuDA0408CData.structFIRCoefsData.stInFIRCoefs[0].firCoefs[5] = 0.25f;

                UserProgramData.CopyChannel(Channel_Type.CHANNEL_IN, 0, 3);

                // Input 3's flag is back to input 0's false. Output 3, which the copy must not
                // touch, still has gain 0.
                Assert.Equal(false, Read(Channel_Type.CHANNEL_IN, 3, 2, 2));
                Assert.Equal(0.0, Read(Channel_Type.CHANNEL_OUT, 3, 6, (byte)Equalizer_Data_ID.GAIN));
                Assert.Equal(440, StructUserData.stuDA0408CData.structUserData.stInChParam[3].stDynamicEQ[2].freq);
                Assert.Equal(0.25f, StructUserData.stuDA0408CData.structFIRCoefsData.stInFIRCoefs[3].firCoefs[5]);
                // What the device reports now replaces the PC's settings.
                Ask(DataFrame_Type.RECOVERY_TYPE);
                // Recovery replaces the PC values with the device's, so gain 7.5 here means the
                // device received the copied channel too.
                Assert.Equal(7.5, Read(Channel_Type.CHANNEL_IN, 3, 6, (byte)Equalizer_Data_ID.GAIN));
                Assert.Equal(false, Read(Channel_Type.CHANNEL_IN, 3, 2, 2));
            }
            finally
            {
                device.Stop();
                StopServer(tcpServer);
            }
        }

        [Fact]
        public void LoadingASavedProgramGivesItsValuesOnThePC()
        {
            TCPSocketServer tcpServer = StartServer();
            Device device = Connect(tcpServer);
            try
            {
                // -6.5 is saved under program number 2 on the device, then both values are changed
                // so that the load has something to undo.
                Write(Channel_Type.CHANNEL_OUT, 1, 1, 1, -6.5);
                UserProgramData.SendCommand(DataFrame_Type.PROGRAM_SAVE_TYPE, 2);
                Write(Channel_Type.CHANNEL_OUT, 1, 1, 1, -3.0);
                Write(Channel_Type.CHANNEL_OUT, 2, 0, 0, true);

                // Loads program 2; the PC's -3.0 and true must give way to what the device
                // reports.
                Ask(DataFrame_Type.PROGRAM_LOAD_TYPE, 2);

                Assert.Equal(-6.5, Read(Channel_Type.CHANNEL_OUT, 1, 1, 1));
                Assert.Equal(false, Read(Channel_Type.CHANNEL_OUT, 2, 0, 0));
            }
            finally
            {
                device.Stop();
                StopServer(tcpServer);
            }
        }

        [Fact]
        public void ImportLeavesTheDeviceWithExactlyTheFileSettings()
        {
            TCPSocketServer tcpServer = StartServer();
            Device device = Connect(tcpServer);
            string path = Path.GetTempFileName();
            try
            {
                Write(Channel_Type.CHANNEL_IN, 1, 1, 1, -6.5);
                // Writes true through the AES handler so that the exported file also covers AES
                // data; the device later holds it as the byte 1.
                new HandleBaseData_AES().Data_handle(new User_State { channel_ID = 0, module_ID = (byte)Module_Type.AES_BASIC_COEFS, readAndWrite_Type = ReadAndWrite_Type.WRITE }, true);
                UserProgramData.Export(path);
                Write(Channel_Type.CHANNEL_IN, 2, 0, 0, true);

                Assert.True(UserProgramData.Import(path));
                // SendAll pushes the imported settings to the device and recovery reads them back,
                // so the asserts check the device's state.
                UserProgramData.SendAll();
                Ask(DataFrame_Type.RECOVERY_TYPE);

                Assert.Equal(-6.5, Read(Channel_Type.CHANNEL_IN, 1, 1, 1));
                Assert.Equal(false, Read(Channel_Type.CHANNEL_IN, 2, 0, 0));
                lock (device.Parameters)
                {
                    Assert.Equal(new byte[] { 1 }, device.Parameters[(DataFrame_Type.ABCD, Channel_Type.CHANNEL_IN, 0, (byte)Module_Type.AES_BASIC_COEFS, 0)]);
                }
            }
            finally
            {
                File.Delete(path);
                device.Stop();
                StopServer(tcpServer);
            }
        }
    }
}
