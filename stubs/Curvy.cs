// Stand-in for the Curvy spline plug-in (FluffyUnderware.Curvy), only the members the game calls.
// A spline is the polyline through its ControlPoints (local space, two or more); tf 0..1 runs along it in
// proportion to distance. Interpolate gives the local position at tf, GetTangent the direction of
// the segment there, GetOrientationUpFast is always up. MoveFast moves tf by distance / length in
// direction dir, then clamps, wraps (Loop) or bounces back and turns dir (PingPong).
// A spline is ready (IsInitialized) as soon as it exists.
using System.Collections.Generic;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    public enum CurvyClamping { Clamp, Loop, PingPong }

    public enum CurvyUpdateMethod { Update, LateUpdate, FixedUpdate }

    public class CurvySplineBase : MonoBehaviour
    {
        public List<Vector3> ControlPoints = new List<Vector3>();

        public bool IsInitialized
        {
            get { return true; }
        }

        public float Length
        {
            get
            {
                float length = 0;
                for (int i = 1; i < ControlPoints.Count; i++)
                    length += (ControlPoints[i] - ControlPoints[i - 1]).magnitude;
                return length;
            }
        }

        // index of the segment's end point at tf and the fraction along that segment
        int Segment(float tf, out float f)
        {
            float d = Mathf.Clamp01(tf) * Length;
            int i = 1;
            for (; i < ControlPoints.Count - 1; i++)
            {
                float seg = (ControlPoints[i] - ControlPoints[i - 1]).magnitude;
                if (d <= seg) break;
                d -= seg;
            }
            float last = (ControlPoints[i] - ControlPoints[i - 1]).magnitude;
            f = last > 0 ? Mathf.Clamp01(d / last) : 0;
            return i;
        }

        public Vector3 Interpolate(float tf)
        {
            float f;
            int i = Segment(tf, out f);
            return Vector3.Lerp(ControlPoints[i - 1], ControlPoints[i], f);
        }

        public Vector3 GetTangent(float tf, Vector3 position)
        {
            float f;
            int i = Segment(tf, out f);
            Vector3 d = ControlPoints[i] - ControlPoints[i - 1];
            return d / d.magnitude;
        }

        public Vector3 GetOrientationUpFast(float tf)
        {
            return Vector3.up;
        }

        public void MoveFast(ref float tf, ref int direction, float fDistance, CurvyClamping clamping)
        {
            tf += direction * fDistance / Length;
            if (clamping == CurvyClamping.Loop)
            {
                tf = Mathf.Repeat(tf, 1);
            }
            else if (clamping == CurvyClamping.PingPong && (tf > 1 || tf < 0))
            {
                tf = tf > 1 ? 2 - tf : -tf;
                direction = -direction;
            }
            else
            {
                tf = Mathf.Clamp01(tf);
            }
        }
    }
}
