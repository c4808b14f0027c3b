using UnityEngine;

/// <summary>
/// Sits on the scene's root object: every AbstractSerialiser lives under it, and it hands out the
/// chateau menus and the cellar; reached through the static instance.
/// </summary>
public class RootGO : MonoBehaviour {

    public static RootGO instance;

    public GameObject harvestUI;
    public HarvestManager harvestManager;
    public CrushingManager crushingManager;
    public FermentationManager fermentationManager;
    public PressingManager pressingManager;
    public AgeingManager ageingManager;
    public CellarManager cellar;

    void Awake()
    {
        instance = this;
    }
}
