// The scene's upgrades and tooltips, achievements, pause menu, settings.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scene
{
    static void BuildMenus()
    {
        // Upgrades panel (OpenUpgrades): an image per upgrade, its tooltip from PointerInfo
        Game.Upgrades.AddComponent<Animator>();
        var upgrades = Game.Upgrades.AddComponent<UpgradesPanel>();
        upgrades.On = Sprite("UpgradeOn");
        upgrades.Off = Sprite("UpgradeOff");
        upgrades.ProppelerUpgrades = UpgradeImages(Upgrade.Type.Propeller);
        upgrades.SuitUpgrades = UpgradeImages(Upgrade.Type.SpaceSuit);
        upgrades.BabyCapsuleUpgrades = UpgradeImages(Upgrade.Type.BabyCapsule);
        Btn(Hud, "UpgradesButton", upgrades.BtnUpgrades);
        var tooltips = Obj("Tooltips", Canvas).AddComponent<Tooltips>();
        tooltips.Panel = Obj("TooltipPanel", tooltips.gameObject);
        tooltips.title = Label(tooltips.Panel, "TooltipTitle");
        tooltips.description = Label(tooltips.Panel, "TooltipDescription");
        tooltips.Panel.SetActive(false);

        // Options menu (Menu): Vertical moves the selection, Action presses it
        string[] options = { "Resume", "Settings", "Goals", "MainMenu" };
        UnityAction[] actions = { () => Game.ResumeGame(false), Game.ShowSettingsMenu, Game.ShowAchievements, Game.ReturnMainMenu };
        for (int i = 0; i < options.Length; i++)
            Game.MenuButtons.Add(Choice(Game.OptionsMenu, options[i] + "Button", options[i], actions[i]).gameObject.AddComponent<SmartButtons>());

        // Settings: the stand-in's Dropdown, Toggle and Slider have no onValueChanged, so the choices a player
        // clicks in them are buttons that set the control and call its handler, as Unity's onValueChanged would
        var s = Game.SettingsMenu.GetComponent<settingsMenu>();
        Game.SettingsMenu.AddComponent<CanvasGroup>().alpha = 0;
        s.settingsUI = Game.SettingsMenu;
        s.menuUI = Game.OptionsMenu;
        s.gms = Canvas.GetComponentInChildren<GeneralMsj>();
        s.resolutionDropdown = Obj("ResolutionDropdown", Game.SettingsMenu).AddComponent<Dropdown>();
        for (int i = 0; i < Screen.resolutions.Length; i++)
        {
            int r = i;
            Choice(s.resolutionDropdown.gameObject, "Resolution" + r, null, () => { s.resolutionDropdown.value = r; s.SetResolution(r); });
        }
        s.qualityDropDown = Obj("QualityDropdown", Game.SettingsMenu).AddComponent<Dropdown>();
        s.qualityDropDown.options = new List<string> { "Low", "Medium", "High" };
        s.qualityDropDown.value = QualitySettings.GetQualityLevel(); // the level in force
        for (int i = 0; i < s.qualityDropDown.options.Count; i++)
        {
            int q = i;
            Choice(s.qualityDropDown.gameObject, "Quality" + q, null, () => s.setQuality(q));
        }
        var full = Choice(Game.SettingsMenu, "FullScreenToggle", "Full screen", () => s.setFullScreen(!s.fullScreenToggle.isOn));
        s.fullScreenToggle = full.gameObject.AddComponent<Toggle>();
        var slider = Obj("VolumeSlider", Game.SettingsMenu).AddComponent<Slider>();
        slider.value = 1;
        for (int v = 0; v <= 100; v += 25)
        {
            float volume = v / 100f;
            Choice(slider.gameObject, "Volume" + v, null, () => { slider.value = volume; s.setVolume(volume); });
        }
        Choice(Game.SettingsMenu, "BackButton", "Back", s.hideSettingsMenu);
        Choice(Game.SettingsMenu, "ResetGoalsButton", "Reset goals", s.OpenResetConfirmPanel);
        s.ResetConfirmPanel = Obj("ResetConfirmPanel", Game.SettingsMenu);
        Label(s.ResetConfirmPanel, "ResetQuestion", "Delete all goals progress?");
        Choice(s.ResetConfirmPanel, "ConfirmResetButton", "Yes", s.ResetAchievementProgress);
        Choice(s.ResetConfirmPanel, "CancelResetButton", "No", s.CloseResetConfirmPanel);
    }

    static Image[] UpgradeImages(Upgrade.Type type)
    {
        var images = new Image[4];
        for (int i = 0; i < images.Length; i++)
        {
            images[i] = Picture(Game.Upgrades, type + "Upgrade" + (i + 1));
            var info = images[i].gameObject.AddComponent<PointerInfo>();
            info.IsUpgrade = true;
            info.type = type;
            info.order = (Upgrade.Order)i;
        }
        return images;
    }

    // A button with its caption, as Unity's UI buttons have
    static Button Choice(GameObject parent, string name, string caption, UnityAction onClick)
    {
        var b = Btn(parent, name, onClick);
        if (caption != null) Label(b.gameObject, name + "Text", caption);
        return b;
    }
}
