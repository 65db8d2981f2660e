/*
 * Draws a daily timetable panel with one name label per player character. Each character's task
 * appears as a horizontal bar placed between the hour markers in positions, and a time indicator
 * slides along the same markers. The object adds itself to TimeManager.TimedObjs and exposes
 * TimeStep. On a day change TimeStep moves the indicator and rebuilds the bars, and while the
 * panel is open it moves the indicator. Open and Close follow GameManager's single-window state
 * and play the schedule sound with Action 0 or 1. Every spawned label and bar is tracked in
 * SpawnedObjs, so each rebuild destroys the previous set first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Schedule : MonoBehaviour
{
    public Image LinePrefab;
    public GameObject panel;
    /// <summary>
    /// These are hour markers. Indexes up to 24 are read (task times, time.hours+1 and 24 itself),
    /// so at least 25 entries are needed.
    /// </summary>
    public Transform[] positions;

    private TimeManager time;
    public GameObject ActualTimeBar;

    public List<GameObject> SpawnedObjs = new List<GameObject>();

    public Transform Content;
    public Text PlayerTxtPrefab;
    /// <summary>
    /// Characters accumulate across rebuilds and are matched by ID, so each one appears once.
    /// Nothing in this class removes entries.
    /// </summary>
    public List<Character> characters = new List<Character>();

    public Transform StartPos;
    GameManager manager;

    bool Showing;

    /// <summary>
    /// Row gap as a percentage of screen height. With Spacing 5 on a 1080-pixel screen, row i sits
    /// i*54 pixels below StartPos.
    /// </summary>
    [Range(0, 10)]
    public float Spacing;
    /// <summary>
    /// Bar thickness as a percentage of screen height. For example, 2 gives 21.6 pixels on a
    /// 1080-pixel screen.
    /// </summary>
    [Range(0, 10)]
    public float lineWidth;
    private bool FirstTime = true;
    int day;
    /// <summary>
    /// Set to day+1 after a night task is drawn. It starts at -1 so that no day matches before any
    /// night task has been drawn.
    /// </summary>
    int NextNightDay = -1;

    public FMOD.Studio.EventInstance ScheduleSFX;

    void Start()
    {
        manager = GameManager.instance;
        time = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<TimeManager>();
        // This needs an active object tagged Manager with a TimeManager among its children.
        // Otherwise time is null and this line throws.
        time.TimedObjs.Add(gameObject);

        ChangeIndicatorPosition();

        // The truncated StartTime.x seeds day, so the first TimeStep counts as a day change only
        // if time.days differs from it.
        day = (int)time.StartTime.x;

        ScheduleSFX = FMODUnity.RuntimeManager.CreateInstance("event:/UI/Game/Schedule");
    }

    //Sound instances are freed with their object
    void OnDestroy()
    {
        ScheduleSFX.release();
    }

    /// <summary>
    /// Rebuilds the panel: clears old objects, waits 0.1 s, merges manager.Players into characters
    /// by ID, then for row i places a name label and draws that character's task bars.
    /// </summary>
    IEnumerator LoadTask()
    {
        ClearSpawnedObjs();

        // WaitForSeconds uses scaled time, so this wait does not finish while Time.timeScale is 0.
        yield return new WaitForSeconds(.1f);

        foreach (var item in manager.Players)
        {
            // A player is added only if no existing entry has the same ID. When the list is empty,
            // the ID check is skipped and the player is added directly.
            if (characters.Count != 0)
            {
                bool Add = true;
                foreach (var item2 in characters)
                {
                    if (item2.ID == item.GetComponent<Character>().ID)
                    {
                        Add = false;
                    }
                }
                if (Add)
                {
                    characters.Add(item.GetComponent<Character>());
                }
            }
            else
            characters.Add(item.GetComponent<Character>());

        }

        int i = 0;
        foreach (var character in characters)
        {
            float y = i * (Screen.height * Spacing / 100);

            Vector3 pos = new Vector3(StartPos.position.x, StartPos.position.y - y, StartPos.position.z);
            Vector3 StartPoint = new Vector3(0, 0, 0);
            Vector3 EndPoint = new Vector3(0, 0, 0);

            Text txt = Instantiate(PlayerTxtPrefab, pos, Quaternion.identity);
            // With worldPositionStays false the local values are kept as they are, so the world
            // position is set again on the next line.
            txt.transform.SetParent(panel.transform, false);

            txt.transform.position = pos;
            txt.text = character.gameObject.name;



            SpawnedObjs.Add(txt.gameObject);

            TaskReader task = null;
            Color color = Color.white;

            // Adults take their task from WorkInteractable and get a blue bar, and kids take
            // WorkTask and get a yellow bar. Any other type, or an adult without a
            // WorkInteractable, gets a name label but no bar.
            if (character.type == Character.Type.Adult)
            {
                if (character != null && character.WorkInteractable != null)
                {
                    task = character.WorkInteractable.task;

                    color = Color.blue;
                }
            }
            else if(character.type == Character.Type.Kid)
            {
                task = character.WorkTask;
                color = Color.yellow;
            }

            if (task != null)
            {
                 RectTransform contentRec = Content.GetComponent<RectTransform>();

                //color
                if (task.dayoff)
                {
                    color = Color.gray;
                }

                if (task.failed)
                {
                    color = Color.red;
                }


                //dibuja 
                if (task.night)
                {



                    // A night task crosses midnight, so it is drawn as two segments on the same
                    // row: from hour 0 to EndTime, and from StartTime to hour 24. For StartTime 22
                    // and EndTime 6, the bars cover 0 to 6 and 22 to 24.
                    if (day == NextNightDay)
                    {
                        StartPoint = new Vector3(positions[0].position.x , pos.y, 0);
                        EndPoint = new Vector3(positions[task.EndTime].position.x, pos.y, 0);
                        DrawLine(StartPoint, EndPoint, color);

                        StartPoint = new Vector3(positions[task.StartTime].position.x, pos.y, 0);
                        EndPoint = new Vector3(positions[24].position.x, pos.y, 0);

                        DrawLine(StartPoint, EndPoint, color);

                        
                        
                    }
                    else
                    {
                        StartPoint = new Vector3(positions[0].position.x, pos.y, 0);
                        EndPoint = new Vector3(positions[task.EndTime].position.x, pos.y, 0);
                        DrawLine(StartPoint,EndPoint, color);

                        StartPoint = new Vector3(positions[task.StartTime].position.x, pos.y, 0);
                        EndPoint = new Vector3(positions[24].position.x, pos.y, 0);
                        DrawLine(StartPoint, EndPoint, color);

                        
                    }

                    // The next rebuild compares day against this value.
                    NextNightDay = day + 1;

                }
                else
                {
                    // A day task is a single segment, for example from marker 9 to marker 17.
                    StartPoint = new Vector3(positions[task.StartTime].position.x, pos.y, 0);
                    EndPoint = new Vector3(positions[task.EndTime].position.x, pos.y, 0);
                    DrawLine(StartPoint, EndPoint, color);
                }

            }


            i++;
        }
    }

    /// <summary>
    /// Creates a bar under Content whose left end sits at pointA. Its width is the distance to
    /// pointB and its height is lineWidth percent of screen height.
    /// </summary>
    void DrawLine(Vector3 pointA, Vector3 pointB, Color color)
    {

        Image line = Instantiate(LinePrefab, pointA, Quaternion.identity);

        // Without a second argument, SetParent keeps the current world position.
        line.transform.SetParent(Content);
        SpawnedObjs.Add(line.gameObject);

        line.color = color;

        Vector3 differenceVector = pointB - pointA;


        float offSetHeigt = lineWidth * Screen.height / 100;
        line.rectTransform.sizeDelta = new Vector2(differenceVector.magnitude, offSetHeigt);
        // A pivot of (0, 0.5) anchors the left edge at the position, so the bar extends to the
        // right and is centred vertically on the row.
        line.rectTransform.pivot = new Vector2(0, 0.5f);

        line.rectTransform.position = pointA;

    }

    /// <summary>
    /// The day-change check runs before day is updated, so it compares against the value stored on
    /// the previous call.
    /// </summary>
    public void TimeStep()
    {

        if(day != time.days)
        {
            ChangeIndicatorPosition();
            UpdateBars();
        }

        if (Showing)
        {
            ChangeIndicatorPosition();
        }

        day = time.days;
    }

    /// <summary>
    /// Places the indicator at the current hour's marker plus a minute fraction of the gap to the
    /// next marker. At 14:30 with markers 100 units apart, it lands at positions[14].x + 100/60*30,
    /// which is positions[14].x + 50.
    /// </summary>
    void ChangeIndicatorPosition()
    {
         float subNext;
        // After 23:50 the gap is taken from markers 0 and 1 instead of reading positions[24], and
        // the indicator is first moved to marker 0. The position computed below still starts from
        // positions[time.hours].
        if (time.hours >= 23 && time.mins >50)
        {
            ActualTimeBar.transform.position = new Vector3(positions[0].position.x, ActualTimeBar.transform.position.y, ActualTimeBar.transform.position.z);
            subNext = positions[1].position.x - positions[0].position.x;
        }
        else
        {
         subNext = positions[time.hours+1].position.x - positions[time.hours].position.x;
        }


        float position = positions[time.hours].position.x + ((subNext / 60) * (time.mins)) ;

        Vector3 pos = new Vector3(position, ActualTimeBar.transform.position.y, ActualTimeBar.transform.position.z);
  
        ActualTimeBar.transform.position = pos;
    }

    /// <summary>
    /// Acts as a toggle with GameManager's window state. With no window open, it opens this panel.
    /// With a window open, it closes this panel if this one is showing, and otherwise switches
    /// GameManager to it. Nothing opens once the game has ended.
    /// </summary>
    public void Open()
    {
        if (!manager.WindowOpen)
        {
            if (!Showing && !manager.GameEnded)
            {
                manager.OpenCloseWindow(true, gameObject);

                panel.SetActive(true);
                Showing = true;
                // The indicator is refreshed on every open because TimeStep moves it only while
                // the panel is showing or when the day changes.
                ChangeIndicatorPosition();
                UpdateBars();

                //Sonido
                SoundManager.instance.ChangeParameter(ScheduleSFX, "Action", 0);
                SoundManager.instance.Play(ScheduleSFX);
            }
        } else
        {
            if (Showing)
            {
                Close();
            }
            else if (!manager.GameEnded)
            {
                manager.ChangeWindow(gameObject);

                panel.SetActive(true);
                Showing = true;
                ChangeIndicatorPosition();
                UpdateBars();

                //Sonido
                SoundManager.instance.ChangeParameter(ScheduleSFX, "Action", 0);
                SoundManager.instance.Play(ScheduleSFX);
            }

        }

    }

    public void Close()
    {
        manager.InputsON = true;

        manager.OpenCloseWindow(false, gameObject);

        panel.SetActive(false);
        Showing = false;

        //Sonido
        SoundManager.instance.ChangeParameter(ScheduleSFX, "Action", 1);
        SoundManager.instance.Play(ScheduleSFX);
    }

    /// <summary>
    /// Labels and bars are both in this list. Clearing it means the next rebuild starts from an
    /// empty set.
    /// </summary>
    void ClearSpawnedObjs()
    {
        foreach (var item in SpawnedObjs)
        {
            Destroy(item.gameObject);
        }
        SpawnedObjs.Clear();
    }

    /// <summary>
    /// Restarting by name stops a rebuild that is still in its 0.1 s wait, so overlapping requests
    /// produce only one set of bars. A string StopCoroutine affects only coroutines started with
    /// the same string.
    /// </summary>
    public void UpdateBars()
    {
        StopCoroutine("LoadTask");
        StartCoroutine("LoadTask");
    }
}
