/*
 * Plays background music and one-shot effects through one or two AudioSources on the same object.
 * Start picks the sources and builds a lookup from the sound enum to the clips set in the
 * inspector. Play, Stop, Pause and UnPause choose the background or effect source by a flag. Start
 * must have run before Play is called, since the lookup and sources are created there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class AudioController : Singleton<AudioController> {
    public enum AudioType {
        none,
        BJ,
        Dianji,
        DianjiShibai,
        Siwang,
        XintiaoKuai,
        XintiaoMan,
        Success,
        AddDiamond,
        BaoJingZhong,
        BaoJingKaiShi
    }
    [SerializeField]
    private AudioClip BJ;
    [SerializeField]
    private AudioClip Dianji;
    [SerializeField]
    private AudioClip DianjiShibai;
    [SerializeField]
    private AudioClip Siwang;
    [SerializeField]
    private AudioClip XintiaoKuai;
    [SerializeField]
    private AudioClip XintiaoMan;
    [SerializeField]
    private AudioClip Success;
    [SerializeField]
    private AudioClip AddDiamond;
    [SerializeField]
    private AudioClip BaoJingZhong;
    [SerializeField]
    private AudioClip BaoJingKaiShi;
    /// <summary>
    /// Looping source for music; it may be the same object as the effect source.
    /// </summary>
    private AudioSource backgroundSource;
    private AudioSource effectSrource;
    private Dictionary<AudioType, AudioClip> clips;

    /// <summary>
    /// Last background type started; Play uses it to skip restarting music that is already playing,
    /// and Stop resets it.
    /// </summary>
    private AudioType currentBG;
    private AudioType currentEffect;

    private void Awake() {
        // Registers this component with the singleton base; the flags' meaning lives in that base
        // class.
        Init(this, false, false);
    }

    private void Start() {
        var arr = GetComponents<AudioSource>();
        // With two or more sources, the first plays music and the second effects; with only one,
        // both roles share it, so an effect replaces the music and the loop flag set below for
        // effects also applies to it.
        if (arr.Length > 1) {
            backgroundSource = arr[0];
            effectSrource = arr[1];
        }
        else {
            backgroundSource = effectSrource = arr[0];
        }

        backgroundSource.loop = true;
        backgroundSource.playOnAwake = false;
        effectSrource.loop = false;
        effectSrource.playOnAwake = false;

        // Every type except none gets an entry, so the indexer in Play never misses a key; a clip
        // left unset is stored as null.
        clips = new Dictionary<AudioType, AudioClip>();
        clips.Add(AudioType.BJ, BJ);
        clips.Add(AudioType.Dianji, Dianji);
        clips.Add(AudioType.DianjiShibai, DianjiShibai);
        clips.Add(AudioType.Siwang, Siwang);
        clips.Add(AudioType.XintiaoKuai, XintiaoKuai);
        clips.Add(AudioType.XintiaoMan, XintiaoMan);
        clips.Add(AudioType.Success, Success);
        clips.Add(AudioType.AddDiamond, AddDiamond);
        clips.Add(AudioType.BaoJingZhong, BaoJingZhong);
        clips.Add(AudioType.BaoJingKaiShi, BaoJingKaiShi);
    }
    /// <summary>
    /// 播放
    /// </summary>
    /// <param name="isBackground">是否是背景音乐</param>
    /// <param name="delay">播放样本的延迟</param>
    public void Play(AudioType type, bool isBackground = false, UInt16 delay = 0) {
        // none is a no-op rather than a lookup, since it has no dictionary entry.
        if (type == AudioType.none)
            return;
        // An unset clip stops that channel instead of playing silence, so missing music halts the
        // old track.
        if (!clips[type]) {
            Stop(isBackground);
            return;
        }

        if (isBackground) {
            // Requesting the music that is already current does nothing, so it keeps playing
            // without restarting; after Stop it will restart because the current type becomes
            // none.
            if (currentBG != type) {
                backgroundSource.clip = clips[type];
                backgroundSource.Play(delay);
                currentBG = type;
            }
        }
        else {
            // Effects always restart, cutting off any effect still playing on that source.
            effectSrource.clip = clips[type];
            effectSrource.Play(delay);
            currentEffect = type;
        }
    }
    public void Stop(bool isBackground) {
        if (isBackground) {
            backgroundSource.Stop();
            currentBG = AudioType.none;
        }
        else {
            effectSrource.Stop();
            currentEffect = AudioType.none;
        }
    }
    public void Pause(bool isBackground) {
        if (isBackground) {
            backgroundSource.Pause();
        }
        else {
            effectSrource.Pause();
        }
    }
    public void UnPause(bool isBackground) {
        if (isBackground) {
            backgroundSource.UnPause();
        }
        else {
            effectSrource.UnPause();
        }
    }
}
