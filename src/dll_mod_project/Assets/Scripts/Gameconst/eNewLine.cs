// 聊天输入的文字单元(与ChatContentUnit.colorType同一字段)
public enum eNewLine
{
    NEW_LINE_YES = 1,   //玩家输入, 换行显示
}
