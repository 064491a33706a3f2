/*
 * Keeps the first instance in a static field and destroys the object of any later copy; Start and
 * Update are empty.
 */
using UnityEngine;

public class KeepCanvas : MonoBehaviour
{
    public static KeepCanvas Instance;

    private void Awake()
    {
        if (Instance != null)
        {
            Debug.LogWarning(gameObject.name + " duplicate detected. Destroying extra instance.");
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    void Start()
    {

    }

    void Update()
    {
        
    }
}
