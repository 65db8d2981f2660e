// The scene's homes, places, work minigames, baby care, schedule.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    public static Home HomeForSale;

    static void BuildLife()
    {
        // The owned home: its kitchen, and the sign and price it gets back if the family moves out
        OwnedHome.Cost = 1000;
        OwnedHome.ForSaleSign = Label(OwnedHome.gameObject, "OldHomeSign", "For sale").gameObject;
        OwnedHome.ForSaleSign.SetActive(false);
        Kitchen(OwnedHome, "Kitchen", -2, -8, 2);

        // Homes for sale to the left of the family's: one it can pay, and one dearer than its starting money
        HomeForSale = SaleHome("HomeForSale", -14, 1500);
        SaleHome("BigHome", -28, 3000);

        // Work: the office above the home (Dad's and Mom's desks), the rec center up left (lab and court)
        var adults = new[] { Character.Type.Adult };
        var office = Group(null, "Office", -2, 4, 4, "Office", "Work for experience", "Work", adults);
        var timingDesk = Spot(office, "TimingDesk", -1, 4, Timing());
        timingDesk.task = Job(timingDesk.gameObject, "Night shift", Task.TaskType.Work, 22, 6);
        var skillDesk = Spot(office, "SkillDesk", -3, 4, Skill("SkillCheck", false));
        skillDesk.task = Job(skillDesk.gameObject, "Office job", Task.TaskType.Work, 9, 17);
        var rec = Group(null, "RecCenter", -14, 6, 6, "Rec center", "Lab work and space basketball", "Play", adults);
        var shift = Job(Obj("LabShift", rec.gameObject, -14, 6), "Lab shift", Task.TaskType.Work, 8, 20);
        Spot(rec, "Court", -15, 6, Skill("Basketball", true)).task = shift;
        Spot(rec, "Lab", -13, 6, Memory()).task = shift;
        var ball = Obj("Ball", null, -15, 7, "Ball");
        ball.AddComponent<Animator>();
        ball.AddComponent<Basket>();
        Body(ball, 0.5f).isKinematic = true;
        Box(ball, 0.5f, true);
        var net = Obj("BasketballNet", null, -15, 10);
        net.AddComponent<BasketballNet>().anim = net.AddComponent<Animator>();
        Box(net, 1, true);
        Family[0].WorkInteractable = skillDesk;
        Family[1].WorkInteractable = timingDesk;
        var desk = Spot(Group(null, "School", 14, 6, 4, "School", "Attend class", "Enter", new[] { Character.Type.Kid }), "SchoolDesk", 14, 6);
        desk.task = Family[2].WorkTask = Job(desk.gameObject, "School", Task.TaskType.School, 8, 15);
        desk.price = 600; // a class is paid

        // Baby care: the crib holds the baby where it spawns; picked up, it is carried to the door at (2.5, -8.5),
        // where the daycare next door takes it; picked up there, back to the door, and the crib takes it again.
        var crib = Area("Crib", -6, 1.375f, 3.25f);
        crib.IsHome = true;
        crib.home = OwnedHome;
        Area("Daycare", -10.5f, -1, 3).type = BabyArea.Type.School;
        Obj("BabySpawnPoint1", null, -8, 12).AddComponent<SpawnPointBaby>();
        Obj("BabySpawnPoint2", null, 8, 12).AddComponent<SpawnPointBaby>();

        // The work experience bar shown over a working member (GameManager.SkillBar is its prefab)
        var bar = Game.SkillBar.AddComponent<SkillBar>();
        bar.anim = Game.SkillBar.AddComponent<Animator>();
        bar.Parent = Obj("SkillPanel", Game.SkillBar);
        bar.bar = Bar(bar.Parent, "Experience");
        bar.Icon = Picture(bar.Parent, "SkillIcon");
        bar.Icon.sprite = Sprite("Icons/Tasks/Work");
        bar.WorkLvl = Label(bar.Parent, "WorkLvl");
        Game.SkillBar.SetActive(false);

        // The schedule: hour marks 0..24, a name and a line per member
        var schedule = Game.ScheduleHUD.AddComponent<Schedule>();
        schedule.panel = Obj("SchedulePanel", Game.ScheduleHUD);
        schedule.Content = Obj("ScheduleLines", schedule.panel).transform;
        schedule.positions = new Transform[25];
        for (int h = 0; h <= 24; h++)
            schedule.positions[h] = Obj("Hour" + h, schedule.panel, h * 20 - 240, 0).transform;
        schedule.ActualTimeBar = Obj("TimeMarker", schedule.panel);
        schedule.StartPos = Obj("ScheduleStart", schedule.panel, -300, -20).transform;
        schedule.PlayerTxtPrefab = Prefab("MemberName").AddComponent<Text>();
        schedule.LinePrefab = Prefab("TaskLine").AddComponent<Image>();
        schedule.Spacing = 5;
        schedule.lineWidth = 1;
        schedule.panel.SetActive(false);
    }

    // A place the member in focus can use: a trigger, its highlight and its spots
    static InteractableGroup Group(GameObject parent, string name, float x, float y, float size, string title, string description, string button, Character.Type[] types)
    {
        var go = Obj(name, parent, x, y);
        Box(go, size, true);
        var g = go.AddComponent<InteractableGroup>();
        g.Title = title;
        g.Description = description;
        g.BtnText = button;
        g.CharacterTypes = types;
        g.highlight = Obj(name + "Highlight", go).AddComponent<Highlight>();
        g.highlight.Glow = Obj(name + "Glow", g.highlight.gameObject);
        g.highlight.Glow.SetActive(false);
        return g;
    }

    static Interactable Spot(InteractableGroup group, string name, float x, float y, MiniGame game = null)
    {
        var spot = Obj(name, group.gameObject, x, y).AddComponent<Interactable>();
        spot.miniGame = game;
        group.NearInteractables.Add(spot);
        return spot;
    }

    // A home for sale: its trigger, spawn points, car spawner, sign and kitchen
    static Home SaleHome(string name, float x, int cost)
    {
        var sale = Obj(name, null, x, -6);
        sale.AddComponent<bl_MiniMapItem>().IconColor = new Color32(86, 112, 255, 255);
        var home = sale.AddComponent<Home>();
        home.Cost = cost;
        Box(sale, 6, true);
        for (int i = 0; i < 4; i++)
            home.FamilySpawnPoints.Add(Obj(name + "SpawnPoint" + i, sale, x + i * 1.5f - 2, -6).transform);
        home.CarSpawner = Obj(name + "CarSpawner", sale, x - 8, -6).transform;
        home.ForSaleSign = Label(sale, name + "Sign", "For sale").gameObject;
        Kitchen(home, name + "Kitchen", x, -6, 5);
        return home;
    }

    // A home's kitchen: sold with the home, eats from its fridge
    static void Kitchen(Home home, string name, float x, float y, float size)
    {
        var g = Group(home.gameObject, name, x, y, size, "Kitchen", "Eat something", "Eat", new[] { Character.Type.Adult, Character.Type.Kid });
        g.Home = true;
        g.TitleNotOwned = "Home for sale";
        g.DescriptionNotOwned = "Buy it and move in";
        g.BtnTextNotOwned = "Buy";
        var fridge = Obj(name + "Fridge", g.gameObject, x + 0.5f, y - 0.5f);
        fridge.AddComponent<Animator>();
        g.fridge = home.fridge = fridge.AddComponent<Fridge>();
        g.fridge.FoodSupply = 20;
        Spot(g, name + "Seat", x, y);
        home.Interactables.Add(g);
    }

    static TaskReader Job(GameObject place, string name, Task.TaskType type, int start, int end)
    {
        var t = place.AddComponent<TaskReader>();
        t.task = new Task { Name = name, type = type, IconLocation = "Icons/Tasks/" + type };
        t.StartTime = start;
        t.EndTime = end;
        return t;
    }

    // A minigame panel under the Canvas, shown while its worker is in focus
    static GameObject Panel(string name, MiniGame.Type type)
    {
        var go = Obj(name, Canvas);
        go.AddComponent<Animator>();
        go.AddComponent<MiniGame>().WorkType = type;
        go.SetActive(false);
        return go;
    }

    // A pointer going up and down 0..100%: Click inside the success zone
    static MiniGame Skill(string name, bool basket)
    {
        var go = Panel(name, MiniGame.Type.SkillChallenge);
        var s = go.AddComponent<SkillCheck>();
        s.StartPoint = Obj(name + "Bottom", go, 0, -100).transform;
        s.EndPoint = Obj(name + "Top", go, 0, 100).transform;
        s.Pointer = Obj(name + "Pointer", go);
        s.SuccesObj = Obj(name + "Zone", go);
        s.percentage = Label(go, name + "Percent");
        s.Basket = basket;
        if (basket)
        {
            s.Title = Label(go, "CourtTitle");
            s.RewardText = Label(go, "CourtReward");
        }
        return go.GetComponent<MiniGame>();
    }

    // Marks run from left to right: Click when one is on the target
    static MiniGame Timing()
    {
        var go = Panel("TimingCheck", MiniGame.Type.TimingChallenge);
        var t = go.AddComponent<TimingCheck>();
        t.StartPoint = Obj("TimingStart", go, -200, 0).transform;
        t.EndPoint = Obj("TimingEnd", go, 200, 0).transform;
        t.SuccesPoint = Obj("TimingTarget", go, 100, 0).transform;
        t.text = Label(go, "TimingText");
        var mark = Prefab("TimingObj");
        mark.AddComponent<Image>().sprite = Sprite("Minigames/TimingOn");
        mark.AddComponent<TimingObj>().OffIMG = Sprite("Minigames/TimingOff");
        t.objPref = mark;
        return go.GetComponent<MiniGame>();
    }

    // 4 x 4 buttons: the lit ones show their order, then are pressed in that order
    static MiniGame Memory()
    {
        var go = Panel("MemoryChallenge", MiniGame.Type.MemoryChallenge);
        var m = go.AddComponent<MemoryChallenge>();
        m.text = Label(go, "MemoryText");
        for (int i = 0; i < 16; i++)
        {
            int n = i;
            var b = Btn(go, "MemoryBtn" + i, () => m.SelectButton(n));
            var mb = b.gameObject.AddComponent<MemoryBtns>();
            mb.ID = i;
            mb.BtnImg = b.image;
            mb.Value = Label(b.gameObject, "MemoryValue" + i);
            mb.On = Sprite("Minigames/MemoryOn");
            mb.Off = Sprite("Minigames/MemoryOff");
            m.MemoryBtn.Add(mb);
            m.SmartBtn.Add(b.gameObject.AddComponent<SmartButtons>());
        }
        var screens = Obj("LabScreens", go).AddComponent<RandomElements>();
        for (int i = 0; i < 2; i++)
        {
            var list = Picture(screens.gameObject, "LabScreen" + i).gameObject.AddComponent<ImageList>();
            list.Images.AddRange(new[] { Sprite("Minigames/Graph"), Sprite("Minigames/Chart"), Sprite("Minigames/Code") });
            screens.ImageToChange.Add(list);
        }
        return go.GetComponent<MiniGame>();
    }

    // A baby area at the door (2.5, -8.5): its trigger reaches from there to its Target
    static BabyArea Area(string name, float targetY, float offset, float height)
    {
        var go = Obj(name, null, 2.5f, -8.5f);
        var col = go.AddComponent<BoxCollider>();
        col.isTrigger = true;
        col.center = new Vector3(0, offset, 0);
        col.size = new Vector3(1, height, 1);
        var area = go.AddComponent<BabyArea>();
        area.Target = Obj(name + "Target", go, 2.5f, targetY).transform;
        return area;
    }
}
