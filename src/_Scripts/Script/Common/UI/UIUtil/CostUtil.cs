/*
 * Maps numeric currency type codes to the display names used when showing costs.
 * GetMoneyNameByType does the mapping with a switch, and GetMoneyOwnedByType has the same cases.
 */
namespace Assets.Scripts.Utils
{
    using UnityEngine;

    /// <summary>
    /// No access modifier, so the class is internal and only visible within its own assembly.
    /// </summary>
    class CostUtil
    {
        /// <summary>
        /// 根据货币类型获取货币名称
        /// </summary>
        /// <param name="moneyType"></param>
        /// <returns></returns>
        public static string GetMoneyNameByType(int moneyType)
        {
            // Codes not in the switch, such as 3, 4, 7 or 13 to 17, keep this initial value and
            // return an empty name.
            string moneyName = "";

            // Cases are not in numeric order; each listed code maps to exactly one name.
            switch (moneyType)
            {
                case 1:
                    moneyName = "金币";
                    break;
                case 2:
                    moneyName = "水晶";
                    break;
                case 5:
                    moneyName = "体力";
                    break;
                case 8:
                    moneyName = "VIP等级";
                    break;
                case 9:
                    moneyName = "累积呵呵呵水晶";
                    break;
                case 12:
                    moneyName = "试炼币";
                    break;
                case 6:
                    moneyName = "技能点";
                    break;
                case 10:
                    moneyName = "血帆币";
                    break;
                case 11:
                    moneyName = "荣誉勋章";
                    break;
                case 18:
                    moneyName = "魔晶";
                    break;
            }

            return moneyName;
        }

        /// <summary>
        /// 根据货币类型获取已经拥有的货币数量
        /// </summary>
        /// <param name="moneyType"></param>
        /// <returns></returns>
        public static long GetMoneyOwnedByType(int moneyType)
        {
            long moneyOwned = 0;

            switch (moneyType)
            {
                case 1:
                    break;
                case 2:
                    break;
                case 5:
                    break;

                case 8:
                    break;
                case 9:
                    break;
                case 12:
                    break;
                case 6:
                    break;
                case 10:
                    break;
                case 11:
                    break;
                case 18:
                    break;
            }

            return moneyOwned;
        }
    }
}
