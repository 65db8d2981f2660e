// Upgrades and tooltips, achievements, pause menu, settings; then the rules they rest on.
using System.IO;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static string SaveFile => Application.persistentDataPath + "/Achievements.dat";

    [Fact]
    public void UpgradesPanelShowsOwnedAndTooltipsAndAnOwnedUpgradeChangesItsRule()
    {
        float Flight(bool turbo)
        {
            var run = new Play();
            UpgradesManager.instance.PropellerU[0].Owned = turbo;
            float x = Scene.Family[0].transform.position.x;
            run.Do("axis Horizontal 1", "wait 0.3");
            return Scene.Family[0].transform.position.x - x;
        }
        float plain = Flight(false), turbo = Flight(true);
        Assert.True(turbo > plain * 1.5f, plain + " / " + turbo);

        var p = new Play();
        UpgradesManager.instance.SpaceSuitU[3].Owned = true;
        p.Do("press OpenUpgrades");
        Assert.Equal("UpgradeOn", Play.Find<Image>("SpaceSuitUpgrade4").sprite.name);
        Assert.Equal("UpgradeOff", Play.Find<Image>("PropellerUpgrade1").sprite.name);

        string screen = p.Do("hover SpaceSuitUpgrade4");
        Assert.Contains("TooltipTitle: Medic Suit", screen);
        Assert.Contains("TooltipDescription: Reviving a family member costs half the health", screen);
        Assert.DoesNotContain("TooltipTitle", p.Do("unhover SpaceSuitUpgrade4"));
    }

    [Fact]
    public void MenuOpensOptionsVerticalMovesTheSelectionActionPressesIt()
    {
        var p = new Play();
        p.Do("axis Horizontal 1", "wait 1.5", "axis Horizontal 0", "wait 0.5");
        Assert.Contains("ResumeButton colour (1, 0.92, 0.02)", p.Do("press Menu"));
        Assert.Equal(0, Time.timeScale);
        p.Do("press Action", "wait 2");
        Assert.False(Scene.Game.OptionsMenu.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Scene.Family[0].Driving); // the menu's Action doesn't enter the car next to the member

        string screen = p.Do("press Menu", "axis Vertical -1", "axis Vertical 0");
        Assert.Contains("SettingsButton colour (1, 0.92, 0.02)", screen);
        Assert.DoesNotContain("ResumeButton colour", screen);
        p.Do("press Action");
        Assert.True(Scene.Game.SettingsMenu.activeSelf);
        Assert.False(Scene.Game.OptionsMenu.activeSelf);

        p.Do("press Menu", "axis Vertical -1", "axis Vertical 0");
        Assert.Contains("GoalsList: [ ] Happy Worker", p.Do("press Action"));

        p.Do("press Action");
        Assert.False(Scene.Game.GetComponentInChildren<AchievementPanel>().Showing);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SettingsSetResolutionQualityFullScreenAndVolume()
    {
        var p = new Play();
        p.Do("press Menu", "click SettingsButton");
        var s = settingsMenu.instance;
        var volume = Camera.main.GetComponent<PostProcessVolume>();
        Assert.Equal(2, s.resolutionDropdown.value);                // the screen's own resolution
        Assert.True(s.fullScreenToggle.isOn);
        Assert.True(volume.enabled);

        p.Do("click Resolution0", "click Quality1", "click FullScreenToggle", "click Volume25");
        Assert.Equal(1280, Screen.width);
        Assert.Equal(720, Screen.height);
        Assert.False(volume.enabled);
        Assert.False(Screen.fullScreen);
        Assert.False(s.fullScreenToggle.isOn);
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("Volume"));

        p.Do("click Quality2", "click FullScreenToggle");
        Assert.True(volume.enabled);
        Assert.True(Screen.fullScreen);
    }

    [Fact]
    public void AGoalPaysOnceIsSavedForTheNextRunAndTheSettingsResetDeletesIt()
    {
        var p = new Play();
        var goals = AchievementsDatabase.instance;
        int money = MoneyManager.instance.Money;
        goals.CompleteAchievement(goals.AchievementsData[0]);
        goals.CompleteAchievement(goals.AchievementsData[0]);
        goals.CompleteAchievement(29);
        goals.CompleteAchievement(29);
        Assert.Equal(money + 250 + 1000, MoneyManager.instance.Money);
        p.Host.Quit();

        p = new Play(keepSaves: true);
        goals = AchievementsDatabase.instance;
        money = MoneyManager.instance.Money;
        Assert.Contains("GoalsList: [x] Happy Worker", p.Do("press Menu", "click GoalsButton"));
        goals.CompleteAchievement(goals.AchievementsData[0]);
        Assert.Equal(money, MoneyManager.instance.Money);

        p.Do("press Action", "press Menu", "click SettingsButton", "click ResetGoalsButton");
        Assert.True(settingsMenu.instance.ResetConfirmPanel.activeSelf);
        string screen = p.Do("click ConfirmResetButton");
        Assert.Contains("ToastText: Goals Progress Reset!", screen);
        Assert.False(File.Exists(SaveFile));
        p.Host.Quit();

        new Play(keepSaves: true);
        Assert.False(AchievementsDatabase.instance.CheckIfInList(AchievementsDatabase.instance.AchievementsData[0]));
    }

    [Fact]
    public void MenuSelectionWrapsBothWaysAndMainMenuLeavesTheGame()
    {
        var p = new Play();
        Assert.Contains("MainMenuButton colour (1, 0.92, 0.02)", p.Do("press Menu", "axis Vertical 1", "axis Vertical 0"));
        Assert.Contains("ResumeButton colour (1, 0.92, 0.02)", p.Do("axis Vertical -1", "axis Vertical 0"));

        p.Do("axis Vertical 1", "axis Vertical 0", "press Action");
        Assert.Contains("Loading scene 0", p.Output.ToString());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void VolumeAndQualityAreRestoredAtTheNextStart()
    {
        var p = new Play();
        p.Do("press Menu", "click SettingsButton", "click Volume50", "click Quality0");
        p.Host.Quit();

        new Play(keepSaves: true);
        Assert.Equal(0.5f, Scene.Game.SettingsMenu.GetComponentInChildren<Slider>(true).value);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.False(Camera.main.GetComponent<PostProcessVolume>().enabled);
    }
}
