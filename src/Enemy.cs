/*
 * Runs one enemy as a state machine over idle, move, attack, knockback and death, playing clips
 * whose names are built from the object's tag, the action, facing and currentPose. Update calls
 * UpdateState to choose a state and its clip, while FixedUpdate applies gravity and the knockback
 * arc. Hit is the outside entry point: it lowers health and either schedules Kill one second later
 * or starts knockback, which chains Dazed, ChangePose and BeginMove back into moving. The
 * animationPlaying flag is set when a hit, ready or attack clip starts and cleared by
 * AnimationDone or Dazed, and while it is set the state cannot change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    //types of enemies
    public enum eType
    {
        cartoonViking,
        vert
    }

    //types of worlds
    public enum eWorld
    {
        overworld,
        underworld
    }

    //enemies
    [Header("Enemies")]
    public GameObject[] enemies;
    /// <summary>
    /// Spawned at the enemy's position on every Hit and parented under the object named
    /// Environment.
    /// </summary>
    public GameObject splatter;

    //enemy sounds
    public AudioSource enemyHit;
    public AudioSource enemyDeath;
    public AudioSource weaponSwing;
    
    //enemy stats
    [Header("Enemy Stats")]
    public eType enemyType;
    public eWorld enemyWorld;

    /// <summary>
    /// Kill picks a random entry from this array, and a null entry or an empty array means nothing
    /// is dropped.
    /// </summary>
    public GameObject[] droppedWeapons;
    
    /// <summary>
    /// Hit subtracts from this, and zero or below means death; with 1 health, a 0.5 hit leaves 0.5
    /// and knocks back, and a second 0.5 hit kills.
    /// </summary>
    public float health = 1f;
    public float movementSpeed = 1f;
    public float attackDamage = 1f;
    /// <summary>
    /// Cooldown in seconds, because starting an attack sets attackTimer to Time.time plus this
    /// value.
    /// </summary>
    public float attackSpeed = 1f;
    /// <summary>
    /// Horizontal reach in world units, checked on both sides, so a value of 1 covers
    /// distanceToPlayer from -1 to 1.
    /// </summary>
    public float attackRange = 1f;

    //knockback helper stats
    public bool knockbackable = true;

    [Header("Knockback Stats")]
    public float dealtSpeed = 1f;
    public float dealtDuration = 1f;
    public float dealtHeight  = 1f;
    //a bool to control if the enemy height is increasing or decreasing
    public bool increasingHeight = true;
    
    //states that an enemy can be in
    public enum eState
    {
        idle,
        move,
        attack,
        knockback,
        death
    }

    //dynamic variables
    public int facing = 1;
    /// <summary>
    /// Pose 1 or 2, used in clip names; ChangePose raises it from 1 to 2 and no further, and an
    /// enemy only turns toward the player and starts moving on its own in pose 2.
    /// </summary>
    public int currentPose = 1;
    /// <summary>
    /// Copy of facing taken when an attack starts, so DamagePlayer checks the side the swing was
    /// aimed at.
    /// </summary>
    private int facingAtAttack = 1;
    private float gravity = 9.87f;

    [Header("Dynamic")]
    public eState state;
    /// <summary>
    /// KnockUp moves the enemy only while Time.time is below this value.
    /// </summary>
    public float doneTime;
    private float attackTimer;
    /// <summary>
    /// Applied as a raw displacement on each physics step during knockback, with no deltaTime
    /// scaling.
    /// </summary>
    public Vector3 knockbackVelocity;
    /// <summary>
    /// Upper limit that knockbackVelocity.y climbs toward before it starts to fall.
    /// </summary>
    public float knockbackPeak;
    /// <summary>
    /// Signed horizontal offset from the enemy to the player, positive when the player is to the
    /// right.
    /// </summary>
    public float distanceToPlayer;

    //private variables
    private Player player;
    private CharacterController control;
    private Animator anim;
    private SpriteRenderer rend;
    private Color normalColor;

    /// <summary>
    /// Downward speed built up by Fall, in units per second.
    /// </summary>
    private float verticalSpeed;

    private bool animationPlaying;

    //a method to make an enemy take damage and update to their new state
    public void Hit(float damageAmount)
    {
        health -= damageAmount;
        // The Environment object is looked up by name on every hit.
        Instantiate(splatter, transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Environment").transform);

        //if they die
        if (health <= 0)
        {
            // Death makes Update and FixedUpdate return early, so the enemy stays still while the
            // death clip plays.
            state = eState.death;
            enemyDeath.Play();

            //play death animation
            anim.Play(gameObject.tag + "_Death_" + facing + "_" + currentPose);

            //make the gameObject dissapear after a second
            Invoke("Kill", 1);
        }
        //if they don't die yet
        else
        {
            state = eState.knockback;
            enemyHit.Play();

            //play damage animation
            anim.CrossFade(gameObject.tag + "_Hit_" + facing + "_" + currentPose, 0);

            // Keeps UpdateState from replacing the hit clip until AnimationDone or Dazed clears
            // the flag.
            animationPlaying = true;

            // Dazed starts here and again from AnimationDone if knockback is still the state.
            StartCoroutine("Dazed");
            StartCoroutine("DamageColor");
        }
    }

    //a method to change an enemies pose after dropping a weapon
    public void ChangePose()
    {
        // Pose 2 is the last pose, so Dazed calls BeginMove directly for enemies already in it.
        if (currentPose == 2) return;

        // Plays the Ready clip of the old pose before currentPose is increased.
        anim.CrossFade(gameObject.tag + "_Ready_" + facing + "_" + currentPose, 0);
        animationPlaying = true;

        currentPose++;

        StartCoroutine("BeginMove");
    }

    //a method to spawn other enemy prefabs
    public void SpawnEnemy(string name, float x, float y, float z = 0)
    {
        // Searches the prefabs by name and spawns only the first match, so an unknown name spawns
        // nothing.
        foreach (GameObject enemy in enemies)
        {
            if (enemy.name == name)
            {
                GameObject temp = Instantiate(enemy, new Vector3(x, y, z), Quaternion.identity);
                temp.transform.SetParent(FindObjectOfType<Stage_One>().transform);
                break;
            }
        }
    }

    //a method to play an attack sound for their animation
    public void SwingWeapon()
    {
        weaponSwing.Play();
    }

    //a method to make an enemy disappear
    private void Kill()
    {
        // Clears the player's target so it does not point at a destroyed object.
        if (player.target == this) player.target = null;

        int x = Random.Range(0, droppedWeapons.Length);

        if(droppedWeapons.Length > 0 && droppedWeapons[x] != null)
        {
            GameObject temp = Instantiate(droppedWeapons[x], transform.position, Quaternion.identity);

            // The parent is chosen by enemyWorld, so the drop lands in the same world as the
            // enemy.
            if (enemyWorld == eWorld.overworld) temp.transform.SetParent(GameObject.Find("Overworld").transform);
            else temp.transform.SetParent(GameObject.Find("Underworld").transform);
        }
        

        Destroy(gameObject);
    }

    //called when the animation is done playing
    private void AnimationDone()
    {
        // Once dead, the enemy ignores clip ends and waits for the Kill call that Hit scheduled.
        if(state == eState.death) return;

        // A finished hit clip leads to the daze pause instead of going straight to idle.
        if (state == eState.knockback) StartCoroutine("Dazed");

        else if (state != eState.death)
        {
            animationPlaying = false;
            state = eState.idle;
        }
    }

    //a coroutine to make them idle for a little bit after getting knocked back
    IEnumerator Dazed()
    {
        yield return new WaitForSeconds(0.25f);

        // The enemy may have died during the wait, and reviving it here would undo the death.
        if (state != eState.death)
        {
            animationPlaying = false;
            state = eState.idle;

            // Pose 1 goes through ChangePose, which starts BeginMove itself, and pose 2 starts
            // BeginMove directly.
            if (currentPose != 2) ChangePose();
            else StartCoroutine("BeginMove");
        }
    }

    //a method to flash an entity red
    IEnumerator DamageColor()
    {
        // Dark red for 0.2 seconds, then the colour taken at Start, so a second hit during the flash
        // does not keep the red.
        rend.color = new Color(0.5f, 0f, 0f, 1f);

        yield return new WaitForSeconds(0.2f);
        rend.color = normalColor;
    }

    //a coroutine to make an enemy idle before they start moving
    IEnumerator BeginMove()
    {
        yield return new WaitForSeconds(0.75f);
        if (state != eState.death) state = eState.move;
    }

    //a method to determine an enemies state
    private void UpdateState()
    {
        //gets the relative position of the player
        distanceToPlayer = player.transform.position.x - transform.position.x;

        // The distance is still updated while a clip plays, so DamagePlayer always reads a fresh
        // value.
        if (animationPlaying) return;

        //updates which direction the enemy is facing
        if (distanceToPlayer >= 0 && currentPose == 2) facing = 1;

        else if (distanceToPlayer < 0 && currentPose == 2) facing = 0;

        //if the player is within their attack range
        if (distanceToPlayer >= -attackRange && distanceToPlayer <= attackRange && Time.time > attackTimer && state != eState.knockback) state = eState.attack;
        else if (distanceToPlayer >= -attackRange && distanceToPlayer <= attackRange && Time.time <= attackTimer && state != eState.knockback) state = eState.idle;
        else if (state == eState.idle && currentPose == 2) state = eState.move;

        // Clips are re-crossfaded every frame, and knockback and death have no case, so their
        // clips are left as they are.
        switch (state)
        {
            //play idle animation
            case eState.idle:
                anim.CrossFade(gameObject.tag + "_Idle_" + facing + "_" + currentPose, 0);
                break;

            //play move animation
            case eState.move:
                anim.CrossFade(gameObject.tag + "_Run_" + facing + "_" + currentPose, 0);

                //move in their direction
                if(facing == 1) control.Move(Vector3.right * (movementSpeed * 0.01f));
                else control.Move(Vector3.left * (movementSpeed * 0.01f));

                break;

            //play attack animation
            case eState.attack:
                anim.CrossFade(gameObject.tag + "_Attack_" + facing + "_" + currentPose, 0);
                // No new attack can start until Time.time passes this value; with attackSpeed 1,
                // an attack at time 5 blocks the next until after 6.
                attackTimer = Time.time + attackSpeed;
                facingAtAttack = facing;
                // Stays true until AnimationDone, so the enemy cannot turn or change state during
                // the swing.
                animationPlaying = true;

                break;
        }
    }

    //a method to call in the animation frame where an enemy does damage
    private void DamagePlayer()
    {
        // Does nothing during knockback; otherwise the player must be on the side faced when the
        // attack began, within attackRange and within 0.5 units vertically.
        if (state == eState.knockback) return;

        else if (facingAtAttack == 1 && distanceToPlayer <= attackRange && distanceToPlayer >= 0 && Mathf.Abs(player.transform.position.y - transform.position.y) <= 0.5f) player.DamagePlayer(this);

        else if (facingAtAttack == 0 && distanceToPlayer >= -attackRange && distanceToPlayer <= 0 && Mathf.Abs(player.transform.position.y - transform.position.y) <= 0.5f) player.DamagePlayer(this);
    }

    //a method to make the enemy fall at all times
    private void Fall()
    {
        //if they're not grounded
        if (!control.isGrounded) verticalSpeed -= gravity * Time.deltaTime;
        else verticalSpeed = -(gravity / 2);

        //apply the velocity
        Vector3 velocity = new Vector3(0, verticalSpeed, 0);
        // On the ground, speed is reset to -gravity/2, about -4.9, so each Move still presses down
        // and keeps isGrounded true; in the air it drops by 9.87 per second.
        control.Move(velocity * Time.deltaTime);
    }

    //this method will make the entity being "knocked up"
    private void KnockUp()
    {
        //if the enemy is being "knocked up"
        if (state == eState.knockback && Time.time < doneTime)
        {
            //if it's going higher
            if (increasingHeight)
            {
                //increase the height
                if (knockbackVelocity.y < knockbackPeak) knockbackVelocity.y += 0.1f;
                //or stop the knockback
                else increasingHeight = false;
            }
            //or it's going lower
            else if (!increasingHeight && knockbackVelocity.y > 0)
            {
                //logically move lower
                knockbackVelocity.y -= 0.1f;
            }

            //move the enemy "up" then back down
            control.Move(knockbackVelocity);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // The player is found by the object name Player.
        player = GameObject.Find("Player").GetComponent<Player>();
        control = GetComponent<CharacterController>();
        anim = GetComponent<Animator>();
        rend = GetComponent<SpriteRenderer>();
        normalColor = rend.color;

        // Always starts in pose 1, whatever value is set in the Inspector.
        currentPose = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (state == eState.death) return;

        //updates what state the enemy is in
        UpdateState();
    }

    private void FixedUpdate()
    {
        if (state == eState.death) return;

        //make sure the enemy is falling
        Fall();

        // During knockback and before doneTime, y rises by 0.1 each step until it reaches
        // knockbackPeak, then falls by 0.1 each step while it is above zero; with peak 0.3 that is
        // about three steps up and three down.
        KnockUp();
    }

    //if something enters the killzone
    private void OnTriggerEnter(Collider other)
    {
        // Falling into the kill zone goes through Kill, so a weapon can still drop.
        if (other.gameObject.name == "KillZone") Kill();
    }
}
