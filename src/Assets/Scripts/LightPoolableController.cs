/*
 * Minimal base for pooled obstacles. Subclasses set _poolName in Awake, DestroyItem returns the
 * object to that pool, and IsOutOfBottom tests whether it has dropped below the screen.
 */
using UnityEngine;
using PathologicalGames;

public class LightPoolableController : MonoBehaviour
{
    protected float checkInterval;

    protected string _poolName;

    public string PoolName
    {
        get
        {
            return _poolName;
        }
        
        set
        {
            _poolName = value;
        }
    }

	protected void DestroyItem()
	{
        PoolManager.Pools[_poolName].Despawn(gameObject.transform);
	}

    public bool IsOutOfBottom()
    {
        // Same limit as AbstractItemController: with GScreen.height 960 this is y below -32.
        return transform.position.y < -GScreen.height / 30f;
    }
}
