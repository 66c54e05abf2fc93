using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ButtonScaleTween_FlyReward : MonoBehaviour,IPointerUpHandler,IPointerDownHandler,IPointerExitHandler
{
	#region Public members.

	/// The target of tween   
	public Vector3 scaleTarget = new Vector3(1.1f, 1.1f, 1.1f);
    public bool isRelative = false;
    private bool hasCaculateScaleValue = false;

    /// Tween time while scale down and up
    public float tweenTime = 0.3f;

	/// Tween Ease style.
	public Ease ease = Ease.OutExpo;
	
	/// Old scale while scale value tween to target, when scale up tween finished, this class will tween scale value to oldScale.
	public Vector3 oldScale = Vector3.one;

	/// The animRoot,That will be tween instead of transform.
	public Transform animRoot;

	#endregion
	
	#region Mono.

	// Use this for initialization
	void Start ()
	{
		
	}

    private void CheckScaleValue()
    {
        // Relative mode rescales the targets once, from the scale the object really has at the
        // first press.
        if (isRelative &&!hasCaculateScaleValue)
        {
            hasCaculateScaleValue = true;
            Vector3 nowSacle = transform.localScale;
            // Keeps the press ratio; with local scale 2 and the defaults 1.1 over 1, the target
            // becomes 2.2 and the rest scale becomes 2.
            Vector3 targetScale = new Vector3(nowSacle.x * scaleTarget.x / oldScale.x, nowSacle.y * scaleTarget.y / oldScale.y, nowSacle.z * scaleTarget.z / oldScale.z);                                    
            // oldScale is overwritten here, so this must run after the target line, which still
            // divides by the serialized rest scale.
            oldScale = nowSacle;
            scaleTarget = targetScale;
        }        
    }

	#endregion


	#region EventSystem
	
	public void OnPointerDown (PointerEventData eventData)
	{
        CheckScaleValue();
        DOScale (scaleTarget);
	}

	public void OnPointerUp (PointerEventData eventData)
	{
        CheckScaleValue();
        DOScale (oldScale);
	}

	public void OnPointerExit (PointerEventData eventData)
	{
        CheckScaleValue();
        DOScale (oldScale);
	}

	#endregion

	#region Public methods.

	public void DOScale (Vector3 value)
	{
		Transform targetTran = animRoot != null ? animRoot : transform;
		// SetUpdate(true) makes the tween ignore time scale, so the press animation still plays
		// while the game is paused.
		targetTran.DOScale (value, tweenTime).SetEase (ease).SetUpdate(true);
	}
	#endregion
}
