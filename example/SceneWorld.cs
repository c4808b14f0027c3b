/*
 * Builds the game's 3D world in code: a camera rig with a world-space popup canvas and a second UI
 * camera, the orbiting sky bodies and day-night controller, the weather objects, scenery props,
 * the tile prefabs under PrefabRoot, the map's TileManager and the mouse-following worker icons.
 * The steps share state through fields: BuildCamera sets worldCanvas and uiCamera, BuildSky reads
 * uiCamera, BuildTilePrefabs fills the prefab fields that BuildMap hands to TileManager, and
 * BuildOfficeIcons fills officeButtons. BuildCamera therefore has to run before BuildSky, and
 * BuildTilePrefabs before BuildMap. Most wiring goes through Set with a field name as a string, so
 * those strings must keep the exact spelling of the target fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Terroir.Example
{
    /// <summary>The 3D world: camera rig, sky, weather, the map and its tile prefabs, office icons.</summary>
    public sealed partial class Scene
    {
        /// <summary>A hexagon tile's mesh: 2 × 10 / √3 across the flats, 20 across the points.</summary>
        private static readonly Vector3 TileSize = new Vector3(17.32f, 2f, 20f);

        /// <summary>
        /// Filled by BuildTilePrefabs and read only by BuildMap; they stay null until
        /// BuildTilePrefabs has run.
        /// </summary>
        private Tile chateauPrefab, clayPrefab, loamPrefab, stonyPrefab, lakePrefab, plainsPrefab;
        /// <summary>
        /// Two forest variants, in index order, so list position i holds the tile whose forestIndex
        /// is i.
        /// </summary>
        private readonly List<Tile> forestPrefabs = new List<Tile>();
        private GameObject emptyPrefab;

        /// <summary>
        /// Builds the main camera, its world-space popup canvas with the three tile popups, and the
        /// UI camera that later steps read through uiCamera.
        /// </summary>
        private void BuildCamera()
        {
            cameraRig.AddComponent<CameraPanner>();
            cameraRig.AddComponent<TileRotator>();

            GameObject camera = Obj("Main Camera", cameraRig);
            camera.tag = "MainCamera";
            // The camera sits 60 up and about 84.85 out horizontally (√(60² + 60²)); atan(60 /
            // 84.85) is about 35.3°, so a 35° pitch and 45° yaw aim it roughly back at the rig's
            // origin.
            camera.transform.localPosition = new Vector3(-60f, 60f, -60f);
            camera.transform.localRotation = Quaternion.Euler(35f, 45f, 0f);
            camera.AddComponent<Camera>().orthographicSize = 30f;
            CameraController controller = camera.AddComponent<CameraController>();
            camera.AddComponent<Interaction>();

            // The tiles' popup canvas must be the first Canvas under the main camera.
            worldCanvas = UiObj("WorldCanvas", camera);
            Canvas canvas = worldCanvas.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.WorldSpace;
            WorldCanvasManager canvasManager = worldCanvas.AddComponent<WorldCanvasManager>();
            // Each popup becomes a child of worldCanvas, so all three are created only after the
            // canvas and its manager exist.
            BuildPrePlantInfo(canvasManager);
            BuildPostPlantInfo(canvasManager);
            BuildEmptyLotInfo(canvasManager);

            // The UI camera is made under the main camera, so it follows the rig as the main
            // camera moves.
            GameObject uiCam = Obj("UICamera", camera);
            uiCamera = uiCam.AddComponent<Camera>();
            // Given the same size of 30 as the main camera, so both cameras frame the same area.
            uiCamera.orthographicSize = 30f;
            // In world-space mode, this is the camera the canvas uses for UI events, so popup
            // clicks are resolved through the UI camera.
            canvas.worldCamera = uiCamera;
            // The controller receives the same UI camera, which ties the camera rig and the popup
            // canvas to one camera.
            Set(controller, "uiCamera", uiCamera);
        }

        /// <summary>
        /// Builds the popup for a tile that has not been planted yet. Its buttons go to
        /// PrePlantInfo as public fields, while the tile name and replant text go through Set.
        /// </summary>
        private void BuildPrePlantInfo(WorldCanvasManager canvasManager)
        {
            GameObject go = UiObj("PrePlantInfo", worldCanvas);
            // The name is passed null text; unlike the fixed-key labels, its text is left for
            // PrePlantInfo to set.
            SetTranslatedText tileName = Translated(go, "TileName", null);
            tileName.gameObject.AddComponent<DynamicTooltip>();
            GameObject replant = UiObj("ReplantText", go);
            Label(replant, "Label", "ReplantTile");

            // Only the cancel button gets the canvas manager and a method name; solidify, reroll
            // and select get no target here.
            Button solidify = Btn(go, "SolidifyButton", "SolidifyButton");
            solidify.gameObject.AddComponent<DynamicTooltip>();
            Button reroll = Btn(go, "RerollButton", "RerollButton");
            // Reroll is the only button with InteractableButton, as well as a tooltip.
            reroll.gameObject.AddComponent<InteractableButton>();
            reroll.gameObject.AddComponent<DynamicTooltip>();
            Button select = Btn(go, "SelectButton", "SelectButton");
            Button cancel = Btn(go, "CancelButton", "CancelButton", canvasManager, "CancelCanvas");

            PrePlantInfo info = go.AddComponent<PrePlantInfo>();
            Set(info, "tileName", tileName);
            Set(info, "replantText", replant);
            info.solidifyButton = solidify;
            info.rerollButton = reroll;
            info.selectButton = select;
            info.cancelButton = cancel;
            // Called after the PrePlantInfo component exists, because AttributeIcons sets fields
            // on it.
            AttributeIcons(info);
        }

        /// <summary>The forest and lake bonus icons of a tile popup, each carrying its tooltip.</summary>
        private void AttributeIcons(AbstractWorldPopupInfo info)
        {
            // Both icons are children of the popup root. The strings given to Set must match field
            // names on the popup, including the lower-case 'wellirrigatedTooltip'.
            GameObject fertile = Img(info.gameObject, "FertileTooltip", "ForestIcon").gameObject;
            Set(info, "fertileTooltip", fertile.AddComponent<DynamicTooltip>());
            GameObject irrigated = Img(info.gameObject, "WellIrrigatedTooltip", "LakeIcon").gameObject;
            Set(info, "wellirrigatedTooltip", irrigated.AddComponent<DynamicTooltip>());
        }

        /// <summary>
        /// Builds the popup for a planted tile: names, vine age, foliage text, the shared attribute
        /// icons and one icon per vine problem.
        /// </summary>
        private void BuildPostPlantInfo(WorldCanvasManager canvasManager)
        {
            GameObject go = UiObj("PostPlantInfo", worldCanvas);
            SetTranslatedText tileName = Translated(go, "TileName", null);
            SetTranslatedText grapeName = Translated(go, "GrapeName", null);
            Label(go, "VineAgeLabel", "VineAgeLabel");
            // Age is a plain Text with no fixed key, kept so PostPlantInfo can write the value
            // itself.
            Text age = Label(go, "Age", null);
            Label(go, "FoliageLabel", "FoliageLabel");
            SetTranslatedText foliage = Translated(go, "FoliageText", null);
            Button cancel = Btn(go, "CancelButton", "CancelButton", canvasManager, "CancelCanvas");

            PostPlantInfo info = go.AddComponent<PostPlantInfo>();
            Set(info, "tileName", tileName);
            Set(info, "grapeName", grapeName);
            Set(info, "age", age);
            Set(info, "foliageText", foliage);
            info.cancelButton = cancel;
            AttributeIcons(info);
            // Each flaw name is used three ways: as the object name, to make the sprite name (for
            // example "FruitflyTooltip" becomes "FruitflyIcon"), and through FieldName to pick the
            // PostPlantInfo field.
            foreach (string flaw in new[] { "OverexposedTooltip", "FruitflyTooltip", "PhylloxeraTooltip", "FungalTooltip", "CanTastePesticideTooltip" })
            {
                GameObject icon = Img(go, flaw, flaw.Replace("Tooltip", "Icon")).gameObject;
                Set(info, FieldName(flaw), icon.AddComponent<DynamicTooltip>());
            }
        }

        /// <summary>
        /// Builds the popup for an unplanted plains lot, with a title, a construct button and a
        /// cancel button.
        /// </summary>
        private void BuildEmptyLotInfo(WorldCanvasManager canvasManager)
        {
            GameObject go = UiObj("EmptyLotInfo", worldCanvas);
            Label(go, "Title", "PlainsName");
            // The construct button is the first button under the popup.
            Button construct = Btn(go, "ConstructButton", "ConstructButton");
            // The cancel button is not kept, because its only link is to the canvas manager.
            Btn(go, "CancelButton", "CancelButton", canvasManager, "CancelCanvas");
            EmptyLotInfo info = go.AddComponent<EmptyLotInfo>();
            // Wired after EmptyLotInfo is added, since the click target must already exist.
            Wire(construct, info, "ConstructBuilding");
        }

        /// <summary>
        /// Creates the four sky bodies, the star particles, a secondary light and the sky colour
        /// gradient, then hands them to the DayNightController.
        /// </summary>
        private void BuildSky()
        {
            // Each child is an orbiting body: its MoveElliptical, a light, and a mesh with a cloud
            // mesh below it. Suns have multipliers 0.5 and 1.5, moons 1 and 2; the noon sun first.
            // The bodies are made before the sky object, so they wake (and set up their ellipse)
            // before the controller starts moving them.
            string[] names = { "Sun", "Moon", "SecondSun", "SecondMoon" };
            // Index-aligned with names; changing the order of either array changes which body gets
            // which multiplier.
            float[] multipliers = { 0.5f, 1f, 1.5f, 2f };
            GameObject[] bodies = new GameObject[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                // Created with no parent and moved under Sky at the reparent loop below.
                GameObject body = Obj(names[i], null);
                bodies[i] = body;
                body.AddComponent<MoveElliptical>().alphaMultiplier = multipliers[i];
                // All four bodies get the same warm colour, but each material is named after its
                // body.
                Mesh(body, new Vector3(10f, 10f, 10f), Mat(names[i], new Color(1f, 0.95f, 0.6f)));
                GameObject cloud = Obj(names[i] + "Cloud", body);
                Mesh(cloud, new Vector3(20f, 5f, 5f), Mat("SkyCloud", new Color(1f, 1f, 1f)));
                Obj(names[i] + "Light", body).AddComponent<Light>();
            }

            GameObject stars = Obj("Stars", world);
            stars.AddComponent<ParticleSystem>();
            stars.AddComponent<StarController>();

            GameObject secondary = Obj("SecondaryLight", world);
            secondary.AddComponent<RotationIntensity>();

            // A time of 0 is pale blue, 0.5 is orange and 1 is deep blue, and alpha stays 1
            // throughout. With Unity's default blending, 0.25 gives (0.75, 0.665, 0.65), halfway
            // between the first two keys.
            Gradient skyColours = new Gradient();
            skyColours.SetKeys(
                new[] { new GradientColorKey(new Color(0.55f, 0.78f, 0.95f), 0f), new GradientColorKey(new Color(0.95f, 0.55f, 0.35f), 0.5f), new GradientColorKey(new Color(0.05f, 0.05f, 0.2f), 1f) },
                new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) });

            GameObject sky = Obj("Sky", world);
            foreach (GameObject body in bodies)
            {
                // Passing false keeps each body's local transform as it was made, instead of
                // keeping its world position.
                body.transform.SetParent(sky.transform, false);
            }
            dayNight = sky.AddComponent<DayNightController>();
            Set(dayNight, "secondaryLight", secondary.GetComponent<Light>());
            Set(dayNight, "skyColours", skyColours);
            // uiCamera is set by BuildCamera; if this ran first, the controller would receive
            // null.
            Set(dayNight, "secondaryCam", uiCamera);
        }

        /// <summary>
        /// Creates the three weather states under one Weather object, then adds the WeatherMaker
        /// and its saver.
        /// </summary>
        private void BuildWeather()
        {
            // Cloud, Rain and Clear are made (and so wake) before the WeatherMaker, which plays the
            // first weather when it wakes.
            GameObject cloudGo = Obj("Cloud", null);
            // The rain particle systems are children of the cloud layer, so the rain moves with
            // that layer.
            GameObject layer = Obj("CloudLayer", cloudGo);
            MeshRenderer cloudRenderer = Mesh(layer, new Vector3(200f, 5f, 200f), Mat("Cloud", new Color(1f, 1f, 1f)));
            // The Rain component receives both systems as one array.
            ParticleSystem[] rains =
            {
                Obj("RainDrops1", layer).AddComponent<ParticleSystem>(),
                Obj("RainDrops2", layer).AddComponent<ParticleSystem>(),
            };
            Cloud cloud = cloudGo.AddComponent<Cloud>();
            Set(cloud, "cloudRend", cloudRenderer);

            GameObject rainGo = Obj("Rain", null);
            Obj("RainSound", rainGo).AddComponent<AudioSource>();
            Rain rain = rainGo.AddComponent<Rain>();
            Set(rain, "rains", rains);

            GameObject clearGo = Obj("Clear", null);
            Obj("DaySound", clearGo).AddComponent<AudioSource>();
            Obj("NightSound", clearGo).AddComponent<AudioSource>();
            clearGo.AddComponent<Clear>();

            GameObject weather = Obj("Weather", world);
            // The three states are reparented only after each has its components, so the existing
            // comment's wake order still holds.
            cloudGo.transform.SetParent(weather.transform, false);
            rainGo.transform.SetParent(weather.transform, false);
            clearGo.transform.SetParent(weather.transform, false);
            weather.AddComponent<WeatherMaker>();
            // Its saver sits beside it, so a load replays the loaded weather (LoadWeather fires
            // OnWeatherChanged) before the GameManager's serialiser restores the vines: the
            // loaded ripeness does not take the weather's step a second time.
            weather.AddComponent<WeatherSaver>();
        }

        /// <summary>
        /// Places the chateau marker, the cellar, a plane, scenery spawners with their leaf and
        /// grape templates, and the particle-text holder.
        /// </summary>
        private void BuildWorldObjects()
        {
            // The chateau stands at coordinate (0, 0), the world origin; its marker floats above.
            GameObject marker = Obj("ChateauNotification", world);
            marker.transform.localPosition = new Vector3(0f, 45f, 0f);
            marker.AddComponent<SpriteRenderer>();
            // The ChateauNotification component is passed to Fill straight after being added.
            Fill(marker.AddComponent<ChateauNotification>());

            GameObject cellarGo = Obj("Cellar", world);
            GameObject house = Obj("CellarHouse", cellarGo);
            // The Animator returned for the house is the one VisualCellarManager receives as
            // cellarAnim.
            Animator houseAnim = Anim(house, CellarHouseController(), true);
            Set(cellarGo.AddComponent<VisualCellarManager>(), "cellarAnim", houseAnim);

            Obj("Plane", world).AddComponent<PlaneController>();

            // Leaf and Grape live under PrefabRoot, not under world, and are handed as templates
            // to the spawners below.
            GameObject leaf = Obj("Leaf", PrefabRoot);
            // Unity rejects a tag that is not defined in the project's tag list, so "Old Leaf"
            // must exist there.
            leaf.tag = "Old Leaf";
            Mesh(leaf, new Vector3(0.3f, 0.3f, 0.05f), Mat("Leaf", new Color(0.8f, 0.5f, 0.1f)));
            GameObject grape = Obj("Grape", PrefabRoot);
            Mesh(grape, new Vector3(0.2f, 0.2f, 0.2f), Mat("Grape", new Color(0.4f, 0.1f, 0.4f)));
            grape.AddComponent<destroyGrape>().grape = grape.AddComponent<Collider>();

            GameObject tree = Obj("Tree", world);
            // Tree at (-40, 0, 30), bush at (-40, 0, 40) and vine at (-30, 0, 40) group these
            // props in the -x, +z corner, away from the chateau at the origin.
            tree.transform.localPosition = new Vector3(-40f, 0f, 30f);
            LeafSpawnerScript leaves = tree.AddComponent<LeafSpawnerScript>();
            leaves.leaf = leaf;
            // Each spawner spawns from its own transform.
            leaves.spawner = tree.transform;

            GameObject bush = Obj("Bush", world);
            bush.transform.localPosition = new Vector3(-40f, 0f, 40f);
            bush.AddComponent<Bush>();
            BushLeafSpawner bushLeaves = bush.AddComponent<BushLeafSpawner>();
            bushLeaves.leaf = leaf;
            bushLeaves.spawner = bush.transform;

            GameObject vine = Obj("Vine", world);
            vine.transform.localPosition = new Vector3(-30f, 0f, 40f);
            GrapeSpawner grapes = vine.AddComponent<GrapeSpawner>();
            grapes.grape = grape;
            grapes.spawner = vine.transform;

            GameObject particleText = Obj("ParticleText", PrefabRoot);
            particleText.AddComponent<ParticleSystem>();
            // The ParticleText template is a prefab-root object; the holder under systems only
            // keeps a reference to it as aPrefab.
            Set(Obj("ParticleTextHolder", systems).AddComponent<SaveLoadForParticleText>(), "aPrefab", particleText);
        }

        // ---- tiles ----

        private T TilePrefab<T>(string name, TileTypes type, Color colour) where T : Tile
        {
            // Every tile type shares this base: a TileSize ground mesh with a material named
            // "<name>Ground", the tile component with its type, camera centring and a progress
            // bar. The typed return lets callers set subtype fields.
            GameObject go = Obj(name, PrefabRoot);
            Mesh(go, TileSize, Mat(name + "Ground", colour));
            T tile = go.AddComponent<T>();
            tile.tileType = type;
            go.AddComponent<CentreCameraOnTile>();
            // Tile.Awake finds the bar while it is still active; the bar then hides itself.
            GameObject bar = UiObj("ActionProgressBar", go);
            // The bar sits 6 units up, above the tile mesh, which is 2 units tall.
            bar.transform.localPosition = new Vector3(0f, 6f, 0f);
            bar.AddComponent<Slider>();
            bar.AddComponent<ActionProgressBar>();
            return tile;
        }

        /// <summary>
        /// Builds every tile prefab under PrefabRoot and stores each one in the fields BuildMap
        /// later reads.
        /// </summary>
        private void BuildTilePrefabs()
        {
            emptyPrefab = Obj("EmptyHexagon", PrefabRoot);
            emptyPrefab.AddComponent<EmptyHexagon>();

            // One Fences object is built and the same reference is given to all three planting
            // prefabs.
            GameObject fences = BuildFences();
            loamPrefab = PlantingPrefab<LoamTile>("LoamTile", TileTypes.Loam, new Color(0.55f, 0.4f, 0.25f), fences);
            clayPrefab = PlantingPrefab<ClayTile>("ClayTile", TileTypes.Clay, new Color(0.7f, 0.35f, 0.2f), fences);
            stonyPrefab = PlantingPrefab<StonyTile>("StonyTile", TileTypes.Stony, new Color(0.75f, 0.7f, 0.6f), fences);

            ChateauTile chateau = TilePrefab<ChateauTile>("ChateauTile", TileTypes.Chateau, new Color(0.45f, 0.6f, 0.3f));
            string[] levels = { "LevelOneChateau", "LevelTwoChateau", "LevelThreeChateau" };
            for (int i = 0; i < levels.Length; i++)
            {
                // Only the first chateau level gets true as the third Obj argument; the other two
                // get false.
                GameObject model = Obj(levels[i], chateau.gameObject, i == 0);
                // The level heights grow by 4 each: 8, 12 and 16 units.
                Mesh(model, new Vector3(10f, 8f + 4f * i, 10f), Mat("ChateauWalls", new Color(0.9f, 0.85f, 0.7f)), Mat("ChateauWindows", new Color(0.2f, 0.2f, 0.25f)));
                model.AddComponent<LightsOn>();
                // The windows material is the second passed to Mesh, and slot 1 is the index given
                // here.
                Set(model.GetComponent<LightsOn>(), "windowMaterialSlot", 1);
                Set(chateau, FieldName(levels[i]), model);
            }
            chateauPrefab = chateau;

            LakeTile lake = TilePrefab<LakeTile>("LakeTile", TileTypes.Lake, new Color(0.2f, 0.45f, 0.8f));
            for (int i = 0; i < 2; i++)
            {
                GameObject fish = Obj("Fish" + (i + 1), lake.gameObject);
                // x = i * 2 - 1 puts the two fish at -1 and +1, side by side.
                fish.transform.localPosition = new Vector3(i * 2f - 1f, -0.5f, 0f);
                fishMovement swim = fish.AddComponent<fishMovement>();
                swim.speed = 20f;
                swim.swimBackRadius = 5f;
            }
            lakePrefab = lake;

            for (int i = 0; i < 2; i++)
            {
                forestPrefabs.Add(ForestPrefab(i));
            }

            // The office and fertiliser children are both created with false as the third Obj
            // argument.
            PlainsTile plains = TilePrefab<PlainsTile>("PlainsTile", TileTypes.Plains, new Color(0.6f, 0.75f, 0.35f));
            GameObject office = Obj("WorkersOffice", plains.gameObject, false);
            Mesh(office, new Vector3(8f, 6f, 8f), Mat("Office", new Color(0.8f, 0.75f, 0.65f)));
            office.AddComponent<WorkersOffice>();
            Set(plains, "workersOffice", office);
            GameObject fertiliser = Obj("Fertiliser", plains.gameObject, false);
            fertiliser.AddComponent<ParticleSystem>();
            Set(plains, "fertiliser", fertiliser);
            plainsPrefab = plains;
        }

        /// <summary>The vine rows planted on every planting tile (PlantingTiles.fencesPrefab).</summary>
        private GameObject BuildFences()
        {
            // The three rows share one animator controller; RandomAnimationSpeed is added to each
            // row on its own.
            GameObject fences = Obj("Fences", PrefabRoot);
            RuntimeAnimatorController sway = ToggleController("VineRow", "RowIdle", "RowSway", "isSwaying");
            for (int i = 0; i < 3; i++)
            {
                GameObject row = Obj("Row" + (i + 1), fences);
                // z = i * 4 - 4 gives rows at -4, 0 and 4, evenly spaced around the tile centre.
                row.transform.localPosition = new Vector3(0f, 0f, i * 4f - 4f);
                Anim(row, sway);
                row.AddComponent<RandomAnimationSpeed>();
                Obj("People", row, false).AddComponent<PeopleOnVines>();
                GameObject vine = Obj("EmptyVine", row, false);
                SpriteRenderer renderer = vine.AddComponent<SpriteRenderer>();
                // The vine gets a material but no sprite is assigned here.
                renderer.sharedMaterials = new[] { Mat("VineWood", new Color(0.45f, 0.3f, 0.15f)) };
                vine.AddComponent<EmptyVine>();
            }
            return fences;
        }

        /// <summary>
        /// Adds the shared fences and the planting-only children: foliage with grapes, fruit flies,
        /// notifications, pesticide cloud and harvest vat.
        /// </summary>
        private T PlantingPrefab<T>(string name, TileTypes type, Color colour, GameObject fences) where T : PlantingTiles
        {
            T tile = TilePrefab<T>(name, type, colour);
            GameObject go = tile.gameObject;
            Set(tile, "fencesPrefab", fences);

            // Each of the two foliage groups gets its own leaf particles and GrapeGenerator, and
            // its FoliageGenerator receives its own pair, never the other group's.
            for (int i = 0; i < 2; i++)
            {
                GameObject foliage = Obj("Foliage" + (i + 1), go);
                GameObject leaves = Obj("Leaves", foliage, false);
                ParticleSystem leafParticles = leaves.AddComponent<ParticleSystem>();
                GameObject grapes = Obj("Grapes", foliage);
                ParticleSystem green = Obj("GreenGrapes", grapes, false).AddComponent<ParticleSystem>();
                ParticleSystem purple = Obj("PurpleGrapes", grapes, false).AddComponent<ParticleSystem>();
                GrapeGenerator generator = grapes.AddComponent<GrapeGenerator>();
                Set(generator, "greenGrapeParticles", green);
                Set(generator, "purpleGrapeParticles", purple);
                FoliageGenerator foliageGenerator = foliage.AddComponent<FoliageGenerator>();
                Set(foliageGenerator, "leafParticles", leafParticles);
                Set(foliageGenerator, "grapeGenerator", generator);
            }

            GameObject flies = Obj("FruitFlies", go);
            flies.AddComponent<ParticleSystem>();
            flies.AddComponent<FruitFlies>();

            GameObject planting = Obj("PlantingNotification", go);
            // The planting and vine-death notifications share the same spot, 10 units above the
            // tile.
            planting.transform.localPosition = new Vector3(0f, 10f, 0f);
            planting.AddComponent<SpriteRenderer>().sprite = Sprite("PlantingIcon");
            planting.AddComponent<PlantingNotification>();

            GameObject death = Obj("VineDeathNotification", go);
            death.transform.localPosition = new Vector3(0f, 10f, 0f);
            death.AddComponent<SpriteRenderer>().sprite = Sprite("VineDeathIcon");
            death.AddComponent<VineDeathNotification>();

            GameObject cloud = Obj("PesticideCloud", go, false);
            Set(tile, "pesticideCloud", cloud.AddComponent<ParticleSystem>());

            GameObject vat = Obj("Vat", go, false);
            Mesh(vat, new Vector3(3f, 3f, 3f), Mat("Vat", new Color(0.5f, 0.35f, 0.2f)));
            // Harvest is added to the tile root and receives the vat, which is created with false
            // as the third Obj argument.
            Set(go.AddComponent<Harvest>(), "vat", vat);
            return tile;
        }

        /// <summary>
        /// Builds forest variant index; the green channel rises by 0.1 per index (0.5, then 0.6) so
        /// the two variants differ.
        /// </summary>
        private ForestTile ForestPrefab(int index)
        {
            ForestTile forest = TilePrefab<ForestTile>("ForestTile" + (index + 1), TileTypes.Forest, new Color(0.2f, 0.5f + 0.1f * index, 0.2f));
            GameObject go = forest.gameObject;
            // Set so the tile knows which variant it is, matching its position in forestPrefabs.
            forest.forestIndex = index;

            GameObject axe = Obj("Axe", go, false);
            Mesh(axe, new Vector3(1f, 2f, 0.2f), Mat("Axe", new Color(0.6f, 0.6f, 0.6f)));
            Set(forest, "axe", axe);
            // Anim returns the Animator, which becomes the tile's wolf and deer fields.
            Set(forest, "wolf", Anim(Obj("Wolf", go, false), WolfController()));
            Set(forest, "deer", Anim(Obj("Deer", go, false), DeerController()));
            GameObject fire = Obj("Campfire", go, false);
            fire.AddComponent<Light>();
            Mesh(Obj("Embers", fire), new Vector3(1f, 0.5f, 1f), Mat("YELLOW-GOLD-FIRE", new Color(1f, 0.8f, 0.2f)));

            // Trees scattered over the tile when it wakes.
            GameObject tree = Obj("ForestTree" + (index + 1), PrefabRoot);
            Mesh(tree, new Vector3(2f, 6f, 2f), Mat("Foliage" + (index + 1), new Color(0.1f, 0.4f + 0.1f * index, 0.15f)));
            ItemPlacement placement = go.AddComponent<ItemPlacement>();
            Set(placement, "itemDatas", new[]
            {
                new ItemData { minItem = 4, maxItem = 8, setHeight = 1f, randomHeight = false, prefabs = new[] { tree } },
            });
            return forest;
        }

        /// <summary>
        /// Hands every tile prefab to the map's TileManager. BuildTilePrefabs must run first, or
        /// these values are null or the forest array is empty.
        /// </summary>
        private void BuildMap()
        {
            GameObject map = Obj("Map", world);
            TileManager tiles = map.AddComponent<TileManager>();
            Set(tiles, "emptyPrefab", emptyPrefab);
            Set(tiles, "chateauPrefab", chateauPrefab);
            Set(tiles, "clayPrefab", clayPrefab);
            Set(tiles, "loamPrefab", loamPrefab);
            Set(tiles, "stonyPrefab", stonyPrefab);
            Set(tiles, "lakePrefab", lakePrefab);
            // ToArray copies the list, so forest prefabs added later would not reach the manager.
            Set(tiles, "forestPrefabs", forestPrefabs.ToArray());
            Set(tiles, "plainsPrefab", plainsPrefab);
        }

        // ---- the worker action icons that follow the mouse ----

        private sealed class OfficeAction
        {
            public string name;
            public ActionTypes type;
            /// <summary>
            /// Must be a type derived from AbstractOfficeManager, because the component added from
            /// it is cast to that type.
            /// </summary>
            public Type script;
            public string click;
            public float duration;
            public AbstractOfficeManager manager;
        }

        /// <summary>
        /// The order matters: BuildOfficeIcons maps list indices 0 to 9 to fixed OfficeButtons
        /// fields. FruitFly and Phylloxera share the PesticideTreatment type and differ only in
        /// their manager script.
        /// </summary>
        private readonly List<OfficeAction> officeActions = new List<OfficeAction>
        {
            new OfficeAction { name = "Shears", type = ActionTypes.Shears, script = typeof(ShearsOfficeManager), click = "ClickedShears", duration = 1f },
            new OfficeAction { name = "FruitFly", type = ActionTypes.PesticideTreatment, script = typeof(FruitflyOfficeManager), click = "ClickFruitFlyTreatment", duration = 10f },
            new OfficeAction { name = "Phylloxera", type = ActionTypes.PesticideTreatment, script = typeof(PhylloxeraOfficeManager), click = "ClickPhylloxeraTreatment", duration = 10f },
            new OfficeAction { name = "FastHarvest", type = ActionTypes.FastHarvest, script = typeof(FastHarvestOfficeManager), click = "ClickFastHarvest", duration = 1f },
            new OfficeAction { name = "PreparePlanting", type = ActionTypes.PreparePlanting, script = typeof(PreparePlantingOfficeManager), click = "ClickPreparePlanting", duration = 2f },
            new OfficeAction { name = "TrimFoliage", type = ActionTypes.TrimFoliage, script = typeof(TrimFoliageOfficeManager), click = "ClickTrimFoliage", duration = 3f },
            new OfficeAction { name = "OptimiseFoliage", type = ActionTypes.OptimiseFoliage, script = typeof(OptimiseFoliageOfficeManager), click = "ClickOptimiseFoliage", duration = 3f },
            new OfficeAction { name = "ClearForest", type = ActionTypes.ClearForest, script = typeof(ClearForestOfficeManager), click = "ClickClearForest", duration = 20f },
            new OfficeAction { name = "PlantForest", type = ActionTypes.PlantForest, script = typeof(PlantForestOfficeManager), click = "ClickPlantForest", duration = 20f },
            new OfficeAction { name = "FertiliseVines", type = ActionTypes.FertiliseVines, script = typeof(FertiliseVinesOfficeManager), click = "ClickFertiliseVines", duration = 10f },
        };

        /// <summary>
        /// The icons hide themselves when they wake; their buttons (on the HUD) are set in
        /// BuildHud, before the scene wakes.
        /// </summary>
        private void BuildOfficeIcons()
        {
            GameObject icons = Obj("OfficeIcons", world);
            icons.AddComponent<OfficeItems>();
            officeButtons = icons.AddComponent<OfficeButtons>();

            // Each action gets an icon and a manager with its type and duration; the manager is
            // written back into the action for the mapping below.
            foreach (OfficeAction action in officeActions)
            {
                GameObject icon = Obj(action.name + "Icon", icons);
                // Only Shears, ClearForest and PlantForest get extra animated or particle
                // children; the other actions get a bare icon.
                switch (action.name)
                {
                    case "Shears":
                        Anim(icon, ToggleController("Shears", "ShearsIdle", "ShearsInitial", "StartShears"));
                        Obj("ChopLeaves", icon, false).AddComponent<ParticleSystem>();
                        break;
                    case "ClearForest":
                        Anim(Obj("Axe", icon), ToggleController("AxeSwing", "AxeIdle", "Swing", "StartSwing"));
                        break;
                    case "PlantForest":
                        Anim(Obj("Sapling", icon), ToggleController("Sapling", "SaplingIdle", "Shaking", "StartShaking"));
                        Obj("Seeds", icon, false).AddComponent<ParticleSystem>();
                        break;
                }
                // A script type that is not an AbstractOfficeManager makes this cast throw
                // InvalidCastException.
                AbstractOfficeManager manager = (AbstractOfficeManager)icon.AddComponent(action.script);
                manager.actionType = action.type;
                Set(manager, "actionDuration", action.duration);
                action.manager = manager;
            }

            // Indices follow the list order above; reordering officeActions would give managers to
            // the wrong buttons.
            officeButtons.shearsManager = officeActions[0].manager;
            officeButtons.fruitFlyTreatmentManager = officeActions[1].manager;
            officeButtons.phylloxeraTreatmentManager = officeActions[2].manager;
            officeButtons.fastHarvestManager = officeActions[3].manager;
            officeButtons.preparePlantingManager = officeActions[4].manager;
            officeButtons.trimFoliageManager = officeActions[5].manager;
            officeButtons.optimiseFoliageManager = officeActions[6].manager;
            officeButtons.clearForestManager = officeActions[7].manager;
            officeButtons.plantForestManager = officeActions[8].manager;
            officeButtons.fertilseVinesManager = officeActions[9].manager;
        }
    }
}
