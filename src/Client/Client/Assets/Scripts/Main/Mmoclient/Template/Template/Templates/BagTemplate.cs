// Auto Generate C# File

public class BagTemplate
{
    private int _bagId;
    public int bag_id
    {
        get { return _bagId; }
        set { _bagId = value; }
    }

    private string _initCellInfo;
    public string init_cell_info
    {
        get { return _initCellInfo; }
        set { _initCellInfo = value; }
    }



    /// <summary>
    /// Reads a 4-byte bag_id followed by the length-prefixed init_cell_info string; the string is
    /// kept raw and not parsed here.
    /// </summary>
    public static BagTemplate Read(System.IO.BinaryReader reader)
    {
        return new BagTemplate()
        {
            bag_id = reader.ReadInt32(),
            init_cell_info = reader.ReadString(),
        };
    }
}
