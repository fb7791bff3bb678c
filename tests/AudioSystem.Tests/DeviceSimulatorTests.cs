using AudioSystem.Data;
using AudioSystem.FrameAction.Action;
using AudioSystem.PartClass;
using DeviceSimulator;
using MyCommonFiles.MyCommunication.CommunicationExample;
using MyCommonFiles.MyCommunication.CommunicationMode;
using MyCommonFiles.MyCommunication.ConnectionState;
using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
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
        [Fact]
        public void TheProgramTalksToTheSimulatedDevice()
        {
            TestFrameSet.Start();
            DataCollection.GetInstance().InitData();
            if ((SendQueue.thread_send.ThreadState & ThreadState.Unstarted) != 0)
            {
                SendQueue.thread_send.IsBackground = true;
                SendQueue.thread_send.Start();
            }
            TCPSocketServer tcpServer = new TCPSocketServer();
            Device device = new Device(1);
            HandShakeTimer timer = HandShakeTimer.GetInstance();
            int breaks = 0;
            try
            {
                Assert.True(tcpServer.StartServer(null));
                tcpServer.SetOpenState(true);
                CommunicationExamples.tcpServer = tcpServer;
                CommunicationExamples.communicationInterface = tcpServer;
                ConnectionStatus.ConnectionMode = 0;
                DataCollection.levelIn[0] = DataCollection.levelOut[7] = 1;
                ReadDeviceId.waitEvent.Reset();
                device.Connect(tcpServer.TCPSourceIP, tcpServer.TCPSourcePort);

                Assert.True(ReadDeviceId.waitEvent.WaitOne(3000));
                Assert.NotNull(tcpServer.socketClientItem);
                DataCollection.EquipmentInfomation info = DataCollection.GetInstance().EquipmentInfomationData.Single();
                Assert.Equal(1, info.deviceModel);
                Assert.Equal("1.0", info.version);

                timer.HandShakeBreakAction = () => Interlocked.Increment(ref breaks);
                timer.StartTimer();
                User_State user = new User_State { channel_Type = Channel_Type.CHANNEL_OUT, channel_ID = 3, module_ID = 1, data_ID = 2 };
                SendQueue.SendFrame(new byte[] { 0xAB, 0xCD }, user);
                Thread.Sleep(3500);

                Assert.True(device.HandshakesAnswered >= 2);
                Assert.Equal(0, breaks);
                lock (device.Parameters)
                {
                    Assert.Equal(new byte[] { 0xAB, 0xCD }, device.Parameters[(DataFrame_Type.PC_WRITE_MODULEID, Channel_Type.CHANNEL_OUT, 3, 1, 2)]);
                }
                Assert.InRange(DataCollection.levelIn[0], -60, 0);
                Assert.InRange(DataCollection.levelOut[7], -60, 0);
                Assert.Equal(0, device.BadFrames);
            }
            finally
            {
                timer.StopTimer();
                timer.HandShakeBreakAction = null;
                device.Stop();
                CommunicationExamples.communicationInterface = null;
                CommunicationExamples.tcpServer = null;
                tcpServer.SetOpenState(false);
                // Let the receive thread finish the last level frames before other tests feed it.
                Thread.Sleep(300);
            }
        }
    }
}
