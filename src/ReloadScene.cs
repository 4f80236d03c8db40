/*
 * Keyboard controls: one key reloads the active scene, another returns the player to its Start
 * position, and Escape quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReloadScene : MonoBehaviour
{
    public GameObject player;
    private Vector3 startPosition;
    public KeyCode restartKey;
    public KeyCode resetPositonKey;

    void Start()
    {
        startPosition = player.transform.position;
    }

    void Update()
    {
        if(Input.GetKeyDown(restartKey))
        {
            // Reloading by name restarts the scene from its saved state, dropping all runtime
            // changes.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        if(Input.GetKeyDown(resetPositonKey))
        {
            player.GetComponent<CharacterController>().enabled = false;     //disable character controller to reset position
            // An enabled CharacterController can override a direct position change, so the move
            // happens while it is off.
            player.transform.position = startPosition;
            player.GetComponent<CharacterController>().enabled = true;      //enable character controller
        }

        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
