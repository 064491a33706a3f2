using UnityEngine;
using TMPro;

/// <summary>
/// Each frame writes the player motor's current boost stack count into the label, and leaves the
/// text unchanged while no motor is assigned.
/// </summary>
public class BoostStackUI : MonoBehaviour
{
    public TextMeshProUGUI boostStackText;
    public PlayerMotor playerMotor;

    void Update()
    {
        if (playerMotor != null)
        {
            boostStackText.text = $"Boost Stacks: {playerMotor.GetBoostStack()}";
        }
    }
}
