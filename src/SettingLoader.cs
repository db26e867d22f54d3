/*
 * Manages three volume sliders. Each change is clamped, converted to decibels for the audio mixer
 * and saved to PlayerPrefs under a key that also names the mixer parameter. In scene 0 only, Start
 * sets the sliders from saved values, defaulting to 1.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingLoader : MonoBehaviour
{
    public const string MASTER_VOLUME_KEY = "MasterVolume";
    public const string MUSIC_VOLUME_KEY = "MusicVolume";
    public const string SFX_VOLUME_KEY = "SfxVolume";

    [SerializeField] private AudioMixer _audioMixer;
    [SerializeField] private Slider _masterSlider;
    [SerializeField] private Slider _musicSlider;
    [SerializeField] private Slider _sfxSlider;

    private void Start()
    {
        if (SceneManager.GetActiveScene().buildIndex != 0) return;

        // Assigning a slider value can fire its change callback, which then pushes the saved level
        // to the mixer.
        _masterSlider.value = PlayerPrefs.GetFloat(MASTER_VOLUME_KEY, 1f);
        _musicSlider.value = PlayerPrefs.GetFloat(MUSIC_VOLUME_KEY, 1f);
        _sfxSlider.value = PlayerPrefs.GetFloat(SFX_VOLUME_KEY, 1f);
    }

    public void OnMasterSliderChanged(float volume)
    {
        // Clamping above zero keeps Log10 finite: 0.0001 maps to -80 dB and 1 to 0 dB, while 0.5
        // gives about -6 dB.
        volume = Mathf.Max(volume, 0.0001f);

        _audioMixer.SetFloat(MASTER_VOLUME_KEY, Mathf.Log10(volume) * 20.0f);

        PlayerPrefs.SetFloat(MASTER_VOLUME_KEY, volume);
        PlayerPrefs.Save();
    }

    public void OnMusicSliderChanged(float volume)
    {
        volume = Mathf.Max(volume, 0.0001f);

        _audioMixer.SetFloat(MUSIC_VOLUME_KEY, Mathf.Log10(volume) * 20.0f);

        PlayerPrefs.SetFloat(MUSIC_VOLUME_KEY, volume);
        PlayerPrefs.Save();
    }

    public void OnSfxSliderChanged(float volume)
    {
        volume = Mathf.Max(volume, 0.0001f);

        _audioMixer.SetFloat(SFX_VOLUME_KEY, Mathf.Log10(volume) * 20.0f);

        PlayerPrefs.SetFloat(SFX_VOLUME_KEY, volume);
        PlayerPrefs.Save();
    }
}
