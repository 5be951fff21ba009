/*
 * How a box item is positioned: absolute coordinates, or with Y taken as relative.
 */
using Fight;

public enum BoxItemPositionType
{
    [DataGUI("绝对坐标")]
    Absolutely,
    [DataGUI("Y值为相对")]
    YRelative,
}
