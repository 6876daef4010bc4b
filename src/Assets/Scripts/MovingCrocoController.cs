/*
 * Crocodile obstacle that patrols sideways, blinks and bites the hero. OnSpawned resets its flags
 * and shows state 1, then SetDirection picks a patrol range from its position a moment later and
 * starts movement. With no attack under way, Update blinks the eyelids and moves between xLeft and
 * xRight, turning at each end. After Bite sets heroAttacked, Update shows state 2, then state 3,
 * hides the hero and stops updating.
 */
using UnityEngine;

public class MovingCrocoController : AbstractMovingController
{
    public int predatorType;

    private int state;

    private GameObject pivot;
    private GameObject waterCircles;
   
    private GameObject state01;
    private GameObject eyelids;
   
    private GameObject state02;

    private GameObject state03;

    private bool heroAttacked;

    private float eyelidDelta;
    private float eyeOpenedDelta;
    private float eyelidInterval;

    private bool doTurnToHero;

    private bool doBite;
    private float doBiteDelta;

    private bool doMove;
    private bool moveToLeft;
    private float xLeft;
    private float xRight;
    
    private bool doUpdate = true;

    private ObstacleColliderController colliderController;

    void Awake()
    {
        _poolName = SpawnParams.OBSTACLES_POOL_NAME;

        pivot = GameUtils.FindChild(gameObject, "pivot");
        waterCircles = GameUtils.FindChild(pivot, "water_circles");

        state01 = GameUtils.FindChild(gameObject, "state_01");
        eyelids = GameUtils.FindChild(state01, "eyelids");

        state02 = GameUtils.FindChild(gameObject, "state_02");

        state03 = GameUtils.FindChild(gameObject, "state_03");

        colliderController = GameUtils.FindChild(gameObject, "obstacle_collider").GetComponent<ObstacleColliderController>();
        colliderController.collisionWithHero = new ObstacleColliderController.CollisionWithHero(HeroCollided);
    }

    public void OnSpawned()
    {
        heroAttacked = false;

        eyelidDelta = 0f;
        eyeOpenedDelta = 0f;
        // Random delay of 0.5 to 1 seconds before the eyelids next show.
        eyelidInterval = Random.Range(0.5f, 1f);

        doUpdate = true;
    
        eyelids.renderer.enabled = false;

        doTurnToHero = false;
        doBite = false;
        doBiteDelta = 0f;
  
        doMove = false;
        moveToLeft = false;

        SetState(1);

        StartCoroutine(SetDirection());
    }

    /// <summary>
    /// The position is read 0.1 s after spawn, not at spawn time.
    /// </summary>
    private System.Collections.IEnumerator SetDirection()
    {
        yield return new WaitForSeconds(0.1f);

        // A croco in the right half patrols leftwards from where it stands, and one in the left
        // half patrols rightwards. For example, local x 200, _distanceInTiles 3 and TILE_W 40 give
        // a range of 80 to 200.
        if (transform.position.x > GScreen.width / 2f)
        {
            moveToLeft = true;

            xRight = transform.localPosition.x;
            xLeft = transform.localPosition.x - (_distanceInTiles * SegmentComposer.TILE_W);

            TurnLeft();
        }
        else
        {
            moveToLeft = false;

            xLeft = transform.localPosition.x;
            xRight = transform.localPosition.x + (_distanceInTiles * SegmentComposer.TILE_W);

            TurnRight();
        }

        doMove = true;
    }

    private void TurnLeft()
    {
        pivot.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        // The pivot's 180° turn about Y negates child z. So z -2 here and 2 in TurnRight put the
        // water circles at the same depth either way.
        waterCircles.transform.localPosition = new Vector3(waterCircles.transform.localPosition.x, waterCircles.transform.localPosition.y, -2f);
    }

    public void TurnRight()
    {
        pivot.transform.localEulerAngles = Vector3.zero;
        waterCircles.transform.localPosition = new Vector3(waterCircles.transform.localPosition.x, waterCircles.transform.localPosition.y, 2f);
    }

    public void OnDespawned()
    {
    }    

    public void SetState(int s)
    {
        state = s;

        // All three states are hidden first so only the requested one shows. Any value other than
        // 1, 2 or 3 leaves all hidden.
        state01.SetActive(false);
        state02.SetActive(false);
        state03.SetActive(false);
     

        if (state == 1)
        {
            state01.SetActive(true);
        }
        else if (state == 2)
        {
            state02.SetActive(true);
        }
        else if (state == 3)
        {
            state03.SetActive(true);
        }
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

        eyelidDelta += Time.deltaTime;

        if (!heroAttacked)
        {
  
            // eyeOpenedDelta grows only on frames that take this branch. After 0.2 s of such
            // frames the eyelids hide and eyelidDelta restarts. The interval is re-rolled on each
            // such frame.
            if (eyelidDelta > eyelidInterval)
            {
                eyelids.renderer.enabled = true;
                eyeOpenedDelta += Time.deltaTime;

                eyelidInterval = Random.Range(0.5f, 1f);

                if (eyeOpenedDelta > 0.2f)
                {     
                    eyeOpenedDelta = 0f;

                    eyelids.renderer.enabled = false;
                    eyelidDelta = 0f;
                }
            }

            if (doMove)
            {
                if (moveToLeft)
                {
                    // Speed is 50 units per second in world space, while the bounds are compared
                    // in local x.
                    transform.Translate(Vector3.left * Time.deltaTime * 50f, Space.World);

                    // xPosLoc was read before this frame's move, so the turn comes one frame after
                    // the bound is passed.
                    if (xPosLoc < xLeft)
                    {
                        moveToLeft = false;
                        TurnRight();
                    }
                }
                else
                {
                    transform.Translate(Vector3.right * Time.deltaTime * 50f, Space.World);

                    if (xPosLoc > xRight)
                    {
                        moveToLeft = true;
                        TurnLeft();
                    }
                }
            }
        }
        else
        {
            if (!doBite)
            {
                // doBite makes state 2 show only once per attack.
                doBite = true;
                SetState(2);
            }

            doBiteDelta += Time.deltaTime;
            if (doBiteDelta > 0.2f)
            {
                SetState(3);
                // From here Update returns at once until the next OnSpawned sets doUpdate again.
                doUpdate = false;

                GameController gc = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
                gc.HideHero();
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

    /// <summary>
    /// Contact through the collider does nothing. An attack begins only when Bite is called.
    /// </summary>
    public void HeroCollided()
    {
    }

    public void Bite()
    {
        // Faces the hero's x before attacking. When the x values are exactly equal, the current
        // facing is kept.
        if (transform.position.x > GameState.HERO_X_POS)
        {
            TurnLeft();
        }
        else if (transform.position.x < GameState.HERO_X_POS)
        {
            TurnRight();
        }

        heroAttacked = true;
    }
}
