/// <summary>
/// Describes one spawnable segment by id and SegmentType, with a derived RawType grouping it into
/// one of two families and four chase and boss placement flags that callers set through properties.
/// </summary>
public class SegmentSpawnDef
{
    /// <summary>
    /// The two values RawType takes, set once per instance in the constructor.
    /// </summary>
    public static int SEGMENT_7 = 0;
    public static int SEGMENT_9 = 1;

    private int _id;
    public int Id
    {
        get { return _id; }
        set { _id = value; }
    }
    private SegmentType _type;
    public SegmentType Type
    {
        get { return _type; }
        set { _type = value; }
    }
    private int _rawType;
    public int RawType
    {
        get { return _rawType; }
        set { _rawType = value; }
    }
    private bool _beforeChase;
    public bool BeforeChase
    {
        get { return _beforeChase; }
        set { _beforeChase = value; }
    }
    private bool _afterChase;
    public bool AfterChase
    {
        get { return _afterChase; }
        set { _afterChase = value; }
    }
    private bool _beforeBoss;
    public bool BeforeBoss
    {
        get { return _beforeBoss; }
        set { _beforeBoss = value; }
    }
    private bool _afterBoss;
    public bool AfterBoss
    {
        get { return _afterBoss; }
        set { _afterBoss = value; }
    }

    public SegmentSpawnDef(int id, SegmentType type)
    {
        _id = id;
        _type = type;
        // Glue types follow the family named first, so SEG_9_7_GLUE maps to SEGMENT_7 and
        // SEG_7_9_GLUE to SEGMENT_9. A type in neither list leaves _rawType at its default 0,
        // which matches SEGMENT_7's initial value.
        if (_type == SegmentType.SEG_7 || _type == SegmentType.SEG_7_START || _type == SegmentType.SEG_9_7_GLUE
            || _type == SegmentType.SEG_7_END)
        {
            _rawType = SEGMENT_7;
        }
        else if (_type == SegmentType.SEG_9 || _type == SegmentType.SEG_9_START || _type == SegmentType.SEG_7_9_GLUE
                 || _type == SegmentType.SEG_9_CHASE || _type == SegmentType.SEG_9_BOSS || _type == SegmentType.SEG_9_END)
        {
            _rawType = SEGMENT_9;
        }
    }
}
