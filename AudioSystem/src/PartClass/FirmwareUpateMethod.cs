using AudioSystem.Data;
using AudioSystem.FrameAction.Action;
using AudioSystem.Windows;
using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using ProjectHelpFiles.LogHelper;
using System;
using System.Threading;

namespace AudioSystem.PartClass
{
    /// <summary>
    /// 固件升级的传输：开始帧，按1 KiB分块的数据帧（每块等设备确认），结束帧
    /// </summary>
    public class FirmwareUpateMethod
    {
        /// <summary>
        /// Bytes of image in one data frame; also the unit of the progress.
        /// </summary>
        public const int ChunkSize = 1024;

        /// <summary>
        /// How long one frame waits for its acknowledgement, in milliseconds.
        /// </summary>
        public const int AckTimeout = 2000;

        /// <summary>
        /// How often an unanswered frame is sent again.
        /// </summary>
        public const int Retries = 3;

        public UpdateInfo UpdateInfo { get; set; }

        /// <summary>
        /// Told on the transfer thread, after each acknowledged chunk, how many whole KiB the
        /// device has taken; it ends at BufferLen / 1024.
        /// </summary>
        public Action<int> ProgressAction;

        /// <summary>
        /// True once the device has acknowledged the end frame.
        /// </summary>
        public bool updateComplete;

        /// <summary>
        /// Told once when the transfer has ended, done or failed.
        /// </summary>
        private Action finishedAction;

        /// <summary>
        /// The window follows the progress and is closed at the end, both through its Dispatcher.
        /// Write-only, so that this class keeps no WPF field of its own.
        /// </summary>
        public ProgressBarWindow ProgressBarWindow
        {
            set
            {
                ProgressAction += kib => value.Dispatcher.BeginInvoke(new Action(() => value.proBar.Value = kib));
                finishedAction += () => value.Dispatcher.BeginInvoke(new Action(value.Close));
            }
        }

        /// <summary>
        /// The transfer thread: sets updateComplete, then closes the progress window. When the
        /// window was closed first, the thread is aborted and leaves it alone.
        /// </summary>
        public void UpdateProcess()
        {
            updateComplete = false;
            try
            {
                updateComplete = Transfer();
            }
            catch (Exception e) when (!(e is ThreadAbortException))
            {
                LogHelp.WriteLog("FirmwareUpdate", "固件升级:" + e.Message);
            }
            finishedAction?.Invoke();
        }

        private bool Transfer()
        {
            UpdateInfo info = UpdateInfo;
            if (info == null || info.UpdateBuffer == null || info.BufferLen <= 0 || info.BufferLen > info.UpdateBuffer.Length
                || (info.BufferLen + ChunkSize - 1) / ChunkSize > 0x10000)
            {
                return false;
            }
            int length = info.BufferLen;
            byte[] start = new byte[5];
            start[0] = (byte)info.MCUAndDSPMode;
            PutUInt32((uint)length, start, 1);
            if (!SendAndWait(DataFrame_Type.FIRMWARE_START_TYPE, start, 0))
            {
                return false;
            }
            uint sum = 0;
            int sent = 0;
            for (int index = 0; sent < length; index++)
            {
                int size = Math.Min(ChunkSize, length - sent);
                byte[] chunk = new byte[2 + size];
                chunk[0] = (byte)index;
                chunk[1] = (byte)(index >> 8);
                Array.Copy(info.UpdateBuffer, sent, chunk, 2, size);
                if (!SendAndWait(DataFrame_Type.FIRMWARE_DATA_TYPE, chunk, index))
                {
                    return false;
                }
                for (int i = sent; i < sent + size; i++)
                {
                    sum += info.UpdateBuffer[i];
                }
                sent += size;
                ProgressAction?.Invoke(sent / ChunkSize);
            }
            byte[] end = new byte[4];
            PutUInt32(sum, end, 0);
            return SendAndWait(DataFrame_Type.FIRMWARE_END_TYPE, end, 0);
        }

        /// <summary>
        /// Sends one frame and waits for its acknowledgement (same type and, for a chunk, same
        /// index), sending it again after a timeout. True when the device's status is 0; a
        /// refusal ends the transfer at once.
        /// </summary>
        private static bool SendAndWait(DataFrame_Type type, byte[] payload, int index)
        {
            User_State userInfo = new User_State();
            userInfo.dataFrame_Type = type;
            userInfo.version = 1;
            userInfo.device_Number = 0xFF;
            userInfo.module_ID = DataCollection.pcode[0];
            userInfo.channel_ID = DataCollection.pcode[1];
            userInfo.data_ID = DataCollection.pcode[2];
            for (int attempt = 0; attempt <= Retries; attempt++)
            {
                FirmwareUpdate.waitEvent.Reset();
                SendQueue.SendFrame(payload, userInfo);
                DateTime deadline = DateTime.UtcNow.AddMilliseconds(AckTimeout);
                while (true)
                {
                    int left = (int)(deadline - DateTime.UtcNow).TotalMilliseconds;
                    if (left <= 0 || !FirmwareUpdate.waitEvent.WaitOne(left))
                    {
                        break;
                    }
                    // A late answer to an earlier frame is passed over.
                    FirmwareUpdate.Acknowledgement ack = Volatile.Read(ref FirmwareUpdate.LastAck);
                    if (ack != null && ack.type == type && ack.index == (index & 0xFFFF))
                    {
                        return ack.status == 0;
                    }
                }
            }
            return false;
        }

        private static void PutUInt32(uint value, byte[] buffer, int offset)
        {
            buffer[offset] = (byte)value;
            buffer[offset + 1] = (byte)(value >> 8);
            buffer[offset + 2] = (byte)(value >> 16);
            buffer[offset + 3] = (byte)(value >> 24);
        }
    }
}
