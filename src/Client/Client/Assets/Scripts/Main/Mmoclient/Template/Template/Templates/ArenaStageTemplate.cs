// Auto Generate C# File

public class ArenaStageTemplate
{
    private int _score;
    public int score
    {
        get { return _score; }
        set { _score = value; }
    }

    private int _stage;
    public int stage
    {
        get { return _stage; }
        set { _stage = value; }
    }

    private int _weigt;
    public int weigt
    {
        get { return _weigt; }
        set { _weigt = value; }
    }

    /// <summary>
    /// The snake_case property names are what Read assigns; the camelCase backing fields are never
    /// set directly.
    /// </summary>
    private int _matchScoreLimit;
    public int match_score_limit
    {
        get { return _matchScoreLimit; }
        set { _matchScoreLimit = value; }
    }

    private int _addBaseScore;
    public int add_base_score
    {
        get { return _addBaseScore; }
        set { _addBaseScore = value; }
    }

    private int _reduceBaseScore;
    public int reduce_base_score
    {
        get { return _reduceBaseScore; }
        set { _reduceBaseScore = value; }
    }

    private string _mapId;
    public string map_id
    {
        get { return _mapId; }
        set { _mapId = value; }
    }

    /// <summary>
    /// Reads one stage record in fixed order: six 32-bit ints (24 bytes), then the length-prefixed
    /// map_id string, so each record takes at least 25 bytes. Reordering either these reads or the
    /// writer shifts every later value.
    /// </summary>
    public static ArenaStageTemplate Read(System.IO.BinaryReader reader)
    {
        return new ArenaStageTemplate()
        {
            score = reader.ReadInt32(),
            stage = reader.ReadInt32(),
            weigt = reader.ReadInt32(),
            match_score_limit = reader.ReadInt32(),
            add_base_score = reader.ReadInt32(),
            reduce_base_score = reader.ReadInt32(),
            map_id = reader.ReadString(),
        };
    }
}
