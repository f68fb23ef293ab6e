/*
 * Int-backed error codes in which OK is 0 and UNKNOWN, TIME_OUT and SERVER_DOWNED take 1, 2 and 3
 * implicitly.
 */
using UnityEngine;
using ObveVik.Packet;

namespace ObveVik
{
    public enum WWW_ERROR_CODE : int
    {
        OK = 0,
        UNKNOWN,
        TIME_OUT,
        SERVER_DOWNED
    };
}
