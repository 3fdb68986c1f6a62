/*
 * Plays sounds by key: at Awake it reads a text table mapping each key to one or more clip names
 * and indexes every clip loaded from Resources/Audio by name, and GetAudioClip turns a key and
 * index into a clip through both dictionaries. Background music uses bgAudioSource and plays only
 * while isMusic is true; game and UI one-shots both use openAudioSource, and the spin loop has its
 * own source whose pitch callers drive. The object survives scene loads, and the static instance
 * points at whichever copy woke last.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;
    public AudioSource spinSoundAudio;
    public AudioSource bgAudioSource;
    public AudioSource openAudioSource;
    public bool isMusic = true;

    private Dictionary<string, string[]> m_dictText = new Dictionary<string, string[]>();
    private Dictionary<string, AudioClip> m_dictAudioClip = new Dictionary<string, AudioClip>();

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        LoadMusicInfo();
    }

    #region data
    private void LoadMusicInfo()
    {
        // Each non-empty line of Audio/MusicData must read key:clip or key:clip1|clip2; a line
        // without a colon throws when [1] is read, and carriage returns from Windows line endings
        // are stripped from both parts.
        string[] _arryText = Resources.Load<TextAsset>("Audio/MusicData").text.Split('\n');
        for (int i = 0; i < _arryText.Length; i++)
        {
            if (string.IsNullOrEmpty(_arryText[i]))
                continue;
            string[] _arryLine = _arryText[i].Split(':');
            if (!string.IsNullOrEmpty(_arryLine[1]))
            {
                string _resValue = _arryLine[1].Replace("\r", string.Empty);
                // Dictionary.Add throws on a repeated key, so every key in the table must be
                // unique; an empty right side stores null, which GetAudioClip treats as no clip.
                m_dictText.Add(_arryLine[0].Replace("\r", string.Empty), _resValue.Split('|'));
            }
            else
                m_dictText.Add(_arryLine[0].Replace("\r", string.Empty), null);
        }
        m_dictAudioClip.Clear();
        AudioClip[] _arryAudioClip = Resources.LoadAll<AudioClip>("Audio/");
        foreach (AudioClip _audioClip in _arryAudioClip)
        {
            // Clip names must also be unique across everything LoadAll returns, since Add throws
            // on a duplicate.
            m_dictAudioClip.Add(_audioClip.name, _audioClip);
        }
    }
    #endregion
    #region music
    /// <summary>
    /// 转动音乐
    /// </summary>
    public void PlaySpinSound()
    {
        spinSoundAudio.Play();
    }
    /// <summary>
    /// 设置速度
    /// </summary>
    /// <param name="_value"></param>
    public void SetSoundTimes(float _value = 1.0f)
    {
        // ShakeSpin passes speed/1000, so a spin of 1000 plays at normal pitch and anything from
        // 2000 up is held at double.
        spinSoundAudio.pitch = Mathf.Clamp(_value, 0f, 2.0f);
    }
    /// <summary>
    /// 设置背景音乐
    /// </summary>
    /// <param name="_key"></param>
    /// <param name="_isLoop"></param>
    /// <param name="_isForce"></param>
    public void PlayBgMusic(string _key, bool _isLoop, bool _isForce = true)
    {
        PlayBgSound(bgAudioSource, _key, _isLoop, _isForce);
    }
    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="_audioSource"></param>
    /// <param name="_key"></param>
    /// <param name="_isLoop">是否循环</param>
    /// <param name="_isForce">是否强制播放</param>
    private void PlayBgSound(AudioSource _audioSource, string _key, bool _isLoop, bool _isForce = true)
    {
        if (string.IsNullOrEmpty(_key))
            return;
        if (isMusic)
        {
            // With _isForce false, a source that is already playing keeps its clip; with true it
            // is stopped and restarted on the new clip.
            if (!_isForce && _audioSource.isPlaying)
                return;
            AudioClip _audioClip = GetAudioClip(_key, 0);
            if (_audioClip == null)
                return;
            _audioSource.Stop();
            _audioSource.clip = _audioClip;
            _audioSource.loop = _isLoop;
            _audioSource.Play();
            // Volume is set after Play on every call, so any key other than BGM puts it back to
            // full.
            _audioSource.volume = _key == "BGM" ? 0.9f : 1f;
        }
    }
    /// <summary>
    /// 播放游戏中的音乐
    /// </summary>
    /// <param name="_key"></param>
    /// <param name="_isClear">是否把其他音乐全部暂停</param>
    /// <param name="_index"></param>
    public void PlayGameSound(string _key, bool _isClear = false, int _index = 0)
    {
        PlaySoundOneShot(openAudioSource, _key, _isClear, _index);
    }
    /// <summary>
    /// 播放UI的音乐
    /// </summary>
    /// <param name="_key"></param>
    /// <param name="_isClear"></param>
    public void PlayOpenSound(string _key, bool _isClear = false)
    {
        PlaySoundOneShot(openAudioSource, _key, _isClear);
    }

    public void PlaySoundOneShot(AudioSource _audioSource, string _key, bool _isClear, int _index = 0)
    {
        // Stopping comes before the key check, so _isClear with an empty key still silences the
        // source.
        if (_isClear)
            _audioSource.Stop();
        if (string.IsNullOrEmpty(_key))
            return;
        if (_index >= 0)
        {
            AudioClip _audio = GetAudioClip(_key, _index);
            if (_audio == null)
                return;
            _audioSource.PlayOneShot(_audio);
        }
    }
    public AudioClip GetAudioClip(string key, int index)
    {
        if (m_dictText.ContainsKey(key) && m_dictText[key] != null && m_dictText[key].Length > 0)
        {
            // An index past the end is pinned to the last clip name: with three names, index 5
            // picks the third. PlaySoundOneShot screens out negative indexes and PlayBgSound
            // passes 0.
            string clipName = m_dictText[key][Mathf.Min(index, m_dictText[key].Length - 1)];
            if (string.IsNullOrEmpty(clipName))
                return null;
            if (m_dictAudioClip.ContainsKey(clipName))
                return m_dictAudioClip[clipName];
            else
                return null;
        }
        else
            return null;
    }
    #endregion
}
