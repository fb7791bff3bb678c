using AudioSystem.Data;
using AudioSystem.FrameAction.Action;
using AudioSystem.PartClass;
using DeviceSimulator;
using MyCommonFiles.MyCommunication.CommunicationExample;
using MyCommonFiles.MyCommunication.CommunicationMode;
using MyCommonFiles.MyCommunication.ConnectionState;
using MyCommonFiles.MyCommunication.MyMessageQueue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xunit;

namespace AudioSystem.Tests
{
    /// <summary>
    /// The program's firmware transfer against the device stand-in, in the test network namespace.
    /// </summary>
    public class FirmwareUpdateTests
    {
        [Fact]
        public void TheDeviceTakesTheWholeImageInOrder()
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
            try
            {
                Assert.True(tcpServer.StartServer(null));
                tcpServer.SetOpenState(true);
                CommunicationExamples.tcpServer = tcpServer;
                CommunicationExamples.communicationInterface = tcpServer;
                ConnectionStatus.ConnectionMode = 0;
                ReadDeviceId.waitEvent.Reset();
                device.Connect(tcpServer.TCPSourceIP, tcpServer.TCPSourcePort);
                Assert.True(ReadDeviceId.waitEvent.WaitOne(3000));

                // Five whole KiB and a short last chunk.
                byte[] image = new byte[5 * 1024 + 300];
                new Random(7).NextBytes(image);
                List<int> progress = new List<int>();
                FirmwareUpateMethod method = new FirmwareUpateMethod();
                method.UpdateInfo = new UpdateInfo { UpdateBuffer = image, BufferLen = image.Length, MCUAndDSPMode = 1 };
                method.ProgressAction += progress.Add;
                method.UpdateProcess();

                Assert.True(method.updateComplete);
                Assert.True(device.FirmwareComplete);
                Assert.Equal(1, device.FirmwareTarget);
                Assert.Equal(image, device.FirmwareImage);
                Assert.Equal(image.Length / 1024, progress.Last());
                Assert.Equal(0, device.BadFrames);
            }
            finally
            {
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
