/*
 * Drives a full firmware transfer to the simulated device over the program's own TCP link, reusing
 * the setup and teardown of DeviceSimulatorTests. It checks that the image arrives byte for byte
 * and in order for the chosen target.
 */
using AudioSystem.PartClass;
using DeviceSimulator;
using MyCommonFiles.MyCommunication.CommunicationMode;
using System;
using System.Collections.Generic;
using System.Linq;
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
            TCPSocketServer tcpServer = DeviceSimulatorTests.StartServer();
            Device device = DeviceSimulatorTests.Connect(tcpServer);
            try
            {
                // Five whole KiB and a short last chunk.
                byte[] image = new byte[5 * 1024 + 300];
                // A fixed seed keeps the image the same on every run.
                new Random(7).NextBytes(image);
                List<int> progress = new List<int>();
                FirmwareUpateMethod method = new FirmwareUpateMethod();
                method.UpdateInfo = new UpdateInfo { UpdateBuffer = image, BufferLen = image.Length, MCUAndDSPMode = 1 };
                method.ProgressAction += progress.Add;
                // The checks follow directly, so UpdateProcess is expected to finish the whole
                // transfer before it returns.
                method.UpdateProcess();

                Assert.True(method.updateComplete);
                Assert.True(device.FirmwareComplete);
                Assert.Equal(1, device.FirmwareTarget);
                Assert.Equal(image, device.FirmwareImage);
                // Progress is counted in whole KiB: 5420 / 1024 gives 5 as the last report.
                Assert.Equal(image.Length / 1024, progress.Last());
                Assert.Equal(0, device.BadFrames);
            }
            finally
            {
                device.Stop();
                DeviceSimulatorTests.StopServer(tcpServer);
            }
        }
    }
}
