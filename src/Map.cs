using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One road tile of the level grid (x along world x, y along world z). Unturned, its road runs in
/// through its back (local -z) and out along exit: (0,1) a straight, (1,0) or (-1,0) a corner.
/// </summary>
public class Map : MonoBehaviour
{
    public bool easy;
    public bool medium;
    public bool hard;
    public Vector2 exit = new Vector2(0, 1);
    public Vector2 outMapVec;

    /// <summary>
    /// entry is the direction the road arrives in. Of the four quarter turns, those that put one of
    /// the tile's two ends against the arriving road fit; one is picked at random, and the other end
    /// becomes outMapVec.
    /// </summary>
    public void ChooseRotateRandom(Vector2 entry)
    {
        List<float> turns = new List<float>();
        List<Vector2> outs = new List<Vector2>();
        for (float yaw = 0; yaw < 360; yaw += 90)
        {
            Vector2 back = Turn(new Vector2(0, -1), yaw);
            Vector2 front = Turn(exit, yaw);
            if (back + entry == Vector2.zero)
            {
                turns.Add(yaw);
                outs.Add(front);
            }
            if (front + entry == Vector2.zero)
            {
                turns.Add(yaw);
                outs.Add(back);
            }
        }
        int pick = Random.Range(0, turns.Count);
        transform.localEulerAngles = new Vector3(0, turns[pick], 0);
        outMapVec = outs[pick];
    }

    static Vector2 Turn(Vector2 v, float yaw)
    {
        Vector3 w = Quaternion.Euler(0, yaw, 0) * new Vector3(v.x, 0, v.y);
        return new Vector2(Mathf.RoundToInt(w.x), Mathf.RoundToInt(w.z));
    }
}
