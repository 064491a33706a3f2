using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the player alive across scene loads and places it at a fixed spot whenever the scene named
/// "Scene2" loads.
/// </summary>
public class CharacterPersistent : MonoBehaviour
{
    public AudioManager audioManager;
    

    // This vector will be used to set the new starting location in Scene2
    public Vector3 scene2StartPosition = new Vector3(449f, 3f, 621f);

    private void Awake()
    {
        // Persist the character across scene loads
        DontDestroyOnLoad(gameObject);
    }

    private void OnEnable()
    {
        // Subscribe to the sceneLoaded event
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDisable()
    {
        // Unsubscribe from the sceneLoaded event
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// The scene name is matched as a literal string, so renaming the scene turns this off without
    /// any error.
    /// </summary>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // If the loaded scene is Scene2, set the character's position to the new start position
        if (scene.name == "Scene2")
        {
            transform.position = scene2StartPosition;
            // Uses the audioManager assigned in the inspector; if it is unset, this line throws.
            audioManager.PlayMusic("background2GreenGrass");
        }
    }
}
