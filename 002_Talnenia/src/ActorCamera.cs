/*
 * Holds a camera position and angle for each of three height levels and maps a byte level to them:
 * 0 is high, 1 is mid, 2 is low.
 */
using UnityEngine;

public class ActorCamera : MonoBehaviour
{
    public Vector3 HighPos;
    public Vector3 MidPos;
    public Vector3 LowPos;

    public Vector3 HighAng;
    public Vector3 MidAng;
    public Vector3 LowAng;

    public Vector3 GetPos(byte type)
    {
        // A byte other than 0, 1 or 2 matches no case and keeps this mid value, so GetPos(7)
        // returns MidPos.
        Vector3 pos = MidPos;
        switch (type)
        {
            case 0:
                pos = HighPos;
                break;
            case 1:
                pos = MidPos;
                break;
            case 2:
                pos = LowPos;
                break;
        }
        return pos;
    }

    public Vector3 GetAng(byte type)
    {
        // Uses the same mapping as GetPos, so a position and an angle asked for with one byte
        // always belong to the same level.
        Vector3 vec = MidAng;
        switch (type)
        {
            case 0:
                vec = HighAng;
                break;
            case 1:
                vec = MidAng;
                break;
            case 2:
                vec = LowAng;
                break;
        }
        return vec;
    }
}
