using System.Collections.Generic;

namespace MyCommonFiles.FrameTypeBase
{
    /// <summary>
    /// 已注册的数据帧类型集合，收发队列使用第一个
    /// </summary>
    public class FrameTypeSetGenerator
    {
        public static List<FrameTypeSet> frameList = new List<FrameTypeSet>();
    }
}
