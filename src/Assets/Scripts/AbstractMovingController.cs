/*
 * Pooled base class holding a settable distance in tiles, defaulting to three.
 */
using UnityEngine;

public class AbstractMovingController : LightPoolableController {

	protected int _distanceInTiles = 3;
	public int DistanceInTiles{
		get { return _distanceInTiles; }
		set { _distanceInTiles = value; }
	}

}
