/*
 * Drives one pooled enemy: a sideways-swaying drift along its direction, timed shots from its
 * child cannons, and hit points taken by projectile collisions. Its movement and death coroutines
 * both end by handing the enemy back to the pool. The anchor is the unswayed path point, which
 * movement and player two both move. Sounds depend on the enemy type.
 */
using System.Collections;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public enum EnemyType { Enemy1, Enemy2 }
    public EnemyType type;

    public int maxHealth = 5;
    public int health = 5;
    public Vector2 direction = Vector2.down;
    public float speed = 2f;
    public float drift = .2f;
    public bool canShoot;

    /// <summary>
    /// Found once in Awake; every child cannon fires together on each shot.
    /// </summary>
    private Cannon[] cannons;
    private Vector2 anchor;
    private float sinOffset;
    private float sinSpeed = 1f;

    /// <summary>
    /// The minimum gap between shots. It also delays the first scheduled shot, so Init's first shot
    /// comes 2.4 to 3.2 s after spawning with the default range.
    /// </summary>
    private float minShootInterval = 1.2f;
    public Vector2 shootIntervalRange = new Vector2(1.2f, 2f);

    private float lastShot;
    
    private SpriteRenderer sr;

    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        cannons = GetComponentsInChildren<Cannon>();
    }

    public virtual void Init()
    {
        // Only armed enemies get a timed first shot. Player two can still call Shoot on any enemy.
        if (canShoot)
            Invoke(nameof(Shoot), minShootInterval + Random.Range(shootIntervalRange.x, shootIntervalRange.y));
    }

    public void Move()
    {
        sinOffset = Random.Range(0f, Mathf.PI);
        sinSpeed = Random.Range(.7f, 1.3f);

        StartCoroutine(MoveRoutine());
    }

    public virtual void Shoot()
    {
        if (!gameObject.activeSelf || !IsAlive())
            return;

        // The cooldown gate. Player two holding fire calls this every frame, but real shots still
        // come at most every 1.2 s.
        if (Time.time >= lastShot + minShootInterval)
        {
            for (int i = 0; i < cannons.Length; i++)
            {
                cannons[i].Fire();
            }
            
            lastShot = Time.time;

            if (type == EnemyType.Enemy1)
                Sound.Instance.PlaySoundEffect(Sound.Effect.Enemy1Shoot);
            else
                Sound.Instance.PlaySoundEffect(Sound.Effect.Enemy2Shoot);

            // After a shot, only an armed plain Enemy schedules its next one, a random 1.2 to 2 s
            // later. Subclasses such as Bee get just the one timed shot from Init.
            if (GetType() == typeof(Enemy) && canShoot)
                Invoke(nameof(Shoot), Random.Range(shootIntervalRange.x, shootIntervalRange.y));
        }
    }

    public void SetAnchor(Vector2 a)
    {
        anchor = a;
    }

    public void AddToAnchor(Vector2 a)
    {
        // The offset is scaled by speed. Controls passes a direction times deltaTime, so enemies
        // slide at their speed in units per second.
        anchor += a * speed;
    }

    public void FlipSprite(bool xFlip, bool yFlip = false)
    {
        // Children are mirrored across the local x axis only when the flip state actually changes,
        // so repeated calls do not swap cannon positions back and forth.
        if (sr.flipX != xFlip)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Vector2 p = transform.GetChild(i).localPosition;
                transform.GetChild(i).localPosition = new Vector2(-p.x, p.y);
            }
        }

        sr.flipX = xFlip;
    }

    public bool IsAlive()
    {
        return health > 0;
    }

    public void Die()
    {
        StartCoroutine(AnimateDeath());

        if (type == EnemyType.Enemy1)
            Sound.Instance.PlaySoundEffect(Sound.Effect.Enemy1Death);
        else
            Sound.Instance.PlaySoundEffect(Sound.Effect.Enemy2Death);
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
        Projectile p = c.collider.GetComponent<Projectile>();
        // Any projectile, of either type, costs one hit point, and it is always returned to the
        // pool.
        if (p)
        {
            health--;
            
            if (health == 0)
            {
                Die();
            }
            else if (IsAlive())
            {
                StartCoroutine(AnimateHit());
                
                if (type == EnemyType.Enemy1)
                    Sound.Instance.PlaySoundEffect(Sound.Effect.Enemy1Hit);
                else
                    Sound.Instance.PlaySoundEffect(Sound.Effect.Enemy2Hit);
            }
            
            Pool.Instance.ReturnProjectile(p, p.type);
        }
    }

    private IEnumerator MoveRoutine()
    {
        // The enemy keeps moving until it falls below y = -10 or is deactivated, and then returns
        // itself to the pool.
        while (transform.position.y > -10f && gameObject.activeSelf)
        {
            anchor += direction * Time.deltaTime * speed;
            // The sway amplitude is drift times sinSpeed. With drift 0.2 and sinSpeed 1.3, for
            // example, the enemy swings up to 0.26 units either side of its anchor.
            transform.position = anchor + Vector2.right * Mathf.Sin(Time.time + sinOffset) * drift * sinSpeed;

            // The ±7.5° wobble stops once the enemy is dead, so it does not overwrite
            // AnimateDeath's spin while the body keeps falling.
            if (IsAlive())
                transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Sin(Time.time + sinOffset) * -7.5f));

            yield return null;
        }
        
        Pool.Instance.ReturnEnemy(this);
    }

    private IEnumerator AnimateHit()
    {
        float timer = 0f, duration = .15f, progress = 0f;

        while (timer < duration)
        {
            timer += Time.deltaTime;
            progress = timer / duration;
            // Scale rises from 1 to 1.2 at mid-pulse (0.075 s) and falls back to 1 by the end.
            transform.localScale = Vector3.one + Vector3.one * .2f * Mathf.Sin(progress * Mathf.PI);
            
            yield return null;
        }
    }

    private IEnumerator AnimateDeath()
    {
        float timer = 0f, duration = .25f, progress = 0f;

        while (timer < duration)
        {
            timer += Time.deltaTime;
            progress = timer / duration;
            // Scale peaks at 1.5 a third of the way through, then shrinks to 0.5 as sin reaches
            // -1. Meanwhile the y rotation turns the sprite edge-on at -90°.
            transform.localScale = Vector3.one + Vector3.one * .5f * Mathf.Sin(progress * Mathf.PI * 1.5f);
            transform.rotation = Quaternion.Euler(new Vector3(0f, Mathf.Lerp(0f, -90f, progress), 0f));
            
            yield return null;
        }
        
        Pool.Instance.ReturnEnemy(this);
    }
}
