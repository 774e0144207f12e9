/*
 * Shows the start or again button and the win or lose message as fading, pulsing sprites.
 * SetMenuActive and SetMessage each start a coroutine that fades in, pulses while menuActive stays
 * true, then fades out once it turns false. The button coroutine also accumulates inMenuTime,
 * which Controls checks before allowing a start.
 */
using System.Collections;
using UnityEngine;

public class Menu : MonoBehaviour
{
    public static Menu Instance;

    public Sprite startSprite, againSprite, winSprite, lostSprite;
    private SpriteRenderer sr, msgSr;

    private bool menuActive;
    private float inMenuTime;
    private Color noAlpha = new Color(1f, 1f, 1f, 0f);

    private void Awake()
    {
        Instance = this;
        
        sr = GetComponent<SpriteRenderer>();
        // The message sprite must be the first child. It starts fully transparent until SetMessage
        // runs.
        msgSr = transform.GetChild(0).GetComponent<SpriteRenderer>();

        msgSr.color = noAlpha;

        sr.sprite = startSprite;

        // This calls Game.Instance, so Game's Awake must already have run.
        SetMenuActive(true);
    }

    public void SetMenuActive(bool active)
    {
        menuActive = active;

        if (active)
        {
            // Once at least one game has been started, the menu shows the again sprite.
            sr.sprite = Game.Instance.GetGameCount() > 0 ? againSprite : startSprite;

            StartCoroutine(AnimateButton());
        }
    }

    public bool IsMenuActive() { return menuActive; }
    public float GetInMenuTime() { return inMenuTime; }

    public void SetMessage(bool success)
    {
        if (success)
            msgSr.sprite = winSprite;
        else
            msgSr.sprite = lostSprite;
        
        StartCoroutine(AnimateMessage());
    }

    private IEnumerator AnimateButton()
    {
        float timer = 0f, fadeDuration = .5f;

        while (timer < fadeDuration)
        {
            timer += Time.deltaTime;
            
            // The fade-in runs over 0.5 s. During it inMenuTime does not grow, so a start press
            // needs at least about 1 s after the menu appears.
            sr.color = Color.Lerp(noAlpha, Color.white, timer / fadeDuration);
            
            yield return null;
        }
        
        while (menuActive)
        {
            // Alpha pulses between 0.5 and 1.0 (0.75 ± 0.25) with a 2 s period.
            sr.color = Color.Lerp(noAlpha, Color.white, .75f + Mathf.Sin(Time.time * Mathf.PI) * .25f);
            
            inMenuTime += Time.deltaTime;
            
            yield return null;
        }

        timer = 0f;

        // The fade-out starts from whatever pulse alpha was current, so it does not jump.
        Color fromColor = sr.color;
        
        while (timer < fadeDuration)
        {
            timer += Time.deltaTime;
            
            sr.color = Color.Lerp(fromColor, noAlpha, timer / fadeDuration);
            
            yield return null;
        }

        // inMenuTime resets only after the fade-out finishes.
        inMenuTime = 0f;
    }

    private IEnumerator AnimateMessage()
    {
        float timer = 0f, fadeDuration = .5f;

        while (timer < fadeDuration)
        {
            timer += Time.deltaTime;
            
            msgSr.color = Color.Lerp(noAlpha, Color.white, timer / fadeDuration);
            
            yield return null;
        }
        
        while (menuActive)
        {
            // The message pulses in step with the button while the menu remains active.
            msgSr.color = Color.Lerp(noAlpha, Color.white, .75f + Mathf.Sin(Time.time * Mathf.PI) * .25f);
            
            yield return null;
        }

        timer = 0f;

        Color fromColor = msgSr.color;
        
        while (timer < fadeDuration)
        {
            timer += Time.deltaTime;
            
            msgSr.color = Color.Lerp(fromColor, noAlpha, timer / fadeDuration);
            
            yield return null;
        }

        // This forces full transparency in case the last frame's lerp stopped short of it.
        msgSr.color = noAlpha;
    }
}
