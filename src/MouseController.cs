/*
 * Swaps the cursor texture: myCursorS while the left mouse button is held and myCursorL otherwise,
 * with the hotspot at the texture's top-left corner. Update records the button state and OnGUI
 * applies it; OnGUI can run several times per frame.
 */
using UnityEngine;

public class MouseController : MonoBehaviour
{
    public Texture2D myCursorL;
    public Texture2D myCursorS;
    bool isClicked;

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            isClicked = true;
        }
        else
        {
            if (isClicked)
            {
                isClicked = false;
            }
        }
    }

    void OnGUI()
    {
        if (isClicked)
        {
            Cursor.SetCursor(myCursorS, Vector2.zero, CursorMode.Auto);
        }
        else
        {
            Cursor.SetCursor(myCursorL, Vector2.zero, CursorMode.Auto);
        }
    }
}
