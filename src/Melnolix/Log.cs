/*
 * Writes Unity console messages with an Info, Warn or Error prefix through a lazily created shared
 * instance.
 */
using UnityEngine;

namespace Melnolix
{
    public class Log
    {
        public static Log mInstance;

        public Log()
        {
            Debug.Log("This Log from Melnolix !");
        }

        /// <summary>
        /// Creates the instance on first access, and the constructor logs one line at that moment.
        /// </summary>
        public static Log Inst
        {
            get
            {
                if (mInstance != null)
                    return mInstance;

                mInstance = new Log();
                return mInstance;
            }
        }

        public void Info(string info)
        {
            Debug.Log(" Info = " + info);
        }

        public void Warn(string info)
        {
            Debug.LogWarning(" Warn = " + info);
        }

        public void Error(string info)
        {
            Debug.LogError(" Error = " + info);
        }

        public void Exception()
        { }
    }
}
