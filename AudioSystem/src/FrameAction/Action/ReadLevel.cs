/*
 * Decodes level frames into the shared meter arrays of one side, and resets every meter to its
 * floor with Clear.
 */
using AudioSystem.Data;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using System;

namespace AudioSystem.FrameAction.Action
{
    /// <summary>
    /// 设备上报的电平：每个通道一个有符号字节的dB值和一个压缩指示字节
    /// </summary>
    public class ReadLevel
    {
        public static void Action(byte[] frame, User_State userState)
        {
            // The frame's channel type picks the arrays; any value but CHANNEL_IN writes the
            // output meters.
            bool input = userState.channel_Type == Channel_Type.CHANNEL_IN;
            double[] level = input ? DataCollection.levelIn : DataCollection.levelOut;
            bool[] cprsled = input ? DataCollection.cprsledIn : DataCollection.cprsledOut;
            // Two bytes per channel; a 23-byte frame gives (23 - 15) / 2 = 4 channels.
            int count = (frame.Length - 15) / 2;
            // Extra channels in the frame are ignored, and channels the frame lacks keep their old
            // values.
            for (int ch = 0; ch < count && ch < level.Length; ch++)
            {
                // The byte is read as signed, so 0xF6 becomes -10 dB.
                level[ch] = (sbyte)frame[13 + 2 * ch];
                cprsled[ch] = frame[14 + 2 * ch] != 0;
            }
        }

        /// <summary>
        /// Puts every meter at its floor (-60 dB), as without a device.
        /// </summary>
        public static void Clear()
        {
            foreach (double[] level in new[] { DataCollection.levelIn, DataCollection.levelOut })
            {
                for (int ch = 0; ch < level.Length; ch++)
                {
                    // -60 is written to every entry of both level arrays.
                    level[ch] = -60;
                }
            }
            Array.Clear(DataCollection.cprsledIn, 0, DataCollection.cprsledIn.Length);
            Array.Clear(DataCollection.cprsledOut, 0, DataCollection.cprsledOut.Length);
        }
    }
}
