// Auto Generate C# File

public class CareerTemplate
{
    private int  _sex;
    public int sex
    {
        get { return _sex; }
        set { _sex = value; }
    }

    /// <summary>
    /// name and the other string properties hold whatever BinaryReader.ReadString decoded, which is
    /// UTF-8 unless the reader was built with another encoding.
    /// </summary>
    private string  _name;
    public string name
    {
        get { return _name; }
        set { _name = value; }
    }

    private int  _icon;
    public int icon
    {
        get { return _icon; }
        set { _icon = value; }
    }

    private int  _model;
    public int model
    {
        get { return _model; }
        set { _model = value; }
    }

    private string  _dress;
    public string dress
    {
        get { return _dress; }
        set { _dress = value; }
    }

    private string  _info;
    public string info
    {
        get { return _info; }
        set { _info = value; }
    }

    private string  _showArg;
    public string show_arg
    {
        get { return _showArg; }
        set { _showArg = value; }
    }

    /// <summary>
    /// Reads sex as an int, the name string, icon and model as ints, then dress, info and show_arg
    /// as three consecutive length-prefixed strings, giving at least 16 bytes per record.
    /// </summary>
    public static CareerTemplate Read(System.IO.BinaryReader reader)
    {
        return new CareerTemplate()
        {
            sex = reader.ReadInt32(),
            name = reader.ReadString(),
            icon = reader.ReadInt32(),
            model = reader.ReadInt32(),
            dress = reader.ReadString(),
            info = reader.ReadString(),
            show_arg = reader.ReadString(),
        };
    }
}
