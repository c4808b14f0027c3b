using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the save screen, made from a prefab by SaveLoadManagerNew. It shows the name of the
/// save it holds, or the translated empty-slot text, and its button saves into it.
/// </summary>
public class SaveSlot : MonoBehaviour
{
    private const string EMPTY_SLOT_ID = "EmptySlot";

    /// <summary>
    /// True while the slot holds no save, so saving into it needs no confirmation.
    /// </summary>
    [HideInInspector]
    public bool isEmpty = true;

    /// <summary>
    /// The label on the slot's button; it carries a SetTranslatedText for the empty-slot text.
    /// </summary>
    [SerializeField]
    private Text slotName;

    private string fileName;
    private int slotIndex;
    private SetTranslatedText slotNameTranslator;
    private SaveLoadManagerNew saveLoadManager;

    /// <summary>
    /// Done on the first Init rather than in Awake, so a copy works whether or not it has woken.
    /// The click handler is added once, however often the slot is filled again.
    /// </summary>
    private void SetUp()
    {
        if (saveLoadManager == null)
        {
            saveLoadManager = FindObjectOfType<SaveLoadManagerNew>();
            slotNameTranslator = slotName.GetComponent<SetTranslatedText>();
            GetComponent<Button>().onClick.AddListener(PressSlot);
        }
    }

    public void InitFull(string fileName, int slotIndex)
    {
        SetUp();
        this.slotIndex = slotIndex;
        isEmpty = false;
        UpdateName(fileName);
    }

    public void InitEmpty(int slotIndex)
    {
        SetUp();
        this.slotIndex = slotIndex;
        isEmpty = true;
        fileName = string.Empty;
        slotNameTranslator.id = EMPTY_SLOT_ID;
        slotNameTranslator.DynamicSetText();
    }

    /// <summary>
    /// The id is cleared so a language change leaves the save's name on the label.
    /// </summary>
    public void UpdateName(string fileName)
    {
        SetUp();
        this.fileName = fileName;
        slotNameTranslator.id = string.Empty;
        slotName.text = fileName;
    }

    public string GetFileName()
    {
        return fileName;
    }

    private void PressSlot()
    {
        SFXManager.instance.PlayMenuButton();
        saveLoadManager.PressSave(slotIndex);
    }
}
