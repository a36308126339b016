using UnityEngine;

public class MouseVisible : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Set once at start; nothing here hides the cursor again.
        Cursor.visible = true;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
