// Stands in for the game server's config tables: the rows of data/sdata/<Template>.tsv, the readable sources that
// tools/sdata.py writes the client's config/SDATA.dat from, so both sides read the same data.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public static class Tables
    {
        static readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> tables = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

        // data/sdata, found upward from the working folder (the repository when run with dotnet run or dotnet test).
        public static string Folder = Find();

        static string Find()
        {
            for (DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
            {
                string folder = Path.Combine(dir.FullName, "data", "sdata");
                if (Directory.Exists(folder)) return folder;
            }
            return Path.Combine("data", "sdata");
        }

        // The rows of a template by KEY, each a field name -> value map (KEY included).
        public static Dictionary<string, Dictionary<string, string>> Rows(string template)
        {
            lock (tables)
            {
                Dictionary<string, Dictionary<string, string>> rows;
                if (tables.TryGetValue(template, out rows)) return rows;
                rows = new Dictionary<string, Dictionary<string, string>>();
                string[] lines = File.ReadAllLines(Path.Combine(Folder, template + ".tsv"));
                string[] head = lines[0].Split('\t');
                for (int i = 1; i < lines.Length; i++)
                {
                    if (lines[i].Length == 0) continue;
                    string[] values = lines[i].Split('\t');
                    Dictionary<string, string> row = new Dictionary<string, string>();
                    for (int f = 0; f < head.Length && f < values.Length; f++) row[head[f]] = values[f];
                    rows[values[0]] = row;
                }
                tables[template] = rows;
                return rows;
            }
        }

        // One row by its key, or null.
        public static Dictionary<string, string> Row(string template, object key)
        {
            Dictionary<string, string> row;
            Rows(template).TryGetValue(key.ToString(), out row);
            return row;
        }

        public static int Int(this Dictionary<string, string> row, string field)
        {
            return int.Parse(row[field]);
        }

        // A list field as the tables write it: [a,b,c] (braces of nested lists are dropped: {a,b},{c,d} gives a,b,c,d).
        public static int[] Ints(this Dictionary<string, string> row, string field)
        {
            string text = row[field].Replace("[", "").Replace("]", "").Replace("{", "").Replace("}", "");
            if (text.Trim().Length == 0) return new int[0];
            return Array.ConvertAll(text.Split(','), s => int.Parse(s.Trim()));
        }
    }
}
