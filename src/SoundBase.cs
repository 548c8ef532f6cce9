/*
 * Plays game audio through one persistent object, built from a prefab the first time Instance is
 * read. Static helpers send one-shot effects to audioSource, looping effects to loopsSource and
 * music to musicSource, and each array overload picks a random clip. Time-locked one-shots store a
 * key in timeLock for a set number of seconds, and repeats during that window are dropped. Music
 * from an array plays one clip without looping, then a delayed Invoker call picks another clip if
 * nothing is playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(AudioSource))]
public class SoundBase : MonoBehaviour
{

    public static SoundBase _Instance;
    /// <summary>
    /// Reading Instance while _Instance is null loads and instantiates the prefab, and Awake then
    /// keeps it alive across scene loads.
    /// </summary>
    public static SoundBase Instance { get { return _Instance ?? (_Instance = (Instantiate(Resources.Load("Prefabs/SoundBase"), Vector3.zero, Quaternion.identity) as GameObject).GetComponent<SoundBase>()); } }
    public AudioSource musicSource;
    public AudioSource audioSource;
    public AudioSource loopsSource;
    private bool _musicAudioSourcePaused = false;//for game exit
    public AudioClip whoosh;
    public AudioClip[] pop;
    public AudioClip score;
    public AudioClip[] click;
    public AudioClip explode;
    public AudioClip explodeObsticle;
    public AudioClip explodeBomb;
    public AudioClip gameOver;

    public AudioClip special;
    public AudioClip nextLevel;
    public AudioClip decreaseLevel;


    public AudioClip[] savedArray;


    HashSet<int> timeLock = new HashSet<int>();

    void Awake()
    {
        // With the default of 1, effects play at full volume and music at 0.2; a stored 0 mutes
        // either.
        this.audioSource.volume = PlayerPrefs.GetInt("Sound", 1);
        this.musicSource.volume = (PlayerPrefs.GetInt("Music", 1) == 0) ? 0 : 0.2f;

        DontDestroyOnLoad(this.gameObject);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Only applies in the game scene; the flag records that music was playing so resuming
        // unpauses it instead of starting it over.
        if (pauseStatus)
            if (SceneChanger.Instance.scenes.Last.Value == SceneType.Game)
                if (this.musicSource.isPlaying)
                {
                    this.musicSource.Pause();
                    this._musicAudioSourcePaused = true;
                }


        if (!pauseStatus)
            if (SceneChanger.Instance.scenes.Last.Value == SceneType.Game)
            {
                if (this._musicAudioSourcePaused)
                {
                    this.musicSource.UnPause();
                    this._musicAudioSourcePaused = false;
                }
                // If music was not playing at pause time, it is still started on resume in the
                // game scene.
                if (!this.musicSource.isPlaying)
                {
                    this.musicSource.Play();
                }
            }
    }

    public static void PlayLoop(AudioClip[] array, float volume)
    {
        SoundBase.PlayLoop(array[Random.Range(0, array.Length)], volume);
    }

    public static void StopLoop(AudioClip[] array)
    {
        SoundBase.StopLoop(array[Random.Range(0, array.Length)]);
    }

    public static void PlayLoop(AudioClip ac, float volume)
    {

        if(SoundBase.Instance.loopsSource == null)
        {
            SoundBase.Instance.loopsSource = SoundBase.Instance.gameObject.AddComponent<AudioSource>();
        }

        SoundBase.Instance.loopsSource.loop = true;
        SoundBase.Instance.loopsSource.clip = ac;
		// A muted effects volume also mutes loops, whatever volume is passed in.
		SoundBase.Instance.loopsSource.volume = SoundBase.Instance.audioSource.volume > 0 ? volume : 0;
        SoundBase.Instance.loopsSource.Play();

    }

    public static void StopLoop(AudioClip ac)
    {
        // The clip argument is not used; the current loop fades over 0.25 s and its component is
        // destroyed just after. The field then reads null, so the next PlayLoop adds a new
        // AudioSource.
        SoundBase.Instance.loopsSource.DOFade(0, 0.25f);
        Destroy(SoundBase.Instance.loopsSource,0.26f);
    }

    public static void PlayOneShotTimeLock(AudioClip ac, float time)
    {
        // Keyed by the clip here, but the array overload keys on the array itself, so calling
        // PlayOneShotTimeLock(pop, 0.1f) twice within 0.1 s plays one random pop.
        int hash = ac.GetHashCode();

        if (!SoundBase.Instance.timeLock.Contains(hash))
        {
            SoundBase.Instance.audioSource.PlayOneShot(ac);
            SoundBase.Instance.StartCoroutine(SoundBase.Instance.TimeUnlock(time, hash));
        }
    }

    public static void PlayOneShotTimeLock(AudioClip[] array, float time)
    {
        int hash = array.GetHashCode();

        if (!SoundBase.Instance.timeLock.Contains(hash))
        {
            SoundBase.Instance.audioSource.PlayOneShot(array[Random.Range(0, array.Length)]);
            SoundBase.Instance.StartCoroutine(SoundBase.Instance.TimeUnlock(time, hash));
        }
    }

    public static void PlayOneShotTimeLock(AudioClip ac, float time,float volume)
    {
        int hash = ac.GetHashCode();

        if (!SoundBase.Instance.timeLock.Contains(hash))
        {
            SoundBase.Instance.audioSource.PlayOneShot(ac,volume);
            SoundBase.Instance.StartCoroutine(SoundBase.Instance.TimeUnlock(time, hash));
        }
    }

    /// <summary>
    /// The key is added as soon as StartCoroutine runs this, before the wait, so a second call in
    /// the same frame is already blocked.
    /// </summary>
    public IEnumerator TimeUnlock(float time, int item)
    {
        timeLock.Add(item);
        yield return new WaitForSeconds(time);
        timeLock.Remove(item);
    }

    public static void PlayOneShot(AudioClip ac, float volume)
    {
        SoundBase.Instance.audioSource.PlayOneShot(ac, volume);
    }

    public static void PlayOneShot(AudioClip[] array, float volume)
    {
        SoundBase.Instance.audioSource.PlayOneShot(array[Random.Range(0, array.Length)], volume);
    }

    public static void PlayOneShot(AudioClip ac)
    {

        SoundBase.Instance.audioSource.PlayOneShot(ac);

    }

    public static void PlayOneShot(AudioClip[] array)
    {
        SoundBase.Instance.audioSource.PlayOneShot(array[Random.Range(0, array.Length)]);
    }

    public static void PlayBackgroundMusic()
    {
        // Restarts whatever clip musicSource already holds, looping.
        SoundBase.Instance.musicSource.Stop();
        SoundBase.Instance.musicSource.loop = true;
        SoundBase.Instance.musicSource.Play();
    }
    public static void PlayBackgroundMusic(AudioClip[] array)
    {
        if (array != null && array.Length > 0)
        {
            AudioClip ac;

            // Draws again until the clip differs from the current one. With two clips and element
            // 0 playing, it repeats until it picks element 1; a single clip is accepted at once.
            do
            {
                ac = array[Random.Range(0, array.Length)];
            }
            while (array.Length > 1 && SoundBase.Instance.musicSource.clip == ac);

            SoundBase.Instance.musicSource.Stop();
            SoundBase.Instance.musicSource.loop = false;

            SoundBase.Instance.musicSource.clip = ac;
            SoundBase.Instance.musicSource.Play();
            SoundBase.Instance.savedArray = array;

            // Cancels any pending check first so only one is scheduled. The next check runs 20 s
            // after the clip ends and only replays music if nothing is playing.
            Invoker.Instance.CancelInvokeDelayed(new Invokable(Instance.RepeatingBackgroundMusic));
            Invoker.InvokeDelayed(new Invokable(Instance.RepeatingBackgroundMusic), ac.length + 20f);
        }
    }

    public void RepeatingBackgroundMusic()
    {
        if (this.savedArray != null)
            if (!Instance.musicSource.isPlaying)
            {
                PlayBackgroundMusic(Instance.savedArray);
            }
    }

    public static void StopBackgroundMusic()
    {
        // Cancels the pending check first, otherwise it could start music again after this stop.
        Invoker.Instance.CancelInvokeDelayed(new Invokable(Instance.RepeatingBackgroundMusic));

        SoundBase.Instance.musicSource.Stop();
    }



}
