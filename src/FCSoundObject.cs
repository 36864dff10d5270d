/*
 * Start uses Invoke to call PlaySound _start_time seconds later.
 */
using UnityEngine;

public class fcSoundObject : MonoBehaviour
{
    public AudioClip _clip;
    public float _start_time;
    public float _volume = 1f;


    // Use this for initialization
    void Start()
    {
        Invoke("PlaySound", _start_time);
        
    }

    void PlaySound()
    {
    }
}
