using UnityEngine;

//The hours of a job or of school, on the place they happen (the task indicator points at it)
public class TaskReader : MonoBehaviour
{
    public Task task = new Task();
    public int StartTime = 9;//Hours 0..24
    public int EndTime = 17;
    [HideInInspector] public bool failed;//Nobody came in the last task hours
    [HideInInspector] public bool Attended;//Set by the Interactable of this task while a member is on it
    public bool night//Starts one day, ends the next
    {
        get { return StartTime > EndTime; }
    }
    public bool dayoff//Weekends
    {
        get { return TimeManager.instance.Weekday >= 5; }
    }

    void Start()
    {
        task.color = task.GetTaskColor(task.type);
        if (!TimeManager.instance.TimedObjs.Contains(gameObject))
        {
            TimeManager.instance.TimedObjs.Add(gameObject);
        }
    }

    //A new hour starts at minute 0
    public void TimeStep()
    {
        if (TimeManager.instance.mins == 0)
        {
            int hour = TimeManager.instance.hours;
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
}
