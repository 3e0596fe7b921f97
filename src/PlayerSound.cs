/*
 * Plays the footstep clip on the object's AudioSource; PlayOneShot lets steps overlap rather than
 * cut each other off.
 */
using UnityEngine;

public class PlayerSound : MonoBehaviour
{
    [SerializeField]
    private AudioClip footstep;

    AudioSource audioSource;
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void Footstep()
    {
        audioSource.clip = footstep;
        audioSource.PlayOneShot(audioSource.clip);
    }
}
