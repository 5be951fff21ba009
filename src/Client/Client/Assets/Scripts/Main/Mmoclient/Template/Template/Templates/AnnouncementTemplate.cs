// Auto Generate C# File

public class AnnouncementTemplate
{
    private int _id;
    public int id
    {
        get { return _id; }
        set { _id = value; }
    }

    private int _type;
    public int type
    {
        get { return _type; }
        set { _type = value; }
    }

    private string _desc;
    public string desc
    {
        get { return _desc; }
        set { _desc = value; }
    }

    private int _times;
    public int times
    {
        get { return _times; }
        set { _times = value; }
    }

    private string _place;
    public string place
    {
        get { return _place; }
        set { _place = value; }
    }

    private int _channel;
    public int channel
    {
        get { return _channel; }
        set { _channel = value; }
    }

    /// <summary>
    /// The property name sub_channel differs from the backing field name; Read assigns through the
    /// property, not the field.
    /// </summary>
    private int _subChannel;
    public int sub_channel
    {
        get { return _subChannel; }
        set { _subChannel = value; }
    }

    private string _contentType;
    public string contentType
    {
        get { return _contentType; }
        set { _contentType = value; }
    }

    private int _interval;
    public int interval
    {
        get { return _interval; }
        set { _interval = value; }
    }

    private string _startTime;
    public string startTime
    {
        get { return _startTime; }
        set { _startTime = value; }
    }

    private string _endTime;
    public string endTime
    {
        get { return _endTime; }
        set { _endTime = value; }
    }

    private int _level;
    public int level
    {
        get { return _level; }
        set { _level = value; }
    }

    private string _endLink;
    public string end_Link
    {
        get { return _endLink; }
        set { _endLink = value; }
    }

    /// <summary>
    /// Builds one record from a binary stream; the reads must match the writer's field order and
    /// types exactly, since nothing in the stream marks where one field ends.
    /// </summary>
    public static AnnouncementTemplate Read(System.IO.BinaryReader reader)
    {
        // Object initializer assignments run in written order, so the stream is consumed top to
        // bottom: seven 32-bit ints of 4 bytes each (28 bytes) plus six length-prefixed strings of
        // at least one prefix byte each, giving at least 34 bytes per record. A stream that ends
        // early makes BinaryReader throw EndOfStreamException, and no record is returned.
        return new AnnouncementTemplate()
        {
            id = reader.ReadInt32(),
            type = reader.ReadInt32(),
            desc = reader.ReadString(),
            times = reader.ReadInt32(),
            place = reader.ReadString(),
            channel = reader.ReadInt32(),
            sub_channel = reader.ReadInt32(),
            contentType = reader.ReadString(),
            interval = reader.ReadInt32(),
            startTime = reader.ReadString(),
            endTime = reader.ReadString(),
            level = reader.ReadInt32(),
            end_Link = reader.ReadString(),
        };
    }
}
