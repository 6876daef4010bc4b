/*
 * Pooled steam pipe obstacle that is mirrored by the side of the screen it sits on. OnSpawned
 * starts SetAngle, which after 0.1 s turns the pivot and sets the depth of the pipe part and the
 * steam particles. Update checks every 0.3 s whether the obstacle has dropped below the screen.
 */
using UnityEngine;

public class SteamController : LightPoolableController
{
    private GameObject pivot;

    private GameObject ps;
    private GameObject pipePart;

    void Awake()
    {
        _poolName = SpawnParams.OBSTACLES_POOL_NAME;

        pivot = GameUtils.FindChild(gameObject, "pivot");
        ps = GameUtils.FindChild(pivot, "steam_ps");
        pipePart = GameUtils.FindChild(pivot, "pipe_part");
    }

    public void OnSpawned()
    {
        StartCoroutine(SetAngle());
    }

    private System.Collections.IEnumerator SetAngle()
    {
         yield return new WaitForSeconds(0.1f);
        
        // The 180° turn about Y negates child z. So z 3 and 2 here match -3 and -2 in the other
        // branch, and the pipe part and steam sit at the same depth in both facings.
        if (transform.position.x < GScreen.width / 2f)
        {
            TurnLeft();

            pipePart.transform.localPosition = new Vector3(pipePart.transform.localPosition.x, pipePart.transform.localPosition.y, 3f);
            ps.transform.localPosition = new Vector3(ps.transform.localPosition.x, ps.transform.localPosition.y, 2f);
        }
        else
        {
            TurnRight();

            pipePart.transform.localPosition = new Vector3(pipePart.transform.localPosition.x, pipePart.transform.localPosition.y, -3f);
            ps.transform.localPosition = new Vector3(ps.transform.localPosition.x, ps.transform.localPosition.y, -2f);
        }
    }

    public void OnDespawned()
    {
    }
    
    private void TurnLeft()
    {
        pivot.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
    }

    public void TurnRight()
    {
        pivot.transform.localEulerAngles = Vector3.zero;
    }
    
	// Update is called once per frame
	void Update () 
    {
        checkInterval += Time.deltaTime;

        // The bottom check runs only after more than 0.3 s has built up.
        if (checkInterval > 0.3f)
        {  
            checkInterval = 0f;
            
            if (IsOutOfBottom())
            {
                DestroyItem();
            }
        }
    }
}
