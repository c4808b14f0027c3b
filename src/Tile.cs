/*
 * Base behaviour for a hex tile: Awake finds the info canvas under the main camera, and Start
 * fetches the pre-plant, post-plant and empty-lot popups from it and hooks the shared buy and
 * reroll buttons to this tile. ShowMenu has TileManager grey the unfilled tiles, then opens the
 * pre-plant popup for this tile if it is unbought. Solidify or ReRoll then charge Money and hand
 * the tile to TileManager. MakeWhite saves renderer colours before greying them, ColourTile
 * restores them in the same order, and ReWhiten greys without saving.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class Tile : MonoBehaviour
{    
    private const string DESC_ID = "Desc";
    private const string ADD_TILE_ID = "AddTile";
    protected const string TOOLTIP_ID = "TT";

    /// <summary>
    /// Reroll fees rise with each use; GetRerollCost picks one by the number of rerolls left.
    /// </summary>
    private const float REROLL_FIRST = 1000f;
    private const float REROLL_SECOND = 5000f;
    private const float REROLL_THIRD = 25000f;
    private const float REROLL_FOURTH = 150000f;
    private const float REROLL_FIFTH = 300000f;

    public TileTypes tileType;
    public AxialCoord Coordinate { get; set; }
    public bool IsFilled { get; set; }
    public bool isWhite  { get; set; }

    /// <summary>
    /// Purchase price, set by subclasses in Awake (StonyTile uses 50000) and shown as currency in
    /// the buy tooltip.
    /// </summary>
    [HideInInspector] protected float tileCost;

    protected Canvas tileInfoCanvas;
    protected PrePlantInfo prePlantInfo;
    protected PostPlantInfo postPlantInfo;
    protected EmptyLotInfo emptyLotInfo;
    protected RectTransform rectTrans;
    protected Vector3 infoCanvasPos;
    protected ActionProgressBar actionProgressBar;

    protected abstract void  SetColourInfo();
    protected abstract void SetPrePlantAttributes();
    public abstract float GetMonthsMaintenanceCost();

    /// <summary>
    /// Original material colours per renderer, filled by MakeWhite and read back by ColourTile.
    /// </summary>
    private Dictionary<Renderer, Color[]> savedColours = new Dictionary<Renderer, Color[]>();

    protected virtual void Awake()
    {
        // Passing true also finds an inactive canvas, which matters because Solidify deactivates
        // it.
        tileInfoCanvas = Camera.main.GetComponentInChildren<Canvas>(true);
        actionProgressBar = GetComponentInChildren<ActionProgressBar>();

        isWhite = false;
    }

    private void SaveColours(Renderer rend, Color[] colours)
    {
        // Dictionary.Add throws when the renderer already has saved colours, so each renderer can
        // be saved only once.
        savedColours.Add(rend, colours);
    }

    private Color[] LoadColours(Renderer rend)
    {
        Color[] colours;
        // When the renderer was never saved, TryGetValue leaves colours null and that null is
        // returned.
        savedColours.TryGetValue(rend, out colours);
        return colours;
    }

    protected virtual void Start()
    {
        // These lookups need tileInfoCanvas from Awake, so Awake must run first; passing true
        // again finds popups that are inactive.
        prePlantInfo = tileInfoCanvas.GetComponentInChildren<PrePlantInfo>(true);
        postPlantInfo = tileInfoCanvas.GetComponentInChildren<PostPlantInfo>(true);
        emptyLotInfo = tileInfoCanvas.GetComponentInChildren<EmptyLotInfo>(true);
        InitChildText();

        rectTrans = (RectTransform) tileInfoCanvas.transform;
        
        AddButtonListeners();

        Vector3 position = transform.localPosition;
        infoCanvasPos = new Vector3(position.x, 2f, position.z);

        // Both the reroll state and the tooltips depend on Coordinate, which must be assigned
        // before Start runs.
        prePlantInfo.SetRerollButtonInteractable(Coordinate);
        SetPrePlantAttributes();
        SetTooltips();
    }

    private void InitChildText()
    {
        prePlantInfo.ActivateReplantText(false);
        SetTileNameText();
    }

    protected void SetTileNameText()
    {
        prePlantInfo.SetTileNameText(tileType);
    }

    private void AddButtonListeners()
    {
        // The popup is shared by every tile, so old listeners are cleared first; otherwise one
        // click would buy or reroll each tile that had registered.
        prePlantInfo.RemoveAllListeners();
        prePlantInfo.solidifyButton.onClick.AddListener(Solidify);        
        prePlantInfo.rerollButton.onClick.AddListener(ReRoll);
    }

    protected virtual void OnEnable()
    {
        
    }

    protected virtual void OnDisable()
    {
    }

    public void ShowMenu()
    {
        // All unfilled tiles are greyed before the guard, so this happens even when the menu then
        // stays closed; this tile's own colours come back in ColourTile below.
        TileManager.instance.MakeUnfilledTilesWhite();
        
        if (!OfficeButtons.instance.IsAnyButtonActive() && !IsFilled)
        {
            rectTrans.position = new Vector3(this.transform.position.x, 2f, this.transform.position.z);
            tileInfoCanvas.gameObject.SetActive(true);
            prePlantInfo.gameObject.SetActive(true);
            postPlantInfo.gameObject.SetActive(false);
            emptyLotInfo.gameObject.SetActive(false);

            prePlantInfo.EnableSolidifyButton(true);
            prePlantInfo.EnableRerollButton(true);
            prePlantInfo.EnablePlantButton(false);

            SetTileNameText();
            AddButtonListeners();
            
            // ColourTile indexes the colours MakeWhite saved, so each of this tile's counted
            // renderers needs an entry; a missing one yields a null array.
            ColourTile();

            SetColourInfo();
            prePlantInfo.SetRerollButtonInteractable(Coordinate);
            SetPrePlantAttributes();
            SetTooltips();
        }
    }

    //returns a tile back to its original colour
    public void ColourTile()
    {
        isWhite = false;
        //color tile original colouring
        Renderer[] renders = this.GetComponentsInChildren<Renderer>(true);

        foreach(Renderer rend in renders)
        {
            if (ShouldSaveMaterial(rend))
            {
                Material[] mats = rend.materials;
                Color[] stored = LoadColours(rend);
                // MakeWhite stored colours only for the materials that have _Color, in order.
                int c = 0;

                for (int i = 0; i < mats.Length; i++)
                {
                    Material mat = mats[i];
                    if (mat.HasProperty("_Color"))
                    {
                        // For materials A (with _Color), B (without) and C (with), stored[0] goes
                        // to A and stored[1] to C, and B uses no index.
                        Color col = stored[c++];
                        mat.SetColor("_Color", col);
                        // Renderer.materials returns per-renderer instances, whose names carry the
                        // " (Instance)" suffix, so the comparison matches the instanced name.
                        if (mat.name == "YELLOW-GOLD-FIRE (Instance)")
                        {
                            mat.SetColor("_EmissionColor", new Color(1.3f, 0.564f,0f));
                        }
                    }
                }
            }
        }
    }

    //call when you want to make a tile colorless
    public void MakeWhite()
    {   
        isWhite = true;
        Renderer[] renders = this.GetComponentsInChildren<Renderer>(true);

        foreach (Renderer rend in renders)
        {
            if (ShouldSaveMaterial(rend))
            {
                Material[] mats = rend.materials;

                List<Color> originalColours = new List<Color>();

                foreach (Material mat in mats)
                {
                    if (mat.HasProperty("_Color"))
                    {
                        originalColours.Add(mat.color);

                        // The same grey, 0.655 on each channel, is used here and in ReWhiten.
                        mat.SetColor("_Color", new Color(0.655f, 0.655f, 0.655f)); // making them white for the time being

                        if (mat.name == "YELLOW-GOLD-FIRE (Instance)")
                        {
                            mat.SetColor("_EmissionColor", new Color(0.655f, 0.655f, 0.655f));
                        }
                    }

                }

                SaveColours(rend, originalColours.ToArray());
            }
        }
    }

    private bool ShouldSaveMaterial(Renderer rend)
    {
        // Sprite renderers count only when they carry an EmptyVine, particle renderers never
        // count, and every other renderer does.
        bool shouldSave = true;

        bool spriteRenderer = rend is SpriteRenderer;
        if (spriteRenderer)
        {
            EmptyVine vine = rend.GetComponent<EmptyVine>();
            shouldSave = vine != null;
        }

        bool particleRenderer = rend is ParticleSystemRenderer;
        if (particleRenderer)
        {
            shouldSave = false;
        }

        return shouldSave;
    }

    //makes a tile colourless again but doesnt store the colours
    public void ReWhiten()
    {
        isWhite = true;
        Renderer[] renders = this.GetComponentsInChildren<Renderer>(true);

        foreach (Renderer rend in renders)
        {
            if (ShouldSaveMaterial(rend))
            {
                Material[] mats = rend.materials;

                foreach (Material mat in mats)
                {
                    if (mat.HasProperty("_Color"))
                    {
                        mat.SetColor("_Color", new Color(0.655f, 0.655f, 0.655f)); // making them white for the time being

                        if (mat.name == "YELLOW-GOLD-FIRE (Instance)")
                        {
                            mat.SetColor("_EmissionColor", new Color(0.655f, 0.655f, 0.655f));
                        }
                    }

                }
            }
        }
    }

    protected void SetTooltips()
    {
        string tileTooltipId = tileType.ToString() + TOOLTIP_ID;
        string tileTooltip = Localisation.instance.GetText(tileTooltipId);

        // "C" formats as currency in Money's culture, so the symbol and separators follow that
        // culture.
        string addTileTooltip = tileCost.ToString("C", Money.instance.culture);
        string rerollTooltip = GetRerollCost(false).ToString("C", Money.instance.culture);
        
        prePlantInfo.SetTooltips(tileTooltip, addTileTooltip, rerollTooltip);
    }

    protected virtual void Solidify()
    {
        // When the tile is unaffordable nothing on the tile changes; only the popup opens.
        if (Money.instance.CanAfford(tileCost))
        {
            tileInfoCanvas.gameObject.SetActive(false);

            // Once IsFilled is set, later ShowMenu calls skip this tile.
            IsFilled = true;

            SetColourInfo();            

            isWhite = false;

            TileManager.instance.AddColouredTile(this);

            Money.instance.PayForLand(tileCost);

            prePlantInfo.gameObject.SetActive(false);
            postPlantInfo.gameObject.SetActive(true);
            emptyLotInfo.gameObject.SetActive(false);
        }
        else
        {
            YouCantAfford.instance.OpenPopup();
        }
    }

    private void ReRoll()
    {
        // The fee this reroll will charge, as the tooltip shows it.
        float cost = GetRerollCost(false);

        if (Money.instance.CanAfford(cost))
        {
        	// Reroll receives this tile and its coordinate. The popup updates below still run
        	// because Destroy takes effect only at the end of the frame.
        	TileManager.instance.Reroll(Coordinate, this);

            Money.instance.PayForLand(cost);
            
        	SetTileNameText();
            prePlantInfo.SetRerollButtonInteractable(Coordinate);
            SetTooltips();

            Destroy(this.gameObject);
        }
        else
        {
            YouCantAfford.instance.OpenPopup();
        }
    }

    public List<Tile> GetFullNeighbours()
    {
        return TileManager.instance.GetFullNeighbours(this);
    }

    public List<PlantingTiles> GetFullPlantingNeighbours()
    {
        // Neighbours that are not PlantingTiles fail the as-cast, come back null and are left out.
        List<Tile> neighbours = GetFullNeighbours();
        List<PlantingTiles> plantingNeighbours = new List<PlantingTiles>();

        foreach(Tile tempTile in neighbours)
        {
            PlantingTiles plantTile = tempTile as PlantingTiles;
            if (plantTile != null)
            {
                plantingNeighbours.Add(plantTile);
            }
        }

        return plantingNeighbours;
    }

    private float GetRerollCost(bool payingForItem)
    {
        float cost = 0f;
        // With payingForItem false the count is lowered by one: 5 rerolls left reads as case 4 and
        // costs 1000, 1 left reads as case 0 and costs 300000, and 0 left reads as -1 and falls to
        // the default of 0.
        int rerollsLeft = payingForItem ? TileManager.instance.GetRerollsLeft(Coordinate) : TileManager.instance.GetRerollsLeft(Coordinate) - 1;

        switch (rerollsLeft)
        {
            case 4:
                cost = REROLL_FIRST;
                break;
            case 3:
                cost = REROLL_SECOND;
                break;
            case 2:
                cost = REROLL_THIRD;
                break;
            case 1:
                cost = REROLL_FOURTH;
                break;
            case 0:
                cost = REROLL_FIFTH;
                break;
            default:
                cost = 0f;
                break;
        }

        return cost;
    }
}
