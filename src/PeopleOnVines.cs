/*
 * Shows or hides this game object according to the flag passed to ShowPeople.
 */
using UnityEngine;

public class PeopleOnVines : MonoBehaviour
{
    public void ShowPeople(bool show)
    {
        gameObject.SetActive(show);
    }
}
