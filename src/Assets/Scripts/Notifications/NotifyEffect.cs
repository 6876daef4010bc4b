/// <summary>
/// Names three notification effects: GO_IN, SCALE_UP and SIDE.
/// </summary>
public enum NotifyEffect {
	GO_IN,
	SCALE_UP,
	SIDE
}
