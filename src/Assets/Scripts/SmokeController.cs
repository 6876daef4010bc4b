/*
 * Pooled smoke effect: the smoke_ps particle system plays on each spawn and stops on despawn.
 */
using UnityEngine;

public class SmokeController : MonoBehaviour 
{
    private ParticleSystem smokePs;

	void Awake()
	{
        smokePs = GameUtils.FindChild(gameObject, "smoke_ps").particleSystem;
	}
    
    public void OnSpawned()
    {
        StartSmoke();
    }

    public void OnDespawned()
    {
        smokePs.Stop();
    }

    public void StartSmoke()
    {
        smokePs.Play();
    }
}
