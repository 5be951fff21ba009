/*
 * Keeps the client-side state of the skill book and the prop book, and works out which entries can
 * be upgraded and which equip slots are free. UpdateSkillInfo is the entry point for server data.
 * From an sc_12300 message it fills or merges the skill or prop list, records the opened slot
 * count, rebuilds the matching upgrade-id list from bag counts and the player's Gold, and re-sorts
 * the list. The other queries read those lists, so they need that call first, and Init and Reset
 * set both lists back to null. Throughout, a type of 1 picks the skill side and any other value
 * picks the prop side.
 */
using UnityEngine;
using System.Collections.Generic;
using Interface.Base;
using pb;
public class SkillModel : EventDispatcher, IModel
{
    public const string EVENT_CLOSE_SKILL_VIEW = "EVENT_CLOSE_SKILL_VIEW"; //关闭技能册-道具册界面
    public const string EVENT_OPEN_SKILL_VIEW = "EVENT_OPEN_SKILL_VIEW"; //开启技能册-道具册界面

    /// <summary>
    /// The string value is not the same as the constant's name, and dispatchers and listeners match
    /// on the value, so refer to this constant rather than typing a literal.
    /// </summary>
    public const string EVENT_SKLIL_SELECT_PANEL = "EVENT_SMITHY_SELECT_PANEL"; //技能册-道具册界面中，点击技能条目，通知选中
    public const string EVENT_OPEN_SKILL_STRENGTH_SUCCESS_PANEL = "EVENT_OPEN_SKILL_STRENGTH_SUCCESS_PANEL"; //打开技能升级成功提示界面

    public const string EVENT_SKILL_EQUIP_SUCCESS = "EVENT_SKILL_EQUIP_SUCCESS";

    public int Id { get { return 23; } }

    private int _blankSkillGrids; //技能界面中，技能面板开启数
    private int _blankPropGrids; //技能界面中，道具面板开启数

    private int _blankSkillEquipGrids; //技能界面中，技能已装配的个数
    private int _blankPropEquipGrids; //技能界面中，道具已装配的个数

    /// <summary>
    /// Each entry wraps the server record (netData) together with its skill and upgrade templates.
    /// The list stays null until the first UpdateSkillInfo and again after Reset or Init, and the
    /// queries below index into it with no null check.
    /// </summary>
    private List<SkillPropInfo> _skillInfoList; //技能信息
    private List<SkillPropInfo> _propInfoList; //道具信息
    /// <summary>
    /// Holds skill_id values, not list positions. It is cleared and refilled on every skill-type
    /// UpdateSkillInfo.
    /// </summary>
    private List<int> _skillUpgradeList; //技能可升级列表
    private List<int> _propUpgradeList; //道具可升级列表

    private bool _hasSkillEquipe;//是否存在可装配技能
    private bool _hasPropEquipe;//是否存在可装配道具

    public int BlankSkillGrids
    {
        set { _blankSkillGrids = value; }
        get { return _blankSkillGrids; }
    }

    public int BlankPropGrids
    {
        set { _blankPropGrids = value; }
        get { return _blankPropGrids; }
    }

    public int BlankSkillEquipGrids
    {
        set { _blankSkillEquipGrids = value; }
        get { return _blankSkillEquipGrids; }
    }

    public int BlankPropEquipGrids
    {
        set { _blankPropEquipGrids = value; }
        get { return _blankPropEquipGrids; }
    }

    public List<SkillPropInfo> SkillInfoList
    {
        set { _skillInfoList = value; }
        get { return _skillInfoList; }
    }

    public List<SkillPropInfo> PropInfoList
    {
        set { _propInfoList = value; }
        get { return _propInfoList; }
    }

    public List<int> SkillUpgradeList
    {
        set { _skillUpgradeList = value; }
        get { return _skillUpgradeList; }
    }

    public List<int> PropUpgradeList
    {
        set { _propUpgradeList = value; }
        get { return _propUpgradeList; }
    }

    public bool HasSkillEquipe
    {
        get { return _hasSkillEquipe; }
        set { _hasSkillEquipe = value; }
    }

    public bool HasPropEquipe
    {
        get { return _hasPropEquipe; }
        set { _hasPropEquipe = value; }
    }


    /// <summary>
    /// 获取技能对象在技能列表中的下标
    /// </summary>
    public int GetIndexBySkill(int type, int skillId)
    { //1代表技能，2代表道具
        // Does a linear scan by skill_id over the skill list when type is 1 and over the prop list
        // for any other type, returning the position of the first match.
        if (type == 1)
        {
            for (int i = 0; i < SkillInfoList.Count; i++)
            {
                skill_props_info netData = SkillInfoList[i].netData;
                if (netData.skill_id == skillId)
                    return i;
            }
        }
        else
        {
            for (int i = 0; i < PropInfoList.Count; i++)
            {
                skill_props_info netData = PropInfoList[i].netData;
                if (netData.skill_id == skillId)
                    return i;
            }
        }

        // A skill_id that matches no entry also gives 0.
        return 0;
    }




    /// <summary>
    /// 重新计算 已装备技能数目
    /// </summary>
    public void CaclulateEquipGrids(int type)
    {
        if (type == 1)
        { //技能
            // Both outputs are reset before counting, so a repeated call reflects only the current
            // list. Example: entries that are equipped, unequipped but active and open, and
            // unequipped and inactive give a count of 1 and a flag of true.
            BlankSkillEquipGrids = 0;
            HasSkillEquipe = false;
            for (int i = 0; i < SkillInfoList.Count; i++)
            {
                skill_props_info netData = SkillInfoList[i].netData;
                // Because of the else-if, an equipped entry only adds to the count. The flag is
                // set only by an entry that is not equipped yet is both active and open.
                if (netData.is_equip)
                    BlankSkillEquipGrids++;
                else if (netData.is_active && netData.is_open)
                    HasSkillEquipe = true;
            }
        }
        else
        { //道具
            BlankPropEquipGrids = 0;
            HasPropEquipe = false;
            for (int i = 0; i < PropInfoList.Count; i++)
            {
                skill_props_info netData = PropInfoList[i].netData;
                if (netData.is_equip)
                    BlankPropEquipGrids++;
                else if (netData.is_active && netData.is_open)
                    HasPropEquipe = true;
            }
        }
    }

    /// 获取 技能或道具 开启格子数目
    /// <param name="type">type为1表示技能，2表示道具</param>
    /// <returns>技能或道具的总开启格子数</returns>
    public int GetGrids(int type)
    {
        if (type == 1)
        {
            return BlankSkillGrids;
        }
        else
        {
            return BlankPropGrids;
        }
    }

    /// 获取已经装备的 技能或道具 的格子数目
    /// <param name="type">type为1表示技能，2表示道具</param>
    /// <returns>已经装备的技能或道具数目</returns>
    public int GetEquipGrids(int type)
    {
        if (type == 1)
        {
            return BlankSkillEquipGrids;
        }
        else
        {
            return BlankPropEquipGrids;
        }
    }


    /// <summary>
    /// 获取第一个未装备到的skill_index
    /// </summary>
    /// <param name="type">技能或道具</param>
    /// <returns>返回第一个未装备到的skill_index,没有返回0</returns>
    public int GetEquipEmptyIndex(int type)
    {
        // Equip slot numbers start at 1. The method collects the skill_index of every equipped
        // entry, then tries 1 up to the opened-slot count in order. Example: BlankSkillGrids of 3
        // with equipped indexes 1 and 3 returns 2. Indexes 1, 2 and 3, or a slot count of 0,
        // return 0.
        List<int> equipingIndex = new List<int>();
        if (type == 1)
        { //  技能类型
            for (int i = 0; i < SkillInfoList.Count; i++)
            {
                skill_props_info netData = SkillInfoList[i].netData;
                if (netData.is_equip)
                    equipingIndex.Add(netData.skill_index);
            }
            for (int i = 0; i < BlankSkillGrids; i++)
            { //查找未装备技能
                if (!equipingIndex.Contains(i + 1))
                    return (i + 1);
            }
            return 0;
        }
        else
        {
            for (int i = 0; i < PropInfoList.Count; i++)
            {
                skill_props_info netData = PropInfoList[i].netData;
                if (netData.is_equip)
                    equipingIndex.Add(netData.skill_index);
            }
            for (int i = 0; i < BlankPropGrids; i++)
            { //查找未装备技能
                if (!equipingIndex.Contains(i + 1))
                    return (i + 1);
            }

            return 0;
        }
    }



    public void UpdateOldSkill(int old_skill_id)
    {
        // The template type decides which list is searched. A missing template (null) falls
        // through to the prop list, the same as any type other than 1.
        SkillTemplate temp = TemplateManager.inst.GetTemplate<SkillTemplate>(old_skill_id);
        if (temp != null && temp.type == 1)
        {//技能
            for (int i = 0; i < SkillInfoList.Count; i++)
            {
                SkillPropInfo info = SkillInfoList[i];
                if (info.netData.skill_id == old_skill_id)
                {
                    // Only the first entry with this id is removed. The break ends the loop right
                    // after Remove, so it never goes on over the shifted list.
                    SkillInfoList.Remove(info);
                    break;
                }
            }
        }
        else
        { //道具
            for (int i = 0; i < PropInfoList.Count; i++)
            {
                SkillPropInfo info = PropInfoList[i];
                if (info.netData.skill_id == old_skill_id)
                {
                    PropInfoList.Remove(info);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 更新技能列表数据
    /// </summary>
    public void UpdateSkillInfo(sc_12300 sc)
    {
        if (sc.type == 1)
        { // 技能类型
            // sc.blank overwrites the opened-slot count on every message, on first load and on
            // refresh alike.
            BlankSkillGrids = sc.blank;
            // The first-load check is taken before the list is created, because creating it would
            // erase the sign that no data had arrived yet.
            bool bFirst = (null == SkillInfoList);
            if (null == SkillInfoList) SkillInfoList = new List<SkillPropInfo>();
            if (bFirst)
            {
                // On first load, entries whose template is missing or not of type 1 are left out.
                foreach (skill_props_info netData in sc.info)
                {
                    SkillPropInfo info = new SkillPropInfo(netData);
                    SkillTemplate temp = info.skillTemplate;
                    if (temp != null && temp.type == 1)
                    {
                      SkillInfoList.Add(info);
                    }
                }
            }
            else
            { // 刷新
                // A refresh merges. An entry with the same skill_id is replaced in place by a new
                // SkillPropInfo, and unknown ids are appended. Entries absent from the message
                // stay as they were.
                foreach (skill_props_info netData in sc.info)
                {
                    SkillPropInfo info = new SkillPropInfo(netData);
                    SkillTemplate temp = info.skillTemplate;
                    if (temp != null && temp.type == 1)
                    {  //  技能类型
                        bool newItem = true;
                        for (int i = 0; i < SkillInfoList.Count; i++)
                        {
                            skill_props_info tmpNetData = SkillInfoList[i].netData;
                            if (tmpNetData.skill_id == netData.skill_id)
                            {
                                SkillInfoList[i] = info;
                                newItem = false;
                                break;
                            }
                        }
                        if (newItem) SkillInfoList.Add(info);
                    }
                }
            }

            // The upgrade list is rebuilt over every entry in the merged list, not only those in
            // this message. Because the check reads bag counts and Gold at this moment, the list
            // can fall out of date until the next message arrives.
            if (null == SkillUpgradeList) SkillUpgradeList = new List<int>();
            SkillUpgradeList.Clear();

            BagModel bagModel = BagModel.inst;
            foreach (SkillPropInfo info in SkillInfoList)
            {
              bool bNeedItemFlag = false;
              bool bCostFlag = false;
              bool b = false;
              int nextSkillId = info.skillUpgradeTemplate.next_skill_id;
              // need_item is parsed into rows, and only the first row is checked: cell 0 is the
              // item template id and cell 1 is the required count. Length counts all cells, so the
              // check needs at least two. Example: a row with a count of 5 passes when the bag
              // holds 5 of that item and fails at 4.
              string[,] needArr = TemplateUtil.ParseFieldTo2DArray(info.skillUpgradeTemplate.need_item);
              if (needArr != null && needArr.Length > 1)
              {
                  int needTid = int.Parse(needArr[0, 0]);
                  int needValue = int.Parse(needArr[0, 1]);
                  int nItemNum = bagModel.GetNumByTID(needTid);
                  if (nItemNum < needValue)
                  {
                      bNeedItemFlag = false;
                  }
                  else
                  {
                      bNeedItemFlag = true;
                  }
              }
              else
              {
                  bNeedItemFlag = false;
              }

              // Gold is compared against cost only when there is a next level. Otherwise bCostFlag
              // stays false, and the final test excludes the entry anyway.
              if (nextSkillId != 0)
              { // 钻石是否足够升级
                long selfCost = (long)SelfPlayer.inst[PlayerInfoType.Gold];
                if (selfCost < info.skillUpgradeTemplate.cost)
                {
                  bCostFlag = false;
                }
                else
                {
                  bCostFlag = true;
                }
              }

              // b marks entries that are not opened yet. Such entries are never upgradable, even
              // when they meet the item and Gold checks.
              if (!info.netData.is_open)
              {
                b = true;
              }
              else
              {
                b = false;
              }

              // An entry is upgradable only when all four conditions hold: enough of the first
              // needed item, Gold at least the cost, opened, and a next_skill_id other than 0.
              // Example: Gold 1000 against a cost of 1200 excludes the entry even when the items
              // are present.
              if (!bNeedItemFlag ||
                  !bCostFlag ||
                  b ||
                  nextSkillId == 0)
              { // 不满足升级条件
                continue;
              }
              else
              { //可升级
                SkillUpgradeList.Add(info.netData.skill_id);
              }
            }

            // The sort runs after the upgrade scan, so SkillUpgradeList keeps the list's order
            // from before sorting. The keys apply in turn: equipped first, then opened, then
            // activated, then lower open_level, then higher skill_id.
            SkillInfoList.Sort((SkillPropInfo left, SkillPropInfo right) =>
            {
                if (left.netData.is_equip && !right.netData.is_equip)
                { //是否已装配
                    return -1;
                }
                else if (!left.netData.is_equip && right.netData.is_equip)
                {
                    return 1;
                }
                else if (left.netData.is_open && !right.netData.is_open)
                { //是否开启
                    return -1;
                }
                else if (!left.netData.is_open && right.netData.is_open)
                {
                    return 1;
                }
                else if (left.netData.is_active && !right.netData.is_active)
                { //是否激活
                    return -1;
                }
                else if (!left.netData.is_active && right.netData.is_active)
                {
                    return 1;
                }
                else if (left.skillTemplate.open_level < right.skillTemplate.open_level)
                { //功能开启等级
                    return -1;
                }
                else if (left.skillTemplate.open_level > right.skillTemplate.open_level)
                {
                    return 1;
                }
                else if (left.netData.skill_id > right.netData.skill_id)
                { //技能ID
                    return -1;
                }
                else
                {
                    return 1;
                }
            });


        }
        else
        { // 道具类型
            // Mirrors the skill branch, but runs for any sc.type other than 1, and keeps only
            // entries whose template type is 2.
            BlankPropGrids = sc.blank;
            bool bFirst = (null == PropInfoList);
            if (null == PropInfoList) PropInfoList = new List<SkillPropInfo>();
            if (bFirst)
            {
                foreach (skill_props_info netData in sc.info)
                {
                    SkillPropInfo info = new SkillPropInfo(netData);
                    SkillTemplate temp = info.skillTemplate;
                    // On first load, prop entries with a missing template or a type other than 2
                    // are dropped, even though the message came through the prop branch.
                    if (temp != null && temp.type == 2)
                    {
                        PropInfoList.Add(info);
                    }
                }
            }
            else
            { //刷新
                // Refresh rules match the skill side: replace in place by skill_id, otherwise
                // append. Props left out of the message are kept.
                foreach (skill_props_info netData in sc.info)
                {
                    SkillPropInfo info = new SkillPropInfo(netData);
                    SkillTemplate temp = info.skillTemplate;
                    if (temp != null && temp.type == 2)
                    {  // 道具类型
                        bool newItem = true;
                        for (int i = 0; i < PropInfoList.Count; i++)
                        {
                            skill_props_info tmpNetData = PropInfoList[i].netData;
                            if (tmpNetData.skill_id == netData.skill_id)
                            {
                                PropInfoList[i] = info;
                                newItem = false;
                                break;
                            }
                        }
                        if (newItem) PropInfoList.Add(info);
                    }
                }
            }

            // The same four upgrade conditions as for skills apply here, with results going into
            // PropUpgradeList.
            if (null == PropUpgradeList) PropUpgradeList = new List<int>();
            PropUpgradeList.Clear();

            BagModel bagModel = BagModel.inst;
            foreach (SkillPropInfo info in PropInfoList)
            {
              bool bNeedItemFlag = false;
              bool bCostFlag = false;
              bool b = false;
              int nextSkillId = info.skillUpgradeTemplate.next_skill_id;
              string[,] needArr = TemplateUtil.ParseFieldTo2DArray(info.skillUpgradeTemplate.need_item);
              if (needArr != null && needArr.Length > 1)
              {
                  int needTid = int.Parse(needArr[0, 0]);
                  int needValue = int.Parse(needArr[0, 1]);
                  int nItemNum = bagModel.GetNumByTID(needTid);
                  if (nItemNum < needValue)
                  {
                      bNeedItemFlag = false;
                  }
                  else
                  {
                      bNeedItemFlag = true;
                  }
              }
              else
              {
                  bNeedItemFlag = false;
              }

              if (nextSkillId != 0)
              { // 钻石是否足够升级
                // Props are also priced against the player's Gold value, compared with the upgrade
                // template's cost.
                long selfCost = (long)SelfPlayer.inst[PlayerInfoType.Gold];
                if (selfCost < info.skillUpgradeTemplate.cost)
                {
                  bCostFlag = false;
                }
                else
                {
                  bCostFlag = true;
                }
              }

              if (!info.netData.is_open)
              {
                b = true;
              }
              else
              {
                b = false;
              }

              if (!bNeedItemFlag ||
                  !bCostFlag ||
                  b ||
                  nextSkillId == 0)
              { // 不满足升级条件
                continue;
              }
              else
              { //可升级
                PropUpgradeList.Add(info.netData.skill_id);
              }
            }

            // Uses the same ordering keys as the skill list, so equipped props come first and the
            // lowest open_level comes first among ties.
            PropInfoList.Sort((SkillPropInfo left, SkillPropInfo right) =>
            {
                if (left.netData.is_equip && !right.netData.is_equip)
                { //是否已装配
                    return -1;
                }
                else if (!left.netData.is_equip && right.netData.is_equip)
                {
                    return 1;
                }
                else if (left.netData.is_open && !right.netData.is_open)
                { //是否开启
                    return -1;
                }
                else if (!left.netData.is_open && right.netData.is_open)
                {
                    return 1;
                }
                else if (left.netData.is_active && !right.netData.is_active)
                { //是否激活
                    return -1;
                }
                else if (!left.netData.is_active && right.netData.is_active)
                {
                    return 1;
                }
                else if (left.skillTemplate.open_level < right.skillTemplate.open_level)
                { //功能开启等级
                    return -1;
                }
                else if (left.skillTemplate.open_level > right.skillTemplate.open_level)
                {
                    return 1;
                }
                else if (left.netData.skill_id > right.netData.skill_id)
                { //技能ID
                    return -1;
                }
                else
                {
                    return 1;
                }
            });
        }


    }

    /// <summary>
    /// Init sets both lists to null, so the next UpdateSkillInfo of each type reloads them from
    /// scratch. Grid counts, equip counts and upgrade lists keep their old values. The close event
    /// is dispatched only after the lists are cleared.
    /// </summary>
    public void Reset()
    {
        Init();
        DispatchEvent(new CustomEvent(EVENT_CLOSE_SKILL_VIEW));
    }

    /// <summary>
    /// A new model starts with both lists null, so the queries other than the grid getters need an
    /// UpdateSkillInfo first.
    /// </summary>
    public SkillModel()
    {
        Init();
    }

    private void Init()
    {
        SkillInfoList = null;
        PropInfoList = null;
    }
}
