/*
 * Singleton that loads config files through the resource manager. Setup requests IconConfig.cfg
 * under the config directory. When the bytes arrive, the callback wraps them in a StreamReader,
 * passes it to the target config's Setup and then closes the reader.
 */
using Interface.Base;
using UnityEngine;
using System.IO;

public class ConfigManager : IManager
{

    private static ConfigManager mInst;

    private ConfigManager() { }

    public static ConfigManager inst
    {
        get { return mInst ?? (mInst = new ConfigManager()); }
    }

    public void Setup()
    {
        SetupConfig("IconConfig.cfg", IconConfig.inst);

    }


    //读取某个config目录下的某个文件的数据，并放在对应的config实例里
    private void SetupConfig(string path, IConfig iconConfig)
    {

        string strIconConfig = Driver.GetConfigPath("config/" + path);

        Manager.Instance.resourceManager.GetFileBytes(strIconConfig, bytes =>
                                                      {
                StreamReader reader = new StreamReader(new MemoryStream(bytes));
                iconConfig.Setup(reader);
                reader.Close();
            });
    }

}
