using AudioSystem.Data;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;

namespace AudioSystem.FrameAction.Action
{
    /// <summary>
    /// 设备上报的电平：每个通道一个有符号字节的dB值和一个压缩指示字节
    /// </summary>
    public class ReadLevel
    {
        public static void Action(byte[] frame, User_State userState)
        {
            bool input = userState.channel_Type == Channel_Type.CHANNEL_IN;
            double[] level = input ? DataCollection.levelIn : DataCollection.levelOut;
            bool[] cprsled = input ? DataCollection.cprsledIn : DataCollection.cprsledOut;
            int count = (frame.Length - 15) / 2;
            for (int ch = 0; ch < count && ch < level.Length; ch++)
            {
                level[ch] = (sbyte)frame[13 + 2 * ch];
                cprsled[ch] = frame[14 + 2 * ch] != 0;
            }
        }
    }
}
