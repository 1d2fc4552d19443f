using System.Collections;
using UnityEngine;

namespace Melnolix
{
    /// <summary>
    /// Runs GET requests through WWW. Made on first use, on a GameObject of its own.
    /// </summary>
    public class HttpClient : MonoBehaviour
    {
        public delegate void OnRequestCallBack(WWW www);

        private static HttpClient mInst;

        public static HttpClient Inst
        {
            get
            {
                if (mInst == null)
                {
                    GameObject go = new GameObject("HttpClient");
                    DontDestroyOnLoad(go);
                    mInst = go.AddComponent<HttpClient>();
                }
                return mInst;
            }
        }

        /// <summary>
        /// callback gets the finished WWW; its error is set when the request failed.
        /// </summary>
        public void GetRequest(string url, OnRequestCallBack callback)
        {
            StartCoroutine(Request(url, callback));
        }

        private IEnumerator Request(string url, OnRequestCallBack callback)
        {
            WWW www = new WWW(url);
            yield return www;
            callback(www);
        }
    }
}
