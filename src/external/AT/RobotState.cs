namespace AT
{
    public class RobotState
    {
        public enum Common : int
        {
            Null = 1000,   //无意义命令
        }

        public enum TeamState:int
        {
            Null = 0,  //没队伍
            Leader = 1,  //队长
            Normal = 2,  //队员
            Suspend =3,  //暂离
        }

        public enum ViewState:int
        {
            MainView=0,  //主界面
            TeamHallView = 1,  //队伍大厅
            TeamInfoView = 2,  //队伍信息界面
            popupConfirmView = 3, //弹窗
            Unknow = 4,  //未知界面
        }
    }
}
