/*
 * Turns announcement templates and server parameters into queued announcement entries and hands
 * them out by display place. AnnounceData holds one entry: its formatted text and a list of place
 * codes where it still has to appear. Each place is used up once, and the entry is finished when
 * the list is empty. AnnouncementModel builds entries from the templates in announceTemp and keeps
 * them in _annouceDatas. It plays float-tip and chat places at once and leaves the other places to
 * be pulled through GetOneAnnounce. Panel open and close requests go out as events after openType
 * or closeType is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Interface.Base;
using System.Text.RegularExpressions;
internal class AnnounceData {

    /// <summary>
    /// These place codes are compared with the entries of _places; an entry is shown at a place
    /// only while that code is still in its list.
    /// </summary>
    public const int MAIN_SCENE = 1;
    public const int CHAT_SYSTEM = 2;
    public const int LOGIN_ANNOUNCE = 3;
    public const int FLOAT_TIP = 4;

    private int _times;

    private string _content;

    public AnnouncementTemplate template;

    /// <summary>
    /// playHour, playMinutes and playSec are set by AnnouncementModel.AddFixedTimeAnnounce, not by
    /// any constructor.
    /// </summary>
    public int playHour;

    public int playMinutes;

    public int playSec;

    /// <summary>
    /// Places still waiting to show this entry. Duplicates are kept and RemoveFromPlace takes out
    /// one occurrence per call, so a code listed twice is served twice.
    /// </summary>
    private List<int> _places = new List<int>();

    private int _playTime = 0;  //公告播放次数

    private bool _isPlaying = false;

    private Dictionary<string, object> _skillDescTempDic = new Dictionary<string, object>();

    private Dictionary<string, object> _followerTempDic = new Dictionary<string, object>();

    /// <summary>
    /// startHour, startMinutes, endHour and endMinutes are filled only by the fixed-time
    /// constructor and stay 0 for the others.
    /// </summary>
    public int startHour = 0;

    private int _interval;

    public int startMinutes = 0;

    public int endHour = 0;

    public int endMinutes = 0;

    private int _id ;

    private int _type;

    private int _openLv;

    public bool isPlaying {
        get {
            return _isPlaying;
        }

        set {
            _isPlaying = value;
        }
    }

    public int interval {
        get {
            return _interval;
        }

        set {
            _interval = value;
        }
    }

    /// <summary>
    /// Builds an entry that gets one placeholder value. The contentType field is split; its first
    /// element picks a conversion in Excute, its second is the raw value, and the result fills {0}
    /// in content. contentType must yield at least two elements or the index throws. An unparsable
    /// first element becomes type 0, which passes the value through unchanged.
    /// </summary>
    public AnnounceData(int times, string placeStr, string content, int id
                        , int type, string contentType, int openLv, Dictionary<string, object> dic) {
        _skillDescTempDic = dic;
        _id = id;
        SetParams(times, placeStr);
        _type = type;
        _openLv = openLv;
        _content = content;
        string[] contentTypeArray = TemplateUtil.ParseFieldToArray(contentType, "");
        int type1;
        int.TryParse(contentTypeArray[0], out type1);
        _content = TryGetString(_content, new string[] { Excute(type1, contentTypeArray[1]) });
        DebugUtil.Log(_content);
    }

    /// <summary>
    /// Plain entry used for online announcements; the content is kept as given, with no formatting.
    /// </summary>
    public AnnounceData(int times, string placeStr, string content, int id
                        , int type) {
        _id = id;
        SetParams(times, placeStr);
        _content = content;
        _type = type;

    }
       
    public AnnounceData(int times, string placeStr, string content, string startTime
                        , string endTime, int interval, int id, AnnouncementTemplate mtemplate) {

        _id = id;
        SetParams(times, placeStr);
        _content = content;
        //2015年11月28日  到 2016年2月28日 这里 左边来的整数值有两位会有问题
        string startHourStr = startTime.Substring(0, 2);
        bool sta = false;
        // A failed hour parse leaves startHour at 0 and only logs.
        sta = int.TryParse(startHourStr, out startHour);
        CheckIsSuccess(sta, startHourStr);
        string startMinStr = startTime.Substring(3, 2);
        // Minutes go through the digit-only check instead, so "3a" logs and yields 0.
        IsNumberic(startMinStr, out startMinutes);
        sta = int.TryParse(endTime.Substring(0, 2), out endHour);
        CheckIsSuccess(sta, endTime.Substring(0, 2));
        string endMinStr = endTime.Substring(3, 2);
        IsNumberic(endMinStr, out endMinutes);
        _interval = interval;
        _type = mtemplate.type;
        template = mtemplate;

    }
    private void CheckIsSuccess(bool isSuccess, string str)
    {
        if (isSuccess==false)
        {
            DebugUtil.Log("【公告】"+_id + "---"+ str+"转换为int型失败");
        }
    }
    /// <summary>
    /// 是否是此格式数字
    /// </summary>
    /// <param name="message"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    private bool IsNumberic(string message, out int result)
    {
        // Only all-digit text is parsed. Anything else, including an empty string or a sign, sets
        // result to 0 and returns false. The callers here use only the out value.
        Regex rex = new Regex(@"^\d+$");
        result = -1;
        if (rex.IsMatch(message))
        {
            int.TryParse(message, out result);
            return true;
        }
        else
        {
            DebugUtil.Log("int.parse formate error ~");
            result = 0;
            return false;
        }
    }
    /// <summary>
    /// Server-driven entry: Parse fills the places and puts the converted server values into the
    /// template text.
    /// </summary>
    public AnnounceData(int times, string placeStr, string content, string contentType
                        , string[] fromServer, Dictionary<string, object> temp, int id, AnnouncementTemplate mtemplate) {
        _id = id;
        _followerTempDic = temp;
        _type = mtemplate.type;
        template = mtemplate;
        Parse(times, placeStr, content, contentType, fromServer);
    }

    public int times {
        get {
            return _times;
        }
    }

    public string content {
        get {
            return _content;
        }

        set {
            _content = value;
        }
    }


    /// <summary>
    /// True while pos is still in the place list.
    /// </summary>
    public bool CheckCanPlay(int pos) {
        bool exit = _places.IndexOf(pos) == -1;

        return !exit;
    }

    public void RemoveFromPlace(int pos) {
        if (_places.IndexOf(pos) != -1) {
            _places.Remove(pos);
        }
    }

    /// <summary>
    /// An entry with no places left counts as finished, including one built from an empty place
    /// string.
    /// </summary>
    public bool CheckPlayFinish() {
        return _places.Count <= 0;
    }

    /// <summary>
    /// Each server value is converted by the content type at the same index and then put into
    /// content as {0}, {1} and so on. If either array is null, the format gets no arguments, so any
    /// placeholder in content makes TryGetString return its error text.
    /// </summary>
    public void Parse(int times, string placeStr, string content, string contentType, 
                      string[] fromServer) {
        SetParams(times, placeStr);
        string[] contentArray = new string[] { };
        string[] contentTypeArray = TemplateUtil.ParseFieldToArray(contentType, "");
        if (contentTypeArray != null && fromServer != null) {
            contentArray = ExchangeContentByType(fromServer, contentTypeArray);
        }
        _content = TryGetString(content, contentArray);
    }


    private void SetParams(int times, string placeStr) {
        _times = times;
        // An empty place string leaves _places empty; pieces that fail to parse are added as place
        // 0.
        if (placeStr != "") {
            string[] places = TemplateUtil.ParseFieldToArray(placeStr, "");
            for (int i = 0; i < places.Count(); i++) {
                int place;
                int.TryParse(places[i], out place);
                _places.Add(place);
            }
        }
    }

    private string[] ExchangeContentByType(string[] fromServer, string[] contentTypes) {
        // The array is sized by fromServer but filled once per content type, so contentTypes must
        // not be longer than fromServer. Slots past the last type stay null and format as empty
        // text.
        string[] contentArray = new string[fromServer.Count()];
        for (int i = 0; i < contentTypes.Count(); i++) {
            int type;
            int.TryParse(contentTypes[i], out type);
            contentArray[i] = Excute(type, fromServer[i]);
        }
        return contentArray;
    }

    /// <summary>
    /// Maps a raw value to display text by type. Type 8 goes through TimeUtils.GetToday; 12, 14, 7
    /// and 15 look up item, map, system-open and NPC templates by id and use their name. The listed
    /// pass-through types, any unknown type and a lookup that finds no template all return the
    /// value unchanged. Example: type 12 with "1001" returns that item's name if template 1001
    /// exists, else "1001".
    /// </summary>
    private string Excute(int type, string content) {
        string result = content;

        switch (type) {
            case 1:
            case 9:
            case 10:
            case 11:
            case 13:
                break;
            case 8:
                int time;
                int.TryParse(content, out time);
                result = TimeUtils.GetToday(time);
                break;
            case 12:
                int itemId;
                int.TryParse(content, out itemId);
                ItemTemplate item = TemplateManager.inst.GetTemplate<ItemTemplate>(itemId);
                if (item != null) result = item.name;
                break;
            case 14:
                int mapTypeId;
                int.TryParse(content, out mapTypeId);
                MapTemplate mapTemp = TemplateManager.inst.GetTemplate<MapTemplate>(mapTypeId);
                if (mapTemp != null) result = mapTemp.map_name;
                break;
            case 7:
                int systemId;
                int.TryParse(content, out systemId);
                SystemOpenTemplate systemTemp = TemplateManager.inst.GetTemplate<SystemOpenTemplate>(systemId);
                if (systemTemp != null) result = systemTemp.system_name;
                break;
            case 15:
                int npcId;
                int.TryParse(content, out npcId);
                NpcTemplate npcTemp = TemplateManager.inst.GetTemplate<NpcTemplate>(npcId);
                if (npcTemp != null) result = npcTemp.name;
                break;
        }
        return result;
    }


    /// <summary>
    /// Any exception from string.Format, for example "{1}" with only one argument, is logged and
    /// replaced by a fixed error text, so callers always get a string back.
    /// </summary>
    public string TryGetString(string format, params string[] parameters) {
        string result;
        try {
            result = string.Format(format, parameters);
        } catch (Exception error) {
            DebugUtil.LogError("邮件文本内容解析错误：" + error);
            result = "内容出错";
        }
        return result;
    }

    public int id {
        get {
            return _id;
        }

        set {
            _id = value;
        }
    }

    public int type {
        get {
            return _type;
        }

        set {
            _type = value;
        }
    }
}

/// <summary>
/// Keeps the announcement templates and the queue of pending entries, and tells listeners about
/// chat announcements and panel requests through events.
/// </summary>
internal class AnnouncementModel : EventDispatcher, Interface.Base.IModel {
    public TemplateManager templateManager;

    public const string OPEN_PANEL_EVENT = "OPEN_PANEL_EVENT";

    public const string EVENT_CLOSE_PANEL = "EVENT_CLOSE_PANEL";

    public const string NOTICE_ANNOUNCEMENT_UPDATE = "UPDATE_ANNOUNCEMENT_UPDATE";

    public const string NOTICE_SHOWN_CHAT_SYSTEM = "NOTICE_SHOWN_CHAT_SYSTEM";

    public const string CLOSE_LOGIN_SCENE_ANNOUNCE = "CLOSE_LOGIN_SCENE_ANNOUNCE";

    public const string SHOW_LEVEL_NOTICE = "SHOW_LEVEL_NOTICE";

    public AnnouncementView.Panel openType;
    public AnnouncementView.Panel closeType;

    List<string> _announceList = new List<string>();
    /// <summary>
    /// Templates keyed by id as a string; the lookups below build the key with "" + id.
    /// </summary>
    public Dictionary<string, object> announceTemp = new Dictionary<string, object>();
    public Dictionary<string, object> followTemp = new Dictionary<string, object>();
    /// <summary>
    /// Pending entries in priority order: GetOneAnnounce serves the first one that still lists the
    /// requested place.
    /// </summary>
    public List<AnnounceData> _annouceDatas = new List<AnnounceData>();
    public List<AnnounceData> announceFixedTimeDatas = new List<AnnounceData>();
    //临时 登录界面公告
    public Dictionary<string, object> announceLoginDatas = new Dictionary<string, object>();

    /// <summary>
    /// Last fixed-time entry that went to chat; ClearOldNotice resets it.
    /// </summary>
    public AnnounceData oldFixedTimeAnnounce = null;


    /// <summary>
    /// Always reports true; assignments are ignored.
    /// </summary>
    public bool isShowAnnounce{
		get { return true; }
		set {  }
	}

    public bool IsNeedToShowLoginAnnounce() {
        foreach (AnnouncementTemplate template in announceTemp.Values) {
            // This is a plain substring test on the place text, so any template whose place field
            // contains the character 3 counts.
            if (template.place.Contains(3 + "")) {
                return true;
            }
        }
        return false;
    }

    public List<AnnounceData> annouceDatas {
        get { 
            return _annouceDatas;
        }
    }

    /// <summary>
    /// Clears only the pending queue; the templates and oldFixedTimeAnnounce stay.
    /// </summary>
    public void Reset() {
        _annouceDatas.Clear();
    }

    public int Id {
        get {
            return 3;
        }
    }

    //插入在线公告
    public void InsertOnlineAnnounce(int id) {
        // Builds one entry per play time, each with its own place list. The first pass reuses the
        // instance built here and later passes build a new one. Entries that list the login place
        // are skipped; the rest go to the front of the queue, so times = 3 pushes three copies
        // ahead of everything else.
        AnnounceData data = GenerateOnlineDatas(id);
        int times = data.times;
        while (times > 0) {
            if (times < data.times) {
                data = GenerateOnlineDatas(id);
            }
            if (!data.CheckCanPlay(AnnounceData.LOGIN_ANNOUNCE)) {
                AddOnlineAnnounce(data);
            }
            times--;
        }
    }

    /// <summary>
    /// 生成在线data
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private AnnounceData GenerateOnlineDatas(int id) {
        AnnounceData data = null;
        // The indexer throws KeyNotFoundException for an unknown id. A value that is not a
        // template gives null and a NullReferenceException on the next line.
        AnnouncementTemplate tempData = announceTemp["" + id] as AnnouncementTemplate;
        data = new AnnounceData(tempData.times, tempData.place
                                , tempData.desc, tempData.id, tempData.type);
        return data;
    }

    /// <summary>
    /// 生成定时data
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public AnnounceData GenerateFixedtimeDatas(int id) {
        AnnounceData data = null;
        AnnouncementTemplate tempData = announceTemp["" + id] as AnnouncementTemplate;
        // Passes the requested id rather than tempData.id; DeleteFixedTimeAnnounce matches on this
        // id.
        data = new AnnounceData(tempData.times, tempData.place, tempData.desc, tempData.startTime
                                , tempData.endTime, tempData.interval, id, tempData);
        return data;
    }

    /// <summary>
    /// 通过id 获取announce 模板数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public AnnouncementTemplate GetAnnounceTempById(int id) {
        string key = "" + id;
        // An unknown id yields an empty template instead of null, so Parse reads its fields
        // without a null check.
        AnnouncementTemplate template = new AnnouncementTemplate();
        if (announceTemp.ContainsKey(key)) {
            template = announceTemp["" + id] as AnnouncementTemplate;
        }
        return template;
    }

    /// <summary>
    /// 获取服务器信息
    /// </summary>
    /// <param name="id"></param>
    /// <param name="list"> 要服务器提供的数据</param>
    public void Parse(int id, string[] list) {
        // The announcement is skipped when the template's level is above the player's; with no
        // player instance the level check is not made.
        AnnouncementTemplate announTemp = GetAnnounceTempById(id);
        //无法显示的公告
        if (SelfPlayer.inst != null && announTemp.level > SelfPlayer.inst[PlayerInfoType.Level])
            return;

        string desc = announTemp.desc;
        string place = announTemp.place;
        int times = announTemp.times;
        int time = times;
        string contentType = announTemp.contentType;
        //按喇叭播放次数生成多个数据
        while (time > 0) {
            // Each pass builds a separate entry from the same server values, so the place lists
            // are independent; every copy keeps times as the full count.
            AnnounceData data = new AnnounceData(times, place, desc, contentType, list, followTemp, id, announTemp);
            if (!data.CheckCanPlay(AnnounceData.LOGIN_ANNOUNCE)) {
                // Entries that list the login place are never queued here.
                AddOneAnnounceInCache(data);
            }
            time--;
        }
    }

    /// <summary>
    /// Queues a prepared entry at the end and plays its immediate places like any server
    /// announcement.
    /// </summary>
    public void AddSkillOpenData(AnnounceData data) {
        AddOneAnnounceInCache(data);
    }

    /// <summary>
    /// 缓存公告
    /// </summary>
    /// <param name="data"></param>
    private void AddOneAnnounceInCache(AnnounceData data) {
        if (data != null) {
            _annouceDatas.Add(data);//面板使用
            //通知播放
            CheckPlayQuickly(data);
        }
    }

    /// <summary>
    /// 不加入数组队列 快速检测播放公告
    /// </summary>
    /// <param name="data"></param>
    private void CheckPlayQuickly(AnnounceData data, bool isFixedTime = false) {
        // Float-tip and chat places are used up at once instead of waiting for GetOneAnnounce.
        // Example: places [1, 4] shows a float message and leaves [1], and the entry stays queued
        // until GetOneAnnounce(1) takes it.
        if (data.CheckCanPlay((int)AnnounceData.FLOAT_TIP)) {
            data.RemoveFromPlace((int)AnnounceData.FLOAT_TIP);
            GameUITools.ShowMsg(data.content);
            if (data.CheckPlayFinish()) {
                _annouceDatas.Remove(data);
            }
        }
        if (data.CheckCanPlay((int)AnnounceData.CHAT_SYSTEM)) {
            data.RemoveFromPlace((int)AnnounceData.CHAT_SYSTEM);
            PlayOnChatSystem(data);
            // Only fixed-time entries sent to chat are recorded as oldFixedTimeAnnounce.
            if (isFixedTime) {
                UpdateOldFixedTimeAnnounce(data);
            }
            // The finish check runs after each place, so an entry whose last place was played here
            // leaves the queue.
            if (data.CheckPlayFinish()) {
                _annouceDatas.Remove(data);
            }
        }
    }

    private void PlayOnChatSystem(AnnounceData data) {
        this.DispatchEvent(new CustomEvent(NOTICE_SHOWN_CHAT_SYSTEM, data));
    }

    private void InsertAnnounceInFristPlace(AnnounceData data, int pos = 0) {
        if (data != null) {
            // pos must lie between 0 and Count or Insert throws; the callers here pass 0 or a
            // count of queue entries.
            _annouceDatas.Insert(pos, data);
        }
    }

    /// <summary>
    /// 查询播放公告的数目
    /// </summary>
    /// <returns></returns>
    public int GetAnnounceNum() {
        return _annouceDatas.Count;
    }

    /// <summary>
    /// 查询公告
    /// </summary>
    public AnnounceData GetOneAnnounce(int pos) {
        // Scans in queue order and uses up only the requested place; the entry stays queued while
        // other places remain. Returns null when no entry lists pos. Returning straight after
        // Remove keeps the loop index from going stale.
        for (int i = 0; i < _annouceDatas.Count; i++) {
            AnnounceData data = _annouceDatas[i];
            if (data.CheckCanPlay(pos)) {
                data.RemoveFromPlace(pos);
                if (data.CheckPlayFinish()) {
                    _annouceDatas.Remove(data);
                }
                return data;
            }
        }
        return null;
    }

    //切换时清楚旧的公告
    public void ClearOldNotice() {
        oldFixedTimeAnnounce = null;
    }

    private void UpdateOldFixedTimeAnnounce(AnnounceData data) {
        oldFixedTimeAnnounce = data;
    }

    //添加定时公告
    public void AddFixedTimeAnnounce(AnnounceData data, int hour, int minutes, int sec) {
        data.playHour = hour;
        data.playMinutes = minutes;
        data.playSec = sec;
        int count = 0;
        for (int i = 0; i < _annouceDatas.Count; i++) {
            AnnounceData daData = _annouceDatas[i];
            // Counts type-6 entries anywhere in the queue and inserts at that index, so the new
            // entry lands behind that many entries. With two type-6 entries at the front, it goes
            // to index 2.
            if (daData.type == 6) {
                count++;
            }
        }
        InsertAnnounceInFristPlace(data, count);
        DebugUtil.Log("notice:" + data.content);
        CheckPlayQuickly(data, true);
    }

    //添加一般公告
    public void AddOnlineAnnounce(AnnounceData data) {
        // Online entries always go to the very front, ahead of fixed-time ones.
        InsertAnnounceInFristPlace(data, 0);
    }

    /// <summary>
    /// 策划后台去掉数据，有些需要删除streamid
    /// </summary>
    /// <param name="id"></param>
    public void DeleteFixedTimeAnnounce(int id) {
        if (_annouceDatas.Count <= 0) {
            return;
        }
        // Walks backward so RemoveAt does not shift entries not yet checked; every entry with the
        // id is removed, whatever its type.
        for (int i = _annouceDatas.Count - 1; i >= 0; i--) {
            int streamId = _annouceDatas[i].id;
            if (streamId == id) {
                _annouceDatas.RemoveAt(i);
            }
        }
    }

    public void OpenLoginAnnouncePanel()
    {
        // Listeners get a null payload and must read openType or closeType, so the field is set
        // before dispatching.
        openType = AnnouncementView.Panel.announceLoginView;
        this.DispatchEvent(new CustomEvent(OPEN_PANEL_EVENT, null));
    }

    public void OpenAnnounceScenePanel()
    {
        openType = AnnouncementView.Panel.announceSceneView;
        // The event goes out from a timer task with delay 5f, but openType changes at once.
        // Another open call in between changes which panel the delayed event opens.
        TimerUtils.ins.AddTask(5f, delegate ()
        {
            this.DispatchEvent(new CustomEvent(OPEN_PANEL_EVENT, null));
        }, 1);
    }

    /// <summary>
    /// 关闭登录界面公告
    /// </summary>
    public void CloseLoginAnnouncePanel()
    {
        closeType = AnnouncementView.Panel.announceLoginView;
        this.DispatchEvent(new CustomEvent(EVENT_CLOSE_PANEL, null));
    }

    public void CloseAnnounceScenePanel()
    {
        closeType = AnnouncementView.Panel.announceSceneView;
        this.DispatchEvent(new CustomEvent(EVENT_CLOSE_PANEL, null));
    }

}
