namespace MyCommonFiles.MyModelClass.MyValueClass
{
    /// <summary>
    /// 画板曲线
    /// </summary>
    public class CurveDrawViewModelBase
    {
        /// <summary>
        /// The curve a draw board puts forward (its curCurveType).
        /// </summary>
        public static class UserCurveType
        {
            public const byte UserSourceCurveModel = 0;
            public const byte UserTargetCurveModel = 1;
            public const byte UserAutoEQCurveModel = 2;
            public const byte UserFinalCurveModel = 3;
            /// <summary>
            /// A channel's EQ: every band type with the high and low pass (the channel pages).
            /// </summary>
            public const byte UserEQCurveModel = 4;
        }
    }
}
