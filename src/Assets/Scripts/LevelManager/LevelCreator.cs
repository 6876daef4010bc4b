/*
 * Builds Level objects from hard-coded step sequences. CreateLevel reads
 * GameState.CURRENT_LEVEL_NUM and dispatches to the builder with the same number, each of which
 * creates an empty Level and appends steps through its Segments7, Segments9, SegmentsChase and
 * SegmentsBoss helpers in play order. Counts are passed through to the steps unchanged.
 */
using UnityEngine;

public class LevelCreator: MonoBehaviour
{
	// builder
	public static Level CreateLevel()
	{
		// Numbers 1 to 30 each map to the builder of the same number; any other value, including
		// 0, reaches the final else and yields null, so callers have to handle a missing level.
		if (GameState.CURRENT_LEVEL_NUM == 1) {
			return Level01 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 2) {
			return Level02 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 3) {
			return Level03 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 4) {
			return Level04 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 5) {
			return Level05 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 6) {
			return Level06 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 7) {
			return Level07 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 8) {
			return Level08 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 9) {
			return Level09 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 10) {
			return Level10 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 11) {
			return Level11 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 12) {
			return Level12 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 13) {
			return Level13 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 14) {
			return Level14 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 15) {
			return Level15 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 16) {
			return Level16 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 17) {
			return Level17 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 18) {
			return Level18 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 19) {
			return Level19 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 20) {
			return Level20 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 21) {
			return Level21 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 22) {
			return Level22 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 23) {
			return Level23 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 24) {
			return Level24 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 25) {
			return Level25 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 26) {
			return Level26 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 27) {
			return Level27 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 28) {
			return Level28 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 29) {
			return Level29 ();
		}
		else if (GameState.CURRENT_LEVEL_NUM == 30) {
			return Level30 ();
		}
		else {
			return null;
		}
	}

	// BUILDERS

	public static Level LevelTest()
	{
		// A boss step of 10 between two single SEG_7 steps; CreateLevel never dispatches here, so
		// it is only reached by calling LevelTest directly.
		Level newLevel = new Level ();

		newLevel.Segments7(1);
		newLevel.SegmentsBoss(10);
		newLevel.Segments7(1);

		return newLevel;
	}

	public static Level Level01()
	{
		// The smallest level: one SEG_7 step with a count of 1.
		Level newLevel = new Level ();

		newLevel.Segments7(1);
		
		return newLevel;		
	}

	public static Level Level02()
	{
		Level newLevel = new Level ();
		
		newLevel.Segments7(5);

		return newLevel;		
	}

	public static Level Level03()
	{
		Level newLevel = new Level ();
		
		// First level to add a SEG_9 step, placed after the SEG_7 step.
		newLevel.Segments7(6);
		newLevel.Segments9(5);

		return newLevel;		
	}

	public static Level Level04()
	{
		// First chase step, wrapped by two equal SEG_7 steps of 5.
		Level newLevel = new Level ();

		newLevel.Segments7(5);
		newLevel.SegmentsChase(7);
		newLevel.Segments7(5);

		return newLevel;		
	}

	public static Level Level05()
	{
		// First boss step; a single SEG_7 of 1 leads into it and a SEG_9 of 2 follows.
		Level newLevel = new Level ();
		
		newLevel.Segments7(1);
		newLevel.SegmentsBoss(12);
		newLevel.Segments9(2);

		return newLevel;		
	}

	public static Level Level06()
	{
		Level newLevel = new Level ();
		
		newLevel.Segments7(7); // 7
		newLevel.Segments9(3);
		newLevel.Segments7(5);
		newLevel.SegmentsBoss(10);

		return newLevel;		
	}

	public static Level Level07() {
		Level newLevel = new Level ();
		
		newLevel.Segments7(7); // 7
		newLevel.Segments9(5);
		newLevel.SegmentsChase(7);
		newLevel.Segments7(2);

		return newLevel;		
	}

	public static Level Level08()
	{
		Level newLevel = new Level ();
		
		newLevel.Segments7(5); // 5
		newLevel.Segments9(4); 
		newLevel.Segments7(5); // 5
		newLevel.SegmentsBoss(11);
		newLevel.Segments7(4);

		return newLevel;		
	}

	public static Level Level09() {
		Level newLevel = new Level ();
		
		newLevel.Segments7(9); // 9
		newLevel.Segments9(3);
		newLevel.SegmentsBoss(10);
		newLevel.Segments9(2);
		
		return newLevel;
	}

	public static Level Level10()
	{
		Level newLevel = new Level ();
		
		newLevel.Segments7(6); // 6
		newLevel.Segments9(3);
		newLevel.Segments7(5); // 5
		newLevel.Segments9(3);
		newLevel.Segments7(3);

		return newLevel;		
	}

	public static Level Level11()
	{
		// All four step types in five steps, with the boss second, right after a short SEG_7 of 2.
		Level newLevel = new Level ();
		
		newLevel.Segments7(2); // 2
		newLevel.SegmentsBoss(10);
		newLevel.Segments9(4);
		newLevel.SegmentsChase(6);
		newLevel.Segments7(4);

		return newLevel;		
	}

	public static Level Level12()
	{
		Level newLevel = new Level ();
		
		// Chase and boss steps come back to back, each with a count of 10.
		newLevel.Segments7(5); // 5
		newLevel.SegmentsChase(10); 
		newLevel.SegmentsBoss(10);
		newLevel.Segments9(4);
		newLevel.Segments7(4);

		return newLevel;		
	}

	public static Level Level13() {
		Level newLevel = new Level ();
		
		// Two steps only, SEG_7 then SEG_9, each of 10, for a total count of 20.
		newLevel.Segments7(10); // 10
		newLevel.Segments9(10);

		return newLevel;		
	}

	public static Level Level14() {
		Level newLevel = new Level ();
		
		newLevel.Segments7(7); // 7
		newLevel.Segments9(5);
		newLevel.Segments7(5); // 5
		newLevel.Segments9(7);
		newLevel.SegmentsChase(10);

		return newLevel;		
	}

	public static Level Level15() {
		Level newLevel = new Level ();

		// Opens like Level05 with a single SEG_7 of 1, but the boss step has 30 and nothing
		// follows it.
		newLevel.Segments7(1);
		newLevel.SegmentsBoss(30);

		return newLevel;		
	}

	public static Level Level16() {
		Level newLevel = new Level ();
		
		newLevel.Segments7(8); // 8
		newLevel.Segments9(8);
		newLevel.Segments7(8); // 8

		return newLevel;		
	}

	public static Level Level17() {
		Level newLevel = new Level ();
		
		newLevel.Segments7(8); // 8
		newLevel.Segments9(6);
		newLevel.Segments7(5); // 5
		newLevel.Segments9(7);
		newLevel.SegmentsChase(10);

		return newLevel;		
	}

	public static Level Level18()
	{
		Level newLevel = new Level ();
		
		newLevel.Segments7(7); // 7
		newLevel.Segments9(4); 
		newLevel.Segments7(5); // 5
		newLevel.Segments9(4);
		newLevel.Segments7(3);

		return newLevel;		
	}

	public static Level Level19() {
		Level newLevel = new Level ();
		
		newLevel.Segments7(9); // 9
		newLevel.Segments9(5);
		newLevel.Segments7(9); // 9
		newLevel.Segments9(8);

		return newLevel;		
	}

	public static Level Level20() {
		// Counts sum to 38 (8 + 10 + 5 + 10 + 5), using all four types with the chase step ahead
		// of the boss step.
		Level newLevel = new Level ();
		
		newLevel.Segments7(8); // 8
		newLevel.SegmentsChase(10);
		newLevel.Segments9(5);
		newLevel.SegmentsBoss(10);
		newLevel.Segments7(5);

		return newLevel;
	}

	public static Level Level21() {
		Level newLevel = new Level ();
		
		newLevel.Segments7(10); // 10
		newLevel.Segments9(8);
		newLevel.Segments7(5); // 5
		newLevel.Segments9(10);

		return newLevel;		
	}

	public static Level Level22() {
		Level newLevel = new Level ();
		
		newLevel.Segments7(9); // 9
		newLevel.Segments9(6);
		newLevel.SegmentsChase(7);
		newLevel.Segments7(10); // 10
		newLevel.Segments9(5);

		return newLevel;		
	}

	public static Level Level23() {
		Level newLevel = new Level ();
		
		newLevel.Segments7(8); // 8
		newLevel.Segments9(5);
		newLevel.Segments7(6); // 6
		newLevel.Segments9(8);
		// Ends on a boss step of 15 after four alternating SEG_7 and SEG_9 steps.
		newLevel.SegmentsBoss(15);

		return newLevel;		
	}

	public static Level Level24() {
		Level newLevel = new Level ();
		
		newLevel.Segments7(7); // 7
		newLevel.Segments9(4); 
		newLevel.Segments7(5); // 5
		newLevel.Segments9(4);
		newLevel.Segments7(8); // 8

		return newLevel;		
	}

	public static Level Level25() {
		Level newLevel = new Level ();
		
		newLevel.Segments7(5); // 5
		newLevel.Segments9(10);
		newLevel.SegmentsChase(7);
		newLevel.Segments7(10); // 10
		newLevel.Segments9(8);

		return newLevel;		
	}

	public static Level Level26() {
		Level newLevel = new Level ();
		
		// Opens with a SEG_7 count of 15, the largest SEG_7 count of any builder.
		newLevel.Segments7(15); // 15
		newLevel.Segments9(7);
		newLevel.Segments7(5); // 5

		return newLevel;		
	}

	public static Level Level27() {
		Level newLevel = new Level ();
		
		newLevel.Segments7(2); // 2
		newLevel.Segments9(5);
		newLevel.Segments7(8); // 8
		newLevel.Segments9(10);
		newLevel.Segments7(10); // 10

		return newLevel;		
	}

	public static Level Level28() {
		Level newLevel = new Level ();
		
		newLevel.Segments7(2); // 2
		newLevel.Segments9(9);
		newLevel.Segments7(8); // 8
		newLevel.SegmentsChase(8);
		newLevel.Segments9(5);
		// Two separate SEG_9 steps of 5 rather than one of 10: each call appends its own node, so
		// Steps holds six entries here.
		newLevel.Segments9(5);

		return newLevel;		
	}

	public static Level Level29() {
		Level newLevel = new Level ();
		
		// Five steps with counts 12, 7, 7, 10 and 4, summing to 40.
		newLevel.Segments7(12); // 12
		newLevel.Segments9(7);
		newLevel.Segments7(7); // 7
		newLevel.Segments9(10);
		newLevel.Segments7(4); // 4

		return newLevel;		
	}

	public static Level Level30() {
		// Final level: a SEG_7 of 5 and a chase step of 10 lead into the largest boss count, 35.
		Level newLevel = new Level ();
		
		newLevel.Segments7(5);
		newLevel.SegmentsChase(10);
		newLevel.SegmentsBoss(35);

		return newLevel;		
	}
}
