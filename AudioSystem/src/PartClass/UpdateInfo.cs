namespace AudioSystem.PartClass
{
    /// <summary>
    /// 固件升级的内容：打开的文件的数据和所选的升级类型
    /// </summary>
    public class UpdateInfo
    {
        /// <summary>
        /// The image, the file without its header; null when no usable file is open.
        /// </summary>
        public byte[] UpdateBuffer;

        /// <summary>
        /// Bytes of UpdateBuffer to send.
        /// </summary>
        public int BufferLen;

        /// <summary>
        /// 0 updates the MCU, 1 the DSP.
        /// </summary>
        public int MCUAndDSPMode;

        /// <summary>
        /// 1 when the file is an encrypted MCU image, which the program does not send itself.
        /// </summary>
        public int McuEncryMode;
    }
}
