/*
 * Loads every data table from one binary file into memory and answers lookups by the class name of
 * the requested type. Setup picks the path, and Parse fetches the bytes through the resource
 * manager. The decoding reader reverses a byte transform in place, and ParseBinary then reads each
 * table into templateMap, building nested dictionaries for keys that contain '|'. The GetTemplate
 * methods only read templateMap, so they return null or default until the file has been parsed.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class TemplateManager
{
    private const char DECODE_CHAR = '>';
    private const int DECODE_CYCLE_NUM = 3;

    /// <summary>
    /// Keyed by table name; each value maps a record key to its parsed object, or to a nested
    /// dictionary when the key contains '|'.
    /// </summary>
    private  Dictionary<string, Dictionary<string, object>> templateMap;  // 模板表和模板的映射
    private static TemplateManager _inst;
    private TemplateManager () { }
    public static TemplateManager inst
    {

        get {
            if (_inst == null) {
                _inst = new TemplateManager();
            }
            return _inst;
        }
    }


    /**
	 * 获得简单的解码Reader
	 */
    private BinaryReader GetDecodingBinaryReader(Stream stream)
    {
        byte[] bytes = new byte[stream.Length];
        stream.Read(bytes, 0, bytes.Length);
        return GetDecodingBinaryReader(bytes);
    }

    /// <summary>
    /// XORs bytes 0, 3, 6 and so on with DECODE_CHAR, changing the caller's array in place;
    /// applying the same pass twice restores the input.
    /// </summary>
    private BinaryReader GetDecodingBinaryReader(byte[] bytes) {
        for (int i = 0; i < bytes.Length; i += DECODE_CYCLE_NUM)
        {
            bytes[i] = (byte)(bytes[i] ^ DECODE_CHAR);
        }
        return new BinaryReader(new MemoryStream(bytes));
    }
    
    /**
    * 解析外部表
    * @param path:外部表的路径
    */
    void Parse (string path ,Action OnFinish) {

        // The map is replaced before loading starts, so earlier tables are dropped and lookups
        // return nothing until ParseBinary fills it. OnFinish runs after ParseBinary returns even
        // when parsing logged an error, because ParseBinary catches its own exceptions.
        this.templateMap = new Dictionary<string, Dictionary<string, object>>();
        try {
            Manager.Instance.resourceManager.GetFileBytes(path, (bytes) =>
                {
                    ParseBinary(GetDecodingBinaryReader(bytes));
                    if (OnFinish != null)
                        OnFinish();
                });
        }
        catch (Exception e) {
            DebugUtil.LogError("模板加载失败 " + path + "\nStackTrace: " + e);
        }

    }
    
    
    /**
     * 解析二进制的模板表
     */
    private  void ParseBinary(BinaryReader reader)
    {
        String filename = null;
        try
        {
            // Layout: a table count, then for each table its name and record count. When records
            // exist, a label count with label/description string pairs follows, and then each
            // record as a TemplateParser object followed by its key string.
            int group = reader.ReadInt32();

            for (int j = 0; j < group; j++)
            {

                filename = reader.ReadString();
                int record = reader.ReadInt32();
                // Empty tables carry no label section and get no entry in templateMap.
                if (record <= 0)
                {
                    continue;
                }
                int labelCount = reader.ReadInt32();
                string[] labels = new string[labelCount];
                string[] descriptions = new string[labelCount];
                for (int i = 0; i < labelCount; i++)
                {
                    labels[i] = reader.ReadString();
                    descriptions[i] = reader.ReadString();
                }
                Dictionary<string, object> map = new Dictionary<string, object>();
                // The table name must match the class name that later queries pass as T. A
                // repeated name makes Add throw, which ends parsing but keeps the tables already
                // read.
                templateMap.Add(filename, map);
                for (int i = 0; i < record; i++)
                {
                    object t = TemplateParser.Read(reader,filename);
                    string key = reader.ReadString();
                    bool flag = AddMap(map, key, t);
                    if (!flag)
                    {
                        throw new Exception("多维表解表出错");
                    }
                }
            }
        }
        catch (Exception e)
        {
            DebugUtil.LogError("改了表的格式没有重新导表？ 模板表读取错误：class: "+filename + "\nStackTrace: " + e);
        }

        finally
        {
            if(reader != null) reader.Close();
        }
    }

    /// <summary>
    /// Example: key "10|2" creates or reuses map["10"] as a dictionary and stores obj under "2",
    /// while a key without '|' is stored directly. Returns false when a path segment already holds
    /// a record rather than a dictionary; a repeated full key makes Add throw instead.
    /// </summary>
    private  bool AddMap(Dictionary<string, object> map, string key, object obj)
    {
        if (map == null)
            return false;
        Dictionary<string, object> currentMap = map;

        string[] keys = key.Split('|');

        for (int i = 0; i < keys.Length ; i++)
        {
            string _key = keys[i];
            if(i == keys.Length - 1)
            {
                break;
            }

            object target;
            
            if (currentMap.TryGetValue(_key,out target))
            {
                currentMap = target as Dictionary<string, object>;
                if (currentMap == null)
                {
                    return false;
                }
            }
            else
            {
                Dictionary<string, object> newMap = new Dictionary<string, object>();
                currentMap.Add(_key, newMap);
                currentMap = newMap;
            }
        }
        currentMap.Add(keys[keys.Length - 1], obj);
        return true;
    }

    /**
     * 从of1和of2两个表中，通过of1表获取key（可以是游戏中出现的id、name或instanceName），获取都得of2中相应的key（可以是游戏中出现的id、name或instanceName）
     * 然后根据of2的key获取of2表对应的模板，若该模板存在则返回，不存在则返回null。
     * @param key
     * @return
     */
    public T GetTemplate<T>(int key)
    {
        // The int key is looked up as its decimal string, so 5 is looked up as "5".
        return GetTemplate<T>(key + "");
    }

    /**
    * 从of1和of2两个表中，通过of1表获取key（可以是游戏中出现的id、name或instanceName），获取都得of2中相应的key（可以是游戏中出现的id、name或instanceName）
    * 然后根据of2的key获取of2表对应的模板，若该模板存在则返回，不存在则返回null。
    * @param key
    * @return
    */
    public T GetTemplate<T>(string key)
    {
        Dictionary<string, object> map = GetTemplateMap<T>();
        if (map != null && map.ContainsKey(key))
        {
            // The cast throws if the entry is a nested dictionary from a '|' key or an object of
            // another type.
            return (T)map[key];
        }
        return default(T);
    }

    /// <summary>
    /// Walks one nesting level per key, so ("10", "2") returns map["10"]["2"]. Returns null for no
    /// keys, a missing key or a non-dictionary value in the middle; passing fewer keys than there
    /// are levels returns the inner dictionary.
    /// </summary>
    public object GetMutiTemplate<T>(params string[] keys)
    {
        if (keys == null)
            return null;
        Dictionary<string, object> map = GetTemplateMap<T>();

        for (int i = 0; i < keys.Length; i++)
        {
            string key = keys[i];
            if (map == null)
            {
                break;
            }

            object target;
            if (!map.TryGetValue(key, out target))
            {
                return null;
            }
            if (i == keys.Length - 1)
            {
                return target;
            }
            map = target as Dictionary<string, object>;
            
        }
        return null;
    }

    public Dictionary<string, object> GetTemplateMap<T>()
    {
        if (templateMap != null && templateMap.ContainsKey(typeof(T).Name))
        {
            return templateMap[typeof(T).Name];
        }
        return null;
    }

    public List<T> GetTemplateList<T>()
    {
        var map = GetTemplateMap<T>();
        if (map != null)
        {
            List<T> list = new List<T>();
            foreach (var kv in map)
            {
                // Every top-level value is cast to T, so tables with '|' keys throw here; list
                // order follows dictionary enumeration.
                list.Add((T)kv.Value);
            }
            return list;
        }
        return null;
    }

    public void Setup(Action finishCallback, string path = null)
    {
        // A null or empty path falls back to the default config file.
        if (string.IsNullOrEmpty(path))
        {
            Parse(Driver.GetConfigPath("config/SDATA.dat"), finishCallback);
        }
        else 
        {
            Parse(path, finishCallback);
        } 
    }

}
