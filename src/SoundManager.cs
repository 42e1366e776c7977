/*
 * Keeps one AudioSource alive across scene loads and plays the clip at a given index of
 * audioClips.
 */
using UnityEngine;
using Unity.Netcode;


public class SoundManager : MonoBehaviour
{
    AudioSource audioSource;
    [SerializeField] AudioClip[] audioClips;

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
        audioSource = transform.GetComponent<AudioSource>();
    }

    public void PlaySound(int index)
    {
        audioSource.clip = audioClips[index];
        audioSource.Play();
    }
}
