/*
 * Plays the hero's acid death effect. Acid resets scale and alpha, starts the acid particles and
 * enables two independent tweens, a grow and a fade, which Update advances in fixed steps. The
 * animation turns itself off once both tweens finish.
 */
using UnityEngine;

public class HeroAcidDeathController : MonoBehaviour {
    GameObject sprite;
    ParticleSystem acidPs;
    
    bool doAnimate = false;
    bool doScale = false, doAlpha = false;
    float updateDelta = 0;
    /// <summary>
    /// Alpha is kept on a 0 to 255 scale and divided by 255 only when the colour is applied.
    /// </summary>
    float currAlpha = 255;
    float scaleVal = 1;

    void Awake () {
        sprite = GameUtils.FindChild(gameObject, "img");
        acidPs = GameUtils.FindChild(gameObject, "acid_ps").particleSystem;
    }
    public void Acid(){
        sprite.transform.localScale = Vector3.one;
        updateDelta = 0;
        scaleVal = 1f;
        currAlpha = 255f;
        doScale = true;
        doAlpha = true;
        doAnimate = true;
        acidPs.Play();
    }
    void Update () {
        if (!doAnimate)
            return;

        updateDelta += Time.deltaTime;
        // Each step needs more than 0.03 s and at least one frame, and leftover time is dropped.
        // Scale rises by 0.01 per step from 1 to about 1.5, roughly 50 steps, and alpha falls by 5
        // per step from 255 to 0 in 51 steps.
        if (updateDelta > 0.03f) {
            updateDelta = 0;
            if (doScale){
                scaleVal += 0.01f;
                sprite.transform.localScale = new Vector3(scaleVal, scaleVal, 1);
                if (scaleVal >= 1.5f)
                    doScale = false;
            }
            if (doAlpha){
                currAlpha -= 5f;
                GameUtils.SetColorFromRoot(gameObject, new Color(122f/255f, 254f/255f, 170f/255f, currAlpha / 255f));
                if (currAlpha <= 0)
                    doAlpha = false;
            }
            if (!doAlpha && !doScale)
                doAnimate = false;
        }
    }

}
