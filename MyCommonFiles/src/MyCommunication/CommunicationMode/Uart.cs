/*
 * Serial-port implementation of ICommunicationable built around one SerialPort object.
 * InitSerialPort must create that object before IsOpen, SetOpenState, Send or Receive are used,
 * since they dereference it. StartServer or Broadcast assigns the port name, opens the port and
 * attaches ReceiveEnqueue to DataReceived, so incoming bytes land on the shared ReceiveQueue.
 * Broadcast finds a device by writing a message to each port in sorted order and keeping the first
 * port whose reply starts with 0x5A 0x5A. Unlike the TCP server, queued chunks here get no sender
 * entry.
 */
using MyCommonFiles.MyCommunication.CommunicationInterface;
using MyCommonFiles.MyCommunication.MyMessageQueue;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using ProjectHelpFiles.LogHelper;

namespace MyCommonFiles.MyCommunication.CommunicationMode
{
   public class Uart : ICommunicationable
    {
        public SerialPort serialPort = null;
        private string _serialPortName = null;
        /// <summary>
        /// Applied only when InitSerialPort builds the port. Changing BaudRate afterwards does not
        /// reach an existing SerialPort.
        /// </summary>
        private int _baudRate = 115200;
        /// <summary>
        /// Filled by GetPortNames in sorted order; StartServer does not read it.
        /// </summary>
        public List<string> portNames = new List<string>();

        public string SerialPortName
        {
            get
            {
                return _serialPortName;
            }
            set
            {
                _serialPortName = value;
            }
        }
        public int BaudRate
        {
            get
            {
                return _baudRate;
            }
            set
            {
                _baudRate = value;
            }
        }

        #region 1、端口使用

        /// <summary>
        /// Sets 8 data bits, no parity, one stop bit, a 3-second read timeout, no write timeout
        /// (-1) and an 8 KiB write buffer. The port name is left for StartServer or Broadcast to
        /// set.
        /// </summary>
        public void InitSerialPort()
        {
            serialPort = new SerialPort();
            serialPort.BaudRate = _baudRate;
            serialPort.StopBits = StopBits.One;
            serialPort.DataBits = 8;
            serialPort.Parity = Parity.None;
            serialPort.ReadTimeout = 3 * 1000;
            serialPort.WriteTimeout = -1;
            serialPort.WriteBufferSize = 1024 * 8;
        }

        /// <summary>
        /// Throws NullReferenceException if InitSerialPort has not run.
        /// </summary>
        public bool IsOpen()
        {
            return serialPort.IsOpen;
        }

        /// <summary>
        /// Open failures are logged rather than thrown, so IsOpen is the only way to learn whether
        /// opening worked.
        /// </summary>
        public void SetOpenState(bool openFlag)
        {
            if (openFlag)
            {
                try
                {
                    if (!serialPort.IsOpen)
                    {
                        serialPort.Open();
                    }
                }
                catch (Exception e)
                {
                    LogHelp.WriteLog("UartSetOpenState","串口开启:" + e.Message);
                }

            }
            else
            {
                if (serialPort.IsOpen)
                {
                    serialPort.Close();
                }
            }
        }
            /// <summary>
            /// Replaces the list with a sorted copy of the system's current port names.
            /// </summary>
            public void GetPortNames()
        {
            string[] systemPortNames = SerialPort.GetPortNames();
            Array.Sort(systemPortNames);
            portNames.Clear();
            for (int i =0;i< systemPortNames.Length; i++)
            {
                portNames.Add(systemPortNames[i]);
            }
        }
        /// <summary>
        /// Returns false when InitSerialPort has not run or when serialPortName does not exactly
        /// match one of the system's ports. On a match, the port is reopened under that name,
        /// pending input is discarded and ReceiveEnqueue is attached. Any exception closes the
        /// port, is logged and gives false.
        /// </summary>
        public bool StartServer( string serialPortName)
        {
           
            bool isSuccess;
            if (serialPort == null) 
            {       
                isSuccess =  false;
            }
            else
            {
                isSuccess = false;
                //开启串口监听
                String[] strPorts = SerialPort.GetPortNames();
                Array.Sort(strPorts);
                for (int i = 0; i < strPorts.Length; i++)
                {
                    if (strPorts[i] == serialPortName)
                    {
                        try
                        {
                            serialPort.PortName = strPorts[i];
                            if (serialPort.IsOpen)
                            {
                                serialPort.Close();
                            }
                            serialPort.Open();
                            if (serialPort.IsOpen)
                            {
                                serialPort.DiscardInBuffer();
                                // The handler is removed first so that repeated starts attach it
                                // only once.
                                serialPort.DataReceived -= new SerialDataReceivedEventHandler(ReceiveEnqueue);
                                serialPort.DataReceived += new SerialDataReceivedEventHandler(ReceiveEnqueue);
                            }
                             isSuccess = true;
                        }
                        catch (Exception e)
                        {
                            if (serialPort.IsOpen)
                            {
                                serialPort.Close();
                            }
                            LogHelp.WriteLog("UartStartServer", "开启串口:" + e.Message);
                            isSuccess =  false;
                        }
                        break;
                    }

                }
            }
            return isSuccess;
          
        }

        #endregion

        #region 2、串口数据发送和接收
        /// <summary>
        /// 给串口添加数据接收函数
        /// 添加接收数据事件处理函数
        /// </summary>
         private void ReceiveEnqueue(object sender, SerialDataReceivedEventArgs e)
        {
            // DataReceived is raised on a SerialPort worker thread, not the caller's. Eof events
            // are ignored, and an empty read enqueues nothing.
            if (serialPort.IsOpen && e.EventType != SerialData.Eof)
            {
                byte[] recBytes = Receive();
                if (recBytes != null)
                {
                    System.Threading.Monitor.Enter(ReceiveQueue.receive_Queue);
                    ReceiveQueue.receive_Queue.Enqueue(recBytes);
                    System.Threading.Monitor.Exit(ReceiveQueue.receive_Queue);
                }
            }
          
        }
        /// <summary>
        /// 串口接收数据
        /// </summary>
        /// <returns></returns>
        public byte[] Receive()
        {
            byte[] recBytes = null;
            try
            {
                // Reads only what is already buffered, so one event's bytes may be part of a frame
                // or several frames. Returns null when nothing is waiting or on error.
                int bytes = serialPort.BytesToRead;
                if (bytes > 0)
                {
                    recBytes = new byte[bytes];
                    serialPort.Read(recBytes, 0, bytes);
                }
                return recBytes;
            }
            catch (Exception e)
            {
                LogHelp.WriteLog("UartReceive","串口接收:" + e.Message);
                return null;
            }

        }
        /// <summary>
        /// 串口发送数据
        /// </summary>
        /// <param name="message"></param>

        public  void Send(byte[] message)
        {
            if (message == null)
            {
                return;
            }
            if (serialPort.IsOpen)
            {
                try
                {
                    // Each send resets the timeout to infinite and discards both buffers first, so
                    // any unread received bytes are lost.
                    serialPort.WriteTimeout = -1;
                    serialPort.DiscardInBuffer();
                    serialPort.DiscardOutBuffer();
                    serialPort.Write(message, 0, message.Length);
                }
                catch (Exception e)
                {
                    LogHelp.WriteLog("UartSend", "串口发送" + e.Message);
                }
                

            }
        }
        /// <summary>
        /// 两种方式：
        /// 与主控摄像机的连接方式：通过串口通信。
        /// 对于有RS232接口可用连接每个副摄像机：采用广播方式
        /// 对于直接外接副摄像机：采用自动逐个串口匹配，串口加1
        /// 这里不用设置波特率
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public  bool Broadcast(byte[] message)
        {
            // The probe runs with the handler detached, so replies are read here rather than taken
            // by ReceiveEnqueue, and each write may wait up to 7.5 s. Returns true with the
            // matched port reopened and the handler attached, otherwise false with the port
            // closed.
            if (serialPort == null)
            {
                return false;
            }
            if (serialPort.IsOpen)
            {
                serialPort.Close();
            }
            String comName = "";
            String[] strPorts = SerialPort.GetPortNames();

            Array.Sort(strPorts);
            Dictionary<String, String> comms = new Dictionary<String, String>();
            serialPort.DataReceived -= new SerialDataReceivedEventHandler(ReceiveEnqueue);
            for (int i = 0; i < strPorts.Length; i++)
            {
                try
                {
                    serialPort.WriteTimeout = 7500;
                    serialPort.PortName = strPorts[i];
                    serialPort.Open();
                    if (serialPort.IsOpen)
                    {
                        serialPort.DiscardInBuffer();
                        serialPort.DiscardOutBuffer();
                        serialPort.Write(message, 0, message.Length);
                       
                            Thread.Sleep(100); //发送完数据
                            //读取数据
                            int bytes = serialPort.BytesToRead;
                            if (bytes == 0)
                            {
                                serialPort.Close();
                                continue;
                            }
                            byte[] recMessage = new byte[bytes];
                            serialPort.Read(recMessage, 0, bytes);
                            // A reply must arrive within about 100 ms and begin 0x5A 0x5A. A
                            // one-byte reply throws on the second index and is handled by the
                            // catch like any other failure.
                            if (recMessage[0] == 0x5a && recMessage[1] == 0x5a)
                            {
                                comName = serialPort.PortName;
                                // comName equals strPorts[i], and the loop stops at the first
                                // match, so comms holds at most one entry.
                                comms.Add(comName, strPorts[i]);
                                break;
                            }
                            serialPort.Close();
                        
                    
                    }
                }
                catch (Exception e)
                {
                    // Only failures on a port that opened are logged; an Open that throws is
                    // skipped silently.
                    if (serialPort.IsOpen)
                    {
                        serialPort.Close();
                        LogHelp.WriteLog("UartBroadcast", "串口连接:" + e.Message);
                    }
                    // Ports that fail or give no matching reply are closed and skipped.
                    continue;
                }
              

            }
            //还原
            serialPort.WriteTimeout = -1;
            //判断是否取得串口连接
            if (comms.Count != 0)
            {
                // The matched port is closed and reopened by name, and ReceiveEnqueue is attached
                // again for normal receiving.
                serialPort.Close();
                serialPort.PortName = comms[comName];//设置主控板的串口
                serialPort.Open();
                serialPort.DataReceived +=  new SerialDataReceivedEventHandler(ReceiveEnqueue);
                return true;
            }
            else
            {
                serialPort.Close();
                return false;

            }
        }




        #endregion

    }
}
