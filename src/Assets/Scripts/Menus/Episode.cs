/// <summary>
/// Names two episodes; declaration order gives them values 0 and 1.
/// </summary>
public enum Episode {
	EPISODE_1,
	EPISODE_2
}
