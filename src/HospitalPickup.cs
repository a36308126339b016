using UnityEngine;

public class HospitalPickup : MonoBehaviour
{

    private CharacterController _controller;
    // Start is called before the first frame update
    void Start()
    {
        // Null when this object has no CharacterController; nothing here requires one.
        _controller = GetComponent<CharacterController>();

    }

    // Update is called once per frame
    void Update()
    {

    }
}
