/*
 * Pooled explosion effect played as a stepped animation. A bright flash shrinks, then blast
 * sprites and fire sprites grow and fade while a smoke particle system plays. OnSpawned hides all
 * parts, resets every flag, alpha and scale, and calls StartExplosion, which sets the start scales
 * and turns on the flash phase. Update advances the phases in fixed steps, each phase switching on
 * the next. One second after starting, it returns the object to its pool wherever the animation
 * is.
 */
using UnityEngine;

public class ExplosionController : LightPoolableController
{
    private GameObject expFlash;
    private GameObject expParts;
    private GameObject exp1;
    private tk2dSprite exp1Sprite;
    private GameObject exp2;
    private tk2dSprite exp2Sprite;
    private GameObject fireParts;
    private tk2dSprite[] fpSprites;
    private ParticleSystem smokePs;

    /// <summary>
    /// Minimum time between animation steps. At most one step runs per frame, so slow frames slow
    /// the animation.
    /// </summary>
    private float updateStep = 0.03f;
    
    private bool flashAnim;
    private bool expPartsAnim;
    private bool expPartsFadeAnim;
    private bool firePartsAnim;
    private bool firePartsFadeAnim;
    
    private float updateDelta;

    /// <summary>
    /// Alphas are kept on a 0 to 255 scale and divided by 255 when applied to sprite colors.
    /// </summary>
    private float expAlpha = 255f;
    private float fpAlpha = 255f;

    private bool psPlayed;

    private float lifeTime;

    private bool doUpdate;

    void Awake()
    {
        PoolName = SpawnParams.OBSTACLES_POOL_NAME;

        expFlash = GameUtils.FindChild(gameObject, "exp_flash");
        expParts = GameUtils.FindChild(gameObject, "exp_parts");
        exp1 = GameUtils.FindChild(expParts, "exp1");
        exp1Sprite = exp1.GetComponent<tk2dSprite>();
        exp2 = GameUtils.FindChild(expParts, "exp2");
        exp2Sprite = exp2.GetComponent<tk2dSprite>();

        fireParts = GameUtils.FindChild(gameObject, "fire_parts");
        fpSprites = fireParts.GetComponentsInChildren<tk2dSprite>();

        expFlash.SetActive(false);
        expParts.SetActive(false);
        fireParts.SetActive(false);

        smokePs = GameUtils.FindChild(gameObject, "smoke_ps").particleSystem;
    }

	// Use this for initialization
	void Start () 
	{
	
	}

    private System.Collections.IEnumerator StartDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);
        StartExplosion();
    }
	
    public void OnSpawned()
    {
        expFlash.SetActive(false);
        expParts.SetActive(false);
        fireParts.SetActive(false);

        flashAnim = false;
        expPartsAnim = false;
        expPartsFadeAnim = false;
        firePartsAnim = false;
        firePartsFadeAnim = false;

        updateDelta = 0f;
        psPlayed = false;
        expAlpha = 255f;
        fpAlpha = 255f;

        doUpdate = false;

        expFlash.transform.localScale = Vector3.one;

        expParts.transform.localScale = Vector3.one;
        exp1Sprite.color = Color.white;
        exp2Sprite.color = Color.white;

        fireParts.transform.localScale = Vector3.one;

        foreach (tk2dSprite sprite in fpSprites)
        {
            sprite.color = Color.white;
        }

        lifeTime = 0f;

        // Starts at once. The scales reset above are replaced by StartExplosion's starting values.
        StartExplosion();
    }

    public void OnDespawned()
    {
        // OnSpawned does not stop the smoke, so it is stopped here. The flash phase plays it again
        // on the next spawn.
        smokePs.Stop();
        doUpdate = false;
    }

    public void StartExplosion()
    {
        expFlash.transform.localScale = new Vector3(6f, 6f, 6f);
        expFlash.SetActive(true);
        
        expParts.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        expParts.SetActive(true);

        fireParts.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        fireParts.SetActive(true);

        flashAnim = true;

        doUpdate = true;
    }   

	// Update is called once per frame
	void Update () 
    {
        if (!doUpdate)
        {
            return;
        }

        updateDelta += Time.deltaTime;
        if (updateDelta > updateStep)
        {

            // Any time past the step is dropped rather than carried into the next step.
            updateDelta = 0f;

            if (flashAnim)
            {
                Vector3 expFlashScale = expFlash.transform.localScale;
                // The flash shrinks by 1.5 per step from 6: 4.5, 3, 1.5, then 0 on the fourth
                // step. That step starts the blast and fire phases and, being under 0.3, also
                // hides the flash.
                float newScaleExpFlash = expFlashScale.x - 1.5f;
                if (!expPartsAnim && newScaleExpFlash <= 1f)
                {
                    expPartsAnim = true;
                    firePartsAnim = true;

                    // psPlayed keeps the smoke from being restarted within one spawn.
                    if (!psPlayed)
                    {
                        psPlayed = true;
                        smokePs.Play();
                    }
                }

                if (newScaleExpFlash < 0.3)
                {
                    newScaleExpFlash = 0;
                    expFlash.SetActive(false);
                    flashAnim = false;
                }

                expFlash.transform.localScale = new Vector3(newScaleExpFlash, newScaleExpFlash, newScaleExpFlash);
            }

            if (expPartsAnim)
            {
                Vector3 expPartsScale = expParts.transform.localScale;
                // The blast grows from 0.3 by 0.2 per step and is capped at 4. Once it passes 1.5
                // its fade also starts.
                float newScaleExpParts = expPartsScale.x + 0.2f;
                if (newScaleExpParts > 4f)
                {
                    newScaleExpParts = 4f;
                    expPartsAnim = false;
                }
                expParts.transform.localScale = new Vector3(newScaleExpParts, newScaleExpParts, newScaleExpParts);

                if (!expPartsFadeAnim && newScaleExpParts > 1.5f)
                {
                    expPartsFadeAnim = true;
                }
            }

            if (expPartsFadeAnim)
            {
                // The fade takes three steps: 255, 155, 55, then below zero, clamped to 0, which
                // ends the fade.
                expAlpha = expAlpha - 100f;
                if (expAlpha < 0)
                {
                    expAlpha = 0f;
                    expPartsFadeAnim = false;
                }

                exp1Sprite.color = new Color(1f, 1f, 1f, expAlpha / 255f);
                exp2Sprite.color = new Color(1f, 1f, 1f, expAlpha / 255f);
            }

            if (firePartsAnim)
            {
                Vector3 fpScale = fireParts.transform.localScale;
                // Fire parts grow by 0.3 per step with no cap. Their fade starts once they pass
                // 2.5, around the eighth step (0.3 + 8 × 0.3 = 2.7).
                float newScaleFP = fpScale.x + 0.3f;

                fireParts.transform.localScale = new Vector3(newScaleFP, newScaleFP, newScaleFP);

                if (!firePartsFadeAnim && newScaleFP > 2.5f)
                {
                    firePartsFadeAnim = true;
                }
            }

            if (firePartsFadeAnim)
            {
                // The fire fade takes four steps: 185, 115, 45, then clamped to 0, which also
                // stops the fire growth.
                fpAlpha = fpAlpha - 70f;
                if (fpAlpha < 0f)
                {
                    fpAlpha = 0f;
                    firePartsFadeAnim = false;
                    firePartsAnim = false;
                }

                foreach (tk2dSprite sprite in fpSprites)
                {
                    sprite.color = new Color(1f, 1f, 1f, fpAlpha / 255f);
                }
            }
        }

        lifeTime += Time.deltaTime;
        // After one second the object goes back to the pool even if a phase is unfinished.
        // doUpdate is cleared first so no further frame runs.
        if (lifeTime > 1f)
        {
            doUpdate = false;
            lifeTime = 0f;
            DestroyItem();
        }
	}
}
