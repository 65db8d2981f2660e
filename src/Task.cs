using UnityEngine;

//What a TaskReader's place is for: its name, icon and colour on the task indicator and the minimap legend
[System.Serializable]
public class Task
{
    public enum TaskType { Work, School };

    public TaskType type;
    public string Name;
    public string IconLocation;//Resources path of its icon
    public Color color = Color.white;

    public Color GetTaskColor(TaskType taskType)
    {
        switch (taskType)
        {
            case TaskType.School: return Color.yellow;
            default: return Color.blue;
        }
    }
}
