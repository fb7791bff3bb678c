/*
 * Holds the event that the dispatcher sets when the device acknowledges FIR coefficients.
 */
using System.Threading;

namespace AudioSystem.FrameAction.Action
{
    /// <summary>
    /// 设备确认收到FIR系数（Set207）
    /// </summary>
    public class WirteFIRCoefs
    {
        public static EventWaitHandle waitEvent = new AutoResetEvent(false);
    }
}
