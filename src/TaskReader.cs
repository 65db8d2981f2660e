using UnityEngine;

//The hours of a job or of school, on the place they happen (the task indicator points at it)
public class TaskReader : MonoBehaviour
{
    public Task task = new Task();
    public int StartTime = 9;//Hours 0..24
    public int EndTime = 17;
    [HideInInspector] public bool dayoff;
    [HideInInspector] public bool failed;//Nobody came in the last task hours
    [HideInInspector] public bool night;//Starts one day, ends the next
    [HideInInspector] public bool Attended;//Set by the Interactable of this task while a member is on it
    int hour;

    void Start()
    {
        night = StartTime > EndTime;
        task.color = task.GetTaskColor(task.type);
        if (!TimeManager.instance.TimedObjs.Contains(gameObject))
        {
            TimeManager.instance.TimedObjs.Add(gameObject);
        }
        hour = TimeManager.instance.hours;
        dayoff = DayOff();
    }

    public void TimeStep()
    {
        if (hour != TimeManager.instance.hours)
        {
            hour = TimeManager.instance.hours;
            dayoff = DayOff();
            if (hour == StartTime)
            {
                failed = false;
                Attended = false;
            }
            if (hour == EndTime && !dayoff)
            {
                failed = !Attended;
                if (task.type == Task.TaskType.School)
                {
                    GameManager.instance.AddMissedSchoolDays(Attended);//GameManager counts a missed day when no kid attended
                }
            }
        }
    }

    //Weekends (day 1 is a Monday, as TimeManager counts)
    bool DayOff()
    {
        return (TimeManager.instance.days + 6) % 7 >= 5;
    }
}
