/*
 * Shows a door prompt when the player enters a trigger with a DoorManager; the text depends on
 * needKey and the PlayerController's hasKey. An E key-up seen in Update is handed to the next
 * physics step, where OnTriggerStay teleports through the door if allowed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInteraction : MonoBehaviour
{
    public GameObject cube;
    public Text T;

    [SerializeField]
    private Transform position1;
    [SerializeField]
    private Transform position2;

    private PlayerController pc;
    // E's key-up, kept for the next physics step.
    private bool releasedE, releasedInStep;

    // Start is called before the first frame update
    void Start()
    {
        pc = GetComponent<PlayerController>();
        cube.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.E)) { releasedE = true; }
    }

    void FixedUpdate()
    {
        // FixedUpdate runs before trigger callbacks, so OnTriggerStay sees a release for exactly
        // one step. If there are several steps in one frame, only the first one sees it.
        releasedInStep = releasedE;
        releasedE = false;
    }

    void OnTriggerEnter(Collider other) {
        if (other.GetComponent<DoorManager>() == null) {
            return;
        }
        if (other.GetComponent<DoorManager>().needKey && !pc.hasKey) {
            T.text = "You need a key to open the door.";
        } else {
            T.text = "Press E to open the door.";
        }
        cube.SetActive(true);
    }

    void OnTriggerExit(Collider other) {
        // Hides the prompt when the player leaves any trigger, whether or not it is a door.
        cube.SetActive(false);
    }

    void OnTriggerStay(Collider other) {
        if (releasedInStep) { 
            Debug.Log("e is pressed in trigger box");
            //prevent collisions with wall to call "Teleport"
            if(other.GetComponent<DoorManager>() == null) {
                return;
            }
            // This is the same as !needKey || hasKey.
            if((other.GetComponent<DoorManager>().needKey && pc.hasKey) || (!other.GetComponent<DoorManager>().needKey)) {
                other.GetComponent<DoorManager>().Teleport(transform); 
            }
        }
    }
}
