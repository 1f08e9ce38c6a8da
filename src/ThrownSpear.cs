/*
 * Moves a thrown spear horizontally at the player's throwSpeed each physics step and keeps its
 * vertical velocity, so gravity still pulls it down. On its first collision it attacks any Enemy
 * hit, using the player's spear weapon, then leaves a spear pickup where it landed and destroys
 * itself.
 */
using UnityEngine;

public class ThrownSpear : MonoBehaviour
{
    public bool throwRight = true;
    public GameObject spearPickup;
    public Weapon weapon;

    private void FixedUpdate()
    {
        if (throwRight)
        {
            GetComponent<Rigidbody>().velocity = new Vector3(FindObjectOfType<Player>().throwSpeed, GetComponent<Rigidbody>().velocity.y, 0);
        }
        else
        {
            GetComponent<Rigidbody>().velocity = new Vector3(-FindObjectOfType<Player>().throwSpeed, GetComponent<Rigidbody>().velocity.y, 0);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Only objects carrying an Enemy component take damage, but every collision, wall or floor
        // included, still ends the throw below.
        if(collision.gameObject.tag != "Player" && collision.gameObject.GetComponent<Enemy>() != null)
        {
            Enemy enemy = collision.gameObject.GetComponent<Enemy>();
            Vector3 enemyPos = enemy.transform.position;
            Vector3 spearPos = transform.position;

            // Player.weapons is indexed by the eWeapon value cast to int.
            Weapon playerWeapon = FindObjectOfType<Player>().weapons[(int)Player.eWeapon.spear];

            weapon.Attack(enemy, enemyPos, spearPos, playerWeapon, false);
        }

        if (throwRight)
        {
            Instantiate(spearPickup, transform.position, Quaternion.identity);
        }
        else
        {
            var pickup = Instantiate(spearPickup, transform.position, Quaternion.identity);
            // A left throw flips the pickup sprite so it faces the direction it was thrown.
            pickup.GetComponentInChildren<SpriteRenderer>().flipX = true;
        }

        Destroy(gameObject);
    }
}
