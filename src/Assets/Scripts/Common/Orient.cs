/// <summary>
/// Screen orientations; PORTRAIT is the only one defined.
/// </summary>
public enum Orient {
	PORTRAIT
}
