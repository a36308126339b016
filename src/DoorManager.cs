/*
 * Moves the passed transform to the world position of the assigned target transform.
 */
using UnityEngine;

public class DoorManager : MonoBehaviour
{
    public Transform position;
    public bool needKey = false;

    public void Teleport (Transform player)
    {
        player.position = position.position;
    }
}
