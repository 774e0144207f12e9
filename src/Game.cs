/*
 * Runs the round timer. While a round is running, it advances game time, feeds the scroll progress
 * and declares a win once the set duration is reached. StartGame resets the timer, hides the menu,
 * resets the player and then the spawner. Starting a round also clears leftover enemies and
 * projectiles. Sound settings are pushed to Sound in Awake, which relies on Sound.Instance already
 * existing.
 */
using UnityEngine;

public class Game : MonoBehaviour
{
    public static Game Instance;
    
    [Range(5, 60)] public float spieldauer = 30f;
    [Range(.5f, 3f)] public float geschwindigkeitGegner1 = 1.8f;
    [Range(.5f, 3f)] public float geschwindigkeitGegner2 = 1.5f;
    public bool zufälligeGegner;

    public bool musik;
    public bool soundeffekte;
    
    private bool isGameRunning;
    private float gameTime;
    private int gameCount;
    
    private void Awake()
    {
        Instance = this;

        isGameRunning = false;
        
        Sound.Instance.SetMusicOn(musik);
        Sound.Instance.SetSoundOn(soundeffekte);
    }

    private void Update()
    {
        if (isGameRunning)
        {
            gameTime += Time.deltaTime;
            
            // Scroll progress runs from 0 to 1 over the round. With 30 s, for example, it reaches
            // 0.5 at 15 s.
            Scrolling.Instance.UpdateScrollProgress(Mathf.Clamp01(gameTime / spieldauer));

            // On a win, the game stops before the success animation and menu appear, so
            // Player.Update no longer pins the ship while it flies off.
            if (gameTime >= spieldauer)
            {
                SetIsGameRunning(false);

                Sound.Instance.PlaySoundEffect(Sound.Effect.Success);

                Player.Instance.ShowSuccessAnimation();
                
                Menu.Instance.SetMenuActive(true);
                Menu.Instance.SetMessage(true);
            }
        }
    }

    public void StartGame()
    {
        gameTime = 0;
        // The count only makes Menu show the again sprite instead of the start sprite.
        gameCount++;
        
        SetIsGameRunning(true);

        Menu.Instance.SetMenuActive(false);

        Player.Instance.Reset();
        
        // When random enemies are enabled, a new random pattern is made before the spawner resets.
        if (zufälligeGegner)
            Spawner.Instance.CreateRandomSpawnPattern();
        
        Spawner.Instance.Reset();
    }

    public void SetIsGameRunning(bool running)
    {
        isGameRunning = running;
        
        if (running)
        {
            // Only starting a round clears the field. Stopping leaves enemies and shots in place
            // behind the menu.
            foreach (Enemy e in FindObjectsOfType<Enemy>())
                if (e.IsAlive())
                    e.Die();

            foreach (Projectile p in FindObjectsOfType<Projectile>())
                p.Reset();
        }
    }

    public bool IsGameRunning() { return isGameRunning; }
    public float GetGameTime() { return gameTime; }
    public int GetGameCount() { return gameCount; }
}
