using UnityEngine;

public class Weapon : MonoBehaviour
{
    [Header("Weapon Stats")]
    public float attackDamage = 1f;
    public float attackSpeed = 1f;
    public Vector3 attackRangeSize = Vector3.zero;
    public Vector3 attackRangeCenter = Vector3.zero;

    [Header("Knockback Settings")]
    public float knockbackSpeed = 1f;
    public float knockbackDuration = 1f;
    public float knockupHeight = 1f;

    [Space(20)]
    public bool throwable;
    public bool parry;

    public void Attack(Enemy target, Vector3 enemyPos, Vector3 currentPos, Weapon weapon, bool lightAttack = true)
    {
        // Reduce enemy health
        if (lightAttack) target.Hit(attackDamage);
        else if (!lightAttack) target.Hit(attackDamage * 2);

        // Full knockback for knockbackable enemies, except for the axe light attack which uses the lighter one
        if (target.knockbackable && !(weapon.name == "Axe" && lightAttack)) KnockBackEnemy(target, enemyPos, currentPos);
        else KnockBackEnemy(target, enemyPos, currentPos, true);
    }

    public void KnockBackEnemy(Enemy hitEnemy, Vector3 enemyPos, Vector3 currentPos, bool axeLight = false)
    {
        // Get Vector between enemy and player and knock back enemy
        Vector3 enemyPlyrVect = enemyPos - currentPos;
        enemyPlyrVect.x = enemyPlyrVect.x > 0 ? 1 : -1; // Normalize x position value
        enemyPlyrVect.z = 0; // No knockback in depth

        // Add to knockbacked enemy the speed and height of weapon
        Vector3 velocity = enemyPlyrVect * knockbackSpeed; // Applied on x-axis
        float jumpVelocity = knockupHeight / 2; // Velocity of jump on y-axis
        velocity.y = jumpVelocity;

        // Apply Knockback
        hitEnemy.knockbackPeak = knockupHeight;
        if (axeLight)
        {
            hitEnemy.increasingHeight = false;
            hitEnemy.knockbackVelocity = velocity / 3;
        }
        else
        {
            hitEnemy.increasingHeight = true;
            hitEnemy.knockbackVelocity = velocity;
        }

        hitEnemy.doneTime = Time.time + knockbackDuration;
    }
}
