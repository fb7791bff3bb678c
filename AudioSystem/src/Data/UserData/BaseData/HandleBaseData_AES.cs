namespace AudioSystem.Data.UserData.BaseData
{
    /// <summary>
    /// 输入对AB、CD的模拟/数字（AES）选择：true为数字
    /// </summary>
    public class HandleBaseData_AES : HandleData
    {
    }
}
