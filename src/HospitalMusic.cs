using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(AudioSource))]
public class HospitalMusic : MonoBehaviour
{
    private AudioSource audioData;
    private float timeLeft = 1f;
    private int currSeconds = 30;

    // Start is called before the first frame update
    void Start()
    {
        audioData = GetComponent<AudioSource>();
        audioData.Play(0);
    }

    // Update is called once per frame
    void Update()
    {
        // Ends after thirty one-second ticks.
        if (currSeconds <=0){
            SceneManager.LoadScene("gameover");
        }

        timeLeft -= Time.deltaTime;
        if (timeLeft < 0){
            currSeconds -= 1;
            // Resetting instead of adding one drops each tick's overshoot, so ticks run slightly
            // long.
            timeLeft = 1f;
        }

    }
}
