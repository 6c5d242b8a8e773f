using UnityEngine;

public class Sound : MonoBehaviour
{
    private static Sound instance;

    private AudioSource audio;

    public AudioClip _audioClip;

    public static Sound Instance
    {
        get
        {
            // The instance is a copy of the "Sound" prefab in Resources, made the first time it is
            // requested.
            if (instance == null)
            {
                GameObject go = (GameObject)Instantiate(Resources.Load("Sound"));
                instance = go.GetComponent<Sound>();
            }
            
            return instance;
        }
    }

    private void Awake()
    {
        this.audio = base.gameObject.GetComponent<AudioSource>();
    }

    public void PlayEffect()
    {
        // Does nothing without an audio source or a clip.
        if (this.audio == null)
        {
            return;
        }
        if (this._audioClip == null)
        {
            return;
        }
        this.audio.PlayOneShot(this._audioClip);
    }
}
