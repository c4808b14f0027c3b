/*
 * Models a vineyard tile whose vines can be planted, grown, treated and lost over the game
 * calendar. Static TimeController events drive the calendar: yearly ageing, a winter reset, a
 * March phylloxera roll, fruiting in February to April, monthly fruit-fly spread and a February
 * foliage restart. Office buttons reach the tile through UseOfficeIcons. Each timed action sets a
 * running flag, records its start time and keeps an entry time updated to the seconds left, so the
 * matching Restart method can resume with only the remainder. Foliage stage, grape colour and the
 * post-plant panel are kept in step after every change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class PlantingTiles : Tile {
    /// <summary>
    /// Name only; nothing in this class reads it.
    /// </summary>
    const string REPLANT_ID = "ReplantTile";
    /// <summary>
    /// Base fraction per month that GetTileYield starts from before the forest bonus and the
    /// preparation multiplier.
    /// </summary>
    const float BASE_MONTHLY_YIELD = 0.2f;

    /// <summary>
    /// Sized to two entries in Awake; nothing in this class fills it.
    /// </summary>
    [HideInInspector]
    public GrapeTypes[] availableGrapes;
    /// <summary>
    /// isPlanted is true from PlantOnTile until phylloxera kills the vines. isFruiting is set each
    /// planting month and cleared every winter and on death.
    /// </summary>
    [HideInInspector]
    public bool isPlanted, isFruiting;
    [HideInInspector]
    public GrapeTypes plantedType;
    [HideInInspector]
    public FoliageStages foliageStage;
    [HideInInspector]
    public int vineAge;

    [SerializeField]
    private GameObject fencesPrefab;

    /// <summary>
    /// isTreatedForPhylloxera stays true once a treatment finishes and is passed into every March
    /// check after that.
    /// </summary>
    [HideInInspector]
    public bool isFruitFlyInfested, isTreatedForPhylloxera;
    /// <summary>
    /// Built in Awake with the tile's stony flag. It holds the infection, death chance and isDead
    /// state, and Reset clears it when the tile is replanted.
    /// </summary>
    [HideInInspector]
    public PhylloxeraEffects phyllEffects;
    /// <summary>
    /// enableReplanting is raised when the vines die. It lets the planting notification open
    /// outside the planting months and is cleared by PlantOnTile.
    /// </summary>
    [HideInInspector]
    public bool isOverexposed, hasFungalRot, enableReplanting;
    /// <summary>
    /// isPurple is chosen from the planted grape and passed to every foliage generator.
    /// isPreparedForNextGrowth adds 10% to yield until the winter reset.
    /// </summary>
    [HideInInspector]
    public bool isPurple, isPreparedForNextGrowth;

    private GameObject fences;
    private FoliageGenerator[] foliageGenerators;
    private EmptyVine[] emptyVines;
    private FruitFlies flies;

    /// <summary>
    /// Time.time when the last fruit-fly treatment finished. InitFruitFlies ignores new infections
    /// until OfficeButtons.FRUIT_FLY_EFFECTIVE seconds have passed since then.
    /// </summary>
    [HideInInspector]
    public float treatedFruitFlyTime;
    [HideInInspector]
    public int treatedPhylloxeraTime;

    private PlantingNotification notification;
    private VineDeathNotification vineDeathNotification;

    /// <summary>
    /// These flags are set when each treatment completes and cleared each winter. CanTastePesticide
    /// needs both to be true.
    /// </summary>
    [HideInInspector]
    public bool haveTreatedForFruitFlies, haveTreatedForPhylloxera;

    /// <summary>
    /// True for three seconds after shears are used, and IncreaseFoliage does nothing in that time,
    /// so growth can't undo the cut at once.
    /// </summary>
    private bool inShearsGracePeriod;
    private bool startedPhylloxeraAnim;


    /// <summary>
    /// Found on the fences instance, including inactive rows, so that one random row can be shown
    /// while workers act.
    /// </summary>
    private PeopleOnVines[] peopleOnVines;

    /// <summary>
    /// One cloud serves both the fruit-fly and the phylloxera treatments. IsTileActionRunning keeps
    /// the two from overlapping on one tile.
    /// </summary>
    [SerializeField]
    private ParticleSystem pesticideCloud;

    /// <summary>
    /// For each action, the running flag covers its whole wait. The entry time is rewritten every
    /// frame to the seconds left, and the start time anchors that sum.
    /// </summary>
    [HideInInspector]
    public bool fruitflyIsRunning;
    [HideInInspector]
    public float fruitflyEntryTime;
    private float fruitflyStartTime;
    [HideInInspector]
    public float fruitflyCloudEntryTime;

    [HideInInspector]
    public bool phyllIsRunning;
    [HideInInspector]
    public float phyllEntryTime;
    private float phyllStartTime;
    [HideInInspector]
    public float phyllCloudEntryTime;

    [HideInInspector]
    public bool trimIsRunning;
    [HideInInspector]
    public float trimEntryTime;
    private float trimStartTime;

    [HideInInspector]
    public bool optimiseIsRunning;
    [HideInInspector]
    public float optimiseEntryTime;
    private float optimiseStartTime;

    [HideInInspector]
    public bool fertiliseIsRunning;
    [HideInInspector]
    public float fertiliseEntryTime;
    private float fertiliseStartTime;

    [HideInInspector]
    public bool prepareIsRunning;
    [HideInInspector]
    public float prepareEntryTime;
    private float prepareStartTime;

    /// <summary>
    /// Animators of every RandomAnimationSpeed child of the fences, collected in Awake.
    /// </summary>
    List<Animator> phylloxeraAnimations = new List<Animator>();

    protected PlantingTiles() { }

    /// <summary>
    /// Runs the base setup first, then builds per-tile helpers. tileType is read after base.Awake,
    /// so the stony flag used for phylloxera depends on what the base has set by then.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        availableGrapes = new GrapeTypes[2];

        bool isStony = tileType == TileTypes.Stony;
        phyllEffects = new PhylloxeraEffects(isStony);
        flies = GetComponentInChildren<FruitFlies>();
        notification = GetComponentInChildren<PlantingNotification>();

        // Each tile gets its own fences instance parented to it. The people rows and empty vines
        // are searched under it with includeInactive true, because some start hidden.
        fences = Instantiate(fencesPrefab);
        fences.transform.SetParent(transform);

        RandomAnimationSpeed[] animationSpeeds = fences.GetComponentsInChildren<RandomAnimationSpeed>(true);
        foreach (RandomAnimationSpeed animationSpeed in animationSpeeds)
        {
            Animator anim = animationSpeed.GetComponent<Animator>();
            phylloxeraAnimations.Add(anim);
        }

        peopleOnVines = fences.GetComponentsInChildren<PeopleOnVines>(true);
        emptyVines = fences.GetComponentsInChildren<EmptyVine>(true);
        // Unlike the fences searches, this one uses the default search, so it finds only foliage
        // generators that are active at Awake.
        foliageGenerators = GetComponentsInChildren<FoliageGenerator>();
        vineDeathNotification = GetComponentInChildren<VineDeathNotification>();

    }
    /// <summary>
    /// Random.Range with ints excludes the upper bound, so any row index is valid. It needs at
    /// least one PeopleOnVines row.
    /// </summary>
    public void ShowRandomRowPeople()
    {
        int randomRow = Random.Range(0, peopleOnVines.Length);
        peopleOnVines[randomRow].ShowPeople(true);
    }
    /// <summary>
    /// Hides every row. Each timed worker action calls this when it ends.
    /// </summary>
    public void DisablePeople()
    {
        foreach (PeopleOnVines people in peopleOnVines)
        {
            people.ShowPeople(false);
        }
    }

    /// <summary>
    /// Left empty so that the base colour setup does nothing for planting tiles.
    /// </summary>
    protected override void SetColourInfo()
    {

    }

    /// <summary>
    /// Reads the first generator only and stops. It returns 0 when the tile is unplanted or has no
    /// generators.
    /// </summary>
    public float GetFoliageTime()
    {
        float foliageTime = 0f;
        if (isPlanted)
        {
            foreach (FoliageGenerator foliageGen in foliageGenerators)
            {
                foliageTime = foliageGen.GetFoliageTime();
                break;
            }
        }
        return foliageTime;
    }

    public float GetGrapeTime()
    {
        float grapeTime = 0f;
        if (isPlanted)
        {
            foreach (FoliageGenerator foliageGen in foliageGenerators)
            {
                grapeTime = foliageGen.GetGrapeTime();
                break;
            }
        }
        return grapeTime;
    }

    /// <summary>
    /// Unlike the getters, the setters write the value to every generator, and only while the tile
    /// is planted.
    /// </summary>
    public void SetFoliageTime(float foliageTime)
    {
        if (isPlanted)
        {
            foreach (FoliageGenerator foliageGen in foliageGenerators)
            {
                foliageGen.SetFoliageTime(foliageTime);
            }
        }
    }
    public void SetGrapeTime(float grapeTime)
    {
        if (isPlanted)
        {
            foreach (FoliageGenerator foliageGen in foliageGenerators)
            {
                foliageGen.SetGrapeTime(grapeTime);
            }
        }
    }

    public bool GetFruitFliesPlaying()
    {
        return flies.isPlaying;
    }

    /// <summary>
    /// Only the true case calls StartFlies; false only writes the flag.
    /// </summary>
    public void SetFruitFlies(bool isPlaying)
    {
        flies.isPlaying = isPlaying;
        if (flies.isPlaying)
        {
            flies.StartFlies();
        }
    }

    /// <summary>
    /// Month handlers run in the order they are added. In March, CheckPhylloxera sees isFruiting
    /// before UpdateFruiting sets it, and spread runs before the February foliage restart. The
    /// handlers are removed in OnDisable so the static events hold no disabled tile.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        TimeController.OnYearChanged += UpdateVineAge;
        TimeController.OnSeasonChanged += ResetYear;
        TimeController.OnMonthChanged += CheckPhylloxera;
        TimeController.OnMonthChanged += UpdateFruiting;
        TimeController.OnMonthChanged += CheckFruitFlySpread;
        TimeController.OnMonthChanged += StartYearlyFoliage;
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        TimeController.OnYearChanged -= UpdateVineAge;
        TimeController.OnSeasonChanged -= ResetYear;
        TimeController.OnMonthChanged -= CheckPhylloxera;
        TimeController.OnMonthChanged -= UpdateFruiting;
        TimeController.OnMonthChanged -= CheckFruitFlySpread;
        TimeController.OnMonthChanged -= StartYearlyFoliage;
    }

    /// <summary>
    /// A tile that is infested but not fruiting has a 10% monthly chance to clear. Whatever the
    /// flag is after that decides spread, so a tile cleared this month infects no one. Each
    /// uninfested full planting neighbour then has a 50% chance, and only planted ones can catch
    /// it.
    /// </summary>
    private void CheckFruitFlySpread(Months month)
    {
        if (!isFruiting && isFruitFlyInfested)
        {
            float randomValue = Random.value;
            if (randomValue < 0.1f)
            {
                KillFruitFlies();
            }
        }
        if (isFruitFlyInfested)
        {
            List<PlantingTiles> neighbours = GetFullPlantingNeighbours().FindAll(x => !x.isFruitFlyInfested);
            foreach (PlantingTiles tile in neighbours)
            {
                float randomValue = Random.value;
                if (randomValue < 0.5f && tile.isPlanted)
                {
                    tile.InitFruitFlies();
                }
            }
        }
    }
    /// <summary>
    /// Clears the flag, then refreshes the yield indicator and the panel's negative list before
    /// stopping the visual flies.
    /// </summary>
    private void KillFruitFlies()
    {
        isFruitFlyInfested = false;
        NewRipenessIndicator.instance.UpdateYieldEffects();
        UpdateNegativePlantInfo();
        flies.StopFlies();
    }
    /// <summary>
    /// Does nothing within OfficeButtons.FRUIT_FLY_EFFECTIVE seconds of the last finished
    /// treatment. treatedFruitFlyTime starts at 0, so that window is also measured from the start
    /// of play.
    /// </summary>
    public void InitFruitFlies()
    {
        if (Time.time - treatedFruitFlyTime > OfficeButtons.FRUIT_FLY_EFFECTIVE)
        {
            isFruitFlyInfested = true;
            NewRipenessIndicator.instance.UpdateYieldEffects();
            UpdateNegativePlantInfo();
            flies.StartFlies();
        }
    }

    /*
     * Office methods used in the OfficeButtons script to decrease the foliage stage, 
     * do foliage equipment animations and run the fruit fly and pesticide coroutines
     */
    public void UseOfficeIcons()
    {
        // Every check tests its own button flag, so usually only the selected tool acts on this
        // tile.
        OfficeButtons officeButtons = OfficeButtons.instance;
        CheckUseShears(officeButtons);
        CheckTreatFruitflies(officeButtons);
        CheckTreatPhylloxera(officeButtons);
        CheckTrimFoliage(officeButtons);
        CheckOptimiseFoliage(officeButtons);
        CheckFertiliseVines(officeButtons);
    }
    /// <summary>
    /// Shears cost nothing here. They drop one foliage stage at once and start the three-second
    /// grace period.
    /// </summary>
    private void CheckUseShears(OfficeButtons office)
    {
        if (office.shearsActive && office.IsSelectedRechargeFinished())
        {
            office.PlaySelected();
            DecreaseFoliage();
            StartCoroutine(StartShearsGracePeriod());
        }
    }
    private IEnumerator StartShearsGracePeriod()
    {
        inShearsGracePeriod = true;
        yield return new WaitForSeconds(3);
        inShearsGracePeriod = false;
    }
    /// <summary>
    /// Only while no office tool is selected. It opens the post-plant panel two units high over
    /// this tile and fills it.
    /// </summary>
    public void ResetForOffice()
    {
        if (!OfficeButtons.instance.IsAnyButtonActive() && isPlanted)
        {
            tileInfoCanvas.gameObject.SetActive(true);
            prePlantInfo.gameObject.SetActive(false);
            postPlantInfo.gameObject.SetActive(true);
            emptyLotInfo.gameObject.SetActive(false);
            rectTrans.position = new Vector3(transform.position.x, 2, transform.position.z);
            ShowPostPlantInfo();
        }
    }
    /// <summary>
    /// The cost is charged after the coroutines start. WaitToTreatFlies must start before the
    /// countdown, because it sets fruitflyIsRunning before its first yield. In the other order the
    /// countdown loop would see false and exit at once.
    /// </summary>
    private void CheckTreatFruitflies(OfficeButtons office)
    {
        if (office.fruitFlyTreatmentActive && office.IsSelectedRechargeFinished() && !IsTileActionRunning())
        {
            float cost = OfficeButtons.instance.GetSelectedCost();
            if (Money.instance.CanAfford(cost))
            {
                office.PlaySelected();
                // The random seed gives each treatment a different cloud. Simulate(0, restart)
                // rewinds the cloud before Play.
                pesticideCloud.randomSeed = (uint)Random.Range(0, 9999999);
                pesticideCloud.gameObject.SetActive(true);
                pesticideCloud.Simulate(0, true, false);
                pesticideCloud.Play();
                float actionDuration = office.GetSelectedActionDuration();
                actionProgressBar.StartProgressBar(actionDuration);
                StartCoroutine(WaitToTreatFlies(actionDuration));
                StartCoroutine(StartFruitflyCountdown(actionDuration));
                Money.instance.PayForWorkersAction(cost);
            }
            else
            {
                YouCantAfford.instance.OpenPopup();
            }
        }
    }
    /// <summary>
    /// The loop computes numSeconds minus the time elapsed since start, which is the time left.
    /// With a duration of 10 started at 100, at time 104 the value is 6. It stops once the wait
    /// coroutine clears the flag.
    /// </summary>
    public IEnumerator StartFruitflyCountdown(float numSeconds)
    {
        while (fruitflyIsRunning)
        {
            fruitflyEntryTime = fruitflyStartTime - (Time.time - numSeconds);
            yield return null;
        }
    }
    /// <summary>
    /// Resumes an interrupted treatment by using the stored remaining seconds as the new full
    /// duration. No cost is charged again. The cloud is rewound, then fast-forwarded a frame later
    /// to the stored cloud time.
    /// </summary>
    public void RestartFruitflyTreatment()
    {
        if (fruitflyIsRunning)
        {
            pesticideCloud.gameObject.SetActive(true);
            pesticideCloud.randomSeed = (uint)Random.Range(0, 9999999);
            pesticideCloud.Simulate(0, true, false);
            StartCoroutine(PauseCloudToSimulate(fruitflyCloudEntryTime));
            actionProgressBar.StartProgressBar(fruitflyEntryTime);
            StartCoroutine(WaitToTreatFlies(fruitflyEntryTime));
            StartCoroutine(StartFruitflyCountdown(fruitflyEntryTime));
        }
    }
    public float GetPesticideCloudTime()
    {
        return pesticideCloud.time;
    }
    /// <summary>
    /// Waits one frame after the rewind before simulating forward to cloudEntryTime and playing.
    /// </summary>
    private IEnumerator PauseCloudToSimulate(float cloudEntryTime)
    {
        yield return null;
        pesticideCloud.Simulate(cloudEntryTime, true, false);
        pesticideCloud.Play();
    }
    /// <summary>
    /// Sets the flag and start time on the same frame it is started. After the wait it kills the
    /// flies, opens the reinfection window, marks the treatment for CanTastePesticide and stops the
    /// cloud.
    /// </summary>
    private IEnumerator WaitToTreatFlies(float actionDuration)
    {
        fruitflyIsRunning = true;
        fruitflyStartTime = Time.time;
        yield return new WaitForSeconds(actionDuration);
        KillFruitFlies();
        treatedFruitFlyTime = Time.time;
        haveTreatedForFruitFlies = true;
        pesticideCloud.Stop();
        fruitflyIsRunning = false;
    }

    /// <summary>
    /// Same flow as the fruit-fly check but with the phylloxera coroutines. The same start order is
    /// needed so the countdown sees phyllIsRunning.
    /// </summary>
    private void CheckTreatPhylloxera(OfficeButtons office)
    {
        if (office.phylloxeraTreatmentActive && office.IsSelectedRechargeFinished() && !IsTileActionRunning())
        {
            float cost = OfficeButtons.instance.GetSelectedCost();
            if (Money.instance.CanAfford(cost))
            {
                office.PlaySelected();
                pesticideCloud.randomSeed = (uint)Random.Range(0, 9999999);
                pesticideCloud.gameObject.SetActive(true);
                pesticideCloud.Simulate(0, true, false);
                pesticideCloud.Play();
                float actionDuration = office.GetSelectedActionDuration();
                actionProgressBar.StartProgressBar(actionDuration);
                StartCoroutine(WaitToTreatPhylloxera(actionDuration));
                StartCoroutine(StartPhyllCountdown(actionDuration));
                Money.instance.PayForWorkersAction(cost);
            }
            else
            {
                YouCantAfford.instance.OpenPopup();
            }
        }
    }
    /// <summary>
    /// Remaining-seconds countdown for phylloxera, using the same formula as the fruit-fly one.
    /// </summary>
    public IEnumerator StartPhyllCountdown(float numSeconds)
    {
        while (phyllIsRunning)
        {
            phyllEntryTime = phyllStartTime - (Time.time - numSeconds);
            yield return null;
        }
    }
    /// <summary>
    /// Resumes with phyllEntryTime as the whole new duration and replays the cloud from
    /// phyllCloudEntryTime.
    /// </summary>
    public void RestartPhylloxeraTreatment()
    {
        if (phyllIsRunning)
        {
            pesticideCloud.gameObject.SetActive(true);
            pesticideCloud.randomSeed = (uint)Random.Range(0, 9999999);
            pesticideCloud.Simulate(0, true, false);
            StartCoroutine(PauseCloudToSimulate(phyllCloudEntryTime));
            actionProgressBar.StartProgressBar(phyllEntryTime);
            StartCoroutine(WaitToTreatPhylloxera(phyllEntryTime));
            StartCoroutine(StartPhyllCountdown(phyllEntryTime));
        }

    }
    /// <summary>
    /// The treated flag set here is only read by the next March CheckPhylloxera.
    /// </summary>
    private IEnumerator WaitToTreatPhylloxera(float actionDuration)
    {
        phyllIsRunning = true;
        phyllStartTime = Time.time;
        yield return new WaitForSeconds(actionDuration);
        isTreatedForPhylloxera = true;
        haveTreatedForPhylloxera = true;
        pesticideCloud.Stop();
        phyllIsRunning = false;
    }

    /// <summary>
    /// Needs a planted, fruiting tile with no other action running. Cost and duration go to
    /// GameManager with the grape type, and no money is charged in this method.
    /// </summary>
    private void CheckTrimFoliage(OfficeButtons office)
    {
        if (office.trimFoliageActive && office.IsSelectedRechargeFinished() && isPlanted && isFruiting && !IsTileActionRunning())
        {
            float cost = office.GetSelectedCost();
            if (Money.instance.CanAfford(cost))
            {
                office.PlaySelected();
                GameManager.instance.TrimFoliage(plantedType, office.GetSelectedActionDuration(), office.GetSelectedCost());
            }
            else
            {
                YouCantAfford.instance.OpenPopup();
            }
        }
    }
    public void StartActionProgressBar(float actionDuration)
    {
        actionProgressBar.StartProgressBar(actionDuration);
    }
    /// <summary>
    /// Takes the duration as given, shows workers and the progress bar, then starts the wait before
    /// its countdown for the same ordering reason.
    /// </summary>
    public void TrimFoliage(float allTilesActionDuration)
    {
        ShowRandomRowPeople();
        StartActionProgressBar(allTilesActionDuration);
        StartCoroutine(WaitToTrimFoliage(allTilesActionDuration));
        StartCoroutine(StartTrimCountdown(allTilesActionDuration));
    }
    /// <summary>
    /// When the wait ends it hides the workers and drops foliage by one stage.
    /// </summary>
    private IEnumerator WaitToTrimFoliage(float actionDuration)
    {
        trimIsRunning = true;
        trimStartTime = Time.time;
        yield return new WaitForSeconds(actionDuration);
        DisablePeople();
        DecreaseFoliage();
        trimIsRunning = false;
    }
    /// <summary>
    /// Restarting runs TrimFoliage with the seconds left, so the bar and the wait cover only the
    /// remainder.
    /// </summary>
    public void RestartTrimFoliage()
    {
        if (trimIsRunning)
        {
            TrimFoliage(trimEntryTime);
        }
    }
    private IEnumerator StartTrimCountdown(float numSeconds)
    {
        while (trimIsRunning)
        {
            trimEntryTime = trimStartTime - (Time.time - numSeconds);
            yield return null;
        }
    }

    /// <summary>
    /// Unlike trim and optimise, fertilising charges this tile directly once the action has
    /// started.
    /// </summary>
    private void CheckFertiliseVines(OfficeButtons office)
    {
        if (office.fertiliseVinesActive && office.IsSelectedRechargeFinished() && isPlanted && isFruiting && !IsTileActionRunning())
        {
            float cost = OfficeButtons.instance.GetSelectedCost();
            if (Money.instance.CanAfford(cost))
            {
                office.PlaySelected();
                float actionDuration = office.GetSelectedActionDuration();
                FertiliseVines(actionDuration);
                Money.instance.PayForWorkersAction(cost);
            }
            else
            {
                YouCantAfford.instance.OpenPopup();
            }
        }
    }
    private void FertiliseVines(float actionDuration)
    {
        ShowRandomRowPeople();
        actionProgressBar.StartProgressBar(actionDuration);
        StartCoroutine(WaitToFertiliseVines(actionDuration));
        StartCoroutine(StartFertiliseCountdown(actionDuration));
    }
    /// <summary>
    /// The parameterless FertiliseVines overload applies the effect when the wait ends.
    /// </summary>
    private IEnumerator WaitToFertiliseVines(float actionDuration)
    {
        fertiliseIsRunning = true;
        fertiliseStartTime = Time.time;
        yield return new WaitForSeconds(actionDuration);
        DisablePeople();
        FertiliseVines();
        fertiliseIsRunning = false;
    }
    public void RestartFertiliseVines()
    {
        if (fertiliseIsRunning)
        {
            FertiliseVines(fertiliseEntryTime);
        }

    }
    private IEnumerator StartFertiliseCountdown(float numSeconds)
    {
        while (fertiliseIsRunning)
        {
            fertiliseEntryTime = fertiliseStartTime - (Time.time - numSeconds);
            yield return null;
        }
    }

    /// <summary>
    /// Public entry with no money or state checks here. Finishing sets isPreparedForNextGrowth,
    /// which lifts yield by 10% until winter.
    /// </summary>
    public void PrepareForNextGrowth(float actionDuration)
    {
        ShowRandomRowPeople();
        StartActionProgressBar(actionDuration);
        StartCoroutine(WaitToPrepareNextGrowth(actionDuration));
        StartCoroutine(StartPrepareCountdown(actionDuration));
    }
    public void RestartPrepareForNextGrowth()
    {
        if (prepareIsRunning)
        {
            PrepareForNextGrowth(prepareEntryTime);
        }
    }
    private IEnumerator WaitToPrepareNextGrowth(float actionDuration)
    {
        prepareIsRunning = true;
        prepareStartTime = Time.time;
        yield return new WaitForSeconds(actionDuration);
        DisablePeople();
        isPreparedForNextGrowth = true;
        prepareIsRunning = false;
    }
    private IEnumerator StartPrepareCountdown(float numSeconds)
    {
        while (prepareIsRunning)
        {
            prepareEntryTime = prepareStartTime - (Time.time - numSeconds);
            yield return null;
        }
    }

    /// <summary>
    /// Routed through GameManager like trim, with the cost passed on rather than paid here.
    /// </summary>
    private void CheckOptimiseFoliage(OfficeButtons office)
    {
        if (office.optimiseFoliageActive && office.IsSelectedRechargeFinished() && isPlanted && isFruiting && !IsTileActionRunning())
        {
            float cost = office.GetSelectedCost();
            if (Money.instance.CanAfford(cost))
            {
                office.PlaySelected();
                GameManager.instance.OptimiseFoliage(plantedType, office.GetSelectedActionDuration(), cost);
            }
            else
            {
                YouCantAfford.instance.OpenPopup();
            }
        }
    }
    public void ActionOptimiseFoliage(float allTilesActionDuration)
    {
        ShowRandomRowPeople();
        StartActionProgressBar(allTilesActionDuration);
        StartCoroutine(WaitToOptimiseFoliage(allTilesActionDuration));
        StartCoroutine(StartOptimiseCountdown(allTilesActionDuration));
    }
    /// <summary>
    /// Any of the six timed actions blocks every new office action on this tile. Shears don't use a
    /// flag and are not blocked.
    /// </summary>
    public bool IsTileActionRunning()
    {
        return fruitflyIsRunning || phyllIsRunning || trimIsRunning || optimiseIsRunning || fertiliseIsRunning || prepareIsRunning;
    }
    private IEnumerator WaitToOptimiseFoliage(float actionDuration)
    {
        optimiseIsRunning = true;
        optimiseStartTime = Time.time;
        yield return new WaitForSeconds(actionDuration);
        DisablePeople();
        OptimiseFoliage();
        optimiseIsRunning = false;
    }
    public void RestartOptimiseFoliage()
    {
        if (optimiseIsRunning)
        {
            ActionOptimiseFoliage(optimiseEntryTime);
        }
    }
    private IEnumerator StartOptimiseCountdown(float numSeconds)
    {
        while (optimiseIsRunning)
        {
            optimiseEntryTime = optimiseStartTime - (Time.time - numSeconds);
            yield return null;
        }
    }

    /// <summary>
    /// Sets isFruiting on each month change from February to April while planted. Outside those
    /// months it only changes at planting, at death or in the winter reset.
    /// </summary>
    private void UpdateFruiting(Months month)
    {
        if (CanPlant() && isPlanted)
        {
            isFruiting = true;
        }
    }

    /// <summary>
    /// Adds one on every year change while the tile is filled and planted, then refreshes the vine
    /// text.
    /// </summary>
    private void UpdateVineAge(int currentYear)
    {
        if (IsFilled && isPlanted)
        {
            vineAge++;
            print("Vine age should increase after a year of planting.. not at the turn of the year in Jan");
            postPlantInfo.SetVineText(foliageStage, vineAge);
        }
    }

    /// <summary>
    /// After the base solidify step, the planting notification is re-checked against the current
    /// month.
    /// </summary>
    protected override void Solidify()
    {
        base.Solidify();
        notification.CheckNotification(TimeController.instance.currentMonth);
    }

    /// <summary>
    /// True only in February to April, for a filled, unplanted tile whose vines have not died.
    /// </summary>
    public bool CanActivatePlantingNotification(Months month)
    {
        return IsPlantingMonth(month) && !isPlanted && IsFilled && !phyllEffects.isDead;
    }
    private bool IsPlantingMonth(Months month)
    {
        return month == Months.FEB || month == Months.MAR || month == Months.APR;
    }

    public void ActivateVineDeathNotification()
    {
        vineDeathNotification.ActivatePlantingNotification(true);
    }

    public void ActivatePlantingNotification()
    {
        notification.ActivatePlantingNotification(true);
    }

    public bool GetPlantingNotificationBool()
    {
        return notification.GetNotificationActive();
    }

    /// <summary>
    /// Runs only in March for planted, fruiting vines. The roll uses vine age, neighbour infection,
    /// treatment and irrigation. Death clears age, planting and fruiting, and enables replanting.
    /// plantedType is kept, so GameManager is told which variety was lost.
    /// </summary>
    private void CheckPhylloxera(Months currentMonth)
    {
        if (isPlanted && isFruiting && currentMonth == Months.MAR)
        {
            phyllEffects.CheckForPestEffects(vineAge, IsNeighbouringPhylloxeraInfection(), isTreatedForPhylloxera, CheckIsWellIrrigated());
            if (phyllEffects.isDead)
            {
                print("Plant on tile " + plantedType + " has died. Close tile's popup if any");
                vineAge = 0;
                isPlanted = false;
                isFruiting = false;
                enableReplanting = true;
                vineDeathNotification.ActivatePlantingNotification(enableReplanting);
                foreach (FoliageGenerator foliageGenerator in foliageGenerators)
                {
                    foliageGenerator.RemoveAll();
                }
                SetVineText();
                GameManager.instance.KillVarietalOnTile(plantedType, this);

            }
            if (phyllEffects.hasPhylloxera)
            {
                print("tile " + plantedType + " is infected with phylloxera");
                UpdateNegativePlantInfo();
            }
        }
    }

    /// <summary>
    /// Any lake among the full neighbours counts as well irrigated.
    /// </summary>
    private bool CheckIsWellIrrigated()
    {
        bool isWellIrrigated = false;
        int neighbouringLakes = GetFullNeighbours().FindAll(x => x.tileType == TileTypes.Lake).Count;
        if (neighbouringLakes > 0)
        {
            isWellIrrigated = true;
        }
        return isWellIrrigated;
    }

    /// <summary>
    /// The forest bonus is added before the preparation multiplier. With three forest neighbours:
    /// 0.2 + 0.3 × 0.2 = 0.26, then ×1.1 = 0.286 when prepared.
    /// </summary>
    public float GetTileYield()
    {
        float monthlyYield = BASE_MONTHLY_YIELD;
        monthlyYield += GetAdditionalForestYield();

        if (isPreparedForNextGrowth)
        {
            monthlyYield *= 1.1f;
        }
        return monthlyYield;
    }

    /// <summary>
    /// Each forest adds a tenth of the base, so each is worth 10%, the figure the panels show as
    /// neighbours × 10.
    /// </summary>
    private float GetAdditionalForestYield()
    {
        var neighbouringForests = GetFullNeighbours().FindAll(x => x.tileType == TileTypes.Forest).Count;
        float bonusYield = ((float)neighbouringForests / 10) * BASE_MONTHLY_YIELD;
        return bonusYield;
    }

    /// <summary>
    /// Find returns null when no full planting neighbour has phylloxera.
    /// </summary>
    private bool IsNeighbouringPhylloxeraInfection()
    {
        PlantingTiles neighbour = GetFullPlantingNeighbours().Find(x => x.phyllEffects.hasPhylloxera);
        return neighbour != null;
    }

    /// <summary>
    /// Fills the whole post-plant panel. The positive attributes use the same forest × 10
    /// percentage as the yield bonus.
    /// </summary>
    public void ShowPostPlantInfo()
    {
        postPlantInfo.SetCanvasInfo(tileType, plantedType, vineAge, foliageStage);
        int neighbouringForests = GetFullNeighbours().FindAll(x => x.tileType == TileTypes.Forest).Count;
        float totalBonus = neighbouringForests * 10;
        int neighbouringLakes = GetFullNeighbours().FindAll(x => x.tileType == TileTypes.Lake).Count;
        postPlantInfo.SetPositiveAttributes(neighbouringForests, totalBonus, neighbouringLakes);
        postPlantInfo.SetNegativeAttributes(plantedType,
            hasFungalRot,
            isOverexposed,
            isFruitFlyInfested,
            phyllEffects.hasPhylloxera,
            phyllEffects.GetPercentChanceOfDeath(),
            CanTastePesticide());
    }
    /// <summary>
    /// Only rewrites the negatives when the panel is visible and showing this tile's grape type.
    /// Another tile of the same type can therefore update a shared panel.
    /// </summary>
    public void UpdateNegativePlantInfo()
    {
        if (postPlantInfo.gameObject.activeInHierarchy && postPlantInfo.grapeType == plantedType)
        {
            postPlantInfo.SetNegativeAttributes(plantedType,
            hasFungalRot,
            isOverexposed,
            isFruitFlyInfested,
            phyllEffects.hasPhylloxera,
            phyllEffects.GetPercentChanceOfDeath(),
            CanTastePesticide());
        }
    }

    /// <summary>
    /// True only when both treatments have finished within the current year.
    /// </summary>
    public bool CanTastePesticide()
    {
        return haveTreatedForFruitFlies && haveTreatedForPhylloxera;
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so a replantable tile opens in any month. Otherwise the
    /// tile must be unplanted, filled and in a planting month. Replanting also resets the
    /// phylloxera state here, before a new variety is chosen.
    /// </summary>
    public void ClickedPlantingNotification()
    {
        if (!OfficeButtons.instance.IsAnyButtonActive())
        {
            if (enableReplanting || !isPlanted && CanPlant() && IsFilled)
            {
                rectTrans.position = new Vector3(transform.position.x, 2, transform.position.z);
                tileInfoCanvas.gameObject.SetActive(true);
                prePlantInfo.gameObject.SetActive(true);
                postPlantInfo.gameObject.SetActive(false);
                emptyLotInfo.gameObject.SetActive(false);
                SetTileNameText();
                SetButtons();
                prePlantInfo.ActivateReplantText(enableReplanting);
                vineDeathNotification.ActivatePlantingNotification(enableReplanting);
                if (enableReplanting)
                {
                    phyllEffects.Reset();
                }
                SetPrePlantAttributes();
                SetTooltips();
            }
        }
    }
    /// <summary>
    /// Same forest and lake counts as the post-plant panel, with forests shown as × 10 percent.
    /// </summary>
    protected override void SetPrePlantAttributes()
    {
        int neighbouringForests = GetFullNeighbours().FindAll(x => x.tileType == TileTypes.Forest).Count;
        float totalBonus = neighbouringForests * 10;
        int neighbouringLakes = GetFullNeighbours().FindAll(x => x.tileType == TileTypes.Lake).Count;
        prePlantInfo.SetPositiveAttributes(neighbouringForests, totalBonus, neighbouringLakes);
    }
    private bool CanPlant()
    {
        Months currentMonth = TimeController.instance.currentMonth;
        return currentMonth == Months.FEB || currentMonth == Months.MAR || currentMonth == Months.APR;
    }

    /// <summary>
    /// Listeners are cleared first so repeated clicks don't stack more SelectVarietal handlers on
    /// the shared button.
    /// </summary>
    private void SetButtons()
    {
        prePlantInfo.EnableSolidifyButton(false);
        prePlantInfo.EnableRerollButton(false);
        prePlantInfo.EnablePlantButton(true);
        prePlantInfo.selectButton.onClick.RemoveAllListeners();
        prePlantInfo.selectButton.onClick.AddListener(SelectVarietal);
    }

    /// <summary>
    /// Hides the tile panel, hands this tile to the varietal menu and pauses time while the choice
    /// is made.
    /// </summary>
    private void SelectVarietal()
    {
        tileInfoCanvas.gameObject.SetActive(false);
        GameMenuManager.instance.SelectVarietal(this);
        TimeController.instance.PauseTime(true);
    }

    /// <summary>
    /// The cost comes from the subclass price. Planting sets isFruiting at once, clears the replant
    /// and death notices and grows the empty vines. It charges only after GameManager has
    /// registered the variety.
    /// </summary>
    public void PlantOnTile(GrapeTypes type)
    {
        float cost = GetGrapeCost(type);
        if (Money.instance.CanAfford(cost))
        {
            GameManager.instance.PlantVarietal(type, this);
            notification.ActivatePlantingNotification(false);
            isPlanted = true;
            isFruiting = true;
            enableReplanting = false;
            vineDeathNotification.ActivatePlantingNotification(enableReplanting);
            plantedType = type;
            ActivateVines();
            Money.instance.PayForVinePurchase(cost);
            SetGrapeColour();

            foreach (FoliageGenerator foliageGenerator in foliageGenerators)
            {
                foliageGenerator.StartNoFoliageLeaves();
            }
            SetVineText();
            NewRipenessIndicator.instance.UpdateYieldEffects();
        }
        else
        {
            YouCantAfford.instance.OpenPopup();
        }
    }
    public void ActivateVines()
    {
        foreach (EmptyVine vine in emptyVines)
        {
            vine.Grow();
        }
    }
    public void ReactivateFoliage()
    {
        foreach (FoliageGenerator foliageGenerator in foliageGenerators)
        {
            foliageGenerator.ReactivateFoliage(foliageStage, isPurple);
        }
    }

    /// <summary>
    /// Every February, planted vines restart from bare leaves, after the winter reset has removed
    /// them.
    /// </summary>
    private void StartYearlyFoliage(Months month)
    {
        if (month == Months.FEB)
        {
            if (isPlanted)
            {
                foreach (FoliageGenerator foliageGenerator in foliageGenerators)
                {
                    foliageGenerator.StartNoFoliageLeaves();
                }
                SetVineText();
            }
        }
    }
    protected abstract float GetGrapeCost(GrapeTypes plantedType);

    /// <summary>
    /// Chardonnay and Sauvignon get non-purple foliage, and every other type gets purple.
    /// </summary>
    private void SetGrapeColour()
    {
        if (plantedType == GrapeTypes.Chardonnay || plantedType == GrapeTypes.Sauvignon)
        {
            isPurple = false;
        }
        else
        {
            isPurple = true;
        }
    }

    /// <summary>
    /// Steps the enum up by one and stops at Heavy. It is blocked for dead vines and during the
    /// shears grace period.
    /// </summary>
    public void IncreaseFoliage()
    {
        if (!phyllEffects.isDead && !inShearsGracePeriod && foliageStage != FoliageStages.Heavy)
        {
            int newIntStage = ((int)foliageStage) + 1;
            FoliageStages newFoliageStage = (FoliageStages)(newIntStage);
            foliageStage = newFoliageStage;
            SFXManager.instance.PlayPlantGrow();
            foreach (FoliageGenerator foliageGenerator in foliageGenerators)
            {
                foliageGenerator.SetFoliageIncreasing(foliageStage, isPurple);
            }
            SetVineText();
        }
    }
    /// <summary>
    /// Steps down by one and stops at None. Dead vines don't change.
    /// </summary>
    public void DecreaseFoliage()
    {
        if (!phyllEffects.isDead && foliageStage != FoliageStages.None)
        {
            int newIntStage = ((int)foliageStage) - 1;
            FoliageStages newFoliageStage = (FoliageStages)(newIntStage);
            foliageStage = newFoliageStage;
            foreach (FoliageGenerator foliageGenerator in foliageGenerators)
            {
                foliageGenerator.SetFoliageDecreasing(foliageStage);
            }
            SetVineText();
        }
    }
    /// <summary>
    /// Only a Heavy stage changes: it goes straight to Optimal.
    /// </summary>
    public void OptimiseFoliage()
    {
        if (!phyllEffects.isDead && foliageStage == FoliageStages.Heavy)
        {
            foliageStage = FoliageStages.Optimal;
            foreach (FoliageGenerator foliageGenerator in foliageGenerators)
            {
                foliageGenerator.SetFoliageDecreasing(foliageStage);
            }
            SetVineText();
        }

    }
    /// <summary>
    /// Generators receive the stage from before fertilising. The stage then becomes Heavy whatever
    /// it was.
    /// </summary>
    private void FertiliseVines()
    {
        if (!phyllEffects.isDead)
        {
            foreach (FoliageGenerator foliageGenerator in foliageGenerators)
            {
                foliageGenerator.Fertilise(foliageStage, isPurple);
            }
            foliageStage = FoliageStages.Heavy;
            SetVineText();
        }

    }

    /// <summary>
    /// In winter, foliage, fruiting, preparation and both treatment marks are cleared.
    /// isTreatedForPhylloxera and infestations are left as they are.
    /// </summary>
    private void ResetYear(Seasons currentSeason)
    {
        if (currentSeason == Seasons.Winter)
        {
            RemoveFoliage();
            foliageStage = FoliageStages.None;
            isFruiting = false;
            isPreparedForNextGrowth = false;
            haveTreatedForFruitFlies = false;
            haveTreatedForPhylloxera = false;
        }

    }

    public void RemoveFoliage()
    {
        foreach (FoliageGenerator foliageGenerator in foliageGenerators)
        {
            foliageGenerator.RemoveAll();
        }
        SetVineText();
    }

    /// <summary>
    /// Same visibility and grape-type guard as UpdateNegativePlantInfo.
    /// </summary>
    public void SetVineText()
    {
        if (postPlantInfo.gameObject.activeInHierarchy && postPlantInfo.grapeType == plantedType)
        {
            postPlantInfo.SetVineText(foliageStage, vineAge);
        }
    }

    /// <summary>
    /// Planting tiles add no monthly maintenance cost.
    /// </summary>
    public override float GetMonthsMaintenanceCost()
    {
        return 0;
    }
}
