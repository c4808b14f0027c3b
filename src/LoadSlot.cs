using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the load screen, made from a prefab by SaveLoadManagerNew for each save file. Its
/// button loads that save.
/// </summary>
public class LoadSlot : MonoBehaviour
{
    /// <summary>
    /// The label on the slot's button.
    /// </summary>
    [SerializeField]
    private Text slotName;

    private string fileName;
    private SaveLoadManagerNew saveLoadManager;

    /// <summary>
    /// Set up here rather than in Awake, so a copy works whether or not it has woken.
    /// </summary>
    public void Init(string fileName)
    {
        if (saveLoadManager == null)
        {
            saveLoadManager = FindObjectOfType<SaveLoadManagerNew>();
            GetComponent<Button>().onClick.AddListener(PressSlot);
        }
        this.fileName = fileName;
        slotName.text = fileName;
    }

    public string GetFileName()
    {
        return fileName;
    }

    private void PressSlot()
    {
        SFXManager.instance.PlayMenuButton();
        saveLoadManager.PressLoad(fileName);
    }
}
