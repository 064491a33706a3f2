using UnityEngine;

/// <summary>
/// Keeps this object alive across scene loads by marking it during Awake.
/// </summary>
public class ObjectPersistent : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
