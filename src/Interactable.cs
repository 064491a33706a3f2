using UnityEngine;

/// <summary>
/// Base for objects the player can use: callers invoke BaseInteract, which runs the subclass's
/// Interact override.
/// </summary>
public abstract class Interactable : MonoBehaviour
{
    public string promptMessage;

    public void BaseInteract()
    {
        Interact();
    }

    protected virtual void Interact()
    {

    }

  
}
