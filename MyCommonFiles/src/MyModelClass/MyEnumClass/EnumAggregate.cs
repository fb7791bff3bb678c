namespace MyCommonFiles.MyModelClass.MyEnumClass
{
    /// <summary>
    /// 主要集合了整个项目中的所有枚举变量
    /// </summary>
    class EnumAggregate
    {
    }
}
