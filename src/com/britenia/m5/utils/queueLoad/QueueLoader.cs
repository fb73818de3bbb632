/*
 * Runs queued LoadRequests with at most _maxNumberOfWWW Loaders at once and polls them every frame
 * in Update. Each poll retries or gives up on a loader that errored or stalled, marks a completed
 * one finished, or reports its progress. It then removes finished and failed loaders, tops up from
 * the queue in FIFO order and fires allFinished once nothing is running or waiting. Build it with
 * createLoader, add requests and call start; pause only blocks new starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.britenia.m5.utils.queueLoad
{
    public sealed class QueueLoader : MonoBehaviour
    {
        private enum QueueState
        {
            NOSTART = 0,
            LOADING = 1,
            PAUSE = 2,
            ALLFINISHED = 3,
        }

        public const int MAX_TRY_TIMES = 5;

        /// <summary>
        /// Shared by every queue and keyed by host; getHeader hands each WWW whatever is stored for
        /// its host, or null when nothing is.
        /// </summary>
        private static Dictionary<string, Hashtable> headers = new Dictionary<string, Hashtable>();

        private GameObject _go;
        private uint SID;
        private QueueState _currentState;
        private Action<QueueLoader> allFinished;
        private Action<float> progress;
        private List<LoadRequest> _list = new List<LoadRequest>();
        /// <summary>
        /// createLoader overwrites this with maxNumOnce, which is 3 unless given.
        /// </summary>
        private int _maxNumberOfWWW = 5;
        private List<Loader> _loaderArray = new List<Loader>();
        private List<Loader> _finisheLoaders = new List<Loader>();
        private List<Loader> _failedLoaders = new List<Loader>();

        private uint getSID()
        {
            // Pre-increment makes the first id 1; ids count up per queue, not globally.
            return ++SID;
        }

        public List<Loader> loadingArray
        {
            get { return _loaderArray; }
        }

        public List<Loader> finishedArray
        {
            get { return _finisheLoaders; }
        }

        public List<Loader> failedArray
        {
            get { return _failedLoaders; }
        }

        public void addOneRequest(LoadRequest lr)
        {
            _list.Add(lr);
        }

        /// <summary>
        /// Requests must be added before the first Update, or that Update marks the empty, not yet
        /// loading queue ALLFINISHED and fires allFinished.
        /// </summary>
        public void start()
        {
            _currentState = QueueState.LOADING;
            next();
        }

        public void pause()
        {
            _currentState = QueueState.PAUSE;
        }

        public void resume()
        {
            _currentState = QueueState.LOADING;
            next();
        }

        private void next()
        {
            switch (_currentState)
            {
                case QueueState.LOADING:
                    while (_loaderArray.Count < _maxNumberOfWWW && _list.Count > 0)
                    {
                        LoadRequest request = _list[0];
                        _list.RemoveAt(0);
                        // Loader's constructor starts its coroutine right away.
                        _loaderArray.Add(new Loader(this, request, getSID()));
                        Debug.Log("start load:" + request.url + " finished number " + _finisheLoaders.Count);
                    }
                    break;
                default:
                    break;
            }
        }

        public static QueueLoader createLoader(Action<QueueLoader> _finishCallBack = null, Action<float> _progressCallBack = null, int maxNumOnce = 3)
        {
            GameObject go = new GameObject();
            QueueLoader loader = go.AddComponent<QueueLoader>();
            loader._go = go;
            loader.allFinished = _finishCallBack;
            loader.progress = _progressCallBack;
            loader._maxNumberOfWWW = maxNumOnce;
            return loader;
        }

        /// <summary>
        /// The lists are nulled after clearing, so any later call that touches them throws.
        /// </summary>
        public void destory()
        {
            _loaderArray.Clear();
            _finisheLoaders.Clear();
            _failedLoaders.Clear();
            Destroy(_go);
            allFinished = null;
            progress = null;
            _loaderArray = null;
            _finisheLoaders = null;
            _failedLoaders = null;
        }

        /// <summary>
        /// Only forgets the loaders; their coroutines keep running and can still call success
        /// callbacks.
        /// </summary>
        public void clearCurrentBatchProgress()
        {
            _loaderArray.Clear();
            _finisheLoaders.Clear();
            _failedLoaders.Clear();
        }

        public Hashtable getHeader(string url)
        {
            // The Uri constructor throws on relative or malformed URLs.
            Uri uri = new Uri(url);
            string host = uri.Host;
            Hashtable header = null;
            headers.TryGetValue(host, out header);
            return header;
        }

        public void setHeader(string url, Hashtable header)
        {
        }

        private void Update()
        {
            if (_currentState == QueueState.ALLFINISHED)
            {
                return;
            }

            bool changed = false;
            foreach (Loader loader in _loaderArray)
            {
                // A failure or a 20-second stall retries while currentTryTime is below 5, so a
                // request gets five attempts in all before failCallBack runs.
                if (!string.IsNullOrEmpty(loader.www.error) || loader.isTimeOut())
                {
                    Debug.Log("error or time out ,error is : " + loader.www.error + " url is : " + loader.lr.url);
                    if (loader.currentTryTime < MAX_TRY_TIMES)
                    {
                        loader.reTry();
                    }
                    else
                    {
                        _failedLoaders.Add(loader);
                        Debug.LogError(loader.lr.url + "====== after " + MAX_TRY_TIMES + " times load,still error .give up it. reson is :" + loader.www.error);
                        if (loader.lr.failCallBack != null)
                        {
                            loader.lr.failCallBack(loader.www);
                        }
                    }
                }
                else if (string.IsNullOrEmpty(loader.www.error) && loader.www.isDone)
                {
                    // Completion is recorded here; the success callback runs from the loader's
                    // coroutine, not from this loop.
                    _finisheLoaders.Add(loader);
                    changed = true;
                    if (loader.www.responseHeaders.ContainsKey("SET-COOKIE"))
                    {
                        Hashtable header = new Hashtable();
                        // Keeps only the text before the first ';': "sid=42; Path=/" becomes
                        // "sid=42".
                        header.Add("Cookie", loader.www.responseHeaders["SET-COOKIE"].Split(';')[0]);
                        setHeader(loader.lr.url, header);
                    }
                }
                else if (loader.isGetMoreData())
                {
                    if (loader.lr.progressCallback != null)
                    {
                        loader.lr.progressCallback(loader.www);
                    }
                    changed = true;
                }
            }

            // Removal waits until after the loop, since changing _loaderArray inside foreach would
            // throw.
            foreach (Loader finished in _finisheLoaders)
            {
                _loaderArray.Remove(finished);
            }
            foreach (Loader failed in _failedLoaders)
            {
                _loaderArray.Remove(failed);
            }

            if (_loaderArray.Count < _maxNumberOfWWW && _list.Count > 0)
            {
                next();
            }

            // After this, Update returns early until start or resume sets LOADING again.
            if (_loaderArray.Count == 0 && _list.Count == 0)
            {
                _currentState = QueueState.ALLFINISHED;
                if (allFinished != null)
                {
                    allFinished(this);
                }
            }
            else if (changed && progress != null)
            {
                progress(currentProgress);
            }
        }

        public float currentProgress
        {
            get
            {
                // Running loaders add their fraction, finished ones add one each, and queued or
                // failed ones add nothing but still count in the total: 2 finished, one running at
                // 0.5 and one queued give 2.5 / 4 = 0.625. The 1000000 factor cancels out; with no
                // requests at all the result is NaN.
                float total = 0f;
                foreach (Loader loader in _loaderArray)
                {
                    total += loader.www.progress * 1000000f;
                }
                total += _finisheLoaders.Count * 1000000f;
                float result = total / ((_finisheLoaders.Count + _list.Count + _loaderArray.Count + _failedLoaders.Count) * 1000000f);
                return result;
            }
        }
    }
}
