/*
 * Keeps one scene-wide audio player. Awake gives every configured sound and music entry its own
 * AudioSource on this object and starts the track "hudba_loop". After that, callers play clips by
 * name or mute whole groups through the static i.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class SoundController : MonoBehaviour
{
    public Sounds[] sounds;
    public Music[] musics;
    public static SoundController i;
    void Awake()
    {
        // The first instance becomes i; later ones destroy their GameObject.
        if(i == null)
        {
            i = this;
        }
        else
        {
            Destroy(gameObject);
        }
        
        foreach(Sounds s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
        }

        foreach(Music m in musics)
        {
            m.source = gameObject.AddComponent<AudioSource>();
            m.source.clip = m.clip;
            m.source.volume = m.volume;
            m.source.pitch = m.pitch;
            m.source.loop = m.loop;
        }

        PlayMusic("hudba_loop");
    }
    
    public void PlaySound(string name)
    {
        // Unknown names are ignored silently, whereas PlayMusic logs "Null".
        Sounds s = System.Array.Find(sounds, sound => sound.name == name);
        if(s == null)
        {
            return;
        }
        s.source.Play();
    }

    public void PlayMusic(string name)
    {
        Music m = System.Array.Find(musics, music => music.name == name);
        if(m == null)
        {
            Debug.Log("Null");
            return;
        }
        m.source.Play();
        Debug.Log("Playing");
    }

    public void MuteAllSounds()
    {
        foreach(Sounds s in sounds)
        {
            s.source.volume = 0.0f;
        }
    }
    /// <summary>
    /// Restores a fixed 0.4 for every sound rather than each entry's configured volume;
    /// UnmuteAllMusic uses 0.05.
    /// </summary>
    public void UnmuteAllSounds()
    {
        foreach(Sounds s in sounds)
        {
            s.source.volume = 0.4f;
        }
    }

    public void MuteAllMusic()
    {
        foreach(Music m in musics)
        {
            m.source.volume = 0.0f;
        }
    }
    public void UnmuteAllMusic()
    {
        foreach(Music m in musics)
        {
            m.source.volume = 0.05f;
        }
    }

}
