/*
 * Plays toPlayClip once through the main camera's AudioSource, alongside anything already playing
 * there.
 */
using UnityEngine;

public class PlayAudioOneShot : MonoBehaviour
{
    [SerializeField] private AudioClip toPlayClip;
    
    public void PlayAudio()
    {
        Camera.main.GetComponent<AudioSource>().PlayOneShot(toPlayClip);
    }
}
