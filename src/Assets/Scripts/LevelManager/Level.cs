/*
 * Holds an ordered linked list of LevelStep entries; each Segments helper appends one step of its
 * type and count at the end, so the order of calls sets the order of Steps.
 */
using System.Collections.Generic;

public class Level
{
	private LinkedList<LevelStep> _steps;

	public Level()
	{
		_steps = new LinkedList<LevelStep>();
	}

	public LinkedList<LevelStep> Steps {
		get {
			return _steps;
		}
		set {
			_steps = value;
		}
	}	

	public void Segments7(int num)
	{
		_steps.AddLast(LevelStep.Segments7(num));
	}

	public void Segments9(int num)
	{
		_steps.AddLast(LevelStep.Segments9(num));
	}

	public void SegmentsChase(int num)
	{
		_steps.AddLast(LevelStep.SegmentsChase(num));
	}

	public void SegmentsBoss(int num)
	{
		_steps.AddLast(LevelStep.SegmentsBoss(num));
	}
}
