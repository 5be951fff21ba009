using System;

namespace Fight
{
    /// <summary>
    /// 数据类型。
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field,
                AllowMultiple = false, Inherited = true)]
    public sealed class DataGUIAttribute : Attribute
    {
        public DataGUIAttribute(string comment)
        {
            this.comment = comment;
        }

        public int tag = -1; // 属性特定情况下的额外类型，标记
        public string comment; // 属性的注释
        public IntFlag intFlag = IntFlag.None; // 整型的特殊属性
        public Type type; // 字段的类型
        public Style state = Style.None; // 字段的显示状态
        public object extraInfo = null; // 字段的附加信息，如果是 enum 整型则是该枚举的 enumNameList

        [Flags]
        public enum Style
        {
            None = 0, // 没有特殊标记
            Abandon = 1, // 废弃
            TransName = 2, // 该属性需要转换名称
            ZeroErr = 4, // 值不能为零
            UnEditable = 8, // 不可编辑
            SpecialType = 16, // 特殊类型，此时 tag 描述上层对象类型
            CopySelf = 32, // 拷贝自身
        }

        public enum IntFlag
        {
            None = 0,
            Enum,      // 该属性是 Enum
            Float,     // 该属性是 float
        }
    }
}
