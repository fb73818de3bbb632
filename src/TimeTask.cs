/*
 * Holds a callback and an owning container. Constructing one registers it with TimeManager, which
 * stamps its start time, and getTime gives the elapsed seconds truncated to an int.
 */
using System;

    public class TimeTask
    {
        public UpdateTime ut;
        private DateTime startTime;
        public object container;

        public TimeTask(object _container, UpdateTime callback)
        {
            ut = callback;
            container = _container;
            TimeManager.GetInstance().AddTask(this);
        }

        public void StartTimer()
        {
            startTime = DateTime.Now;
        }

        public int getTime(DateTime now)
        {
            return (int) (now - startTime).TotalSeconds;
        }
    }
