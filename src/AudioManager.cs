using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton music and sound player. Only the first instance survives; later copies destroy their
/// own GameObject in Awake.
/// </summary>
public class AudioManager : MonoBehaviour
{
    [SerializeField] private AudioSource musicSource;
    [SerializeField] private AudioSource SFXSource;
    
    // Audio Clips
    public AudioClip background, mainShooting, teleporting, hitMarker, jumping, landing, teleProj, cancelProj, readNote, getItem, enemyRespawn, enemyDeath, gotHit, boss1Music, background2GreenGrass;
    
    // Dictionary to store preloaded clips
    private Dictionary<string, AudioClip> audioClipDictionary;

    public static AudioManager Instance;
    public float fadeDuration = 1f;
    private Coroutine fade;
    private float musicVolume;

    void Awake()
    {
        // A second AudioManager loaded with a scene removes itself, so Instance keeps pointing at
        // the first one.
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    public void PlaySFX(AudioClip clip)
    {
        SFXSource.PlayOneShot(clip);
    }

    private void Start()
    {
        // The dictionary is built in Start, not Awake, so a PlayMusic call that arrives earlier
        // finds it null.
        PreloadAudioClips();
        musicSource.loop = true; // Ensure background music loops
        PlayMusic("background"); // Start background music
    }

    private void PreloadAudioClips()
    {
        audioClipDictionary = new Dictionary<string, AudioClip>
        {
            { "background", background },
            { "boss1Music", boss1Music },
            { "mainShooting", mainShooting },
            { "teleporting", teleporting },
            { "hitMarker", hitMarker },
            { "jumping", jumping },
            { "landing", landing },
            { "teleProj", teleProj },
            { "cancelProj", cancelProj },
            { "readNote", readNote },
            { "getItem", getItem },
            { "enemyRespawn", enemyRespawn },
            { "enemyDeath", enemyDeath },
            { "gotHit", gotHit },
            { "background2GreenGrass", background2GreenGrass }
        };

        Debug.Log("Audio clips preloaded successfully.");
    }

    public void PlayMusic(string clipName)
    {
        // Keys must match the names used in PreloadAudioClips exactly. An unknown name only logs a
        // warning and leaves the current track playing.
        if (audioClipDictionary.TryGetValue(clipName, out AudioClip clip))
        {
            musicSource.loop = true; // Ensure looping

            // Asking for the track that is already set returns without fading, so the music does
            // not restart.
            if (musicSource.clip == clip)
            {
                Debug.Log("Already playing this clip."); // Prevent restarting the same clip
                return;
            }

            // A fade still running is replaced, and the new one returns to the volume that one began from.
            if (fade != null)
            {
                StopCoroutine(fade);
            }
            else
            {
                musicVolume = musicSource.volume;
            }
            fade = StartCoroutine(FadeMusic(clip)); // Apply smooth fade transition
        }
        else
        {
            Debug.LogWarning($"Music '{clipName}' not found!");
        }
    }

    /// <summary>
    /// Fades out from the current volume over fadeDuration, swaps the clip, then fades back in to the
    /// starting volume. With fadeDuration 1 and volume 0.8, the volume drops from 0.8 to 0 over about
    /// one second and then climbs back to 0.8.
    /// </summary>
    private System.Collections.IEnumerator FadeMusic(AudioClip newClip)
    {
        float initialVolume = musicVolume;
        float fadeFrom = musicSource.volume;
        float t = 0f;

        while (t < fadeDuration)
        {
            // t reaches fadeDuration only after the loop has ended, so the last value set here is
            // slightly above zero. The Stop call below cuts off what remains.
            musicSource.volume = Mathf.Lerp(fadeFrom, 0, t / fadeDuration);
            yield return null;
            t += Time.deltaTime;
        }

        musicSource.Stop();
        musicSource.clip = newClip;

        if (newClip != null)
        {
            musicSource.Play();

            t = 0f;
            while (t < fadeDuration)
            {
                musicSource.volume = Mathf.Lerp(0, initialVolume, t / fadeDuration);
                yield return null;
                t += Time.deltaTime;
            }
        }

        // Restores the exact starting volume. This also covers a null clip, where no fade-in
        // happens.
        musicSource.volume = initialVolume;
        fade = null;
    }
}
