/*
 * Pooled mystery box that ignores hero contact and instead opens on its own once it falls to
 * within 450 units above the hero's y position. Opening plays a particle effect, spawns a star
 * burst and one of five powerups chosen at random, hides the visual pivot and despawns half a
 * second later. Update stays idle until a coroutine enables it 0.1 seconds after each spawn;
 * despawn disables it again.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class MisteryBoxController : PoolableItemController {
	private GameObject myCollider;
	private CollectibleCollisionController collisionController;
	private GameObject pivot;
	/// <summary>
	/// Set when the box opens, so DiscoverMistery runs only once per spawn; OnSpawned clears it.
	/// </summary>
	private bool discoverMistery = false;
	/// <summary>
	/// Gate for Update: false until DoUpdateDelayed fires after spawn, and false again after
	/// despawn.
	/// </summary>
	private bool doUpdate = false;

	private ParticleSystem myPs;
	private float y;

	void Awake() {
		base.Awake();
		PoolName = SpawnParams.COLLECTIBLES_POOL_NAME;
		myCollider = GameUtils.FindChild(gameObject, "my_collider");
		collisionController = myCollider.GetComponent<CollectibleCollisionController>();
		collisionController.collisionWithHero = HeroCollided;
		pivot = GameUtils.FindChild(gameObject, "pivot");
		myPs = GameUtils.FindChild(gameObject, "my_ps").particleSystem;
		
	}

	public void OnSpawned() {
		discoverMistery = false;
		// Shows the box visual again, since the last opening hid it.
		pivot.SetActive(true);
		StartCoroutine(DoUpdateDelayed());
	}

	private IEnumerator DoUpdateDelayed() {
		yield return new WaitForSeconds(0.1f);
		doUpdate = true;
	}

	public void OnDespawned() {
		doUpdate = false;
		itemStatic = false;
	}

	/// <summary>
	/// Left empty, because the box opens by distance in Update rather than by touch.
	/// </summary>
	public void HeroCollided() {
	}

	private void DiscoverMistery() {
		myPs.Play();
		Vector3 starsPos = new Vector3(transform.position.x, transform.position.y, transform.position.z - 105f);
		spawnController.SpawnStarsBloom(starsPos);
		// With integer bounds Random.Range excludes the upper bound, so the values 0 to 4 pick the
		// five powerups with equal odds.
		int randPowerup = Random.Range(0, 5);
		if(randPowerup == 0) {
			// A static box spawns the powerup at its own world position. Otherwise the powerup is
			// spawned under the box's parent segment at local (0, 0, -1), so it moves with that
			// segment.
			if(itemStatic) {
				spawnController.SpawnPowerup("magnet", transform.position);
			} else {
				Transform powerup = spawnController.SpawnPowerupOnSegment("magnet", transform.parent);
				powerup.localPosition = new Vector3(0, 0, -1);
			}
		} else if(randPowerup == 1) {
			if(itemStatic) {
				spawnController.SpawnPowerup("armor", transform.position);
			} else {
				Transform powerup = spawnController.SpawnPowerupOnSegment("armor", transform.parent);
				powerup.localPosition = new Vector3(0, 0, -1);
			}
		} else if(randPowerup == 2) {
			if(itemStatic) {
				spawnController.SpawnPowerup("turn_faster", transform.position);
			} else {
				Transform powerup = spawnController.SpawnPowerupOnSegment("turn_faster", transform.parent);
				powerup.localPosition = new Vector3(0, 0, -1);
			}
		} else if(randPowerup == 3) {
			if(itemStatic) {
				spawnController.SpawnPowerup("turn_slower", transform.position);
			} else {
				Transform powerup = spawnController.SpawnPowerupOnSegment("turn_slower", transform.parent);
				powerup.localPosition = new Vector3(0, 0, -1);
			}
		} else if(randPowerup == 4) {
			if(itemStatic) {
				spawnController.SpawnPowerup("paper_doubler", transform.position);
			} else {
				Transform powerup = spawnController.SpawnPowerupOnSegment("paper_doubler", transform.parent);
				powerup.localPosition = new Vector3(0, 0, -1);
			}
		}
		// Hides the box visual at once; the item itself is despawned 0.5 seconds later.
		pivot.SetActive(false);
		StartCoroutine(DestroyItemDelayed(0.5f));
	}
	
	// Update is called once per frame
	void Update () {
		if(!doUpdate) {
			return;
		}
		y = transform.position.y;
		// Example: with HERO_Y_POS at 200, the box opens when its y drops to 650 or below.
		if(!discoverMistery && y <= GameState.HERO_Y_POS + 450) {
			discoverMistery = true;
			DiscoverMistery();
		}
		if(itemStatic) {
			base.Update();
		} else {
			checkInterval += Time.deltaTime;
			if(checkInterval > 0.3f) {
				checkInterval = 0;
				if(IsOutOfBottom()) {
					DestroyItem();
				}
			}
		}
	}
}
