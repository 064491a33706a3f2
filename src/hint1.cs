using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Note that toggles a reading canvas on each interaction. Visibility is driven through the
/// canvas's CanvasGroup alpha, interactability and raycast blocking, and the canvas starts hidden.
/// Each time it opens, it plays the read sound and copies childText into daddyText.
/// </summary>
public class hint1 : Interactable
{
    public GameObject canvasForReading;

    public TMP_Text daddyText;
    public TMP_Text childText;

    private bool isPanelVisible = false;

    private AudioManager audioManager;

    void Awake()
    {
        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
    }

    void Start()
    {
        SetCanvasVisibility(false);
    }

    protected override void Interact()
    {
        Debug.Log("Interacted with " + gameObject.name);
        // Each interaction flips the state, so the first use opens the panel and the second closes
        // it.
        isPanelVisible = !isPanelVisible;
        SetCanvasVisibility(isPanelVisible);

        // Closing plays no sound, and the copy only happens when daddyText is set.
        if (isPanelVisible && daddyText != null)
        {
            audioManager.PlaySFX(audioManager.readNote);
            daddyText.text = childText.text;
        }
    }

    
    private void SetCanvasVisibility(bool isVisible)
    {
        // canvasForReading must be assigned. A missing CanvasGroup only logs a warning and leaves
        // the canvas as it was.
        CanvasGroup canvasGroup = canvasForReading.GetComponent<CanvasGroup>();

        if (canvasGroup != null)
        {
            canvasGroup.alpha = isVisible ? 1 : 0;
            canvasGroup.interactable = isVisible;
            canvasGroup.blocksRaycasts = isVisible;
        }
        else
        {
            Debug.LogWarning("CanvasGroup component not found on CanvasForReading.");
        }
    }
}
