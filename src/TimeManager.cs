/*
 * A lazily created singleton component that, once a second, gives each registered TimeTask the
 * whole seconds since that task started. It drops tasks whose container is gone. TimeTask
 * registers itself when it is constructed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class TimeManager : MonoBehaviour
{
    private List<TimeTask> taskList = new List<TimeTask>();
    private DateTime initTime;
    private static TimeManager _instance;

    private void Init()
    {
        initTime = DateTime.Now;
        StartTimer();
    }

    public static TimeManager GetInstance()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject("_TimeManager");
            _instance = go.AddComponent<TimeManager>();
            _instance.Init();
        }
        return _instance;
    }

    public void AddTask(TimeTask task)
    {
        if (!taskList.Contains(task))
        {
            task.StartTimer();
            taskList.Add(task);
        }
    }

    public void RemoveTask(TimeTask task)
    {
        if (taskList.Contains(task))
        {
            taskList.Remove(task);
        }
    }

    private void StartTimer()
    {
        long ticks = initTime.Ticks;
        // The first tick waits 1 minus (Ticks mod 100000)/100000 seconds, a value in (0, 1]. For
        // example, ticks ending in 25000 give 0.25 and a 0.75 second delay; after that, ticks
        // repeat every second.
        float second = ((ticks % 100000) / 100000f);
        if (!IsInvoking("ContinueTimer"))
        {
            InvokeRepeating("ContinueTimer", 1-second, 1.0f);
        }
    }

    private void ContinueTimer()
    {
        DateTime now = DateTime.Now;

        // Removals are collected and applied after the loop, because changing taskList while
        // enumerating it throws.
        List<TimeTask> removeTasks = new List<TimeTask>();

        foreach (TimeTask task in taskList)
        {
            if (task != null)
            {
                // Equals(null) also catches a destroyed Unity object, which compares equal to null
                // even though the reference is still held.
                if (task.container == null || task.container.Equals(null))
                {
                    removeTasks.Add(task);
                }
                else
                {
                    ((UpdateTime)(task.ut))(task.getTime(now));
                }
            }
        }

        foreach (TimeTask removetask in removeTasks)
        {
            taskList.Remove(removetask);
        }
    }
    
    
}
