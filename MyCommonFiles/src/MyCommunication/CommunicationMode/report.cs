/*
 * Event argument that carries a one-byte report ID and a byte buffer; the constructor stores the
 * given array reference as is, and both fields are read-only afterwards.
 */
using System;

namespace MyCommonFiles.MyCommunication.CommunicationMode
{
    public class report : EventArgs
    {
        /// <summary>
        /// 读写-读
        /// 0x00-读错误，1-读整数参数，2-读浮点参数，3-读字符参数，4-读测试数据 0x10-连接状态 0xF1-模拟软件数据
        /// </summary>
        public readonly byte reportID;

        /// <summary>
        /// 发送缓存
        /// </summary>
        public readonly byte[] reportBuff;

        public report(byte id, byte[] arrayBuff)
        {
            this.reportID = id;
            this.reportBuff = arrayBuff;
        }
    }
}
