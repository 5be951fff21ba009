// 公告播放位置, 对应AnnouncementTemplate.place
public enum AnnouncePlace
{
    LOGIN_SCENE_PLACE = AnnounceData.MAIN_SCENE,   //登录后主场景跑马灯
    LOGIN_PLACE = AnnounceData.LOGIN_ANNOUNCE,     //登录界面公告
}
