/*
 * Plays background music and sound effects through two AudioSources on the GameManager object. On
 * first use it loads each clip from the sounds asset bundle under its SoundName text and caches it
 * in one dictionary shared by both play methods. Init must run before any play call, because it
 * creates the sources; it also starts the default track. The sound setting is checked before a
 * stopped track starts, but a track that is already playing is switched even when sound is off.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Adds the component to the GameManager object on first access, but does not call Init, so the
    /// audio sources stay null until Init runs.
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<SoundManager>();
            }

            return m_Instance;
        }
    }

    //场景音乐
    Dictionary<SoundName, AudioClip> m_ACDic = new Dictionary<SoundName, AudioClip>();

    #region 管理类基础函数

    private static SoundManager m_Instance = null;

    public AudioListener m_AudioListener;
    public AudioSource m_ASBGM;//背景
    public AudioSource m_ASEffect;//音效

    public void Init()
    {
        m_AudioListener = gameObject.AddComponent<AudioListener>();
        m_ASBGM = gameObject.AddComponent<AudioSource>();
        m_ASEffect = gameObject.AddComponent<AudioSource>();
        // Only the music source loops, and effects use PlayOneShot so that one source can overlap
        // several clips.
        m_ASBGM.loop = true;
        m_ASEffect.playOnAwake = m_ASBGM.playOnAwake = false; 
        PlayBGM(SoundName.bgm_);
    }

    #endregion

    //播放场景音乐
    public void PlayBGM(SoundName SoundName)
    {
        AudioClip clip;

        if (!m_ACDic.TryGetValue(SoundName, out clip))
        {
            clip = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, SoundName.ToString());
            m_ACDic.Add(SoundName, clip);
        }

        if (m_ASBGM.isPlaying)
        {
            // Asking for the track that is already playing returns without restarting it.
            if (m_ASBGM.clip == clip) return;
            else
            {
                m_ASBGM.clip = clip;
                m_ASBGM.Play();
            }
        }
        else
        {
            m_ASBGM.clip = clip;
            // With sound off, the clip is still assigned, so the parameterless PlayBGM can start
            // it later.
            if (!GameDataManager.IsOpenSound) return;
            m_ASBGM.Play();
        }

    }

    //播放音效
    public void PlayEffect(SoundName SoundName)
    {
        if (!GameDataManager.IsOpenSound) return;

        AudioClip clip;

        if (!m_ACDic.TryGetValue(SoundName, out clip))
        {
            clip = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, SoundName.ToString());
            m_ACDic.Add(SoundName, clip);
        }

        m_ASEffect.PlayOneShot(clip);

    }

    public void PlayBGM()
    {
        if (!GameDataManager.IsOpenSound) return;
        m_ASBGM.Play();
    }

    public void PauseBGM()
    {
        m_ASBGM.Pause();
    }

}
