/*
 * Central audio player for a Unity scene, kept as a single static instance, that drives one music
 * source, two crossfading ambience sources, a round-robin pool of effect sources and a separate
 * source for perk and fanfare stings. PlayMusic picks a clip by mood and avoids the last two
 * tracks played. The DoSFX overloads, reached through many short wrapper methods, spread one-shots
 * across the pool. Fades, music dips and ambience changes run as coroutines. Several of them are
 * started and stopped by name, and StopMusic and SetMusicVolume cancel all of them at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MusicManager : MonoBehaviour
{
    public AudioSource theAmbience;
    public AudioSource ambience2;
    [HideInInspector]
    public AudioSource currentAmbience;
    public AudioSource theAudio;
    public AudioSource sfxAudio;
    /// <summary>
    /// Pool of effect sources, used in turn so that overlapping sounds do not cut each other off.
    /// </summary>
    public AudioSource[] sfxAudios;
    /// <summary>
    /// Index into sfxAudios of the source used most recently. It is shared by every DoSFX overload,
    /// DoClockTick and StartLoopingSFX.
    /// </summary>
    private int currentSFXAudioPlayingID = 0;
    public AudioSource perkAudio;
    [HideInInspector]
    public static bool isplaying = false;
    [HideInInspector]
    public static MusicManager theMusicManager;
    [HideInInspector]
    public MUSIC_TYPES theCurrentType;
    public AudioClip nearDeathClip;
    public AudioClip deathLoop;
    public AudioClip deathEnd;
    public AudioClip[] canClips;
    public AudioClip[] dayStartTracks;
    public AudioClip menuMusic;
    public AudioClip storyIntro;
    AudioClip previousClip;
    public AudioClip[] happyTracks;
    public AudioClip[] sadTracks;
    public AudioClip winterTrack;
    public AudioClip perkClip;
    public AudioClip lampOnClip;
    public AudioClip washClip;
    public AudioClip clickClip;
    public AudioClip bigClickClip;
    public AudioClip bookClip;
    public AudioClip eatClip;
    public AudioClip[] vendorGreetClips;
    public AudioClip drinkClip;
    public AudioClip negativeClickClip;
    public AudioClip bagOpenClip;
    public AudioClip bagCloseClip;
    public AudioClip badFanfareClip;
    public AudioClip deoClip;
    public AudioClip[] vendingClips;
    public AudioClip[] guitarClips;
    public AudioClip[] moneyClips;
    public AudioClip phoneRingClip;
    public AudioClip cityAmbience;
    public AudioClip parkAmbience;
    public AudioClip subwayAmbience;
    public AudioClip clockTickClip;
    public AudioClip minorFanfare;
    public AudioClip busClip;
    /// <summary>
    /// The last two music clips played. PlayMusic draws again when a random pick matches either of
    /// them.
    /// </summary>
    List<AudioClip> previousClips = new List<AudioClip>();
    AudioSource currentLoopingSource;
    /// <summary>
    /// Last pitch step (0, 1 or 2) chosen by pitch fluctuation. It is shared by StartLoopingSFX and
    /// the bool DoSFX overload.
    /// </summary>
    int currentPitchID = 0;
    private Coroutine musicDipRoutine;
    /// <summary>
    /// Music volume from before a dip started. A dip fades back up to this value.
    /// </summary>
    private float musicDipVolume;
    void Awake()
    {
        // If a manager already exists, it stops its music at once and this new copy destroys
        // itself, so the first instance stays in charge.
        if (theMusicManager)
        {
            theMusicManager.StopMusic(false);
            Destroy(gameObject);
        }
        else
        {
            currentAmbience = theAmbience;
            // The stored SFX volume, defaulting to 1, is applied to the ambience and to every pool
            // source. The DoSFX overloads that pass a volume scale to PlayOneShot multiply it by
            // this source volume.
            float ambientVolume = PlayerPrefs.GetFloat("SFXVolume", 1f);
            currentAmbience.volume = ambientVolume;
            for (int i = 0; i < sfxAudios.Length; i++)
            {
                sfxAudios[i].volume = ambientVolume;
            }
            theMusicManager = this;

            // In scene index 0 the menu music starts after a 3.4 second delay.
            if (Application.loadedLevel == 0)
            {
                Invoke("MenuTimer", 3.4f);
            }
        }
    }
    void MenuTimer()
    {
        // Because fading is true, PlayMusic sets the volume to zero and FadeVolumeIn raises it to
        // GameManager.MusicVolume. The .37 argument is overwritten and has no lasting effect here.
        PlayMusic(MUSIC_TYPES.MAIN_MENU, true, .37f, .031f);
    }
    public void VendorGreeting(bool deep)
    {
        if (deep)
        {
            // Picks one greeting at random. The deep variant plays it at pitch .89 and the other
            // at 1.02, both at volume .8.
            DoSFX(vendorGreetClips[Random.Range(0, vendorGreetClips.Length)], .8f, .89f);
        }
        else
        {
            DoSFX(vendorGreetClips[Random.Range(0, vendorGreetClips.Length)], .8f, 1.02f);
        }
    }
    public void SetMusicVolume(float volume)
    {
        // After three seconds into the level, this cancels every running coroutine, including
        // music and ambience fades and any dip. It clears musicDipRoutine so the next dip records
        // a fresh volume. Before three seconds, a running fade keeps adjusting the volume set
        // below.
        if (Time.timeSinceLevelLoad > 3f)
        {
            StopAllCoroutines();
            musicDipRoutine = null;
        }
        theAudio.volume = volume;
    }
    public void MinorFanfareSFX()
    {
        DoSFX(minorFanfare, 1f, true);
    }
    public void RecycleSFX()
    {
        StartCoroutine("DoRecycleSFX");
    }
    /// <summary>
    /// Needs at least three canClips: index 0 plays first, then 0.7 seconds later index 1 or index
    /// 2 with equal odds.
    /// </summary>
    IEnumerator DoRecycleSFX()
    {
        DoSFX(canClips[0], 0.85f, true);
        yield return new WaitForSeconds(0.7f);
        if (Random.value > 0.5f)
        {
            DoSFX(canClips[1], 0.85f, true);
        }
        else
        {
            DoSFX(canClips[2], 0.85f, true);
        }
    }
    public void PlayMusic(MUSIC_TYPES theType, bool fading = false, float volume = 1f, float speed = .031f)
    {
        // Cancels any fade already running so it cannot fight the new volume.
        StopCoroutine("FadeVolume");
        StopCoroutine("FadeVolumeIn");

        theAudio.Stop();
        theAudio.volume = volume * GameManager.MusicVolume;
        // AllClipsIsInPrevious only returns true when every track of the set is among the last two
        // played, which is possible only for sets of one or two clips. In that case the call
        // switches to an OUTRO track.
        if (theType == MUSIC_TYPES.SAD_MOMENT && AllClipsIsInPrevious(sadTracks))
        {
            theType = MUSIC_TYPES.OUTRO;
        }
        if (theType == MUSIC_TYPES.HAPPY_MOMENT && AllClipsIsInPrevious(happyTracks))
        {
            theType = MUSIC_TYPES.OUTRO;
        }
        switch (theType)
        {
            case MUSIC_TYPES.MAIN_MENU:
                theAudio.clip = menuMusic;
                break;
            case MUSIC_TYPES.DEATH:
                theAudio.clip = deathEnd;
                break;
            case MUSIC_TYPES.MISC:
                theAudio.clip = menuMusic;
                break;
            case MUSIC_TYPES.SAD_MOMENT:
                // Keeps drawing until the clip is not one of the last two played. The clip still
                // on theAudio was recorded by the previous call, so the loop normally runs at
                // least once. When happiness is below 40, each draw has a 20% chance to become
                // nearDeathClip, which is also subject to the repeat check.
                while (ClipIsInPrevious(theAudio.clip))
                {
                    theAudio.clip = sadTracks[Random.Range(0, sadTracks.Length)];
                    if (Tramp.theTramp.happiness < 40 && Random.value > .8f)
                    {
                        theAudio.clip = nearDeathClip;
                    }
                }
                break;
            case MUSIC_TYPES.HAPPY_MOMENT:
                while (ClipIsInPrevious(theAudio.clip))
                {
                    theAudio.clip = happyTracks[Random.Range(0, happyTracks.Length)];
                }
                break;
            case MUSIC_TYPES.OUTRO:
                while (ClipIsInPrevious(theAudio.clip))
                {
                    theAudio.clip = dayStartTracks[Random.Range(0, dayStartTracks.Length)];
                    if (Tramp.theTramp.happiness < 40 && Random.value > .8f)
                    {
                        theAudio.clip = nearDeathClip;
                    }
                }
                break;
            case MUSIC_TYPES.STORY_INTRO:
                theAudio.clip = storyIntro;
                break;
            case MUSIC_TYPES.STORY_END:
                theAudio.clip = menuMusic;
                break;
            case MUSIC_TYPES.WINTER:
                theAudio.clip = winterTrack;
                // Winter music plays at half the computed volume, but only when not fading, since
                // a fade-in ends at GameManager.MusicVolume.
                theAudio.volume *= .5f;
                break;
        }

        previousClip = theAudio.clip;

        previousClips.Add(theAudio.clip);

        // Trims the history to the two newest clips. For example, after playing A, B and C, the
        // list is B, C.
        if (previousClips.Count > 2)
        {
            previousClips.RemoveAt(0);
        }

        theAudio.Play();

        // The fade starts after Play, so the track begins silent. With the default speed of .031,
        // the fade takes about 1 / .031, roughly 32 seconds.
        if (fading)
        {
            theAudio.volume = 0f;
            StartCoroutine("FadeVolumeIn", speed);
        }
    }
    bool ClipIsInPrevious(AudioClip clip)
    {
        return previousClips.Contains(clip);
    }
    /// <summary>
    /// Returns false for an empty array, and returns false as soon as one clip is missing from the
    /// history.
    /// </summary>
    bool AllClipsIsInPrevious(AudioClip[] clips)
    {
        bool isIn = false;
        foreach (AudioClip clip in clips)
        {
            if (previousClips.Contains(clip))
            {
                isIn = true;
            }
            else
            {
                return false;
            }
        }
        return isIn;
    }
    public void StopSfx(AudioClip theClip)
    {
        // Assigns theClip to every pool source. Each source is stopped only when theClip is
        // non-null. A null theClip just clears the clips.
        for (int i = 0; i < sfxAudios.Length; i++)
        {
            AudioClip clip = theClip;
            sfxAudios[i].clip = clip;
            if (clip)
            {
                sfxAudios[i].Stop();
            }
        }
    }

    public void PhoneRing()
    {
        DoSFX(phoneRingClip, .2f);
    }
    public void DoClockTick(float pitch)
    {
        // Same rotation as the DoSFX overloads, but it assigns the clip and calls Play instead of
        // PlayOneShot. A tick restarts that source's clip rather than layering over it.
        currentSFXAudioPlayingID++;
        if (currentSFXAudioPlayingID >= sfxAudios.Length - 1)
        {
            currentSFXAudioPlayingID = 0;
        }
        sfxAudios[currentSFXAudioPlayingID].pitch = pitch;
        sfxAudios[currentSFXAudioPlayingID].volume = .9f * GameManager.SFXVolume;
        sfxAudios[currentSFXAudioPlayingID].clip = clockTickClip;
        sfxAudios[currentSFXAudioPlayingID].Play();
    }
    public void DoVendingMachineSFX()
    {
        DoSFX(vendingClips[Random.Range(0, vendingClips.Length)]);
    }
    public void DoGuitarSFX()
    {
        DoSFX(guitarClips[Random.Range(0, guitarClips.Length)],2f);
    }
    public void DoSFX(AudioClip theClip)
    {
        // Effects requested in the first second after a level loads are dropped.
        if (Time.timeSinceLevelLoad < 1f)
            return;
        currentSFXAudioPlayingID++;
        // Wraps to 0 once the index reaches Length minus one. With four sources, successive calls
        // use 1, 2, 0, 1, 2, and so on.
        if (currentSFXAudioPlayingID >= sfxAudios.Length - 1)
        {
            currentSFXAudioPlayingID = 0;
        }
        sfxAudios[currentSFXAudioPlayingID].pitch = 1f;
        // This overload sets the source volume itself. The others leave the source volume as it is
        // and pass a scale to PlayOneShot.
        sfxAudios[currentSFXAudioPlayingID].volume = GameManager.SFXVolume;
        sfxAudios[currentSFXAudioPlayingID].PlayOneShot(theClip);
    }
    /// <summary>
    /// A call with a clip and one float, such as PhoneRing, binds here rather than to the overload
    /// with an optional bool, because C# prefers an overload that needs no default arguments.
    /// </summary>
    public void DoSFX(AudioClip theClip, float volume)
    {
        if (Time.timeSinceLevelLoad < 1f)
            return;
        currentSFXAudioPlayingID++;
        if (currentSFXAudioPlayingID >= sfxAudios.Length - 1)
        {
            currentSFXAudioPlayingID = 0;
        }
        sfxAudios[currentSFXAudioPlayingID].pitch = 1f;
        sfxAudios[currentSFXAudioPlayingID].PlayOneShot(theClip, volume * GameManager.SFXVolume);
    }
    public void DoSFX(AudioClip theClip, float volume, float pitch)
    {
        if (Time.timeSinceLevelLoad < 1f)
            return;
        currentSFXAudioPlayingID++;
        if (currentSFXAudioPlayingID >= sfxAudios.Length - 1)
        {
            currentSFXAudioPlayingID = 0;
        }
        sfxAudios[currentSFXAudioPlayingID].pitch = pitch;
        sfxAudios[currentSFXAudioPlayingID].PlayOneShot(theClip, volume * GameManager.SFXVolume);
    }
    /// <summary>
    /// There is no one-second startup guard here. The source keeps loop set to true until
    /// StopLoopingAudio runs.
    /// </summary>
    public void StartLoopingSFX(AudioClip theClip, float volume, bool pitchFluctuation = false)
    {


        currentSFXAudioPlayingID++;
        if (currentSFXAudioPlayingID >= sfxAudios.Length - 1)
        {
            currentSFXAudioPlayingID = 0;
        }

        // Only the most recently started looping source is remembered. StopLoopingAudio stops that
        // source alone.
        currentLoopingSource = sfxAudios[currentSFXAudioPlayingID];
        currentLoopingSource.loop = true;
        currentLoopingSource.clip = theClip;
        currentLoopingSource.volume = volume * GameManager.SFXVolume;

        float chosenPitch = 1f;

        if (pitchFluctuation)
        {
            // Starting at 1 means that from step 0 or 2 the pitch always returns to 1. From step 1
            // the loop redraws (Random.Range excludes 3) until it gets 0 or 2. Pitch therefore
            // alternates between normal and a random low or high step, such as 1, 1.05, 1, 0.95.
            int newPitchID = 1;

            while (newPitchID == currentPitchID)
            {
                newPitchID = Random.Range(0, 3);
            }
            currentPitchID = newPitchID;
            switch (newPitchID)
            {
                case 0: chosenPitch = 0.95f; break;
                case 1: chosenPitch = 1f; break;
                case 2: chosenPitch = 1.05f; break;
            }
        }
        currentLoopingSource.pitch = chosenPitch;
        currentLoopingSource.Play();
    }
    public void StopLoopingAudio()
    {
        if (currentLoopingSource)
        {
            currentLoopingSource.loop = false;
            currentLoopingSource.Stop();
        }
    }
    public void DoSFX(AudioClip theClip, float volume, bool pitchFluctuation = false)
    {
        if (Time.timeSinceLevelLoad < 1f)
            return;
        currentSFXAudioPlayingID++;
        if (currentSFXAudioPlayingID >= sfxAudios.Length - 1)
        {
            currentSFXAudioPlayingID = 0;
        }

        float chosenPitch = 1f;

        if (pitchFluctuation)
        {
            int newPitchID = 1;

            while (newPitchID == currentPitchID)
            {
                newPitchID = Random.Range(0, 3);
            }
            currentPitchID = newPitchID;
            switch (newPitchID)
            {
                // Same alternation as StartLoopingSFX, but with a wider spread of 12% instead of
                // 5%.
                case 0: chosenPitch = 0.88f; break;
                case 1: chosenPitch = 1f; break;
                case 2: chosenPitch = 1.12f; break;
            }
        }
        sfxAudios[currentSFXAudioPlayingID].pitch = chosenPitch;
        sfxAudios[currentSFXAudioPlayingID].PlayOneShot(theClip, volume * GameManager.SFXVolume);
    }
    public void Click()
    {
       // A volume of 5 is a PlayOneShot scale on top of the source volume and
       // GameManager.SFXVolume.
       DoSFX(clickClip, 5f, true);
    }
    public void BookSFX()
    {
        DoSFX(bookClip, 1f, true);
    }
    public void BigClick()
    {
        DoSFX(bigClickClip, 5f, true);
    }
    public void NegClick()
    {
        DoSFX(negativeClickClip, 5f, true);
    }
    public void Wash()
    {
        DoSFX(washClip, .6f, true);
    }
    public void Eat()
    {
        DoSFX(eatClip, 1f, true);
    }
    public void DeoSound()
    {
        DoSFX(deoClip, .9f);
    }
    public void BusSound()
    {
        DoSFX(busClip, 1f);
    }
    public void Drink()
    {
        DoSFX(drinkClip, 1f, true);
    }
    public void DoPerkMusic()
    {
        // Dips the music only while it plays. The perk sound itself is played separately by
        // DoPerkSound.
        if (theAudio.isPlaying)
        {
            // If a dip is already running, it is restarted without re-reading the volume. The dip
            // then still returns to the level from before the first dip, not to the half-faded
            // level.
            if (musicDipRoutine != null)
                StopCoroutine(musicDipRoutine);
            else
                musicDipVolume = theAudio.volume;
            musicDipRoutine = StartCoroutine(MusicDip(perkClip.length));
        }
    }
    public void DoBadFanfareMusic()
    {
        if (theAudio.isPlaying)
        {
            if (musicDipRoutine != null)
                StopCoroutine(musicDipRoutine);
            else
                musicDipVolume = theAudio.volume;
            musicDipRoutine = StartCoroutine(MusicDip(badFanfareClip.length));
        }
    }
    public void DoPerkSound()
    {
        // Uses its own source and the music volume setting, so it is not subject to the pool
        // rotation or the one-second guard.
        perkAudio.PlayOneShot(perkClip, GameManager.MusicVolume * .6f);
    }
    public void DoBadFanfare()
    {
        perkAudio.PlayOneShot(badFanfareClip, GameManager.MusicVolume * .8f);
    }
    public void MoneySound(bool bigMoney)
    {
        if (bigMoney)
        {
            // Money clips 0 to 3 are small amounts and index 4 onward are big amounts, so the
            // array needs more than four entries.
            DoSFX(moneyClips[Random.Range(4, moneyClips.Length)], .6f);
        }
        else
        {
            DoSFX(moneyClips[Random.Range(0, 4)], .6f);
        }
    }
    public void BagOpen()
    {
        DoSFX(bagOpenClip);
    }
    public void BagClose()
    {
        DoSFX(bagCloseClip);
    }
    /// <summary>
    /// Fades the music toward zero over about 2.1 seconds, holds for 38% of the sting's length,
    /// then rises back to the saved volume over about 24 seconds. Each Lerp starts from the current
    /// volume with a growing weight, so most of the change happens early.
    /// </summary>
    IEnumerator MusicDip(float waitTime)
    {
        float oldVolume = musicDipVolume;
        float mult = 0f;

        while (mult < 1)
        {
            theAudio.volume = Mathf.Lerp(theAudio.volume, 0f, mult);
            yield return null;
            mult += Time.deltaTime / 2.1f;
        }
        yield return new WaitForSeconds(waitTime * .38f);
        float multi = 0f;
        while (multi < 1)
        {
            theAudio.volume = Mathf.Lerp(theAudio.volume, oldVolume, multi);
            yield return null;
            multi += Time.deltaTime / 24f;
        }
        musicDipRoutine = null;
    }
    public void StopMusic(bool fadeOut)
    {
        // Also stops ambience fades, dips and the recycle sequence, because every coroutine on
        // this component is cancelled.
        StopAllCoroutines();
        musicDipRoutine = null;
        if (fadeOut)
            StartCoroutine("FadeVolume");
        else
            theAudio.Stop();
    }
    IEnumerator FadeVolumeIn(float speed)
    {
        float multi = 0f;
        while (multi < 1)
        {
            theAudio.volume = Mathf.Lerp(theAudio.volume, GameManager.MusicVolume, multi);
            yield return null;
            multi += Time.deltaTime * speed;
        }
        // The loop exits before a Lerp with weight one, so the volume is set exactly at the end.
        theAudio.volume = GameManager.MusicVolume;
    }
    IEnumerator FadeVolume()
    {
        float multi = 0f;
        while (multi < 1)
        {
            theAudio.volume = Mathf.Lerp(theAudio.volume, 0f, multi);
            yield return null;
            // A fade-out takes about 1 / .03, roughly 33 seconds. The volume is then restored so
            // the next PlayMusic call without a fade is not silent.
            multi += Time.deltaTime * .03f;
        }
        theAudio.Stop();
        theAudio.volume = GameManager.MusicVolume;
    }
    public void FadeAmbienceIn()
    {
        // Ignored during the first three seconds of a level. The fade reaches 94% of the SFX
        // volume in about half a second, and FadeAmbienceOut drops it to 32%.
        if (Time.timeSinceLevelLoad < 3f)
            return;
        StopCoroutine("FadeAmbienceInTimer");
        StopCoroutine("FadeAmbienceOutTimer");
        StartCoroutine("FadeAmbienceInTimer");

        if (Car.instance)
        {
            Car.instance.SetCarVolume();
        }
    }
    public void FadeAmbienceOut()
    {
        if (Time.timeSinceLevelLoad < 3f)
            return;
        StopCoroutine("FadeAmbienceOutTimer");
        StopCoroutine("FadeAmbienceInTimer");
        StartCoroutine("FadeAmbienceOutTimer");

        if (Car.instance)
        {
            Car.instance.SetCarVolume();
        }
    }
    public void FadeAmbienceOutEntire()
    {
        // Unlike the partial fades, this has no startup guard. It fades the current ambience to
        // zero over about one second.
        StopCoroutine("FadeAmbienceOutTimer");
        StopCoroutine("FadeAmbienceInTimer");
        StartCoroutine("FadeAmbienceOutTimerEntire");
    }
    public void SwitchAmbience(AMBIENCE_TYPES theType)
    {

       // Uses whichever of the two ambience sources is idle. If the type matches no case, that
       // source replays whatever clip it already had.
       AudioSource newSource = ambience2;
        if (currentAmbience == ambience2)
        {
            newSource = theAmbience;
        }

        switch (theType)
        {
            case AMBIENCE_TYPES.STREET:
                newSource.clip = cityAmbience;
                break;
            case AMBIENCE_TYPES.PARK:
                newSource.clip = parkAmbience;
                break;
            case AMBIENCE_TYPES.SUBWAY:
                newSource.clip = subwayAmbience;
                break;
        }
        newSource.Play();
        // Restarting mid-crossfade keeps currentAmbience unchanged, so the same idle source is
        // picked again and only its clip has been replaced.
        StopCoroutine("DoAmbienceSwitch");
        StartCoroutine("DoAmbienceSwitch");
    }
    IEnumerator DoAmbienceSwitch()
    {
        AudioSource newSource = ambience2;
        if (currentAmbience == ambience2)
        {
            newSource = theAmbience;
        }
        float multi = 0f;
        while (multi < 1)
        {
            currentAmbience.volume = Mathf.Lerp(currentAmbience.volume, 0f, multi);
            newSource.volume = Mathf.Lerp(newSource.volume, .94f * GameManager.SFXVolume, multi);
            yield return null;
            // The crossfade lasts about 1 / 1.6, roughly 0.6 seconds. currentAmbience switches
            // only when the crossfade finishes.
            multi += Time.deltaTime * 1.6f;
        }
        currentAmbience = newSource;
    }
    IEnumerator FadeAmbienceInTimer()
    {
        float multi = 0f;
        while (multi < 1)
        {
            currentAmbience.volume = Mathf.Lerp(currentAmbience.volume, .94f * GameManager.SFXVolume, multi);
            yield return null;
            multi += Time.deltaTime * 2f;
        }
    }
    IEnumerator FadeAmbienceOutTimer()
    {
        float multi = 0f;
        while (multi < 1)
        {
            currentAmbience.volume = Mathf.Lerp(currentAmbience.volume, .32f * GameManager.SFXVolume, multi);
            yield return null;
            multi += Time.deltaTime * 2f;
        }
    }
    IEnumerator FadeAmbienceOutTimerEntire()
    {
        float multi = 0f;
        while (multi < 1)
        {
            currentAmbience.volume = Mathf.Lerp(currentAmbience.volume, 0f, multi);
            yield return null;
            multi += Time.deltaTime ;
        }
    }
    /// <summary>
    /// SAD_MOMENT and HAPPY_MOMENT fall back to OUTRO when their whole track set is in the two-clip
    /// history.
    /// </summary>
    public enum MUSIC_TYPES
    {
        MAIN_MENU = 0,
        MISC = 1,
        OUTRO = 2,
        SAD_MOMENT = 3,
        HAPPY_MOMENT = 4,
        STORY_INTRO = 5,
        STORY_END = 6,
        WINTER = 7,
        DEATH = 8,
    }
}
