/*
 * Adds pooling to AbstractItemController. DestroyItem calls RemoveSpawnedItem on spawnController,
 * then returns the object to the pool named by _poolName, which subclasses set in Awake.
 * DestroyItemDelayed does the same after a delay given in seconds.
 */
using UnityEngine;
using PathologicalGames;

public class PoolableItemController : AbstractItemController 
{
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

	public override void DestroyItem()
	{
        // Called while the object is still active, before the pool despawns it.
        spawnController.RemoveSpawnedItem(gameObject);
        PoolManager.Pools[_poolName].Despawn(gameObject.transform);
	}

    protected System.Collections.IEnumerator DestroyItemDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);
        DestroyItem();
    }
}
