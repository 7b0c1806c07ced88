/*
 * Music player reached through static members; the last instance to wake is the one used. Play
 * swaps the clip and restarts it at 0.65. FadeOut makes FixedUpdate cut the remaining volume by
 * 10% each step, until Play resumes it.
 */
using UnityEngine;

public class Deeco : MonoBehaviour {
    static AudioSource a;
    public AudioClip[] clips;
    
    static Deeco d;
    float max;
    bool fadeIn;

    void Awake()
    {
        a = GetComponent<AudioSource>();
        max = 0.65f;
        d = this;
        d.fadeIn = true;
    }
    public static void FadeOut()
    {
        d.fadeIn = false;
    }
    public static void Play(int id)
    {
        
        a.clip = d.clips[id];
        a.Play();
        a.volume = d.max;
        d.fadeIn = true;
    }
    void FixedUpdate()
    {
        if (fadeIn)
        {
        }
        else
        {
            a.volume += (0 - a.volume) * 0.1f;
        }
    }
}
