/*
 * Runs one game session as a single scene-wide manager. Start collects the player characters,
 * numbers them, focuses one, creates the FMOD sound instances, registers with TimeManager and
 * starts the loading screen; AwakeSession and BeginSession later turn input on. Each frame Update
 * reads input for the options menu, character switching, actions and car calling. InputsON,
 * GameEnded and Time.timeScale are shared pause state that OpenOptions, ResumeGame,
 * ShowAchievements, EndSession and GameOver each set in their own way. Money changes, activity
 * timers and achievement counters build up during play, and GameOver turns them into the final
 * stats screen and a player profile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SickscoreGames.HUDNavigationSystem;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



/// <summary>
/// Singleton: Awake keeps the first GameManager in instance and destroys the GameObject of any
/// later one, so other scripts reach this manager through GameManager.instance.
/// </summary>
public class GameManager : MonoBehaviour {

    //Variables 
    public static GameManager instance;

    //Numbers
    [HideInInspector] public bool InputsON;
    /// <summary>
    /// Messages created by SpawnMessage; IsMessageShowing and ForceMessageHide scan it by
    /// CharacterID, and entries leave only through AddRemoveMessage with add set to false.
    /// </summary>
    [HideInInspector] public List<Message> MessageList = new List<Message>();
    /// <summary>
    /// Family stat shared by every character; ChangeFamilyStat raises it only while it is below
    /// MaxFamily, and ends the game once it drops to 0 or less.
    /// </summary>
    public float Family = 100f;
    public float MaxFamily = 100f;

    //Others
    private CameraFollow camara;
    [HideInInspector] public Baby baby;
    [HideInInspector] public Transform target;
    public Character targetChar;
    public Bar work;
    /// <summary>
    /// Progress that Working adds workRate to on each repeat; it wraps back to 0 after passing
    /// WorkTotal and is not reset by StartWork.
    /// </summary>
    private float workCompletion;
    private float workRate;
    private float WorkTotal;
    //HUD
    private bl_MiniMap minimap;
    private HUDNavigationSystem navigationSystem;
    public Text MoneyText;
    public Text MoneyChange;
    private Animator MoneyChangeAnim;
    public Text[] Time;
    public TaskIndicator taskIndicator;
    [HideInInspector] public ActionIndicator Indicator;
    [HideInInspector] public StatusPanel status;
    //Window
    public bool WindowOpen;
    /// <summary>
    /// Panel last registered through ChangeWindow or OpenCloseWindow; ChangeWindow sends "Close" to
    /// it before replacing it.
    /// </summary>
    private GameObject OpenPanel;

    //End Game Stats
    public GameObject GameOverPanel;
    public Text TimeOver;
    public Text DrivingText;
    public Text FloatingText;
    public Text AtHomeText;
    public Text AtWorkText;
    public Text ProfileText;
    /// <summary>
    /// Incremented once per TimeStep; GameOver divides the four activity timers below by it to get
    /// percentages.
    /// </summary>
    public float TimeInTotal;
    public float TimeInCar;
    public float TimeFloating;
    public float TimeAtWork;
    public float TimeAtHome;
    [HideInInspector] public string PlayerProfile;
    [HideInInspector] private bool SessionStarded;
    private bool LoadingDone;

    //Final Stats
    public int ReferenceMoney;
    public float ReferenceFamily;
    /// <summary>
    /// Starts as the money held when Start runs, so the earned total includes the starting money as
    /// well as later gains.
    /// </summary>
    private int MEarned;
    /// <summary>
    /// Sum of the negative changes reported to ChangeMoney; CheckPlayerProfile weighs it against
    /// MEarned.
    /// </summary>
    private int MSpent;
    public int MoneyBalance;
    public Text MoneyEarned;
    public Text MoneySpent;
    public Text Balance;
    /// <summary>
    /// Weights for CheckPlayerProfile. For example, 100 time units in the car score 80, and the
    /// same time at work scores 150.
    /// </summary>
    private float TICMultiplier = 0.8f;
    private float TFMultiplier = 0.15f;
    private float TAWMultiplier = 1.5f;
    private float TAHMultiplier = 0.75f;
    private float MSMultiplier = 0.5f;

    //END OF DAY
    private EndOfDay EndDayPanel;

    //Achievements
    public GameObject AchievementsEnd;
    
    //Others
    public GameObject Upgrades;
    public GameObject CarCaller;
    public GameObject PlayerHUD;
    public GameObject MapPanelHUD;
    public GameObject MapDisplayHUD;
    public GameObject NavigationHUD;
    public GameObject ScheduleHUD;
    public GameObject actionIndicatorHUD;
    public GameObject OptionsImages;
    public GameObject OptionsMenu;
    public GameObject SettingsMenu;
    public GameObject spawnedMessage;
    public GameObject SkillBar;
    public GameObject ApplyJobPanel;
    [HideInInspector] public bool GameEnded;
    public bool ShowingTaskIndicator;

    //Sounds
    public FMOD.Studio.EventInstance Music;
    public FMOD.Studio.EventInstance CharSwap;
    public FMOD.Studio.EventInstance OptionsSFX;
    public FMOD.Studio.EventInstance PortalSFX;
    public FMOD.Studio.EventInstance ButtonHover;
    public FMOD.Studio.EventInstance EndGameStatsUI;
    public FMOD.Studio.EventInstance GoalsUISFX;
    
    //Portal
    public GameObject SpaceChecker;
    public SpaceShip Ship;
    public GameObject Portal;
    public LayerMask layerMask;

    //Loading
    public GameObject LS;
    public GameObject Loading;

    //Space Character
    public List<GameObject> Players = new List<GameObject>();
    /// <summary>
    /// Reports buffered by AddMissedSchoolDays until CheckAllSchools reads and clears them.
    /// </summary>
    private List<bool> AllSchools = new List<bool>();
    /// <summary>
    /// GetNPCID increments before returning, so the first ID handed out is 101.
    /// </summary>
    private int NpcID = 100;

    /// <summary>
    /// Parallel to CharactersInOrder: button i is highlighted when character i has focus, so both
    /// lists need the same order and length.
    /// </summary>
    public List<PjBTN> PjsBtn = new List<PjBTN>();
    public List<Character> CharactersInOrder = new List<Character>();
    public List<SmartButtons> MenuButtons = new List<SmartButtons>();
    /// <summary>
    /// True for the 10 seconds after a portal is spawned; SpawnPortal refuses another call while it
    /// is set.
    /// </summary>
    private bool CallerCooldown;

    private AchievementPanel achievementPanel;
    private AchievementEndPanel achievementEndPanel;
    private GeneralMsj generalMsj;

    //Private Achievements Variables
    [HideInInspector] public int donuts;
    [HideInInspector] public int hotdogs;
    [HideInInspector] public int fries;
    [HideInInspector] public int coffe;
    [HideInInspector] public int shakes;
    [HideInInspector] public int meals;
    [HideInInspector] public int drinks;
    [HideInInspector] public int missedSchoolDays;
    [HideInInspector] public bool ChangedJob;
    [HideInInspector] public int babyCareHours;
    [HideInInspector] public int WorkHours;
    [HideInInspector] public int CalledCars;
    [HideInInspector]
    public bool CantChangeMusic;


    [HideInInspector] public bool CanSwitchCharacters = true;
    
    // About MiniMap

    public FMOD.Studio.EventInstance OpenCloseMap;


    /// <summary>
    /// Latches for the three axes. A held stick fires once, and fires again only after the axis
    /// returns to exactly 0.
    /// </summary>
    private bool AxisInUse;
    private bool AxisHInUse;
    private bool AxisVInUse;

    public EventSystem Evento;
    public int TimeInGame;


    // Use this for initialization
    void Awake() {
        // The first manager to wake claims the slot, and a duplicate destroys its own GameObject
        // rather than replacing the existing instance.
        if (instance == null) {
            instance = this;
        } else if(instance != this) {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start () {

        //Start variables
        CanSwitchCharacters = true;
        // Both loading flags start false; BeginSession sets them after the loading screen
        // finishes.
        LoadingDone = false;
        SessionStarded = false;
        generalMsj = GetComponentInChildren<GeneralMsj>();
        achievementPanel = GetComponentInChildren<AchievementPanel>();
        achievementEndPanel = GetComponentInChildren<AchievementEndPanel>();
        EndDayPanel = GetComponentInChildren<EndOfDay>();
        TimeAtHome = 0;
        TimeAtWork = 0;
        TimeFloating = 0;
        TimeInCar = 0;
        // MoneyManager.instance must already exist here, because Start reads its money as the
        // earned baseline.
        MEarned = MoneyManager.instance.Money;
        MSpent = 0;

        // Values held for comparison against the final results; the family stat is captured before
        // any change is applied to it.
        ReferenceFamily = Family;
        ReferenceMoney = 2000;

        //MenuPause -> Funciones, apagar Panel respectivo
        ResumeGame(false);

        //Init End Game Panels
        AchievementsEnd.SetActive(false);
        // Update checks whether this panel is active to decide when Action or Boost should return
        // to the menu, so it has to start hidden.
        GameOverPanel.SetActive(false);
        
        //------------------

        MoneyChangeAnim= MoneyChange.gameObject.GetComponentInParent<Animator>();
        // The action indicator and status panel are children of this manager; Change calls
        // status.LoadInfo when a character gets focus.
        Indicator = GetComponentInChildren<ActionIndicator>();
        status = GetComponentInChildren<StatusPanel>();

        // The navigation system lives under the object tagged "Manager"; Change later points its
        // PlayerController at the focused character.
        navigationSystem = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<HUDNavigationSystem>();

        // PlayerPrefs.GetInt returns 0 for a missing key, so unless "Random" was stored as exactly
        // 1, the active objects tagged Player are gathered here; otherwise Players keeps whatever
        // it already holds.
        if(PlayerPrefs.GetInt("Random") != 1)
        {
            foreach (GameObject pj in GameObject.FindGameObjectsWithTag("Player"))
            {
                
                // Inactive player objects are skipped, so they get no ID and take no part in focus
                // cycling.
                if (pj.activeSelf)
                {
                    Players.Add(pj);
                }
                
            }
        }
        
        // Change needs this camera script to retarget, so it has to be found before the first
        // focus change below.
        camara = Camera.main.GetComponent<CameraFollow>();

        // IDs follow the order of Players and so must be assigned after the list is filled. Change
        // only acts while InputsON is true, which the ResumeGame(false) call above has set. If no
        // character is Focused, SearchFocus returns this manager's own transform.
        SetCharacterID();
        Change(SearchFocus());
        
        //start Music
        Music = FMODUnity.RuntimeManager.CreateInstance("event:/Music/Music");

        // The music parameters are set and the event played only when FMOD created a valid
        // instance.
        if (Music.isValid())
        {
            //Inicia Musica idle
            SoundManager.instance.ChangeParameter(Music, "traveling", 0);
            // Music starts with the traveling parameter at 0 and the station and family-member
            // parameters at 1.
            SoundManager.instance.ChangeParameter(Music, "Change", 1);
            SoundManager.instance.ChangeParameter(Music, "Mother", 1);
            SoundManager.instance.ChangeParameter(Music, "Child", 1);
            SoundManager.instance.ChangeParameter(Music, "Baby", 1);
            SoundManager.instance.ChangeParameter(Music, "Father", 1);
            SoundManager.instance.Play(Music);
        }

        ButtonHover = FMODUnity.RuntimeManager.CreateInstance("event:/UI/MainMenu/ButtonHover");
        PortalSFX = FMODUnity.RuntimeManager.CreateInstance("event:/Sfx/Vehicles/Jetcar/Teleport");
        CharSwap = FMODUnity.RuntimeManager.CreateInstance("event:/UI/Game/CharacterSwap");
        OptionsSFX = FMODUnity.RuntimeManager.CreateInstance("event:/UI/Game/Options");
        EndGameStatsUI = FMODUnity.RuntimeManager.CreateInstance("event:/UI/Game/GameEndStats");
        GoalsUISFX = FMODUnity.RuntimeManager.CreateInstance("event:/UI/Game/GoalsMenu");

        // Adds this object to TimeManager's timed objects.
        TimeManager.instance.TimedObjs.Add(gameObject);
        OpenCloseMap = FMODUnity.RuntimeManager.CreateInstance("event:/UI/Game/MiniMap");

        // Shows the loading screen and hands control to LevelLoader.
        LS.SetActive(true);
        LevelLoader.instance.PressToPlay();
    }

    //Sound instances are freed with their object
    void OnDestroy() {
        // Releases every FMOD instance that Start created, so none outlives the manager.
        Music.release();
        ButtonHover.release();
        PortalSFX.release();
        CharSwap.release();
        OptionsSFX.release();
        EndGameStatsUI.release();
        GoalsUISFX.release();
        OpenCloseMap.release();
    }
    
    

    /// <summary>
    /// Advances the session clocks by one unit each call. At exactly 00:00 the end-of-day panel is
    /// shown, and on any step during hour 1 it is hidden again; for example, a step at 00:30
    /// changes nothing.
    /// </summary>
    public void TimeStep() {

        TimeInGame++;
        // Clears the UI selection so that no button keeps focus from one step to the next.
        Evento.SetSelectedGameObject(null);

        TimeInTotal += 1f;
        if(TimeManager.instance.hours == 0 && TimeManager.instance.mins == 0)
        {
            EndDayPanel.Show();
        }
        else if (TimeManager.instance.hours == 1)
        {
            EndDayPanel.Hide();
        }

    }

    public void HideEndDayPanel()
    {
        EndDayPanel.Hide();
    }

    /// <summary>
    /// Writes the traveling parameter only when its value changes, which avoids resending a value
    /// the event already has.
    /// </summary>
    public void ChangeMusic(int value)
    {
        //Traveling
        if (!SoundManager.instance.EventHasThisParameterValue(Music, "traveling", value))
        {
            SoundManager.instance.ChangeParameter(Music, "traveling", value);
        }
    }

    /// <summary>
    /// Values of 0 or below are ignored, and once CantChangeMusic is set no further station change
    /// goes through.
    /// </summary>
    public void ChangeMusicStation(int value)
    {
        if(value > 0 && !CantChangeMusic)
        {
            SoundManager.instance.ChangeParameter(Music, "Change", value);
        }
    }

	// Update is called once per frame
	void Update () {

        // While the options menu is open, releasing Action or Boost presses the selected button.
        // Pushing the vertical axis fully up selects the previous button, and fully down selects
        // the next one.
        if (OptionsMenu.activeSelf)
        {
            if(Input.GetButtonUp ("Action") || Input.GetButtonUp ("Boost"))
            {
                PressSmartButton();
            }
            if (Input.GetAxisRaw("Vertical") >= 1 && !AxisVInUse)
            {
                SelectButton (false);
                AxisVInUse = true;
            }
            if (Input.GetAxisRaw("Vertical") <= -1 && !AxisVInUse)
            {
                SelectButton (true);
                AxisVInUse = true;
            }
            if (Input.GetAxisRaw("Vertical") == 0)
            {
                AxisVInUse = false;
            }
        }

        // On the game over screen, Action or Boost goes back to the main menu.
        if (GameOverPanel.activeSelf)
        {
            if ( Input.GetButtonDown ("Action") || Input.GetButtonDown ("Boost"))
            {
                LoadMenu();
            }
        }
        // While the achievement panel is showing, Action or Boost closes it.
        if (achievementPanel.Showing)
        {
            if (Input.GetButtonDown("Action") || Input.GetButtonDown("Boost"))
            {
                achievementPanel.Hide();
            }
        }

        // Works like the vertical latch: a positive axis moves focus forward, a negative one moves
        // it back, and each push counts only once.
        if (Input.GetAxisRaw("CharacterSwitch") >= 1 && AxisInUse ==false)
        {
            ChangeFocus();
            AxisInUse = true;
        }
        if (Input.GetAxisRaw("CharacterSwitch") <= -1 && AxisInUse ==false)
        {
            ChangeFocusReverse();
            AxisInUse = true;
        }
        if (Input.GetAxisRaw("CharacterSwitch") == 0)
        {
            AxisInUse = false;
        }
      


        // Optios Mennu

        if (Input.GetButtonDown("Menu"))
        {
            // The Menu button closes the achievement panel first, then the settings menu, and only
            // when neither is open does it toggle the options menu.
            if(achievementPanel.Showing)
            {
                achievementPanel.Hide();
            }
            else if (SettingsMenu.activeSelf)
            {
                SettingsMenu.GetComponent<settingsMenu>().hideSettingsMenu();
            }
            else if (!achievementPanel.Showing && !SettingsMenu.activeSelf)
            {
                // activeInHierarchy is checked here, so an options menu under an inactive parent
                // counts as closed and will be opened.
                if (!OptionsMenu.activeInHierarchy)
                {
                    
                    OpenOptions();

                }
                else
                {
                    ResumeGame(false);
                }
            }
            
        }

        
        
        
        //Cambiar de Character intuitivamente. Pasa el anterior al final y el siguiente primero.
        if (Input.GetButtonDown ("SwitchChar"))
        {
            // SwitchChar always cycles forward, using the same path as a positive CharacterSwitch
            // axis.
            ChangeFocus ();
        }

        // F1 to F3 jump straight to CharactersInOrder index 0 to 2.
        if (Input.GetKeyDown(KeyCode.F1))
            ChangeDirectFocus(0);

        if (Input.GetKeyDown(KeyCode.F2))
            ChangeDirectFocus(1);

        if (Input.GetKeyDown(KeyCode.F3))
            ChangeDirectFocus(2);

        // GetButton is true on every frame the button is held, so the task indicator is refreshed
        // each frame rather than once per press.
        if (Input.GetButton ("TaskIndicator"))
        {
            TaskIndicator();
        }

        // Action first calls Use on the focused character, and the second Action check further
        // down then calls DisableCGF in the same frame.
        if(Input.GetButtonDown ("Action"))
        {
            targetChar.Use();
        }
        
        if (Input.GetButtonDown ("OpenSchedule"))
        {
            // The schedule opens through its Schedule component rather than by activating the
            // object directly.
            ScheduleHUD.GetComponent<Schedule>().Open();
        }
        
        if (Input.GetButtonDown("Action"))
        {
            targetChar.DisableCGF();
        }

        // Upgrades open through the panel's own button handler.
        if (Input.GetButtonDown("OpenUpgrades"))
        {
            Upgrades.GetComponent<UpgradesPanel>().BtnUpgrades();
        }
        if (Input.GetButtonDown ("CarCaller"))
        {
            // CallCar does its own pause, ship and distance checks.
            CallCar();
        }
    }

    /// <summary>
    /// Fills the clock texts: Time[0] gets minutes, Time[1] hours, Time[2] the day count and
    /// Time[3] the weekday name. Values below 10 get a leading zero, so 7 becomes "07". A daysWeek
    /// outside 0 to 6 leaves the weekday text unchanged.
    /// </summary>
    public void ChangeTimer (int days, int hours, int mins, int daysWeek) {
        if(mins < 10)
        {
            Time [0].text = "0" + mins.ToString();
        }else
        {
            Time [0].text = mins.ToString();
        }
        if(hours < 10)
        {
            Time [1].text = "0" + hours.ToString();
        }else
        {
            Time [1].text = hours.ToString();
        }
        Time [2].text = days.ToString();
        switch (daysWeek)
        {
            case 0:
                Time [3].text = "Monday";
                break;
            case 1:
                Time [3].text = "Tuesday";
                break;
            case 2:
                Time [3].text = "Wednesday";
                break;
            case 3:
                Time [3].text = "Thursday";
                break;
            case 4:
                Time [3].text = "Friday";
                break;
            case 5:
                Time [3].text = "Saturday";
                break;
            case 6:
                Time [3].text = "Sunday";
                break;
        }
    }

    /// <summary>
    /// After 0.1 seconds, Working runs every 0.05 seconds until EndWork cancels it; both timings
    /// use scaled time.
    /// </summary>
    public void StartWork(float actualrate, float total) {
        workRate = actualrate;
        WorkTotal = total;
        InvokeRepeating ("Working", 0.1f, 0.05f);
    }

    public void EndWork() {
        // CancelInvoke by name stops every pending "Working" repeat on this component.
        CancelInvoke ("Working");
    }

    /// <summary>
    /// Adds one rate step and redraws the bar. With rate 2 and total 10, the fifth call reaches 10,
    /// which is not above the total and so stays; the sixth reaches 12 and wraps to 0.
    /// </summary>
    void Working() {
        workCompletion += workRate;
        if (workCompletion > WorkTotal) {
            workCompletion = 0;
        }
        work.ChangeBar(workCompletion, WorkTotal);
    }

    /// <summary>
    /// Unfocuses every character in Players, then focuses CharactersInOrder[number] when that index
    /// exists. The button highlight is applied outside that check, so number must also be a valid
    /// index into PjsBtn.
    /// </summary>
    public void ChangeDirectFocus(int number) {

        // The non-short-circuit & gives the same result as && for two bools; both flags must be
        // true.
        if (InputsON & CanSwitchCharacters){
            for (int i = 0; i < Players.Count; i++) {
                Character C = Players [i].GetComponent <Character> ();
                C.ChangeFocus (false);
            }

            if(number < CharactersInOrder.Count)
            {
                Character C = CharactersInOrder [number];
                C.ChangeFocus (true);
                target = C.transform;

                Change (target);
            }
        
            ResetPjBtns();
            PjsBtn [number].ChangeColor (true);
        }
    }

    /// <summary>
    /// Returns the transform of the last Focused character in Players order, or this manager's own
    /// transform when no character is focused.
    /// </summary>
    public Transform SearchFocus()
    {
        Transform objetivo = this.transform;
        for (int i = 0; i < Players.Count; i++)
        {
            Character C = Players[i].GetComponent<Character>();

            if (C.Focused == true)
            {
                objetivo = C.transform;
            }
        }

        return objetivo;
    }

    /// <summary>
    /// Moves focus to the next character in CharactersInOrder and wraps from the last to the first:
    /// with three characters and index 2 focused, index 0 gets focus. If none is Focused, target
    /// stays unchanged and Change reapplies it.
    /// </summary>
    public void ChangeFocus() {

        if (InputsON & CanSwitchCharacters)
        {
            for (int i = 0; i < CharactersInOrder.Count; i++)
            { //now checks by number instead of by objects in list
                Character C = CharactersInOrder[i];
                // Every button is cleared on each pass, so only the highlight set after the
                // focused character is found remains.
                ResetPjBtns();
                if (C.Focused == true)
                {
                    C.ChangeFocus(false);
                    if (i < CharactersInOrder.Count - 1)
                    {
                        CharactersInOrder[i + 1].ChangeFocus(true);
                        target = CharactersInOrder[i + 1].transform;
                        PjsBtn[i + 1].ChangeColor(true);
                    }
                    else
                    {
                        CharactersInOrder[0].ChangeFocus(true);
                        target = CharactersInOrder[0].transform;
                        PjsBtn[0].ChangeColor(true);
                    }

                    // Stops at the first focused character, so focus cannot move twice in one
                    // call.
                    break;
                }
            }
            Change(target);
        }
    }

    /// <summary>
    /// Mirror of ChangeFocus: moves to the previous character and wraps from index 0 to the last
    /// one.
    /// </summary>
    public void ChangeFocusReverse()
    {
        if (InputsON & CanSwitchCharacters)
        {
            for (int i = 0; i < CharactersInOrder.Count; i++)
            { //now checks by number instead of by objects in list
                Character C = CharactersInOrder[i];
                ResetPjBtns();
                if (C.Focused == true)
                {
                    C.ChangeFocus(false);
                    if (i > 0)
                    {
                        CharactersInOrder[i - 1].ChangeFocus(true);
                        target = CharactersInOrder[i - 1].transform;
                        PjsBtn[i - 1].ChangeColor(true);
                    }
                    else
                    {
                        CharactersInOrder[CharactersInOrder.Count - 1].ChangeFocus(true);
                        target = CharactersInOrder[CharactersInOrder.Count - 1].transform;
                        // The wrapped highlight uses the last index of PjsBtn while the character
                        // uses the last index of CharactersInOrder, so the two lists must have the
                        // same length.
                        PjsBtn[PjsBtn.Count - 1].ChangeColor(true);
                    }

                    break;
                }
            }
            Change(target);
        }
    }

    //Esta funcion cambia el Character y la camara que sigue el foco. 
    public void Change(Transform objetivo) {
        // Change does nothing while inputs are off, so a focus change made during a pause is
        // dropped.
        if (InputsON)
        {
            if (objetivo != null)
            {
                target = objetivo;
                // A target without a Character component still becomes target, but only the task
                // indicator and minigame check below run for it.
                targetChar = objetivo.GetComponent<Character>();
                // A focused character that is not in a station switches the music station to 2.
                if (targetChar != null && targetChar.inStation == false)
                {
                    ChangeMusicStation(2);
                }
                if (targetChar != null)
                {
                    SoundManager.instance.Play(CharSwap);
                    // Every player icon is shown first, and then only the focused character's
                    // minimap icon is hidden.
                    ShowPlayerIcons();
                    navigationSystem.PlayerController = objetivo;
                    if (objetivo != null && objetivo.gameObject.GetComponent<bl_MiniMapItem>() != null)
                    {
                        objetivo.gameObject.GetComponent<bl_MiniMapItem>().HideItem();
                    }
                    camara.ChangeTarget(objetivo);
                    // Minimap 0 follows the focused character's GameObject.
                    bl_MiniMapUtils.GetMiniMap(0).m_Target = objetivo.gameObject;

                    status.LoadInfo(targetChar);
                    // Music is set to traveling 1 while the focused character drives, and to 0
                    // otherwise.
                    if (targetChar.Driving)
                    {
                        ChangeMusic(1);
                    }
                    else
                    {
                        ChangeMusic(0);
                    }
                    // A dead character speaks a fixed message when it gets focus; characters
                    // without stats skip this check.
                    if (targetChar.stats != null)
                    {
                        if (targetChar.stats.Dead)
                        {
                            targetChar.SaySomething(TextDatabase.instance.CharacterMessages[22]);
                        }
                    }
                }

                TaskIndicator();

                MinigamesManager.instance.Check();
            }
        }
    }

    /// <summary>
    /// Shows the new total and a popup for the change, which is passed as a positive amount whose
    /// direction comes from positive. For example, (1500, 200, false) shows "$1500" and "-$200" and
    /// adds 200 to MSpent. A Change of 0 shows no sign text and counts nothing.
    /// </summary>
    public void ChangeMoney(int money, int Change, bool positive) {
        MoneyText.text = "$" + money.ToString();
        MoneyBalance = money;
        MoneyChange.enabled = true;
        if (positive && Change != 0) {
            MoneyChange.text = "+$" + Change.ToString();
            // The earned and spent totals are updated only inside the animator checks, so no
            // change is counted when no Animator was found.
            if (MoneyChangeAnim != null) {
                MoneyChangeAnim.SetBool("MoneyIn", true);
                MEarned = MEarned + Change;
            }
        } else if (Change != 0){
            MoneyChange.text = "-$" + Change.ToString();
            if (MoneyChangeAnim != null) {
                MoneyChangeAnim.SetBool("MoneyOut", true);
                MSpent = MSpent + Change;
            }
        }
        // Each call starts its own reset coroutine, which hides the popup two seconds later.
        StartCoroutine(DisableChangeMoney());
    }

    public IEnumerator DisableChangeMoney() {
        // WaitForSeconds uses scaled time, so the popup stays up while the game is paused.
        yield return new WaitForSeconds(2);
        MoneyChangeAnim.SetBool("MoneyIn", false);
        MoneyChangeAnim.SetBool("MoneyOut", false);
        MoneyChange.enabled = false;
    }

    /// <summary>
    /// Expects every object in Players to have a bl_MiniMapItem.
    /// </summary>
    private void ShowPlayerIcons() {
        for (int i = 0; i < Players.Count; i++)
        {
            Players[i].GetComponent<bl_MiniMapItem>().ShowItem();
        }
    }

    /// <summary>
    /// Gives each character its index in Players as its ID; SpawnMessage and TaskIndicator compare
    /// against these values.
    /// </summary>
    private void SetCharacterID()
    {
        int i = 0;
        foreach(GameObject pjs in Players)
        {
            pjs.GetComponent<Character>().ID = i;
            i++;
        }
    }
    /// <summary>
    /// Closes the panel that is currently open and records obj in its place, so a panel must
    /// already be registered when this is called.
    /// </summary>
    public void ChangeWindow(GameObject obj) {
        OpenPanel.SendMessage("Close");
        WindowOpen = true;
        OpenPanel = obj;
    }

    public void GeneralMessage(string text,Sprite icon)
    {
        generalMsj.Show(text, icon);
    }

    /// <summary>
    /// Registers obj as the open window, or clears the record when Open is false.
    /// </summary>
    public void OpenCloseWindow(bool Open, GameObject obj)
    {
        if(Open)
        {
            WindowOpen = true;
            OpenPanel = obj;
        }
        else
        {
            OpenPanel = null;
            WindowOpen = false;
        }
    }

    //Generador de mensajes
    public void SpawnMessage(string message, Transform pos, int ID, int priority, Msj.BackgroundType backgroundType)
    {
        // IsMessageShowing hides this character's lower-priority messages and reports whether one
        // of equal or higher priority remains; in that case nothing new is spawned. For example,
        // an existing message with priority 2 blocks a new one with priority 2 but is hidden by
        // one with priority 3.
        if (!IsMessageShowing(ID, priority))
        {
            if(ShowingTaskIndicator)
            {
                // While the task indicator is showing, messages for the focused character are
                // dropped, and the ones allowed through are placed as the first sibling so that
                // later UI children draw over them.
                if(targetChar.ID != ID)
                {
                    GameObject ms = Instantiate(spawnedMessage, transform.position, Quaternion.identity);
                    ms.transform.SetParent(transform, false);
                    ms.transform.position = transform.position;
                    ms.transform.SetSiblingIndex (0);
                    Message msj = ms.GetComponent<Message> ();
                    AddRemoveMessage(msj, true);
                    msj.Priority = priority;
                    msj.CharacterID = ID;
                    msj.Show(message, pos, backgroundType);
                }
            }
            else
            {
                GameObject ms = Instantiate(spawnedMessage, transform.position, Quaternion.identity);
                ms.transform.SetParent(transform, false);
                ms.transform.position = transform.position;
                Message msj = ms.GetComponent<Message>();
                AddRemoveMessage(msj, true);
                msj.Priority = priority;
                msj.CharacterID = ID;
                msj.Show(message, pos, backgroundType);
            }
            
            
        }

    }

    /// <summary>
    /// This overload skips the per-character priority check and leaves Priority and CharacterID as
    /// the Message already has them.
    /// </summary>
    public void SpawnMessage(string message, Transform pos, Msj.BackgroundType background)
    {
        GameObject ms = Instantiate(spawnedMessage, transform.position, Quaternion.identity);
        ms.transform.SetParent(transform, false);
        ms.transform.SetSiblingIndex(0);
        ms.transform.position = transform.position;
        Message msj = ms.GetComponent<Message>();
        AddRemoveMessage(msj, true);
        msj.Show(message, pos, background);

    }
    //-------

    public void AddRemoveMessage(Message message, bool add)
    {
        if(add)
        {
            MessageList.Add(message);
        }else
        {
            MessageList.Remove(message);
        }
    }

    /// <summary>
    /// Hides every tracked message for the given character, whatever its priority.
    /// </summary>
    void ForceMessageHide(int ID)
    {
        for (int i = 0; i < MessageList.Count; i++)
        {
            if (MessageList[i].CharacterID == ID)
            {
                MessageList[i].Hide();
            }
        }
    }

    /// <summary>
    /// Scans the messages in list order. Each message for this ID with a lower priority is hidden
    /// and the scan goes on; the first one with equal or higher priority stops the scan and makes
    /// the result true.
    /// </summary>
    bool IsMessageShowing(int ID, int priority)
    {
        bool showing = false;
        for (int i = 0; i < MessageList.Count; i++)
        {
            if (MessageList[i].CharacterID == ID)
            {
                if (MessageList[i].Priority < priority)
                {
                    showing = false;
                    MessageList[i].Hide();
                }
                else
                {
                    showing = true;
                    break;
                }
            }
        }
        if (showing)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void AcionItem()
    {
        Indicator.Action();
    }

    /// <summary>
    /// Any excess above the maximum is removed first. A positive value is added only while Family
    /// is below the maximum and can overshoot it until the next call: at 95 of 100, adding 10 gives
    /// 105, and the next call clamps it to 100. Negative values are always applied, and a result of
    /// 0 or less is clamped to 0 and ends the game.
    /// </summary>
    public void ChangeFamilyStat(float value)
    {
        if(Family > MaxFamily)
        {
            Family = MaxFamily;
        }
        if(value > 0 )
        {
            if(Family< MaxFamily)
            {
                Family += value;
                status.UpdateBars();
            }
        }else
        {

            Family += value;
            status.UpdateBars();
        }
        if (Family <= 0)
        {
            Family = 0;
            GameOver();
        }
    }

    /// <summary>
    /// Only speeds 0, 1 and 2 are forwarded to TimeManager; any other value is ignored.
    /// </summary>
    public void ChangeTimeSpeed(int value)
    {
        switch (value)
        {
            case 0:
                TimeManager.instance.ChangeGlobalSpeed(0);
                break;
            case 1:
                TimeManager.instance.ChangeGlobalSpeed(1);
                break;
            case 2:
                TimeManager.instance.ChangeGlobalSpeed(2);
                break;
            default:
                break;
        }
    }

    //KIA
    public void PlayerDeath(GameObject obj) 
    {
        if (Players.Count > 0)
        {
            Players.Remove(obj);
            if (Players.Count <= 0) { GameOver(); }
        } else {
            if (Players.Count <= 0) { GameOver(); }
        }
    }

    //calculo de profile
    public void CheckPlayerProfile()
    {
        float InCarAux = TimeInCar * TICMultiplier;
        float AtHomeAux = TimeAtHome * TAHMultiplier;
        float AtFloatingAux = TimeFloating * TFMultiplier;
        float AtWorkAux = TimeAtWork * TAWMultiplier;
        float AtSpendingsAux = MSpent * MSMultiplier;

        float profile = Mathf.Max(InCarAux, AtHomeAux, AtFloatingAux, AtWorkAux, AtSpendingsAux);

        //Spender
        if (profile == AtSpendingsAux)
        {
            // Both sides carry the same multiplier, so this compares MSpent with 90% of MEarned:
            // earned 1000 and spent 950 selects entry 0, spent 80 is at most 10% and selects entry
            // 1, and anything in between selects entry 6.
            if (profile >= (MEarned * 0.9) * MSMultiplier)
            {
                PlayerProfile = EndGameProfile.instance.CharacterProfile[0].ToString();
                print("0");
            } else if (profile <= (MEarned * 0.1) * MSMultiplier)
            {
                PlayerProfile = EndGameProfile.instance.CharacterProfile[1].ToString();
                print("1");
            } else
            {
                PlayerProfile = EndGameProfile.instance.CharacterProfile[6].ToString();
            }
        }  else if(profile == AtHomeAux)
        {
            PlayerProfile = EndGameProfile.instance.CharacterProfile[2].ToString();
        }
        else if (profile == AtWorkAux)
        {
            PlayerProfile = EndGameProfile.instance.CharacterProfile[3].ToString();
        }
        else if (profile == InCarAux)
        {
            PlayerProfile = EndGameProfile.instance.CharacterProfile[4].ToString();
        }
        else if (profile == AtFloatingAux)
        {
            PlayerProfile = EndGameProfile.instance.CharacterProfile[5].ToString();
        }
    }

    //END
    public void GameOver() 
    {
        //Sounds
        SoundManager.instance.Play(EndGameStatsUI);
        // The final station change is sent before CantChangeMusic is set, because
        // ChangeMusicStation ignores changes once the flag is on.
        ChangeMusicStation(10);
        //can't change music untill the other game session
        CantChangeMusic = true;
        //Shutdown game
        EndSession();

        //shutdown minigames
        MinigamesManager.instance.TurnOffAllMinigames();

        //First Achievement checks
        if (ChangedJob == false && TimeInGame > 600)
        {
            // Counts as completed only when ChangedJob is still false and more than 600 TimeStep
            // calls have passed.
            AchievementsDatabase.instance.CompleteAchievement(AchievementsDatabase.instance.AchievementsData[18]);
        }

        // Balance is earned minus spent, and earned already includes the starting money.
        MoneyBalance = (MEarned - MSpent);

        // Speed -1 goes straight to TimeManager because ChangeTimeSpeed ignores values outside 0
        // to 2.
        TimeManager.instance.ChangeGlobalSpeed(-1);
        GameEnded = true;
        InputsON = false;

        GameOverPanel.SetActive(true);
        GameOverPanel.GetComponent<CanvasGroup>().alpha = 1;
        // Uses the singular "day" only when exactly one day has passed.
        if (TimeManager.instance.days == 1)
        {
            TimeOver.text = "(You lasted " + TimeManager.instance.days + " day in space)";
        }
        else
        {
            TimeOver.text = "(You lasted " + TimeManager.instance.days + " days in space)";
        }

        MoneyEarned.text = "Money Earned = " + MEarned;
        MoneySpent.text = "Money Spent = " + MSpent;
        Balance.text = "Total Balance Amount = " + MoneyBalance;

        // Each activity timer is divided by a fixed factor (2 for work, 3 for the others) before
        // being taken as a percentage of TimeInTotal. For example, 40 at work over 100 total gives
        // 20%.
        AtWorkText.text = "At Work: " + Mathf.Round(((TimeAtWork / 2f) * 100) / TimeInTotal) + "%";
        AtHomeText.text = "At Home: " + Mathf.Round(((TimeAtHome / 3f) * 100) / TimeInTotal) + "%";
        DrivingText.text = "Driving: " + Mathf.Round(((TimeInCar / 3f) * 100) / TimeInTotal) + "%";
        FloatingText.text = "Floating: " + Mathf.Round(((TimeFloating / 3f) * 100) / TimeInTotal) + "%";

        CheckPlayerProfile();

        ProfileText.text = "Profile: " + PlayerProfile;

        AchievementsDatabase.instance.Save();
        // The end achievement panel is shown after Save has stored the achievements.
        ShowEndAchievements();

        // Time stops here, but Update keeps running, so Action on the game over panel still
        // reaches LoadMenu, which sets the time scale back to 1.
        UnityEngine.Time.timeScale = 0;

        
    }
    /// <summary>
    /// Keeps input off for two seconds, hides the loading object, then continues in BeginSession.
    /// </summary>
    public IEnumerator AwakeSession ()
    {
        InputsON = false;
        yield return new WaitForSeconds(2f);
        Loading.SetActive(false);
        StartCoroutine (BeginSession());
    }

    /// <summary>
    /// Signals the loader and the HUD animators that loading is finished, waits two seconds, turns
    /// input on and then tears down the loading pieces.
    /// </summary>
    public IEnumerator BeginSession()
    {
        LoadingDone = true;
        LevelLoader.instance.Loading.SetActive(false);
        LevelLoader.instance.LSAnimator.SetBool("IsPlayable", true);
        MapDisplayHUD.GetComponent<Animator>().SetBool("DoneLoadingMM", true);
        NavigationHUD.GetComponent<Animator>().SetBool("DoneLoading", true);

        yield return new WaitForSeconds(2f);
        LevelLoader.instance.Holder.SetActive(false);
        InputsON = true;

        //destroy animators
        Destroy(NavigationHUD.GetComponent<Animator>());
        // The HUD animators and canvas groups are destroyed once their done-loading animations
        // have had two seconds to play, so they no longer affect the HUD.
        Destroy(MapDisplayHUD.GetComponent<Animator>());
        Destroy(NavigationHUD.GetComponent<CanvasGroup>());
        Destroy(MapDisplayHUD.GetComponent<CanvasGroup>());

        yield return new WaitForSeconds(1f);
        // The LevelLoader object is destroyed last because the earlier steps still use
        // LevelLoader.instance.
        Destroy(LevelLoader.instance.gameObject);

        
        SessionStarded = true;
    }

    /// <summary>
    /// ResumeGame runs first to close the options menu and reset its flags; InputsON is then set
    /// back to false and every in-game HUD element is hidden.
    /// </summary>
    public void EndSession()
    {
        ResumeGame(false);

        InputsON = false;
        OptionsImages.SetActive(false);
        CarCaller.SetActive(false);
        PlayerHUD.SetActive(false);
        MapPanelHUD.SetActive(false);
        MapDisplayHUD.SetActive(false);
        NavigationHUD.SetActive(false);
        ScheduleHUD.SetActive(false);
        Upgrades.SetActive(false);
        actionIndicatorHUD.SetActive(false);
        AchievementsEnd.SetActive(true);
    }

    /// <summary>
    /// Time.timeScale is global and keeps its value across scene loads, so it has to be set back to
    /// 1 before scene 0 is loaded.
    /// </summary>
    public void LoadMenu()
    {
        UnityEngine.Time.timeScale = 1;
        SceneManager.LoadScene (0);
    }

    /// <summary>
    /// Pauses the game for the options menu: the first menu button is selected, inputs are blocked,
    /// GameEnded is set and time is frozen.
    /// </summary>
    public void OpenOptions()
    {
        ResetSmartButtons();
        MenuButtons[0].SelectBtn(true);

        //turn off indicator
        actionIndicatorHUD.SetActive(false);

        GameEnded = true;
        InputsON = false;
        OptionsImages.SetActive(false);
        OptionsMenu.SetActive(true);

        SoundManager.instance.ChangeParameter(OptionsSFX, "Action", 0);
        SoundManager.instance.Play(OptionsSFX);

        UnityEngine.Time.timeScale = 0;
    }

    /// <summary>
    /// Reverses OpenOptions and unfreezes time. goals picks the sound event for closing: the goals
    /// UI sound when true, the options sound otherwise.
    /// </summary>
    public void ResumeGame(bool goals)
    {
        ResetSmartButtons();

        //open indicator
        actionIndicatorHUD.SetActive(true);

        GameEnded = false;
        InputsON = true;

        if (goals == false)
        {
            SoundManager.instance.ChangeParameter(OptionsSFX, "Action", 1);
            SoundManager.instance.Play(OptionsSFX);
        }
        else
        {
            SoundManager.instance.ChangeParameter(GoalsUISFX, "Action", 1);
            SoundManager.instance.Play(GoalsUISFX);
        }
        
        OptionsImages.SetActive(true);
        OptionsMenu.SetActive(false);

        UnityEngine.Time.timeScale = 1;
    }


    public void ResetSmartButtons()
    {
        foreach (SmartButtons btn in MenuButtons)
        {
            btn.SelectBtn(false);
        }
    }

    /// <summary>
    /// next=true moves the selection down one index and wraps from last to first; false moves it up
    /// and wraps from first to last. With no button selected, only the hover sound plays.
    /// </summary>
    public void SelectButton(bool next)
    {
        SoundManager.instance.Play(ButtonHover);
        if (next)
        {
            for(int i = 0; i < MenuButtons.Count; i++)
            {
                if (MenuButtons[i].Selected)
                {
                    if (i == MenuButtons.Count-1)
                    {
                        MenuButtons[0].SelectBtn(true);
                    } else
                    {
                        MenuButtons[i+1].SelectBtn(true);
                    }
                    // The old button is deselected after the new one is selected, and the break
                    // stops the loop from reaching the newly selected button.
                    MenuButtons[i].SelectBtn(false);
                    break;
                }
            }
        } else
        {
            for (int i = 0; i < MenuButtons.Count; i++)
            {
                if (MenuButtons[i].Selected)
                {
                    if (i == 0)
                    {
                        MenuButtons[MenuButtons.Count - 1].SelectBtn(true);
                    } else
                    {
                        MenuButtons[i-1].SelectBtn(true);
                    }
                    MenuButtons[i].SelectBtn(false);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Presses every button marked Selected, not just the first one found.
    /// </summary>
    public void PressSmartButton()
    {
        foreach (SmartButtons btn in MenuButtons)
        {
            if (btn.Selected)
            {
                btn.Press();
            }
        }
    }

    public void ShowSettingsMenu()
    {
        SettingsMenu.GetComponent<settingsMenu>().Open();
        OptionsMenu.SetActive(false);
    }

    /// <summary>
    /// Opens the achievement panel in the same paused state that OpenOptions uses: inputs blocked,
    /// options hidden and time frozen.
    /// </summary>
    public void ShowAchievements()
    {
        ResetSmartButtons();

        GameEnded = true;
        InputsON = false;

        achievementPanel.Show();
        actionIndicatorHUD.SetActive(false);
        OptionsImages.SetActive(false);
        OptionsMenu.SetActive(false);

        SoundManager.instance.ChangeParameter(GoalsUISFX, "Action", 0);
        SoundManager.instance.Play(GoalsUISFX);

        UnityEngine.Time.timeScale = 0;
    }

    /// <summary>
    /// Unlike ShowAchievements, this sets neither the time scale nor any sound.
    /// </summary>
    public void ShowEndAchievements()
    {
        GameEnded = true;
        InputsON = false;

        achievementEndPanel.ShowEnd();

        OptionsImages.SetActive(false);
        OptionsMenu.SetActive(false);
    }


    public void ReturnMainMenu()
    {
        LoadMenu();
    }


    /// <summary>
    /// Calls the ship while time is running. The ship is found once by its tag and must be empty.
    /// Within 8 units of the focused character a refusal message is spoken instead. Otherwise spots
    /// 2 units to the left, right, above and below the character are tested in that order, and the
    /// first free one gets a portal.
    /// </summary>
    public void CallCar()
    {
        if (UnityEngine.Time.timeScale != 0)
        {
            if (Ship == null) { Ship = GameObject.FindGameObjectWithTag("Ship").GetComponent<SpaceShip>(); }

            if (Ship != null)
            {
                if (Ship.Driver == null && Ship.Kid == null && Ship.Adults.Count == 0)
                {
                    if (Vector3.Distance(Ship.transform.position, targetChar.transform.position) < 8)
                    {
                        targetChar.SaySomething(TextDatabase.instance.CharacterMessages[9]);
                    } else
                    {
                        GameObject Checker = Instantiate(SpaceChecker, transform.position, transform.rotation);
                        CheckSpace ChekingScript = Checker.GetComponent<CheckSpace>();
                        Checker.transform.position = new Vector3(targetChar.transform.position.x - 2, targetChar.transform.position.y, 0);
                        // A spot to the left uses direction 1 and a spot to the right uses 2; both
                        // vertical spots use direction 3.
                        if (ChekingScript.Check()) { StartCoroutine(SpawnPortal(Checker.transform.position, 1)); } else
                        {
                            Checker.transform.position = new Vector3(targetChar.transform.position.x + 2, targetChar.transform.position.y, 0);
                            if (ChekingScript.Check()) { StartCoroutine(SpawnPortal(Checker.transform.position, 2)); } else
                            {
                                Checker.transform.position = new Vector3(targetChar.transform.position.x, targetChar.transform.position.y + 2, 0);
                                if (ChekingScript.Check()) { StartCoroutine(SpawnPortal(Checker.transform.position, 3)); } else
                                {
                                    Checker.transform.position = new Vector3(targetChar.transform.position.x, targetChar.transform.position.y - 2, 0);
                                    if (ChekingScript.Check()) { StartCoroutine(SpawnPortal(Checker.transform.position, 3)); } else
                                    {
                                        targetChar.SaySomething(TextDatabase.instance.CharacterMessages[8]);
                                    }
                                }
                            }
                        }
                    }

                }
                else { targetChar.SaySomething(TextDatabase.instance.CharacterMessages[7]); }
            }
        }
    }

    /// <summary>
    /// Runs only while no cooldown is active; otherwise the character speaks a message. It spawns a
    /// portal that is removed after 10 seconds and moves the ship in 2.25 seconds later.
    /// </summary>
    private IEnumerator SpawnPortal(Vector3 pos, int Direction)
    {
        if (CallerCooldown == false)
        {
            StartCoroutine(CarCallerCooldown(10f));
            CallerCooldown = true;
            Vector3 Teleport = Vector3.zero;
            GameObject Port = Instantiate(Portal, pos, Portal.transform.rotation);


            //Sound
            SoundManager.instance.Play(PortalSFX, Port.transform, Port.GetComponent<Rigidbody>());


            // The portal is set apart from the ship spot. With direction 1 and the ship spot at
            // (8, 5, 0), the portal is placed at (6, 5.5, 0); direction 3 pushes it 3 units along
            // z and resets its rotation.
            if (Direction == 1)
            {
                Teleport = new Vector3(pos.x - 2, pos.y + 0.5f, pos.z);
                Port.transform.position = Teleport;
            }else if (Direction == 2)
            {
                Teleport = new Vector3(pos.x + 2, pos.y + 0.5f, pos.z);
                Port.transform.position = Teleport;
            }else if (Direction == 3) {
                Teleport = new Vector3(pos.x, pos.y, pos.z + 3);
                Port.transform.position = Teleport;
                Port.transform.rotation = Quaternion.Euler(0, 0, 0);
            }

            Destroy(Port, 10f);
            yield return new WaitForSeconds(2.25f);
            StartCoroutine(MoveCar(pos, Direction));
        } else { targetChar.SaySomething(TextDatabase.instance.CharacterMessages[10]); }
    }

    /// <summary>
    /// Counts every delivery for the achievements, turns the ship to face the given direction,
    /// places it at the ship spot and pulses the Animator's Portal flag for 0.2 seconds.
    /// </summary>
    private IEnumerator MoveCar (Vector3 Pos, int Direction)
    {
        CalledCars++;
        if (CalledCars >= 100)
        {
            AchievementsDatabase.instance.CompleteAchievement(AchievementsDatabase.instance.AchievementsData[25]);
        }
        AchievementsDatabase.instance.CompleteAchievement(AchievementsDatabase.instance.AchievementsData[10]);

        if (Direction == 1)
        {
            Ship.transform.rotation = Quaternion.Euler(0, 90, 0);
        } else if (Direction == 2)
        {
            Ship.transform.rotation = Quaternion.Euler(0, 270, 0);
        } else if (Direction == 3)
        {
            Ship.transform.rotation = Quaternion.Euler(0, 180, 0);
        }

        Ship.GetComponent<Animator>().SetBool("Portal", true);
        Ship.transform.position = Pos;
        yield return new WaitForSeconds(0.2f);
        Ship.GetComponent<Animator>().SetBool("Portal", false);
    }

    private IEnumerator CarCallerCooldown (float time)
    {
        yield return new WaitForSeconds(time);
        CallerCooldown = false;
    }

    /// <summary>
    /// Each call returns a new, higher ID.
    /// </summary>
    public int GetNPCID ()
    {
        NpcID++;
        return NpcID;
    }

    public void ResetPjBtns()
    {
        foreach (PjBTN pp in PjsBtn)
        {
            pp.ChangeColor (false);
        }
    }

    /// <summary>
    /// Adult characters show the task indicator only when they have a WorkInteractable, while all
    /// other types always show it. Any message for the focused character with priority -1 or higher
    /// then leads to all of that character's messages being hidden.
    /// </summary>
    public void TaskIndicator()
    {
        if (targetChar.type == Character.Type.Adult)
        {
            if (targetChar.WorkInteractable != null)
            {
                taskIndicator.Show(target);
                if (IsMessageShowing(targetChar.ID, -1))
                {
                    ForceMessageHide(targetChar.ID);
                }
            }
        }
        else {
            taskIndicator.Show(target);
            if (IsMessageShowing(targetChar.ID, -1))
            {
                ForceMessageHide(targetChar.ID);
            }
        }
    }

    /// <summary>
    /// Each report restarts a one-second timer, so reports that arrive within a second of each
    /// other are checked together as one day.
    /// </summary>
    public void AddMissedSchoolDays(bool Missed)
    {
        AllSchools.Add(Missed);
        CancelInvoke("CheckAllSchools");
        Invoke("CheckAllSchools", 1);
    }

    /// <summary>
    /// The missed-days counter goes up when none of the buffered reports is true; the buffer is
    /// then cleared, and the achievement completes from 20 counted days on.
    /// </summary>
    private void CheckAllSchools()
    {
        bool NoBody = true;
        foreach (bool school in AllSchools)
        {
            if (school == true) { NoBody = false; }
        }
        if (NoBody == true) { missedSchoolDays++; }
        AllSchools.Clear();
        if (missedSchoolDays >= 20) { AchievementsDatabase.instance.CompleteAchievement(AchievementsDatabase.instance.AchievementsData[16]); }
    }
}
