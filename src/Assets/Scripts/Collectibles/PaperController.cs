/*
 * Pooled paper collectible. On hero contact it reports its position to the game controller, spawns
 * a star burst and despawns. Each frame it reads shared GameState flags. While the magnet is
 * active and the paper is between the hero's y and the screen top, it is pulled toward the hero's
 * x and falls faster. The doubler flag shows or hides a child overlay, which blinks in the last 2
 * seconds of the doubler time. Out-of-bottom checks run every 0.5 seconds.
 */
using UnityEngine;
using PathologicalGames;

public class PaperController : PoolableItemController {
	private GameObject myCollider;
	private CollectibleCollisionController collisionController;
	private GameObject pivot;
	private GameObject doubler;
	/// <summary>
	/// Latched once the paper enters the magnet area, and cleared only when the paper falls below
	/// the hero.
	/// </summary>
	private bool magnetEnabled = false;
	private bool doublerEnabled = false;
	/// <summary>
	/// True while the doubler overlay is in its end-of-timer blinking phase.
	/// </summary>
	private bool blinkDoublerEnabled = false;
	private float blinkDoublerTime = 0;

	private float yLocal;
	private float x;
	private float y;
	private float xDiff;
	// Use this for initialization
	void Awake() {
		base.Awake();
		PoolName = SpawnParams.COLLECTIBLES_POOL_NAME;
		myCollider = GameUtils.FindChild(gameObject, "my_collider");
		collisionController = myCollider.GetComponent<CollectibleCollisionController>();
		collisionController.collisionWithHero = HeroCollided;
		pivot = GameUtils.FindChild(gameObject, "pivot");
		doubler = GameUtils.FindChild(pivot, "doubler");
		doubler.SetActive(false);
	}

	public void OnSpawned() {
		magnetEnabled = false;
		doubler.renderer.enabled = true;
		doubler.SetActive(false);
		doublerEnabled = false;
		blinkDoublerEnabled = false;
		// With a permanent doubler the overlay shows from the moment of spawn.
		if(GameParams.DOUBLER_PERMANENT) {
			EnableDoubler();
			doublerEnabled = true;
		}
	}

	public void OnDespawned() {
		doubler.renderer.enabled = true;
		doubler.SetActive(false);
		magnetEnabled = false;
		doublerEnabled = false;
		blinkDoublerEnabled = false;
		itemStatic = false;
	}

	public void EnableDoubler() {
		doubler.SetActive(true);
	}

	public void DisableDoubler() {
		// Turns the renderer back on so that a blink which ended in its hidden phase does not
		// leave the overlay invisible the next time it is activated.
		doubler.renderer.enabled = true;
		doubler.SetActive(false);
		blinkDoublerEnabled = false;
	}

	public void HeroCollided() {
		gameController.PaperCollected(transform.position);
		Vector3 starsPos = new Vector3(transform.position.x, transform.position.y, transform.position.z - 105f);
		spawnController.SpawnStarsBloom(starsPos);
		DestroyItem();
	}
	
	// Update is called once per frame
	void Update () {
		y = transform.position.y;
		if(!magnetEnabled) {
			if(GameState.CURRENT_CAM_ZOOM == 1) {
				// At zoom 1 the pull area runs from the hero's y up to the screen height. At other
				// zooms it reaches a quarter screen higher, so a height of 800 gives 1000.
				magnetEnabled = GameState.MAGNET_ACTIVE && y < GScreen.height && y >= GameState.HERO_Y_POS;
			} else {
				magnetEnabled = GameState.MAGNET_ACTIVE && y < GScreen.height + GScreen.height/4 && y >= GameState.HERO_Y_POS;
			}
			
		}
		if(magnetEnabled && y < GameState.HERO_Y_POS) {
			magnetEnabled = false;
		}
		if(magnetEnabled) {
			x = transform.position.x;
			xDiff = x - GameState.HERO_X_POS;
			// The sideways step is proportional to the offset. At 100 units right of the hero and
			// 60 fps, it moves about 16.7 units left this frame, so about a sixth of the gap
			// closes each frame; a negative offset moves it right.
			transform.Translate(Vector3.left * Time.deltaTime * xDiff * 10, Space.World);
			// While pulled it falls at three times hero speed; a static paper that is not pulled
			// falls at hero speed.
			transform.Translate(Vector3.down * Time.deltaTime * GameState.HERO_SPEED_Y * 3, Space.Self);
		} else if(itemStatic) {
			transform.Translate(Vector3.down * Time.deltaTime * GameState.HERO_SPEED_Y, Space.Self);
		}

		if(!doublerEnabled && GameState.PAPER_DOUBLER_ACTIVE) {
			doublerEnabled = true;
			EnableDoubler();
		}

		if(doublerEnabled && !GameState.PAPER_DOUBLER_ACTIVE) {
			doublerEnabled = false;
			DisableDoubler();
		}

		// Blinking starts once 2 seconds or fewer of doubler time remain. The renderer then
		// toggles every 0.3 seconds while the child stays active.
		if(!blinkDoublerEnabled && doublerEnabled && GameState.PAPER_DOUBLER_ACTIVE && GameState.PAPER_DOUBLER_TIME <= 2) {
			blinkDoublerEnabled = true;
		}
		if(blinkDoublerEnabled && doublerEnabled && GameState.PAPER_DOUBLER_ACTIVE && GameState.PAPER_DOUBLER_TIME <= 2) {
			blinkDoublerTime += Time.deltaTime;
			if(blinkDoublerTime > 0.3f) {
				blinkDoublerTime = 0;
				doubler.renderer.enabled = !doubler.renderer.enabled;
			}
		}

		// Unlike the other pickups, this check runs whether or not the item is static.
		checkInterval += Time.deltaTime;
		if(checkInterval > 0.5f) {
			checkInterval = 0;
			if(IsOutOfBottom()) {
				DestroyItem();
			}
		}
	}
}
