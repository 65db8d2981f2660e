// The scene's core: the HUD under the "Canvas", the managers, the camera, the family and the space car.
using System.Collections.Generic;
using CircularGravityForce;
using SickscoreGames.HUDNavigationSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

public static partial class Scene
{
    public static GameManager Game;
    public static GameObject Hud, Ship, Baby;
    public static Home OwnedHome;
    public static FamilySpawner Spawner;
    public static List<Character> Family = new List<Character>();

    static void BuildCore(bool random)
    {
        Family.Clear();
        // Before the GameManager: in random mode it fills Players and sets the focus first
        Spawner = Obj("FamilySpawner").AddComponent<FamilySpawner>();

        // Managers
        Manager = Obj("Manager", tag: "Manager");
        Manager.AddComponent<TimeManager>();
        Manager.AddComponent<MoneyManager>();
        Manager.AddComponent<FamilyManager>();
        Manager.AddComponent<TextDatabase>();
        Manager.AddComponent<SoundManager>();
        Manager.AddComponent<AchievementsDatabase>();
        Manager.AddComponent<UpgradesManager>();
        Manager.AddComponent<MinigamesManager>();
        Manager.AddComponent<EndGameProfile>();
        Manager.AddComponent<HUDNavigationSystem>();
        Manager.AddComponent<bl_MiniMap>();

        var cam = Obj("Main Camera", tag: "MainCamera");
        cam.transform.position = new Vector3(0, 0, -20);
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraFollow>();
        cam.AddComponent<PostProcessVolume>();

        // HUD
        Canvas = Obj("Canvas", tag: "Canvas");
        // The settings start first: they stop the last scene's sounds before the game's music starts
        var settings = Obj("SettingsMenu", Canvas);
        settings.AddComponent<settingsMenu>();
        // The task indicator too: GameManager.Start already asks it to show. It fills the overlay canvas, so it
        // stands at the screen's centre, where the camera holds the member in focus: its arrow aims from there
        var task = Obj("TaskIndicator", Canvas, Screen.width / 2f, Screen.height / 2f);
        task.AddComponent<Animator>();
        var taskIndicator = task.AddComponent<TaskIndicator>();
        Game = Canvas.AddComponent<GameManager>();
        Game.taskIndicator = taskIndicator;
        Game.SettingsMenu = settings;
        Game.Evento = Obj("EventSystem").AddComponent<EventSystem>();
        Hud = Obj("PlayerHUD", Canvas);
        Game.PlayerHUD = Hud;
        Game.MoneyText = Label(Hud, "Money");
        var moneyAnim = Obj("MoneyChangeAnim", Hud);
        moneyAnim.AddComponent<Animator>();
        Game.MoneyChange = Label(moneyAnim, "MoneyChange");
        Game.Time = new[] { Label(Hud, "Minutes"), Label(Hud, "Hours"), Label(Hud, "Day"), Label(Hud, "Weekday") };
        Game.work = Bar(Hud, "WorkProgress");
        Game.OptionsImages = Obj("OptionsImages", Hud);
        Game.CarCaller = Btn(Hud, "CarCallerButton", () => Game.CallCar()).gameObject;
        Btn(Hud, "PauseButton", () => Game.ChangeTimeSpeed(0));
        Btn(Hud, "PlayButton", () => Game.ChangeTimeSpeed(1));
        Btn(Hud, "FastButton", () => Game.ChangeTimeSpeed(2));
        Game.MapPanelHUD = Obj("MapPanel", Canvas);
        Game.MapDisplayHUD = Obj("MapDisplay", Canvas);
        Game.MapDisplayHUD.AddComponent<Animator>();
        Game.NavigationHUD = Obj("Navigation", Canvas);
        Game.NavigationHUD.AddComponent<Animator>();
        Game.NavigationHUD.AddComponent<CanvasGroup>();
        Game.ScheduleHUD = Obj("Schedule", Canvas);
        Game.Upgrades = Obj("Upgrades", Canvas);
        Game.SkillBar = Obj("SkillBar", Canvas);
        Game.ApplyJobPanel = Obj("ApplyJobPanel", Canvas);
        Game.OptionsMenu = Obj("OptionsMenu", Canvas);

        // Family member buttons (F1-F3)
        for (int i = 0; i < 3; i++)
        {
            int number = i;
            var b = Btn(Hud, "PjBTN" + (i + 1), () => Game.ChangeDirectFocus(number)).gameObject.AddComponent<PjBTN>();
            b.BtnIMG = b.GetComponent<Image>();
            b.IconImage = Picture(b.gameObject, b.name + "Icon");
            b.SelectedColor = Color.yellow;
            b.NonSelectedColor = Color.gray;
            b.BtnIMG.color = b.IconImage.color = i == 0 ? b.SelectedColor : b.NonSelectedColor; // the first member starts in focus
            Game.PjsBtn.Add(b);
        }

        // Status panel: the bars in the order StatusPanel fills them; it fills no baby's hunger in the panel (Bars[4])
        var status = Obj("Status", Hud).AddComponent<StatusPanel>();
        status.Panel = Obj("StatusPanel", status.gameObject);
        string[] bars = { "Health", "Hunger", "Work", "Family", null, "Happiness" };
        string[] miniBars = { "Health", "Work", "Hunger", "Family", "BabyHunger", "Happiness" };
        for (int i = 0; i < bars.Length; i++)
        {
            status.Bars.Add(bars[i] == null ? null : Bar(status.Panel, bars[i] + "Bar"));
            status.MiniBars.Add(Bar(status.gameObject, miniBars[i] + "MiniBar"));
        }
        status.Name = Label(status.Panel, "Name", "Name");
        status.ActualName = Label(status.gameObject, "FocusedName");
        status.WS = Label(status.Panel, "WS");
        status.Panel.SetActive(false);
        Btn(Hud, "StatusButton", () => status.Show());

        // Task indicator
        Game.taskIndicator.panel = Obj("TaskPanel", task);
        Game.taskIndicator.panel.AddComponent<CanvasGroup>();
        Game.taskIndicator.taskName = Label(Game.taskIndicator.panel, "TaskName");
        Game.taskIndicator.timeRange = Label(Game.taskIndicator.panel, "TaskHours");
        Game.taskIndicator.Icon = Picture(Game.taskIndicator.panel, "TaskIcon");
        Game.taskIndicator.Arrow = Obj("Arrow", Game.taskIndicator.panel).transform;
        Game.taskIndicator.Pointer = Obj("Pointer", Game.taskIndicator.Arrow.gameObject).transform; // turned to lie on the screen along the arrow

        // Action indicator
        Game.actionIndicatorHUD = Obj("ActionIndicator", Canvas);
        var indicator = Game.actionIndicatorHUD.AddComponent<ActionIndicator>();
        indicator.Panel = Obj("IndicatorPanel", Game.actionIndicatorHUD);
        indicator.Title = Label(indicator.Panel, "IndicatorTitle");
        indicator.Description = Label(indicator.Panel, "IndicatorDescription");
        indicator.Price = Label(indicator.Panel, "IndicatorPrice");
        indicator.Button = Label(Btn(indicator.Panel, "IndicatorButton", () => Game.AcionItem()).gameObject, "IndicatorKey");
        indicator.Panel.SetActive(false);

        // Speech bubble
        var message = Prefab("Message");
        var msj = message.AddComponent<Message>();
        msj.textUI = Label(message, "MessageText");
        msj.duration = 5;
        msj.anim = message.AddComponent<Animator>();
        msj.Background = message.AddComponent<Image>();
        msj.Backgrounds = new[] { Sprite("Normal"), Sprite("Think"), Sprite("Shout") };
        Game.spawnedMessage = message;

        // End of day
        var endOfDay = Obj("EndOfDay", Canvas).AddComponent<EndOfDay>();
        endOfDay.Panel = Obj("EndOfDayPanel", endOfDay.gameObject);
        Label(endOfDay.Panel, "EndOfDayText", "The day is over");
        Btn(endOfDay.Panel, "EndOfDayButton", () => Game.HideEndDayPanel());
        endOfDay.Panel.SetActive(false);

        // Game over
        Game.GameOverPanel = Obj("GameOverPanel", Canvas);
        Game.GameOverPanel.AddComponent<CanvasGroup>();
        Game.TimeOver = Label(Game.GameOverPanel, "TimeOver");
        Game.DrivingText = Label(Game.GameOverPanel, "Driving");
        Game.FloatingText = Label(Game.GameOverPanel, "Floating");
        Game.AtHomeText = Label(Game.GameOverPanel, "AtHome");
        Game.AtWorkText = Label(Game.GameOverPanel, "AtWork");
        Game.ProfileText = Label(Game.GameOverPanel, "Profile");
        Game.MoneyEarned = Label(Game.GameOverPanel, "MoneyEarned");
        Game.MoneySpent = Label(Game.GameOverPanel, "MoneySpent");
        Game.Balance = Label(Game.GameOverPanel, "Balance");
        Game.AchievementsEnd = Obj("AchievementsEnd", Canvas);
        Game.AchievementsEnd.AddComponent<AchievementEndPanel>().List = Label(Game.AchievementsEnd, "EndGoals");

        // Toast and goals panel
        var toast = Obj("GeneralMsj", Canvas).AddComponent<GeneralMsj>();
        toast.Panel = Obj("ToastPanel", toast.gameObject);
        toast.Text = Label(toast.Panel, "ToastText");
        toast.Icon = Picture(toast.Panel, "ToastIcon");
        toast.Panel.SetActive(false);
        var goals = Obj("Goals", Canvas).AddComponent<AchievementPanel>();
        goals.Panel = Obj("GoalsPanel", goals.gameObject);
        goals.List = Label(goals.Panel, "GoalsList");
        goals.Panel.SetActive(false);

        // Loading screen: a press starts play
        Game.LS = Obj("LoadingScreen", Canvas);
        var loader = Game.LS.AddComponent<LevelLoader>();
        loader.LSAnimator = Game.LS.AddComponent<Animator>();
        loader.Holder = Obj("Holder", Game.LS);
        Label(loader.Holder, "PressToPlay", "Press any key to play");
        loader.Loading = Obj("Loading", loader.Holder);
        Label(loader.Loading, "LoadingText", "Loading...");
        Game.Loading = loader.Loading;
        Game.LS.SetActive(false);

        // Car caller: the space checker and the portal
        var checker = Prefab("SpaceChecker");
        checker.AddComponent<CheckSpace>();
        Box(checker, 2, true); // the car's body
        Game.SpaceChecker = checker;
        Game.layerMask = new LayerMask { value = ~0 }; // Everything
        var portal = Prefab("Portal");
        Body(portal, 1).isKinematic = true;
        Game.Portal = portal;

        BuildFamily(random);
        BuildCar();

        // Left Ctrl: the scripted message over the home
        var scripted = Prefab("ScriptedBubble");
        Label(scripted, "ScriptedText", "Welcome home!");
        Obj("ScriptedMessage", null, 0, -4).AddComponent<ScriptedMessage>().prefab = scripted;

        // A boost pickup on the car's way
        var boost = Obj("BoostPickup", null, 16, -6, "Boost");
        Box(boost, 1, true);
        boost.AddComponent<BoostParticle>();
    }

    static void BuildFamily(bool random)
    {
        string[] names = { "Dad", "Mom", "Kid" };
        for (int i = 0; i < names.Length; i++)
        {
            var pj = Obj(names[i], null, i * 1.5f, -6);
            var c = Member(pj, i < 2 ? Character.Type.Adult : Character.Type.Kid, i == 1);
            c.Focused = i == 0;
            if (random) pj.SetActive(false); else Game.CharactersInOrder.Add(c);
            Family.Add(c);
        }

        Baby = Obj("Baby", null, 0, -7, "Baby");
        Baby.AddComponent<Baby>();
        Baby.AddComponent<Stats>();
        Body(Baby, 1);
        Box(Baby, 0.5f);
        if (random) Baby.SetActive(false); // FamilySpawner makes a random family

        // The owned home the family starts in; FamilySpawner places them there
        var home = Obj("Home", null, 0, -6);
        home.AddComponent<bl_MiniMapItem>();
        OwnedHome = home.AddComponent<Home>();
        OwnedHome.IsOwned = true;
        Manager.GetComponent<FamilyManager>().OwnedHouses.Add(OwnedHome);
        Box(home, 6, true);
        for (int i = 0; i < 4; i++)
            OwnedHome.FamilySpawnPoints.Add(Obj("SpawnPoint" + i, home, i * 1.5f - 2, -6).transform);
        OwnedHome.CarSpawner = Obj("CarSpawner", home, 8, -6).transform;
    }

    static void BuildCar()
    {
        Ship = Obj("SpaceCar", null, 20, 0, "Ship");
        var ship = Ship.AddComponent<SpaceShip>();
        ship.MaxSpeed = 40;
        ship.CarType = 0;
        var propeller = Ship.AddComponent<Propeller>();
        propeller.force = 1250;
        Ship.AddComponent<Rotations>();
        Body(Ship, 500);
        Ship.AddComponent<Animator>();
        Box(Ship, 5, true);
        Ship.AddComponent<bl_MiniMapItem>();
        ship.colisionparticle = Obj("CollisionParticle", Ship).AddComponent<ParticleSystem>();
        ship.EjectParticle = Obj("EjectParticle", Ship).AddComponent<ParticleSystem>();
        var highlight = Obj("Highlight", Ship).AddComponent<Highlight>();
        highlight.Glow = Obj("Glow", highlight.gameObject);
        Lights(Ship, BurstLights.LightTypes.Car);

        // The car model spawned by SpawnObject: seats, door animator with its collider, engine particles
        var model = Prefab("SpaceRiderModel");
        var door = Obj("Body", model);
        door.AddComponent<Animator>();
        Box(door, 2);
        var engine = Obj("Engine", model);
        engine.layer = 11;
        engine.AddComponent<ParticleSystem>();
        engine.AddComponent<TrailRenderer>();
        var boostFx = Obj("BoostFx", model, tag: "Boost");
        boostFx.AddComponent<ParticleSystem>();
        Seat(model, "DriverSeat", Character.Type.Adult, true, 0.5f, 0);
        Seat(model, "AdultSeat", Character.Type.Adult, false, -0.5f, 1);
        Seat(model, "KidSeat", Character.Type.Kid, false, -0.5f, -1);
        var spawn = Obj("Model", Ship).AddComponent<SpawnObject>();
        spawn.prefab = new[] { model };
        spawn.FromOtherScript = true;
        ship.Model = spawn.gameObject;

        var carBar = Prefab("CarBar");
        Bar(carBar, "CarHealth");
        ship.CarBar = carBar;
        Game.Ship = ship;
    }

    // A family member: the scene's own and the FamilySpawner's templates are made alike
    public static Character Member(GameObject pj, Character.Type type, bool mother)
    {
        pj.tag = "Player";
        var c = pj.AddComponent<Character>();
        c.type = type;
        pj.AddComponent<Stats>().Player2 = mother;
        var propeller = pj.AddComponent<Propeller>();
        propeller.force = 10;
        propeller.MaxSpeed = 20;
        pj.AddComponent<Rotations>();
        Body(pj, 10);
        Box(pj, 1);
        Lights(pj, BurstLights.LightTypes.Player);
        pj.AddComponent<bl_MiniMapItem>();
        return c;
    }

    // up and forward in the car: it faces along x, so both show on the screen's plane
    static void Seat(GameObject model, string name, Character.Type type, bool driver, float up, float forward)
    {
        var seat = Obj(name, model).AddComponent<SpawnInCar>();
        seat.transform.localPosition = new Vector3(0, up, forward);
        seat.type = type;
        seat.driver = driver;
    }

    // The burst charge lights: three lights on a member, one on the car
    static void Lights(GameObject owner, BurstLights.LightTypes type)
    {
        var lights = Obj("BurstLights", owner).AddComponent<BurstLights>();
        lights.Type = type;
        lights.TurnOff = new Material { name = "Off" };
        lights.LoadingMaterial = new Material { name = "Loading" };
        int count = type == BurstLights.LightTypes.Car ? 1 : 3;
        lights.Lights = new AnimateLight[count];
        for (int i = 0; i < count; i++)
        {
            var light = Obj("Light" + i, lights.gameObject);
            light.AddComponent<Renderer>().material = new Material { name = "Ready" };
            lights.Lights[i] = light.AddComponent<AnimateLight>();
        }
    }

    public static Bar Bar(GameObject parent, string name)
    {
        var bar = Obj(name, parent).AddComponent<Bar>();
        bar.Fill = Picture(bar.gameObject, name + "Fill");
        return bar;
    }

    static Sprite Sprite(string name)
    {
        return Resources.Load<Sprite>(name);
    }
}
