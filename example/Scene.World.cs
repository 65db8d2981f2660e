// The scene's world: stations, random spawners, traffic and hazards, minimap legend, small effects.
using System.Linq;
using CircularGravityForce;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    static void BuildWorld(bool random)
    {
        // Station models: gravity (CGF) around a hull, an area that zooms the camera out, a roof solid only up close
        var models = new[] { Prefab("SpaceStation"), Prefab("Outpost") };
        foreach (var model in models)
        {
            model.AddComponent<CGF>().Size = 8;
            Box(Obj("Hull", model, tag: "CGF"), 2);
            var area = Obj("StationArea", model).AddComponent<StationArea>();
            Box(area.gameObject, 12, true);
            area.stationRoof = Obj("Roof", model).AddComponent<StationRoof>();
            Box(Obj("RoofTop", area.stationRoof.gameObject, 0, 5), 2);
        }
        Station(Obj("Station", null, -25, 12, "Station"), models);   // the preset station
        var spawner = Obj("RandomStationSpawner").AddComponent<RandomStationSpawner>();
        spawner.cantidad = 2;
        spawner.StationPrefab = Station(Prefab("RandomStation"), models).gameObject;
        spawner.StationPrefab.tag = "Station";

        // Random mode: asteroids far behind the family's plane, and the family the FamilySpawner picks
        if (random)
        {
            var asteroid = Prefab("Asteroid");
            var rock = asteroid.AddComponent<AsteroidObstacle>();
            rock.minSize = 1; rock.maxSize = 4; rock.minMass = 50; rock.maxMass = 400; rock.Spherical = true;
            Body(asteroid, 50);
            asteroid.AddComponent<SphereCollider>();
            var world = Obj("RandomWorldSpawner").AddComponent<RandomWorldSpawner>();
            world.cantidad = 5;
            world.Prefabs = new[] { asteroid };
        }
        Spawner.SpawnPoints = OwnedHome.FamilySpawnPoints.ToArray();
        Spawner.AdultPrefabs = new[] { Template("Father", Character.Type.Adult, false), Template("Mother", Character.Type.Adult, true) };
        Spawner.KidPrefabs = new[] { Template("Son", Character.Type.Kid, false), Template("Daughter", Character.Type.Kid, false) };
        var baby = Prefab("Baby");
        baby.tag = "Baby";
        baby.AddComponent<Baby>();
        baby.AddComponent<Stats>();
        Body(baby, 1);
        Box(baby, 0.5f);
        Spawner.BabyPrefabs = new[] { baby };

        // A bus stop NPC by the home
        var npc = Obj("BusStopNpc", null, -8, -6, "NPC");
        npc.AddComponent<Animator>();
        var talker = npc.AddComponent<NPC>();
        talker.type = NPC.Type.Bus;
        talker.canTalk = true;
        talker.MsjChance = 100;

        // Traffic: a car driving its lane high above the home to its End, and one wandering far behind
        var traffic = Car("TrafficCar", -100, 20);
        traffic.Traffic = true;
        traffic.End = Obj("TrafficEnd", null, 100, 20).transform;
        traffic.transform.rotation = Quaternion.Euler(0, 90, 0);
        traffic.GetComponent<Rigidbody>().isKinematic = true;
        Car("WanderingCar", 30, 40);

        // A wide nebula below the home and the daycare, its push tuned to the members' mass of 10
        var nebula = Obj("Nebula", null, 3, -14);
        nebula.AddComponent<NebulosaObstacle>().repelForce = 200;
        Box(nebula, 3).size = new Vector3(14, 3, 3);

        // Minimap legend, and the minimap display switched to full size by its buttons
        var legend = Obj("MinimapInfoPanel", Game.MapPanelHUD).AddComponent<MinimapInfoPanel>();
        for (int i = 1; i <= 14; i++)
        {
            typeof(MinimapInfoPanel).GetField("Item" + i + "Img").SetValue(legend, Picture(legend.gameObject, "Item" + i + "Img"));
            typeof(MinimapInfoPanel).GetField("Item" + i + "Txt").SetValue(legend, Label(legend.gameObject, "Item" + i + "Txt"));
        }
        var fix = Game.MapDisplayHUD.AddComponent<MinimapFix>();
        fix.img = Obj("MinimapImage", Game.MapDisplayHUD).AddComponent<RawImage>();
        fix.minimapCamera = Obj("MinimapCamera").AddComponent<Camera>();
        fix.renderTexture = new RenderTexture { name = "MinimapSmall" };
        fix.renderTexture2 = new RenderTexture { name = "MinimapFull" };
        fix.img.texture = fix.minimapCamera.targetTexture = fix.renderTexture;
        Btn(Game.MapDisplayHUD, "MapFullSize", () => fix.Change(true));
        Btn(Game.MapDisplayHUD, "MapSmallSize", () => fix.Change(false));

        // A hint that pops in and goes away, and the sound listener that follows the camera
        var hint = Obj("HintPopUp", Canvas);
        Label(hint, "HintText", "Fly with the arrows, Action to use");
        hint.AddComponent<UiScalePopUp>().easeType = Ease.OutBack;
        hint.AddComponent<SelfDestruct>().time = 10;
        Obj("Listener").AddComponent<MoveListener>();
    }

    static Station Station(GameObject go, GameObject[] models)
    {
        var station = go.AddComponent<Station>();
        station.prefabs = models;
        station.Spawnpoint = Obj("Spawnpoint", go, go.transform.position.x, go.transform.position.y).transform;
        station.zoom = 10;
        Body(go, 1000).isKinematic = true;   // held in place; the screen lists it with the bodies
        return station;
    }

    static GameObject Template(string name, Character.Type type, bool mother)
    {
        var pj = Prefab(name);
        Member(pj, type, mother);
        return pj;
    }

    static NpcCar Car(string name, float x, float y)
    {
        var car = Obj(name, null, x, y, "NPC");
        Body(car, 800);
        Box(car, 4);
        car.AddComponent<Animator>();
        car.AddComponent<bl_MiniMapItem>();
        return car.AddComponent<NpcCar>();
    }
}
