/*
 * Keeps one AudioSource-backed sound player alive across scene loads and exposes a static Play for
 * one-shot effects. Its very early execution order means scripts that wake later in the same load
 * find Instance already set.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace JalroNex.Game.Audio
{
    [RequireComponent(typeof(AudioSource))]
    [DefaultExecutionOrder(-99999)]
    public class AudioManager : MonoBehaviour
    {
        public static AudioManager Instance { get; private set; }

        [SerializeField] private AudioMixer _audioMixer;

        [SerializeField] private AudioSource _sfxAudioSource;

        private void Awake()
        {
            // A second copy is destroyed and returns before touching Instance, so the first
            // manager stays the one that Play uses.
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(gameObject);

            _sfxAudioSource = GetComponent<AudioSource>();
        }

        public static void Play(AudioClip audioClip)
        {
            // PlayOneShot on the one shared source lets overlapping clips layer; Instance must
            // exist before any call.
            Instance._sfxAudioSource.PlayOneShot(audioClip);
        }
    }
}
