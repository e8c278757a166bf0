/*
 * Keeps one music source alive across scenes, pausing it in "5.Match" and resuming it elsewhere.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicPlayer : MonoBehaviour {

    static MusicPlayer _instance = null;
    AudioSource audio;

    public AudioClip Musik1;
    public AudioClip Musik2;

    // Use this for initialization
    void Awake () {
        audio = GetComponent<AudioSource>();
        // Later copies destroy themselves, so scenes that also contain a player neither restart
        // nor double the music.
        if (!_instance)
        {
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    void OnLevelWasLoaded()
    {
        print("Ini " + Application.loadedLevelName);
        if (Application.loadedLevelName == "5.Match")
        {
            audio.Pause();
        }else {
            audio.UnPause();
        }
       
    }
}
