// A stand-in for the DSP device, which this machine lacks. It finds the program through its UDP
// discovery broadcast (or takes the server's address as arguments), connects to the program's TCP
// server and speaks the frame format of MyCommonFiles: it answers device searches and handshakes,
// keeps the parameters written to it (and eight user programs of them) for its whole run,
// applies channel copies and EQ resets, acknowledges FIR blocks,
// takes firmware transfers and reports moving level meters.
// It builds its frames with SendQueue.GetDataFrame only and touches none of the library's statics.
using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DeviceSimulator
{
    /// <summary>
    /// One simulated device: a TCP client of the program's server.
    /// </summary>
    public class Device
    {
        /// <summary>
        /// Largest frame the program accepts (ReceiveQueue drops 4800 bytes and more).
        /// </summary>
        public const int MaxFrameLength = 4799;

        public const int DiscoveryPort = 8087;

        /// <summary>
        /// Firmware version sent in the device information.
        /// </summary>
        public byte FirmwareMajor = 1;
        public byte FirmwareMinor = 0;

        /// <summary>
        /// Parameters written by the program, keyed by (frame type, channel type, channel, module, data id);
        /// lock it while reading.
        /// </summary>
        public readonly Dictionary<(DataFrame_Type, Channel_Type, byte, byte, byte), byte[]> Parameters =
            new Dictionary<(DataFrame_Type, Channel_Type, byte, byte, byte), byte[]>();

        /// <summary>
        /// User programs saved with PROGRAM_SAVE_TYPE, by number.
        /// </summary>
        private readonly Dictionary<byte, Dictionary<(DataFrame_Type, Channel_Type, byte, byte, byte), byte[]>> programs =
            new Dictionary<byte, Dictionary<(DataFrame_Type, Channel_Type, byte, byte, byte), byte[]>>();

        /// <summary>
        /// Firmware transfer in progress: the announced image, the bytes taken and the next
        /// chunk index; lock firmwareLock.
        /// </summary>
        private readonly object firmwareLock = new object();
        private byte[] firmware = new byte[0];
        private int firmwareTaken;
        private int firmwareNextIndex;
        private int firmwareTarget = -1;
        private bool firmwareComplete;

        private readonly object sendLock = new object();
        private readonly ManualResetEvent stopped = new ManualResetEvent(false);
        private TcpClient client;
        private NetworkStream stream;
        private Thread receiveThread;
        private Thread levelThread;
        private int handshakes;
        private int badFrames;

        public Device(int model)
        {
            Model = model;
            switch (model)
            {
                case 2:
                case 4:
                    Inputs = 2;
                    Outputs = 6;
                    break;
                case 8:
                    Inputs = 4;
                    Outputs = 4;
                    break;
                default:
                    Inputs = 4;
                    Outputs = 8;
                    break;
            }
        }

        /// <summary>
        /// The program's DataCollection.ProjectVersion number.
        /// </summary>
        public int Model { get; }

        public int Inputs { get; }

        public int Outputs { get; }

        /// <summary>
        /// Handshake frames answered so far.
        /// </summary>
        public int HandshakesAnswered => Volatile.Read(ref handshakes);

        /// <summary>
        /// Frames dropped because their checksum was wrong.
        /// </summary>
        public int BadFrames => Volatile.Read(ref badFrames);

        /// <summary>
        /// The firmware bytes taken so far, in order (a copy).
        /// </summary>
        public byte[] FirmwareImage
        {
            get
            {
                lock (firmwareLock)
                {
                    byte[] image = new byte[firmwareTaken];
                    Array.Copy(firmware, image, firmwareTaken);
                    return image;
                }
            }
        }

        /// <summary>
        /// Target of the last firmware transfer started: 0 MCU, 1 DSP, -1 none.
        /// </summary>
        public int FirmwareTarget
        {
            get
            {
                lock (firmwareLock)
                {
                    return firmwareTarget;
                }
            }
        }

        /// <summary>
        /// True once the end frame of a transfer came with the whole image and its sum.
        /// </summary>
        public bool FirmwareComplete
        {
            get
            {
                lock (firmwareLock)
                {
                    return firmwareComplete;
                }
            }
        }

        /// <summary>
        /// Set once the connection has ended, by Stop or by the program.
        /// </summary>
        public WaitHandle Stopped => stopped;

        /// <summary>
        /// Connects to the program's TCP server, introduces itself and starts the receive and level threads.
        /// </summary>
        public void Connect(string ip, int port)
        {
            stopped.Reset();
            client = new TcpClient(AddressFamily.InterNetwork) { NoDelay = true };
            client.Connect(IPAddress.Parse(ip), port);
            stream = client.GetStream();
            // The program can only send to a client that has spoken first.
            SendDeviceInfo(new User_State { version = 1 });
            receiveThread = new Thread(ReceiveLoop) { IsBackground = true, Name = "DeviceSimulator receive" };
            levelThread = new Thread(LevelLoop) { IsBackground = true, Name = "DeviceSimulator levels" };
            receiveThread.Start();
            levelThread.Start();
        }

        /// <summary>
        /// Closes the connection and waits for the threads to end.
        /// </summary>
        public void Stop()
        {
            stopped.Set();
            try
            {
                // Shutdown wakes the receive thread out of its blocking read.
                client?.Client?.Shutdown(SocketShutdown.Both);
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                // Already closed.
            }
            client?.Close();
            foreach (Thread thread in new[] { receiveThread, levelThread })
            {
                if (thread != null && thread != Thread.CurrentThread)
                {
                    thread.Join(2000);
                }
            }
        }

        /// <summary>
        /// Reads a discovery broadcast: a LISTEN_TYPE frame whose 6-byte payload is the server's IPv4
        /// address and its TCP port, big-endian.
        /// </summary>
        public static bool TryParseDiscovery(byte[] data, out string ip, out int port)
        {
            ip = null;
            port = 0;
            if (data.Length != 21 || !IsValid(data) || data[5] != (byte)DataFrame_Type.LISTEN_TYPE)
            {
                return false;
            }
            ip = new IPAddress(new[] { data[13], data[14], data[15], data[16] }).ToString();
            port = (data[17] << 8) | data[18];
            return true;
        }

        /// <summary>
        /// True when the buffer holds one whole frame with the right length field and checksum.
        /// </summary>
        public static bool IsValid(byte[] frame)
        {
            if (frame.Length < 15 || frame[0] != 0x5A || frame[1] != 0x5A
                || frame.Length != 15 + frame[11] + (frame[12] << 8))
            {
                return false;
            }
            byte sum = 0;
            for (int i = 0; i < frame.Length - 2; i++)
            {
                sum += frame[i];
            }
            return sum == frame[frame.Length - 2];
        }

        /// <summary>
        /// Splits the stream into frames by their length field; skips bytes until 5A 5A.
        /// </summary>
        private void ReceiveLoop()
        {
            byte[] buffer = new byte[4 * MaxFrameLength];
            int count = 0;
            try
            {
                while (true)
                {
                    int read = stream.Read(buffer, count, buffer.Length - count);
                    if (read <= 0)
                    {
                        break;
                    }
                    count += read;
                    int start = 0;
                    while (count - start >= 2)
                    {
                        if (buffer[start] != 0x5A || buffer[start + 1] != 0x5A)
                        {
                            start++;
                            continue;
                        }
                        if (count - start < 13)
                        {
                            break;
                        }
                        int length = 15 + buffer[start + 11] + (buffer[start + 12] << 8);
                        if (length > MaxFrameLength)
                        {
                            start++;
                            continue;
                        }
                        if (count - start < length)
                        {
                            break;
                        }
                        byte[] frame = new byte[length];
                        Array.Copy(buffer, start, frame, 0, length);
                        start += length;
                        if (IsValid(frame))
                        {
                            Handle(frame);
                        }
                        else
                        {
                            Interlocked.Increment(ref badFrames);
                        }
                    }
                    // A lone byte that cannot start a frame is dropped too.
                    if (count - start == 1 && buffer[start] != 0x5A)
                    {
                        start++;
                    }
                    Array.Copy(buffer, start, buffer, 0, count - start);
                    count -= start;
                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException || e is SocketException)
            {
                // The connection was closed.
            }
            stopped.Set();
        }

        /// <summary>
        /// Answers or stores one verified frame from the program.
        /// </summary>
        private void Handle(byte[] frame)
        {
            User_State header = new User_State
            {
                Linkage = frame[2],
                device_Number = frame[3],
                version = frame[4],
                dataFrame_Type = (DataFrame_Type)frame[5],
                channel_Type = (Channel_Type)frame[6],
                user_ID = frame[7],
                channel_ID = frame[8],
                module_ID = frame[9],
                data_ID = frame[10],
            };
            switch (header.dataFrame_Type)
            {
                case DataFrame_Type.LISTEN_TYPE:
                    SendDeviceInfo(header);
                    break;
                case DataFrame_Type.HANDSHAKE_TYPE:
                    Send(null, header);
                    Interlocked.Increment(ref handshakes);
                    break;
                case DataFrame_Type.Set207:
                    // Only a whole block of 512 floats is taken.
                    if (frame.Length - 15 == 512 * sizeof(float))
                    {
                        Send(null, header);
                    }
                    break;
                case DataFrame_Type.EQ_START:
                case DataFrame_Type.EQ_RESET_TYPE:
                    ApplyEqualizer(frame, header);
                    break;
                case DataFrame_Type.PC_WRITE_MODULEID:
                case DataFrame_Type.ABCD:
                case DataFrame_Type.DynEQ_TYPE:
                    byte[] payload = new byte[frame.Length - 15];
                    Array.Copy(frame, 13, payload, 0, payload.Length);
                    lock (Parameters)
                    {
                        // The value goes to the addressed channel and to every channel in the
                        // Linkage mask.
                        for (int ch = 0; ch < 8; ch++)
                        {
                            if (Addressed(header, ch))
                            {
                                Parameters[(header.dataFrame_Type, header.channel_Type, (byte)ch, header.module_ID, header.data_ID)] = payload;
                            }
                        }
                    }
                    break;
                case DataFrame_Type.PROGRAM_SAVE_TYPE:
                    lock (Parameters)
                    {
                        programs[frame[13]] = new Dictionary<(DataFrame_Type, Channel_Type, byte, byte, byte), byte[]>(Parameters);
                    }
                    break;
                case DataFrame_Type.PROGRAM_LOAD_TYPE:
                    lock (Parameters)
                    {
                        if (programs.TryGetValue(frame[13], out var program))
                        {
                            Parameters.Clear();
                            foreach (var entry in program)
                            {
                                Parameters[entry.Key] = entry.Value;
                            }
                        }
                    }
                    Report(header);
                    break;
                case DataFrame_Type.CHANNEL_COPY_TYPE:
                    lock (Parameters)
                    {
                        // The target's own settings go, then it takes the source's.
                        var settings = new List<KeyValuePair<(DataFrame_Type, Channel_Type, byte, byte, byte), byte[]>>(Parameters);
                        foreach (var entry in settings)
                        {
                            if (entry.Key.Item2 == header.channel_Type && entry.Key.Item3 == frame[14])
                            {
                                Parameters.Remove(entry.Key);
                            }
                        }
                        foreach (var entry in settings)
                        {
                            if (entry.Key.Item2 == header.channel_Type && entry.Key.Item3 == frame[13])
                            {
                                Parameters[(entry.Key.Item1, entry.Key.Item2, frame[14], entry.Key.Item4, entry.Key.Item5)] = entry.Value;
                            }
                        }
                    }
                    break;
                case DataFrame_Type.RECOVERY_TYPE:
                    Report(header);
                    break;
                case DataFrame_Type.DEFAULT_TYPE:
                    lock (Parameters)
                    {
                        Parameters.Clear();
                    }
                    break;
                case DataFrame_Type.FIRMWARE_START_TYPE:
                case DataFrame_Type.FIRMWARE_DATA_TYPE:
                case DataFrame_Type.FIRMWARE_END_TYPE:
                    HandleFirmware(frame, header);
                    break;
            }
        }

        /// <summary>
        /// True when the frame addresses the channel itself or through its Linkage mask.
        /// </summary>
        private static bool Addressed(User_State header, int ch)
        {
            return ch == header.channel_ID || (header.Linkage & (1 << ch)) != 0;
        }

        /// <summary>
        /// EQ_RESET_TYPE puts every EQ band of the addressed channels back to its defaults;
        /// EQ_START switches all the bands the model has on or off, as its one byte says.
        /// </summary>
        private void ApplyEqualizer(byte[] frame, User_State header)
        {
            int bands = header.channel_Type == Channel_Type.CHANNEL_IN ? (Inputs == 2 ? 10 : 15) : (Outputs == 8 ? 31 : 15);
            lock (Parameters)
            {
                for (int ch = 0; ch < 8; ch++)
                {
                    for (int band = 0; band < 31 && Addressed(header, ch); band++)
                    {
                        byte module = (byte)((int)Input_Control.EQ_START + band);
                        if (header.dataFrame_Type == DataFrame_Type.EQ_RESET_TYPE)
                        {
                            for (byte data = (byte)Equalizer_Data_ID.EN; data <= (byte)Equalizer_Data_ID.FREQ; data++)
                            {
                                Parameters.Remove((DataFrame_Type.PC_WRITE_MODULEID, header.channel_Type, (byte)ch, module, data));
                            }
                        }
                        else if (band < bands && frame.Length == 16)
                        {
                            Parameters[(DataFrame_Type.PC_WRITE_MODULEID, header.channel_Type, (byte)ch, module, (byte)Equalizer_Data_ID.EN)] = new[] { frame[13] };
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes a firmware transfer (layouts at DataFrame_Type.FIRMWARE_START_TYPE and after)
        /// and answers each frame with its status: 0 taken, 1 refused or out of order, 2 wrong
        /// chunk length. A chunk sent again after a lost answer is answered again, not kept twice.
        /// </summary>
        private void HandleFirmware(byte[] frame, User_State header)
        {
            int length = frame.Length - 15;
            byte status = 1;
            lock (firmwareLock)
            {
                if (header.dataFrame_Type == DataFrame_Type.FIRMWARE_START_TYPE)
                {
                    int total = length == 5 ? BitConverter.ToInt32(frame, 14) : -1;
                    if (frame[13] <= 1 && total > 0 && total <= 0x10000 * 1024)
                    {
                        firmware = new byte[total];
                        firmwareTaken = 0;
                        firmwareNextIndex = 0;
                        firmwareTarget = frame[13];
                        firmwareComplete = false;
                        status = 0;
                    }
                    Send(new[] { status }, header);
                    return;
                }
                if (header.dataFrame_Type == DataFrame_Type.FIRMWARE_END_TYPE)
                {
                    uint sum = 0;
                    for (int i = 0; i < firmwareTaken; i++)
                    {
                        sum += firmware[i];
                    }
                    if (length == 4 && firmwareTaken == firmware.Length && firmwareTarget >= 0 && BitConverter.ToUInt32(frame, 13) == sum)
                    {
                        firmwareComplete = true;
                        status = 0;
                    }
                    Send(new[] { status }, header);
                    return;
                }
                if (length < 2)
                {
                    return;
                }
                int index = frame[13] | (frame[14] << 8);
                int size = length - 2;
                int expected = Math.Min(1024, firmware.Length - firmwareTaken);
                if (firmwareTarget < 0 || firmwareComplete)
                {
                    status = 1;
                }
                else if (index == (firmwareNextIndex & 0xFFFF) && expected > 0)
                {
                    if (size == expected)
                    {
                        Array.Copy(frame, 15, firmware, firmwareTaken, size);
                        firmwareTaken += size;
                        firmwareNextIndex++;
                        status = 0;
                    }
                    else
                    {
                        status = 2;
                    }
                }
                else if (firmwareNextIndex > 0 && index == ((firmwareNextIndex - 1) & 0xFFFF))
                {
                    status = 0;
                }
                Send(new[] { frame[13], frame[14], status }, header);
            }
        }

        /// <summary>
        /// Reports every kept setting (parameter writes, analogue/AES selects, dynamic EQ bands)
        /// as the program wrote it, then ends with the request's own type.
        /// </summary>
        private void Report(User_State request)
        {
            List<KeyValuePair<(DataFrame_Type, Channel_Type, byte, byte, byte), byte[]>> settings;
            lock (Parameters)
            {
                settings = new List<KeyValuePair<(DataFrame_Type, Channel_Type, byte, byte, byte), byte[]>>(Parameters);
            }
            foreach (var entry in settings)
            {
                if (entry.Key.Item1 == DataFrame_Type.PC_WRITE_MODULEID || entry.Key.Item1 == DataFrame_Type.ABCD || entry.Key.Item1 == DataFrame_Type.DynEQ_TYPE)
                {
                    Send(entry.Value, new User_State { version = 1, dataFrame_Type = entry.Key.Item1, channel_Type = entry.Key.Item2, channel_ID = entry.Key.Item3, module_ID = entry.Key.Item4, data_ID = entry.Key.Item5 });
                }
            }
            Send(null, request);
        }

        /// <summary>
        /// Device information: model, firmware major, firmware minor.
        /// </summary>
        private void SendDeviceInfo(User_State header)
        {
            header.dataFrame_Type = DataFrame_Type.LISTEN_TYPE;
            Send(new[] { (byte)Model, FirmwareMajor, FirmwareMinor }, header);
        }

        /// <summary>
        /// Every 100 ms one LEVEL_TYPE frame for the inputs and one for the outputs: a slow sine
        /// between -60 and 0 dB per channel, the compressor acting above -6 dB.
        /// </summary>
        private void LevelLoop()
        {
            DateTime begin = DateTime.UtcNow;
            while (!stopped.WaitOne(100))
            {
                double seconds = (DateTime.UtcNow - begin).TotalSeconds;
                SendLevels(Channel_Type.CHANNEL_IN, Inputs, seconds, 0);
                SendLevels(Channel_Type.CHANNEL_OUT, Outputs, seconds, Inputs);
            }
        }

        private void SendLevels(Channel_Type channelType, int channels, double seconds, int phase)
        {
            byte[] payload = new byte[2 * channels];
            for (int ch = 0; ch < channels; ch++)
            {
                double level = -30 + 30 * Math.Sin(2 * Math.PI * seconds / 8 + 0.7 * (ch + phase));
                sbyte db = (sbyte)Math.Max(-60, Math.Min(0, Math.Round(level)));
                payload[2 * ch] = unchecked((byte)db);
                payload[2 * ch + 1] = (byte)(db > -6 ? 1 : 0);
            }
            Send(payload, new User_State { version = 1, dataFrame_Type = DataFrame_Type.LEVEL_TYPE, channel_Type = channelType });
        }

        /// <summary>
        /// Writes one whole frame; every frame begins its own write, as the program requires.
        /// </summary>
        private void Send(byte[] payload, User_State header)
        {
            byte[] frame = SendQueue.GetDataFrame(payload, header);
            lock (sendLock)
            {
                try
                {
                    stream.Write(frame, 0, frame.Length);
                }
                catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException || e is SocketException)
                {
                    stopped.Set();
                }
            }
        }
    }

    /// <summary>
    /// DeviceSimulator.exe [ip port] [model]: with no address it waits for the program's discovery
    /// broadcast on UDP port 8087.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            bool fixedAddress = args.Length >= 2;
            string ip = fixedAddress ? args[0] : null;
            int port = 0;
            int model = 1;
            if (args.Length > 3 || (fixedAddress && (!IPAddress.TryParse(ip, out _) || !int.TryParse(args[1], out port)))
                || (args.Length % 2 == 1 && !int.TryParse(args[args.Length - 1], out model)))
            {
                Console.Error.WriteLine("usage: DeviceSimulator.exe [<ip> <port>] [model]");
                return 2;
            }
            // Without an address every search broadcast is answered by connecting anew, also while
            // connected, since the program's search waits for that answer.
            UdpClient udp = fixedAddress ? null : new UdpClient();
            if (udp != null)
            {
                udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                udp.Client.Bind(new IPEndPoint(IPAddress.Any, Device.DiscoveryPort));
                Console.WriteLine("waiting for the program's discovery broadcast on UDP port {0}", Device.DiscoveryPort);
            }
            // One device for the whole run: like a real one it keeps its settings and user
            // programs from one connection to the next.
            Device device = new Device(model);
            while (true)
            {
                if (udp != null)
                {
                    WaitForBroadcast(udp, out ip, out port);
                }
                device.Stop();
                Console.WriteLine("model {0} ({1} in / {2} out), connecting to {3}:{4}", model, device.Inputs, device.Outputs, ip, port);
                try
                {
                    device.Connect(ip, port);
                }
                catch (SocketException e)
                {
                    Console.Error.WriteLine("connect failed: " + e.Message);
                    if (fixedAddress)
                    {
                        return 1;
                    }
                    continue;
                }
                if (fixedAddress)
                {
                    device.Stopped.WaitOne();
                    device.Stop();
                    Console.WriteLine("connection closed after {0} handshakes", device.HandshakesAnswered);
                    return 0;
                }
            }
        }

        /// <summary>
        /// Waits on UDP port 8087 for the program's search frame carrying its TCP server address.
        /// </summary>
        private static void WaitForBroadcast(UdpClient udp, out string ip, out int port)
        {
            while (true)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                if (Device.TryParseDiscovery(udp.Receive(ref from), out ip, out port))
                {
                    return;
                }
            }
        }
    }
}
