/*
 * Plays named audio clips through the AudioSource on the same object, which survives scene loads.
 * PlaySound matches the name against fixed strings. Effects overlap through PlayOneShot, while
 * each of the three music names first stops whatever the source is playing.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioClip Run;
    public AudioClip Coin;
    public AudioClip Fall;
    public AudioClip Beep;
    public AudioClip Music1;
    public AudioClip Music2;
    public AudioClip Music3;

    // Start is called before the first frame update
    void Start()
    {
        // Passing the component keeps its whole GameObject, and the AudioSource with it, when a
        // new scene loads.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Names are case-sensitive, and an unmatched name plays nothing.
    /// </summary>
    public void PlaySound(string audioName)
    {
        if (audioName == "Run")
        {
            GetComponent<AudioSource>().PlayOneShot(Run);
        }
        else if (audioName == "Coin")
        {
            GetComponent<AudioSource>().PlayOneShot(Coin);
        }
        else if (audioName == "Fall")
        {
            GetComponent<AudioSource>().PlayOneShot(Fall);
        }
        else if (audioName == "Beep")
        {
            GetComponent<AudioSource>().PlayOneShot(Beep);
        }
        else if (audioName == "Music1")
        {
            // Stop also cuts off one-shot effects still sounding, not just the previous track.
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().PlayOneShot(Music1);
        }
        else if (audioName == "Music2")
        {
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().PlayOneShot(Music2);
        }
        else if (audioName == "Music3")
        {
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().PlayOneShot(Music3);
        }

    }



}
