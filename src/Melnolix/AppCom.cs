/*
 * Holds one pause flag: Pause sets it, Resume clears it, IsPause reads it, and it is public so
 * callers can also write it directly.
 */
using UnityEngine;

namespace Melnolix
{
    public class AppCom : Common<AppCom>
    {
        public bool mPause = false;
        public AppCom() { }

        public bool IsPause()
        {
            return mPause;
        }

        public void Pause()
        {
            mPause = true;
        }

        public void Resume()
        {
            mPause = false;
        }



    }
}
