/*
 * Keeps one background-music player alive across scene loads and picks its clip from the loaded
 * scene index and the current game mode. Awake keeps the first instance and destroys any later
 * duplicates, while GetInstance falls back to searching the scene. On each enable ChangeMusic
 * pauses on scene 0 and otherwise hands the saved music setting to SetMusicOn. SetMusicOn stops
 * playback when music is off; when it is on, it loads a clip through LoadMusic, which swaps the
 * clip only when the track index changes, and starts playback if the clip is new or not already
 * playing.
 */
using System;
using System.Linq;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    const int MUSIC_MENU = -1;
    const int MUSIC_GAME_7DAY = 0;
    private static MusicManager _instance;
    
    private AudioClip mAudioClip;
    /// <summary>
    /// Index of the loaded track; it starts at -100, which matches no track, so the first LoadMusic
    /// call always loads a clip.
    /// </summary>
    private int musicIndex = -100;

    void Awake()
    {
        if(_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public static MusicManager GetInstance()
    {
        if(_instance == null)
        {
            _instance = FindObjectOfType(typeof(MusicManager)) as MusicManager;
        }
        return _instance;
    }

    /// <summary>
    /// Returns true when the requested track is already set; otherwise it unloads the previous
    /// clip, loads the new one (-1 is the menu track, 0 to 4 share the scene track, anything else
    /// leaves no clip) and returns false so the caller starts playback.
    /// </summary>
    private bool LoadMusic(int musicIndex)
    {
        if(musicIndex == this.musicIndex)
        {
            return true;
        }
        else
        {
            if(mAudioClip != null)
            {
                Debug.Log("unload asset");
                Resources.UnloadAsset(mAudioClip);
            }

            this.musicIndex = musicIndex;

            switch (musicIndex)
            {
                case MUSIC_MENU:
                    mAudioClip = Resources.Load("music/menu") as AudioClip;
                    break;
                case MUSIC_GAME_7DAY:
                case 1:
                case 2:
                case 3:
                case 4:
                    mAudioClip = Resources.Load("music/scene1") as AudioClip;
                    break;
                default:
                    mAudioClip = null;
                    break;
            }
            audio.clip = mAudioClip;
            return false;
        }
    }


    public void OnApplicationQuit()
    {
        Destroy(gameObject);
        _instance = null;
    }

    void OnEnable()
    {
        ChangeMusic();
    }

    public void ChangeMusic()
    {
        switch(Application.loadedLevel)
        {
            case 0:
                if(audio != null)
                {
                    audio.Pause();
                }
                break;
            case 1:  //tutorial
            case 2:  //mainmenu
                SetMusicOn(GameVar.GetMusicOn());
                break;
            case 3:  //game
                SetMusicOn(GameVar.GetMusicOn());
                break;
        }
    }

    public void SetMusicOn(bool on)
    {
        if(!on)
        {
            audio.Stop();
            return;
        }
        bool alreadyLoaded = false;
        switch(Application.loadedLevel)
        {
	    // Scene 1 and scene 2 use the menu track; in scene 3 single mode picks the track by
	    // levelBig, while Vs and Reward use fixed indices 1 and 3.
	    case 1:
	    case 2:
                alreadyLoaded = LoadMusic(MUSIC_MENU);
		break;
            case 3:
                if(GameVar.gameMode == GameMode.Single)
                {
                    alreadyLoaded = LoadMusic(GameVar.levelBig);
                }
                else if(GameVar.gameMode == GameMode.Vs)
                {                    
                    alreadyLoaded = LoadMusic(1);
                }
                else if(GameVar.gameMode == GameMode.Reward)
                {
                    alreadyLoaded = LoadMusic(3);
                }
                break;
	    }

        // In any other game mode no track is loaded, alreadyLoaded stays false and the current
        // clip is played again.
        if(!alreadyLoaded || !audio.isPlaying)
        {
            audio.Play();
        }
    }
}
