/*
 * Interacting loads the scene named Scene2, but only when an object tagged Player exists and has a
 * PlayerMotor; otherwise nothing happens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MoveToScene2 : Interactable
{
    protected override void Interact()
    {
        GameObject player = GameObject.FindWithTag("Player");

        if (player != null)
        {
            // Try to get the PlayerMotor component
            PlayerMotor playerMotor = player.GetComponent<PlayerMotor>();

            if (playerMotor != null)
            {

                SceneManager.LoadScene("Scene2");
            }
        }
    }
}
