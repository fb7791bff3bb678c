/*
 * Holds one data object per device model as static state, created when the class is first used and
 * rebuilt together by ChangeUserData; GetModelData maps a version number to one of them. A
 * reference taken before a rebuild keeps pointing at the discarded object.
 */
namespace AudioSystem.Data.StructData
{
    /// <summary>
    /// 用户数据：自动EQ、自动FIR，以及每种设备型号的数据（按Project_Version）
    /// </summary>
    public static class StructUserData
    {
        /// <summary>
        /// These are created once; ChangeUserData leaves the auto EQ and auto FIR data as they are.
        /// </summary>
        public static StuAutoEQData stAutoEqData = new StuAutoEQData();
        public static StuAutoFIRData stAutoFirData = new StuAutoFIRData();

        public static StuDA0408A stuDA0408AData;
        public static StuDA0408 stuDA0408Data;
        public static StuDA0206 stuDA0206Data;
        public static StuDA0408F stuDA0408FData;
        public static StuDA0206F stuDA0206FData;
        public static StuDA0408B stuDA0408BData;
        public static StuDA0408C stuDA0408CData;
        public static StuDA0408X stuDA0408XData;
        public static StuDA0404M stuDA0404MData;
        public static StuDA0408M stuDA0408MData;
        public static StuDA0408N stuDA0408NData;

        static StructUserData()
        {
            ChangeUserData();
        }

        /// <summary>
        /// 所有型号的数据恢复默认值
        /// </summary>
        public static void ChangeUserData()
        {
            stuDA0408AData = new StuDA0408A();
            stuDA0408Data = new StuDA0408();
            stuDA0206Data = new StuDA0206();
            stuDA0408FData = new StuDA0408F();
            stuDA0206FData = new StuDA0206F();
            stuDA0408BData = new StuDA0408B();
            stuDA0408CData = new StuDA0408C();
            stuDA0408XData = new StuDA0408X();
            stuDA0404MData = new StuDA0404M();
            stuDA0408MData = new StuDA0408M();
            stuDA0408NData = new StuDA0408N();
        }

        /// <summary>
        /// The data of the model numbered as in DataCollection.ProjectVersion.
        /// </summary>
        public static StuDAModel GetModelData(int version)
        {
            // The array order is the version mapping: 0 gives DA0408A, 1 gives DA0408, and so on
            // up to 10, which gives DA0408N; any other version throws IndexOutOfRangeException.
            // The array is rebuilt on each call, so it always sees the current objects.
            StuDAModel[] models = { stuDA0408AData, stuDA0408Data, stuDA0206Data, stuDA0408FData, stuDA0206FData, stuDA0408BData,
                stuDA0408CData, stuDA0408XData, stuDA0404MData, stuDA0408MData, stuDA0408NData };
            return models[version];
        }
    }
}
