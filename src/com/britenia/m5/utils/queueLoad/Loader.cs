/*
 * Drives one LoadRequest as a coroutine on its QueueLoader, starting in the constructor and
 * restarting on reTry. Each attempt captures its try number, so a superseded attempt neither calls
 * the success callback nor keeps a RESOURCE bundle loaded. QueueLoader polls isTimeOut and
 * isGetMoreData each frame. Both rest on progress sampled at most once per frame, and a timeout
 * means 20 seconds with no progress change.
 */
using System;
using System.Collections;
using UnityEngine;

namespace com.britenia.m5.utils.queueLoad
{
    public class Loader
    {
        public const float DATA_MAX_TIME_OUT = 20f;
        /// <summary>
        /// Scales progress into an int so that tiny changes register: 0.4321 becomes 432100.
        /// </summary>
        public const float changeTest = 1000000f;

        private float lastTime;
        private bool _lastChange;
        public uint SID;
        private float _startTime;

        public Loader(QueueLoader ql1, LoadRequest lr1, uint SID)
        {
            ql = ql1;
            lr = lr1;
            currentTryTime = 1;
            this.SID = SID;
            _startTime = Time.realtimeSinceStartup;
            ql.StartCoroutine(start());
        }

        public QueueLoader ql { get; set; }

        public LoadRequest lr { get; set; }

        public WWW www { get; private set; }

        public int currentTryTime { get; private set; }

        public int lastProgress { get; set; }

        private IEnumerator start()
        {
            _startTime = Time.realtimeSinceStartup;
            int thisTimeRetryNum = currentTryTime;
            if (lr.form != null)
            {
                // The caller's form is posted with request_SID added, whatever the request type.
                lr.form.AddField("request_SID", SID.ToString());
                www = new WWW(lr.url, lr.form.data, ql.getHeader(lr.url));
            }
            else
            {
                switch (lr.type)
                {
                    case LoadRequest.LOAD_DATA_TYPE.DATA:
                        WWWForm form = new WWWForm();
                        form.AddField("request_SID", SID.ToString());
                        www = new WWW(lr.url, form.data, ql.getHeader(lr.url));
                        break;
                    case LoadRequest.LOAD_DATA_TYPE.RESOURCE:
                        www = WWW.LoadFromCacheOrDownload(lr.url, lr.version, lr.crc);
                        break;
                    case LoadRequest.LOAD_DATA_TYPE.RESOURCE_DATA:
                        www = new WWW(lr.url);
                        break;
                }
            }
            lastProgress = 0;
            WWW current = www;
            // Resumes when the WWW completes, with or without an error.
            yield return current;

            // Success needs this attempt to still be current; a timeout-driven reTry bumps
            // currentTryTime, so a late finish of the old WWW is ignored.
            if (thisTimeRetryNum == currentTryTime && current != null && string.IsNullOrEmpty(current.error) && current.isDone)
            {
                if (lr.successCallBack != null)
                {
                    Debug.Log(lr.url + " is finished ");
                    lr.successCallBack(current);
                }
            }
            else if (lr.type == LoadRequest.LOAD_DATA_TYPE.RESOURCE && thisTimeRetryNum != currentTryTime)
            {
                try
                {
                    if (current != null && current.assetBundle != null)
                    {
                        current.assetBundle.Unload(true);
                    }
                }
                catch (Exception ex)
                {
                    Debug.Log(ex.ToString());
                }
            }
        }

        public bool isTimeOut()
        {
            return timeout(ref _startTime);
        }

        private bool timeout(ref float startTime)
        {
            // Any progress change restarts the clock, so a slow but moving download never times
            // out.
            if (isGetMoreData())
            {
                startTime = Time.realtimeSinceStartup;
            }
            return Time.realtimeSinceStartup - startTime > DATA_MAX_TIME_OUT;
        }

        public void reTry()
        {
            if (www != null)
            {
                try
                {
                    if (www.isDone && www.assetBundle != null)
                    {
                        www.assetBundle.Unload(true);
                    }
                }
                catch (Exception)
                {
                }
                www = null;
            }
            currentTryTime++;
            Debug.LogWarning(lr.url + "==========retry time " + currentTryTime + "===========");
            // The old coroutine keeps running and sees the try number mismatch; StartCoroutine
            // runs start up to its first yield at once, so www is replaced before the next poll.
            ql.StartCoroutine(start());
        }

        public bool isGetMoreData()
        {
            int progress = (int)(www.progress * changeTest);
            // A change is only taken once per frame, and further calls in the same frame repeat
            // that frame's answer, so Update and isTimeOut agree. For example, when progress
            // moves, both calls that frame return true, and a later frame with no change returns
            // false.
            if (progress != lastProgress && lastTime != Time.time)
            {
                lastProgress = progress;
                lastTime = Time.time;
                _lastChange = true;
                return _lastChange;
            }
            if (lastTime == Time.time)
            {
                return _lastChange;
            }
            _lastChange = false;
            return false;
        }
    }
}
