// One test a job of the game (shared/jobs.md), through the example's scene and the engine stand-in's frames, with the
// cabinet's buttons driven as a player would; the speaker's lines are what a player hears.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static EKutiButton;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    readonly StringWriter speaker = new StringWriter();

    void Build(params string[] settings)
    {
        speaker.GetStringBuilder().Clear();
        Console.SetOut(speaker);
        Scene.Build(settings);
    }

    // Starts a round once the menu has shown, and waits until the ship is in place; a quiet round has no wave in time.
    void StartRound(bool quiet, params string[] settings)
    {
        Build(settings);
        if (quiet)
            Spawner.Instance.spawnTimes = new[] { 100f };
        Run(1.2f);
        Run(.1f, P1_MID);
        Run(1.1f);
    }

    static void Run(float seconds, params EKutiButton[] held)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            KutiInput.SetHeld(held);
            Engine.Frame(1 / 60f);
        }
    }

    List<(float time, string clip)> Heard() => speaker.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries)
        .Select(l => l.Split(' ')).Select(w => (float.Parse(w[0], CultureInfo.InvariantCulture), w[2])).ToList();

    float[] Times(string clip) => Heard().Where(h => h.clip == clip).Select(h => h.time).ToArray();

    // Takes enemies from the pool, as the spawner does, until one of type T comes, and sets it moving from (x, y).
    static T Spawn<T>(float x, float y) where T : Enemy
    {
        var others = new List<Enemy>();
        Enemy e;
        while ((e = Pool.Instance.GetEnemy()).GetType() != typeof(T))
            others.Add(e);
        others.ForEach(Pool.Instance.ReturnEnemy);
        e.SetAnchor(new Vector2(x, y));
        e.Move();
        return (T)e;
    }

    static Vector2 Anchor(Enemy e) => (Vector2)typeof(Enemy).GetField("anchor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(e);

    static SpriteRenderer MenuSprite => Menu.Instance.GetComponent<SpriteRenderer>();
    static SpriteRenderer Message => Menu.Instance.transform.GetChild(0).GetComponent<SpriteRenderer>();

    static void ShowsMenuWith(string message)
    {
        Run(.6f);
        Assert.True(Menu.Instance.IsMenuActive());
        Assert.Equal("again", MenuSprite.sprite.name);
        Assert.Equal(message, Message.sprite.name);
        Assert.True(Message.color.a > .4f);
    }

    [Fact]
    public void MenuFadesInAndPulsesTheStartSprite()
    {
        Build();
        Run(.25f);
        Assert.Equal("start", MenuSprite.sprite.name);
        Assert.InRange(MenuSprite.color.a, .4f, .6f);
        var alphas = new List<float>();
        for (int i = 0; i < 120; i++)
        {
            Run(1 / 60f);
            alphas.Add(MenuSprite.color.a);
        }
        Assert.InRange(alphas.Min(), .5f, .55f);
        Assert.InRange(alphas.Max(), .95f, 1f);
        Assert.Equal(0f, Message.color.a);
    }

    [Fact]
    public void MiddleButtonStartsARoundOnceTheMenuHasShownAndClearsTheField()
    {
        Build();
        Run(.6f);
        Run(.1f, P1_MID);
        Assert.False(Game.Instance.IsGameRunning());

        Run(.6f);
        Spawn<Enemy>(0f, 5f).Shoot();
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Projectile>());
        Run(.5f, P1_MID);
        Assert.True(Game.Instance.IsGameRunning());
        Assert.False(Menu.Instance.IsMenuActive());
        Assert.Single(Times("spielStarten"));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Enemy>());
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Projectile>());
        Assert.InRange(Player.Instance.transform.position.y, -6.5f, -4.5f);

        Run(.4f, P1_LEFT);
        Assert.InRange(Player.Instance.transform.position.x, -.2f, .2f);
        Run(.2f);
        Assert.Equal(-4f, Player.Instance.transform.position.y);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Enemy>());
    }

    [Fact]
    public void LeftAndRightSteerTheShipTiltedAndClamped()
    {
        StartRound(true);
        Transform ship = Player.Instance.transform;
        Run(1f, P1_RIGHT);
        Run(1 / 60f);
        Assert.Equal(3f, ship.position.x - Mathf.Sin(Time.time) * .2f, 2);
        Assert.True(ship.rotation.z < 0f);
        Run(1f, P1_RIGHT);
        Run(1 / 60f);
        Assert.Equal(5.25f, ship.position.x - Mathf.Sin(Time.time) * .2f, 2);
        Run(1f, P1_LEFT);
        Run(1 / 60f);
        Assert.Equal(2.25f, ship.position.x - Mathf.Sin(Time.time) * .2f, 2);
        Assert.True(ship.rotation.z > 0f);
    }

    [Fact]
    public void MiddleButtonFiresFiveTimesASecondAndShotsLeaveAtTheTop()
    {
        StartRound(true);
        Run(2f, P1_MID);
        float[] shots = Times("spielerSchuss");
        Assert.InRange(shots.Length, 9, 10);
        Assert.All(shots.Zip(shots.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, .19f, .25f));
        Assert.All(UnityEngine.Object.FindObjectsOfType<Projectile>(), p => Assert.True(p.transform.position.y > -3.3f));
        Run(3f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Projectile>());
    }

    [Fact]
    public void SpawnerSendsWavesThatDriftAtTheirSpeedAndGoBackBelowTheField()
    {
        Build("geschwindigkeitGegner1=2", "geschwindigkeitGegner2=2.5");
        Spawner.Instance.spawnTimes = new[] { 1f, 2f };
        Spawner.Instance.spawnPattern = new[] { 2, 3 };
        Run(1.2f);
        Run(.1f, P1_MID);
        Run(1.05f);
        Enemy[] wave = UnityEngine.Object.FindObjectsOfType<Enemy>();
        Assert.Equal(2, wave.Length);
        Assert.All(wave, e => Assert.InRange(Anchor(e).y, 6.5f, 7f));
        Assert.True(Math.Abs(Anchor(wave[0]).x - Anchor(wave[1]).x) >= 1.25f);

        Run(1f);
        Assert.Equal(5, UnityEngine.Object.FindObjectsOfType<Enemy>().Length);
        Assert.Equal(7, Pool.Instance.GetComponentsInChildren<Enemy>().Length);
        Enemy first = wave[0];
        float y = first.transform.position.y;
        Run(.5f);
        Assert.Equal(first.type == Enemy.EnemyType.Enemy1 ? 1f : 1.25f, y - first.transform.position.y, 2);

        Run(9f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Enemy>());
    }

    [Fact]
    public void ArmedEnemiesFireOnTheirOwnAndABeeOnlyOnce()
    {
        Build();
        Spawn<Enemy>(-3f, 7f);
        Bee bee = Spawn<Bee>(3f, 7f);
        Assert.Equal(Color.white, bee.sting.color);
        Run(8f);
        float[] plain = Times("gegner1Schuss"), bees = Times("gegner2Schuss");
        Assert.InRange(plain[0], 2.38f, 3.22f);
        Assert.True(plain.Length >= 3);
        Assert.All(plain.Zip(plain.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, 1.18f, 2.02f));
        Assert.InRange(Assert.Single(bees), 2.38f, 3.22f);
        Assert.Equal(0f, bee.sting.color.a);
    }

    [Fact]
    public void PlayerTwoFiresAndSlidesEveryEnemy()
    {
        StartRound(true);
        // Plain enemies unarmed: they fire only when player two makes them.
        foreach (Enemy e in Pool.Instance.GetComponentsInChildren<Enemy>().Append(Pool.Instance.enemyPrefabs[0]))
            e.canShoot = e is Bee;
        Enemy plain = Spawn<Enemy>(-3f, 6f);
        Bee bee = Spawn<Bee>(3f, 6f);
        Run(1.5f, P2_MID);
        Assert.Equal(2, Times("gegner1Schuss").Length);
        Assert.Equal(2, Times("gegner2Schuss").Length);
        Assert.Equal(0f, bee.sting.color.a);

        Run(1f, P2_LEFT);
        Assert.Equal(-3f + plain.speed, Anchor(plain).x, 2);
        Assert.Equal(3f + bee.speed, Anchor(bee).x, 2);
        Run(1f, P2_RIGHT);
        Assert.Equal(-3f, Anchor(plain).x, 2);
        Run(3f);
        Assert.Equal(2, Times("gegner1Schuss").Length);
    }

    [Fact]
    public void EachShotCostsAnEnemyAPointUntilItDiesAndGoesBackToThePool()
    {
        StartRound(true);
        Enemy e = Spawn<Enemy>(0f, 1f);
        var health = new List<int>();
        float scale = 1f;
        bool turned = false;
        int returned = 0;
        Projectile[] flying = { };
        for (int i = 0; i < 150 && e.gameObject.activeSelf; i++)
        {
            Run(1 / 60f, P1_MID);
            returned += flying.Count(p => !p.gameObject.activeSelf);
            flying = UnityEngine.Object.FindObjectsOfType<Projectile>();
            health.Add(e.health);
            scale = Math.Max(scale, e.transform.localScale.x);
            turned |= e.transform.rotation.y != 0f;
        }
        Assert.False(e.gameObject.activeSelf);
        Assert.Equal(new[] { 5, 4, 3, 2, 1, 0 }, health.Where(h => h >= 0).Distinct());
        Assert.True(scale > 1.1f && turned);
        Assert.NotEmpty(Times("gegner1Treffer"));
        Assert.NotEmpty(Times("gegner1Besiegt"));
        Assert.Equal(5 - e.health, returned);
    }

    // Puts a shot of that type on the ship, flying down as from an enemy's cannon, and lets it pass.
    static void HitShip(Pool.ProjectileType type)
    {
        Projectile p = Pool.Instance.GetProjectile(type);
        p.transform.position = Player.Instance.transform.position;
        p.SetDirection(Vector2.down);
        Run(.5f);
    }

    [Fact]
    public void EnemyBodiesShotsAndStingsCostTheShipAPointUntilItDiesAndTheMenuReturnsLost()
    {
        StartRound(true);
        Spawn<Enemy>(0f, -2f);
        Run(1f);
        Assert.Equal(2, Player.Instance.health);
        Assert.Single(Times("spielerTreffer"));
        Run(2.9f);
        Assert.Equal(3, Player.Instance.health);
        HitShip(Pool.ProjectileType.Enemy);
        Assert.Equal(2, Player.Instance.health);
        HitShip(Pool.ProjectileType.Player);
        Assert.Equal(2, Player.Instance.health);
        HitShip(Pool.ProjectileType.Sting);
        Assert.Equal(1, Player.Instance.health);

        HitShip(Pool.ProjectileType.Enemy);
        Assert.False(Player.Instance.IsAlive());
        Assert.False(Game.Instance.IsGameRunning());
        Assert.Single(Times("spielVerloren"));
        ShowsMenuWith("lost");
        Run(5f);
        Assert.False(Player.Instance.IsAlive());
    }

    [Fact]
    public void RoundEndsWonAfterItsTimeWithTheBackgroundScrolled()
    {
        StartRound(true, "spieldauer=6");
        Run(1.8f);
        Assert.Equal(0f, Scrolling.Instance.transform.position.y, 1);
        Run(3.2f);
        Assert.False(Game.Instance.IsGameRunning());
        Assert.Equal(-3.1f, Scrolling.Instance.transform.position.y, 2);
        Assert.Single(Times("spielGewonnen"));
        ShowsMenuWith("win");
        Run(1.5f);
        Assert.Equal(8f, Player.Instance.transform.position.y, 1);

        // The next round's ship, hit to one point between heals, heals one point in 5 s, not one for each round begun.
        Run(.1f, P1_MID);
        Run(1.7f);
        HitShip(Pool.ProjectileType.Enemy);
        HitShip(Pool.ProjectileType.Enemy);
        Assert.Equal(1, Player.Instance.health);
        Run(5f);
        Assert.Equal(2, Player.Instance.health);
    }

    [Fact]
    public void RandomWavesAreNewEachRoundAndCoverIt()
    {
        StartRound(false, "zufälligeGegner=true", "spieldauer=20");
        float[] first = Spawner.Instance.spawnTimes;
        Assert.InRange(first.Last(), 14f, 20f);
        Assert.True(first.Zip(first.Skip(1), (a, b) => b > a).All(later => later));
        Assert.All(Spawner.Instance.spawnPattern, n => Assert.True(n >= 1));
        Run(20f);
        Run(.1f, P1_MID);
        Assert.Equal(2, Game.Instance.GetGameCount());
        Assert.NotEqual(first, Spawner.Instance.spawnTimes);
    }

    [Fact]
    public void MusicTakesTurnsAndEffectsCanBeSilenced()
    {
        Build();
        Run(41f);
        Assert.Equal(new[] { (.02f, "musik2"), (20.02f, "musik1"), (40.02f, "musik2") }, Heard());

        StartRound(false, "soundeffekte=false", "musik=false");
        Run(1f, P1_MID);
        Assert.True(Game.Instance.IsGameRunning());
        Assert.Empty(Heard());
    }
}
