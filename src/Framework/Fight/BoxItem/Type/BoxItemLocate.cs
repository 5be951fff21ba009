/*
 * Places where a box item attaches: under the box, the role, the mount or the role body.
 */
using Fight;
public enum BoxItemLocate
{
    [DataGUI("未设置")]
    NotSet,
    [DataGUI("Box层级之下")]
    Box,
    [DataGUI("角色层级之内")]
    Role,
    [DataGUI("坐骑层级之内")]
    Mount,
    [DataGUI("跟随角色身体")]
    RoleBody,
}
