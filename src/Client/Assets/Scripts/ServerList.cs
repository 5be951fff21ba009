/*
 * Builds the client's list of game servers as raw '|'-separated lines, either from one built-in
 * test line for internal builds or by downloading a list file, and parses those lines on demand
 * into ServerInfo objects. Setup picks the source and runs a coroutine on the UI root, which fills
 * the shared servers list and then schedules the caller's callback through FrameSlicer. A second
 * request fetches the player's per-server role counts and last login server and user IDs.
 * Consumers read serverInfoList only after the Setup callback has fired, because it is rebuilt
 * from servers on every access.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text.RegularExpressions;

public class ServerList {
    public delegate void ServerListDelegate();
    /// <summary>
    /// Single built-in server line in the same '|'-separated field layout that serverInfoList
    /// parses.
    /// </summary>
    private const string TEST_SERVER = "1|内网(trunk)|203.0.113.78|12001|1|999|[fdff38]新服[-]|1|1|1479175252|测试测试|100|bgp.game.example|24001";

    private const string ENQUIRY_KEY = "YOUR_ACCOUNT_KEY";
    private static ServerList _inst;
    /// <summary>
    /// Lazily created shared instance; all loaders write into this one object's servers list.
    /// </summary>
    public static ServerList inst {
        get {
            if (_inst == null) {
                _inst = new ServerList();
            }

            return _inst;
        }
    }

    private int server_mode = 0;
    private List<ServerInfo> _serverInfoList;
    private List<string> servers = new List<string>();

    public void Setup(System.Action callBack){
        // 获取需要读取的server列表
        if (UpdateConfig.IsInternalVersion){
			server_mode = 1;
		}else {
			server_mode = 0;
		}

        // Mode 1 uses only the built-in test line, and mode 0 downloads the list. The cast
        // requires uiRoot to be a MonoBehaviour, since the coroutine is hosted there.
        if(server_mode == 1){
			((MonoBehaviour)GameUITools.uiRoot).StartCoroutine(ToLoadTestServer(callBack));
		}else {
        	((MonoBehaviour)GameUITools.uiRoot).StartCoroutine(ToLoad(callBack));
		}
    }

    IEnumerator ToLoadTestServer(System.Action callBack) {
        // A fresh list is assigned so that the test line is the only entry even if servers held
        // data before.
        servers = new List<string>();
        NoDupAdd(TEST_SERVER);

        yield return new WaitForSeconds(0.0f);
        if (callBack != null)
            FrameSlicer.Delay(callBack);
    }
    
    /// <summary>
    /// Downloads the server list file and keeps every line containing '|'; lines without it, such
    /// as XML tags or blank lines, are dropped.
    /// </summary>
    IEnumerator ToLoad(System.Action callBack) {
        string fileName="";

        fileName = "fnddd_android_sl.xml";
        string url = new UpdateConfig().sl_url+"/"+fileName;

        WWW sls = new WWW(url);
        // Cleared before the download, so servers stays empty until the response has been parsed.
        servers.Clear();
        yield return sls;
        try {
            servers = new List<string>();
            // The text is split even when sls.error is set, so a failed request yields whatever
            // lines the response text holds and the error is only logged.
            string[] s = Regex.Split(sls.text, "\n");
            s.ToList().ForEach(t => {
                if (t.Contains('|')) {
                    DebugUtil.Log("|LOGIN_TAG|" + "server add" + t);
                    servers.Add(t);
                }
            });
            if (!string.IsNullOrEmpty(sls.error)) {
                DebugUtil.Log("serverList读取错误！！！" + url + " | " + sls.error);
            } else {
                DebugUtil.Log("serverList读取成功！！！"+ sls.text +"  "+url+"  "+callBack);
            }
        } catch (Exception ex) {
            DebugUtil.LogWarning("serverList读取错误！！！" + url + "  " + ex);
        } finally {
            if (sls != null) {
                sls.Dispose();
            }
        }
        
        DebugUtil.Log("unity mcbb : ServerList show the is internal version = " + UpdateConfig.IsInternalVersion);
        // The callback is scheduled whether the download succeeded or not, so callers must handle
        // an empty list.
        if (callBack != null)
            FrameSlicer.Delay(callBack);
    }

    /// <summary>
    /// Adds newserv unless an existing line starts with the text before newserv's first '|'. For
    /// example, with "1|a|..." already present, another "1|b|..." is skipped. newserv must contain
    /// '|', or Substring(0, -1) throws.
    /// </summary>
    void NoDupAdd(string newserv){
        if (servers.Find((serv) => serv.StartsWith(newserv.Substring(0, newserv.IndexOf("|", StringComparison.Ordinal))) == true) == null)
            servers.Add(newserv);
    }

    /// <summary>
    /// Appends lines from the internal list file to servers without clearing it first. Failures are
    /// logged, and the callback is still scheduled.
    /// </summary>
    IEnumerator AddInternalServerList(System.Action callBack) {
        string fileName="";

        fileName = "xbb_android_cn_internal_sl.xml";
        string url = new UpdateConfig().sl_url+"/"+fileName;

        WWW sls = new WWW(url);

        yield return sls;

        try {
            if (string.IsNullOrEmpty(sls.error)) {
                string[] s = Regex.Split(sls.text, "\n");
                s.ToList().ForEach(t => {
                    if (t.Contains('|')) {
                        DebugUtil.Log("|LOGIN_TAG|" + "internal server add" + t);
                        servers.Add(t);
                    }
                });
            }else {
                DebugUtil.LogError("无法加载内部serverList"+sls.error);
            }
        } catch (Exception ex) {
                DebugUtil.LogError("内部serverList读取错误！！！" + url + "  " + ex);
        }
        if (sls != null) {
            sls.Dispose();
        }
        FrameSlicer.Delay(callBack);
    }
    
    /// <summary>
    /// Same as the internal loader, but it reads the URL sl_extra_url and logs failures at normal
    /// level instead of as errors.
    /// </summary>
    IEnumerator AddExtralServerList(System.Action callBack) {
        string url = new UpdateConfig().sl_extra_url;

        WWW sls = new WWW(url);

        yield return sls;

        try {
            if (string.IsNullOrEmpty(sls.error)) {
                string[] s = Regex.Split(sls.text, "\n");
                s.ToList().ForEach(t => {
                    if (t.Contains('|')) {
                        DebugUtil.Log("|LOGIN_TAG|" + "internal server add" + t);
                        servers.Add(t);
                    }
                });
            }else {
                DebugUtil.Log("无法加载额外serverList"+sls.error);
            }
        } catch (Exception ex) {
                DebugUtil.Log("额外serverList读取错误！！！" + url + "  " + ex);
        }
        if (sls != null) {
            sls.Dispose();
        }
        FrameSlicer.Delay(callBack);
    }
    
    public List<string> GetServerStringList() {
        return servers;
    }

    /// <summary>
    /// One entry from a &lt;Roles&gt; element, split into three text fields with no numeric
    /// parsing.
    /// </summary>
    public struct ServRole
    {
        public string PlatformId;
        public string ServerId;
        public string RoleNum;
    }
    public List<ServRole> ServerRoleCountList = new List<ServRole>();
    public string LastLoginServerID = "";
    public long LastLoginUserID = 0L;
    /// <summary>
    /// Starts LoadUserPreference on the UI root; the results land in the three public fields above.
    /// </summary>
    public void ToLoadUserPreference(System.Action callBack)
    {
        ((MonoBehaviour)GameUITools.uiRoot).StartCoroutine(LoadUserPreference(callBack));
    }

    public IEnumerator LoadUserPreference(System.Action callback)
    {
        // The current time from TimeUtils is used both inside the MD5 flag and as the time
        // parameter, so the two always carry the same value.
        string s = TimeUtils.ConvertDateTimeInt(DateTime.Now) + "";
        string flag = MD5Data.createMd5("android_cn" + ENQUIRY_KEY + s);
        string url = new UpdateConfig().PreferencePath + "?platform_id=" + SDK_SPACE.SDK.platformId + "&suid=" + SDK_SPACE.SDK.suid + "&platform=android_cn&flag=" + flag + "&time=" + s;
        DebugUtil.Log("|LOGIN_TAG|" + "LoadUserPreference url:" + url);
        using (WWW www = new WWW(url))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                DebugUtil.LogWarning("加载玩家上次登录数据和角色数量失败: " + new UpdateConfig().PreferencePath + " err:" + www.error);
            }
            else
            {
                string xml = www.text;
                DebugUtil.Log("|LOGIN_TAG|" + "LoadUserPreference data:" + xml);
                // Only role counts are reset here; LastLoginServerID and LastLoginUserID keep
                // their old values if their tags are absent.
                ServerRoleCountList.Clear();
                // The non-greedy (.+?) captures each element's content separately, even when
                // several <Roles> appear on one line; it never spans newlines, because '.'
                // excludes them.
                MatchCollection matches1 = Regex.Matches(xml, "<Roles>(.+?)</Roles>");
                foreach (Match match in matches1)
                {
                    string[] array = match.Groups[1].Value.Split(new string[] { "|" }, StringSplitOptions.None);
                    // A Roles value must hold exactly three '|'-separated parts, e.g. "p|s|n";
                    // anything else is logged and skipped.
                    if (array.Length == 3)
                        ServerRoleCountList.Add(new ServRole() { PlatformId = array[0], ServerId = array[1], RoleNum = array[2] });
                    else
                        DebugUtil.LogWarning("服务器角色个数格式识别失败" + match.Groups[1].Value);
                }
                MatchCollection matches2 = Regex.Matches(xml, "<ServerNo>(.+?)</ServerNo>");
                foreach (Match match in matches2)
                {
                    // When several <ServerNo> tags occur, the last one wins.
                    LastLoginServerID = match.Groups[1].Value;
                    DebugUtil.Log("上次的服务器ID" + LastLoginServerID);
                }
                MatchCollection matches3 = Regex.Matches(xml, "<UserId>(.+?)</UserId>");
                foreach (Match match in matches3)
                {
                    // On a failed parse TryParse writes 0 into LastLoginUserID, so a bad value
                    // clears the earlier ID.
                    if (!long.TryParse(match.Groups[1].Value, out LastLoginUserID))
                        DebugUtil.LogWarning("上次的角色ID格式识别失败" + match.Groups[1].Value);
                }
            }
            // Unlike the list loaders, this callback runs directly and on error too.
            if (callback != null)
            {
                callback();
            }
        }
    }
    /// <summary>
    /// Each access parses servers again into a new list. Field groups sit in separate try blocks,
    /// so a short or malformed line still produces a partly filled ServerInfo, and one line's
    /// errors are logged without stopping the rest.
    /// </summary>
    public List<ServerInfo> serverInfoList {
        get {
            _serverInfoList = new List<ServerInfo>();
            List<string> strs = GetServerStringList();
            foreach (string serverStr in strs) {
                ServerInfo servInfo = new ServerInfo();
                string[] infos = serverStr.Split('|');
                try{
                    servInfo.zone = infos[0];
                    servInfo.zoneName = infos[1];
                } catch {
                    DebugUtil.LogError("ServerStr unrecognized:" + serverStr);
                }

                try {
                    servInfo.ip = infos[2];
                    servInfo.port = (int.Parse(infos[3]));
                } catch {
                    DebugUtil.LogError("ServerStr unrecognized:" + serverStr);
                }

                try {
                    servInfo.platform_id = infos[4];
                    servInfo.server_id = infos[5];
                } catch {
                    DebugUtil.LogError("ServerStr unrecognized:" + serverStr);
                }
                
                try {
                    servInfo.server_state = infos[6];
                    servInfo.server_open = (int.Parse(infos[7]));
                } catch {
                    DebugUtil.LogError("ServerStr unrecognized:" + serverStr);
                }

                try {
                    servInfo.server_display = (int.Parse(infos[8]));
                    servInfo.open_time = (int.Parse(infos[9]));
                    servInfo.tips = (infos[10]);
                    servInfo.recommand_priority = (long.Parse(infos[11]));
                } catch {
                    DebugUtil.LogError("ServerStr unrecognized:" + serverStr);
                }

                try {
                    // The BGP address and port are optional and read only when the line has at
                    // least 14 fields.
                    if (infos.Length >= 14) {
                        servInfo.BGP_IP = infos[12];
                        servInfo.BGP_Port = int.Parse(infos[13]);
                    }
                } catch {
                    DebugUtil.LogError("ServerStr unrecognized BGP:" + serverStr);
                }

                // Servers flagged server_display 1 are always listed; others appear only once
                // open_time has passed. For example, open_time 1000 with now at 2000 is listed,
                // and 3000 is not. A line whose display field failed to parse keeps the default
                // value and falls to the time check.
                if (servInfo.server_display == 1) {
                    _serverInfoList.Add(servInfo);
                } else {
                    if (servInfo.open_time <= TimeUtils.ConvertDateTimeInt(DateTime.Now)) {
                        _serverInfoList.Add(servInfo);
                    }
                }
            }
            return _serverInfoList;
        }
    }

    /// <summary>
    /// Sorts ascending by recommand_priority: for x=5 and y=3 it returns 1, so y comes first. Equal
    /// priorities compare as 0.
    /// </summary>
    private int OnSortServerList(ServerInfo x, ServerInfo y) {
        if (SDK_SPACE.GeneralSDK.Sdk != null) {
        }

        if (y.recommand_priority < x.recommand_priority) {
            return 1;
        }else if (y.recommand_priority > x.recommand_priority){
            return -1;
        }else return 0;
    }
}
