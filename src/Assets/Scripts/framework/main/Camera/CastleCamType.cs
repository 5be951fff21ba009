namespace ConfigModel
{
    /// <summary>
    /// 城堡镜头所在房间，对应CameraConfig.roomCameraFocusArray的下标
    /// </summary>
    public enum CastleCamType
    {
        two = 0,        // 中间大厅
        one = 1,        // 左边房间
        train = 2,      // 上面训练场
        stage1002 = 3,  // 下面
        aisleRight = 4  // 右边走廊
    }
}
