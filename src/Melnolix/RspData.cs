/*
 * Holds the status code and message parsed from JSON server replies.
 */
using UnityEngine;

namespace Melnolix
{
    public class RspData
    {
        public int code;
        public string msg;
    }
}
