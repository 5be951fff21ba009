/*
 * Exercises TemplateManager's binary parsing without its usual loading path. Parse does this
 * through reflection: it makes an instance, gives it an empty table map, wraps the bytes in the
 * manager's decoding reader and runs ParseBinary. The tests feed it the shipped data file whole,
 * the same file cut short, or a stream they write themselves, then look templates up by int or
 * string key.
 */
extern alias player;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Xunit;

public class TemplateManagerTests
{
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

    // What TemplateManager.Parse does with the bytes of config/SDATA.dat, on a manager of the test's own.
    static TemplateManager Parse(byte[] bytes)
    {
        TemplateManager manager = (TemplateManager)Activator.CreateInstance(typeof(TemplateManager), true);
        // ParseBinary stores each table it reads into templateMap, so the map must exist before
        // that call.
        typeof(TemplateManager).GetField("templateMap", Private).SetValue(manager, new Dictionary<string, Dictionary<string, object>>());
        object reader = typeof(TemplateManager).GetMethod("GetDecodingBinaryReader", Private, null, new[] { typeof(byte[]) }, null)
            .Invoke(manager, new object[] { bytes });
        typeof(TemplateManager).GetMethod("ParseBinary", Private).Invoke(manager, new[] { reader });
        return manager;
    }

    static byte[] Shipped()
    {
        return File.ReadAllBytes(Path.Combine(player::Player.FindData(), "config", "SDATA.dat"));
    }

    [Fact]
    public void ShippedTablesByKey()
    {
        TemplateManager manager = Parse(Shipped());

        Assert.Equal("城堡", manager.GetTemplate<MapTemplate>(1001).map_name);
        Assert.Equal(1002, manager.GetTemplate<MapTemplate>("1002").map_id);
        Assert.Equal("招募", manager.GetTemplate<ChatChannelTemplate>("7_1").name);
        // A key that no record has yields null rather than an exception.
        Assert.Null(manager.GetTemplate<MapTemplate>(999));
        Assert.NotEmpty(manager.GetTemplateList<GuideSystemTemplate>());
    }

    [Fact]
    public void ShortFileKeepsTheTablesReadBeforeTheCut()
    {
        byte[] bytes = Shipped();
        TemplateManager whole = Parse((byte[])bytes.Clone());
        // The range makes a copy of only the first half of the bytes. Tables read before the cut
        // are kept, while WordsFilterTemplate lies past it and is missing.
        TemplateManager cut = Parse(bytes[..(bytes.Length / 2)]);

        Assert.NotNull(cut.GetTemplateMap<AnnouncementTemplate>());
        Assert.Null(cut.GetTemplateMap<WordsFilterTemplate>());
        Assert.NotNull(whole.GetTemplateMap<WordsFilterTemplate>());
    }

    [Fact]
    public void UnknownTableGivesNullRecordsAndTheOthersStay()
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // The stream holds two tables: an unknown name with one record under key "k", then
        // MailTemplate with one record whose values end in its key "9".
        writer.Write(2);
        writer.Write("NoSuchTemplate");
        writer.Write(1);
        writer.Write(0);
        writer.Write("k");
        writer.Write("MailTemplate");
        writer.Write(1);
        writer.Write(0);
        foreach (int value in new[] { 9, 1, 1, 7, 0 }) writer.Write(value);
        foreach (string value in new[] { "from", "title", "content" }) writer.Write(value);
        writer.Write("9");
        byte[] bytes = stream.ToArray();
        // Every third byte, starting at the first, is XORed with '>' so that the decoding reader
        // restores the plain stream.
        for (int i = 0; i < bytes.Length; i += 3) bytes[i] ^= (byte)'>';

        TemplateManager manager = Parse(bytes);

        var tables = (Dictionary<string, Dictionary<string, object>>)typeof(TemplateManager).GetField("templateMap", Private).GetValue(manager);
        // The unknown table stays in the map with a null record, and parsing still reaches
        // MailTemplate.
        Assert.Null(tables["NoSuchTemplate"]["k"]);
        Assert.Equal("title", manager.GetTemplate<MailTemplate>(9).mail_title);
    }
}
