using UnityEngine;
using System.Collections;
#if !(UNITY_3_5 || UNITY_4_2 || UNITY_4_3)
using System.Collections.Generic;
#endif
using FluffyUnderware.Curvy;
using UnityEngine.Events;

[System.Obsolete("Use SplineController instead!")]
[ExecuteInEditMode]
public class FlyFollowSpline : MonoBehaviour
{
    public CurvySplineBase Spline;
    public CurvyClamping Clamping;
    public bool needTransformPointFlag = true;
    [Range(0f, 1f)]
    public float InitialF;
    public float Speed;
    public CurvyUpdateMethod UpdateIn;
    public bool Forward = true;

    public UnityEvent overEvents = new UnityEvent();
    #region --- IMotionController implementation
    public float TF
    {
        get { return mTF; }
        set { mTF = value; }
    }

    public int Dir
    {
        get { return (Forward) ? 1 : -1; }
        set
        {
            bool forward = (value < 0) ? false : true;
            if (forward != Forward)
                Forward = forward;
        }
    }

    #endregion

    private float mTF;
    private bool isMoving;
    private Transform mTransform;
    Vector3 targetPos;
    Vector3 targetTan;
    Vector3 targetUp;

    #region ### Unity callbacks ###

    public void Start()
    {
        StartCoroutine(StartMove());
    }
    [ContextMenu("Test")]
    public void ReStart()
    {
        StartCoroutine(StartMove());
    }
    #endregion
    public void MoveOver()
    {
        if (overEvents != null)
        {
            overEvents.Invoke();
        }
        isMoving = false;
    }
    private IEnumerator StartMove()
    {
        mTF = InitialF;
        Speed = Mathf.Abs(Speed);
        mTransform = transform;
        if (Spline)
        {
            while (!Spline.IsInitialized) yield return null;

            InitPosAndRot();
        }
        isMoving = true;
    }

    private void Update()
    {
        if (UpdateIn == CurvyUpdateMethod.Update)
        {
            doUpdate();
        }
    }

    private void LateUpdate()
    {
        if (UpdateIn == CurvyUpdateMethod.LateUpdate)
        {
            doUpdate();
        }
    }

    private void FixedUpdate()
    {
        if (UpdateIn == CurvyUpdateMethod.FixedUpdate)
        {
            doUpdate();
        }
    }

    private void doUpdate()
    {
        if (!isMoving)
        {
            return;
        }
        if (!Spline || !Spline.IsInitialized) return;
        if (Application.isPlaying)
        {
            int dir = Dir;
            Spline.MoveFast(ref mTF, ref dir, (Speed * Time.deltaTime), Clamping);
            getInterpolatedSourcePosition(Spline, mTF, out targetPos, out targetTan, out targetUp);            
            transform.position = targetPos;
            Dir = dir;
            if (mTF >= 0.99f)
            {
                MoveOver();
            }
        }
        else
            InitPosAndRot();
    }

    private void getInterpolatedSourcePosition(CurvySplineBase spline, float tf, out Vector3 position, out Vector3 tangent, out Vector3 up)
    {
        position = spline.Interpolate(tf);
        tangent = spline.GetTangent(tf, position);
        up = spline.GetOrientationUpFast(tf);
        if (needTransformPointFlag)
        {
            position = spline.transform.TransformPoint(position);
            tangent = spline.transform.TransformDirection(tangent);
            up = spline.transform.TransformDirection(up);
        }
    }

    private void InitPosAndRot()
    {
        if (!Spline) return;
        if (Spline.Interpolate(InitialF) != mTransform.position)
        {
            getInterpolatedSourcePosition(Spline, InitialF, out targetPos, out targetTan, out targetUp);
        }
        mTransform.position = targetPos;
    }
}
