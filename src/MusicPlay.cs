using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicPlay : MonoBehaviour
{
    private AudioSource audioData;
    // Start is called before the first frame update
    void Start()
    {
        audioData = GetComponent<AudioSource>();
        // The argument is a delay in samples, so zero starts playback immediately.
        audioData.Play(0);

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
