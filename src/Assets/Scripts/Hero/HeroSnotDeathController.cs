/*
 * Plays its child snot_ps particle system when Snot is called for the snot death.
 */
using UnityEngine;

public class HeroSnotDeathController : MonoBehaviour
{
    private ParticleSystem snotPs;

    void Awake()
    {
        snotPs = GameUtils.FindChild(gameObject, "snot_ps").particleSystem;
    }

    public void Snot()
    {
        snotPs.Play();
    }
}
