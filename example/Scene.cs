// The host's part of the scene that the engine would load (scenes aren't written): the objects, prefabs and inspector
// fields the scripts expect, with blank placeholder sprites and clips. The example and the tests build this same scene.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Scene
{
    // Each setting is name=value for one of Game's public fields, set before Game wakes.
    public static void Build(params string[] settings)
    {
        Engine.Clear();

        Sound sound = Make<Sound>("Sound");
        for (int i = 0; i < 6; i++)
            Make<AudioSource>("Speaker", sound.transform);
        foreach (FieldInfo f in typeof(Sound).GetFields())
            if (f.FieldType == typeof(AudioClip))
                f.SetValue(sound, new AudioClip { name = f.Name, length = .3f });
        sound.musicClips = new[] { new AudioClip { name = "musik1", length = 20f }, new AudioClip { name = "musik2", length = 20f } };

        Game game = Make<Game>("Game");
        game.musik = game.soundeffekte = true;
        foreach (string setting in settings)
        {
            string[] pair = setting.Split('=', 2);
            FieldInfo f = typeof(Game).GetField(pair[0]);
            f.SetValue(game, Convert.ChangeType(pair[1], f.FieldType, CultureInfo.InvariantCulture));
        }

        Menu menu = Make<Menu>("Menu");
        menu.gameObject.AddComponent<SpriteRenderer>();
        Make<SpriteRenderer>("Message", menu.transform);
        menu.startSprite = new Sprite { name = "start" };
        menu.againSprite = new Sprite { name = "again" };
        menu.winSprite = new Sprite { name = "win" };
        menu.lostSprite = new Sprite { name = "lost" };

        Pool pool = Make<Pool>("Pool");
        pool.playerProjectilePrefabs = new[] { Shot(Pool.ProjectileType.Player) };
        pool.enemyProjectilePrefabs = new[] { Shot(Pool.ProjectileType.Enemy) };
        pool.stingProjectilePrefabs = new[] { Shot(Pool.ProjectileType.Sting) };
        Bee bee = Foe<Bee>(Enemy.EnemyType.Enemy2, Pool.ProjectileType.Sting);
        bee.sting = Make<SpriteRenderer>("Sting", bee.transform, 0f, -.5f);
        pool.enemyPrefabs = new Enemy[] { Foe<Enemy>(Enemy.EnemyType.Enemy1, Pool.ProjectileType.Enemy), bee };

        Player player = Make<Player>("Player", null, 0f, -4f);
        Body(player);
        Make<Cannon>("Cannon", player.transform, 0f, .8f).projectileType = Pool.ProjectileType.Player;
        player.maxHealth = 3;
        player.healthPoints = new SpriteRenderer[3];
        for (int i = 0; i < 3; i++)
            player.healthPoints[i] = Make<SpriteRenderer>("HealthPoint", player.transform, i * .4f - .4f, -.8f);

        Component[] order = { sound, game, menu, pool, player, Make<Spawner>("Spawner"), Make<Scrolling>("Scrolling"), Make<Controls>("Controls") };
        foreach (Component c in order)
            c.gameObject.SetActive(true);
    }

    // A new object with one component; one without a parent starts inactive, as a prefab stays.
    static T Make<T>(string name, Transform parent = null, float x = 0f, float y = 0f) where T : Component, new()
    {
        var o = new GameObject(name);
        if (!parent)
            o.SetActive(false);
        o.transform.parent = parent;
        o.transform.localPosition = new Vector2(x, y);
        return o.AddComponent<T>();
    }

    static void Body(Component c, float radius = .5f)
    {
        c.gameObject.AddComponent<SpriteRenderer>();
        c.gameObject.AddComponent<CircleCollider2D>().radius = radius;
    }

    static Projectile Shot(Pool.ProjectileType type)
    {
        Projectile p = Make<Projectile>(type + "Shot");
        p.type = type;
        Body(p, .15f);
        return p;
    }

    // An armed enemy with a cannon 0.8 below it, turned to fire down.
    static T Foe<T>(Enemy.EnemyType type, Pool.ProjectileType shot) where T : Enemy, new()
    {
        T e = Make<T>(typeof(T).Name);
        e.type = type;
        e.canShoot = true;
        Body(e);
        Cannon cannon = Make<Cannon>("Cannon", e.transform, 0f, -.8f);
        cannon.projectileType = shot;
        cannon.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
        return e;
    }
}
