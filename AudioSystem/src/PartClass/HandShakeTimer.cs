using AudioSystem.Data;
using AudioSystem.FrameAction.Action;
using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using System;
using System.Timers;

namespace AudioSystem.PartClass
{
    /// <summary>
    /// 握手定时器：每秒发送一次握手帧，连续三次没有回复则调用HandShakeBreakAction
    /// While earlier frames still wait to be sent, no handshake is added and no miss counted.
    /// </summary>
    public class HandShakeTimer
    {
        private const int maxMissed = 3;
        private static HandShakeTimer instance;
        /// <summary>
        /// Elapsed runs on a thread-pool thread, so LinkBreak and HandShakeBreakAction run off the
        /// UI thread.
        /// </summary>
        private readonly Timer timer = new Timer(1000);
        private int missed;

        public Action HandShakeBreakAction { get; set; }

        private HandShakeTimer()
        {
            timer.Elapsed += Timer_Elapsed;
        }

        public static HandShakeTimer GetInstance()
        {
            if (instance == null)
            {
                instance = new HandShakeTimer();
            }
            return instance;
        }

        public void StartTimer()
        {
            missed = 0;
            timer.Start();
        }

        public void StopTimer()
        {
            timer.Stop();
        }

        /// <summary>
        /// 收到设备的握手回复
        /// </summary>
        public void ReplyReceived()
        {
            // Any reply clears the count, so only consecutive misses lead to a break.
            missed = 0;
        }

        /// <summary>
        /// The device is gone: the meters fall to their floor and HandShakeBreakAction runs.
        /// </summary>
        public void LinkBreak()
        {
            // Stopped first, so no tick sends while the break is handled. The handler starts it
            // again.
            StopTimer();
            ReadLevel.Clear();
            HandShakeBreakAction?.Invoke();
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // A busy send queue skips the tick, so slow sending is never counted as a lost device.
            if (SendQueue.send_Queue.Count > 0)
            {
                return;
            }
            // Three handshakes go unanswered, and the next tick breaks the link, about four
            // seconds after the last reply.
            if (missed >= maxMissed)
            {
                LinkBreak();
                return;
            }
            missed++;
            User_State user = new User_State(DataCollection.GetInstance().systemSate);
            user.dataFrame_Type = DataFrame_Type.HANDSHAKE_TYPE;
            SendQueue.SendFrame(null, user);
        }
    }
}
