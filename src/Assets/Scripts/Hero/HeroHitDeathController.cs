/*
 * Plays the hit death: Hit swaps the normal image for a skeleton sprite, and Update flashes the
 * skeleton white and black on 0.05 s ticks. Once more than 0.25 s has passed, it brings the image
 * back, stops, and fires the collision particles.
 */
using UnityEngine;

public class HeroHitDeathController : MonoBehaviour
{
    private GameObject img1;
    private GameObject img2;

    private tk2dSprite sprite2;

    private bool doBlink;
    private float blinkTime;

    private bool blinkVal = true;

    private ParticleSystem collPs;

    private bool animate;
    private bool top;
    private float updateDelta;

    void Awake()
    {
        img1 = GameUtils.FindChild(gameObject, "img");
        img2 = GameUtils.FindChild(gameObject, "skeleton");
        sprite2 = img2.GetComponent<tk2dSprite>();
        collPs = GameUtils.FindChild(gameObject, "coll_ps").particleSystem;
    }

    public void Hit(bool _top)
    {
        img1.SetActive(false);
        img2.SetActive(true);

        doBlink = true;
        blinkTime = 0;

        blinkVal = true;

        top = _top;

        updateDelta = 0;
        animate = true;
    }

    void Update()
    {
        if (!animate)
            return;

        updateDelta += Time.deltaTime;
        blinkTime += Time.deltaTime;

        // Both timers grow every frame but are checked only on a tick, so the effect ends on the
        // first tick after 0.25 s.
        if (updateDelta > 0.05f)
        {
            updateDelta = 0;

            if (doBlink)
            {
                sprite2.color = blinkVal ? Color.white : Color.black;
                blinkVal = !blinkVal;
            }

            if (doBlink && blinkTime > 0.25f)
            {
                img1.SetActive(true);
                img2.SetActive(false);

                animate = false;

                collPs.Play();
            }
        }
    }
}
