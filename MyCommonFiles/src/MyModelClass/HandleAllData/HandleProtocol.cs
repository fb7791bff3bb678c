using MyCommonFiles.MyModelClass.MyEnumClass;

namespace MyCommonFiles.MyModelClass.HandleAllData
{
    /// <summary>
    /// 整组功能的模块ID
    /// </summary>
    public enum HandleProtocol
    {
        /// <summary>
        /// All EQ bands of a channel at once (enable, reset); the first band's module.
        /// </summary>
        FUNCTION_wEq = Module_Type.EQ1_PARAM_COEFS,
    };
}
