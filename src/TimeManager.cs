using System.Collections.Generic;
using UnityEngine;

//The game clock: one game minute every MinuteDuration seconds, TimeStep to every timed object
public class TimeManager : MonoBehaviour
{
    #region singleton
    public static TimeManager instance;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        days = (int)StartTime.x;
        hours = (int)StartTime.y;
        mins = (int)StartTime.z;
    }
    #endregion

    public List<GameObject> TimedObjs = new List<GameObject>();
    public Vector3 StartTime = new Vector3(1, 8, 0);//day, hour, minute
    public const float MinuteDuration = 1f;//game seconds per game minute
    [HideInInspector] public int days, hours, mins;
    int speed = 1;
    float timer;

    public int Weekday//0 Monday .. 6 Sunday: day 1 is a Monday
    {
        get { return (days + 6) % 7; }
    }

    void Start()
    {
        ShowTime();
    }

    void Update()
    {
        timer += Time.deltaTime * speed;
        while (timer >= MinuteDuration)
        {
            timer -= MinuteDuration;
            Step();
        }
    }

    void Step()
    {
        mins++;
        if (mins >= 60)
        {
            mins = 0;
            hours++;
            if (hours >= 24)
            {
                hours = 0;
                days++;
            }
        }
        ShowTime();
        for (int i = 0; i < TimedObjs.Count; i++)
        {
            if (TimedObjs[i] != null)
            {
                TimedObjs[i].SendMessage("TimeStep");
            }
        }
    }

    void ShowTime()
    {
        GameManager.instance.ChangeTimer(days, hours, mins, Weekday);
    }

    //0 pause, 1 normal, 2 double; -1 stops the clock (game over)
    public void ChangeGlobalSpeed(int value)
    {
        speed = value;
        if (value < 0)
        {
            speed = 0;
        }
    }
}
