/*
 * Turns raw received chunks into checked protocol frames on a background loop. Chunks placed in
 * receive_Queue, with chunkSenders mapping each chunk array to its sender, are taken one at a time
 * by ReceiveDeQueue under a lock on the queue. IntegrateData then reassembles them into
 * verifyData.data, which holds at most one frame at a time. A frame is two 0x5A bytes, eleven more
 * header bytes whose last two give the body length low byte first, the body, a checksum byte and
 * an end byte, so its length is body length plus 15. When a frame is complete, Verify walks it
 * again to check the checksum; on a match the header is unpacked into a User_State and handed to
 * the first entry of FrameTypeSetGenerator.frameList. A 1 ms timer discards a partly built frame
 * if no further chunk arrives within a tick limit that depends on ConnectionStatus.ConnectionMode.
 */
using MyCommonFiles.FrameTypeBase;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using ProjectHelpFiles.LogHelper;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Timers;

namespace MyCommonFiles.MyCommunication.MyMessageQueue
{
    public class ReceiveQueue
    {
        /// <summary>
        /// Chunks waiting for reassembly; in this class every access is made while holding Monitor
        /// on this queue object, and chunkSenders is read and changed under the same lock.
        /// </summary>
        public static Queue<byte[]> receive_Queue = new Queue<byte[]>();//接收队列

        public static Thread thread_Receive = new Thread(ReceiveDeQueue);//接收出队列的线程

        /// <summary>
        /// When false, the loop takes nothing from the queue and only polls every 200 ms.
        /// </summary>
        public static bool receive_Flag = true;

        public static string clientIp;//保存最近一次接收到的客户端IP
        public static int clientPort;//保存最近一次接收到的客户端端口
        // The sender of each queued network chunk; it becomes clientIp and clientPort when the
        // chunk is dequeued.
        public static Dictionary<byte[], IPEndPoint> chunkSenders = new Dictionary<byte[], IPEndPoint>();


        /// <summary>
        /// Working state shared by IntegrateData and Verify. dataBit is the write position while
        /// assembling and the read position while verifying, so ReceiveDeQueue sets it to 0 before
        /// and after each Verify call.
        /// </summary>
        public static VerifyData verifyData = new VerifyData();

        /// <summary>
        /// Elapsed fires every 1 ms while enabled, and OVerCheck_Method counts those ticks in
        /// checkTime against overTime. It stays off until StartCheckTimer enables it.
        /// </summary>
        public static System.Timers.Timer overCheck_Timer = new System.Timers.Timer
        {
            Interval = 1,
            AutoReset = true,//自动重启
            Enabled = false,//禁用定时器（设为true时自动启用定时器，无需定义start()方法启动）
        };//设置定时触发1ms检查是否超时，

        /// <summary>
        /// Reassembly state. IntegrateDefalt means a header is being searched for or read.
        /// IntegrateStart or IntegrateWait means a body is only partly stored. IntegrateEnd means
        /// verifyData.data holds one whole frame.
        /// </summary>
        private static IntegrateDataFlag integrateDataFlag = IntegrateDataFlag.IntegrateDefalt;

        /// <summary>
        /// Tick limit chosen by StartCheckTimer from the connection mode; a mode outside 0 to 3
        /// keeps whatever value was set before.
        /// </summary>
        private static int overTime = 0;
        private static int checkTime = 0;

        /// <summary>
        /// Each call attaches OVerCheck_Method to Elapsed once more, so ReceiveDeQueue calls
        /// StopCheckTimer before every IntegrateData step. checkTime restarts at 0, so the limit
        /// counts from the latest chunk.
        /// </summary>
        private static void StartCheckTimer()
        {
            overCheck_Timer.Enabled = true;//设置定时格式
            overCheck_Timer.Elapsed += new ElapsedEventHandler(OVerCheck_Method);//设置执行,,事件
            #region  工作模式系统查询是否超时
            // Modes 0 and 1 allow 250 ticks, mode 3 allows 100 and mode 2 allows 50. For example,
            // in mode 2 a partial frame is dropped on the 51st tick after the last chunk.
            if (ConnectionState.ConnectionStatus.ConnectionMode == 0 || ConnectionState.ConnectionStatus.ConnectionMode == 1)//以太网
            {
                overTime = 250;
            }
            else if (ConnectionState.ConnectionStatus.ConnectionMode == 3)//USB
            {
                overTime = 100;
            }
            else if (ConnectionState.ConnectionStatus.ConnectionMode == 2)//串口
            {
                overTime = 50;
            }
            #endregion
            checkTime = 0;
            overCheck_Timer.Start();//定时器开始
        }
        /// <summary>
        /// Removing a handler that is not attached has no effect, so this can be called before each
        /// IntegrateData step and again after a frame completes.
        /// </summary>
        private static void StopCheckTimer()
        {
            overCheck_Timer.Enabled = false;
            overCheck_Timer.Elapsed -= new ElapsedEventHandler(OVerCheck_Method);
            overCheck_Timer.Stop();
        }
        /// <summary>
        /// Runs on the timer's thread, not the receive loop. Once checkTime exceeds overTime it
        /// throws away the partial frame, clearing the data up to dataBit and returning the state
        /// to IntegrateDefalt, so the next chunk is searched for a fresh 0x5A 0x5A header.
        /// </summary>
        private static void OVerCheck_Method(object source, ElapsedEventArgs e)//检查超时方法
        {
            checkTime++;
            #region  工作模式系统查询是否超时
            if (checkTime > overTime)
            {
                integrateDataFlag = IntegrateDataFlag.IntegrateDefalt;
                Array.Clear(verifyData.data, 0, verifyData.dataBit);
                verifyData.dataBit = 0;
                verifyData.verifyDataLength = 0;
                StopCheckTimer();
            }
            #endregion
        }

        /// <summary>
        /// Takes at most one chunk per pass, and only when no leftover from the previous chunk is
        /// pending. The tail of a chunk that starts the next frame stays in dequeueBuffer and is
        /// processed on the following pass.
        /// </summary>
        public static void ReceiveDeQueue()//弹出数据
        {
            byte[] dequeueBuffer = null;
            while (true)
            {
                if (receive_Flag)
                {
                    #region 出队列
                    // A non-null dequeueBuffer here is the leftover returned by IntegrateData, so
                    // it is handled before any new chunk is taken.
                    if (dequeueBuffer == null)
                    {
                        Monitor.Enter(receive_Queue);
                        if (receive_Queue.Count > 0)
                        {
                            dequeueBuffer = receive_Queue.Dequeue();
                            IPEndPoint sender;
                            // The dictionary is keyed by array reference, so only the exact array
                            // object that was queued finds its sender. A chunk without an entry
                            // leaves clientIp and clientPort unchanged.
                            if (chunkSenders.TryGetValue(dequeueBuffer, out sender))
                            {
                                chunkSenders.Remove(dequeueBuffer);
                                clientIp = sender.Address.ToString();
                                clientPort = sender.Port;
                            }
                        }
                        Monitor.Exit(receive_Queue);
                    }
                    #endregion
                    #region 判断整合数据帧数据
                    if (dequeueBuffer != null)
                    {
                        // Detaches the timeout handler before IntegrateData, which may attach it
                        // again, so at most one handler stays attached.
                        StopCheckTimer();
                        // The result is either null or the part of this chunk after a completed
                        // frame, returned when that part starts with 0x5A. IntegrateData returns
                        // non-null only after setting IntegrateEnd.
                        dequeueBuffer = IntegrateData(dequeueBuffer);
                        // Until IntegrateEnd, dequeueBuffer is null here, so the loop goes on to
                        // the next chunk.
                        if (integrateDataFlag != IntegrateDataFlag.IntegrateEnd)
                        {
                            continue;//IntegrateStart 与IntegrateWait
                        }
                        StopCheckTimer();
                        // Resets for the next frame before checking. The frame is copied out and
                        // the shared buffer cleared, because Verify reuses dataBit and
                        // verifyDataLength as its own position and length.
                        integrateDataFlag = IntegrateDataFlag.IntegrateDefalt;
                        verifyData.dataBit = 0;
                        byte[] newDataFrame = new byte[verifyData.verifyDataLength];
                        Array.Copy(verifyData.data, 0, newDataFrame, 0, verifyData.verifyDataLength);
                        Array.Clear(verifyData.data, 0, verifyData.data.Length);
                        verifyData.verifyDataLength = 0;
                        // Verify reads the copy from position 0, which is why dataBit was zeroed
                        // above. It is zeroed again afterwards so the next IntegrateData call
                        // starts at a header.
                        bool verified = Verify(newDataFrame);
                        verifyData.dataBit = 0;
                        if (!verified)
                        {
                            continue;
                        }
                        try
                        {
                            int length = newDataFrame[12] * 256 + newDataFrame[11];
                            // Header bytes 3 to 10 are unpacked in order into the User_State
                            // fields; byte 2 is not read here.
                            User_State userState = new User_State
                            {
                                device_Number = newDataFrame[3],
                                version = newDataFrame[4],
                                dataFrame_Type = (DataFrame_Type)newDataFrame[5],
                                channel_Type = (Channel_Type)newDataFrame[6],
                                user_ID = newDataFrame[7],
                                channel_ID = newDataFrame[8],
                                module_ID = newDataFrame[9],
                                data_ID = newDataFrame[10],
                            };
                            // The handler receives the whole frame, including header, checksum and
                            // end byte.
                            HandleMessage(newDataFrame, userState);
                        }
                        catch (TimeoutException ex)
                        {
                            LogHelp.WriteLog("ReceiveDeQueue", "解析数据" + ex.Message);
                        }
                    }
                    else
                    {
                        // Nothing was queued, so the loop waits 5 ms before polling again.
                        Thread.Sleep(5);
                    }
                    #endregion
                }
                else
                {
                    Thread.Sleep(200);
                }
            }
        }
        /// <summary>
        /// 整合数据帧数据
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        private static byte[] IntegrateData(byte[] buffer)
        {
            // Default state: the chunk is scanned byte by byte and the 13-byte header stored in
            // verifyData.data. dataBit survives between calls, so a header split across chunks
            // continues where the last chunk stopped.
            if (integrateDataFlag == IntegrateDataFlag.IntegrateDefalt)//整合数据描述默认状态
            {
                for (int i = 0; i < buffer.Length; i++)
                {
                    bool headerComplete = false;
                    switch (verifyData.dataBit)
                    {
                        case 0:
                            if (buffer[i] != 0x5A)
                            {
                                // Bytes before a frame header are skipped.
                                verifyData.dataBit = 0;
                                continue;
                            }
                            else
                            {
                                verifyData.data[verifyData.dataBit] = buffer[i];
                                verifyData.dataBit = 1;
                            }
                            break;
                        case 1:
                            // If a first 0x5A is not followed by a second, the rest of this chunk
                            // is dropped (null is returned) rather than rescanned.
                            if (buffer[i] != 0x5A)
                            {
                                verifyData.dataBit = 0;
                                return null;
                            }
                            else
                            {
                                verifyData.data[verifyData.dataBit] = buffer[i];
                                verifyData.dataBit = 2;
                            }
                            break;
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        case 11:
                        case 12:
                            verifyData.data[verifyData.dataBit] = buffer[i];
                            verifyData.dataBit++;
                            // After byte 12 is stored, dataBit is 13 and the total length is
                            // known: 15 framing bytes plus the body length in bytes 11 and 12. For
                            // example, 0x10 and 0x00 give 15 + 16 = 31.
                            if (verifyData.dataBit > 12)
                            {
                                verifyData.verifyDataLength = 15 + verifyData.data[12] * 256 + verifyData.data[11];
                                // Lengths above dataMaxLength (4800) are rejected, so an accepted
                                // frame always fits the 5096-byte data array; the rest of the
                                // chunk is dropped.
                                if (verifyData.verifyDataLength > verifyData.dataMaxLength)
                                {
                                    verifyData.dataBit = 0;
                                    return null;
                                }
                            }
                            break;
                        // Reached only at the first byte after a complete header. That byte is not
                        // stored yet, so the copy below starts at i.
                        default:
                            headerComplete = true;
                            break;
                    }
                    #region 差一帧  差多帧
                    if (headerComplete)
                    {
                        if (buffer.Length - i > 0)
                        {
                            // Compares what this chunk still holds (buffer.Length - i) with what
                            // the frame still needs (verifyDataLength - dataBit).
                            if (verifyData.dataBit + buffer.Length - i > verifyData.verifyDataLength)//如果缓存区超出了一帧
                            {
                                // Example: a 40-byte chunk holding a whole 31-byte frame reaches
                                // here at i = 13 with dataBit 13. That leaves 18 bytes to complete
                                // the frame, and lastFrameLength = 40 - 13 - 18 = 9 bytes starting
                                // at index 31.
                                int lastFrameLength = buffer.Length - i - (verifyData.verifyDataLength - verifyData.dataBit);
                                Array.Copy(buffer, i, verifyData.data, verifyData.dataBit, verifyData.verifyDataLength - verifyData.dataBit);
                                verifyData.dataBit += verifyData.verifyDataLength - verifyData.dataBit;
                                integrateDataFlag = IntegrateDataFlag.IntegrateEnd;

                                // The surplus is kept only if it starts with 0x5A. Otherwise it is
                                // dropped, the state stays IntegrateEnd and null is returned at
                                // the end.
                                if (buffer[buffer.Length - lastFrameLength] == 0x5A)
                                {
                                    byte[] lastFrameBuff = new byte[lastFrameLength];
                                    Array.Copy(buffer, buffer.Length - lastFrameLength, lastFrameBuff, 0, lastFrameLength);
                                    return lastFrameBuff;
                                }
                            }
                            else if (verifyData.dataBit + buffer.Length - i == verifyData.verifyDataLength)//如果缓存区等于一帧
                            {
                                Array.Copy(buffer, i, verifyData.data, verifyData.dataBit, buffer.Length - i);
                                verifyData.dataBit += buffer.Length - i;
                                integrateDataFlag = IntegrateDataFlag.IntegrateEnd;
                            }
                            else if (verifyData.dataBit + buffer.Length - i < verifyData.verifyDataLength)//如果缓存区不满一帧
                            {
                                Array.Copy(buffer, i, verifyData.data, verifyData.dataBit, buffer.Length - i);
                                verifyData.dataBit += buffer.Length - i;
                                // A body split across chunks moves to IntegrateStart, so the next
                                // chunk is appended by the continuation branch below.
                                integrateDataFlag = IntegrateDataFlag.IntegrateStart;
                            }
                        }
                        // The body bytes were copied in bulk, so the byte scan stops here.
                        break;
                    }
                    #endregion
                }
                // Starts the timeout for an unfinished header or body. If the frame has just
                // completed, ReceiveDeQueue stops the timer again right away.
                StartCheckTimer();
            }
            else if (integrateDataFlag == IntegrateDataFlag.IntegrateStart || integrateDataFlag == IntegrateDataFlag.IntegrateWait)//整合数据描述开始状态或者等待状态
            {
                #region 差一帧  差多帧
                // Continuation: the whole chunk is treated as body data, with no header search,
                // and is appended at dataBit.
                if (verifyData.dataBit + buffer.Length == verifyData.verifyDataLength)//如果缓存区等于一帧
                {
                    Array.Copy(buffer, 0, verifyData.data, verifyData.dataBit, buffer.Length);
                    verifyData.dataBit += buffer.Length;
                    integrateDataFlag = IntegrateDataFlag.IntegrateEnd;
                }
                else if (verifyData.dataBit + buffer.Length > verifyData.verifyDataLength)//如果缓存区超出了一帧
                {
                    // Surplus after the frame end. For example, dataBit 20 of a 31-byte frame and
                    // a 15-byte chunk give 15 + 20 - 31 = 4 surplus bytes starting at index 11.
                    int lastFrameLength = buffer.Length + verifyData.dataBit - verifyData.verifyDataLength;
                    Array.Copy(buffer, 0, verifyData.data, verifyData.dataBit, verifyData.verifyDataLength - verifyData.dataBit);
                    integrateDataFlag = IntegrateDataFlag.IntegrateEnd;
                    verifyData.dataBit += verifyData.verifyDataLength - verifyData.dataBit;

                    if (buffer[buffer.Length - lastFrameLength] == 0x5A)
                    {
                        byte[] lastFrameBuff = new byte[lastFrameLength];
                        Array.Copy(buffer, buffer.Length - lastFrameLength, lastFrameBuff, 0, lastFrameLength);
                        return lastFrameBuff;
                    }
                    else
                    {
                        return null;
                    }
                }
                else if (verifyData.dataBit + buffer.Length < verifyData.verifyDataLength)//如果缓存区不满一帧
                {
                    Array.Copy(buffer, 0, verifyData.data, verifyData.dataBit, buffer.Length);
                    verifyData.dataBit += buffer.Length;
                    // IntegrateWait is handled exactly like IntegrateStart by this branch; the
                    // timeout restarts for each chunk that still leaves the frame short.
                    integrateDataFlag = IntegrateDataFlag.IntegrateWait;
                    StartCheckTimer();
                }
                else
                {
                    return null;
                }
                #endregion
            }
            else if (integrateDataFlag == IntegrateDataFlag.IntegrateEnd)//整合数据描述整合完毕状态
            {
                return buffer;
            }
            return null;
        }

        /// <summary>
        /// Walks a complete frame using verifyData.dataBit as its position, so callers must zero it
        /// first. Bytes 0 to length-3 are summed into checkSum, and the low 8 bits of that sum are
        /// compared with the byte at length-2. The last byte is counted but its value is not
        /// compared. Returns true only when VerifyResult reaches 1.
        /// </summary>
        public static bool Verify(byte[] buffer)
        {
            bool verifyEnd = false;
            // verifyEnd stops the walk at the first decision, so bytes after the declared frame
            // length are not read.
            for (int i = 0; i < buffer.Length && !verifyEnd; i++)
            {
                switch (verifyData.dataBit)
                {
                    case 0:
                        if (buffer[i] == 0x5A)
                        {
                            verifyData.checkSum = buffer[i];
                            verifyData.dataBit = 1;
                            verifyData.VerifyResult = 0;
                        }
                        else
                        {
                            verifyData.VerifyResult = 0;
                            verifyData.checkSum = 0;
                            verifyEnd = true;
                        }
                        break;
                    case 1:
                        if (buffer[i] == 0x5A)
                        {
                            verifyData.checkSum += buffer[i];
                            verifyData.dataBit = 2;
                        }
                        else
                        {
                            verifyData.dataBit = 0;
                            verifyData.VerifyResult = 0;
                            verifyData.checkSum = 0;
                            verifyEnd = true;
                        }
                        break;
                    case 2:
                        verifyData.checkSum += buffer[i];
                        verifyData.dataBit = 3;
                        break;
                    case 3:
                        verifyData.checkSum += buffer[i];
                        verifyData.dataBit = 4;
                        break;
                    case 4:
                        verifyData.checkSum += buffer[i];
                        verifyData.dataBit = 5;
                        break;
                    case 5:
                        verifyData.checkSum += buffer[i];
                        verifyData.dataBit = 6;
                        break;
                    case 6:
                        verifyData.checkSum += buffer[i];
                        verifyData.dataBit = 7;
                        break;
                    case 7:
                        verifyData.checkSum += buffer[i];
                        verifyData.dataBit = 8;
                        break;
                    case 8:
                        verifyData.checkSum += buffer[i];
                        verifyData.dataBit = 9;
                        break;
                    case 9:
                        verifyData.checkSum += buffer[i];
                        verifyData.dataBit = 10;
                        break;
                    case 10:
                        verifyData.checkSum += buffer[i];
                        verifyData.dataBit = 11;
                        break;
                    case 11:
                        verifyData.checkSum += buffer[i];
                        verifyData.dataBit = 12;
                        break;
                    case 12:
                        verifyData.checkSum += buffer[i];
                        verifyData.dataBit = 13;
                        // The length comes from the buffer's own bytes 11 and 12, using the same
                        // 15 + body length rule as IntegrateData; -1 marks a length above 4800.
                        verifyData.verifyDataLength = 15 + buffer[12] * 256 + buffer[11];
                        if (verifyData.verifyDataLength > verifyData.dataMaxLength)
                        {
                            verifyData.dataBit = 0;
                            verifyData.VerifyResult = -1;
                            verifyEnd = true;
                        }
                        break;
                    default:
                        #region 后续数据帧
                        // Positions 13 to length-3 are body bytes and are added to the sum. The
                        // checksum byte at length-2 is skipped by the next branch, and the byte at
                        // length-1 ends the walk. For a 15-byte frame with an empty body, position
                        // 13 is the checksum and 14 the end byte.
                        if (verifyData.dataBit < verifyData.verifyDataLength - 2)
                        {
                            if (verifyData.dataBit < verifyData.dataMaxLength)
                            {
                                verifyData.checkSum += buffer[i];
                                verifyData.dataBit++;
                            }
                            else
                            {
                                verifyData.dataBit = 0;
                                verifyData.VerifyResult = -1;
                                verifyEnd = true;
                            }
                        }
                        else if (verifyData.dataBit < verifyData.verifyDataLength - 1)
                        {
                            if (verifyData.dataBit < verifyData.dataMaxLength)
                            {
                                verifyData.dataBit++;
                            }
                            else
                            {
                                verifyData.dataBit = 0;
                                verifyData.VerifyResult = -1;
                                verifyEnd = true;
                            }
                        }
                        else
                        {
                            if (verifyData.dataBit < verifyData.dataMaxLength)//字节和字符都是判断最大长度
                            {
                                verifyData.dataBit++;
                                verifyData.VerifyResult = 0;
                            }
                            else
                            {
                                verifyData.VerifyResult = -1;
                                verifyEnd = true;
                                break;
                            }

                            verifyData.dataTotalLength = verifyData.dataBit;
                            if (verifyData.dataTotalLength != verifyData.verifyDataLength)
                            {
                                verifyData.VerifyResult = -2;
                                verifyEnd = true;
                                break;
                            }
                            verifyData.dataBit = 0;
                            #region 校验和
                            // checkSum is an int, so only its low byte is compared. For example,
                            // header and body bytes that sum to 0x1234 need a checksum byte of
                            // 0x34.
                            if ((byte)verifyData.checkSum == buffer[verifyData.dataTotalLength - 2])
                            {
                                verifyData.VerifyResult = 1;
                                verifyEnd = true;
                            }
                            else
                            {
                                verifyData.dataBit = 0;
                                verifyData.VerifyResult = 0;
                                verifyEnd = true;
                            }
                            #endregion
                        }
                        #endregion
                        break;
                }
            }
            // A buffer shorter than its declared length ends the loop without a decision and
            // counts as a failure.
            if (!verifyEnd && verifyData.dataBit != verifyData.verifyDataLength)
            {
                verifyData.VerifyResult = 0;
            }
            // On any failure, dataBit and VerifyResult are reset so the shared state is ready for
            // the next frame; on success, dataBit was already reset above.
            if (verifyData.VerifyResult != 1)
            {
                verifyData.dataBit = 0;
                verifyData.VerifyResult = 0;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Passes the full frame and its decoded header to the first entry of
        /// FrameTypeSetGenerator.frameList.
        /// </summary>
        private static void HandleMessage(byte[] buffer, User_State userState)
        {
            FrameTypeSetGenerator.frameList[0].HandleReceive(buffer, userState);
        }
        /// <summary>
        /// Mutable position, length and buffer shared by the reassembly and check steps. data has
        /// 5096 bytes while frames are limited to dataMaxLength (4800), so any frame that passes
        /// the length check fits.
        /// </summary>
        public class VerifyData
        {
            public int dataBit;
            public int dataTotalLength;
            public int verifyDataLength;
            public int dataMaxLength;
            public int checkSum;
            /// <summary>
            /// 1 means the checksum matched; 0 means undecided or a mismatch; -1 means a length
            /// over dataMaxLength; -2 means the walked length differs from the declared one.
            /// </summary>
            public int VerifyResult;
            public byte[] data;
            public VerifyData()
            {
                this.dataBit = 0;
                this.dataTotalLength = 0;
                this.verifyDataLength = 0;
                this.dataMaxLength = 4800;
                this.checkSum = 0;
                this.VerifyResult = 0;
                this.data = new byte[5096];
            }
        }
        public enum IntegrateDataFlag
        {
            IntegrateStart,
            IntegrateWait,
            IntegrateEnd,
            IntegrateDefalt,
        }
    }
}
