/*
 * Plays the game's sounds from one persistent object. The looping track (music or a stage's
 * ambient sound) has an AudioSource of its own; sound effects take turns over a few more
 * AudioSources, so several can sound at once, each with its own pitch. An effect played at an
 * object uses that object's AudioSource, added when it has none. Sources are created on first use.
 */
using UnityEngine;

[Prefab("Audio manager", true)]
public class AudioManager : Singleton<AudioManager> {
    private const int EffectSourceCount = 8;

    [SerializeField]
    private AudioSource loopSource;

    private AudioSource[] effectSources = new AudioSource[EffectSourceCount];
    private int nextEffectSource;

    /// <summary>
    /// Volumen (0 a 1) del sonido ambiente.
    /// </summary>
    public float AmbientSoundVolume {
        set {
            LoopSource.volume = Mathf.Clamp01(value);
        }
    }

    private AudioSource LoopSource {
        get {
            if (loopSource == null) {
                loopSource = gameObject.AddComponent<AudioSource>();
            }
            return loopSource;
        }
    }

    /// <summary>
    /// Para la musica o el sonido ambiente que este sonando.
    /// </summary>
    public void StopMusic() {
        LoopSource.Stop();
    }

    /// <summary>
    /// Pone en bucle el sonido ambiente del escenario; null lo para.
    /// </summary>
    public void PlayAmbientSound(AudioClip clip) {
        AudioSource source = LoopSource;
        source.Stop();
        if (clip != null) {
            source.clip = clip;
            source.loop = true;
            source.Play();
        }
    }

    public void PlaySoundEffect(AudioClip clip) {
        PlaySoundEffect(clip, 1f);
    }

    /// <summary>
    /// Reproduce el efecto con ese tono (1 es el normal).
    /// </summary>
    public void PlaySoundEffect(AudioClip clip, float pitch) {
        if (clip == null) {
            return;
        }
        AudioSource source = effectSources[nextEffectSource];
        if (source == null) {
            source = gameObject.AddComponent<AudioSource>();
            effectSources[nextEffectSource] = source;
        }
        nextEffectSource = (nextEffectSource + 1) % EffectSourceCount;

        source.Stop();
        source.clip = clip;
        source.loop = false;
        source.pitch = pitch;
        source.Play();
    }

    /// <summary>
    /// Reproduce el efecto desde el objeto dado (en su AudioSource), o como un efecto mas si no hay
    /// objeto.
    /// </summary>
    public void PlaySoundEffect(AudioClip clip, GameObject origin) {
        if (clip == null) {
            return;
        }
        if (origin == null) {
            PlaySoundEffect(clip);
            return;
        }
        AudioSource source = origin.GetComponent<AudioSource>();
        if (source == null) {
            source = origin.AddComponent<AudioSource>();
        }
        source.PlayOneShot(clip);
    }
}
