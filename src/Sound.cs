/*
 * Plays music and sound effects through the AudioSources among this object's children, which act
 * as a shared set of speakers. Each request takes the first source that is not playing, and if
 * every source is busy the sound is dropped. Effects are ignored while soundOn is false. Music
 * starts once in Start when enabled, then chains itself with Invoke after each track and avoids
 * repeating the previous track.
 */
using UnityEngine;

public class Sound : MonoBehaviour
{
    public static Sound Instance;

    public enum Effect
    {
        PlayerShoot,
        PlayerHit,
        Enemy1Shoot,
        Enemy1Hit,
        Enemy1Death,
        Enemy2Shoot,
        Enemy2Hit,
        Enemy2Death,
        Success,
        Failure,
        Select
    }

    public AudioClip[] musicClips;
    public AudioClip spielerSchuss;
    public AudioClip spielerTreffer;
    public AudioClip gegner1Schuss;
    public AudioClip gegner1Treffer;
    public AudioClip gegner1Besiegt;
    public AudioClip gegner2Schuss;
    public AudioClip gegner2Treffer;
    public AudioClip gegner2Besiegt;
    public AudioClip spielGewonnen;
    public AudioClip spielVerloren;
    public AudioClip spielStarten;

    AudioSource[] speakers;
    int lastMusicId = 0;
    bool musicOn;
    bool soundOn;


    void Awake()
    {
        Instance = this;

        // GetComponentsInChildren also includes this object's own AudioSource. The number found
        // caps how many sounds can play at once.
        speakers = GetComponentsInChildren<AudioSource>();
    }

    // Start runs after every Awake, so Game.Awake has set musicOn by then.
    void Start()
    {
        // This is the only place musicOn is read, so turning it off later does not stop a chain
        // that is already running.
        if (musicClips.Length > 0 && musicOn)
            PlayMusic();
    }

    public void SetMusicOn(bool musicOn)
    {
        this.musicOn = musicOn;
    }

    public void SetSoundOn(bool soundOn)
    {
        this.soundOn = soundOn;
    }

    AudioSource GetSpeaker()
    {
        for (int i = 0; i < speakers.Length; i++)
        {
            if (!speakers[i].isPlaying)
                return speakers[i];
        }
        return null;
    }

    public void PlaySoundEffect(Effect effect)
    {
        if (!soundOn)
            return;

        AudioSource speaker = GetSpeaker();
        // GetSpeaker returns null when all sources are busy, and the effect is then skipped.
        if (speaker)
        {
            speaker.clip = GetEffect(effect);

            // An Effect whose clip is unassigned, or the default null, plays nothing.
            if (speaker.clip)
                speaker.Play();
        }
    }
    AudioClip GetEffect(Effect effect)
    {
        switch (effect)
        {
            case Effect.PlayerShoot:
                return spielerSchuss;
            case Effect.PlayerHit:
                return spielerTreffer;
            case Effect.Enemy1Shoot:
                return gegner1Schuss;
            case Effect.Enemy1Hit:
                return gegner1Treffer;
            case Effect.Enemy1Death:
                return gegner1Besiegt;
            case Effect.Enemy2Shoot:
                return gegner2Schuss;
            case Effect.Enemy2Hit:
                return gegner2Treffer;
            case Effect.Enemy2Death:
                return gegner2Besiegt;
            case Effect.Success:
                return spielGewonnen;
            case Effect.Failure:
                return spielVerloren;
            case Effect.Select:
                return spielStarten;
            default:
                return null;
        }
    }

    void PlayMusic()
    {
        AudioSource speaker = GetSpeaker();
        if (speaker)
        {
            int i = Random.Range(0, musicClips.Length);
            // The pick is re-rolled until it differs from the last track. Because lastMusicId
            // starts at 0, the first track is never clip 0 when two or more clips exist. With a
            // single clip the loop is skipped.
            while (i == lastMusicId && musicClips.Length > 1)
            {
                i = Random.Range(0, musicClips.Length);
            }
            speaker.clip = musicClips[i];
            speaker.Play();
            lastMusicId = i;

            // The next track is scheduled after this clip's length. If no speaker is free when
            // PlayMusic runs, nothing is scheduled and the music stops.
            Invoke("PlayMusic", speaker.clip.length);
        }
    }
}
