/*
 * Runs a first-person player each frame. It counts mental health down once a second and reloads a
 * scene at zero, turns the view with the mouse and moves the player through a CharacterController.
 * Pressing E casts a ray from the screen centre, which can collect items, set hasKey
 * (PlayerInteraction reads it for doors) or grab an object that then stays in front of the main
 * camera. Start must run first, because Update uses the controller that Start caches.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class PlayerController : MonoBehaviour {
    public LayerMask Ground;
    private CharacterController _controller;
    private Vector3 _velocity;
    public Vector3 Drag;
    private Transform _groundChecker;
    private Vector3 _target;
    public Camera Camera;

    public bool FollowMouse;
    public bool ShipAccelerates;

    public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2}

    public RotationAxes axes = RotationAxes.MouseXAndY;
    private float rotationY = 0F;

    public float Speed = 5f;
    public float JumpHeight = 2f;
    public float Gravity = -9.81f;
    public float GroundDistance = 0.2f;
    public float DashDistance = 5f;

    public AudioClip pickupAudio;

    private AudioSource source;

    private bool _isGrounded = true;
    public float ShipSpeed = 2f;

	public float sensitivityX = 15F;
	public float sensitivityY = 15F;

	public float minimumX = -360F;
	public float maximumX = 360F;

	public float minimumY = -60F;
	public float maximumY = 60F;

	public float speed = 6.0F;
    public float jumpSpeed = 8.0F;
    public float gravity = 20.0F;
    private Vector3 moveDirection = Vector3.zero;
	

    private float lowPitchRange = 0.75F;
    private float highPitchRange = 1.5F;
    private float velToVol = 0.2F;
    private float velocityClipSplit = 10F;
	private GameObject currObject;
	private int nbrObject = 0;
	public Text memoriesText;


    const float MENTAL_HEALTH_MIN = 0f;
    const float MENTAL_HEALTH_MAX = 100f;
    const float MENTAL_HEALTH_DECREMENT = 2f;
    private float mentalHealth = 80f;
    public Text mentalHealthText;

    // delay before decrementing mental health
    private float timeLeft = 1f;
    public bool hasKey = false;

    void Start() {
        Cursor.visible = false;
        _controller = GetComponent<CharacterController>();
        source = GetComponent<AudioSource>();
        // GetChild(0) throws if this object has no children.
        _groundChecker = transform.GetChild(0);
    }

	void Update() {
        if (mentalHealthText != null) {
            // The countdown only runs while a label is assigned. Each time the timer passes zero,
            // health drops by 2 and the timer resets to 1 s, so starting from 80 it reaches 0
            // after 40 ticks (about 40 seconds) and the scene reloads.
            timeLeft -= Time.deltaTime;
            if (timeLeft < 0) {
                mentalHealth -= MENTAL_HEALTH_DECREMENT;
                if (mentalHealth < MENTAL_HEALTH_MIN) {
                    mentalHealth = MENTAL_HEALTH_MIN;
                }
                mentalHealthText.text = "Mental Health: " + mentalHealth + " / 100";

                // if mental health is 0, load Map_Hosp1 again
                if (mentalHealth <= MENTAL_HEALTH_MIN) {
                    SceneManager.LoadScene("Map_Hosp1");
                }

                timeLeft = 1f;
            }
        }

        if (Input.GetKey(KeyCode.Escape)) {
            Application.Quit();
        }

		if (axes == RotationAxes.MouseXAndY)
        {
            // Yaw is read back from the transform, but pitch is kept in rotationY so it can be
            // clamped. For example, a sensitivity of 15 times an input of 5 gives 75, which is
            // clamped to 60. Pitch is negated so that moving the mouse up looks up.
            float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;
			
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
		}
		else if (axes == RotationAxes.MouseX)
		{
			transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
		}
		else
		{
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
		}


		

		// Input is only read on the ground, so in the air the last horizontal velocity is kept.
		// Landing resets y to 0, or to jumpSpeed when jumping.
		if (_controller.isGrounded) {
			moveDirection = new Vector3( Input.GetAxis("Horizontal"),0,Input.GetAxis("Vertical") );
			moveDirection = Quaternion.Euler(0, transform.localEulerAngles.y, 0) * moveDirection;
			moveDirection *= speed;            
            if (Input.GetButton("Jump"))
                moveDirection.y = jumpSpeed;
        }
        // Gravity builds up every frame. For example, with a gravity of 20 and a 0.02 s frame, a
        // jump of 8 loses 0.4 per frame.
        moveDirection.y -= gravity * Time.deltaTime;
        _controller.Move(moveDirection * Time.deltaTime);

		// GetButtonDown is true only in the frame E goes down, so each press acts once.
		if (Input.GetButtonDown("E")) {
			Ray r = Camera.ScreenPointToRay(new Vector3(Camera.pixelWidth / 2, Camera.pixelHeight / 2, 0));
			RaycastHit hit;

			if (Physics.Raycast(r, out hit)) {
				// Over 25 squared means farther than 5 units. Returning here also skips the
				// held-object update below for this frame.
				float sqrDist = (hit.collider.transform.position - _controller.transform.position).sqrMagnitude;

				if (sqrDist > 25) {
					return;
				}
                //pickup pills
                if (hit.collider.tag.Equals("Pills")) {
                    // LoadScene takes effect the next frame, so the tag checks below still run.
                    SceneManager.LoadScene("house");
                }

				if (hit.collider.tag.Equals("Movable")) {
					// Pressing E on any Movable while holding one drops it; it does not grab the
					// new one.
					if(currObject != null) {
						currObject = null;
						return;
					}
					currObject = hit.collider.gameObject;
				}

				if (hit.collider.tag.Equals("Collectable")) {
					nbrObject++;
					if (memoriesText != null) {
						memoriesText.text = "Memories found: " + nbrObject;
					}
					hit.collider.gameObject.SetActive(false);
                    // Adds 20 and caps at 100, so 90 becomes 100.
                    mentalHealth += 20f;
                    if (mentalHealth > MENTAL_HEALTH_MAX) {
                        mentalHealth = MENTAL_HEALTH_MAX;
                    }            
				}

                if (hit.collider.tag.Equals("Key")) {
                    hasKey = true;
                    hit.collider.gameObject.SetActive(false);
                }
            }
		}

		if (currObject != null) {
			// The held object is placed 4 units along Camera.main's forward, not along the Camera
			// field used for the ray.
			currObject.transform.position = Camera.main.transform.position + (Camera.main.transform.forward * 4);
		}
	}
}
