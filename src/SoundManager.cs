/*
 * The sound and vibrate switches are read from and written to PlayerPrefs on every access, and
 * both default to on. PlaySound returns at once when sound is off. The first sound played creates
 * one lasting AudioSource, and each clip is loaded by the enum member's name under Sounds.
 */
using UnityEngine;

/// <summary>
/// Plays the clips of Resources/Sounds while sound is on; the sound and vibrate switches are saved.
/// </summary>
public class SoundManager : SingleBase<SoundManager>
{
    private AudioSource audioSource;
    public bool IsSound
    {
        get
        {
            return PlayerPrefsTools.GetData("IsSound", true);
        }
        set
        {
            PlayerPrefsTools.SetData("IsSound", value);
        }
    }
    public bool IsVibrate
    {
        get
        {
            return PlayerPrefsTools.GetData("IsVibrate", true);
        }
        set
        {
            PlayerPrefsTools.SetData("IsVibrate", value);
        }
    }
    public void PlaySound(SoundName soundName)
    {
        if (!IsSound)
        {
            return;
        }
        if (audioSource == null)
        {
            GameObject gameObject = new GameObject(nameof(SoundManager));
            Object.DontDestroyOnLoad(gameObject);
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        audioSource.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + soundName));
    }
}
