/*
 * When WantToGrabAllItems is set, gathers every Interactable in the scene at Start, waits one
 * frame, then calls BaseInteract on the tiger, rat, bunny, pig and monkey tag pickups, which runs
 * each one's pickup logic at once. Nothing happens when the flag is off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AaForTesting : MonoBehaviour
{
    private List<Interactable> interactables;

    [SerializeField]public bool WantToGrabAllItems;

    void Start()
    {   
        if (WantToGrabAllItems)
        {
        // The list is built only once, at Start, so Interactables created later are never
        // included.
        interactables = new List<Interactable>(FindObjectsOfType<Interactable>());
        
        StartCoroutine(PostStart());
        }
    }

    void Update()
    {
        
    }
    
  

    void SpawnAllItems()
    {

    }

    IEnumerator PostStart()
    {
        // Waiting one frame lets every other object's Start finish first; the pig and tiger
        // pickups look up their AudioManager in Start.
        yield return null;
        DespawnAllItems();
    }
    

    void DespawnAllItems()
    {
        // Interactables of any other type are passed over untouched.
        foreach (Interactable item in interactables)
        {
            if (item is TigerTagInteract)
            {
                item.BaseInteract();
            }
           else if (item is RatTagInteract)
            {
                item.BaseInteract();
            }
           else if (item is BunnyTagInteract)
            {
                item.BaseInteract();
            }
           else if (item is PigTagInteract)
            {
                item.BaseInteract();
            }
           else if (item is MonkeyTagInteract)
            {
                item.BaseInteract();
            }
        }
    }
}
