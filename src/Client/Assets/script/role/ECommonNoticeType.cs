// 物品,资源变化的提示方式(user_info.notice_type), 见BagModel.NoticeType
public enum ECommonNoticeType
{
    COMMON_NOTICE_TYPE_RESOUCE = 1,   //资源变化: 飘字 + 聊天提示
}
