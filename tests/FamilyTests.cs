// The family's play through the example, and the rules they rest on.
using UnityEngine;
using Xunit;

public class FamilyTests
{
    static Character Dad => Scene.Family[0];
    static Character Mom => Scene.Family[1];
    static Character Kid => Scene.Family[2];
    static SpaceShip Car => Scene.Ship.GetComponent<SpaceShip>();

    // From the family's home to the car (at 8,-6 once FamilySpawner has placed it) and into it.
    static string EnterCar(Play p) => p.Do("axis Horizontal 1", "wait 1.5", "axis Horizontal 0", "wait 1", "press Action", "wait 3");

    [Fact]
    public void KeyPressOnTheLoadingScreenStartsPlay()
    {
        var p = new Play(start: false);
        string s = p.Do("wait 3");
        Assert.Contains("PressToPlay", s);
        Assert.Contains("body Dad at (-2.0, -6.0)", s);
        p.Do("press Action", "wait 1");
        Assert.False(GameManager.instance.InputsON);
        s = p.Do("wait 4");
        Assert.DoesNotContain("PressToPlay", s);
        Assert.True(GameManager.instance.InputsON);
        Assert.Contains("Money: $2", s);
        Assert.Contains("Weekday: Monday", s);
    }

    [Fact]
    public void ClockTicksGameMinutesAtTheChosenSpeedAndEndsTheDay()
    {
        var p = new Play();
        Assert.Contains("Hours: 08", p.Do("wait 50"));
        Assert.Contains("Hours: 09", p.Do("wait 10"));
        p.Do("click FastButton", "wait 30");
        Assert.Contains("Hours: 10", p.Do("wait 1"));
        string paused = p.Do("click PauseButton", "wait 30");
        Assert.Equal(Line(paused, "Minutes"), Line(p.Do("wait 30"), "Minutes"));
        p.Do("click FastButton");
        Assert.Contains("EndOfDayPanel", Line(p.Do("wait 419"), "shown"));
        Assert.DoesNotContain("EndOfDayPanel", Line(p.Do("wait 31"), "shown"));
    }

    [Fact]
    public void SwitchingFocusMovesCameraButtonsAndInputs()
    {
        var p = new Play();
        string s = p.Do("press F2");
        Assert.Contains("FocusedName: Mom", s);
        Assert.Contains("PjBTN2", s);
        Assert.Equal(Color.yellow, Scene.Game.PjsBtn[1].BtnIMG.color);
        Assert.Equal(Color.gray, Scene.Game.PjsBtn[0].BtnIMG.color);
        s = p.Do("axis CharacterSwitch 1", "axis CharacterSwitch 0");
        Assert.Contains("FocusedName: Kid", s);
        s = p.Do("axis Horizontal 1", "wait 1", "axis Horizontal 0");
        Assert.True(Kid.transform.position.x > 2, "the kid flies");
        Assert.Equal(-0.5f, Mom.transform.position.x, 1);
        Assert.Contains("camera at (" + Kid.transform.position.x.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture), s);
        s = p.Do("axis CharacterSwitch -1", "axis CharacterSwitch 0", "press SwitchChar");
        Assert.Contains("FocusedName: Kid", s);
    }

    [Fact]
    public void FlyingBurstsAndTheChargeLightsRefill()
    {
        var p = new Play();
        p.Do("axis Horizontal 1", "wait 0.5");
        float before = Dad.rig.velocity.x;
        p.Do("press Boost");
        Assert.True(Dad.rig.velocity.x > before + 10, "a burst pushes the member");
        Assert.False(Dad.propeller.BurstReady);
        var lights = Dad.GetComponentInChildren<BurstLights>().Lights;
        Assert.Equal("Off", lights[2].GetComponent<Renderer>().material.name);
        float v = Dad.rig.velocity.x;
        p.Do("press Boost");
        Assert.True(Dad.rig.velocity.x <= v, "no second burst before the lights refill");
        p.Do("wait 3.5");
        Assert.True(Dad.propeller.BurstReady);
        Assert.Equal("Ready", lights[2].GetComponent<Renderer>().material.name);
    }

    [Fact]
    public void TheSpaceCarSeatsDrivesAndEjects()
    {
        var p = new Play();
        string s = p.Do("axis Horizontal 1", "wait 1.5", "axis Horizontal 0", "wait 1");
        Assert.Contains("IndicatorTitle: Space Car", s);
        Assert.Contains("IndicatorKey: Enter", s);
        s = p.Do("press Action", "wait 3");
        Assert.Equal(Dad, Car.Driver);
        Assert.Contains("body Dad at (8.0, -5.5) (held)", s);
        Assert.Contains("Designated space driver Completed!", s);
        p.Do("axis Horizontal 1", "wait 2", "axis Horizontal 0");
        Assert.True(Car.transform.position.x > 16, "the car drives");
        Assert.Equal(Car.transform.position.x, Dad.transform.position.x, 1);
        Assert.False(Scene.Game.Ship.gameObject.GetComponentInChildren<Highlight>().Showing);
        Assert.DoesNotContain(Engine.Objects, o => o.name == "BoostPickup" && o.activeSelf);
        p.Do("press Action", "wait 1");
        Assert.Null(Car.Driver);
        Assert.False(Dad.Driving);
        Assert.True(Dad.transform.position.y > -5, "ejected upwards");
    }

    [Fact]
    public void TheCarSeatsEachMemberWhereItBelongs()
    {
        var p = new Play();
        EnterCar(p);
        Assert.Equal("AdultSeat", Car.GetSpawnpoint(Mom).name);
        Assert.Equal("KidSeat", Car.GetSpawnpoint(Kid).name);
        Car.Driver = null;
        Assert.Equal("DriverSeat", Car.GetSpawnpoint(Mom).name);
    }

    [Fact]
    public void CrashesIntoHeavierBodiesWeakenTheCar()
    {
        var p = new Play();
        EnterCar(p);
        string s = p.Do("axis Horizontal -1", "axis Vertical 0.55", "wait 4"); // into the station at (-25, 12)
        Assert.Contains("CarHealth 0.8", s);
        Car.health = Car.MaxHealth;
        var prop = Car.GetComponent<Propeller>();
        Car.ChangeCarHealth(-55);
        Assert.Equal(Car.MaxForce / 1.25f, prop.force);
        Car.ChangeCarHealth(-30);
        Assert.Equal(Car.MaxForce / 1.5f, prop.force);
        Assert.False(prop.HeavilyDamaged);
        Car.ChangeCarHealth(-10);
        Assert.True(prop.HeavilyDamaged);
        Assert.Equal(Car.MaxHealth / 10, Car.health);
        Assert.Contains("The car is wrecked!", p.Do("wait 0.1"));
        Assert.Contains("CarHealth 0.10", p.Do("wait 0.1"));
        Car.ChangeCarHealth(100);
        Assert.Equal(Car.MaxForce, prop.force); // repaired, it has its whole force again
    }

    [Fact]
    public void CallingTheCarOpensAPortalByTheMemberOrSaysWhyNot()
    {
        var p = new Play();
        var rocks = new[] { new Vector3(-2, 0, 0), new Vector3(2, 0, 0), new Vector3(0, 2, 0), new Vector3(0, -2, 0) };
        foreach (var r in rocks) Scene.Obj("Rock", null, Dad.transform.position.x + r.x, Dad.transform.position.y + r.y).AddComponent<BoxCollider>();
        Assert.Contains("There's no space for the car here.", p.Do("press CarCaller", "wait 0.5"));
        p.Do("axis Horizontal -1", "wait 3", "axis Horizontal 0", "wait 3");
        string s = p.Do("press CarCaller", "wait 0.5");
        Assert.Contains("Portal(Clone)", s);
        s = p.Do("wait 3");
        Assert.True(Vector3.Distance(Car.transform.position, Dad.transform.position) < 4, "the car came");
        Assert.Contains("Dude where is my car Completed!", s);
        Assert.Contains("The car is right here.", p.Do("press CarCaller", "wait 0.5"));
        p.Do("axis Horizontal -1", "wait 2", "axis Horizontal 0", "wait 3"); // one line at a time
        Assert.Contains("I can't call the car again so soon.", p.Do("press CarCaller", "wait 0.5"));
        Car.Driver = Mom;
        Assert.Contains("Someone is using the car.", p.Do("wait 5", "press CarCaller", "wait 0.5"));
    }

    [Fact]
    public void AFallenMemberIsRevivedAtAHealthCost()
    {
        var p = new Play();
        Kid.transform.position = new Vector3(40, -30, 0); // Dad alone by her side
        Mom.stats.ChangeHealth(-100);
        string s = p.Do("wait 1");
        Assert.True(Mom.stats.Dead);
        Assert.DoesNotContain(Mom.gameObject, Scene.Game.Players);
        Assert.Contains("IndicatorTitle: Revive", s);
        Assert.Contains("IndicatorPrice: -50 health", s);
        // Once Dad has flown away, Action revives nobody; back by her side, it does
        p.Do("axis Vertical 1", "wait 0.6", "axis Vertical 0", "wait 1", "press Action", "wait 0.5");
        Assert.True(Mom.stats.Dead);
        Dad.rig.velocity = Vector3.zero;
        Dad.transform.position = new Vector3(-2, -6, 0);
        p.Do("wait 1", "press Action", "wait 0.5");
        Assert.False(Mom.stats.Dead);
        Assert.Contains(Mom.gameObject, Scene.Game.Players);
        Assert.Equal(50, Dad.stats.health);

        Mom.stats.ChangeHealth(-100);
        p.Do("wait 1", "press Action", "wait 0.5");
        Assert.True(Mom.stats.Dead, "50 health is not more than the cost");
        Assert.Contains("I don't have enough health to help.", p.Do("wait 0.1"));
    }

    [Fact]
    public void StatusPanelShowsTheFocusedMembersBars()
    {
        var p = new Play();
        Dad.stats.ChangeHealth(-40);
        string s = p.Do("click StatusButton");
        Assert.Contains("StatusPanel", Line(s, "shown"));
        Assert.Contains("HealthBar 0.60", s);
        Assert.Contains("HealthMiniBar 0.60", s);
        Assert.Contains("FamilyBar 1.00", s);
        Assert.DoesNotContain("StatusPanel", Line(p.Do("click StatusButton"), "shown"));

        // Hunger grows every game minute, and the mini bars follow it, the baby's too
        s = p.Do("wait 60");
        Assert.Contains("\n  HungerMiniBar 0.03", s);
        Assert.Contains("BabyHungerMiniBar 0.03", s);
    }

    [Fact]
    public void MembersSpeakOverTheirHeadsByPriority()
    {
        var p = new Play();
        Assert.Contains("ScriptedText: Welcome home!", p.Do("press LeftControl"));
        Scene.Game.SpawnMessage("first", Mom.transform, Mom.ID, 1, Msj.BackgroundType.Normal);
        Scene.Game.SpawnMessage("lower", Mom.transform, Mom.ID, 0, Msj.BackgroundType.Think);
        string s = p.Do("wait 0.1");
        Assert.Contains("MessageText: first", s);
        Assert.DoesNotContain("lower", s);
        Scene.Game.SpawnMessage("higher", Mom.transform, Mom.ID, 2, Msj.BackgroundType.Shout);
        s = p.Do("wait 3");
        Assert.Contains("MessageText: higher", s);
        Assert.DoesNotContain("MessageText: first", s);
        Assert.DoesNotContain("MessageText: higher", p.Do("wait 5"));
    }

    [Fact]
    public void WhenEveryMemberIsDeadTheGameEndsWithItsStats()
    {
        var p = new Play();
        foreach (var c in Scene.Family) c.stats.ChangeHealth(-100);
        string s = p.Do("wait 0.1");
        Assert.Contains("GameOverPanel", Line(s, "shown"));
        Assert.Contains("TimeOver: (You lasted 1 day in space)", s);
        Assert.Contains("MoneySpent: Money Spent = 0", s);
        Assert.Contains("Profile: Profile: Homebody", s);          // the family spent its time at home
        p.Do("press Action");
        Assert.Contains("Loading scene 0", p.Output.ToString());
        Assert.False(p.Host.Running);
    }

    [Fact]
    public void TheProfileIsWhereTheTimeWent()
    {
        new Play();
        var g = Scene.Game;
        g.TimeAtWork = 100; g.TimeAtHome = 100;
        g.CheckPlayerProfile();
        Assert.Equal("Workaholic", g.PlayerProfile);
        g.TimeInCar = 500;
        g.CheckPlayerProfile();
        Assert.Equal("Space Driver", g.PlayerProfile);
        g.TimeFloating = 5000;
        g.CheckPlayerProfile();
        Assert.Equal("Space Floater", g.PlayerProfile);
    }

    static string Line(string screen, string key)
    {
        foreach (var l in screen.Split('\n'))
            if (l.TrimStart().StartsWith(key)) return l;
        return "";
    }
}
