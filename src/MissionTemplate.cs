/*
 * Holds a mission's tasks and briefing. LoadTasks counts the children that carry TaskTemplate,
 * then fills the array in hierarchy order. With no task children it returns early and leaves the
 * array and the mission's name unchanged.
 */
using UnityEngine;

public class MissionTemplate : MonoBehaviour
{
    // ########
    // # Info #
    // ########

    public bool bombs;
    public GameObject[] tasks;
    public string briefing = string.Empty;

    public int GetTasksNum()
    {
        // This requires tasks to be non-null, unlike GetTaskTemplate, which returns null instead.
        return tasks.Length;
    }

    public TaskTemplate GetTaskTemplate(int i)
    {
        if(tasks == null)
        {
            return null;
        }
        if(i < 0 || i >= tasks.Length)
        {
            return null;
        }
        return tasks[i].GetComponent<TaskTemplate>();
    }

    // #################
    // # Load#Delete #
    // #################

    public void LoadTasks()
    {
        int count = 0;
        foreach(Transform t in transform)
        {
            if(t != null && t.GetComponent<TaskTemplate>() != null)
            {
                count++;
            }
        }

        if(count < 1)
        {
            return;
        }
        tasks = new GameObject[count];

        int i = 0;
        foreach(Transform t in transform)
        {
            if(t != null && t.GetComponent<TaskTemplate>() != null)
            {
                // UpdateName runs before the name is read, so the mission is named after the first
                // task's refreshed name.
                t.gameObject.SendMessage("UpdateName");
                if(i == 0)
                {
                    name = "Mission_" + t.gameObject.name;
                }

                tasks[i++] = t.gameObject;
            }
        }
    }
}
