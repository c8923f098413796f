/*
 * Pools Unity AudioSources in three lists of SoundSource slots: handle-based players (PlayAudio,
 * FadePlayAudio), one-shot effects (PlayOneShotAudio, FadeOneShot), and timed players that hold
 * for a set time and then fade out (PlayMultyAudio). Each list has a queue of idle indices. Play
 * methods take an idle index or append a new child GameObject with an AudioSource. Release paths
 * stop the source, clear its clip and enqueue the index again. LateUpdate runs fades, frees
 * finished slots and clears the per-frame record of started clips. Init must run first, because
 * play methods use the idle queues without null checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// Entries can be filled before Init, which gives each one an AudioSource on a new child
	/// object. The index in this list is the handle returned by PlayAudio and accepted by Stop(int)
	/// and GetAudioSource. Entries are only appended until Release, so a handle keeps pointing at
	/// the same slot.
	/// </summary>
	public List <SoundSource> soundPlayerList;		// 재생 되고 있는 Sound List
	/// <summary>
	/// OnPlayEnd enqueues an index only while its slot still holds a clip, and then clears that
	/// clip. Because of this, releasing the same slot twice does not queue its index twice.
	/// </summary>
	private Queue <int> sleepSoundPlayerQueue;		// 비활성화 되있는 SoundSource 리스트 인덱스 Queue

	/// <summary>
	/// Indices here are never returned to callers. Slots are found by clip (Stop, FadeOneShot) or
	/// walked in bulk.
	/// </summary>
	public List <SoundSource> oneShotSoundList;		// OneShot Sound Stack
	/// <summary>
	/// Holds indices of one-shot slots whose clip has been cleared. It is filled by Init,
	/// OnOneShotPlayEnd and LateUpdate, and drained by PlayOneShotAudio and FadeOneShot.
	/// </summary>
	private Queue <int> sleepOneShotQueue;

	/// <summary>
	/// Each slot's time field holds the seconds left before LateUpdate starts fading it out.
	/// </summary>
	public List<SoundSource> multyPlayerList;       // 재생 되고 있는 MultyPlayer Sound List
	private Queue<int> sleepMultyPlayerQueue;       // 비활성화 되있는 MultyPlayer SoundSource 리스트 인덱스 Queue

    /// <summary>
    /// Scratch loop bound that LateUpdate reuses, first for soundPlayerList and then for
    /// multyPlayerList.
    /// </summary>
    private int soundPlayerListCount;
	/// <summary>
	/// Scratch fade progress, from 0 to 1, that CheckFade recomputes for each source it processes.
	/// </summary>
	private float fadeDeltaTime;

	/// <summary>
	/// Clip names that PauseAll and ResumeAll skip, but only in soundPlayerList. They are compared
	/// against the AudioSource GameObject name, which only PlayAudio and FadePlayAudio set to the
	/// clip name.
	/// </summary>
	private string[] exceptPause;

	/// <summary>
	/// Records clips started since the last unpaused LateUpdate. A second PlayAudio, PlayMultyAudio
	/// or new-slot FadePlayAudio call for the same clip in that frame is refused. PlayOneShotAudio
	/// does not consult it.
	/// </summary>
	private Queue<AudioClip> playedSound = new Queue<AudioClip>();

    /// <summary>
    /// Set by InstanceInit and cleared in OnDestroy. It stays null until some component calls
    /// InstanceInit.
    /// </summary>
    public static SoundManager Instance
    {
        get;
        private set;
    }

	public void InstanceInit()
	{
        // Only the first registered manager becomes Instance. Later calls leave it unchanged until
        // OnDestroy clears it.
        if (Instance == null)
        {
            Instance = this;
        }
	}

    void OnDestroy()
    {
        // Clears the static reference so that it does not keep pointing at a destroyed component.
        // InstanceInit can then register a new manager.
        Instance = null;
    }

	public void Init()
	{

        // Creates only the lists that are missing, so slots assigned before Init are kept and
        // prepared below.
        if (oneShotSoundList == null)
        {
            oneShotSoundList = new List<SoundSource>();
        }

	    if (soundPlayerList == null)
	    {
			soundPlayerList = new List<SoundSource>();
	       
	    }

	    if (multyPlayerList == null)
	    {
			multyPlayerList = new List<SoundSource>();
	    }

	    if (sleepSoundPlayerQueue == null)
	    {
			sleepSoundPlayerQueue = new Queue<int>();
	    }

	    if (sleepOneShotQueue == null)
	    {
			sleepOneShotQueue = new Queue<int>();
	    }

	    if (sleepMultyPlayerQueue == null)
	    {
			sleepMultyPlayerQueue = new Queue<int>();
	    }

		// 콘테이너 준비
		int Count = soundPlayerList.Count;
        Debug.Log(Count);
        // Each preconfigured entry gets a fresh AudioSource with no clip and is marked idle. For
        // example, three entries leave indices 0, 1 and 2 in the queue, in that order.
        for (int i = 0; i < Count; ++i)
        {
            GameObject go = new GameObject();
            go.transform.parent = transform;
            go.name = "Empty";
				
            soundPlayerList[i].audio = go.AddComponent<AudioSource>();
            soundPlayerList[i].audio.clip = null;
            soundPlayerList[i].bPause = false;

            sleepSoundPlayerQueue.Enqueue(i);

		    // Slot 0 is tagged BGM regardless of its configured type. This matters for type
		    // filters and for SoundState, which checks the BGM switch for any non-FX type.
		    if(i == 0)
		    {
                soundPlayerList[0].type = eSoundType.BGM;
				Debug.Log("强制化");
            }
		}


		Count = multyPlayerList.Count;
        for (int i = 0; i < Count; ++i)
		{
			GameObject go = new GameObject();
			go.transform.parent = transform;
			go.name = "Empty";

            multyPlayerList[i].audio = go.AddComponent<AudioSource>();
            multyPlayerList[i].audio.clip = null;
            multyPlayerList[i].bPause = false;

            // A zero hold time means LateUpdate starts fading this slot as soon as it plays.
            multyPlayerList[i].time = 0.0f;

            sleepMultyPlayerQueue.Enqueue(i);
		}


        Debug.Log(oneShotSoundList);
        for (int i = 0; i < oneShotSoundList.Count; ++i)
		{
			GameObject go = new GameObject();
			go.transform.parent = transform;
			go.name = "Empty";

            oneShotSoundList[i].audio = go.AddComponent<AudioSource>();
            oneShotSoundList[i].audio.clip = null;
            oneShotSoundList[i].bPause = false;

			sleepOneShotQueue.Enqueue(i);
		}

        soundPlayerListCount = 0;

		// Clearing the record here keeps a re-initialised manager from refusing clips recorded
		// before Init.
		playedSound.Clear();

		fadeDeltaTime = 0.0f;
		// IsExceptPause matches these against GameObject names, which equal clip names only after
		// PlayAudio or FadePlayAudio has renamed the slot.
		exceptPause = new string[] { "BGM_InGame", "BGM_Boss", "Clash" };		// Common, Enemy, Object ( 특별한 적용이 필요한 경우만 추가 ))
	}

    /// <summary>
    /// Plays a clip on a one-shot slot. If the clip is already playing, that slot restarts instead
    /// of layering a second copy. Otherwise the method reuses an idle slot, or appends a new one
    /// when none is idle. It returns nothing, and LateUpdate frees the slot once the source stops
    /// playing.
    /// </summary>
    public void PlayOneShotAudio(AudioClip clip, eSoundType soundType = eSoundType.FX, float volum = 1.0f)
    {
        if (oneShotSoundList == null)
        {
            return;
        }

        if(clip == null)
        {
            LogManager.Instance.Log(LogManager.eLogType.ERROR, "AudioClip is null!!", "Log.txt", true);
            return ;
        }

        // Searches every one-shot slot, not only active ones, so an entry whose AudioSource is
        // null would throw here.
        SoundSource sound = oneShotSoundList.Find(item => (item.audio.clip == clip) && (item.audio.isPlaying == true));

        if(sound != null)
        {
            // The slot's type and fade state are left as they were. Only the pause flag and volume
            // are reset before the restart.
            sound.audio.Stop();

            sound.bPause = false;
            sound.audio.volume = volum;
            sound.audio.Play();
            return;
        }

        if (sleepOneShotQueue.Count > 0)
        {
			int tempPlayer = sleepOneShotQueue.Dequeue();
            oneShotSoundList[tempPlayer].audio.Stop();

            // A clip is assigned only when it differs, because reassigning the same clip would be
            // a no-op. The source was stopped just above either way.
            if (oneShotSoundList[tempPlayer].audio.clip != clip)
            {
                oneShotSoundList[tempPlayer].audio.clip = clip;
            }

            oneShotSoundList[tempPlayer].bPause = false;
            oneShotSoundList[tempPlayer].type = soundType;
            oneShotSoundList[tempPlayer].fadeType = eFadeType.NORMAL;
            oneShotSoundList[tempPlayer].fadeTime = 0.0f;
            oneShotSoundList[tempPlayer].audio.volume = volum;

            // A zero volume stores 1.0 as the restore level, so a later OnSoundByType makes the
            // sound audible rather than restoring silence.
            if (oneShotSoundList[tempPlayer].audio.volume <= 0.0f)
                oneShotSoundList[tempPlayer].orignVolum = 1.0f;
            
            oneShotSoundList[tempPlayer].audio.Play();
            return;
        }

        GameObject go = new GameObject();
        go.transform.parent = transform;
        go.name = "Empty";

        sound = new SoundSource();
        sound.audio = go.AddComponent<AudioSource>();
        sound.audio.clip = clip;
        sound.bPause = false;
        Debug.Log("soundType...." + soundType);
        sound.type = soundType;
        sound.fadeType = eFadeType.NORMAL;
        sound.fadeTime = 0.0f;

        sound.audio.volume = volum;
        if (sound.audio.volume <= 0.0f)
            sound.orignVolum = 1.0f;

        // 소리 플래이
        sound.audio.Play();

        // The new slot is appended after it starts playing. Its index is Count before the Add, but
        // no one-shot index is handed out.
        oneShotSoundList.Add(sound);
    }

    /// <summary>
    /// Returns the soundPlayerList index used as a handle for Stop(int) and GetAudioSource. It
    /// returns -1 when the clip was already started this frame, or when the clip or list is null.
    /// An idle slot is reused first. Otherwise a new slot is appended, and its index equals the
    /// list Count before the Add, so with three busy slots the handle is 3.
    /// </summary>
    public int PlayAudio(AudioClip clip, bool bLoop, eSoundType soundType = eSoundType.FX, float volum = 1.0f)
    {
        // The per-frame duplicate check runs before the null check. A null clip is never enqueued,
        // so it still reaches the error path below.
        if (playedSound.Contains(clip))
        {
            return -1;
        }

        if (clip == null || soundPlayerList == null)
        {
            LogManager.Instance.Log(LogManager.eLogType.ERROR, "Clip Null!!", "Log.txt", true);
            return -1;
        }

		int tempPlayer = -1;

        if (sleepSoundPlayerQueue.Count > 0)
        {
            tempPlayer = sleepSoundPlayerQueue.Dequeue();
        }

        // The new slot starts without a clip, so the clip-change branch below always names it,
        // stops it and assigns the clip.
        if(tempPlayer == -1)
        {
            GameObject go = new GameObject();
            go.transform.parent = transform;
            go.name = "Empty";

            SoundSource sound = new SoundSource();
            sound.audio = go.AddComponent<AudioSource>();
            sound.audio.clip = null;
            sound.audio.volume = volum;
            sound.bPause = false;
            sound.type = soundType;

            if (sound.audio.volume <= 0.0f)
            {
                sound.orignVolum = 1.0f;
            }

            if (tempPlayer == -1)
            {
                tempPlayer = soundPlayerList.Count;
            }

            soundPlayerList.Add(sound);
        }
        else if (soundPlayerList[tempPlayer].audio.isPlaying == true)
        {
            Debug.LogWarning("Sound Manager - sleepSoundPlayerQueue isPlaying ");
        }

        soundPlayerList[tempPlayer].bPause = false;
        soundPlayerList[tempPlayer].type = soundType;
        soundPlayerList[tempPlayer].audio.volume = volum;
        soundPlayerList[tempPlayer].fadeType = eFadeType.NORMAL;
        soundPlayerList[tempPlayer].fadeTime = 0.0f;

        if (soundPlayerList[tempPlayer].audio.volume <= 0.0f)
        {
            soundPlayerList[tempPlayer].orignVolum = 1.0f;
        }

        // When the slot already holds this clip, nothing is renamed or stopped, and Play below
        // restarts it. When the clip differs, the GameObject is renamed to the clip name, which is
        // the name that IsExceptPause checks.
        if (soundPlayerList[tempPlayer].audio.clip != clip)
        {
            soundPlayerList[tempPlayer].audio.gameObject.name = clip.name;
            soundPlayerList[tempPlayer].audio.clip = clip;
            soundPlayerList[tempPlayer].audio.Stop();
        }

        // Looping sources are never auto-released by LateUpdate. Stop, StopAll, Release or a
        // finished fade-out must free them.
        soundPlayerList[tempPlayer].audio.loop = bLoop;

        if (soundPlayerList[tempPlayer].audio.clip != null)
        {
            soundPlayerList[tempPlayer].audio.Play();
        }

        // Recording the clip blocks repeat calls until the next unpaused LateUpdate clears the
        // queue.
        playedSound.Enqueue(clip);

        return tempPlayer;
    }

	/// <summary>
	/// Plays a clip on a timed slot and returns its index, or -1 under the same refusals as
	/// PlayAudio. LateUpdate holds the sound for time seconds, then lowers its volume by 1.5 per
	/// second and frees the slot at zero. For example, time 2 at volume 1 holds about 2 s and fades
	/// out in about 0.67 s. The slot's loop flag is not set here.
	/// </summary>
	public int PlayMultyAudio(AudioClip clip, float time = 0.0f , eSoundType soundType = eSoundType.FX, float volum = 1.0f)
	{
        if (playedSound.Contains(clip))
        {
            return -1;
        }

		if (clip == null || multyPlayerList == null)
		{
			LogManager.Instance.Log(LogManager.eLogType.ERROR, "Clip Null!!", "Log.txt", true);
			return -1;
		}

		int tempPlayer = -1;

		if (sleepMultyPlayerQueue.Count > 0)
		{
			tempPlayer = sleepMultyPlayerQueue.Dequeue();
		}

		if(tempPlayer == -1)
		{
			GameObject go = new GameObject();
			go.transform.parent = transform;
			go.name = "Empty";

			SoundSource sound = new SoundSource();
			sound.audio = go.AddComponent<AudioSource>();
			sound.audio.clip = null;
			sound.bPause = false;
			sound.audio.volume = volum;
			sound.time = time;
			sound.type = soundType;

            if (sound.audio.volume <= 0.0f)
            {
                sound.orignVolum = 1.0f;
            }

			// With no idle slot, the new entry's index is the list Count before the Add.
			tempPlayer = multyPlayerList.Count;
			multyPlayerList.Add(sound);
		}

		multyPlayerList[tempPlayer].bPause = false;
		multyPlayerList[tempPlayer].type = soundType;
		multyPlayerList[tempPlayer].audio.volume = volum;
		// This resets the hold timer on a reused slot, which LateUpdate has counted down to zero
		// or below before freeing it.
		multyPlayerList[tempPlayer].time = time;
		multyPlayerList[tempPlayer].fadeType = eFadeType.NORMAL;
		multyPlayerList[tempPlayer].fadeTime = 0.0f;

        if (multyPlayerList[tempPlayer].audio.volume <= 0.0f)
        {
            multyPlayerList[tempPlayer].orignVolum = 1.0f;
        }

		// If the slot already holds this clip, it is neither renamed nor stopped, and Play
		// restarts it.
		if(multyPlayerList[tempPlayer].audio.clip != clip)
		{
			multyPlayerList[tempPlayer].audio.gameObject.name = clip.name;
			multyPlayerList[tempPlayer].audio.clip = clip;
			multyPlayerList[tempPlayer].audio.Stop();
		}

		if (multyPlayerList[tempPlayer].audio.clip != null)
		{
			multyPlayerList[tempPlayer].audio.Play();
		}

        playedSound.Enqueue(clip);

		return tempPlayer;
	}

	// 일시정지 예외 처리
	bool IsExceptPause(string clipName)
	{
		// Exact, case-sensitive comparison against each configured name. An empty list exempts
		// nothing.
		for (int i = 0; i < exceptPause.Length; ++i)
		{
			if (exceptPause[i] == clipName)
			{
				return true;
			}
		}

		return false;
	}

    /// <summary>
    /// Pauses every source that holds a clip and sets bPause, so LateUpdate skips it instead of
    /// treating a paused source as finished. In soundPlayerList, sources named in exceptPause keep
    /// playing. The other two lists have no exemption.
    /// </summary>
    public void PauseAll()
    {
		if(soundPlayerList != null)
		{
			int count = soundPlayerList.Count;
			for (int i = 0; i < count; ++i)
			{
				// Released slots have no clip, so they are left untouched and their bPause stays
				// false.
				if(soundPlayerList[i].audio != null && soundPlayerList[i].audio.clip != null )
				{
					if (IsExceptPause(soundPlayerList[i].audio.gameObject.name))
					{
						continue;
					}

					soundPlayerList[i].audio.Pause();
					soundPlayerList[i].bPause = true;
				}
            }
		}

        if (multyPlayerList != null)
        {

            int count = multyPlayerList.Count;
            for (int i = 0; i < count; ++i)
            {
                if (multyPlayerList[i].audio != null && multyPlayerList[i].audio.clip != null)
                {
                    multyPlayerList[i].audio.Pause();
                    multyPlayerList[i].bPause = true;
                }
            }
        }

        if (oneShotSoundList != null)
        {
            int count = oneShotSoundList.Count;
            for (int i = 0; i < count; ++i)
            {
                if (oneShotSoundList[i].audio != null && oneShotSoundList[i].audio.clip != null)
                {
                    oneShotSoundList[i].audio.Pause();
                    oneShotSoundList[i].bPause = true;
                }
            }
        }

    }

	/// <summary>
	/// Pauses only playing sources of the given type across all three lists. Unlike PauseAll, it
	/// ignores exceptPause and skips sources that are already stopped, so their bPause is not set.
	/// </summary>
	public void PauseAllByType(eSoundType soundType = eSoundType.FX)
	{
		if (soundPlayerList != null)
		{
			int count = soundPlayerList.Count;
			for (int i = 0; i < count; ++i)
			{
				if (soundPlayerList[i].audio != null && soundPlayerList[i].audio.clip != null)
				{
					if (soundPlayerList[i].type != soundType)
					{
						continue;
					}

					if (soundPlayerList[i].audio.isPlaying == false)
					{
						continue;
					}

					soundPlayerList[i].audio.Pause();
					soundPlayerList[i].bPause = true;
				}
			}
		}

		if (multyPlayerList != null)
		{

			int count = multyPlayerList.Count;
			for (int i = 0; i < count; ++i)
			{
				if (multyPlayerList[i].audio != null && multyPlayerList[i].audio.clip != null)
				{
                    if (multyPlayerList[i].type != soundType)
                    {
                        continue;
                    }

                    if (multyPlayerList[i].audio.isPlaying == false)
                    {
                        continue;
                    }

                    multyPlayerList[i].audio.Pause();
					multyPlayerList[i].bPause = true;
				}
			}
		}

		if (oneShotSoundList != null)
		{
			int count = oneShotSoundList.Count;
			for (int i = 0; i < count; ++i)
			{
				if (oneShotSoundList[i].audio != null && oneShotSoundList[i].audio.clip != null)
				{
                    if (oneShotSoundList[i].type != soundType)
                    {
                        continue;
                    }

                    if (oneShotSoundList[i].audio.isPlaying == false)
                    {
                        continue;
                    }

                    oneShotSoundList[i].audio.Pause();
					oneShotSoundList[i].bPause = true;
				}
			}
		}

	}

    /// <summary>
    /// Restores the volume saved in orignVolum for sources of the given type. In soundPlayerList it
    /// applies to any slot with a clip. In the other two lists it applies only to sources that are
    /// currently playing.
    /// </summary>
    public void OnSoundByType(eSoundType soundType = eSoundType.FX)
    {
        if (soundPlayerList != null)
        {
            int count = soundPlayerList.Count;
            for (int i = 0; i < count; ++i)
            {
                if (soundPlayerList[i].audio != null && soundPlayerList[i].audio.clip != null)
                {
                    if (soundPlayerList[i].type != soundType)
                    {
                        Debug.Log("行至222");
                        continue;
                    }

                    // orignVolum is written by OffSoundByType or by the zero-volume rule in the
                    // play methods. Calling this before any OffSoundByType restores whatever value
                    // the slot already held.
                    soundPlayerList[i].audio.volume = soundPlayerList[i].orignVolum;
                }
            }
        }

        if (multyPlayerList != null)
        {

            int count = multyPlayerList.Count;
            for (int i = 0; i < count; ++i)
            {
                if (multyPlayerList[i].audio != null && multyPlayerList[i].audio.clip != null)
                {
                    if (multyPlayerList[i].type != soundType)
                    {
                        continue;
                    }

                    if (multyPlayerList[i].audio.isPlaying == false)
                    {
                        continue;
                    }

                    multyPlayerList[i].audio.volume = multyPlayerList[i].orignVolum;
                }
            }
        }

        if (oneShotSoundList != null)
        {
            int count = oneShotSoundList.Count;
            for (int i = 0; i < count; ++i)
            {
                if (oneShotSoundList[i].audio != null && oneShotSoundList[i].audio.clip != null)
                {
                    if (oneShotSoundList[i].type != soundType)
                    {
                        continue;
                    }

                    if (oneShotSoundList[i].audio.isPlaying == false)
                    {
                        continue;
                    }

                    oneShotSoundList[i].audio.volume = oneShotSoundList[i].orignVolum;


                }
            }
        }
    }

    /// <summary>
    /// Mutes sources of the given type by saving their volume in orignVolum and setting it to 0. In
    /// soundPlayerList every slot with a clip is muted. In the other lists only playing sources
    /// are.
    /// </summary>
    public void OffSoundByType(eSoundType soundType = eSoundType.FX)
    {
        if (soundPlayerList != null)
        {
            int count = soundPlayerList.Count;
            for (int i = 0; i < count; ++i)
            {
                if (soundPlayerList[i].audio != null && soundPlayerList[i].audio.clip != null)
                {
                    Debug.Log(soundPlayerList[i]);
                    if (soundPlayerList[i].type != soundType)
                    {
                        Debug.Log("行至。。狼");
                        continue;
                    }

                    soundPlayerList[i].orignVolum = soundPlayerList[i].audio.volume;
                    soundPlayerList[i].audio.volume = 0.0f;

                    // A zero saved volume becomes 1.0. For example, muting twice saves 0.8 the
                    // first time and then 0 the second time, which is stored as 1.0, so
                    // OnSoundByType later restores 1.0.
                    if (soundPlayerList[i].orignVolum <= 0.0f)
                        soundPlayerList[i].orignVolum = 1.0f;
                }
            }
        }

        if (multyPlayerList != null)
        {

            int count = multyPlayerList.Count;
            for (int i = 0; i < count; ++i)
            {
                if (multyPlayerList[i].audio != null && multyPlayerList[i].audio.clip != null)
                {
                    if (multyPlayerList[i].type != soundType)
                    {
                        continue;
                    }

                    if (multyPlayerList[i].audio.isPlaying == false)
                    {
                        continue;
                    }

                    multyPlayerList[i].orignVolum = multyPlayerList[i].audio.volume;
                    multyPlayerList[i].audio.volume = 0.0f;

                    if (multyPlayerList[i].orignVolum <= 0.0f)
                        multyPlayerList[i].orignVolum = 1.0f;

                }
            }
        }

        if (oneShotSoundList != null)
        {
            int count = oneShotSoundList.Count;
            for (int i = 0; i < count; ++i)
            {
                if (oneShotSoundList[i].audio != null && oneShotSoundList[i].audio.clip != null)
                {
                    if (oneShotSoundList[i].type != soundType)
                    {
                        continue;
                    }

                    if (oneShotSoundList[i].audio.isPlaying == false)
                    {
                        continue;
                    }


                    oneShotSoundList[i].orignVolum = oneShotSoundList[i].audio.volume;
                    oneShotSoundList[i].audio.volume = 0.0f;

                    if (oneShotSoundList[i].orignVolum <= 0.0f)
                        oneShotSoundList[i].orignVolum = 1.0f;
                }
            }
        }
    }

    /// <summary>
    /// Restarts sources that PauseAll or PauseAllByType marked with bPause. If the global switch
    /// for a source's type is off, its volume is set to 0 before Play, so it resumes silently.
    /// </summary>
    public void ResumeAll()
    {
		if(soundPlayerList != null)
		{
			int count = soundPlayerList.Count;
			for (int i = 0; i < count; ++i)
			{
				if (soundPlayerList[i].audio != null && soundPlayerList[i].audio.clip != null)
				{
					// In soundPlayerList, sources exempt from PauseAll are also skipped here,
					// since they were never paused.
					if (IsExceptPause(soundPlayerList[i].audio.gameObject.name))
					{
						continue;
					}

					if (soundPlayerList[i].bPause == false)
					{
						continue;
					}

					// The muted volume is not saved to orignVolum, so OnSoundByType restores
					// whatever level was last recorded there.
					if (!SoundState(soundPlayerList[i].type))
						soundPlayerList[i].audio.volume = 0.0f;

					soundPlayerList[i].bPause = false;
					soundPlayerList[i].audio.Play();
				}
			}
		}
        
		if(multyPlayerList != null)
		{
			int count = multyPlayerList.Count;
			for (int i = 0; i < count; ++i)
			{
				if (multyPlayerList[i].audio != null && multyPlayerList[i].audio.clip != null)
				{
					if (multyPlayerList[i].bPause == false)
					{
						continue;
					}

                    if (!SoundState(multyPlayerList[i].type))
                        multyPlayerList[i].audio.volume = 0.0f;

					multyPlayerList[i].bPause = false;
					multyPlayerList[i].audio.Play();
				}
			}
		}

		if(oneShotSoundList != null)
		{
			int count = oneShotSoundList.Count;
			for (int i = 0; i < count; ++i)
			{
				if (oneShotSoundList[i].audio != null && oneShotSoundList[i].audio.clip != null)
				{
					if (oneShotSoundList[i].bPause == false)
					{
						continue;
					}

                    if (!SoundState(oneShotSoundList[i].type))
                        oneShotSoundList[i].audio.volume = 0.0f;

					oneShotSoundList[i].bPause = false;
					oneShotSoundList[i].audio.Play();
				}
			}
		}
    }

	/// <summary>
	/// Clears bPause on sources of the given type and calls Play only when play is true. With play
	/// false, a paused source stays paused, but LateUpdate now inspects it. A non-looping
	/// soundPlayerList source or a one-shot reports isPlaying as false while paused and is freed on
	/// the next unpaused frame.
	/// </summary>
	public void ResumeAllByType(eSoundType soundType, bool play = false)
	{
		if (soundPlayerList != null)
		{
			int count = soundPlayerList.Count;
			for (int i = 0; i < count; ++i)
			{
				if (soundPlayerList[i].audio != null && soundPlayerList[i].audio.clip != null)
				{
					if (soundPlayerList[i].type != soundType)
					{
						continue;
					}

					if (soundPlayerList[i].bPause == false)
					{
						continue;
					}

					soundPlayerList[i].bPause = false;

					if (play == true)
					{
						soundPlayerList[i].audio.Play();
					}
				}
			}
		}

		if (multyPlayerList != null)
		{
			int count = multyPlayerList.Count;
			for (int i = 0; i < count; ++i)
			{
				if (multyPlayerList[i].audio != null && multyPlayerList[i].audio.clip != null)
				{
					if (multyPlayerList[i].type != soundType)
					{
						continue;
					}

					if (multyPlayerList[i].bPause == false)
					{
						continue;
					}

					multyPlayerList[i].bPause = false;

					if (play == true)
					{
						multyPlayerList[i].audio.Play();
					}
				}
			}
		}

		if (oneShotSoundList != null)
		{
			int count = oneShotSoundList.Count;
			for (int i = 0; i < count; ++i)
			{
				if (oneShotSoundList[i].audio != null && oneShotSoundList[i].audio.clip != null)
				{
					if (oneShotSoundList[i].type != soundType)
					{
						continue;
					}

					if (oneShotSoundList[i].bPause == false)
					{
						continue;
					}

					oneShotSoundList[i].bPause = false;

					if (play == true)
					{
						oneShotSoundList[i].audio.Play();
					}
				}
			}
		}
	}

	/// <summary>
	/// FX sounds follow the FX switch. Every other type, including BGM, follows the BGM switch in
	/// the global game data.
	/// </summary>
	bool SoundState(eSoundType type)
	{
		if(type == eSoundType.FX)
		{
			if (DataManager.Instance.GetGlobalGameData.FXSound_On == false)
				return false;
		}
		else
		{
			if (DataManager.Instance.GetGlobalGameData.BGMSound_On == false)
				return false;
			}

		return true;
	}

	/// <summary>
	/// Sets the volume on every soundPlayerList and multyPlayerList slot that holds this clip.
	/// One-shot slots are not changed.
	/// </summary>
	public void SetAudioVolume(AudioClip clip, float fVolum)
	{
		if (clip == null)
		{
			return;
		}

		if (soundPlayerList != null)
		{
			int count = soundPlayerList.Count;
			for (int i = 0; i < count; ++i)
			{
				if (soundPlayerList[i].audio != null && soundPlayerList[i].audio.clip != null)
				{
					if(soundPlayerList[i].audio.clip == clip)
					{
						soundPlayerList[i].audio.volume = fVolum;
					}
						
				}
			}
		}

		if (multyPlayerList != null)
		{

			int count = multyPlayerList.Count;
			for (int i = 0; i < count; ++i)
			{
				if (multyPlayerList[i].audio != null && multyPlayerList[i].audio.clip != null)
				{
					if (multyPlayerList[i].audio.clip == clip)
					{
						multyPlayerList[i].audio.volume = fVolum;
					}
				}
			}
		}
	}

	/// <summary>
	/// Resolves a PlayAudio handle to its AudioSource. It returns null for a negative or
	/// out-of-range index. A handle whose slot was released and reused still returns that slot's
	/// source.
	/// </summary>
	public AudioSource GetAudioSource(int nIndex)
	{
		if(soundPlayerList == null)
		{
			return null;
		}

		if(nIndex < 0)
		{
			return null;
		}

		if(soundPlayerList.Count > nIndex)
		{
			return soundPlayerList[nIndex].audio;
		}

		return null;
	}

	/// <summary>
	/// The slot is freed only while it holds a clip. Clearing the clip makes a second call for the
	/// same index do nothing, which keeps duplicates out of the idle queue.
	/// </summary>
	void OnOneShotPlayEnd(int nUniqueID)
	{
		if (oneShotSoundList[nUniqueID].audio != null && oneShotSoundList[nUniqueID].audio.clip != null)
		{
			sleepOneShotQueue.Enqueue(nUniqueID);
			oneShotSoundList[nUniqueID].audio.Stop();
			oneShotSoundList[nUniqueID].audio.clip = null;
		}
	}

	/// <summary>
	/// The index is enqueued before the clip is cleared, and both steps happen only once per play,
	/// because the guard fails after the clip is nulled.
	/// </summary>
	void OnPlayEnd(int nUniqueID)
	{
		if (soundPlayerList[nUniqueID].audio != null && soundPlayerList[nUniqueID].audio.clip != null)
		{
			sleepSoundPlayerQueue.Enqueue(nUniqueID);
			soundPlayerList[nUniqueID].audio.Stop();
			soundPlayerList[nUniqueID].audio.clip = null;
		}
	}

	/// <summary>
	/// This frees the timed slot at once and skips the hold and fade-out that LateUpdate would
	/// otherwise apply.
	/// </summary>
	void OnMultyPlayEnd(int nUniqueID)
	{
        if (multyPlayerList[nUniqueID].audio != null && multyPlayerList[nUniqueID].audio.clip != null)
        {
            sleepMultyPlayerQueue.Enqueue(nUniqueID);
            multyPlayerList[nUniqueID].audio.Stop();
            multyPlayerList[nUniqueID].audio.clip = null;
        }
	}

	/// <summary>
	/// Frees every slot in all three lists that holds this clip, including paused and fading ones.
	/// </summary>
	public void Stop(AudioClip clip)
	{
        if (clip == null)
        {
            return ;
        }

        if (oneShotSoundList != null)
        {
            int count = oneShotSoundList.Count;
            for (int i = 0; i < count; ++i)
            {
                if (oneShotSoundList[i].audio != null && oneShotSoundList[i].audio.clip != null)
                {
                    if (oneShotSoundList[i].audio.clip == clip)
                    {
                        OnOneShotPlayEnd(i);
                    }
                }
            }
        }

		if(soundPlayerList != null)
		{
			int count = soundPlayerList.Count;
			for (int i = 0; i < count; ++i)
			{
				if (soundPlayerList[i].audio != null && soundPlayerList[i].audio.clip != null)
				{
					if (soundPlayerList[i].audio.clip == clip)
					{
						OnPlayEnd(i);
					}
				}
			}
		}

		if(multyPlayerList != null)
		{
			int count = multyPlayerList.Count;
			for (int i = 0; i < count; ++i)
			{
				if (multyPlayerList[i].audio != null && multyPlayerList[i].audio.clip != null)
				{
					if (multyPlayerList[i].audio.clip == clip)
					{
						OnMultyPlayEnd(i);
					}
				}
			}
		}
	}

	/// <summary>
	/// Frees one soundPlayerList slot by handle. Out-of-range and idle indices are ignored, so
	/// stopping a handle twice is harmless.
	/// </summary>
	public void Stop(int _audioIndex)
	{
		if (soundPlayerList == null)
		{
			return;
		}

		if (_audioIndex < 0 || soundPlayerList.Count <= _audioIndex)
		{
			return;
		}

		if (sleepSoundPlayerQueue.Contains(_audioIndex))
		{
			return;
		}

        OnPlayEnd(_audioIndex);
	}

	/// <summary>
	/// Player slots are freed right away through Stop(int). One-shot and timed sources are only
	/// stopped and keep their clips. LateUpdate then frees them on the next unpaused frame when
	/// they are not paused. Timed slots are freed once their hold time has run out.
	/// </summary>
	public void StopAll()
	{
		if (soundPlayerList == null)
		{
			return;
		}

		int count = soundPlayerList.Count;
		for (int i = 0; i < count; ++i)
		{
			Stop(i);
		}

		// oneShot 티면 무조건 정지
		count = oneShotSoundList.Count;
		for (int i = 0; i < count; ++i)
		{
			oneShotSoundList[i].audio.Stop();
		}

		count = multyPlayerList.Count;
		for (int i = 0; i < count; ++i)
		{
			multyPlayerList[i].audio.Stop();
		}
	}

	/// <summary>
	/// Does the same as StopAll, limited to slots whose type matches. Player slots are freed right
	/// away, while one-shot and timed sources are left for LateUpdate to free.
	/// </summary>
	public void StopAll(eSoundType soundType)
	{
		if (soundPlayerList == null)
		{
			return;
		}

		int count = soundPlayerList.Count;
		for (int i = 0; i < count; ++i)
		{
			if (soundPlayerList[i].type != soundType)
			{
				continue;
			}

			Stop(i);
		}

		// oneShot 티면 무조건 정지
		count = oneShotSoundList.Count;
		for (int i = 0; i < count; ++i)
		{
			if (oneShotSoundList[i].type != soundType)
			{
				continue;
			}

			oneShotSoundList[i].audio.Stop();
		}

		count = multyPlayerList.Count;
		for (int i = 0; i < count; ++i)
		{
			if (multyPlayerList[i].type != soundType)
			{
				continue;
			}

			multyPlayerList[i].audio.Stop();
		}
	}

	/// <summary>
	/// Starts a fade on a one-shot clip. If a slot already holds the clip, only its fade settings
	/// change, and a fade-in restarts it from silence. Otherwise an idle or new slot plays the clip
	/// starting at volume 0 for IN or 1 for OUT. LateUpdate then calls CheckFade, which ramps
	/// between 0 and 1 over time seconds. A time of 0 or less makes LateUpdate treat the slot as a
	/// plain one-shot.
	/// </summary>
	public void FadeOneShot(AudioClip clip, eFadeType fadeType, float time, eSoundType soundType = eSoundType.FX)
	{
		if(clip == null)
		{
			return;
		}

		if (oneShotSoundList != null)
		{
			int count = oneShotSoundList.Count;
			for (int i = 0; i < count; ++i)
			{
				if (oneShotSoundList[i].audio != null && oneShotSoundList[i].audio.clip != null)
				{
					if (oneShotSoundList[i].audio.clip == clip)
					{
						oneShotSoundList[i].fadeType = fadeType;
						oneShotSoundList[i].fadeTime = time;
						// For an existing slot, a fade-out starts from full volume while the sound
						// keeps playing. Only a fade-in restarts the sound.
						oneShotSoundList[i].audio.volume = 1.0f;

						if (fadeType == eFadeType.IN)
						{
							oneShotSoundList[i].audio.volume = 0.0f;
							oneShotSoundList[i].audio.Play();
						}
						
						// Only the first matching slot is changed, even if several one-shot slots
						// hold this clip.
						return;
					}
				}
			}
		}

		if (sleepOneShotQueue.Count > 0)
		{
			int tempPlayer = sleepOneShotQueue.Dequeue();
			oneShotSoundList[tempPlayer].audio.Stop();

			if (oneShotSoundList[tempPlayer].audio.clip != clip)
			{
				oneShotSoundList[tempPlayer].audio.clip = clip;
			}

			oneShotSoundList[tempPlayer].bPause = false;
			oneShotSoundList[tempPlayer].type = soundType;
			oneShotSoundList[tempPlayer].fadeType = fadeType;
			oneShotSoundList[tempPlayer].fadeTime = time;

			// For fade types other than IN and OUT, the reused slot keeps its previous volume.
			if (fadeType == eFadeType.IN)
			{
				oneShotSoundList[tempPlayer].audio.volume = 0.0f;
			}
			else if (fadeType == eFadeType.OUT)
			{
				oneShotSoundList[tempPlayer].audio.volume = 1.0f;
			}

			oneShotSoundList[tempPlayer].audio.Play();

			return;
		}

		GameObject go = new GameObject();
		go.transform.parent = transform;
		go.name = "Empty";

		SoundSource sound = new SoundSource();
		sound.audio = go.AddComponent<AudioSource>();
		sound.audio.clip = clip;
		sound.bPause = false;
		sound.type = soundType;
		sound.fadeType = fadeType;
		sound.fadeTime = time;

		// A new AudioSource begins at its default volume unless the fade type is IN or OUT.
		if (fadeType == eFadeType.IN)
		{
			sound.audio.volume = 0.0f;
		}
		else if(fadeType == eFadeType.OUT)
		{
			sound.audio.volume = 1.0f;
		}

		// 소리 플래이
		sound.audio.Play();

		oneShotSoundList.Add(sound);
	}

	/// <summary>
	/// Fades a clip on soundPlayerList without returning a handle. An existing slot holding the
	/// clip is switched to the new fade, and a fade-in restarts it at 0. Otherwise the method takes
	/// an idle or new slot like PlayAudio, sets loop, starts at 0 for IN or at 1 for OUT (0 when
	/// the type's switch is off) and records the clip.
	/// </summary>
	public void FadePlayAudio(AudioClip clip, eFadeType fadeType, float time , eSoundType soundType = eSoundType.FX, bool loop = false)
	{
		if(clip == null)
		{
			return;
		}

		if (soundPlayerList != null)
		{
			int count = soundPlayerList.Count;
			for (int i = 0; i < count; ++i)
			{
				if (soundPlayerList[i].audio != null && soundPlayerList[i].audio.clip != null)
				{
					if (soundPlayerList[i].audio.clip == clip)
					{
						soundPlayerList[i].fadeType = fadeType;
						soundPlayerList[i].fadeTime = time;

						// The volume is reset to full, or to 0 when the type's global switch is
						// off, so a fade-out on a running sound starts from a known level.
						if (!SoundState(soundPlayerList[i].type))
							soundPlayerList[i].audio.volume = 0.0f;
						else
							soundPlayerList[i].audio.volume = 1.0f;

						if (fadeType == eFadeType.IN)
						{
							soundPlayerList[i].audio.volume = 0.0f;
							soundPlayerList[i].audio.Play();
						}

						return;
					}
				}
			}
		}

        // This duplicate check runs only after the existing-slot search, so retargeting a slot
        // that is already playing is allowed even when the clip was started this frame.
        if (playedSound.Contains(clip))
        {
            return;
        }

		int tempPlayer = -1;
		if (sleepSoundPlayerQueue.Count > 0)
		{
			tempPlayer = sleepSoundPlayerQueue.Dequeue();
		}

		if (tempPlayer == -1)
		{
			GameObject go = new GameObject();
			go.transform.parent = transform;
			go.name = "Empty";
			SoundSource sound = new SoundSource();
			sound.audio = go.AddComponent<AudioSource>();
			sound.audio.clip = null;
			sound.bPause = false;
			sound.type = soundType;
			sound.fadeType = fadeType;
			sound.fadeTime = time;

			if (tempPlayer == -1)
			{
				// The new slot's index is Count before the Add, so it is always a fresh index at
				// the end of the list.
				tempPlayer = soundPlayerList.Count;
			}
			soundPlayerList.Add(sound);
		}
		else if (soundPlayerList[tempPlayer].audio.isPlaying == true)
		{
			Debug.LogWarning("SoundManager - sleepSoundPlayerQueue isPlaying");
		}

		soundPlayerList[tempPlayer].bPause = false;
		soundPlayerList[tempPlayer].type = soundType;
		soundPlayerList[tempPlayer].fadeType = fadeType;
		soundPlayerList[tempPlayer].fadeTime = time;

		// A clip change renames the GameObject, so exceptPause names also apply to sounds started
		// through this path.
		if (soundPlayerList[tempPlayer].audio.clip != clip)
		{
			soundPlayerList[tempPlayer].audio.gameObject.name = clip.name;
			soundPlayerList[tempPlayer].audio.clip = clip;
			soundPlayerList[tempPlayer].audio.Stop();
		}

		soundPlayerList[tempPlayer].audio.loop = loop;

		// fadeIn, fadeOut에 따라 시작 볼륨 변경
		if (fadeType == eFadeType.IN)
		{
			soundPlayerList[tempPlayer].audio.volume = 0.0f;
		}
		else if (fadeType == eFadeType.OUT)
		{
			if (!SoundState(soundPlayerList[tempPlayer].type))
				soundPlayerList[tempPlayer].audio.volume = 0.0f;
			else
				soundPlayerList[tempPlayer].audio.volume = 1.0f;
		}

		if (soundPlayerList[tempPlayer].audio.clip != null)
		{
			soundPlayerList[tempPlayer].audio.Play();
		}

        playedSound.Enqueue(clip);
	}

    /// <summary>
    /// Stops everything and then destroys each slot's GameObject with DestroyImmediate. It empties
    /// all lists and queues. Afterwards soundPlayerList, oneShotSoundList and sleepSoundPlayerQueue
    /// are null, so LateUpdate skips those lists. Init recreates them as empty lists, which gives
    /// no preconfigured slots.
    /// </summary>
    public void Release()
    {
        // StopAll runs before the lists are cleared, while its loops still have entries and
        // AudioSources to stop.
        StopAll();

        if (soundPlayerList != null)
        {
            int count = soundPlayerList.Count;
            for (int i = 0; i < count; ++i)
            {
                if (soundPlayerList[i].audio != null)
                {
                    DestroyImmediate(soundPlayerList[i].audio.gameObject);
                }
            }

            soundPlayerList.Clear();
        }

        if (oneShotSoundList != null)
        {
            int count = oneShotSoundList.Count;
            for (int i = 0; i < count; ++i)
            {
                if (oneShotSoundList[i].audio != null)
                {
                    DestroyImmediate(oneShotSoundList[i].audio.gameObject);
                }
            }

            oneShotSoundList.Clear();
        }

        if (multyPlayerList != null)
        {
            int count = multyPlayerList.Count;
            for (int i = 0; i < count; ++i)
            {
                if (multyPlayerList[i].audio != null)
                {
                    DestroyImmediate(multyPlayerList[i].audio.gameObject);
                }
            }

            multyPlayerList.Clear();
        }

        if (sleepSoundPlayerQueue != null)
        {
            sleepSoundPlayerQueue.Clear();
        }

        if (sleepOneShotQueue != null)
        {
            sleepOneShotQueue.Clear();
        }

        if (sleepMultyPlayerQueue != null)
        {
            sleepMultyPlayerQueue.Clear();
        }

        sleepSoundPlayerQueue = null;
        soundPlayerList = null;
        oneShotSoundList = null;
    }

	/// <summary>
	/// Advances one source's fade by GameTimer.smoothDeltaTime and sets its volume. It returns
	/// false for a null source, a NORMAL fade, or a finished fade-out; LateUpdate then frees the
	/// slot. It returns true while fading and when a fade-in finishes. For example, with fadeTime 2
	/// and elapsed 0.5 the progress is 0.25, giving a volume of 0.25 for IN and 0.75 for OUT.
	/// </summary>
	bool CheckFade(SoundSource sound)
	{
		if (sound == null)
		{
			return false;
		}

		if (sound.fadeType == eFadeType.NORMAL)
		{
			return false;
		}

		// CurrentFadeTime is reset only when a fade completes below. Callers guard against a zero
		// fadeTime before the division further down.
		sound.CurrentFadeTime += GameTimer.smoothDeltaTime;
		if (sound.CurrentFadeTime > sound.fadeTime)
		{
			sound.CurrentFadeTime = 0.0f;
			if (sound.fadeType == eFadeType.IN)
			{
				// A finished fade-in settles at full volume, or at 0 when the type's switch is
				// off, and the slot returns to NORMAL so it is no longer faded.
				if (!SoundState(sound.type))
					sound.audio.volume = 0.0f;
				else
					sound.audio.volume = 1.0f;

				sound.fadeType = eFadeType.NORMAL;
				sound.fadeTime = 0.0f;

				return true;
			}
			else if (sound.fadeType == eFadeType.OUT)
			{
				// A finished fade-out leaves the source silent, and the false result tells
				// LateUpdate to release the slot.
				sound.audio.volume = 0.0f;
				sound.fadeType = eFadeType.NORMAL;
				sound.fadeTime = 0.0f;
				return false;
			}
		}
		fadeDeltaTime = sound.CurrentFadeTime / sound.fadeTime;

		// 사운드 볼륨 페이드인 및 아웃
		if (sound.fadeType == eFadeType.IN)
		{
			// The switch is checked every frame, so turning a sound type off mid-fade silences the
			// sound at once.
			if (!SoundState(sound.type))
				sound.audio.volume = 0.0f;
			else
				sound.audio.volume =  Mathf.Lerp(0.0f, 1.0f, fadeDeltaTime);
		}
		else if (sound.fadeType == eFadeType.OUT)
		{
			if (!SoundState(sound.type))
				sound.audio.volume = 0.0f;
			else
				sound.audio.volume = Mathf.Lerp(1.0f, 0.0f, fadeDeltaTime);

		}

		return true;
	}

    #region  Update
	/// <summary>
	/// Runs per-frame housekeeping and is skipped entirely while GameTimer.Pause is set. Clips
	/// started during the pause stay blocked by playedSound until it ends. Paused slots, missing
	/// sources and empty slots are skipped. Fading slots go through CheckFade and are freed when it
	/// returns false. Non-fading slots are freed once they stop playing.
	/// </summary>
	void LateUpdate()
	{
		if (GameTimer.Pause)
		{
			return;
		}

        // Clearing this record here lets each clip be started again through PlayAudio and the
        // related play methods after every frame.
        playedSound.Clear();
        
        if(soundPlayerList != null)
		{
			soundPlayerListCount = soundPlayerList.Count;
			for (int i = 0; i < soundPlayerListCount; ++i)
			{
				if (soundPlayerList[i] == null)
				{
					continue;
				}

				if (soundPlayerList[i].bPause)
				{
					continue;
				}

				if (soundPlayerList[i].audio == null)
				{
					continue;
				}

				// A fade-out that completes frees the slot even when it loops, so this is the one
				// automatic way a looping player is released.
				if (soundPlayerList[i].fadeType != eFadeType.NORMAL && soundPlayerList[i].fadeTime > 0.0f)
				{
					if (CheckFade(soundPlayerList[i]) == false)
					{
						OnPlayEnd(i);
					}
				}
				else
				{
					// 루프 인 경우는 Stop X
					if (soundPlayerList[i].audio.loop)
					{
						continue;
					}

					// A slot with a clip that is not playing has finished or been stopped. Slots
					// with no clip are already idle, so they are not enqueued a second time.
					if (!soundPlayerList[i].audio.isPlaying && soundPlayerList[i].audio.clip != null)
					{
						OnPlayEnd(i);
					}
				}
			}
		}
        

        if (oneShotSoundList != null)
        {
            for (int i = 0; i < oneShotSoundList.Count; ++i)
            {
                if (oneShotSoundList[i] == null)
                {
                    continue;
                }

                if (oneShotSoundList[i].bPause)
                {
                    continue;
                }

                if (oneShotSoundList[i].audio == null)
                {
                    continue;
                }

                if (oneShotSoundList[i].audio.clip == null)
                {
                    continue;
                }

                // One-shot slots have no loop check, so a stopped one-shot is always freed, and a
                // looping one-shot is freed only when its source stops.
                if (oneShotSoundList[i].fadeType != eFadeType.NORMAL && oneShotSoundList[i].fadeTime > 0.0f)
                {
                    if (CheckFade(oneShotSoundList[i]) == false)
                    {
                        oneShotSoundList[i].audio.Stop();
                        oneShotSoundList[i].audio.clip = null;
                        sleepOneShotQueue.Enqueue(i);
                    }
                }
                else
                {
                    // This frees the slot inline, in the same way as OnOneShotPlayEnd: stop the
                    // source, clear the clip and enqueue the index.
                    if (!oneShotSoundList[i].audio.isPlaying)
                    {
                        oneShotSoundList[i].audio.Stop();
                        oneShotSoundList[i].audio.clip = null;
                        sleepOneShotQueue.Enqueue(i);
                    }
                }


            }
        }

		if(multyPlayerList != null)
		{
			soundPlayerListCount = multyPlayerList.Count;
			for (int i = 0; i < soundPlayerListCount; ++i)
			{
				if(multyPlayerList[i] == null)
				{
					continue;
				}

				if(multyPlayerList[i].audio == null)
				{
					continue;
				}

				if(multyPlayerList[i].audio.clip == null)
				{
					continue;
				}

				if (multyPlayerList[i].bPause)
				{
					continue;
				}

				// The hold time counts down on GameTimer.smoothDeltaTime only while the slot is
				// unpaused and the game timer runs.
				if (multyPlayerList[i].time > 0.0f)
				{
					multyPlayerList[i].time -= GameTimer.smoothDeltaTime;
				}
				else
				{
					if (multyPlayerList[i].audio.isPlaying && multyPlayerList[i].audio.clip != null)
					{
						if (multyPlayerList[i].audio.volume > 0.0f)
						{
							// Lowers the volume by 1.5 per second. A slot at volume 0.6 takes
							// about 0.4 s of frames to reach zero, and the next frame frees it.
							multyPlayerList[i].audio.volume -= 1.5f * GameTimer.smoothDeltaTime;
						}
						else
						{
							multyPlayerList[i].audio.Stop();
							multyPlayerList[i].audio.clip = null;
							sleepMultyPlayerQueue.Enqueue(i);
						}
					}
					else
					{
						// A timed sound that ended or was stopped before its fade finished is
						// freed once its hold time has run out.
						multyPlayerList[i].audio.Stop();
						multyPlayerList[i].audio.clip = null;
						sleepMultyPlayerQueue.Enqueue(i);
					}
				}
			}
		}
	}
    #endregion
}
