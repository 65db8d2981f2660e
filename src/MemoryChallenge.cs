using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;

/// <summary>
/// A random set of buttons is shown numbered for timeToMemorize seconds and then blanked. The
/// player must press them in the same order within 10 s, and after each round a new one starts.
/// </summary>
public class MemoryChallenge : MonoBehaviour
{
    public List<MemoryBtns> MemoryBtn = new List<MemoryBtns>();
    private List<MemoryBtns> NeededBtns = new List<MemoryBtns>();
    private List<MemoryBtns> SelectedBtns = new List<MemoryBtns>();
    public int dificulty = 10;
    public float timeToMemorize = 2f;
    private float reward = 5f;

    private int amount;

    private bool PlayerTurn;

    public Text text;

    private MiniGame game;

    public List<SmartButtons> SmartBtn = new List<SmartButtons>();

    void Start()
    {
        game = GetComponent<MiniGame>();
        // dificulty is the exclusive upper bound of Random.Range(3, dificulty), so it is kept at 3
        // or more. amount must not exceed MemoryBtn.Count, otherwise the picking loop indexes an
        // empty list.
        if (dificulty <= 2)
        {
            dificulty = 3;
        }
        if (timeToMemorize <= 1f)
        {
            timeToMemorize = 1f;
        }
        ButtonSfx = FMODUnity.RuntimeManager.CreateInstance("event:/UI/MiniGames/NeutralPress");
        ButtonHover = FMODUnity.RuntimeManager.CreateInstance("event:/UI/Game/OptionsButtonHover");
    }

    //Sound instances are freed with their object
    void OnDestroy()
    {
        ButtonSfx.release();
        ButtonHover.release();
    }

    public FMOD.Studio.EventInstance ButtonSfx;
    public FMOD.Studio.EventInstance ButtonHover;
    private bool showing;
    private bool AxisVInUse;
    private bool AxisHInUse;

    private void Update()
    {
        if (showing && PlayerTurn)
        {
            // Input is read only while shown and during the player's turn.
            if (Input.GetButtonDown("Action") || Input.GetButtonDown("Boost") || Input.GetButtonDown("Return"))
                PressSmartButton();

            // The cooldown flag makes a held stick repeat every 0.15 s instead of every frame.
            if (Input.GetAxisRaw("Vertical") >= 1f && !AxisVInUse)
            {
                SelectButtonVertical(false);
                AxisVInUse = true;
                Invoke("CooldownV", 0.15f);

            }
            if (Input.GetAxisRaw("Vertical") <= -1f && !AxisVInUse)
            {
                SelectButtonVertical(true);
                AxisVInUse = true;
                Invoke("CooldownV", 0.15f);

            }
            if (Input.GetAxisRaw("Horizontal") >= 1f && !AxisHInUse)
            {
                SelectButtonHorizontal(true);
                AxisHInUse = true;
                Invoke("CooldownH", 0.15f);

            }
            if (Input.GetAxisRaw("Horizontal") <= -1f && !AxisHInUse)
            {
                SelectButtonHorizontal(false);
                AxisHInUse = true;
                Invoke("CooldownH", 0.15f);
            }
        }
    }

    void CooldownH()
    {
        AxisHInUse = false;
    }

    void CooldownV()
    {
        AxisVInUse = false;
    }

    public void Show()
    {
        showing = true;
        RestartGame();
    }

    public void Hide()
    {
        showing = false;
        PlayerTurn = false;
        ResetSmartButtons();
    }

    private void RestartGame()
    {
        ResetSmartButtons();
        ResetBtns();
        PlayerTurn = false;
        NeededBtns.Clear();
        SelectedBtns.Clear();
        // For example, dificulty 10 gives 3 to 9 buttons.
        amount = UnityEngine.Random.Range(3, dificulty);

        // Picks come from a copy so that no button is chosen twice.
        List<MemoryBtns> aux = new List<MemoryBtns>();
        foreach (MemoryBtns src in MemoryBtn)
        {
            aux.Add(src);
        }

        for (int i = 0; i < amount; i++)
        {
            int index = UnityEngine.Random.Range(0, aux.Count);
            NeededBtns.Add(aux[index]);
            aux.Remove(aux[index]);
        }

        StartCoroutine("ShowOrder");
    }


    /// <summary>
    /// Order: wait 1 s, number the needed buttons, wait timeToMemorize, blank them, pause 0.1 s,
    /// then hand over to the player with the first smart button selected.
    /// </summary>
    IEnumerator ShowOrder()
    {
        yield return new WaitForSeconds(1f);

        StartCoroutine(ChangeText("Memorize"));
        int aux = 1;
        foreach (MemoryBtns src in NeededBtns)
        {
            src.ChangeButton(true);
            src.SetValue(aux);
            aux++;
        }
        yield return new WaitForSeconds(timeToMemorize);
        foreach (MemoryBtns src in NeededBtns)
        {
            src.GameStart();
        }
        yield return new WaitForSeconds(0.1f);
        

        StartCoroutine(ChangeText("Press buttons in order"));
        PlayerTurn = true;
        SmartBtn[0].SelectBtn(true);
        // If the round is not finished in 10 s, TimeOff fails it. Success and Fail cancel this
        // timer.
        Invoke("TimeOff", 10f);
    }

    public void SelectButton(int btn)
    {
        if (PlayerTurn)
        {
            ButtonSfx.start();
            // Presses after the sequence is full are ignored. The same button pressed twice is
            // recorded twice, and the result is checked once the counts match.
            if (NeededBtns.Count > SelectedBtns.Count)
            {                
                SelectedBtns.Add(MemoryBtn[btn]);
                MemoryBtn[btn].ChangeButton(true);
                MemoryBtn[btn].SetValue(SelectedBtns.Count);
            }
            if (NeededBtns.Count <= SelectedBtns.Count)
            {
                CheckResult();
            }
        }
    }


    /// <summary>
    /// Buttons are compared by position, so success needs every ID in the same order.
    /// </summary>
    public void CheckResult()
    {
        int correct = 0;
        for (int i = 0; i < SelectedBtns.Count; i++)
        {
            if (SelectedBtns[i].ID == NeededBtns[i].ID)
            {
                correct++;
            }
        }
        if (correct >= NeededBtns.Count)
        {
            Success();
        }
        else
        {
            Fail();
        }
    }

    void ResetBtns()
    {
        foreach (MemoryBtns src in MemoryBtn)
        {
            src.GameStart();
        }
    }

    /// <summary>
    /// The chosen buttons blink three times, red on a loss, and then a fresh round starts.
    /// </summary>
    IEnumerator EndGame(bool win)
    {
        PlayerTurn = false;
        foreach (MemoryBtns src in SelectedBtns)
        {
            src.ChangeButton(false);
        }
        yield return new WaitForSeconds(0.25f);
        foreach (MemoryBtns src in SelectedBtns)
        {
            src.ChangeButton(true);
            if (!win)
            {
                src.BtnImg.color = Color.red;
            }
        }
        yield return new WaitForSeconds(0.25f);
        foreach (MemoryBtns src in SelectedBtns)
        {
            src.ChangeButton(false);
            if (!win)
            {
                src.BtnImg.color = Color.white;
            }
        }
        yield return new WaitForSeconds(0.25f);
        foreach (MemoryBtns src in SelectedBtns)
        {
            src.ChangeButton(true);
            if (!win)
            {
                src.BtnImg.color = Color.red;
            }
        }
        yield return new WaitForSeconds(0.25f);
        foreach (MemoryBtns src in SelectedBtns)
        {
            src.ChangeButton(false);
            if (!win)
            {
                src.BtnImg.color = Color.white;
            }
        }
        yield return new WaitForSeconds(0.25f);
        foreach (MemoryBtns src in SelectedBtns)
        {
            src.ChangeButton(true);
            if (!win)
            {
                src.BtnImg.color = Color.red;
            }
        }
        yield return new WaitForSeconds(1f);
        foreach (MemoryBtns src in SelectedBtns)
        {
            if (!win)
            {
                src.BtnImg.color = Color.white;
            }
        }
        RestartGame();
    }

    void Success()
    {
        // Once hidden this does nothing, so a TimeOff still pending after Hide neither rewards nor
        // fails.
        if (showing)
        {
            game.Success(reward);
            CancelInvoke("TimeOff");
            StartCoroutine(ChangeText("Correct +" + reward + " Work Experience"));
            StartCoroutine(EndGame(true));
        }
    }

    void Fail()
    {
        if (showing)
        {
            game.Fail();
            CancelInvoke("TimeOff");
            StartCoroutine(ChangeText("Fail"));
            StartCoroutine(EndGame(false));
        }
    }

    /// <summary>
    /// The text is cleared only if no newer message has replaced it during the 1.5 s.
    /// </summary>
    public IEnumerator ChangeText(string str)
    {
        text.text = str;
        yield return new WaitForSeconds(1.5f);
        if (text.text == str)
        {
            text.text = "";
        }
    }

    void TimeOff()
    {
        Fail();
    }

    public void ResetSmartButtons()
    {
        foreach (SmartButtons src in SmartBtn)
        {
            src.SelectBtn(false);
        }
    }

    /// <summary>
    /// Moves the selection one step through SmartBtn and wraps at both ends.
    /// </summary>
    public void SelectButtonHorizontal(bool next)
    {
        SoundManager.instance.Play(ButtonHover);
        if (next)
        {
            for (int i = 0; i < SmartBtn.Count; i++)
            {
                if (SmartBtn[i].Selected)
                {
                    if (i == SmartBtn.Count - 1)
                    {
                        SmartBtn[0].SelectBtn(true);
                    }
                    else
                    {
                        SmartBtn[i + 1].SelectBtn(true);
                    }
                    SmartBtn[i].SelectBtn(false);
                    return;
                }
            }
        }
        else
        {
            for (int i = 0; i < SmartBtn.Count; i++)
            {
                if (SmartBtn[i].Selected)
                {
                    if (i == 0)
                    {
                        SmartBtn[SmartBtn.Count - 1].SelectBtn(true);
                    }
                    else
                    {
                        SmartBtn[i - 1].SelectBtn(true);
                    }
                    SmartBtn[i].SelectBtn(false);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Assumes a grid of four columns and sixteen buttons. next moves down a row (+4) and wraps
    /// from the bottom row to the top: 13 goes to 1, and back from 2 goes to 14.
    /// </summary>
    public void SelectButtonVertical(bool next)
    {
        SoundManager.instance.Play(ButtonHover);
        if (next)
        {
            for (int i = 0; i < SmartBtn.Count; i++)
            {
                if (SmartBtn[i].Selected)
                {
                    if (i >= 12)
                    {
                        SmartBtn[i - 12].SelectBtn(true);
                    }
                    else
                    {
                        SmartBtn[i + 4].SelectBtn(true);
                    }
                    SmartBtn[i].SelectBtn(false);
                    return;
                }
            }
        }
        else
        {
            for (int i = 0; i < SmartBtn.Count; i++)
            {
                if (SmartBtn[i].Selected)
                {
                    if (i <= 3)
                    {
                        SmartBtn[i + 12].SelectBtn(true);
                    }
                    else
                    {
                        SmartBtn[i - 4].SelectBtn(true);
                    }
                    SmartBtn[i].SelectBtn(false);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Every button marked Selected is pressed.
    /// </summary>
    public void PressSmartButton()
    {
        foreach (SmartButtons src in SmartBtn)
        {
            if (src.Selected)
            {
                src.Press();
            }
        }
    }

}
