/*
 * Mine that patrols sideways over _distanceInTiles tiles and explodes when the hero touches it.
 * OnSpawned clears its flags and starts SetDirection, which after 0.1 s picks the patrol range
 * from the mine's side of the screen and enables movement. Update moves it at 50 units per second,
 * reverses at each bound and checks the bottom edge every 0.3 s. HeroCollided explodes it once and
 * stops its updates.
 */
using UnityEngine;

public class MovingMineController : AbstractMovingController
{
    private ObstacleColliderController colliderController;
    
    private GameController gameController;
    private SpawnController spawnController;
    
    private GameObject pivot;

    private bool moveToLeft;
    private float xLeft;
    private float xRight;
    private bool doMove;

    private bool exploaded;

    private bool doUpdate = true;

    void Awake()
    {
        _poolName = SpawnParams.OBSTACLES_POOL_NAME;

        gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
        spawnController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<SpawnController>();

        pivot = GameUtils.FindChild(gameObject, "pivot");
        colliderController = GameUtils.FindChild(gameObject, "obstacle_collider").GetComponent<ObstacleColliderController>();
        colliderController.collisionWithHero = new ObstacleColliderController.CollisionWithHero(HeroCollided);
    }

    public void OnSpawned()
    {
        exploaded = false;

        moveToLeft = false;
        doMove = false;
        
        doUpdate = true;

        StartCoroutine(SetDirection());
    }

    private System.Collections.IEnumerator SetDirection()
    {
        yield return new WaitForSeconds(0.1f);

        // The right half patrols leftwards and the left half rightwards. For example, local x 100,
        // _distanceInTiles 2 and TILE_W 40 give a range of 20 to 100.
        if (transform.position.x > GScreen.width / 2f)
        {
            moveToLeft = true;

            xRight = transform.localPosition.x;
            xLeft = transform.localPosition.x - (_distanceInTiles * SegmentComposer.TILE_W);

            // Here the zero rotation from TurnRight is used while heading left, and the 180° turn
            // from TurnLeft while heading right.
            TurnRight();
        }
        else
        {
            moveToLeft = false;

            xLeft = transform.localPosition.x;
            xRight = transform.localPosition.x + (_distanceInTiles * SegmentComposer.TILE_W);

            TurnLeft();
        }

        doMove = true;
    }

    private void TurnLeft()
    {
        pivot.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
    }

    public void TurnRight()
    {
        pivot.transform.localEulerAngles = Vector3.zero;
    }

    public void OnDespawned()
    {
    }    
   
	// Update is called once per frame
	void Update () 
    {
        if (!doUpdate)
        {
            return;
        }

        float yPos = transform.position.y;
        float xPos = transform.position.x;

        float yPosLoc = transform.localPosition.y;
        float xPosLoc = transform.localPosition.x;

        if (doMove)
        {
            if (moveToLeft)
            {
                transform.Translate(Vector3.left * Time.deltaTime * 50f, Space.World);

                // The check uses the local x read before this frame's move, so the reversal comes
                // one frame after the bound is passed.
                if (xPosLoc < xLeft)
                {
                    moveToLeft = false;
                    TurnLeft();
                }
            }
            else
            {
                transform.Translate(Vector3.right * Time.deltaTime * 50f, Space.World);

                if (xPosLoc > xRight)
                {
                    moveToLeft = true;
                    TurnRight();
                }
            }
        }

        checkInterval += Time.deltaTime;
        if (checkInterval > 0.3f)
        {  
            checkInterval = 0f;
            
            if (IsOutOfBottom())
            {
                DestroyItem();
            }
        }
    }

    private void Explode()
    {
        if (exploaded)
        {
            return;
        }
        
        exploaded = true;
        
        spawnController.SpawnObstacleExplosion(transform.position);
        gameController.ShakeSegments();
        
        spawnController.DespawnObstacle(transform);
    }
    
    public void HeroCollided()
    {
        // Explode repeats this check, so a second contact in the same spawn does nothing.
        if (exploaded)
        {
            return;
        }
        
        Explode();
        // Cleared after Explode, so this instance stops moving until OnSpawned sets doUpdate
        // again.
        doUpdate = false;
    }    
}
