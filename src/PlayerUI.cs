/*
 * Holds a prompt label and replaces its text with whatever message UpdateText receives.
 */
using UnityEngine;
using TMPro;

public class PlayerUI : MonoBehaviour
{
        [SerializeField]
        private TextMeshProUGUI promptText;

    void Start()
    {
        
    }

    public void UpdateText(string promptMessage)
        {
            promptText.text = promptMessage;
        }
}
