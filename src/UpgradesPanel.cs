/*
 * Slides an upgrades panel in and out through the Animator bool "Show", toggled by BtnUpgrades.
 * Show and Hide play the same FMOD event, with its "Action" parameter set to 0 or 1. Both do
 * nothing while Time.timeScale is 0, so the Showing flag does not change during a pause. Each Show
 * refreshes the icons by giving every image the On or Off sprite, according to whether the
 * matching upgrade in UpgradesManager is owned.
 */
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;

public class UpgradesPanel : MonoBehaviour
{

    public Image[] ProppelerUpgrades;
    public Image[] SuitUpgrades;
    public Image[] BabyCapsuleUpgrades;

    public Sprite On;
    public Sprite Off;

    /// <summary>
    /// Cached once in Start, so UpgradesManager.instance must already be set by then.
    /// </summary>
    UpgradesManager Upgrades;
    Animator anim;
    bool Showing;
    public FMOD.Studio.EventInstance UpgradeSFX;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        Upgrades = UpgradesManager.instance;
        // Created once here and released in OnDestroy.
        UpgradeSFX = RuntimeManager.CreateInstance("event:/UI/Game/UpgradeMenu");
    }

    //Sound instances are freed with their object
    void OnDestroy()
    {
        UpgradeSFX.release();
    }

    public void BtnUpgrades()
    {
        if (Showing)
        {
            Hide();
        }
        else
        {
            Show();
        }
    }

    public void Show()
    {
        // A paused game skips the sound, the animation and the refresh.
        if (Time.timeScale != 0)
        {
            SoundManager.instance.ChangeParameter(UpgradeSFX, "Action", 0);
            SoundManager.instance.Play(UpgradeSFX);
            Showing = true;
            anim.SetBool("Show", true);
            LoadUpgrades();
        }
    }

    public void Hide()
    {
        if (Time.timeScale != 0)
        {
            SoundManager.instance.ChangeParameter(UpgradeSFX, "Action", 1);
            SoundManager.instance.Play(UpgradeSFX);
            Showing = false;
            anim.SetBool("Show", false);
        }
    }

    public void LoadUpgrades()
    {
        // Image i shows upgrade i, and the loop is bounded by the image array, so PropellerU needs
        // at least as many entries as there are images; the same holds for the two loops below.
        for (int i = 0; i < ProppelerUpgrades.Length; i++)
        {
            if (Upgrades.PropellerU[i].Owned)
            {
                ProppelerUpgrades[i].sprite = On;
            }
            else
            {
                ProppelerUpgrades[i].sprite = Off;
            }
        }

        for (int i = 0; i < SuitUpgrades.Length; i++)
        {
            if (Upgrades.SpaceSuitU[i].Owned)
            {
                SuitUpgrades[i].sprite = On;
            }
            else
            {
                SuitUpgrades[i].sprite = Off;
            }
        }

        for (int i = 0; i < BabyCapsuleUpgrades.Length; i++)
        {
            if (Upgrades.BabyCapsuleU[i].Owned)
            {
                BabyCapsuleUpgrades[i].sprite = On;
            }
            else
            {
                BabyCapsuleUpgrades[i].sprite = Off;
            }
        }
    }
}
