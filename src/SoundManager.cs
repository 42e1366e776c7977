using UnityEngine;
using Unity.Netcode;


public class SoundManager : MonoBehaviour
{
    AudioSource audioSources;
    [SerializeField] AudioClip[] audioClips;

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
        audioSources = transform.GetComponent<AudioSource>();
    }

    public void PlaySound(int index)
    {
        audioSources.clip = audioClips[index];
        audioSources.Play();
    }
}
