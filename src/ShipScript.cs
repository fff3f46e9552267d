/*
 * Base MonoBehaviour for every ship in a two-player space battle. It covers throttle-based
 * movement, drift, health, healing, damage modifiers, timed status effects, death with explosions
 * and resource drops, and network sync. Update takes one of two paths. On a networked copy this
 * instance does not own, it applies the values that OnSerializeNetworkView received and resolves
 * the received ids back to ShipScript references through the player. Otherwise it runs the full
 * simulation: targeting, movement, tints, death, and the subclass hook act. initShip must run
 * first, because Update, SetPlayer and the movement code rely on cachedTransform and main.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class ShipScript : MonoBehaviour
{
    /// <summary>
    /// Shared by all ships. A ship whose name contains "Mothership" resets it to 1 in initShip, so
    /// the mothership takes id 1 and later ships get 2, 3 and so on.
    /// </summary>
    private static int shipCounter = 1;
    /// <summary>
    /// Network-received position, rotation and player number, applied in the remote branch of
    /// Update. A zero nPosition means no position has arrived yet, so Update leaves the transform
    /// alone.
    /// </summary>
    private Vector3 nPosition;
    private Quaternion nRotation;
    private int nPlayerNumber;
    public bool nFiringLaser;
    /// <summary>
    /// Received ship id; the remote branch of Update copies it into shipId every frame.
    /// </summary>
    private int nShipId;
    /// <summary>
    /// Received target id. The sender writes -1 when it has no target.
    /// </summary>
    public int nTargetId;
    public bool nAttacking;
    public Vector3 endLaserLoc;
    /// <summary>
    /// Drift re-checks the z bounds and may flip direction at most once per driftChangeDelay (10)
    /// seconds.
    /// </summary>
    private float driftChangeTimer;
    private float driftChangeDelay = 10;
    /// <summary>
    /// Received puller id. The sender writes -1 when nothing is pulling this ship.
    /// </summary>
    private int nPuller;
    /// <summary>
    /// Makes the remote branch apply the clone tint only once.
    /// </summary>
    private bool cloneColorSet;
    public bool isShipRemote;

    public GameObject model;
    public float drift;
    public float accel;
    public float decel;
    public float topspeed;

    /// <summary>
    /// Set by SetDummy. When true, Update no longer calls acquireTarget.
    /// </summary>
    private bool dummy;

    //script references
    private MainScript main;
    public ShipScript target;
    /// <summary>
    /// Reset to NULL in initShip. Its integer value is the column index into cooldowns, and it is
    /// also used for ship counts, the Big check in mutiny and the explosion size in OnDestroy.
    /// </summary>
    public PlayerScript.skill skill;
    protected MothershipScript mothership;
    /// <summary>
    /// currentHealth can drop to zero or below. Update treats &lt;= 0 as death, and isAlive uses
    /// &gt; 0.
    /// </summary>
    public float maxHealth, currentHealth;
    public bool healsWhenOOC; // allows this ship to perform a OOC heal
    public PlayerScript player;
    public WeaponScript weapon; //this ship's weapon
    /// <summary>
    /// Forward speed in units per second. Accel and Deccel keep it between 0 and topspeed;
    /// followPuller can also copy the puller's topspeed into it directly.
    /// </summary>
    protected float throttle; //set this based on acceleration/deceleration (faster and slower zooming actions)
    public int shipId;
    protected bool waiting;
    public float rotationDampening = 8;
    protected float waitTimer;
    public Material matYou, matEnemy;//material for stock cubes
    //general optimization
    public Transform cachedTransform;
    public int battleshipStatus = 0;
    private ParticleEmitter berserkPE;
    public SFXScript sfxScript;
    public Texture backdropTexture, healthBarTexture;
    /// <summary>
    /// heal sets this to now + healthBarTimerDelay, so OnGUI keeps the bar visible for one second
    /// even after health is back to full.
    /// </summary>
    private float healthBarTimer;
    private float healthBarTimerDelay = 1;
    /// <summary>
    /// Health bar size in screen pixels, and how many pixels above the ship's screen point it is
    /// drawn.
    /// </summary>
    public float barWidth = 25;
    public float barHeight = 3;
    public float offset = 20;
    public ParticleSystem thrusters;
    public int weaponRank = 1;
    public int hullRank = 1;
    /// <summary>
    /// Local z position of the thruster particles; negative values place them behind the ship.
    /// </summary>
    public float thrusterOffset = -1;
    public bool isBeingPulled;
    public ShipScript puller;
    public ShipScript shielder;
    public ExileCloneShipScript cloner;
    public bool isShielded;
    /// <summary>
    /// Heal particle object created by the first heal. Update keeps it on the ship and stops its
    /// emission once pe_heal_timer (three seconds after the last heal) has passed.
    /// </summary>
    private GameObject pe_heal;
    private float pe_heal_timer;

    /// <summary>
    /// Knockback and gravity each store an end time, a strength and a vector. The ms-named delays
    /// are added straight to Time.time, so they act as seconds. GravityDirection is used as a point
    /// to pull toward.
    /// </summary>
    private float KnockBackTimer, KnockBackAmount;
    private Vector3 KnockBackDirection;
    private float GravityTimer;
    private int GravityAmount;
    private Vector3 GravityDirection;

    /// <summary>
    /// Fraction of incoming damage the shield removes. For example, 0.25 means damage is multiplied
    /// by 0.75.
    /// </summary>
    private float shieldAmount = 0f;
    public bool isClone;
    public bool isMinion;
    /// <summary>
    /// birthTime is in seconds. cloneExpireTime is in milliseconds and compared in cloneHasExpired.
    /// </summary>
    public float birthTime;
    public int cloneExpireTime;
    private Vector3 healthBarPos;
    private ParticleEmitter weaponRankPE;

    public bool isPrototype;
    /// <summary>
    /// Caps spawned gear pickups from this ship at three.
    /// </summary>
    private int numPartsDropped = 0;
    private int maxPartsDropped = 3;
    public bool lockInPlace = false;
    protected bool isDestroyer = false;
    /// <summary>
    /// Used by followPuller. Beyond 10 units the pulled ship accelerates, inside 3 it slows and
    /// drifts, and in between it matches the puller's top speed.
    /// </summary>
    private float pullerHoverRange = 10;
    private float pullerParkRange = 3;
    protected float followSpeed = 20;
    protected bool drifts = true;
    /// <summary>
    /// lastFired and lastCombat are Time.time values in seconds. timeTilOOC and OOCHealTick are
    /// milliseconds. An OOC heal restores OOOCHealPercent of max health, so 0.1 on a 200-health
    /// ship heals 20 per tick.
    /// </summary>
    protected float lastFired = -1;
    public float lastCombat = -1;
    public int timeTilOOC = 4000;
    public float lastOOCHeal = -1;
    public float OOCHealTick = 1000;
    public float OOOCHealPercent = 0.1f;
    /// <summary>
    /// Each status stores its end time. The -1 start means it is inactive from the first frame,
    /// because Time.time is never negative. canEMP false makes isEMPed always return false.
    /// </summary>
    protected bool canEMP = true;
    private float EMPTime = -1;
    private float BerserkTime = -1;
    public float berserkValue = 1f;
    private float DreadTime = -1;
    /// <summary>
    /// Added to the damage multiplier while dreaded. With 1.5, damage becomes 2.5 times normal.
    /// </summary>
    public float dreadValue = 1.5f;
    private float LastStandTime = -1;
    public float lastStandValue = 0.5f; //DMG taken reduced by this much during last stand
    /// <summary>
    /// Set on application quit so OnDestroy skips client-side explosions during shutdown.
    /// </summary>
    public bool shuttingDown = false;

    /// <summary>
    /// Its integer values pick the row of cooldowns in getCooldown.
    /// </summary>
    public enum Faction
    {
        ALLIANCE = 0,
        PIRATES = 1,
        EXILES = 2
    };

    /// <summary>
    /// One row per Faction value and one column per skill value. A skill beyond the seventh column
    /// or a faction beyond the third row makes getCooldown index out of range. The three rows
    /// currently hold the same numbers.
    /// </summary>
    static float[][] cooldowns = new float[][] { 
            new float[] { 4, 2, 3, 4, 8, 5, 10 }, 
            new float[] { 4, 2, 3, 4, 8, 5, 10 }, 
            new float[] { 4, 2, 3, 4, 8, 5, 10 },
        };

    /// <summary>
    /// Looks up MainScript, assigns the next shipId, and picks a random drift between -0.5 and 0.5
    /// when drifts is set. It then caches the transform, fills health, initialises the weapon and
    /// records birthTime. Non-mothership ships also get thrusters, and the ship registers itself as
    /// the networkView's observed component so OnSerializeNetworkView gets called.
    /// </summary>
    public void initShip() {
        GameObject mainObject = GameObject.Find("MainScript");
        if (mainObject) {
            main = (MainScript)mainObject.GetComponent("MainScript");
        }
        // This comes before the id is assigned, so the mothership itself gets id 1.
        if (name.Contains("Mothership")) {
            shipCounter = 1;
        }
        shipId = shipCounter++;
        if (drifts) {
            drift = Random.Range(-0.5f, 0.5f); //drift motion
        }
        cachedTransform = transform;
        currentHealth = maxHealth; //set health
        //setup weapon
	    if (weapon != null)
        {
            weapon.initWeapon(this);
            
        }
        birthTime = Time.time;
        skill = PlayerScript.skill.NULL;

        //if we're not the mothership, add particle effects
        if (!name.Contains("Mothership")) {
            //use thruster particlesystem
            GameObject newPS = (GameObject)Instantiate(Resources.Load("ThrustersSmallPrefab"), transform.position, transform.rotation);
            thrusters = newPS.GetComponent<ParticleSystem>(); //we use this to only show the thrusters when we're accelerating
            // Parenting the thrusters makes them move and turn with the ship. They sit slightly
            // below its centre, at thrusterOffset along local z.
            thrusters.transform.parent = transform;
            thrusters.transform.localPosition = new Vector3(0, -0.05f, thrusterOffset);
            thrusters.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        if (networkView != null) {
            // Makes the networkView serialize this script, which routes sync through
            // OnSerializeNetworkView.
            networkView.observed = this;
        }
    }

    /// <summary>
    /// Raises throttle by accel per second and clamps it at topspeed. For example, accel 4 over a
    /// 0.02 s frame adds 0.08. It also turns on thruster emission.
    /// </summary>
    public void Accel() {
        if (throttle < topspeed) {
            throttle += accel * Time.deltaTime;
        }
        if (throttle > topspeed) {
            throttle = topspeed;
        }
        if (thrusters != null) {
            thrusters.enableEmission = true;
        }
    }

    /// <summary>
    /// Mirror of Accel: lowers throttle by decel per second, floors it at zero, and turns thruster
    /// emission off.
    /// </summary>
    public void Deccel() {
        if (throttle > 0f) {
            throttle -= decel * Time.deltaTime;
        }
        if (throttle < 0f) {
            throttle = 0f;
        }
        if (thrusters!= null) {
            thrusters.enableEmission = false;
        }
    }

    /// <summary>
    /// Strictly above half of topspeed. With topspeed 10, a throttle of exactly 5 returns false.
    /// </summary>
    public bool IsHalfAccel() {
        if (throttle > topspeed / 2f) {
            return true;
        }
        return false;
    }
    public bool IsAccel()
    {
        if (throttle > 0f) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Draws nothing until both players' motherships exist, or when the GUI is hidden.
    /// </summary>
    private void OnGUI()
    {
        if (player == null || player.main == null || player.mothership == null || player.enemy.mothership == null || player.main.hideGUI) return;

        float ratio = currentHealth / maxHealth;

        // The bar appears only when the ship is damaged, or during the short window after a heal.
        if (ratio < 1 || healthBarTimer > Time.time)
        {
            // Textures are fetched lazily from main. Player 1's ships use the own-side bar texture
            // and everyone else uses the enemy one.
            if (!backdropTexture) backdropTexture = player.main.GetBackdropTexture();
            if (!healthBarTexture)
            {
                if (player.playerNumber == 1) healthBarTexture = player.main.GetHealthbarTexture();
                else healthBarTexture = player.main.GetHealthbarEnemyTexture();
            }
            healthBarPos = player.main.mainCamera.WorldToViewportPoint(transform.position);
            // Viewport y runs bottom-up and GUI y runs top-down, hence the flip. For example,
            // viewport y 0.25 on an 800-pixel screen gives 600, minus the 20 offset, so 580.
            float yPos = ((1.0f - healthBarPos.y) * Screen.height) - offset;
            GUI.DrawTexture(new Rect((healthBarPos.x * Screen.width) - barWidth / 2, yPos, barWidth, barHeight), backdropTexture);
            // The foreground width scales with the health ratio: at 60% health it is 15 of the 25
            // pixels.
            GUI.DrawTexture(new Rect((healthBarPos.x * Screen.width) - barWidth / 2, yPos, barWidth * ratio, barHeight), healthBarTexture);
        }
    }

    private void Update() {
        // Remote branch: this is a networked game and another peer owns this ship, so most state
        // comes from the stream rather than from local simulation.
        if (MainScript.IsNetworkedGame() && networkView != null && !networkView.isMine) {//client side
            isShipRemote = true;
            // The local weapon and its sphere collider are switched off here, so this copy does no
            // targeting of its own.
            if (weapon != null && weapon.collider != null) {
                weapon.enabled = false;
                ((SphereCollider)weapon.collider.GetComponent(typeof(SphereCollider))).enabled = false;
            }
            shipId = nShipId;
            // Binds the player once, after the stream has delivered a positive player number. A
            // mothership registers itself as the player's mothership; other ships join the
            // player's ships under shipId and get their material and mothership.
            if (player == null && nPlayerNumber > 0 && main != null) {
                if (nPlayerNumber == 1) {
                    player = main.player1;
                    if (name.Contains("Mothership")) {
                        player.mothership = GetComponent<MothershipScript>();
                    }
                    else {
                        player.ships.Add(shipId, this);
                        SetMat();
                        SetMothership(player.mothership);
                    }
                }
                if (nPlayerNumber == 2) {
                    player = main.player2;
                    if (name.Contains("Mothership")) {
                        player.mothership = GetComponent<MothershipScript>();
                    }
                    else {
                        player.ships.Add(shipId, this);
                        SetMat();
                        SetMothership(player.mothership);
                    }
                }
            }
            // Converts received ids back to references, and only when they changed.
            // Friendly-targeting weapons look the target up among their own player's ships;
            // everything else looks among the enemy's. Pullers are always looked up on the enemy
            // side.
            if (player != null && player.enemy != null) {
                if (nTargetId != -1) {
                    if (target == null || target.shipId != nTargetId) {
                        if (weapon != null && weapon.targetsFriendly) {
                            target = player.GetTargetById(nTargetId);
                        }
                        else {
                            target = player.enemy.GetTargetById(nTargetId);
                        }
                    }
                }
                if (nPuller != -1) {
                    if (puller == null || puller.shipId != nPuller) {
                        puller = player.enemy.GetTargetById(nPuller);
                    }
                }
            }
            // Minions always glide toward the received position at rate 4. Other ships snap to it
            // when more than 10 units away and otherwise glide at rate 2. At 0.02 s per frame,
            // rate 2 closes 4% of the gap each frame.
            if (nPosition != Vector3.zero) {
                if (name.Contains("Minion")) {
                    transform.position = Vector3.Lerp(transform.position, nPosition, Time.deltaTime * 4);
                }
                else {
                    if (Vector3.Distance(transform.position, nPosition) > 10) {
                        transform.position = nPosition;
                    }
                    else {
                        transform.position = Vector3.Lerp(transform.position, nPosition, Time.deltaTime * 2);
                    }
                }
            }
            // A remote mothership keeps id 1 and faces the enemy mothership instead of using the
            // received rotation.
            if (name.Contains("Mothership")) {
                shipId = 1;
                if (player != null && player.enemy != null && player.enemy.mothership != null) {
                    RotateToward(player.enemy.mothership.transform.position);
                }
            }
            else {
                transform.rotation = Quaternion.Slerp(transform.rotation, nRotation, Time.deltaTime * 4);
            }
            // Layer 8 for player 1 and layer 9 for player 2.
            if (player != null) {
                if (player.playerNumber == 1) {
                    gameObject.layer = 8;
                }
                if (player.playerNumber == 2) {
                    gameObject.layer = 9;
                }
            }
            // Tint priority: clone (applied once), then berserk (not for names containing Miner),
            // dread, last stand, EMP, and otherwise grey. The grey case also stops the berserk
            // sparkles.
            if (model != null) {
                if (isClone) {
                    if (cloneColorSet == false) {
                        Color tintColor = new Color(.5f, 0, 1, .3f);
                        model.renderer.material.SetColor("_TintColor", tintColor);
                        cloneColorSet = true;
                    }
                }
                else if (isBerserked() && (name.Contains("Miner") == false)) {
                    model.renderer.material.SetColor("_TintColor", new Color(.63f, .27f, .27f));
                    if (berserkPE == null) {
                        GameObject newPS = (GameObject)Instantiate(Resources.Load("BerserkSparkle"), cachedTransform.position, cachedTransform.rotation);
                        berserkPE = newPS.GetComponent<ParticleEmitter>();
                        berserkPE.transform.parent = transform;
                        berserkPE.transform.localPosition = new Vector3(0, -.2f, 0);
                    }
                }
                else if (isDreaded()) {
                    model.renderer.material.SetColor("_TintColor", Color.magenta);
                }
                else if (isLastStanded()) {
                    model.renderer.material.SetColor("_TintColor", new Color(1, 0.75f, 0));
                }
                else if (isEMPed()) {
                    model.renderer.material.SetColor("_TintColor", new Color(0, 0.25f, 1));
                }
                else {
                    model.renderer.material.SetColor("_TintColor", Color.grey);
                    if (berserkPE) {
                        berserkPE.emit = false;
                    }
                }
            }
            // Subclass hook that runs after the remote state has been applied.
            NetworkAct();
        }
        else {
            // Local or authoritative branch. Nothing runs until a player is set and both
            // motherships exist.
            if (player == null) {
                return;
            }
            if (player.enemy.mothership == null || player.mothership == null) {
                return;
            }
            if (player.playerNumber == 1) {
                gameObject.layer = 8;
            }
            if (player.playerNumber == 2) {
                gameObject.layer = 9;
            }
            // The weapon and its collider stay enabled only while the ship has no target, and are
            // switched off once one is held.
            if (weapon) {
                if (target == null) {
                    weapon.enabled = true;
                    weapon.collider.enabled = true;
                }
                else {
                    weapon.enabled = false;
                    weapon.collider.enabled = false;
                }
                // A non-puller weapon drops a target that is being pulled. Motherships and names
                // containing AllianceMinion are exempt.
                if (target && !weapon.isPuller && target.isBeingPulled && !name.Contains("Mothership") && !name.Contains("AllianceMinion")) {
                    target = null;
                }
            }
            if (healsWhenOOC) {
                OOCHeal();
            }
            if (sfxScript == null) {
                sfxScript = player.main.sfxScript;
            }
            // Death is either health at or below zero, or a clone whose lifetime has run out.
            if (currentHealth <= 0 || (isClone && cloneHasExpired())) {
                // Clones and minions die without explosion, sound or drops. Otherwise the
                // explosion size is chosen by name.
                if (!isClone && !isMinion) {
                    //if we're not a clone, play an explosion sound, and trigger a camera shake + effects
                    if (name.Contains("Starship")) {
                        Instantiate(Resources.Load("ExplosionLarge"), cachedTransform.position, cachedTransform.rotation);
                        sfxScript.Play("NormalExplosion", cachedTransform.position);
                    }
                    else if (name.Contains("Mothership")) {
                        Instantiate(Resources.Load("ExplosionMega"), cachedTransform.position, cachedTransform.rotation);
                        sfxScript.Play("NormalExplosion", cachedTransform.position);
                        // The camera keeps its current height and focuses on the mothership's x
                        // with z at zero.
                        player.main.mainCamera.GetComponent<CameraDrag>().fixateOnLocation(new Vector3(cachedTransform.position.x, player.main.mainCamera.transform.position.y, 0));
                    }
                    else {
                        Instantiate(Resources.Load("Explosion"), cachedTransform.position, cachedTransform.rotation);
                        sfxScript.Play("NormalExplosion", cachedTransform.position);
                    }
                    // Drops happen only in local games. dropBonus itself also returns early for
                    // player 1's ships there, so only player 2's ships drop.
                    if (!name.Contains("Mothership") && MainScript.IsNetworkedGame() == false) {
                        dropBonus();
                    }
                }
                // The enemy player's prototype and destroyer kill flags are set before the object
                // is removed.
                stopFiring();

                if (isPrototype) {
                    player.enemy.hasKilledPrototype = true;
                }
                if (isDestroyer) {
                    player.enemy.hasKilledDestroyer = true;
                }

                // Network.Destroy removes the ship for all peers; a local game uses
                // Object.Destroy. Either way, the bookkeeping happens in OnDestroy.
                if (MainScript.IsNetworkedGame()) {
                    if (networkView != null) { Network.Destroy(this.gameObject); }
                }
                else {
                    Object.Destroy(this.gameObject);
                }
            }
            else {
                // The pulled flag is cleared once the puller is gone or has switched to another
                // target.
                if (isBeingPulled) {
                    if (puller == null || puller.target != this) {
                        isBeingPulled = false;
                    }
                }
                // While pulled, the ship stops firing, steers after the puller at half throttle
                // and returns early. That skips tints, EMP handling, targeting, movement effects
                // and act.
                if (isBeingPulled && puller != null && puller.target == this) {
                    stopFiring();
                    followPuller();
                    cachedTransform.Translate(Vector3.forward * (throttle / 2) * Time.deltaTime);
                    return;
                }
                // Same tint order as the remote branch, but clones keep whatever tint they already
                // have.
                if (model && !isClone) {
                    if (isBerserked() && (name.Contains("Miner") == false)) {
                        model.renderer.material.SetColor("_TintColor", new Color(.63f, .27f, .27f));
                        if (berserkPE == null) {
                            GameObject newPS = (GameObject)Instantiate(Resources.Load("BerserkSparkle"), cachedTransform.position, cachedTransform.rotation);
                            berserkPE = newPS.GetComponent<ParticleEmitter>();
                            berserkPE.transform.parent = transform;
                            berserkPE.transform.localPosition = new Vector3(0, -.2f, 0);
                        }
                    }
                    else if (isDreaded()) {
                        model.renderer.material.SetColor("_TintColor", Color.magenta);
                    }
                    else if (isLastStanded()) {
                        model.renderer.material.SetColor("_TintColor", new Color(1, 0.75f, 0));
                    }
                    else if (isEMPed()) {
                        model.renderer.material.SetColor("_TintColor", new Color(0, 0.25f, 1));
                    }
                    else {
                        model.renderer.material.SetColor("_TintColor", Color.grey);
                        if (berserkPE) {
                            berserkPE.emit = false;
                        }
                    }
                }
                //everything below here is effected by the EMP
                if (isEMPed()) {
                    // An EMPed ship stops firing, slows and drifts, and skips targeting, movement
                    // and act for this frame.
                    stopFiring();
                    Deccel();
                    Drift();
                    return;
                }
                if (!dummy) {
                    acquireTarget();
                }
                //if the ship is not a mothership, drift and fly towards the weapon
                if (!name.Contains("Mothership") && !lockInPlace) {
                    // A ship that is pulling its target moves at half throttle.
                    if (isPulling() == false) {
                        cachedTransform.Translate(Vector3.forward * throttle * Time.deltaTime);
                    }
                    else {
                        cachedTransform.Translate(Vector3.forward * (throttle / 2) * Time.deltaTime);
                    }
                    // Knockback moves the ship in world space, so the direction is not turned by
                    // the ship's rotation.
                    if (Time.time < KnockBackTimer) {
                        cachedTransform.Translate(KnockBackDirection * KnockBackAmount * Time.deltaTime, Space.World);
                    }
                    // The lerp fraction dt*amount/distance moves about amount units per second
                    // toward the point. For example, amount 5 and distance 10 over 0.02 s give t =
                    // 0.01, so the ship moves 0.1 units. Lerp clamps t at 1, so the ship cannot
                    // pass the point. The distance > 0 check avoids dividing by zero.
                    if (Time.time < GravityTimer)
                    {
                        float distance = Vector3.Distance(cachedTransform.position, GravityDirection);
                        if (distance > 0)
                            transform.position = Vector3.Lerp(cachedTransform.position, GravityDirection, Time.deltaTime*GravityAmount/distance);
                    }
                }

                //CUSTOM SHIP AI
                act();

                // The heal particles follow the ship and stop emitting three seconds after the
                // last heal.
                if (pe_heal != null) {
                    pe_heal.transform.position = cachedTransform.position;
                    if (Time.time > pe_heal_timer) {
                        pe_heal.particleEmitter.emit = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Empty by default. Subclasses override it to add behaviour on networked copies they do not
    /// own.
    /// </summary>
    public virtual void NetworkAct()
    { }

    /* This method determines how much energy, metal, or parts a ship gives upon death.
     * <0.03 chance of dropping parts
     */
    private void dropBonus() {
        // In a local game, player 1's ships never drop anything.
        if (MainScript.IsNetworkedGame() == false && player.playerNumber == 1) return;
        // The first roll above the drop rate tries for gear. Otherwise a second roll above the
        // metal drop rate gives energy, and anything else gives metal. The reward always goes to
        // the enemy player, the side that made the kill.
        float rand = Random.value;
        if (rand > player.GetDropRate())
            tryDropGear();
        else if (Random.value > player.GetMetalDropRate()) {
            // In the editor against an automated enemy, the reward is credited directly instead of
            // spawning a pickup.
            if (player.enemy.automated && Application.isEditor) {
                if (PlayerStats.getPerk(PlayerStats.perk.BONUS_ENERGY) == 1) {
                    player.enemy.energy += 12;
                }
                else if (PlayerStats.getPerk(PlayerStats.perk.BONUS_ENERGY) == 2) {
                    player.enemy.energy += 13;
                }
                else if (PlayerStats.getPerk(PlayerStats.perk.BONUS_ENERGY) == 3) {
                    player.enemy.energy += 15;
                }
                else {
                    player.enemy.energy += 10;
                }
                player.enemy.energy += player.energyDropAdd;
                print("simulated energy bonus drop");
            }
            else {
                GameObject obj = (GameObject)Instantiate(Resources.Load("DropEnergyPrefab"), cachedTransform.position + (Vector3.up * 5), Quaternion.identity);
                DropScript ds = (DropScript)obj.GetComponent("DropScript");
                ds.player = player.enemy;
                // Perk levels 1, 2 and 3 give 12, 13 and 15; any other level gives 10.
                // energyDropAdd is then added, so perk 2 with an add of 3 gives 16.
                if (PlayerStats.getPerk(PlayerStats.perk.BONUS_ENERGY) == 1) {
                    ds.energyBonus = 12;
                }
                else if (PlayerStats.getPerk(PlayerStats.perk.BONUS_ENERGY) == 2) {
                    ds.energyBonus = 13;
                }
                else if (PlayerStats.getPerk(PlayerStats.perk.BONUS_ENERGY) == 3) {
                    ds.energyBonus = 15;
                }
                else {
                    ds.energyBonus = 10;
                }
                ds.energyBonus += player.energyDropAdd;
                player.enemy.drops.Add(ds);
            }
        }
        else {
            if (player.enemy.automated && Application.isEditor) {
                if (PlayerStats.getPerk(PlayerStats.perk.BONUS_METAL) == 1) {
                    player.enemy.metal += 12;
                }
                else if (PlayerStats.getPerk(PlayerStats.perk.BONUS_METAL) == 2) {
                    player.enemy.metal += 13;
                }
                else if (PlayerStats.getPerk(PlayerStats.perk.BONUS_METAL) == 3) {
                    player.enemy.metal += 15;
                }
                else {
                    player.enemy.metal += 10;
                }
                player.enemy.metal += player.metalDropAdd;
                print("simulated metal bonus drop");
            }
            else {
                GameObject obj = (GameObject)Instantiate(Resources.Load("DropMetalPrefab"), cachedTransform.position + (Vector3.up * 5), Quaternion.identity);
                DropScript ds = (DropScript)obj.GetComponent("DropScript");
                ds.player = player.enemy;
                // Same perk table as energy, followed by metalDropAdd.
                if (PlayerStats.getPerk(PlayerStats.perk.BONUS_METAL) == 1) {
                    ds.metalBonus = 12;
                }
                else if (PlayerStats.getPerk(PlayerStats.perk.BONUS_METAL) == 2) {
                    ds.metalBonus = 13;
                }
                else if (PlayerStats.getPerk(PlayerStats.perk.BONUS_METAL) == 3) {
                    ds.metalBonus = 15;
                }
                else {
                    ds.metalBonus = 10;
                }
                ds.metalBonus += player.metalDropAdd;
                player.enemy.drops.Add(ds);
            }
        }
    }

    /// <summary>
    /// Gear drops only while fewer than three have spawned and a roll of 0.03 or less succeeds. The
    /// editor path stores and saves the part directly and does not advance numPartsDropped.
    /// </summary>
    private void tryDropGear() {
        if (numPartsDropped >= maxPartsDropped) { return; }
        float rand = Random.value;
        if (rand > .03f) { return; }

        if (player.enemy.automated && Application.isEditor) {
            PlayerStats.setParts(PlayerStats.getParts() + 1);
            PlayerStats.SavePerks();
            print("simulated parts drop");
        }
        else {
            // The pickup spawns five units above the ship and is registered in the killer's drops.
            GameObject obj = (GameObject)Instantiate(Resources.Load("DropGearPrefab"), cachedTransform.position + (Vector3.up * 5), Quaternion.identity);
            DropScript ds = (DropScript)obj.GetComponent("DropScript");
            ds.player = player.enemy;
            player.enemy.drops.Add(ds);
            numPartsDropped++;
        }
    }

    /// <summary>
    /// Elapsed seconds are converted to milliseconds for the tick. Because lastOOCHeal starts at
    /// -1, the first heal comes as soon as the ship is damaged and out of combat.
    /// </summary>
    private void OOCHeal() {
        if (currentHealth >= maxHealth) return;
        if (isInCombat()) return;

        float timeElapsedSecond = Time.time - lastOOCHeal;
        float timeElapsedInMilli = timeElapsedSecond * 1000;
        if (timeElapsedInMilli > OOCHealTick) {
            heal(maxHealth * OOOCHealPercent);
            lastOOCHeal = Time.time;
        }
    }

    /// <summary>
    /// lastCombat is set by damage. At its starting value of -1, the ship counts as in combat until
    /// Time.time passes 3 seconds (1000 ms plus 3000 ms exceeds 4000).
    /// </summary>
    public bool isInCombat() {
        float timeElapsedSecond = Time.time - lastCombat;
        float timeElapsedInMilli = timeElapsedSecond * 1000;
        if (timeElapsedInMilli > timeTilOOC) return false;
        return true;
    }

    private bool isEMPed() {
        return Time.time < EMPTime && canEMP;
    }

    public bool isBerserked() {
        return Time.time < BerserkTime;
    }

    public bool isDreaded() {
        return Time.time < DreadTime;
    }

    public bool isLastStanded() {
        return Time.time < LastStandTime;
    }

    /// <summary>
    /// The distance bands are described on pullerHoverRange.
    /// </summary>
    private void followPuller() {
        RotateToward(puller.cachedTransform.position);
        if (Vector3.Distance(puller.cachedTransform.position, cachedTransform.position) > pullerHoverRange) {
            Accel();
        }
        else if (Vector3.Distance(puller.cachedTransform.position, cachedTransform.position) < pullerParkRange) {
            Deccel();
            Drift();
        }
        else {
            throttle = puller.topspeed;
        }
    }

    protected abstract void act();
    protected abstract void stopFiring();
    protected abstract void acquireTarget();
    public abstract void SetRank(int weaponRank, int hullRank);

    /// <summary>
    /// Returns early when already at loc, because a zero look vector cannot form a rotation.
    /// Otherwise the ship turns part of the way each frame, scaled by rotationDampening.
    /// </summary>
    protected void RotateToward(Vector3 loc) {
        if (loc == cachedTransform.position) return;
        Quaternion newRotation = Quaternion.LookRotation(loc - cachedTransform.position);
        cachedTransform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.deltaTime * rotationDampening);
    }

    //determines if the ship is facing a target, helps provide localized aiming fire
    protected bool isFacing(float range) {
        // Compares the lengths of the ship's and the goal's Euler-angle vectors, not the angle
        // between the two directions. It is true when they differ by less than range, and false
        // with no target.
        if (target != null) {
            Vector3 eulerRotation = cachedTransform.rotation.eulerAngles;
            Quaternion goal = Quaternion.LookRotation(target.cachedTransform.position - transform.position);
            Vector3 eulerWithTarget = goal.eulerAngles;
            if (Mathf.Abs(eulerRotation.magnitude - eulerWithTarget.magnitude) < range) {
                return true;
            }
        }
        return false;
    }

    public void SetMothership(MothershipScript mothership) {
        this.mothership = mothership;
    }

    /// <summary>
    /// Faces the enemy mothership if it exists. This needs cachedTransform, so initShip must run
    /// first.
    /// </summary>
    public void SetPlayer(PlayerScript playerScript) {
        player = playerScript;
        if (player.enemy.mothership != null) {
            cachedTransform.rotation = Quaternion.LookRotation(player.enemy.mothership.cachedTransform.position - transform.position);
        }
        sfxScript = player.main.sfxScript;
    }

    /// <summary>
    /// The cast values index straight into the table, so both arguments must lie within its bounds.
    /// </summary>
    public static float getCooldown(PlayerScript.skill shipType, Faction faction){
        return cooldowns[(int)faction][(int)shipType];
    }

    /// <summary>
    /// Passing the check also consumes the cooldown, because lastFired moves to now. For example,
    /// with a cooldown of 2, a call at t=5 passes and the next one passes only after t=7.
    /// </summary>
    public bool checkAndFireWeaponCooldown(float weaponCooldown) { //use this to determine if a weapon that is inheriting this ship can fire
        float timeElapsedSecond = Time.time - lastFired;
        if (timeElapsedSecond > weaponCooldown) {
            lastFired = Time.time;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Compares elapsed milliseconds with cloneExpireTime. With 5000 ms, a clone born at t=10
    /// expires just after t=15.
    /// </summary>
    public bool cloneHasExpired() {
        float timeElapsedSecond = Time.time - birthTime;
        float timeElapsedInMilli = timeElapsedSecond * 1000;
        return (timeElapsedInMilli > cloneExpireTime);
    }

    //used by weapons to figure out ship kills
    public float getHealth() {
        return currentHealth;
    }

    //used by weapons to determine if a ship is still alive or not
    public bool isAlive() {
        return (currentHealth > 0);
    }

    /// <summary>
    /// In networked play the client treats player 2 as its own side and the server treats player 1
    /// as its own. Local games use player 1 as own. Clones then get the translucent purple tint.
    /// </summary>
    internal void SetMat() {
        if (MainScript.IsNetworkedGame()) {
            if (Network.isClient) {
                if (player.playerNumber == 2) {
                    model.renderer.material = matYou;
                }
                else {
                    model.renderer.material = matEnemy;
                }
            }
            if (Network.isServer) {
                if (player.playerNumber == 1) {
                    model.renderer.material = matYou;
                }
                else {
                    model.renderer.material = matEnemy;
                }
            }
        }
        else {
            if (player.playerNumber == 1) {
                model.renderer.material = matYou;
            }
            if (player.playerNumber == 2) {
                model.renderer.material = matEnemy;
            }
        }
        if (isClone) {
            Color tintColor = new Color(.5f, 0, 1, .3f);
            model.renderer.material.SetColor("_TintColor", tintColor);
        }
    }

    /// <summary>
    /// Every ten seconds, if z lies outside -12 to 12, the drift sign is flipped. The sideways move
    /// happens only while z is strictly inside that band, along the ship's local left.
    /// </summary>
    internal void Drift() {
        if (Time.time > driftChangeTimer) {
            if (cachedTransform.position.z > 12 || cachedTransform.position.z < -12) {
                if (drift > 0)
                    drift = -Mathf.Abs(drift);
                else
                    drift = Mathf.Abs(drift);
            }
            driftChangeTimer = Time.time + driftChangeDelay;
        }
        if (cachedTransform.position.z < 12 && cachedTransform.position.z > -12)
            cachedTransform.Translate(Vector3.left * Time.deltaTime * drift); //slowly drift ship
        
    }

    /// <summary>
    /// Removes the ship from its player's ships. Networked copies owned by another peer play the
    /// death explosion here instead of in Update, with drops for non-mothership ships and a large
    /// explosion for Big ships. Minions, clones and shutdown are skipped.
    /// </summary>
    void OnDestroy() {
        if (player && player.ships.ContainsKey(shipId)) {
            player.ships.Remove(shipId);
        }
        if (MainScript.IsNetworkedGame()) {//CLIENT SIDE
            if (networkView != null && !networkView.isMine && !shuttingDown && !main.isShuttingDown && !name.Contains("Minion") && !isClone) {
                //if we're not a clone, play an explosion sound
                if (name.Contains("Mothership")) {
                    Instantiate(Resources.Load("ExplosionMega"), cachedTransform.position, cachedTransform.rotation);
                }
                else if (this.skill == PlayerScript.skill.Big) {
                    Instantiate(Resources.Load("ExplosionLarge"), cachedTransform.position, cachedTransform.rotation);
                    dropBonus();
                }
                else {
                    Instantiate(Resources.Load("Explosion"), cachedTransform.position, cachedTransform.rotation);
                    dropBonus();
                }
                if (sfxScript)
                    sfxScript.Play("NormalExplosion", cachedTransform.position);
            }
        }
        if (pe_heal != null) {
            if (pe_heal.particleEmitter != null) {
                pe_heal.particleEmitter.emit = false;
            }
            // The heal effect is destroyed after a delay so its particles can fade.
            Object.Destroy(pe_heal, 3);
        }
        // Clones end here, so they give no rewards and change no counts.
        if (isClone) { return; }
        if (player) {
            // Outside scenarios, every kill gives the enemy 2 energy and 3 metal plus a faction
            // bonus. A pirate enemy gets 6 metal and 2 energy, an alliance enemy 4 energy and 3
            // metal, an exile enemy 3 energy and 4 metal.
            if (!player.main.scenarioFlag) {
                if (player.enemy.pirate) player.enemy.metal += 3;
                if (player.enemy.alliance) player.enemy.energy += 2;
                if (player.enemy.exile) { player.enemy.energy += 1; player.enemy.metal += 1; }
                player.enemy.energy += 2;
                player.enemy.metal += 3;
            }
            player.DecShipCount(skill);
            // Minion deaths still lower the ship count but do not count as kills or losses.
            if (!name.Contains("Minion")) {
                player.enemy.shipsKilled++;
                player.shipsLost++;
            }
        }
    }

    public float getTotalHealth() {
        return currentHealth;
    }

    /// <summary>
    /// While already shielded, new shields are ignored, so the first shielder's amount stays in
    /// force until unShield.
    /// </summary>
    public void shield(ShipScript s, float amount) {
        if (isShielded) return;
        shieldAmount = amount;
        isShielded = true;
        shielder = s;
    }

    public void unShield() {
        if (!isShielded) return;
        isShielded = false;
        shielder = null;
        shieldAmount = 0;
    }

    /// <summary>
    /// Minions and full-health ships are not healed, and non-positive amounts are ignored. The
    /// particle object is created lazily and destroyed after 10 seconds regardless; once destroyed,
    /// the next heal makes a new one.
    /// </summary>
    public void heal(float amount) {
        if (isMinion) return;
        if (currentHealth >= maxHealth) {
            return;
        }
        else if (amount <= 0) {
            return;
        }
        if (pe_heal == null) {
            if (cachedTransform != null) {
                pe_heal = (GameObject)Instantiate(Resources.Load("AOEHealPEPrefab"), cachedTransform.position, cachedTransform.rotation);
                Object.Destroy(pe_heal, 10);
            }
        }
        if (pe_heal != null) {
            pe_heal.particleEmitter.emit = true;
        }
        pe_heal_timer = Time.time + 3;
        if (currentHealth < maxHealth) {
            // totalRepaired counts the truncated requested amount, not the amount actually
            // applied. Healing 20 at 95/100 adds 20 to the total, while health is clamped to 100.
            player.totalRepaired += (int)amount;
            currentHealth += amount;
            healthBarTimer = Time.time + healthBarTimerDelay;
        }
        if (currentHealth > maxHealth)
            currentHealth = maxHealth;
    }

    public void damage(float amount, bool bypass = false)
    {
        // On a copy owned by another peer, damage is not applied locally; it is forwarded to the
        // other peers as rpc_damage unless bypass is set.
        if (MainScript.IsNetworkedGame() && networkView != null && !networkView.isMine && !bypass)//usually only when damage already passed through the client, and the server is sharing with clients
        {
            player.CallRPC("rpc_damage", RPCMode.Others, shipId, amount);
        }
        else
        {
            // Any damage counts as combat and resets the out-of-combat timer.
            if (cachedTransform == null || isMinion || amount <= 0)
                return;
            lastCombat = Time.time;
            // The multiplier starts at 1, dread adds to it, last stand subtracts, and it never
            // drops below zero. For example, 40 damage while dreaded at 1.5 becomes 100; a 0.5
            // shield then halves that to 50.
            float dmgMult = 1;
            if (isDreaded())
                dmgMult += dreadValue;
            if (isLastStanded())
                dmgMult -= lastStandValue;
            if (dmgMult < 0) dmgMult = 0;
            amount *= dmgMult;
            if (isShielded)
                amount *= 1 - shieldAmount;
            // Last stand never lets a hit kill. At 30 health, an adjusted hit of 60 becomes 29,
            // leaving 1, and the player's lastStandSave flag is set.
            if (isLastStanded() && currentHealth - amount <= 0) {
                amount = currentHealth - 1;
                player.lastStandSave = true;
            }
            currentHealth -= amount;
            if (!isClone && !isMinion && !name.Contains("Mothership")) {
                Instantiate(Resources.Load("OnHitSparkles"), cachedTransform.position, cachedTransform.rotation);
            }
        }
    }

    /// <summary>
    /// Names containing Sapper are immune. A local call in a networked game is mirrored to the
    /// other peer through the player; the remote call passes isRemote to avoid sending it back.
    /// </summary>
    public void EMPEffect(float duration, bool isRemote = false) {
        if (name.Contains("Sapper")) {
            return;
        }
        EMPTime = Time.time + duration;
        if (isRemote == false) {
            if (Network.isClient || Network.isServer) {
                player.remote_emp(this.shipId, duration);
            }
        }
    }

    /// <summary>
    /// Sets the end time and the modifier value. Only the duration is sent to the other peer.
    /// </summary>
    public void BerserkEffect(float duration, float cooldownMod, bool isRemote = false) {
        BerserkTime = Time.time + duration;
        this.berserkValue = cooldownMod;
        if (isRemote == false) {
            if (Network.isClient || Network.isServer) {
                player.remote_berserk(this.shipId, duration);
            }
        }
    }

    public void DreadEffect(float duration, float dreadMod, bool isRemote = false) {
        DreadTime = Time.time + duration;
        this.dreadValue = dreadMod;
        if (isRemote == false) {
            if (Network.isClient || Network.isServer) {
                player.remote_dread(this.shipId, duration);
            }
        }
    }

    public void LastStandEffect(float duration, float lastStandMod, bool isRemote = false) {
        LastStandTime = Time.time + duration;
        this.lastStandValue = lastStandMod;
        if (isRemote == false) {
            if (Network.isClient || Network.isServer) {
                player.remote_laststand(this.shipId, duration);
            }
        }
    }

    /// <summary>
    /// True only when this ship's target is being pulled by this very ship.
    /// </summary>
    public bool isPulling() {
        if (target != null && target.isBeingPulled && target.puller != null
            && target.puller == this)
            return true;
        return false;
    }

    /// <summary>
    /// The delay is added to Time.time in seconds. Update then pushes the ship by amount units per
    /// second along direction.
    /// </summary>
    public void KnockBack(float amount, float msDelay, Vector3 direction) {
        KnockBackTimer = Time.time + msDelay;
        KnockBackAmount = amount;
        KnockBackDirection = direction;
    }

    public void Gravitate(int amount, float msDelay, Vector3 direction)
    {
        GravityTimer = Time.time + msDelay;
        GravityAmount = amount;
        GravityDirection = direction;
    }

    /// <summary>
    /// Big ships resist unless ignoreBigCheck is set. Only a local, checked call is mirrored over
    /// the network.
    /// </summary>
    public void mutiny(bool isRemote = false, bool ignoreBigCheck = false) {
        if (this.skill == PlayerScript.skill.Big && ignoreBigCheck == false)
            return; //can't mutiny big ships
        if (ignoreBigCheck == false && isRemote == false) {
            if (Network.isClient || Network.isServer) {
                player.remote_mutiny(this.shipId);
            }
        }
        //Remove ship from old player
        target = null;
        // The name's "PlayerN" part is switched to the enemy's number. The ship must leave the old
        // player's list and counts before player is reassigned.
        name = name.Replace("Player" + player.playerNumber, "Player" + (player.enemy.playerNumber));
        player.ships.Remove(shipId);
        player.DecShipCount(skill);
        //Mutiny that ship to player
        player = player.enemy;
        player.AddShipCount(skill);
        player.ships.Add(shipId, this);
        // Every ship on both sides that was targeting this ship drops it.
        foreach (KeyValuePair<int, ShipScript> s in player.ships) {
            ShipScript ship = s.Value;
            if (ship != null && ship.target == this)
                ship.target = null;
        }
        foreach (KeyValuePair<int, ShipScript> s in player.enemy.ships) {
            ShipScript ship = s.Value;
            if (ship != null && ship.target == this)
                ship.target = null;
        }
        // Pull and shield links are broken, and the puller and shielder lose their target, so no
        // cross-side effects carry over.
        mothership = player.mothership;
        weapon.mutiny();
        this.isBeingPulled = false;
        if (puller != null) puller.target = null;
        puller = null;
        if (shielder != null) shielder.target = null;
        shielder = null;
        this.isShielded = false;
        player.main.sfxScript.Play("CastMutiny", cachedTransform.position);
        SetMat();
    }

    public void SetDummy() {
        dummy = true;
    }

    public void IsDummy() {
    }

    public bool isDestroyerShip() {
        return isDestroyer;
    }
    
    /// <summary>
    /// The writer and the reader must serialize the same sixteen values in the same order, or every
    /// later field is read wrong.
    /// </summary>
    void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info) {
        if (stream.isWriting) { //we only have a server so the only one that would write should be the server
            int shipId = this.shipId;
            int targetShipId = -1;
            if (target) targetShipId = target.shipId;
            int nPlayerNumber = 0;
            if (player) nPlayerNumber = player.playerNumber;
            // Health is sent as an int, so fractions are lost.
            int currentHealth = (int)this.currentHealth;//hard to sync floats so converting to an int
            int maxHealth = (int)this.maxHealth;
            // Position and rotation are scaled by 1000 and truncated to ints. For example, x =
            // 12.3456 is sent as 12345 and read back as 12.345.
            int nCpx = (int)(this.transform.position.x * 1000);
            int nCpy = (int)(this.transform.position.y * 1000);
            int nCpz = (int)(this.transform.position.z * 1000);
            int nCrx = (int)(this.transform.rotation.x * 1000);
            int nCry = (int)(this.transform.rotation.y * 1000);
            int nCrz = (int)(this.transform.rotation.z * 1000);
            int nCrw = (int)(this.transform.rotation.w * 1000);
            bool pe = false;
            int pullerId = -1;
            if (puller) pullerId = puller.shipId;
            if (thrusters) pe = thrusters.enableEmission;
            bool attacking = nAttacking;
            bool isClone = this.isClone;
            stream.Serialize(ref isClone);
            stream.Serialize(ref shipId);
            stream.Serialize(ref targetShipId);
            stream.Serialize(ref attacking);
            stream.Serialize(ref pe);
            stream.Serialize(ref pullerId);
            stream.Serialize(ref nPlayerNumber);
            stream.Serialize(ref currentHealth);
            stream.Serialize(ref maxHealth);
            stream.Serialize(ref nCpx);
            stream.Serialize(ref nCpy);
            stream.Serialize(ref nCpz);
            stream.Serialize(ref nCrx);
            stream.Serialize(ref nCry);
            stream.Serialize(ref nCrz);
            stream.Serialize(ref nCrw);
        }
        else { //for receiving
            int nPlayerNumber = 0;
            int currentHealth = 0;
            int maxHealth = 0;
            int nCpx = 0;
            int nCpy = 0;
            int nCpz = 0;
            int nCrx = 0;
            int nCry = 0;
            int nCrz = 0;
            int nCrw = 0;
            int nShipId = -1;
            bool isClone = false;
            int targetShipId = -1;
            bool nAttacking = false;
            bool pe = false;
            int nPuller = -1;

            stream.Serialize(ref isClone);
            stream.Serialize(ref nShipId);
            stream.Serialize(ref targetShipId);
            stream.Serialize(ref nAttacking);
            stream.Serialize(ref pe);
            stream.Serialize(ref nPuller);
            stream.Serialize(ref nPlayerNumber);
            stream.Serialize(ref currentHealth);
            stream.Serialize(ref maxHealth);
            stream.Serialize(ref nCpx);
            stream.Serialize(ref nCpy);
            stream.Serialize(ref nCpz);
            stream.Serialize(ref nCrx);
            stream.Serialize(ref nCry);
            stream.Serialize(ref nCrz);
            stream.Serialize(ref nCrw);

            // Health and thruster state apply at once. Position, rotation and the ids are stored
            // for the remote branch of Update to use.
            if (thrusters) thrusters.enableEmission = pe;
            this.nPlayerNumber = nPlayerNumber;
            this.currentHealth = currentHealth;
            this.maxHealth = maxHealth;
            nPosition = new Vector3((float)nCpx * .001f, (float)nCpy * .001f, (float)nCpz * .001f);
            nRotation = new Quaternion((float)nCrx * .001f, (float)nCry * .001f, (float)nCrz * .001f, (float)nCrw * .001f);
            this.nShipId = nShipId;
            nTargetId = targetShipId;
            this.nAttacking = nAttacking;
            this.nPuller = nPuller;
            this.isClone = isClone;
        }
    }

    /// <summary>
    /// Flags shutdown so OnDestroy skips its client-side effects when the application exits.
    /// </summary>
    void OnApplicationQuit() {
        shuttingDown = true;
    }
}
