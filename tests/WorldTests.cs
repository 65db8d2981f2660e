// The world, traffic and hazards, minimap and small effects through the example, then the rules they rest on.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class WorldTests
{
    static Character Member(string name) => Play.Find<Character>(name);
    static void Put(Component c, float x, float y) => c.transform.position = new Vector3(x, y, 0);

    [Fact]
    public void TheFamilyStartsAtHomeOrARandomFamilyIsSpawnedInARandomWorld()
    {
        string screen = new Play().Do();
        Assert.Contains("body Dad at (-2.0, -6.0)", screen);    // the owned home's spawn points
        Assert.Contains("body SpaceCar at (8.0, -6.0)", screen); // and its car spawner

        screen = new Play(random: true).Do();
        Assert.DoesNotContain("body Dad", screen);
        Assert.Matches("body Player0 at .*\n.*body Player1 at .*\n.*body Kid2 at ", screen);
        Assert.Contains("FocusedName: Player0", screen);
        Assert.Same(Host.Find("Player0").transform, GameManager.instance.target);
        Assert.Equal(5, UnityEngine.Object.FindObjectsOfType<Station>().Length); // the preset one and 2 of each model
        var rocks = UnityEngine.Object.FindObjectsOfType<AsteroidObstacle>().Select(a => a.transform).OrderBy(t => t.localScale.x).ToList();
        Assert.Equal(5, rocks.Count);
        Assert.All(rocks, t => Assert.InRange(t.localScale.x, 1f, 4f));
        Assert.True(rocks[0].localScale.x < rocks[4].localScale.x);
        Assert.True(rocks[0].GetComponent<Rigidbody>().mass < rocks[4].GetComponent<Rigidbody>().mass); // the bigger, the heavier
        Assert.All(rocks, t => Assert.Equal(50 + (t.localScale.x - 1) * 350 / 3, t.GetComponent<Rigidbody>().mass, 1)); // sizes 1..4 weigh 50..400
    }

    [Fact]
    public void TheNebulaAndTheTrafficCarHurtAndRepelTheMemberTheyHit()
    {
        var p = new Play();
        string screen = p.Do("axis Vertical -1", "wait 1.5", "axis Vertical 0", "wait 1");
        Assert.Contains("HealthMiniBar 0.90", screen);
        Assert.True(Member("Dad").transform.position.y > -12.5f);  // pushed back out of the nebula

        screen = p.Do("press F2", "axis Vertical 1", "wait 4.3", "axis Vertical 0", "wait 4");
        Assert.Contains("HealthMiniBar 1.00", screen);              // Mom waits on the lane
        screen = p.Do("wait 8");
        Assert.Contains("HealthMiniBar 0.90", screen);
        Assert.True(Member("Mom").transform.position.x > 3);        // thrown along the car's way
        Assert.Equal(90, Member("Dad").stats.health);
    }

    [Fact]
    public void TheBusStopNpcSaysOneOfItsLinesOnlyToTheMemberInFocusNearby()
    {
        var p = new Play();
        var lines = TextDatabase.instance.NpcBusStopMessages.Select(m => "MessageText: " + m.Texto).ToList();
        string screen = p.Do("wait 4");                             // Dad at home, 6 away
        Assert.DoesNotContain(lines, screen.Contains);
        screen = p.Do("axis Horizontal -1", "wait 0.6", "axis Horizontal 0", "wait 4.5");
        Assert.Contains(lines, screen.Contains);
    }

    [Fact]
    public void TheLegendListsItsEntriesTheMapSwitchesSizeAndIconsFollowTheFocus()
    {
        var p = new Play();
        string screen = p.Do();
        Assert.Equal(14, Regex.Matches(screen, @"Item\d+Txt: ").Count);
        Assert.Contains("Item14Txt: Pharmacy", screen);
        var fix = Play.Find<MinimapFix>("MapDisplay");
        p.Do("click MapFullSize");
        Assert.Equal("MinimapFull", fix.img.texture.name);
        Assert.Same(fix.img.texture, fix.minimapCamera.targetTexture);
        p.Do("click MapSmallSize");
        Assert.Equal("MinimapSmall", fix.img.texture.name);

        p.Do("press F2");                                           // the member in focus is the map's centre
        Assert.True(Play.Find<bl_MiniMapItem>("Dad").IconShown);
        Assert.False(Play.Find<bl_MiniMapItem>("Mom").IconShown);
        p.Do("press F1");
        Assert.False(Play.Find<bl_MiniMapItem>("Dad").IconShown);
        Assert.True(Play.Find<bl_MiniMapItem>("Mom").IconShown);
        Assert.True(Play.Find<bl_MiniMapItem>("TrafficCar").IconShown);
        Assert.False(Play.Find<bl_MiniMapItem>("WanderingCar").HasIcon);
    }

    [Fact]
    public void ThePopUpGrowsTheHintGoesAwayAndTheListenerFollowsTheCamera()
    {
        var p = new Play(start: false);
        var hint = Host.Find("HintPopUp").transform;
        Assert.True(hint.localScale.x < 0.1f, "it grows from zero");   // a frame into the pop-up
        p.Do("wait 1.3");
        Assert.Equal(1f, hint.localScale.x, 3);                     // to its own size
        string screen = p.Do("press Action", "wait 5", "press F3", "wait 0.1");
        Assert.Contains("HintText", screen);
        Vector3 cam = Camera.main.transform.position, listener = Host.Find("Listener").transform.position;
        Assert.Equal(new Vector3(cam.x, cam.y, -1), listener);
        Assert.Equal(1f, cam.x);                                    // the Kid's
        Assert.DoesNotContain("HintText", p.Do("wait 4"));         // 10 s after the scene loaded
    }

    [Fact]
    public void StationsStandAtLeast15ApartAndTheSpawnerGivesUpWhenNoSpotIsFree()
    {
        var p = new Play(random: true, start: false);
        var stations = UnityEngine.Object.FindObjectsOfType<Station>().Select(s => s.transform.position).ToList();
        foreach (var a in stations)
            Assert.All(stations.Where(b => b != a), b => Assert.True(Vector3.Distance(a, b) >= 15));

        // Preset stations every 20 units: every spot of the spawn area is within 15 of one
        for (int x = -100; x <= 100; x += 20)
            for (int y = -60; y <= 60; y += 20)
                Scene.Obj("Crowd", null, x, y, "Station");
        var spawner = Scene.Obj("CrowdedSpawner").AddComponent<RandomStationSpawner>();
        spawner.cantidad = 4;
        spawner.StationPrefab = UnityEngine.Object.FindObjectsOfType<RandomStationSpawner>()[0].StationPrefab;
        p.Do("wait 0.1");
        Assert.Equal(0, spawner.transform.childCount);
        Assert.Equal(5, UnityEngine.Object.FindObjectsOfType<Station>().Length);
    }

    [Fact]
    public void GravityRoofAndZoomSwitchAtTheirDistancesFromTheMemberInFocus()
    {
        var p = new Play();
        var station = UnityEngine.Object.FindObjectsOfType<Station>()[0];
        var roof = station.GetComponentInChildren<StationRoof>().GetComponentInChildren<Collider>();
        var dad = Member("Dad");
        Put(dad, -25, 2.1f);                                        // 9.9 from the station
        p.Do("wait 3");
        Assert.All(station.cgfs, c => Assert.True(c.Enable));
        Assert.False(roof.enabled);                                 // the roof wants 9
        Put(dad, -25, 3.1f);
        p.Do("wait 0.5");
        Assert.True(roof.enabled);
        Put(dad, -25, 1.9f);
        p.Do("wait 3");
        Assert.All(station.cgfs, c => Assert.False(c.Enable));
        Assert.False(roof.enabled);

        Put(dad, -25, 8);                                           // into the station's area
        p.Do("wait 0.1");
        Assert.Equal(-30f, Camera.main.transform.position.z, 3);
        Assert.True(dad.inStation);
        Put(dad, -25, -10);
        p.Do("wait 0.1");
        Assert.Equal(-20f, Camera.main.transform.position.z, 3);
    }

    [Fact]
    public void ObstaclesHurtOnlyOncePerSecondAndTheNebulaPushesTheCarAway()
    {
        var p = new Play();
        var car = Play.Find<NpcCar>("TrafficCar").transform;
        var mom = Member("Mom");
        foreach (Func<Vector3> spot in new Func<Vector3>[] { () => new Vector3(0, -13, 0), () => car.position + Vector3.right * 2 })
        {
            Member("Dad").transform.position = spot();
            p.Do("wait 0.1");
            mom.transform.position = spot();                        // within the second after Dad's hit
            p.Do("wait 0.1");
            Assert.Equal(100, mom.stats.health);
            Assert.True(mom.rig.velocity.magnitude < 1, "not pushed away");
            p.Do("wait 1");
        }

        var ship = Play.Find<SpaceShip>("SpaceCar");
        Put(ship, 3, -12);                                          // its body touches the nebula's top
        p.Do("wait 0.1");
        Assert.True(ship.rig.velocity.y > 5);
    }
}
