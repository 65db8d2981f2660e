/*
 * Pops up a panel above a player showing that player's work task, its hours and icon, while an
 * arrow turns toward the task. Show fades the panel in through repeated FadeIn calls, then Hide is
 * scheduled 4 s later, and FadeOut clears it. One second after the fade-out finishes, Cooldown
 * re-enables Show. The cooldown flag blocks new shows for 1.5 s at start and from each Show until
 * that point. GameManager.instance.ShowingTaskIndicator mirrors whether the panel is up.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskIndicator : MonoBehaviour
{

    public GameObject panel;
    public Text taskName;
    public Text timeRange;
    public Image Icon;
    public Transform Arrow;
    public Transform Pointer;


    bool showing;
    float Alpha;
    bool cooldown;
    CanvasGroup panelGroup;
    Animator anim;

    //Datos
    TaskReader task;
    Transform Player;
    Character character;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        panelGroup = panel.GetComponent<CanvasGroup>();
        panel.SetActive(false);
        cooldown = true;
        Invoke("Cooldown", 1.5f);
    }

    /// <summary>
    /// Makes the focus-loss fade-out start only once per showing; Cooldown resets it.
    /// </summary>
    bool Once;

    // Update is called once per frame
    void Update()
    {
        if (showing)
        {

            if (!character.Focused && !Once)
            {
                Once = true;
                GameManager.instance.ShowingTaskIndicator = false;
                // Forcing full alpha means the fade-out always takes the whole 100 steps, even
                // when it interrupts a fade-in.
                Alpha = 1f;
                CancelInvoke("FadeIn");
                CancelInvoke("FadeOut");
                InvokeRepeating("FadeOut", .1f, .016f);
            }

            var pos = Camera.main.WorldToScreenPoint(Player.position);
            // Places the panel 160 pixels above the player's screen position.
            pos = new Vector3(pos.x, pos.y + 160, pos.z);
            panel.transform.position = pos;

            if (task != null)
            {
                Vector3 targetDir = Camera.main.WorldToScreenPoint(task.transform.position) - transform.position;

                // Turns the arrow at most 1 radian per second toward the task's screen position.
                float step = 1f * Time.deltaTime;
                Vector3 newDir = Vector3.RotateTowards(Arrow.transform.forward, targetDir, step,0f);
                Arrow.transform.rotation = Quaternion.LookRotation(newDir);

                Pointer.localRotation = Quaternion.Euler(180,-90,-90);
            }
        }
    }

    public void Show(Transform player)
    {
        // Show does nothing until Cooldown has run, so calls during a fade or the following second
        // are ignored.
        if (!cooldown)
        {
            if (!showing)
            {
                GameManager.instance.ShowingTaskIndicator = true;

                Player = player;
                character = player.GetComponent<Character>();
                task = character.WorkTask;
                LoadInfo();

                panel.SetActive(true);
                showing = true;
                InvokeRepeating("FadeIn", .1f, .016f);
                cooldown = true;
            }
        }
    }

    public void Hide()
    {
        // Drops a pending automatic Hide so that a manual Hide is not followed by a second one.
        CancelInvoke("Hide");
        if (showing)
        {
            GameManager.instance.ShowingTaskIndicator = false;
            InvokeRepeating("FadeOut", .1f, .016f);
            cooldown = true;
        }
    }

    void LoadInfo()
    {
        if (task != null)
        {
            taskName.text = task.task.Name;
            // Hours are shown without padding; for example, start 9 and end 17 give "9:00 -
            // 17:00".
            timeRange.text = task.StartTime.ToString() + ":00 - " + task.EndTime.ToString() + ":00";
            Icon.sprite = Resources.Load<Sprite>(task.task.IconLocation);
            Color col = task.task.color;
            Icon.color = col;
        }
    }

    void FadeIn()
    {
        // Each 0.016 s tick adds 0.01, so reaching full alpha takes about 100 ticks, roughly 1.6
        // s.
        Alpha += 0.01f;
        panelGroup.alpha = Alpha;

        if (Alpha >= 1f)
        {
            Alpha = 1f;
            Invoke("Hide", 4f);
            CancelInvoke("FadeIn");
        }
    }

    void FadeOut()
    {
        Alpha -= 0.01f;
        panelGroup.alpha = Alpha;

        if (Alpha <= 0f)
        {
            showing = false;
            Alpha = 0f;
            panel.SetActive(false);
            // Show stays blocked for one more second after the panel disappears.
            Invoke("Cooldown", 1f);
            CancelInvoke("FadeOut");
        }
    }

    void Cooldown()
    {
        Once = false;
        cooldown = false;
    }
}
