// Auto Generate C# File

public class CameraTemplate
{
    private string _type;
    public string type
    {
        get { return _type; }
        set { _type = value; }
    }

    private int _distance;
    public int distance
    {
        get { return _distance; }
        set { _distance = value; }
    }

    private int _closest;
    public int closest
    {
        get { return _closest; }
        set { _closest = value; }
    }

    private int _farthest;
    public int farthest
    {
        get { return _farthest; }
        set { _farthest = value; }
    }

    /// <summary>
    /// Offsets, rotations and distances are held as ints exactly as read; this class applies no
    /// unit conversion.
    /// </summary>
    private int _offsetX;
    public int offsetX
    {
        get { return _offsetX; }
        set { _offsetX = value; }
    }

    private int _offsetY;
    public int offsetY
    {
        get { return _offsetY; }
        set { _offsetY = value; }
    }

    private int _offsetZ;
    public int offsetZ
    {
        get { return _offsetZ; }
        set { _offsetZ = value; }
    }

    private int _rotationX;
    public int rotationX
    {
        get { return _rotationX; }
        set { _rotationX = value; }
    }

    private int _rotationY;
    public int rotationY
    {
        get { return _rotationY; }
        set { _rotationY = value; }
    }

    /// <summary>
    /// Exposed as FOV while the field is _fov; Read assigns through this uppercase property.
    /// </summary>
    private int _fov;
    public int FOV
    {
        get { return _fov; }
        set { _fov = value; }
    }

    private int _sensitivity;
    public int sensitivity
    {
        get { return _sensitivity; }
        set { _sensitivity = value; }
    }

    /// <summary>
    /// map_limination is kept as the raw string from the stream; it is not split or parsed here.
    /// </summary>
    private string _mapLimination;
    public string map_limination
    {
        get { return _mapLimination; }
        set { _mapLimination = value; }
    }



    /// <summary>
    /// Reads the type string first, then ten 32-bit ints from distance through sensitivity (40
    /// bytes), then the map_limination string, so a record takes at least 42 bytes. Because the
    /// record starts with a variable-length string, the position of every int depends on that
    /// string's encoded length.
    /// </summary>
    public static CameraTemplate Read(System.IO.BinaryReader reader)
    {
        return new CameraTemplate()
        {
            type = reader.ReadString(),
            distance = reader.ReadInt32(),
            closest = reader.ReadInt32(),
            farthest = reader.ReadInt32(),
            offsetX = reader.ReadInt32(),
            offsetY = reader.ReadInt32(),
            offsetZ = reader.ReadInt32(),
            rotationX = reader.ReadInt32(),
            rotationY = reader.ReadInt32(),
            FOV = reader.ReadInt32(),
            sensitivity = reader.ReadInt32(),
            map_limination = reader.ReadString(),
        };
    }
}
