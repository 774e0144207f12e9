/*
 * Controls the player ship. Controls feeds left and right input into a clamped x anchor and a tilt
 * buffer, and Update places the ship each frame at that anchor with a slight sway. Reset runs a
 * rise-in animation that locks controls, refills health and starts periodic healing. Collisions
 * cost health, and at zero they stop the game and show the lose message. Other scripts reach the
 * ship through the static Instance.
 */
using System.Collections;
using UnityEngine;

public class Player : MonoBehaviour
{
    public static Player Instance;

    public int maxHealth = 1;
    public int health;
    public SpriteRenderer[] healthPoints;

    public float speed = 3f;

    private Cannon[] cannons;

    private float minShootInterval = .2f;
    private float lastShot;

    private float xAnchor;
    private float yPos;

    public float xLimit = 5.25f;

    private float rotationBuffer;
    private float maxTilt = 30f;
    private float lastMoveInput;

    private Vector2 startPosition;

    private bool lockedControls;
    private Coroutine healing;
    
    private void Awake()
    {
        Instance = this;
        
        cannons = GetComponentsInChildren<Cannon>();
        
        yPos = transform.position.y;
        startPosition = transform.position;
        // The ship starts 3 units below its scene position, so the start animation can rise it
        // into place.
        transform.position = startPosition - Vector2.up * 3f;

        SetHealth(maxHealth);
    }

    private void Update()
    {
        if (Game.Instance.IsGameRunning())
        {
            transform.position = new Vector2(xAnchor + Mathf.Sin(Time.time) * .2f, yPos);

            // Tilt is up to 30° either way. It is negative for rightward movement, so moving right
            // leans the ship clockwise.
            if (rotationBuffer != 0)
                transform.rotation = Quaternion.Euler(0f, 0f, -maxTilt * rotationBuffer);

            // The decay factor grows with time since the last input. At 0.5 s it is 0.5, halving
            // the buffer each frame.
            if (Time.time > lastMoveInput)
                rotationBuffer = Mathf.Lerp(rotationBuffer, 0f, (Time.time - lastMoveInput) / .5f / 2f);
        }
    }

    public void Reset()
    {
        SetXAnchor(0f);

        yPos = startPosition.y - 3f;
        rotationBuffer = 0f;

        transform.localScale = Vector3.one;
        transform.rotation = Quaternion.identity;

        StartCoroutine(AnimateStart());

        SetHealth(maxHealth);

        if (healing != null)
            StopCoroutine(healing);
        healing = StartCoroutine(Heal());
    }

    public void SetXAnchor(float x) { xAnchor = Mathf.Clamp(x, -xLimit, xLimit); }

    public void AddToXAnchor(float xDelta)
    {
        if (lockedControls)
            return;
        
        // At speed 3 the anchor moves 3 units per second. It is clamped to ±xLimit (5.25 by
        // default).
        SetXAnchor(xAnchor + xDelta * speed);

        lastMoveInput = Time.time;

        // Each move adds 1.5 × xDelta. At 60 fps that is about 0.025 per frame, so full tilt takes
        // about 0.67 s of holding.
        rotationBuffer = Mathf.Clamp(rotationBuffer + xDelta * 1.5f, -1f, 1f);
    }

    public void Shoot()
    {
        if (!IsAlive())
            return;

        // The 0.2 s cooldown caps firing at five volleys per second while the button is held.
        if (Time.time >= lastShot + minShootInterval && Game.Instance.IsGameRunning())
        {
            for (int i = 0; i < cannons.Length; i++)
            {
                cannons[i].Fire();
            }

            lastShot = Time.time;

            Sound.Instance.PlaySoundEffect(Sound.Effect.PlayerShoot);
        }
    }
    public bool IsAlive() { return health > 0; }
    public Vector2 GetStartPosition() { return startPosition; }

    public void LockControls(bool lockIt)
    {
        lockedControls = lockIt;
    }

    public void ShowSuccessAnimation()
    {
        StartCoroutine(AnimateSuccess());
    }

    public void SetHealth(int h)
    {
        health = h;

        for (int i = 0; i < healthPoints.Length; i++)
        {
            // A slot below the current health is green, a slot below maxHealth is grey, and others
            // are hidden. For example, with maxHealth 3 and health 1, slot 0 is green, slots 1 and
            // 2 are grey, and any further slots are clear.
            healthPoints[i].color = h > i ? Color.green : maxHealth > i ? Color.grey : Color.clear;
        }
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
        if (!Game.Instance.IsGameRunning())
            return;

        if (IsAlive())
        {
            Projectile p = c.collider.GetComponent<Projectile>();
            // Anything without a Projectile component, or an enemy projectile or sting, costs one
            // point. The player's own shots are ignored.
            if (!p || p.type != Pool.ProjectileType.Player)
            {
                SetHealth(health - 1);
                
                if (health <= 0)
                {
                    StartCoroutine(AnimateDeath());
                    
                    Game.Instance.SetIsGameRunning(false);
                    
                    Menu.Instance.SetMenuActive(true);
                    Menu.Instance.SetMessage(false);

                    Sound.Instance.PlaySoundEffect(Sound.Effect.Failure);
                }
                else
                {
                    StartCoroutine(AnimateHit());

                    Sound.Instance.PlaySoundEffect(Sound.Effect.PlayerHit);
                }
            }
        }
    }

    private IEnumerator AnimateStart()
    {
        LockControls(true);
        
        float timer = 0f, duration = 1f, progress = 0f;

        while (timer < duration)
        {
            timer += Time.deltaTime;
            progress = timer / duration;
            // This lerps from below the centre up to the current anchor (0 after Reset) with sway,
            // over 1 s.
            transform.position = Vector2.Lerp(new Vector2(0f, startPosition.y - 3f), new Vector2(xAnchor + Mathf.Sin(Time.time) * .2f, startPosition.y), progress);
            // Copying the height into yPos makes Update place the ship at the rising height
            // instead of its final height.
            yPos = transform.position.y;
            
            yield return null;
        }

        // Health, and its display, is set to maxHealth when the animation ends.
        SetHealth(maxHealth);
        LockControls(false);
    }

    private IEnumerator AnimateHit()
    {
        float timer = 0f, duration = .15f, progress = 0f;

        while (timer < duration)
        {
            timer += Time.deltaTime;
            progress = timer / duration;
            transform.localScale = Vector3.one + Vector3.one * .2f * Mathf.Sin(progress * Mathf.PI);
            
            yield return null;
        }
    }

    private IEnumerator AnimateDeath()
    {
        float timer = 0f, duration = .33f, progress = 0f;

        while (timer < duration)
        {
            timer += Time.deltaTime;
            progress = timer / duration;
            // Scale peaks at 2 a third of the way through and ends at 0 as sin reaches -1.
            transform.localScale = Vector3.one + Vector3.one * 1f * Mathf.Sin(progress * Mathf.PI * 1.5f);
            transform.rotation = Quaternion.Euler(new Vector3(0f, Mathf.Lerp(0f, -90f, progress), 0f));
            
            yield return null;
        }
    }
    
    private IEnumerator AnimateSuccess()
    {
        LockControls(true);
        
        float timer = 0f, duration = 2f, progress = 0f;

        while (timer < duration)
        {
            timer += Time.deltaTime;
            progress = timer / duration;
            // The ship's height moves from start.y to -2 × start.y, keeping its x. For example, a
            // start.y of -4 ends at 8. Update no longer pins it because the game has already
            // stopped.
            transform.position = new Vector2(transform.position.x, Mathf.Lerp(GetStartPosition().y, GetStartPosition().y * -2f, progress));
            
            yield return null;
        }
        
        LockControls(false);
    }

    private IEnumerator Heal()
    {
        while (IsAlive())
        {
            // While the ship stays alive, one point is restored every 5 s, up to maxHealth.
            yield return new WaitForSeconds(5f);
            
            if (IsAlive() && health < maxHealth)
                SetHealth(health + 1);
        }
    }
}
