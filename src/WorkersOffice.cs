/*
 * Forwards a click on the office to WorkersOfficeManager.instance, opening its menu.
 */
using UnityEngine;

public class WorkersOffice : MonoBehaviour
{
    public void ClickedOffice()
    {
        WorkersOfficeManager.instance.OpenMenu();
    }
}
