/*
 * Drives the player character each frame. Update reads mouse and keyboard input to jump, attack,
 * throw the spear or block. UpdateState then picks the state and crossfades an animation whose
 * name is built from the action, the facing value and a weapon suffix. FixedUpdate moves the
 * CharacterController with gravity and sprint speed, and plays out the knockback that DamagePlayer
 * sets up. Trigger callbacks start cutscenes, monologues, camera area changes and enemy spawns,
 * and keep track of a nearby enemy as the target. The inCutscene flag gates movement, attacks and
 * the health bar, and animationPlaying stops new animations until AnimationDone clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    [Header("Constitution")]
    public float health = 10f;
    public GameObject splatter;
    [Space(10)]
    [Header("Movement")]
    public  float speed = 1f;
    public float sprintSpeed = 1.5f;
    public float jumpTime = 1f;
    public float jumpPower = 1f;
    public float speedWhileAttacking = 0.5f;
    public float throwSpeed = 1f;
    public bool inCutscene = true;
    /// <summary>
    /// 1 means facing right and 0 means facing left; the number goes straight into animation names
    /// such as "Player_Idle_1_Axe".
    /// </summary>
    public int facing = 1;
    public AudioSource overworldFeet;
    public AudioSource underworldFeet;
    public GameObject overworld;
    public GameObject underworld;

    [Space (10)]
    public AudioSource playerHit;
    public AudioSource playerDied;
    public AudioSource weaponSwing;

    [Header("Weapons")]
    public Weapon[] weapons;
    public GameObject spear_right;
    public GameObject spear_left;

    [Space(10)]
    [Header("Dynamic")]
    public eState state;
    public enum eState
    {
        idle = 0,
        move = 1,
        lightAttack = 2,
        heavyAttack = 3,
        knockback = 4
    };
    public eWeapon weapon;
    /// <summary>
    /// These values double as indexes into weapons.
    /// </summary>
    public enum eWeapon
    {
        none = 0,
        axe = 1,
        spear = 2,
        sword = 3,
    }; 

    public Enemy enemy;

    /// <summary>
    /// Set while blocking and for one second after each hit; DamagePlayer ignores damage while it
    /// is true.
    /// </summary>
    public bool invincible;
    public float movement;
    public float blockDuration = 1f;
    public float blockCooldown = 1f;
    public bool inRange;
    public Enemy target;
    public bool area03Activated;
    /// <summary>
    /// Time.time when the current block began; Update compares it with blockDuration.
    /// </summary>
    public float blockStart;
    /// <summary>
    /// Time.time when the last block ended; a new block waits until blockCooldown has passed after
    /// it.
    /// </summary>
    public float blockDone;
    public bool greenTaken;
    public bool bossSpawned;

    private float gravity = 9.87f;

    [HideInInspector] public CharacterController control;
    private Animator anim;
    private CutScenes cutScene;
    private CameraMove cameraMove;
    private DialogueManager dialogueManager;
    private SpriteRenderer rend;
    private Stage_One stage_one;
    private DecisionManager decisionManager;

    private AudioSource footsteps;
    private float verticalSpeed;
    private float dirHeld;
    /// <summary>
    /// Names of triggers already handled, so each Cutscene or Monologue trigger fires only once per
    /// scene load.
    /// </summary>
    private List<string> playedCutscenes = new List<string>();
    public bool dead;

    // Character Controller Variables
    private bool jumping;
    private float jumpCounter;
    private float defaultSpeed;
    private int weaponIdx;
    private float currentDelay;
    /// <summary>
    /// Set by CurrentWeapon from the weapon enum and read by the input checks, AdjustRange and
    /// AttackTarget.
    /// </summary>
    private Weapon current;
    /// <summary>
    /// While true, UpdateState plays no new animation and Move keeps facing fixed.
    /// </summary>
    private bool animationPlaying;
    private bool lightAttack;
    private bool blocking;

    /// <summary>
    /// Knockback state set by KnockBackPlayer and consumed by KnockUp each physics step.
    /// </summary>
    private Vector3 knockbackVelocity;
    private float knockupPeak;
    private bool increasingHeight = true;
    private float doneTime;

    // Damages player, initiates knockback
    public void DamagePlayer(Enemy damageDealer)
    {
        // If Player is invincible, don't damage
        if (invincible) return;

        // Example: with health 10 and attackDamage 3, health drops to 7 and the bar is set to 0.7.
        health -= damageDealer.attackDamage;

        // Update Healthbar
        HealthBarHandler.SetHealthBarValue(health / 10f);
        StartCoroutine(HealthBarHandler.HealthBarTakeDamage());

        // Splatter Effect
        GameObject spatter = Instantiate(splatter, transform.position, Quaternion.identity);
        // Parents the splatter under the scene object named "Environment", so that object must
        // exist.
        spatter.transform.SetParent(GameObject.Find("Environment").transform);

        // A lethal hit skips knockback, the hit sound and the damage flash.
        if (health <= 0)
        {
            Die();
            return;
        }

        // Knockback
        KnockBackPlayer(damageDealer, transform.position, damageDealer.transform.position);

        // Play sound
        playerHit.Play();

        // Coroutine for flashing damage
        StartCoroutine("DamageColor");
    }

    public void Die()
    {
        animationPlaying = true;
        dead = true;
        inCutscene = true;

        // The death animation name uses facing and always takes the "_None" suffix.
        anim.CrossFade("Player_Death_" + facing + "_None", 0f);

        playerDied.Play();

        // The scene reloads only before the boss has spawned.
        if (!bossSpawned) StartCoroutine("Restart");
    }

    public void SwingWeapon()
    {
        weaponSwing.Play();
    }

    // *************************************************************************
    private void Awake()
    {
        // References are cached once. The FindObjectOfType calls take one instance of each manager
        // from the scene.
        control = GetComponent<CharacterController>();
        anim = GetComponent<Animator>();
        cutScene = FindObjectOfType<CutScenes>();
        cameraMove = FindObjectOfType<CameraMove>();
        dialogueManager = FindObjectOfType<DialogueManager>();
        rend = GetComponent<SpriteRenderer>();
        stage_one = FindObjectOfType<Stage_One>();
        decisionManager = FindObjectOfType<DecisionManager>();
        footsteps = overworldFeet;
        // Stores the inspector speed so that sprinting, attacking and blocking can later restore
        // it.
        defaultSpeed = speed;
        dead = false;
    }

    private void Start()
    {
        HealthBarHandler.SetHealthBarValue(health/10f);
    }

    private void Update()
    {
        Jump();

        // Branch order sets the controls. A left click gives a light attack with any weapon except
        // None and Sword, and a heavy attack with Sword. A right click gives a heavy attack with
        // Axe, throws the Spear, and blocks with Sword. current comes from the previous frame's
        // CurrentWeapon call.
        if (!inCutscene && !blocking && Input.GetMouseButtonDown(0) && current.gameObject.name != "None" && current.gameObject.name != "Sword") Attack(true);
        else if (!inCutscene && !blocking && Input.GetMouseButtonDown(0) && current.gameObject.name == "Sword") Attack(false);
        else if (!inCutscene && !blocking && Input.GetMouseButtonDown(1) && current.gameObject.name == "Axe") Attack(false);
        else if (!inCutscene && !blocking && Input.GetMouseButtonDown(1) && current.gameObject.name == "Spear") ThrowSpear();
        else if (!inCutscene && Time.time > blockDone + blockCooldown && !animationPlaying && Input.GetMouseButtonDown(1) && current.gameObject.name == "Sword") Block(true);
        else if (!inCutscene && blocking)
        {
            // A block ends on right-button release or after blockDuration. For example, with
            // duration 1 and cooldown 1, a block started at t=5 ends by t=6, and the next one is
            // allowed after t=7.
            if (Input.GetMouseButtonUp(1) || Time.time > blockStart + blockDuration)
            {
                if (current.gameObject.name == "Sword") Block(false);
            }
        }

        // Runs after input handling, so a state that Attack sets this frame is animated in the
        // same frame.
        UpdateState();
        Teleport();
    }

    private void FixedUpdate()
    {
        // Movement and knockback use the physics step; Update handles input and animation.
        Move();
        KnockUp();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Each Cutscene trigger plays the cutscene named after the trigger object, the first time
        // only.
        if (other.tag == "Cutscene")
        {
            if (!playedCutscenes.Contains(other.name))
            {
                cutScene.Play(other.name, true);
                playedCutscenes.Add(other.name);
            }
        }

        else if (other.tag == "TriggerArea")
        {
            for (int x = 0; x < cameraMove.areaNames.Length; x++)
            {
                // FoundEdge sets area03Activated before its first yield, so later loop passes and
                // later entries don't start it again.
                if (!area03Activated && other.name == "Area03") StartCoroutine(FoundEdge(other.gameObject));

                if (other.name == cameraMove.areaNames[x])
                {
                    // Points the camera at the area whose name matches the trigger and asks it to
                    // move there.
                    cameraMove.index = x;
                    cameraMove.interpolate = true;
                    break;
                }
            }
        }

        else if (other.tag == "DetectionZone")
        {
            // Needs an Enemy on the detection zone or on one of its parents.
            if (other.GetComponentInParent<Enemy>().enemyType == Enemy.eType.vert)
            {
                other.GetComponentInParent<Enemy>().ChangePose();
            }
        }

        else if (other.tag == "Monologue")
        {
            if (!playedCutscenes.Contains(other.name))
            {
                // The name is recorded before matching, so every Monologue trigger is used up on
                // first entry, even when no branch matches.
                playedCutscenes.Add(other.name);
                if (other.name == "Parkour") // Monologue to tutorials whole spear idea
                {
                    stage_one.parkourMono = true;
                }

                else if (other.name == "Bridge") // Spawn first enemy
                {
                    decisionManager.StartDecisions(0);
                    enemy.SpawnEnemy("CartoonViking01", 64.81f, 0.85f, 0);
                }

                else if (other.name == "Trials") // Spawn WorldPortals to start trial
                {
                    StartCoroutine(stage_one.Trials());
                }

                else if (other.name == "Valhalla") // Underworld second set: Continue or end game
                {
                    stage_one.valhallaChoice = true;
                }
            }
        }

        else if (other.tag == "CartoonViking")
        {
            // Example: player at x=5, current target at x=8 (distance 3), new enemy at x=3
            // (distance 2). Since 2 ≤ 3, the new enemy becomes the target; ties also switch.
            inRange = true;
            if (target == null) target = other.GetComponent<Enemy>();
            else
            {
                float currentDist = target.transform.position.x - transform.position.x;
                float enemyDist = other.transform.position.x - transform.position.x;

                // Switches to the new enemy when it is at least as near as the current target on the x-axis
                if (Mathf.Abs(enemyDist) <= Mathf.Abs(currentDist)) target = other.GetComponent<Enemy>();
            }
        }

        else if (other.gameObject.name == "KillZone")
        {
            Die();
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "CartoonViking")
        {
            // Refills the target while an enemy stays inside, for instance after the previous
            // target became null.
            if (target == null) target = other.GetComponent<Enemy>();
        }
    }
    private void OnTriggerExit(Collider other)
    {
        // Leaving any CartoonViking trigger clears inRange; target is left as it was.
        if (other.tag == "CartoonViking") inRange = false;
    }

    void Move()
    {
        if (inCutscene) // No movement when in cutscene
        {
            // The idle animation is skipped when dead, so the death animation keeps playing.
            if (!dead) anim.CrossFade("Player_Idle_" + facing + CurrentWeapon(), 0f);

            // During cutscenes only gravity moves the player.
            control.Move(Vector3.down * gravity * Time.deltaTime);

            footsteps.mute = true;
            return;
        }

        // Change footsteps based on world
        if (overworld.activeSelf && !overworldFeet.isPlaying)
        {
            // A world switch swaps the footstep source. The isPlaying check restarts a source only
            // when it has stopped, and footsteps then points at it so later mute and pitch changes
            // reach it.
            underworldFeet.Stop();
            overworldFeet.Play();
            footsteps = overworldFeet;
        }

        else if (underworld.activeSelf && !underworldFeet.isPlaying)
        {
            overworldFeet.Stop();
            underworldFeet.Play();
            footsteps = underworldFeet;
        }

        // Sprinting applies only in the move state and never while blocking. In attack states
        // speed stays at speedWhileAttacking.
        if (!blocking && state == eState.move && Input.GetKey(KeyCode.LeftShift))
        {
            speed = sprintSpeed;
            footsteps.pitch = 1.2f;
        }

        else if (!blocking && (state == eState.idle || state == eState.move) && !Input.GetKey(KeyCode.LeftShift))
        {
            speed = defaultSpeed;
            footsteps.pitch = 1;
        }

        // Checks if player is jumping for gravity
        if (jumping) verticalSpeed = 0;
        else if (!jumping && !control.isGrounded) verticalSpeed -= gravity * Time.deltaTime;
        else if (!jumping && control.isGrounded) verticalSpeed = -(gravity / 2f);

        // Movement and facing direction
        dirHeld = Input.GetAxis("Horizontal");
        // Facing is locked while an animation plays, so attacks and blocks keep their direction.
        if (dirHeld > 0 && !animationPlaying) facing = 1;
        else if (dirHeld < 0 && !animationPlaying) facing = 0;
        movement = Input.GetAxis("Horizontal");

        // Apply Movement
        Vector3 verticalMove = new Vector3(0, verticalSpeed, 0);
        Vector3 horizontalMove = transform.right * movement;

        // verticalSpeed comes from the lines above. It is zero while jumping, because Jump lifts
        // the player directly. It loses gravity per second while airborne, and is a fixed
        // −gravity/2 when grounded so the controller keeps pressing on the floor. Example
        // horizontal step: axis 1 and speed 1.5 at deltaTime 0.02 give 0.03 units.
        control.Move(speed * Time.deltaTime * horizontalMove + verticalMove * Time.deltaTime);
    }

    void Jump()
    {
        // Jumps outside of cutscenes, otherwise handles dialogue input
        if (!inCutscene)
        {
            // Checks if input key was pressed and that the player is on the ground
            if (Input.GetKeyDown(KeyCode.Space) && control.isGrounded && !jumping)
            {
                // A jump starts only when grounded, and jumpTime seconds of lift become available.
                jumping = true;
                jumpCounter = jumpTime;
                control.Move(Vector3.up * jumpPower);
            }

            // Continues moving up until jump time reaches 0
            if (Input.GetKey(KeyCode.Space) && jumping)
            {
                // Holding Space lifts by jumpPower each frame, not scaled by time, until
                // jumpCounter runs out. Releasing Space ends the jump early.
                if (jumpCounter > 0)
                {
                    control.Move(Vector3.up * jumpPower);
                    jumpCounter -= Time.deltaTime;
                }
                else jumping = false;
            }
            else jumping = false;
        }
        else
        {
            // In cutscenes this resets state, speed and animationPlaying every frame.
            AnimationDone();
            if (Input.GetKeyDown(KeyCode.Space))
            {
                // Space advances the dialogue; the return skips the Escape check in the same
                // frame.
                dialogueManager.DisplayNextSentence();
                return;
            }

            if (Input.GetKeyDown(KeyCode.Escape))
                dialogueManager.EndDialogue();
        }
    }

    void Attack(bool lightAttack)
    {
        // Attacks are ignored until the previous cooldown ends. With attackSpeed 1, a light attack
        // blocks new attacks for 0.5 s and a heavy attack for 1 s.
        if (Time.time < currentDelay) return;

        // The slowdown lasts until AnimationDone restores defaultSpeed.
        speed = speedWhileAttacking;

        if (lightAttack)
        {
            state = eState.lightAttack;
            currentDelay = Time.time + (current.attackSpeed / 2);
        }
        else
        {
            state = eState.heavyAttack;
            currentDelay = Time.time + current.attackSpeed;
        }

        // Kept so that AttackTarget passes the matching attack type to the weapon.
        this.lightAttack = lightAttack;
    }

    private void UpdateState()
    {
        // The health bar is hidden during cutscenes.
        HealthBarHandler.HealthBarActive(!inCutscene);

        // Updates player only if cutscene is not happening
        if (inCutscene) return;

        // Only switches to idle or running status if attack states are not attack states
        if (state != eState.lightAttack && state != eState.heavyAttack && state != eState.knockback)
        {
            // Attack and knockback states persist here; only AnimationDone or the end of knockback
            // returns them to idle.
            if (dirHeld == 0) // Not pressing any buttons and is idle
            {
                state = eState.idle;
                footsteps.mute = true;
            }
            else // Pressing a button that causes movement
            {
                state = eState.move;

                // Footsteps are muted while airborne.
                if (control.isGrounded) footsteps.mute = false;
                else footsteps.mute = true;
            }
        }

        // Plays corresponding animation
        string currentWeapon = CurrentWeapon(); // String of weapon
        // Runs after CurrentWeapon has refreshed current, so the hitbox matches the weapon just
        // resolved.
        AdjustRange(current);
        // While an animation plays, the state is not animated again, so an attack doesn't restart
        // every frame.
        if (animationPlaying) return;
        switch (state)
        {
            case eState.idle:
                anim.CrossFade("Player_Idle_" + facing + currentWeapon, 0f);
                break;
            case eState.move:
                anim.CrossFade("Player_Run_" + facing + currentWeapon, 0f);
                break;
            case eState.lightAttack:
                anim.CrossFade("Player_Light_" + facing + currentWeapon, 0f);
                animationPlaying = true;
                break;
            case eState.heavyAttack:
                // A heavy attack starts with the Prepare animation.
                anim.CrossFade("Player_Prepare_" + facing + currentWeapon, 0f);
                animationPlaying = true;
                break;
            case eState.knockback:
                anim.CrossFade("Player_BackOff_" + facing + CurrentWeapon(), 0f);
                animationPlaying = true;
                break;
        }
    }

    void Teleport()
    {
        if (Input.GetKeyDown(KeyCode.B))
        {
            // The CharacterController is disabled so it doesn't overwrite the new position, and
            // then it is enabled again. B moves the player to (40,1,0) and C to (71,1,0).
            control.enabled = false;
            transform.position = new Vector3(40, 1, 0);
            control.enabled = true;
            return;
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            control.enabled = false;
            transform.position = new Vector3(71, 1, 0);
            control.enabled = true;
        }
    }

    /// <summary>
    /// Besides returning the animation suffix, this sets weaponIdx and current from the weapon
    /// enum.
    /// </summary>
    private string CurrentWeapon()
    {
        //Used in animations
        string currentWeapon;

        // Corresponds current weapon with type
        switch(weapon)
        {
            case eWeapon.axe:
                currentWeapon = "_Axe";
                weaponIdx = (int)eWeapon.axe;
                current = weapons[weaponIdx];
                break;
            case eWeapon.spear:
                currentWeapon = "_Spear";
                weaponIdx = (int)eWeapon.spear;
                current = weapons[weaponIdx];
                break;
            case eWeapon.sword:
                currentWeapon = "_Sword";
                weaponIdx = (int)eWeapon.sword;
                current = weapons[weaponIdx];
                break;
            // Any value that isn't axe, spear or sword falls back to weapons[0].
            default:
                currentWeapon = "_None";
                weaponIdx = (int)eWeapon.none;
                current = weapons[weaponIdx];
                break;
        }

        return currentWeapon;
    }
    /// <summary>
    /// Sizes the player's BoxCollider to the weapon's range and mirrors its centre for left facing.
    /// For example, a centre of (0.8,0,0) becomes (−0.8,0,0).
    /// </summary>
    private void AdjustRange(Weapon current)
    {
        // Adjust the size of collider for weapon
        GetComponent<BoxCollider>().size = current.attackRangeSize;

        // Adjust the center of collider for facing direction for weapon
        if (facing == 1) GetComponent<BoxCollider>().center = current.attackRangeCenter;
        else
        {
            Vector3 newCenter = current.attackRangeCenter;
            newCenter.x *= -1; // Reverses center value x
            GetComponent<BoxCollider>().center = newCenter;
        }
    }

    private void KnockBackPlayer(Enemy enemy, Vector3 currentPos, Vector3 enemyPos)
    {
        // Get Vector between player and enemy that is applied attack
        Vector3 plyrEnemyVect = currentPos - enemyPos;
        // Only the sign of x is kept, so a hit pushes by a fixed amount away from the enemy; equal
        // x values push toward −x. Example: player x=3, enemy x=5 gives −1. y is replaced below.
        plyrEnemyVect.x = plyrEnemyVect.x > 0 ? 1 : -1; // Normalize x value

        Vector3 velocity = plyrEnemyVect * enemy.dealtSpeed; // Applied on x-axis
        // The lift starts at half of dealtHeight; KnockUp raises it toward the full height.
        float jumpVelocity = enemy.dealtHeight / 2; // Velocity of jump on y-axis
        velocity.y = jumpVelocity;

        // Apply Velocity Vector
        knockupPeak = enemy.dealtHeight;
        increasingHeight = true;
        knockbackVelocity = velocity;
        // The knockback lasts dealtDuration seconds from the moment of the hit.
        doneTime = Time.time + enemy.dealtDuration;
        state = eState.knockback;
    }

    /// <summary>
    /// Each physics step raises the y velocity by 0.1 up to the peak, then lowers it by 0.1 toward
    /// 0. For example, dealtHeight 2 starts y at 1 and reaches 2 after about 10 steps. Move takes
    /// knockbackVelocity as a per-step offset, not scaled by time.
    /// </summary>
    private void KnockUp()
    {
        if (state == eState.knockback && Time.time >= doneTime)
        {
            // When the time is up, AnimationDone releases the animation lock and restores speed.
            state = eState.idle;
            AnimationDone();
        }
        else if (state == eState.knockback && Time.time < doneTime)
        {
            if (increasingHeight)
            {
                if (knockbackVelocity.y < knockupPeak) knockbackVelocity.y += .1f;
                else increasingHeight = false;
            }
            else if (!increasingHeight && knockbackVelocity.y > 0) knockbackVelocity.y -= .1f;

            control.Move(knockbackVelocity);
        }
    }

    /// <summary>
    /// The sprite turns red for 0.2 s, and the player stays invincible for 1 s in total after the
    /// hit.
    /// </summary>
    private IEnumerator DamageColor()
    {
        invincible = true;

        rend.color = new Color(0.5f, 0, 0, 1f);
        yield return new WaitForSeconds(0.2f);
        rend.color = new Color(1f, 1f, 1f, 1f);
        yield return new WaitForSeconds(0.8f);

        invincible = false;
    }

    /// <summary>
    /// Locks the player for 1.5 s, starts Area03's dialogue, and waits until the "DialogueBox"
    /// animator reports IsOpen false before releasing control.
    /// </summary>
    private IEnumerator FoundEdge(GameObject area03)
    {
        area03Activated = true;
        inCutscene = true;
        yield return new WaitForSeconds(1.5f);
        area03.GetComponent<DialogueTrigger>().TriggerDialogue();
        yield return new WaitUntil(() => !GameObject.Find("DialogueBox").GetComponent<Animator>().GetBool("IsOpen"));
        inCutscene = false;

    }

    /// <summary>
    /// Clears the animation lock, restores the base speed and returns to idle; KnockUp and Jump
    /// call it.
    /// </summary>
    private void AnimationDone()
    {
        animationPlaying = false;
        speed = defaultSpeed;
        state = eState.idle;
    }

    /// <summary>
    /// Hits only when an enemy is both in range and targeted. It uses the weapon and attack type
    /// that Attack chose.
    /// </summary>
    private void AttackTarget()
    {
        if (inRange && target != null)
        {
            // Attack in Weapon Class
            current.Attack(target, target.transform.position, transform.position, current, lightAttack);
        }
    }

    void ThrowSpear()
    {
        if (facing == 1)
        {
            Instantiate(spear_right, new Vector3(transform.position.x + 1, transform.position.y, 0), Quaternion.identity);
            // The spear is spawned one unit ahead at z=0, and the weapon becomes none, so the next
            // CurrentWeapon selects weapons[0].
            weapon = eWeapon.none;
        }
        else
        {
            Instantiate(spear_left, new Vector3(transform.position.x - 1, transform.position.y, 0), Quaternion.identity);
            weapon = eWeapon.none;
        }
    }

    void Block(bool isBlocking)
    {
        if (isBlocking)
        {
            invincible = true;
            blocking = true;
            // Move doesn't change speed while blocking, so this fixed speed holds until
            // AnimationDone or an attack changes it.
            speed = 0.75f;
            animationPlaying = true;
            blockStart = Time.time;
            anim.CrossFade("Player_Block_" + facing + "_Sword", 0f);
        }
        else
        {
            invincible = false;
            blocking = false;
            animationPlaying = false;
            // Marks the start of the cooldown checked in Update.
            blockDone = Time.time;
        }
    }
    /// <summary>
    /// Reloads the scene at build index 0 three seconds after death.
    /// </summary>
    IEnumerator Restart()
    {
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene(0);
    }
}
