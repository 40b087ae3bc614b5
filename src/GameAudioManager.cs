/*
 * Plays each sound on its own new object with an AudioSource. The clip is loaded from Resources
 * under Audios/ by name, and the source is muted when UIManager.SoundLock is false.
 */
using UnityEngine;

/// <summary>
/// 音效: 与 UIManager.OpenBGM 一样建立带 AudioSource 的对象, 声音关闭时静音.
/// </summary>
public static class GameAudioManager
{
    private static GameObject Play(string name, bool loop)
    {
        GameObject go = new GameObject();
        go.name = name;
        AudioSource audio = go.AddComponent<AudioSource>();
        audio.mute = !UIManager.SoundLock;
        audio.loop = loop;
        audio.clip = Resources.Load<AudioClip>("Audios/" + name);
        audio.playOnAwake = false;
        audio.Play();
        return go;
    }

    //单次音效, 播完销毁
    public static void PlayAudio(string name)
    {
        AudioSource audio = Play(name, false).GetComponent<AudioSource>();
        // Destroyed after the clip length but never sooner than 1 s, or after 1 s if the clip
        // failed to load; a 0.4 s clip lives 1 s.
        Object.Destroy(audio.gameObject, audio.clip == null ? 1f : Mathf.Max(audio.clip.length, 1f));
    }

    public static void PlayBGM(string name)
    {
        // Plays once, without looping.
        PlayAudio(name);
    }

    //循环音效, 返回发声对象, 由调用者销毁
    public static GameObject PlayLoopBGM(string name)
    {
        return Play(name, true);
    }
}
