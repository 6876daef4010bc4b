/// <summary>
/// A plain pair of SegmentType and count; the four static factories each fix the type to SEG_7,
/// SEG_9, SEG_9_CHASE or SEG_9_BOSS and copy num without any range check, and both properties stay
/// settable afterwards.
/// </summary>
public class LevelStep {

	private SegmentType _type;
	private int _num;

	public LevelStep () {}

	public SegmentType Type {
		get {
			return _type;
		}
		set {
			_type = value;
		}
	}

	public int Num {
		get {
			return _num;
		}
		set {
			_num = value;
		}
	}

	public static LevelStep Segments7(int num)
	{
		return new LevelStep {
			Type = SegmentType.SEG_7,
			Num = num
		};
	}

	public static LevelStep Segments9(int num)
	{
		return new LevelStep {
			Type = SegmentType.SEG_9,
			Num = num
		};
	}

	public static LevelStep SegmentsChase(int num)
	{
		return new LevelStep {
			Type = SegmentType.SEG_9_CHASE,
			Num = num
		};
	}

	public static LevelStep SegmentsBoss(int num)
	{
		return new LevelStep {
			Type = SegmentType.SEG_9_BOSS,
			Num = num
		};
	}
}
