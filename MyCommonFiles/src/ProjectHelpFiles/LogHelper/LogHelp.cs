using MyCommonFiles.MyCommunication.CommunicationMode;
using System;

namespace ProjectHelpFiles.LogHelper
{
    /// <summary>
    /// 带来源标记的日志
    /// </summary>
    public class LogHelp
    {
        /// <summary>
        /// Writes one line with the time and the place it comes from.
        /// </summary>
        public static void WriteLog(string source, string message)
        {
            try
            {
                LogMethod.log(DateTime.Now.ToString("HH:mm:ss.fff") + " " + source + ": " + message);
            }
            catch
            {
            }
        }
    }
}
