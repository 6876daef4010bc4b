/*
 * Drives the player character on a multi-lane track: the turn handlers push lane changes into a
 * queue, Update slides the hero toward each queued lane's anchor x one at a time, and LateUpdate
 * pins any overshoot. Update also times the short turn emotion, eases the shared vertical speed in
 * GameState up or down for the chase and boss phases, blinks the magnet, armor and
 * revive-immortality visuals, and flies the hero upward once the level is won. The power-up
 * methods swap child objects between the normal and armored looks. The Collision methods check
 * immortality, armor and hero state to decide whether a hit only shakes the scene or sets
 * HERO_DESTROYED, hides the hero, plays a death effect and calls GameOver. Most state is shared
 * through static GameState fields, and Update writes the hero's world position back there at the
 * end of every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class HeroController : MonoBehaviour
{
    /// <summary>
    /// Pending lane changes in tap order; Update only works on the first node and removes it once
    /// the hero reaches its destX, so rapid taps play out one lane at a time.
    /// </summary>
    private LinkedList<HeroMove> moves;
    /// <summary>
    /// The move being animated, or null between moves; LateUpdate also reads it to clamp overshoot.
    /// </summary>
    private HeroMove currentMove;
    private int currentSide;
    /// <summary>
    /// Sideways speed in local units per second, starting from GameState.HERO_SPEED_X, scaled by
    /// the turn power-ups and set to zero on death.
    /// </summary>
    private float _speedX;

    private GameObject idle;
    private GameObject[] emotions;
    private GameObject idleArmor;
    private GameObject[] emotionsArmor;

    private GameController gameController;
    private SpawnController spawnController;

    private GameObject pooAnim;
    private GameObject mirror;
    private GameObject armorPooAnim;
    private GameObject emos;
    private GameObject armorEmos;
    private GameObject magnetHand;
    private GameObject armorMagnetHole;
    private ParticleSystem powerupPs;
    private GameObject turnFaster;
    private GameObject turnSlower;
    private GameObject normal;
    private ParticleSystem deathPs;
    private GameObject deathCollision;
    private HeroHitDeathController heroHitController;
    private GameObject deathBossSnot;
    private HeroSnotDeathController heroSnotController;
    private GameObject deathAcid;
    private HeroAcidDeathController heroAcidController;
    private GameObject deathSteam;
    private HeroSteamDeathController heroSteamController;

    private float winningSpeed;

    /// <summary>
    /// Set by a turn and cleared only by TouchEnded, so one touch gives one lane change however
    /// long it lasts.
    /// </summary>
    private bool touchDown;
    /// <summary>
    /// True while a random turn face is on; emotionShowDelta counts up to 0.3 s before ResetEmos
    /// brings the idle face back.
    /// </summary>
    private bool emotionShowing;
    private float emotionShowDelta;
    /// <summary>
    /// The face object now visible, normal or armored; the immortality blink and
    /// DisableReviveImmortal toggle its renderer.
    /// </summary>
    private GameObject currentEmo;

    /// <summary>
    /// Raised when a power-up is about to end; the matching delta times the 0.2 s renderer toggles.
    /// </summary>
    private bool blinkMagnet;
    private float blinkMagnetDelta;

    private bool blinkArmor;
    private float blinkArmorDelta;

    /// <summary>
    /// Position read at the start of Update, before this frame's movement.
    /// </summary>
    private float xLocal, yLocal, zLocal;

    /// <summary>
    /// Current visibility in the immortality blink; it starts true so the first toggle hides the
    /// hero.
    /// </summary>
    private bool blinkReviveImmortal = true;
    private float blinkReviveImmortalDelta;

    public float pulseScale = 1.1f;
    public float pulseLoopTime = 0.3f;

    /// <summary>
    /// Position read in LateUpdate, after Update's Translate has run.
    /// </summary>
    private float xLocal2, yLocal2, zLocal2;

    /// <summary>
    /// Targets for the vertical speed easing; minToSpeed is the speed saved when the last speed-up
    /// began.
    /// </summary>
    private float maxToSpeed, minToSpeed;
    /// <summary>
    /// Each flag keeps its easing running in Update until the speed is within 5 of the target.
    /// </summary>
    private bool speedUpOnChase;
    private bool slowDownOnChase;
    private bool speedUpOnBoss;
    private bool slowDownOnBoss;

    void Awake()
    {
        // Each child is looked up once by a fixed name and cached, so the prefab's children must
        // keep these names.
        moves = new LinkedList<HeroMove>();
        gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
        spawnController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<SpawnController>();

        normal = GameUtils.FindChild(gameObject, "normal");

        emos = GameUtils.FindChild(gameObject, "emos");
        armorEmos = GameUtils.FindChild(gameObject, "armor_emos");
        
        idle = GameUtils.FindChild(emos, "emo_idle");
        // Seven faces named emo_01 to emo_07, while armor has a single face, armor_emo_01; the
        // array sizes must match the prefab.
        emotions = new GameObject[7];
        for (int i = 0; i < emotions.Length; i++)
            emotions[i] = GameUtils.FindChild(emos, "emo_0" + (i + 1));

        idleArmor = GameUtils.FindChild(armorEmos, "armor_emo_idle");
        emotionsArmor = new GameObject[1];
        for (int i = 0; i < emotionsArmor.Length; i++)
            emotionsArmor[i] = GameUtils.FindChild(armorEmos, "armor_emo_0" + (i + 1));

        // The armored look, magnet visuals, turn markers and death effects start hidden and are
        // switched on by the power-up and collision methods.
        armorEmos.SetActive(false);

        pooAnim = GameUtils.FindChild(gameObject, "poo_anim");
        mirror = GameUtils.FindChild(gameObject, "mirror");

        armorPooAnim = GameUtils.FindChild(gameObject, "armor_poo_anim");
        armorPooAnim.SetActive(false);

        magnetHand = GameUtils.FindChild(gameObject, "poo_magnet_hand");
        magnetHand.SetActive(false);
        
        armorMagnetHole = GameUtils.FindChild(gameObject, "poo_magnet_hole");
        armorMagnetHole.SetActive(false);

        powerupPs = GameUtils.FindChild(gameObject, "powerup_ps").particleSystem;

        turnFaster = GameUtils.FindChild(gameObject, "turn_faster");
        turnSlower = GameUtils.FindChild(gameObject, "turn_slower");
        turnFaster.SetActive(false);
        turnSlower.SetActive(false);

        deathCollision = GameUtils.FindChild(gameObject, "death_collision");
        // Each death controller is cached before its object is hidden; ShowDeath later activates
        // the object and calls the controller.
        heroHitController = deathCollision.GetComponent<HeroHitDeathController>();
        deathCollision.SetActive(false);

        deathBossSnot = GameUtils.FindChild(gameObject, "death_boss_snot");
        heroSnotController = deathBossSnot.GetComponent<HeroSnotDeathController>();
        deathBossSnot.SetActive(false);

        deathAcid = GameUtils.FindChild(gameObject, "death_acid");
        heroAcidController = deathAcid.GetComponent<HeroAcidDeathController>();
        deathAcid.SetActive(false);

        deathSteam = GameUtils.FindChild(gameObject, "death_steam");
        heroSteamController = deathSteam.GetComponent<HeroSteamDeathController>();
        deathSteam.SetActive(false);

        deathPs = GameUtils.FindChild(gameObject, "death_ps").particleSystem;
    }

    void Start()
    {
        // Speed, moves and faces are reset before the state becomes playing, because Update only
        // moves the hero in HERO_PLAYING.
        SetParams();
        GameState.SetHeroState(HeroState.HERO_PLAYING);

        StartCoroutine(StartPulse());

        // A boss level starts the boss speed-up at once, which also lowers the hero toward y -500.
        if (GameState.MODE_BOSS)
            SpeedUpOnBoss();
    }

    /// <summary>
    /// Resets per-run values. Clearing moves and currentMove drops any half-finished lane change,
    /// while GameState.HERO_LANE_POS is left as it is.
    /// </summary>
    public void SetParams()
    {
        winningSpeed = 0;

        GameState.HERO_SPEED_Y = GameState.STARTING_HERO_SPEED_Y;
        _speedX = GameState.HERO_SPEED_X;

        moves.Clear();
        currentMove = null;

        ResetEmos();

        emotionShowing = false;
        emotionShowDelta = 0;

        // Restarting the blink at visible makes the first immortality toggle a hide.
        blinkReviveImmortal = true;
        blinkReviveImmortalDelta = 0;
    }
    
    /// <summary>
    /// Loops the normal body's local scale from its current value to pulseScale and back
    /// (pingPong), each leg taking pulseLoopTime seconds and ignoring time scale. The tween is
    /// named hero_pulse so that StopPulse can find it by name.
    /// </summary>
    public void Pulse()
    {
        iTween.ScaleTo(normal, iTween.Hash("name", "hero_pulse", "x", pulseScale, "y", pulseScale, "z", pulseScale,
            "time", pulseLoopTime, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype",
            iTween.EaseType.easeInQuad, "ignoretimescale", true, "space", Space.Self));
    }

    /// <summary>
    /// Coroutine started from Start: waits half a second, then starts the pulse loop.
    /// </summary>
    public IEnumerator StartPulse()
    {
        yield return new WaitForSeconds(0.5f);

        Pulse();
    }

    public void StopPulse()
    {
        // Stopping the tween leaves the scale wherever it was in the loop, so the next line sets
        // it back to 1.
        iTween.StopByName(normal, "hero_pulse");

        normal.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Shows the idle face of the set that matches GameState.ARMOR_ACTIVE, hides that set's
    /// emotions and records the idle object as currentEmo. The other set is left alone; EnableArmor
    /// and DisableArmor swap the parent objects.
    /// </summary>
    public void ResetEmos()
    {
        if (GameState.ARMOR_ACTIVE)
        {
            idleArmor.SetActive(true);
            foreach (GameObject g in emotionsArmor)
                g.SetActive(false);
            currentEmo = idleArmor;
        }
        else
        {
            idle.SetActive(true);
            foreach (GameObject g in emotions)
                g.SetActive(false);
            currentEmo = idle;
        }
    }

    /// <summary>
    /// Teleports the hero to a lane clamped to 1..TRACK_LANE_NUM, so lane 0 becomes lane 1. Lanes
    /// are 1-based, so lane n uses LANE_ANCHOR_POINTS[n - 1]. The move queue and
    /// GameState.HERO_LANE_POS are not touched.
    /// </summary>
    public void SetHeroOnLane(int laneNumber)
    {
        if (laneNumber < 1)
            laneNumber = 1;
        if (laneNumber > GameParams.TRACK_LANE_NUM)
            laneNumber = GameParams.TRACK_LANE_NUM;

        float xLoc = GameParams.LANE_ANCHOR_POINTS[laneNumber - 1];
        // -200 is the same resting height the chase and boss slow-downs return the hero to.
        float yLoc = -200;
        float zLoc = SpawnParams.Z_ACTION;

        Vector3 move = new Vector3(xLoc, yLoc, zLoc);

        gameObject.transform.localPosition = move;
    }

    /// <summary>
    /// Ignored unless the hero is playing and the previous touch has ended. The sound and face
    /// still play when the hero is already in the edge lane and no move is queued.
    /// </summary>
    public void TurnLeftStarted()
    {
        if (GameState.HERO_STATE != HeroState.HERO_PLAYING)
            return;

        if (touchDown)
            return;

        MusicManager.GetInstance().PlaySound("whoosh", 0.3f);

        touchDown = true;
        InternalTurnLeft();

        EmotionOnTurn();
    }

    /// <summary>
    /// Updates GameState.HERO_LANE_POS at once, before the hero moves, and queues a left move only
    /// if the lane changed. Example: from lane 2 it becomes 1 and queues HeroMove(0, 1); from lane
    /// 1 it drops to 0, is clamped back to 1, and nothing is queued.
    /// </summary>
    public void InternalTurnLeft()
    {
        int oldHeroXPos = GameState.HERO_LANE_POS;
        GameState.HERO_LANE_POS -= 1;
        if (GameState.HERO_LANE_POS < 1)
            GameState.HERO_LANE_POS = 1;
        int newHeroXPos = GameState.HERO_LANE_POS;

        if (oldHeroXPos != newHeroXPos)
        {
            HeroMove move = new HeroMove(0, GameState.HERO_LANE_POS);
            moves.AddLast(move);
        }
    }

    public void TurnRightStarted()
    {
        if (GameState.HERO_STATE != HeroState.HERO_PLAYING)
            return;

        if (touchDown)
            return;

        MusicManager.GetInstance().PlaySound("whoosh", 0.3f);

        touchDown = true;
        InternalTurnRight();

        EmotionOnTurn();
    }

    /// <summary>
    /// Mirror of InternalTurnLeft, clamped at TRACK_LANE_NUM and queued with side 1; if
    /// TRACK_LANE_NUM is 4, a turn from lane 4 stays at 4 and queues nothing.
    /// </summary>
    public void InternalTurnRight()
    {
        int oldHeroXPos = GameState.HERO_LANE_POS;
        GameState.HERO_LANE_POS += 1;
        if (GameState.HERO_LANE_POS > GameParams.TRACK_LANE_NUM)
            GameState.HERO_LANE_POS = GameParams.TRACK_LANE_NUM;
        int newHeroXPos = GameState.HERO_LANE_POS;

        if (oldHeroXPos != newHeroXPos)
        {
            HeroMove move = new HeroMove(1, GameState.HERO_LANE_POS);
            moves.AddLast(move);
        }
    }

    /// <summary>
    /// Re-arms the turn handlers; until this is called, TurnLeftStarted and TurnRightStarted return
    /// early.
    /// </summary>
    public void TouchEnded()
    {
        touchDown = false;
    }

    /// <summary>
    /// Hides the normal body child while the hero object itself stays active.
    /// </summary>
    public void Hide()
    {
        normal.SetActive(false);
    }

    /// <summary>
    /// Shows one random face from the active set and starts the 0.3 s timer; while a face is
    /// showing, further turns keep it instead of picking another. Random.Range with int bounds
    /// excludes the top, so the index runs 0 to 6, or is always 0 with armor.
    /// </summary>
    public void EmotionOnTurn()
    {
        if (emotionShowing)
            return;

        emotionShowing = true;

        if (GameState.ARMOR_ACTIVE)
        {
            idleArmor.SetActive(false);
            currentEmo = emotionsArmor[UnityEngine.Random.Range(0, emotionsArmor.Length)];
            currentEmo.SetActive(true);
        }
        else
        {
            idle.SetActive(false);
            currentEmo = emotions[UnityEngine.Random.Range(0, emotions.Length)];
            currentEmo.SetActive(true);
        }
    }

    /// <summary>
    /// alreadyEnabled means the magnet was refreshed while running, so any end-of-magnet blinking
    /// is cancelled. The renderer is forced on because blinking may have left it off. The hole is
    /// shown only if armor is already on; EnableArmor handles the opposite order.
    /// </summary>
    public void EnableMagnet(bool alreadyEnabled)
    {
        powerupPs.Play();

        if (alreadyEnabled)
        {
            blinkMagnet = false;
            blinkMagnetDelta = 0;
        }

        magnetHand.SetActive(true);
        magnetHand.renderer.enabled = true;

        if (GameState.ARMOR_ACTIVE)
        {
            armorMagnetHole.SetActive(true);
        }
    }

    /// <summary>
    /// Only starts the blink; Update then toggles the hand's renderer every 0.2 s until
    /// DisableMagnet or a refresh.
    /// </summary>
    public void MagnetAboutToEnd()
    {
        blinkMagnet = true;
    }

    public void DisableMagnet()
    {
        blinkMagnet = false;

        // The renderer is left on so no blink state carries over into the next activation.
        magnetHand.renderer.enabled = true;
        magnetHand.SetActive(false);
        armorMagnetHole.SetActive(false);
    }

    /// <summary>
    /// Swaps the normal faces for the armored body and faces, cancels end-of-armor blinking on a
    /// refresh, and adds the magnet hole if the magnet is already active.
    /// </summary>
    public void EnableArmor(bool alreadyEnabled)
    {
        if (alreadyEnabled)
        {
            blinkArmor = false;
            blinkArmorDelta = 0;
        }

        powerupPs.Play();
        emos.SetActive(false);
        armorPooAnim.SetActive(true);
        armorPooAnim.renderer.enabled = true;

        armorEmos.SetActive(true);

        if (GameState.MAGNET_ACTIVE)
        {
            armorMagnetHole.SetActive(true);
        }
    }

    public void ArmorAboutToEnd()
    {
        blinkArmor = true;
    }

    /// <summary>
    /// Reverses EnableArmor with a particle burst. The armored body's renderer is turned back on
    /// first, so a blink leaves no hidden state behind.
    /// </summary>
    public void DisableArmor()
    {
        powerupPs.Play();

        blinkArmor = false;

        armorPooAnim.renderer.enabled = true;
        armorPooAnim.SetActive(false);
        armorEmos.SetActive(false);

        emos.SetActive(true);

        if (GameState.MAGNET_ACTIVE)
        {
            armorMagnetHole.SetActive(false);
        }
    }

    public void EnableTurnFast(bool alreadyEnabled)
    {
        // Triples the sideways speed, X + 2X. While TURN_FAST_ACTIVE is set, Update jumps straight
        // to destX, so this speed is not used for the slide.
        _speedX = GameState.HERO_SPEED_X + GameState.HERO_SPEED_X * 2;

        turnFaster.SetActive(true);
        turnSlower.SetActive(false);
    }

    public void EnableTurnSlow(bool alreadyEnabled)
    {
        // Cuts the sideways speed to a third, X - 2X/3; for example 600 becomes 200.
        _speedX = GameState.HERO_SPEED_X - GameState.HERO_SPEED_X * 2 / 3;

        turnSlower.SetActive(true);
        turnFaster.SetActive(false);
    }

    public void TurnNormal()
    {
        // Restores the base sideways speed and hides both turn markers.
        _speedX = GameState.HERO_SPEED_X;

        turnFaster.SetActive(false);
        turnSlower.SetActive(false);

        Debug.Log("TurnNormal !!! -> " + _speedX);
    }

    /// <summary>
    /// Undoes whatever the immortality blink left hidden by turning the active body, the mirror and
    /// every face renderer back on; only the body matching the armor state is switched.
    /// </summary>
    public void DisableReviveImmortal()
    {
        if (GameState.ARMOR_ACTIVE)
        {
            armorPooAnim.renderer.enabled = true;
        }
        else
        {
            pooAnim.renderer.enabled = true;
        }

        mirror.renderer.enabled = true;

        if (currentEmo != null)
        {
            currentEmo.renderer.enabled = true;
        }

        idle.renderer.enabled = true;
        idleArmor.renderer.enabled = true;
        for (int i = 0; i < emotions.Length; i++)
            emotions[i].renderer.enabled = true;
        for (int i = 0; i < emotionsArmor.Length; i++)
            emotionsArmor[i].renderer.enabled = true;
    }

    /// <summary>
    /// deathType picks the effect: 0 is the hit death (using top), 1 is boss snot with particles, 2
    /// is acid, 3 is steam; any other value shows nothing. Each effect object was hidden in Awake
    /// and is activated here before its controller runs.
    /// </summary>
    private void ShowDeath(int deathType, bool top)
    {
        if (deathType == 0)
        {
            deathCollision.SetActive(true);
            heroHitController.Hit(top);
        }
        else if (deathType == 1)
        {
            deathPs.Play();
            deathBossSnot.SetActive(true);
            heroSnotController.Snot();
        }
        else if (deathType == 2)
        {
            deathAcid.SetActive(true);
            heroAcidController.Acid();
        }
        else if (deathType == 3)
        {
            deathSteam.SetActive(true);
            heroSteamController.Steam();
        }
    }

    /// <summary>
    /// Runs after Update in the same frame. Update checks arrival against the position read before
    /// its Translate, so the hero can step past destX; this reads the moved position and pins x at
    /// destX so the overshoot is never drawn. Next frame Update sees x at destX, finishes the move
    /// and dequeues it.
    /// </summary>
    private void LateUpdate()
    {
        xLocal2 = transform.localPosition.x;
        yLocal2 = transform.localPosition.y;
        zLocal2 = transform.localPosition.z;

        if (GameState.HERO_STATE == HeroState.HERO_PLAYING)
        {
            if (currentMove != null)
            {
                if (currentMove.side == 0)
                {
                    if (xLocal2 <= currentMove.destX)
                    {
                        transform.localPosition = new Vector3(currentMove.destX, yLocal2, zLocal2);
                    }
                }
                else if (currentMove.side == 1)
                {
                    if (xLocal2 >= currentMove.destX)
                    {
                        transform.localPosition = new Vector3(currentMove.destX, yLocal2, zLocal2);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Per-frame work happens only while the hero is playing or winning. While playing it advances
    /// the front lane move, times the turn face, eases vertical speed and runs the blinks; while
    /// winning the hero flies up instead. The world position is written to GameState in every
    /// state.
    /// </summary>
    void Update()
    {
        xLocal = transform.localPosition.x;
        yLocal = transform.localPosition.y;
        zLocal = transform.localPosition.z;

        if (GameState.HERO_STATE == HeroState.HERO_PLAYING)
        {
            if (moves.Count > 0)
            {
                // A move is picked only when none is in progress, so the queue is worked strictly
                // in order.
                if (currentMove == null)
                {
                    currentMove = moves.First.Value;
                    currentSide = currentMove.side;
                }

                if (currentMove != null)
                {
                    if (currentMove.side == 0)
                    {
                        // With fast turning the hero jumps straight to destX, and xLocal is
                        // updated so the arrival check below passes in this same frame.
                        if (GameState.TURN_FAST_ACTIVE)
                        {
                            transform.localPosition = new Vector3(currentMove.destX, yLocal, zLocal);
                            xLocal = currentMove.destX;
                        }
                        else
                        {
                            // Otherwise the hero slides at _speedX units per second; arrival is
                            // judged from the pre-move position, and LateUpdate clamps any
                            // overshoot.
                            transform.Translate(Vector3.left * _speedX * Time.deltaTime, Space.Self);
                        }

                        // Arrived: snap exactly to destX and drop the move, so the next queued
                        // move starts next frame.
                        if (xLocal <= currentMove.destX)
                        {
                            transform.localPosition = new Vector3(currentMove.destX, yLocal, zLocal);
                            moves.RemoveFirst();
                            currentMove = null;
                        }
                    }
                    else if (currentMove.side == 1)
                    {
                        if (GameState.TURN_FAST_ACTIVE)
                        {
                            transform.localPosition = new Vector3(currentMove.destX, yLocal, zLocal);
                            xLocal = currentMove.destX;
                        }
                        else
                        {
                            transform.Translate(Vector3.right * _speedX * Time.deltaTime, Space.Self);
                        }

                        if (xLocal >= currentMove.destX)
                        {
                            transform.localPosition = new Vector3(currentMove.destX, yLocal, zLocal);
                            moves.RemoveFirst();
                            currentMove = null;
                        }
                    }
                }
            }

            if (emotionShowing)
            {
                // The turn face stays up just over 0.3 s; then the idle face of the active set
                // returns and a new turn can show another face.
                emotionShowDelta += Time.deltaTime;
                if (emotionShowDelta > 0.3f)
                {
                    emotionShowDelta = 0;
                    ResetEmos();
                    emotionShowing = false;
                }
            }

            if (speedUpOnChase)
            {
                // Lerp with t = deltaTime closes a small fraction of the remaining gap each frame,
                // so the speed approaches the target ever more slowly; that is why the easing
                // stops within 5. Example: 400 toward 700 at 60 fps gains about 5 in the first
                // frame.
                GameState.HERO_SPEED_Y = Mathf.Lerp(GameState.HERO_SPEED_Y, maxToSpeed, Time.deltaTime);
                if (GameState.HERO_SPEED_Y >= maxToSpeed - 5)
                    speedUpOnChase = false;

                // While speeding up in a chase, the hero rises at HERO_SPEED_UP_Y until its local
                // y reaches 0.
                if (yLocal < 0)
                {
                    transform.Translate(Vector3.up * Time.deltaTime * GameState.HERO_SPEED_UP_Y, Space.Self);
                }
            }

            if (slowDownOnChase)
            {
                GameState.HERO_SPEED_Y = Mathf.Lerp(GameState.HERO_SPEED_Y, minToSpeed, Time.deltaTime);
                if (GameState.HERO_SPEED_Y <= minToSpeed + 5)
                {
                    // The slow-down ends by setting the speed exactly to the saved normal speed,
                    // rather than leaving it up to 5 above.
                    GameState.HERO_SPEED_Y = GameState.CURRENT_NORMAL_HERO_SPEED_Y;
                    slowDownOnChase = false;
                }

                // The hero sinks back to the resting height of -200.
                if (yLocal > -200f)
                {
                    transform.Translate(Vector3.down*Time.deltaTime*GameState.HERO_SPEED_UP_Y, Space.Self);
                }
            }

            if (speedUpOnBoss)
            {
                // Same easing as the chase, but the hero sinks toward y -500 instead of rising.
                GameState.HERO_SPEED_Y = Mathf.Lerp(GameState.HERO_SPEED_Y, maxToSpeed, Time.deltaTime);
                if (GameState.HERO_SPEED_Y >= maxToSpeed - 5)
                    speedUpOnBoss = false;

                if (yLocal > -500f)
                {
                    transform.Translate(Vector3.down * Time.deltaTime * GameState.HERO_SPEED_UP_Y, Space.Self);
                }
            }

            if (slowDownOnBoss)
            {
                GameState.HERO_SPEED_Y = Mathf.Lerp(GameState.HERO_SPEED_Y, minToSpeed, Time.deltaTime);
                if (GameState.HERO_SPEED_Y <= minToSpeed + 5)
                {
                    GameState.HERO_SPEED_Y = GameState.CURRENT_NORMAL_HERO_SPEED_Y;
                    slowDownOnBoss = false;
                }

                // The hero rises from below -200 back to the resting height.
                if (yLocal < -200f)
                {
                    transform.Translate(Vector3.up * Time.deltaTime * GameState.HERO_SPEED_UP_Y, Space.Self);
                }
            }

            if (blinkMagnet)
            {
                // Toggles the hand's renderer about every 0.2 s while the object itself stays
                // active.
                blinkMagnetDelta += Time.deltaTime;
                if (blinkMagnetDelta > 0.2f)
                {
                    blinkMagnetDelta = 0;
                    magnetHand.renderer.enabled = !magnetHand.renderer.enabled;
                }
            }

            if (blinkArmor)
            {
                blinkArmorDelta += Time.deltaTime;
                if (blinkArmorDelta > 0.2f)
                {
                    blinkArmorDelta = 0;

                    armorPooAnim.renderer.enabled = !armorPooAnim.renderer.enabled;
                }
            }

            // While revive immortality lasts, the active body, the mirror and the current face
            // flash together every 0.15 s.
            if (GameState.HERO_REVIVE_IMMORTAL)
            {
                blinkReviveImmortalDelta += Time.deltaTime;
                if (blinkReviveImmortalDelta > 0.15f)
                {
                    blinkReviveImmortalDelta = 0;
                    blinkReviveImmortal = !blinkReviveImmortal;

                    if (GameState.ARMOR_ACTIVE)
                    {
                        armorPooAnim.renderer.enabled = blinkReviveImmortal;
                    }
                    else
                    {
                        pooAnim.renderer.enabled = blinkReviveImmortal;
                    }

                    mirror.renderer.enabled = blinkReviveImmortal;

                    if (currentEmo != null)
                    {
                        currentEmo.renderer.enabled = blinkReviveImmortal;
                    }
                }
            }
        }
        else if (GameState.HERO_STATE == HeroState.HERO_WINNING)
        {
            // winningSpeed grows by 5 each frame rather than each second, so the climb speeds up
            // faster at higher frame rates.
            transform.Translate(Vector3.up*Time.deltaTime*winningSpeed, Space.Self);
            winningSpeed = winningSpeed + 5f;

            // The renderers are forced on so that no blink leaves the hero hidden while it flies
            // off.
            armorPooAnim.renderer.enabled = true;
            pooAnim.renderer.enabled = true;
            currentEmo.renderer.enabled = true;

            // Finishes when the hero's y, stored at the end of the previous Update, passes the
            // screen height divided by camera zoom plus a twentieth of the height. Example: height
            // 960 and zoom 1 give 960 + 48 = 1008.
            if (GameState.HERO_Y_POS > GScreen.height/GameState.CURRENT_CAM_ZOOM + GScreen.height/20f)
            {
                GameState.SetHeroState(HeroState.HERO_STOPPED);
                gameController.LevelCompleted();
            }
        }

        // Written after all movement, so readers see this frame's world position.
        GameState.HERO_X_POS = transform.position.x;
        GameState.HERO_Y_POS = transform.position.y;
    }

    /// <summary>
    /// Saves the current speed as the normal speed, then targets 300 above it. SlowDownOnChase
    /// later eases back to that saved value, so it relies on a speed-up having run first.
    /// </summary>
    public void SpeedUpOnChase()
    {
        GameState.CURRENT_NORMAL_HERO_SPEED_Y = GameState.HERO_SPEED_Y;
        maxToSpeed = GameState.HERO_SPEED_Y + 300f;
        Debug.Log("[SpeedUp] maxSpeed -> " + maxToSpeed);

        speedUpOnChase = true;
    }

    public void SlowDownOnChase()
    {
        // Cancels a running speed-up so the two easings don't pull against each other.
        speedUpOnChase = false;

        minToSpeed = GameState.CURRENT_NORMAL_HERO_SPEED_Y;
        Debug.Log("[SpeedUp] maxSpeed -> " + minToSpeed);
        slowDownOnChase = true;
    }

    public void SpeedUpOnBoss()
    {
        GameState.CURRENT_NORMAL_HERO_SPEED_Y = GameState.HERO_SPEED_Y;
        // The boss target grows with the level: at level 3 it is the current speed + 300 + 20.
        maxToSpeed = GameState.HERO_SPEED_Y + 300f + (GameState.CURRENT_LEVEL_NUM - 1)*10;

        speedUpOnBoss = true;
    }

    public void SlowDownOnBoss()
    {
        speedUpOnBoss = false;

        minToSpeed = GameState.CURRENT_NORMAL_HERO_SPEED_Y;
        slowDownOnBoss = true;
    }

    /// <summary>
    /// Base death: ignored while revive-immortal or already destroyed, and, unlike the other
    /// hazards, armor does not block it. It stops both speeds, hides the body and plays the hit
    /// death, passing top on to HeroHitDeathController.Hit.
    /// </summary>
    public void CollisionWithSegment(bool top, int segmentType)
    {
        if (GameState.HERO_REVIVE_IMMORTAL)
            return;

        if (GameState.HERO_STATE == HeroState.HERO_DESTROYED)
            return;

        // The state is set first, so any further collision in the same frame returns at the guard
        // above.
        GameState.SetHeroState(HeroState.HERO_DESTROYED);
        MusicManager.GetInstance().PlaySound("hit_02", 0.8f);

        GameState.HERO_SPEED_Y = 0;
        _speedX = 0;

        Hide();
        
        ShowDeath(0, top);

        gameController.ShakeSegments();
        gameController.GameOver(false, 0, true);
    }

    /// <summary>
    /// Immortality and armor each absorb the hit with a shake, particles and a sound; otherwise the
    /// obstacle is handled as a segment hit with the same hit death.
    /// </summary>
    public void CollisionWithObstacle(Transform t, bool top)
    {
        if (GameState.HERO_REVIVE_IMMORTAL)
        {
            gameController.ShakeSegments();
            powerupPs.Play();

            MusicManager.GetInstance().PlaySound("splat_02", 0.4f);

            return;
        }

        if (GameState.ARMOR_ACTIVE)
        {
            gameController.ShakeSegments();
            powerupPs.Play();

            MusicManager.GetInstance().PlaySound("hit_01", 0.4f);
            return;
        }

        MusicManager.GetInstance().PlaySound("splat_02", 0.6f);
        CollisionWithSegment(top, -1);
    }

    /// <summary>
    /// The sound plays before the checks, so it is heard even when the hit is absorbed or the hero
    /// is already dead. Checks run in order: immortality, then armor, then the destroyed guard; a
    /// death here uses the snot effect and shakes items.
    /// </summary>
    public void CollisionWithProjectile(Transform t)
    {
        MusicManager.GetInstance().PlaySound("splat_02", 0.4f);
        
        if (GameState.HERO_REVIVE_IMMORTAL)
        {
            gameController.ShakeSegments();
            powerupPs.Play();

            return;
        }

        if (GameState.ARMOR_ACTIVE)
        {
            gameController.ShakeSegments();
            powerupPs.Play();
            return;
        }

        if (GameState.HERO_STATE == HeroState.HERO_DESTROYED)
            return;

        GameState.SetHeroState(HeroState.HERO_DESTROYED);

        gameController.ShakeItems(false);

        GameState.HERO_SPEED_Y = 0;
        _speedX = 0;

        Hide();

        ShowDeath(1, false);

        gameController.GameOver(true, 1, true);
    }

    /// <summary>
    /// Same pattern as the projectile, with the acid death and no item shake.
    /// </summary>
    public void CollisionWithAcid(Transform t)
    {
        MusicManager.GetInstance().PlaySound("fizz_acid", 0.8f);

        if (GameState.HERO_REVIVE_IMMORTAL)
        {
            gameController.ShakeSegments();
            powerupPs.Play();

            return;
        }

        if (GameState.ARMOR_ACTIVE)
        {
            gameController.ShakeSegments();
            powerupPs.Play();
            return;
        }

        if (GameState.HERO_STATE == HeroState.HERO_DESTROYED)
            return;

        GameState.SetHeroState(HeroState.HERO_DESTROYED);

        GameState.HERO_SPEED_Y = 0;
        _speedX = 0;

        Hide();

        ShowDeath(2, false);

        gameController.GameOver(true, 1, true);
    }

    public void CollisionWithSteam(Transform t)
    {
        MusicManager.GetInstance().PlaySound("steam_dead", 0.8f);
        
        if (GameState.HERO_REVIVE_IMMORTAL)
        {
            gameController.ShakeSegments();
            powerupPs.Play();

            return;
        }

        if (GameState.ARMOR_ACTIVE)
        {
            gameController.ShakeSegments();
            powerupPs.Play();
            return;
        }

        if (GameState.HERO_STATE == HeroState.HERO_DESTROYED)
            return;

        GameState.SetHeroState(HeroState.HERO_DESTROYED);

        GameState.HERO_SPEED_Y = 0;
        _speedX = 0;

        Hide();

        ShowDeath(3, false);

        gameController.GameOver(true, 1, true);
    }

    /// <summary>
    /// Armor absorbs the bite without returning early, because the else branch holds all the death
    /// work. On death the hero is not hidden; the predator's own Bite plays instead, chosen by a
    /// substring of the object's name. A name that matches none of the three still ends the game.
    /// </summary>
    public void CollisionWithPredatorObstacle(Transform t)
    {
        if (GameState.HERO_REVIVE_IMMORTAL)
        {
            gameController.ShakeSegments();
            powerupPs.Play();

            MusicManager.GetInstance().PlaySound("splat_02", 0.4f);

            return;
        }

        if (GameState.ARMOR_ACTIVE)
        {
            gameController.ShakeSegments();
            powerupPs.Play();

            MusicManager.GetInstance().PlaySound("hit_01", 0.4f);
        }
        else
        {
            if (GameState.HERO_STATE == HeroState.HERO_DESTROYED)
                return;

            MusicManager.GetInstance().PlaySound("crocko_shark_dead", 0.7f);

            GameState.SetHeroState(HeroState.HERO_DESTROYED);

            GameState.HERO_SPEED_Y = 0;
            _speedX = 0;

            string obstacleName = t.name;
            if (obstacleName.Contains("obstacle_shark_moving"))
            {
                t.GetComponent<SharkController>().Bite();
            }
            else if (obstacleName.Contains("obstacle_croco_moving"))
            {
                t.GetComponent<MovingCrocoController>().Bite();
            }
            else if (obstacleName.Contains("obstacle_croco_water"))
            {
                t.GetComponent<CrocoController>().Bite();
            }

            gameController.GameOver(true, 1.5f, true);
        }

        
    }

    /// <summary>
    /// Armor only plays particles here, with no shake. On death the hero is hidden and
    /// SpawnPooExploded is called; in chase mode false is passed as GameOver's last argument.
    /// </summary>
    public void CollisionWithExplosive(Transform t)
    {
        MusicManager.GetInstance().PlaySound("boom_01", 0.4f);
        
        if (GameState.HERO_REVIVE_IMMORTAL)
        {
            powerupPs.Play();

            return;
        }

        if (GameState.ARMOR_ACTIVE)
        {
            powerupPs.Play();
        }
        else
        {
            if (GameState.HERO_STATE == HeroState.HERO_DESTROYED)
                return;

            GameState.SetHeroState(HeroState.HERO_DESTROYED);

            GameState.HERO_SPEED_Y = 0;
            _speedX = 0;

            Hide();

            spawnController.SpawnPooExploded();

            if (GameState.MODE_CHASE)
            {
                gameController.GameOver(true, 1, false);
            }
            else
            {
                gameController.GameOver(true, 1, true);
            }
        }

    }

    /// <summary>
    /// Never kills: with armor it only shakes items, in chase mode it also calls CloseUpChaseEnemy,
    /// and otherwise only the sound plays.
    /// </summary>
    public void CollisionWithSmallObstacle(Transform t)
    {
        MusicManager.GetInstance().PlaySound("small_hit", 0.4f);

        if (GameState.ARMOR_ACTIVE)
        {
            gameController.ShakeItems(false);
        }
        else if (GameState.MODE_CHASE)
        {
            gameController.ShakeItems(false);

            spawnController.CloseUpChaseEnemy();
        }
    }

    /// <summary>
    /// Being caught by the chaser ignores both immortality and armor; only the destroyed guard
    /// stops it.
    /// </summary>
    public void CollisionWithEnemyChase(Transform t)
    {
        if (GameState.HERO_STATE == HeroState.HERO_DESTROYED)
            return;

        GameState.SetHeroState(HeroState.HERO_DESTROYED);

        MusicManager.GetInstance().PlaySound("crocko_shark_dead", 0.7f);

        GameState.HERO_SPEED_Y = 0;
        _speedX = 0;

        Hide();

        gameController.ShakeItems(false);

        gameController.GameOver(true, 1.2f, false);
    }
}
