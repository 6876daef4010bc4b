/*
 * Holds one queued lane change: its direction, its target lane, and that lane's anchor x as the
 * destination.
 */
using UnityEngine;

public class HeroMove
{
    public int side; // 0 - LEFT, 1 - RIGHT
    public int laneNum;
    public float destX;
    public HeroMove(int _side, int _laneNum)
    {
        side = _side;
        laneNum = _laneNum;

        destX = GameParams.LANE_ANCHOR_POINTS[laneNum - 1];
    }
}
