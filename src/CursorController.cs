using UnityEngine;

public class CursorController : MonoBehaviour
{
    private SpriteRenderer render;
    // Start is called before the first frame update
    void Start()
    {
        render = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Needs a camera tagged MainCamera. Storing in Vector2 drops z, leaving the sprite at z =
        // 0.
        Vector2 tempPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        transform.position = tempPosition;
        print(tempPosition);
    }
}
