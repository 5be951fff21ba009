using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

/// <summary>
/// Singleton that maps icon names to atlas names, filled from tab-separated lines by Setup and read
/// through GetIconAtlas.
/// </summary>
public class IconConfig : IConfig
{
    public const String PATH = "Assets/IconConfig.cfg";

    private static IconConfig mInst;

    private Dictionary<string, string> iconAtlas = new Dictionary<string, string>();

    private IconConfig() { }

    public static IconConfig inst
    {
        get
        {
            if (mInst == null)
            {
                mInst = new IconConfig();
            }
            return mInst;
        }
    }

    public bool Setup(StreamReader reader)
    {
        try
        {
            string line = reader.ReadLine();
            string atlas = "";
            // Reading stops at the end of the stream or at the first empty line, so anything after
            // a blank line is ignored.
            while (!string.IsNullOrEmpty(line))
            {
                string[] items = line.Split('\t');
                string icon = items[0];
                // The atlas carries over: a line with only an icon uses the last atlas seen. Lines
                // "a\tX", "b", "c\tY" give a→X, b→X, c→Y. A repeated icon keeps its later atlas.
                if (items.Length >= 2 && !string.IsNullOrEmpty(items[1]))
                {
                    atlas = items[1];
                }

                iconAtlas[icon] = atlas;
                line = reader.ReadLine();
            }
            return true;
        }
        catch (Exception e)
        {
            // Entries read before the error stay in the table, and Setup returns false.
            DebugUtil.LogError("Init Icon Config err: " + e);
        }
        return false;
    }

    public string GetIconAtlas(string icon)
    {
        string result = null;
        // An unknown icon returns null.
        iconAtlas.TryGetValue(icon, out result);
        return result;
    }
}
