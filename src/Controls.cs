/*
 * Routes the cabinet buttons each frame. During play, player one steers and fires the ship, while
 * player two's buttons fire and slide every enemy at once. While the menu is up, player one's
 * middle button starts a new game and plays the select sound.
 */
using UnityEngine;

public class Controls : MonoBehaviour
{
    private void Update()
    {
        // Play input is read only while the menu is hidden and after 0.5 s of game time, so a
        // button still held from starting the round does nothing at first.
        if (!Menu.Instance.IsMenuActive() && Game.Instance.GetGameTime() > .5f)
        {
            if (KutiInput.GetKutiButton(EKutiButton.P1_MID))
            {
                Player.Instance.Shoot();
            }
            
            if (KutiInput.GetKutiButton(EKutiButton.P1_LEFT))
            {
                Player.Instance.AddToXAnchor(-Time.deltaTime);
            }

            if (KutiInput.GetKutiButton(EKutiButton.P1_RIGHT))
            {
                Player.Instance.AddToXAnchor(Time.deltaTime);
            }

            if (KutiInput.GetKutiButton(EKutiButton.P2_MID))
            {
                foreach (Enemy e in FindObjectsOfType<Enemy>())
                {
                    e.Shoot();
                }
            }

            if (KutiInput.GetKutiButton(EKutiButton.P2_LEFT))
            {
                foreach (Enemy e in FindObjectsOfType<Enemy>())
                {
                    e.AddToAnchor(Vector2.right * Time.deltaTime);
                }
            }

            if (KutiInput.GetKutiButton(EKutiButton.P2_RIGHT))
            {
                foreach (Enemy e in FindObjectsOfType<Enemy>())
                {
                    e.AddToAnchor(Vector2.left * Time.deltaTime);
                }
            }
        }
        else if (Menu.Instance.IsMenuActive() && KutiInput.GetKutiButtonDown(EKutiButton.P1_MID) && Menu.Instance.GetInMenuTime() > .5f)
        {
            Game.Instance.StartGame();

            Sound.Instance.PlaySoundEffect(Sound.Effect.Select);
        }
    }
}
