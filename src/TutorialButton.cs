/*
 * Opens a fixed web page with a tutorial video playlist in the system browser when the button is
 * clicked.
 */
using UnityEngine;

public class TutorialButton : MonoBehaviour
{
    public void ClickedTutorial()
    {
        Application.OpenURL("https://www.youtube.com/playlist?list=PLicexq744BMo48u8NAwb8xBk5EMtL7BW3");
    }
}
