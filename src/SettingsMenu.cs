/*
 * Backs a settings screen. Start fills the quality dropdown from the quality level names and the
 * resolution dropdown from the screen's supported resolutions, selecting the current entries. The
 * public setters then apply UI choices to quality, the two audio sources, fullscreen mode,
 * resolution and a stored sensitivity value. SetResolution indexes the array cached in Start, so
 * it relies on Start having run and on the dropdown keeping that array's order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using TMPro;

public class SettingsMenu : MonoBehaviour
{
    [SerializeField] private AudioSource musicSource;
    [SerializeField] private AudioSource sfxSource;
    [SerializeField] private TMP_Dropdown qualityDropdown;

    Resolution[] resolutions;
    public TMP_Dropdown resolutionDropdown;

    public float sensitivity = 1.0f;  // Default sensitivity
    [SerializeField]public Slider sensitivitySlider;  // Reference to the sensitivity slider

    void Start()
    {
        // The slider starts at the field's value, 1.0 unless changed in the Inspector.
        sensitivitySlider.value = sensitivity;
        // Set up quality dropdown options and load saved preference
        qualityDropdown.ClearOptions();
        qualityDropdown.AddOptions(new List<string>(QualitySettings.names));
        int currentQuality = QualitySettings.GetQualityLevel();
        // Dropdown indices match quality levels because the options were added in
        // QualitySettings.names order.
        qualityDropdown.value = currentQuality;
        qualityDropdown.RefreshShownValue();

        // Set up resolution dropdown options
        resolutions = Screen.resolutions;
        resolutionDropdown.ClearOptions();

        List<string> options = new List<string>();
        int currentResolutionIndex = 0;

        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + " x " + resolutions[i].height;
            options.Add(option);

            // Only width and height are compared, so when several entries share a size, for
            // example at different refresh rates, the last match wins; with no match, index 0
            // stays selected.
            if (resolutions[i].width == Screen.currentResolution.width && resolutions[i].height == Screen.currentResolution.height)
            {
                currentResolutionIndex = i;
            }
        }

        resolutionDropdown.AddOptions(options);
        resolutionDropdown.value = currentResolutionIndex;
        resolutionDropdown.RefreshShownValue();
    }

    public void SetQuality(int qualityIndex)
    {
        QualitySettings.SetQualityLevel(qualityIndex);
        // An index outside the names array throws here after the quality level call.
        Debug.Log("Quality set to: " + QualitySettings.names[qualityIndex]);
    }

    public void SetVolume(float volume)
    {
        Debug.Log($"Music{volume}");
    }

    public void SetMusicVolume(float volume)
    {
        if (musicSource != null)
        {
            // The null check leaves the volume untouched instead of throwing when no source is
            // assigned.
            musicSource.volume = volume;
        }
    }

    public void SetSFXVolume(float volume)
    {
        if (sfxSource != null)
        {
            sfxSource.volume = volume;
        }
    }

    public void SetFullScreen(bool isFullscreen)
    {
        Screen.fullScreen = isFullscreen;
        Debug.Log("Button was clicked!");
    }

    public void SetResolution(int resolutionIndex)
    {
        // The index comes from the dropdown and must lie within the cached array; an out-of-range
        // index throws.
        Resolution resolution = resolutions[resolutionIndex];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }

    public void QuitGame()
    {
        Debug.Log("Game is closing...");
        Application.Quit();
    }

    // Method to update sensitivity from the slider UI
    public void SetSensitivity(float value)
    {
        sensitivity = value;
    }
}
