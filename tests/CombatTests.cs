/*
 * Drives the combat scripts in a loaded scene: each test calls Load, moves or switches off
 * objects, lets time pass with Engine.Run and checks transforms, animator flags, played sounds and
 * which objects remain. Timings are pinned by pairs of runs, an object present after one run and
 * gone after the next. A GameObject given to Assert.True or Assert.False is read through its bool
 * conversion to tell whether it still exists.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Level;

public class CombatTests
{
    /// <summary>
    /// Built fresh on each call, so it sees missiles spawned or removed by the latest Engine.Run.
    /// </summary>
    static GameObject[] Missiles() => Engine.Objects.Where(g => g.tag == "MissileEnemy").ToArray();

    [Fact]
    public void TurretTurnsToThePlayerAndFiresWhileInRange()
    {
        Scene s = Load();
        s.Tank.SetActive(false);
        s.Player.transform.position = new Vector3(100, 5, 0);
        Engine.Run(0.52f);
        // The turret faces 180 degrees about Y with no pitch, though the player stands at y 5,
        // above the missile's spawn height of 1, so its aim stays level.
        Assert.Equal(180, s.Enemy.transform.eulerAngles.y, 2);
        Assert.Equal(0, s.Enemy.transform.eulerAngles.x, 2);
        Assert.Empty(Missiles());
        Assert.True(s.Enemy.GetComponent<Animator>().GetBool("Shoot"));
        Engine.Run(0.02f);
        GameObject missile = Assert.Single(Missiles());
        Near(new Vector3(100, 1, 9), missile.transform.position);
        Assert.Equal(0, missile.transform.eulerAngles.x, 2);
        Assert.Same(s.GunSound, Assert.Single(s.Enemy.GetComponent<AudioSource>().played));
        Engine.Run(1.02f);
        Assert.Equal(2, s.Enemy.GetComponent<AudioSource>().played.Count);

        // At z 40 the player is out of range: after 2.1 s Shoot is off, no missile is left and the
        // sound count stays at 2.
        s.Player.transform.position = new Vector3(100, 1, 40);
        Engine.Run(2.1f);
        Assert.False(s.Enemy.GetComponent<Animator>().GetBool("Shoot"));
        Assert.Empty(Missiles());
        Assert.Equal(2, s.Enemy.GetComponent<AudioSource>().played.Count);
    }

    [Fact]
    public void AnimatedEnemyDiesOnceAtZeroHealth()
    {
        Scene s = Load();
        Transform enemyBase = s.Enemy.transform.parent.parent;
        Engine.Run(0.02f);
        s.EnemyFire.ReduceEnemyHealth(10);
        // The slider starts at 30: 30 - 10 = 20, then -25 and -5 give -10, so the value is not
        // held at zero.
        Assert.Equal(20, s.EnemyFire.healthSlider.value);
        Assert.Equal("Untagged", enemyBase.tag);
        s.EnemyFire.ReduceEnemyHealth(25);
        s.EnemyFire.ReduceEnemyHealth(5);
        Assert.Equal(-10, s.EnemyFire.healthSlider.value);
        Assert.Equal("Finish", enemyBase.tag);
        Assert.True(s.Enemy.GetComponent<Animator>().GetBool("Dead"));
        Assert.False(s.EnemyFire.mainCanvas.activeSelf || s.Enemy.GetComponent<CapsuleCollider>().enabled);
        Assert.Null(s.Enemy.transform.parent);
        // Health reached zero or less on two calls, -5 and -10, yet only one blast exists, which
        // is what dying once means here.
        GameObject blast = Assert.Single(Engine.Objects, g => g.name == "Blast(Clone)");
        Near(s.Enemy.transform.position, blast.transform.position);
        // The blast is gone 2.02 s later while the enemy remains; the enemy itself goes within one
        // more second.
        Engine.Run(2.02f);
        Assert.False(blast);
        Assert.True(s.Enemy);
        Engine.Run(1f);
        Assert.False(s.Enemy);
    }

    [Fact]
    public void EnemyWithoutAnimatorIsBlownUpAndGoneInHalfASecond()
    {
        Scene s = Load();
        Engine.Run(0.02f);
        s.TankFire.ReduceEnemyHealth(30);
        // Read before any further run, so this upward 4.8 comes from the kill alone, with no
        // gravity applied yet.
        Near(new Vector3(0, 4.8f, 0), s.Tank.GetComponent<Rigidbody>().velocity);
        Assert.False(s.Tank.GetComponent<BoxCollider>().enabled);
        Assert.NotNull(s.Tank.transform.parent);
        Engine.Run(0.48f);
        Assert.True(s.Tank);
        Engine.Run(0.04f);
        Assert.False(s.Tank);
    }

    [Fact]
    public void BulletFliesForwardUntilItHitsSomethingOrItsLifetimeEnds()
    {
        Scene s = Load();
        // Mass 2 checks that the speed of 10 does not depend on mass; Euler(0, 90, 0) points
        // forward along +X, and 10 × 0.02 s gives the 0.2 moved.
        s.Bullet.GetComponent<Rigidbody>().mass = 2;
        GameObject free = Object.Instantiate(s.Bullet, new Vector3(0, 100, 0), Quaternion.Euler(0, 90, 0));
        GameObject aimed = Object.Instantiate(s.Bullet, new Vector3(100, 1, 5), Quaternion.Euler(0, 180, 0));
        Engine.Run(0.02f);
        Near(new Vector3(10, 0, 0), free.GetComponent<Rigidbody>().velocity);
        Near(new Vector3(0.2f, 100, 0), free.transform.position);
        Engine.Run(0.5f);
        Assert.False(aimed);
        Assert.True(free);
        Engine.Run(1.5f);
        Assert.False(free);
    }

    [Fact]
    public void BombPushesOnlyEnemyBodiesWithinItsRadius()
    {
        Scene s = Load();
        Engine.Run(0.02f);
        s.Bomb.thaaa();
        Near(new Vector3(2, 1, 0).normalized * 6, s.EnemyNear.GetComponent<Rigidbody>().velocity);
        Assert.Equal(Vector3.zero, s.EnemyFar.GetComponent<Rigidbody>().velocity);
        Assert.Equal(Vector3.zero, s.Crate.GetComponent<Rigidbody>().velocity);
        Engine.Run(0.1f);
        Near(new Vector3(131, 0, -30), s.Statue.transform.position);
    }

    [Fact]
    public void MagnetPullsHarderFromFarther()
    {
        Scene s = Load();
        Rigidbody scrap = s.Scrap.GetComponent<Rigidbody>();
        Engine.Run(0.02f);
        // A gain of 0.04 here against 0.02 at (130, 0, 35) is the farther-means-harder pull;
        // velocity is zeroed between so the second reading holds only the new run.
        Near(new Vector3(-0.04f, 0, 0), scrap.velocity, 1e-4f);
        scrap.velocity = Vector3.zero;
        s.Scrap.transform.position = new Vector3(130, 0, 35);
        Engine.Run(0.02f);
        Near(new Vector3(0, 0, -0.02f), scrap.velocity, 1e-4f);
    }
}
