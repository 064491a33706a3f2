/*
 * Keeps the first instance alive across scene loads through DontDestroyOnLoad, while any later
 * copy is destroyed before reaching that step.
 */
using UnityEngine;

public class PersistentSettings : MonoBehaviour
{
    public static PersistentSettings Instance;

    private void Awake()
    {
        if (Instance != null)
        {
            Debug.LogWarning(gameObject.name + " duplicate detected. Destroying extra instance.");
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
