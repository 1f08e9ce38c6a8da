public class CombatTests
{
    // A viking spawned in the stage takes the weapon's damage and knockback
    [Fact]
    public void WeaponAttackDamagesAndKnocksBack()
    {
        Player player = Game.Free();
        player.enemy.SpawnEnemy("CartoonViking00", -4, 0);
        Game.Do("wait 0.1");
        Enemy viking = Game.Vikings.Single();
        viking.health = 3;
        player.weapons[1].Attack(viking, viking.transform.position, player.transform.position, player.weapons[1], false);
        Assert.Equal(1f, viking.health);
        Assert.Equal(Enemy.eState.knockback, viking.state);
        Assert.Equal(new Vector3(0.05f, 0.1f, 0), viking.knockbackVelocity);
    }
}
