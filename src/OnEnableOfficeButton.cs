/*
 * Calls the assigned manager's ManuallyActivateButton each time this object becomes enabled.
 */
using UnityEngine;

public class OnEnableOfficeButton : MonoBehaviour
{
    [SerializeField] private AbstractOfficeManager officeManager;

    private void OnEnable()
    {
        officeManager.ManuallyActivateButton();
    }
}
