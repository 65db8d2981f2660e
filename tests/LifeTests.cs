// Homes, places, work minigames, baby care, schedule and task indicator through the example,
// then the rules they rest on.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LifeTests
{
    // Flies the member in focus with the axes for t seconds, then lets it drift to a stop
    static string[] Fly(int h, int v, double t, int drift = 5) =>
        new[] { "axis Horizontal " + h, "axis Vertical " + v, FormattableString.Invariant($"wait {t}"), "axis Horizontal 0", "axis Vertical 0", "wait " + drift };

    static Character Dad => Scene.Family[0];
    static string BabyAt(string where) => "body Baby at " + where;
    const string Crib = "(2.5, -6.0)", Daycare = "(2.5, -10.3) (held)";
    const string BackInCrib = @"body Baby at \(2\.5, -6\.[0-3]\) \(held\)"; // within 0.2 of the crib

    // Waits (at most 20 s) until the condition holds
    static void Until(Play p, Func<bool> condition)
    {
        for (int i = 0; i < 1000 && !condition(); i++) p.Do("wait 0.02");
        Assert.True(condition());
    }

    [Fact]
    public void TheFamilyMovesToTheHomeForSale()
    {
        var p = new Play();
        Assert.True(Scene.OwnedHome.FamilyInside);
        Assert.Contains(AchievementsDatabase.instance.AchievementInventory, a => a.Name == "Quality Family Time");
        Assert.True(Scene.Game.TimeAtHome > 0);

        // The others leave home, Dad flies to the home for sale
        foreach (var o in new[] { Scene.Family[1].gameObject, Scene.Family[2].gameObject, Scene.Baby })
            o.transform.position = new Vector3(40, -30, 0);
        string s = p.Do(Fly(-1, 0, 1.5));
        Assert.Contains("IndicatorTitle: Home for sale", s);
        Assert.Contains("IndicatorPrice: $1500", s);

        s = p.Do("press Action", "wait 1");
        Assert.Contains("Money: $1000", s);
        Assert.Contains("MessageText: We found a new home!", s);
        Assert.Contains("IndicatorTitle: Kitchen", s);
        Assert.Contains("OldHomeSign: For sale", s);
        Assert.DoesNotContain("ForSaleSign", s);
        Assert.Equal(new[] { Scene.HomeForSale }, FamilyManager.instance.OwnedHouses);
        Assert.Equal(86, Scene.OwnedHome.GetComponent<bl_MiniMapItem>().IconColor.r);
        Assert.Equal(255, Scene.HomeForSale.GetComponent<bl_MiniMapItem>().IconColor.r);

        // The family apart for 35 minutes: the family stat falls
        Assert.Contains("FamilyMiniBar 0.99", p.Do("wait 36"));
    }

    [Fact]
    public void TheKitchenSeatsAMemberWhoEatsFromTheFridge()
    {
        var p = new Play();
        var fridge = Scene.OwnedHome.fridge;
        Dad.stats.hunger = 50;
        string s = p.Do(Fly(0, -1, 0.2));
        Assert.Contains("IndicatorTitle: Kitchen", s);
        Assert.Contains("IndicatorKey: Eat", s);

        s = p.Do("press Action", "wait 0.5");
        Assert.Contains("body Dad at (-2.0, -8.0) (held)", s);
        Assert.Equal(15, fridge.FoodSupply);
        p.Do("wait 3");
        Assert.InRange(Dad.stats.hunger, 40, 49);
        Assert.InRange(fridge.FoodSupply, 14, 14.95);

        s = p.Do("press Action", "wait 0.5");
        Assert.Contains("body Dad at (-2.0, -8.0)\n", s);
    }

    [Fact]
    public void TheWorkMinigameShowsWhileTheWorkerIsInFocus()
    {
        var p = new Play();
        string s = p.Do(Fly(0, 1, 1.35));
        Assert.Contains("IndicatorTitle: Office", s);
        s = p.Do("press Action", "wait 1.5");
        Assert.Contains("SkillCheckPercent:", s);
        Assert.Contains("WorkLvl: 1", s);
        Assert.Contains("Experience 0.00", s);

        var skill = Play.Find<SkillCheck>("SkillCheck");
        Until(p, () => Math.Abs(skill.pointerValue - skill.SuccesValue) < skill.succesThreshold);
        s = p.Do("press Click", "wait 0.1");
        Assert.Contains("Experience 0.10", s);
        Assert.Equal(3, Dad.stats.WorkExperience);

        s = p.Do("press F2", "wait 0.5");
        Assert.DoesNotContain("SkillCheckPercent", s);
        Assert.DoesNotContain("WorkLvl", s);
        float work = Scene.Game.work.Fill.transform.localScale.x;
        p.Do("wait 0.5");
        Assert.Equal(work, Scene.Game.work.Fill.transform.localScale.x);
        s = p.Do("press F1", "wait 1.5");
        Assert.Contains("SkillCheckPercent:", s);
        Assert.True(Scene.Game.work.Fill.transform.localScale.x > work);
    }

    [Fact]
    public void TheBabyLeftAtTheDaycareIsPickedUp()
    {
        var p = new Play();
        var baby = Scene.Baby.GetComponent<Baby>();
        Assert.Equal(2, baby.AlienSpawnPoints.Count);
        Assert.Contains(BabyAt(Crib), p.Do());

        // Picked up from the crib, it is carried to the door, where the daycare takes it
        p.Do(Fly(1, 0, 0.45));
        string s = p.Do("wait 6");
        Assert.Contains(BabyAt(Daycare), s);
        Assert.True(baby.inGarden);
        Assert.False(Scene.OwnedHome.BabyInside);
        Assert.Contains(AchievementsDatabase.instance.AchievementInventory, a => a.Name == "Independence day");

        // Cared for through 9:00; then Dad picks it up at the daycare and the crib takes it back
        p.Do("wait 45");
        Assert.Equal(1, Scene.Game.babyCareHours);
        p.Do(Fly(0, -1, 0.3));
        Assert.Matches(BackInCrib, p.Do("wait 2"));
        Assert.True(Scene.OwnedHome.BabyInside);
    }

    [Fact]
    public void TheScheduleDrawsALinePerMember()
    {
        var p = new Play();
        Assert.Contains("StatusPanel", p.Do("click StatusButton"));
        string s = p.Do("press OpenSchedule", "wait 0.5");
        Assert.Contains("SchedulePanel", s);
        Assert.DoesNotContain("StatusPanel", s);
        foreach (var name in new[] { "Dad", "Mom", "Kid" })
            Assert.Contains("MemberName(Clone): " + name, s);
        Assert.Equal(3, Regex.Matches(s, @"TaskLine\(Clone\) colour \(0, 0, 1\)").Count);     // office job, night shift
        Assert.Single(Regex.Matches(s, @"TaskLine\(Clone\) colour \(1, 0.92, 0.02\)")); // school
        Assert.True(Scene.Game.WindowOpen);
        // The time marker moves along the hours
        var schedule = Scene.Game.ScheduleHUD.GetComponent<Schedule>();
        p.Do("wait 3");
        float hour = schedule.positions[1].position.x - schedule.positions[0].position.x;
        Assert.Equal(schedule.positions[8].position.x + hour * TimeManager.instance.mins / 60, schedule.ActualTimeBar.transform.position.x, 3);

        s = p.Do("press OpenSchedule", "wait 0.5");
        Assert.DoesNotContain("SchedulePanel", s);
        Assert.DoesNotContain("TaskLine", s);
        Assert.False(Scene.Game.WindowOpen);
    }

    [Fact]
    public void TheTaskIndicatorShowsTheTaskOfTheMemberInFocus()
    {
        var p = new Play();
        p.Do("wait 6");
        string s = p.Do("press TaskIndicator", "wait 2");
        Assert.Contains("TaskName: Office job", s);
        Assert.Contains("TaskHours: 9:00 - 17:00", s);
        Assert.Contains("TaskIcon colour (0, 0, 1)", s);
        Assert.DoesNotContain("TaskName", p.Do("wait 8"));

        s = p.Do("press F3", "wait 2");
        Assert.Contains("TaskName: School", s);
        Assert.Contains("TaskHours: 8:00 - 15:00", s);

        // Focus moves on while it shows: it fades, and no longer holds back the lines of the member in focus
        s = p.Do("press F1", "wait 2.5");
        Assert.DoesNotContain("TaskName", s);
        Assert.False(Scene.Game.ShowingTaskIndicator);
    }

    [Fact]
    public void BuyingNeedsTheMoneyAndAnEmptyHome()
    {
        var p = new Play();
        p.Do(Fly(-1, 0, 1.5));
        MoneyManager.instance.Money = 100;
        string s = p.Do("press Action", "wait 1");
        Assert.Contains("MessageText: We don't have enough money.", s);

        MoneyManager.instance.Money = 2000;
        s = p.Do("wait 7", "press Action", "wait 1");
        Assert.Contains("MessageText: We can only have one home, and someone is still in ours.", s);
        Assert.Equal(2000, MoneyManager.instance.Money);
        Assert.Equal(new[] { Scene.OwnedHome }, FamilyManager.instance.OwnedHouses);
        Assert.True(Scene.OwnedHome.IsOwned);
        Assert.False(Scene.HomeForSale.IsOwned);
    }

    [Fact]
    public void APaidPlaceTakesItsPriceOrSaysThereIsNotEnoughMoney()
    {
        var p = new Play();
        var kid = Scene.Family[2];
        p.Do("press F3");
        Assert.Contains("IndicatorPrice: $600", p.Do(Fly(1, 1, 2.2)));
        int money = MoneyManager.instance.Money;
        Assert.Contains("Money: $" + (money - 600), p.Do("press Action", "wait 2"));
        Assert.True(kid.Interacting);

        MoneyManager.instance.Money = 100;
        p.Do("press Action", "wait 1");
        Assert.False(kid.Interacting);
        string s = p.Do("press Action", "wait 1");
        Assert.Contains("MessageText: We don't have enough money.", s);
        Assert.False(kid.Interacting);
        Assert.Equal(100, MoneyManager.instance.Money);
    }

    [Fact]
    public void ASchoolDayIsMissedWhenNoKidAttendsThatDay()
    {
        var p = new Play();
        var clock = TimeManager.instance;
        p.Do("press F3");
        p.Do(Fly(1, 1, 2.2));
        p.Do("press Action", "wait 2");
        clock.hours = 14; clock.mins = 59;
        p.Do("wait 2.5");   // class ends at 15:00 with the kid there, and lets it go
        Assert.False(Scene.Family[2].Interacting);
        Assert.Equal(0, Scene.Game.missedSchoolDays);

        // The next day's class starts at 8:00 and ends at 15:00 with nobody there
        clock.hours = 7; clock.mins = 59;
        p.Do("wait 1.5");
        clock.hours = 14; clock.mins = 59;
        p.Do("wait 2.5");
        Assert.Equal(1, Scene.Game.missedSchoolDays);
    }

    [Fact]
    public void TheFridgeRunsOut()
    {
        var p = new Play();
        var fridge = Scene.OwnedHome.fridge;
        p.Do(Fly(0, -1, 0.2));
        // A meal takes 5 and eating 0.1 a minute: the fourth meal finds less than 5
        for (int i = 0; i < 3; i++)
            p.Do("press Action", "wait 2");
        string s = p.Do("press Action", "wait 0.5");
        Assert.Contains("MessageText: The fridge is empty!", s);
        Assert.InRange(fridge.FoodSupply, 4.6, 4.8);
        Assert.False(Dad.Interacting);

        // Eating what is left: the meal stops when it is gone, and the line is said again
        fridge.FoodSupply = 5.05f;
        Dad.stats.hunger = 50;
        p.Do("wait 7", "press Action", "wait 0.2");
        Assert.True(Dad.Interacting);
        s = p.Do("wait 1.5");
        Assert.False(Dad.Interacting);
        Assert.Equal(0, fridge.FoodSupply);
        Assert.Contains("MessageText: The fridge is empty!", s);
    }

    [Fact]
    public void ClicksCountOnlyInsideTheSuccessWindow()
    {
        var p = new Play();
        p.Do(Fly(0, 1, 1.35));
        p.Do("press Action", "wait 1.5");
        var skill = Play.Find<SkillCheck>("SkillCheck");
        Until(p, () => Math.Abs(skill.pointerValue - skill.SuccesValue) > skill.succesThreshold + 5);
        p.Do("press Click", "wait 1.2");
        Assert.Equal(0, Dad.stats.WorkExperience);

        // Mom takes the other desk: marks run to the target, a click on one near it counts
        p.Do("press F2");
        p.Do(Fly(0, 1, 1.35));
        p.Do("press Action", "wait 1.5");
        var timing = Play.Find<TimingCheck>("TimingCheck");
        Func<float> nearest = () => timing.Objs.Select(o => Vector3.Distance(o.transform.position, timing.SuccesPoint.position)).DefaultIfEmpty(999).Min();
        Until(p, () => nearest() > 30 && nearest() < 999);
        Assert.Contains("TimingText: failed!", p.Do("press Click"));
        Until(p, () => nearest() < timing.SuccesThreshold);
        Assert.Contains("TimingText: +3 Work experience", p.Do("press Click"));
        Assert.Equal(3, Scene.Family[1].stats.WorkExperience);

        // Holding the button fails one mark, not every mark on the way
        Until(p, () => timing.Objs.Count >= 2 && timing.Objs.All(o => o.transform.position.x < timing.SuccesPoint.position.x - 30));
        var marks = timing.Objs.ToList();
        p.Do("hold Click", "wait 0.1", "release Click");
        Assert.Equal(marks.Count - 1, marks.Count(o => timing.Objs.Contains(o)));
    }

    [Fact]
    public void TheMemoryChallengeTakesTheButtonsInOrder()
    {
        var p = new Play();
        p.Do(Fly(-1, 1, 2));
        string s = p.Do("press Action", "wait 3");
        Assert.Contains("MemoryText: Memorize", s);
        var order = Regex.Matches(s, @"MemoryValue(\d+): (\d+)").OrderBy(m => int.Parse(m.Groups[2].Value)).Select(m => m.Groups[1].Value).ToList();
        Assert.InRange(order.Count, 3, 9);
        Assert.Contains("MemoryText: Press buttons in order", p.Do("wait 2"));
        foreach (var b in order)
            s = p.Do("click MemoryBtn" + b);
        Assert.Contains("MemoryText: Correct +5 Work Experience", s);
        Assert.Equal(5, Dad.stats.WorkExperience);

        // The next round, pressed in reverse order, fails
        s = p.Do("wait 4");
        order = Regex.Matches(s, @"MemoryValue(\d+): (\d+)").OrderByDescending(m => int.Parse(m.Groups[2].Value)).Select(m => m.Groups[1].Value).ToList();
        p.Do("wait 2");
        foreach (var b in order)
            s = p.Do("click MemoryBtn" + b);
        Assert.Contains("MemoryText: Fail", s);
        Assert.Contains("colour (1, 0, 0)", p.Do("wait 0.3"));
        Assert.Equal(5, Dad.stats.WorkExperience);
    }

    [Fact]
    public void OnlyAnAdultPicksUpTheBabyAndOnlyAfterTheCooldown()
    {
        var p = new Play();
        // The kid next to the crib does not pick the baby up
        p.Do("press F3");
        Assert.Contains(BabyAt(Crib), p.Do(Fly(1, 0, 0.15)));
        Assert.Contains(BabyAt(Crib), p.Do("wait 5"));

        // Mom does: the daycare takes it, and gives it to Mom, there at once, only 10 s after
        p.Do("press F2");
        p.Do(Fly(1, 0, 0.3));
        Assert.Contains(BabyAt(Daycare), p.Do("wait 1"));
        Assert.Contains(BabyAt(Daycare), p.Do(Fly(0, -1, 0.3, 2)));
        Assert.Matches(BackInCrib, p.Do("wait 8"));
    }

    [Fact]
    public void ANightShiftIsDrawnAsTwoLinesAcrossMidnight()
    {
        var p = new Play();
        var school = Scene.Family[2].WorkTask;
        school.failed = true;
        p.Do("press OpenSchedule", "wait 0.5");
        var schedule = Scene.Game.ScheduleHUD.GetComponent<Schedule>();
        float x0 = schedule.positions[0].position.x, hour = schedule.positions[1].position.x - x0;
        var lines = Engine.Objects.Where(o => o.name == "TaskLine(Clone)" && o.activeInHierarchy)
            .Select(o => o.GetComponent<Image>()).OrderBy(l => -l.transform.position.y).ThenBy(l => l.transform.position.x)
            .Select(l => ((l.transform.position.x - x0) / hour, l.rectTransform.sizeDelta.x / hour, l.color)).ToList();
        Assert.Equal(new[] { (9f, 8f, Color.blue), (0f, 6f, Color.blue), (22f, 2f, Color.blue), (8f, 7f, Color.red) }, lines);
    }

    [Fact]
    public void ABasketballShotGoodOrMissedFliesIntoTheNetAndBackToTheHand()
    {
        var p = new Play();
        // Dad takes the lab, so Mom gets the court
        p.Do(Fly(-1, 1, 2));
        p.Do("press Action", "wait 1", "press F2");
        p.Do(Fly(-1, 1, 2.5));
        Assert.Contains("body Ball at (-15.0, 6.0)", p.Do("press Action", "wait 1.5"));
        var skill = Play.Find<SkillCheck>("Basketball");
        var net = Play.Find<Animator>("BasketballNet");

        Until(p, () => Math.Abs(skill.pointerValue - skill.SuccesValue) > skill.succesThreshold + 5);
        Assert.Contains("body Ball at (-15.0, 10.0)", p.Do("press Click", "wait 0.1"));
        Assert.False(net.GetBool("Net"));
        Assert.Contains("body Ball at (-15.0, 6.0)", p.Do("wait 3"));

        Until(p, () => Math.Abs(skill.pointerValue - skill.SuccesValue) < skill.succesThreshold);
        Assert.Contains("body Ball at (-15.0, 10.0)", p.Do("press Click", "wait 0.1"));
        Assert.True(net.GetBool("Net"));
    }
}
