/*
 * Forces a full garbage collection and waits for finalizers. On Windows NT platforms it then asks
 * the OS to trim the process working set.
 */
using System;
using System.Runtime.InteropServices;

namespace MyCommonFiles.MyMethods
{
    public class GCHelper
    {
        /// <summary>
        /// 立即回收
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize")]
        public static extern bool SetProcessWorkingSetSize(IntPtr proc, IntPtr min, IntPtr max);

        /// <summary>
        /// 立即回收
        /// 平时使用,可以直接调用GC.Collect().
        /// </summary>
        public static void FlushMemory()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            //必须在Win32的操作系统上运行
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // Passing -1 as both minimum and maximum tells SetProcessWorkingSetSize to remove
                // as many pages as it can from the working set.
                SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, (IntPtr)(-1), (IntPtr)(-1));
            }
        }
    }
}
