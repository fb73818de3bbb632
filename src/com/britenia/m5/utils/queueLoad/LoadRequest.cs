/*
 * Describes one download for the queue loader: the target URL, an optional form, success, failure
 * and progress callbacks, and how Loader should fetch it. The two factories fill in the common
 * DATA and RESOURCE cases.
 */
using System;
using UnityEngine;

namespace com.britenia.m5.utils.queueLoad
{
    public class LoadRequest
    {
        /// <summary>
        /// Loader posts DATA requests with a request_SID field, fetches RESOURCE through
        /// LoadFromCacheOrDownload with version and crc, and does a plain GET for RESOURCE_DATA; a
        /// non-null form overrides all three and is posted.
        /// </summary>
        public enum LOAD_DATA_TYPE
        {
            DATA = 0,
            RESOURCE = 1,
            RESOURCE_DATA = 2,
        }

        public string url;
        public WWWForm form;
        public Action<WWW> successCallBack;
        public Action<WWW> failCallBack;
        public Action<WWW> progressCallback;
        public LOAD_DATA_TYPE type;
        /// <summary>
        /// Read only for RESOURCE requests.
        /// </summary>
        public uint crc;
        public int version;

        public LoadRequest(string _url, WWWForm _form = null, Action<WWW> _success = null, Action<WWW> _fail = null, Action<WWW> _progress = null, LOAD_DATA_TYPE _type = LOAD_DATA_TYPE.DATA, uint crc = 0, int version = 0)
        {
            url = _url;
            form = _form;
            successCallBack = _success;
            failCallBack = _fail;
            progressCallback = _progress;
            type = _type;
            this.crc = crc;
            this.version = version;
        }

        public static LoadRequest CreateLoadDataRequest(string _url, WWWForm _form = null, Action<WWW> _success = null, Action<WWW> _fail = null, Action<WWW> _progress = null)
        {
            LoadRequest request = new LoadRequest(_url, _form, _success, _fail, _progress, LOAD_DATA_TYPE.DATA, 0, 0);
            return request;
        }

        public static LoadRequest CreateLoadResource(string _url, Action<WWW> _success = null, Action<WWW> _fail = null, Action<WWW> _progress = null, uint crc = 0, int version = 0)
        {
            LoadRequest request = new LoadRequest(_url, null, _success, _fail, _progress, LOAD_DATA_TYPE.RESOURCE, crc, version);
            return request;
        }
    }
}
