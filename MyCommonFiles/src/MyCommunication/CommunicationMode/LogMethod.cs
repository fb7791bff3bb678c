using MyCommonFiles.MyCommunication.CommunicationMode;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;


namespace MyCommonFiles.MyCommunication.CommunicationMode
{
     public class LogMethod
    {
        /// <summary>
        /// 将日志信息写入log.txt文件中
        /// 日志按日期存储在logs/MM-dd/log.txt文件里
        /// </summary>
        /// <param name="logMessage"></param>
        public static  void log(string logMessage)
        {
             string logPath = System.AppDomain.CurrentDomain.BaseDirectory;
            // BaseDirectory ends in a separator; dropping it lets GetDirectoryName return the
            // parent folder, so logs go one level above the application directory.
            logPath = logPath.Remove(logPath.Length - 1, 1);
            logPath = Path.GetDirectoryName(logPath);
            // One folder per month-day, e.g. "logs\03-07\"; the year is not part of the name, so
            // the same day in another year appends to the same file.
            logPath = Path.Combine(logPath, "logs", DateTime.Now.Date.ToString("MM-dd"));
           
            //判断文件不存在则创建
            if (!Directory.Exists(logPath))
            {
                
                Directory.CreateDirectory(logPath);
            }
            logPath = Path.Combine(logPath, "log.txt");

            StreamWriter writer= new StreamWriter(logPath, true, Encoding.UTF8);

            // The exact text "date" is not logged as given; the current date at midnight is
            // written instead.
            if ("date".Equals(logMessage))
            {
                writer.WriteLine(DateTime.Now.Date);
            }
            else
            {
                writer.WriteLine(logMessage);
            }
            // Each call opens and closes the file, so concurrent callers can fail with a sharing
            // error.
            writer.Close();

        }
    }
}
