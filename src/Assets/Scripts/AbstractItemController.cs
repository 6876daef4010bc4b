/*
 * Base for items that scroll down at the hero's vertical speed and remove themselves once below
 * the screen. Awake finds the shared game controller object and caches its SpawnController and
 * GameController for subclasses. Update moves the item and, about every half second, checks the
 * bottom edge and calls the subclass's DestroyItem. Only items with itemStatic set take part.
 */
using UnityEngine;

public abstract class AbstractItemController : MonoBehaviour
{
    public static float CHECK_INTERVAL_MAX = 0.5f;
    
    protected float checkInterval;

    protected SpawnController spawnController;
    protected GameController gameController;

    protected Transform cameraTransform;

    protected bool itemStatic;
    public bool ItemStatic
    {
        get
        {
            return itemStatic;
        }

        set
        {
            itemStatic = value;
        }
    }

    public void Awake()
    {
        GameObject go = GameObject.Find(GameParams.GAME_CONTROLLER_NAME);
        spawnController = go.GetComponent<SpawnController>();
        gameController = go.GetComponent<GameController>();
    }

    public bool IsOutOfBottom()
    {
        // For example, with GScreen.height 960 the item counts as gone once its y drops below -32.
        return transform.position.y < -GScreen.height / 30f;
    }

    public bool IsOutOfTop()
    {
        // For example, with GScreen.height 960 the limit is 960 + 48 = 1008.
        return transform.position.y > GScreen.height + GScreen.height / 20f;
    }

    public void Update()
    {
        // When itemStatic is false the item neither moves nor is checked against the bottom edge.
        if (!itemStatic)
        {
            return;
        }

        // Speed is GameState.HERO_SPEED_Y units per second in world space.
        transform.Translate(Vector3.down * Time.deltaTime * GameState.HERO_SPEED_Y, Space.World);
        
        checkInterval += Time.deltaTime;
        // The bottom check runs only after more than 0.5 s has built up, not every frame.
        if (checkInterval > CHECK_INTERVAL_MAX)
        {
            checkInterval = 0f;
            
            if (IsOutOfBottom())
            {
                DestroyItem();
            }
        }
    }

    public abstract void DestroyItem();
}
