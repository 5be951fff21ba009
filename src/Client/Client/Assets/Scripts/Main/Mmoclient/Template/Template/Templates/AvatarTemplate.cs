// Auto Generate C# File

public class AvatarTemplate
{
    private int _modelId;
    public int model_id
    {
        get { return _modelId; }
        set { _modelId = value; }
    }

    private string _joint;
    public string joint
    {
        get { return _joint; }
        set { _joint = value; }
    }

    private int _part;
    public int part
    {
        get { return _part; }
        set { _part = value; }
    }

    private int _icon;
    public int icon
    {
        get { return _icon; }
        set { _icon = value; }
    }

    private int _iconDepart;
    public int icon_depart
    {
        get { return _iconDepart; }
        set { _iconDepart = value; }
    }



    /// <summary>
    /// Reads model_id, then the joint string, then part, icon and icon_depart as 32-bit ints.
    /// Because the string sits between ints, its length prefix decides where part begins, and each
    /// record is at least 17 bytes.
    /// </summary>
    public static AvatarTemplate Read(System.IO.BinaryReader reader)
    {
        return new AvatarTemplate()
        {
            model_id = reader.ReadInt32(),
            joint = reader.ReadString(),
            part = reader.ReadInt32(),
            icon = reader.ReadInt32(),
            icon_depart = reader.ReadInt32(),
        };
    }
}
