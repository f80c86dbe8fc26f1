/*
 * Gives a tk2d UI button an elastic scale bounce on press and release. Awake records a rest scale,
 * either from the sprite on this object (FENCY) or from target (CHILD), and every later scale is
 * that rest scale times onDownScale or onUpScale. Press and release handlers are hooked in
 * OnEnable and unhooked in OnDisable. Each handler snaps straight to a scale when tweenDuration is
 * zero or less; otherwise it goes through TweenButton, which may start a HOTween tween named after
 * this object.
 */
using UnityEngine;


public class JellyButtonTween : tk2dUIBaseItemControl {

	public enum TWEEN_MODE
	{
		FENCY,
		CHILD,
	}
	public TWEEN_MODE mode;

	private const string TWEEN_KEY = "BUTTON_TWEEN_";
	public bool isDownScale = false;		// 업 스케일의 경우 업 상태에서 세팅이 되어있지만, 다운 스케일의 경우는 다운 세팅이 되어 있음.
	/// <summary>
	/// Direction of the last tween started. It starts true, so the first press is never skipped by
	/// TweenButton.
	/// </summary>
	private bool isTweeningUp = true;

	[SerializeField]
	private bool useOnReleaseInsteadOfOnUp;
	public bool UseOnReleaseInsteadOfOnUp{
		get{return useOnReleaseInsteadOfOnUp;}
	}

	private bool	internalTweenInProgress ;
	public Transform target;					// child 모드에서 사용되는 타겟.
	public float	onDownScale = 0.9f;
	public float	onUpScale = 1.1f;
	public float 	tweenDuration = 1.3f;
	private Vector3 targetUpScale;
	private tk2dBaseSprite targetSprite;

	void Awake()
	{
		InitData ();
	}
	
	
	void OnEnable()
	{
		if (uiItem) {
			uiItem.OnDown += ButtonDown;
			if (useOnReleaseInsteadOfOnUp)
				uiItem.OnRelease += ButtonUp;
			else
				uiItem.OnUp += ButtonUp;
		}
		// Re-enabling resets the in-progress flag and snaps back to the rest scale.
		internalTweenInProgress = false;
		SetUpScale ();
	}

	void OnDisable()
	{
		if (uiItem) {
			uiItem.OnDown -= ButtonDown;
			if (useOnReleaseInsteadOfOnUp)
				uiItem.OnRelease -= ButtonUp;
			else
				uiItem.OnUp -= ButtonUp;
		}
	}
	
	void ButtonDown()
	{
		if (tweenDuration <= 0) {
			if (isDownScale) 
				SetDownScale ();
			else 
				SetUpScale ();
		} else {
			// Snaps to the opposite end first so the tween has a start point. With rest scale 1
			// and the default factors, a normal button jumps to 0.9 and springs to 1.1, while a
			// down-scale button starts at 1 and shrinks to 0.9.
			if (isDownScale)
				SetUpScale ();
			else
				SetDownScale ();
			
			TweenButton (false);
			internalTweenInProgress = true;
		}
	}
	
	void ButtonUp()
	{
		if (tweenDuration <= 0) {
			if (isDownScale) 
				SetUpScale ();
			else 
				SetDownScale ();
		}
		else {
			TweenButton (true);
			internalTweenInProgress = true;
		}
	}

	void TweenButton(bool forUp)
	{
		// Repeating the same direction (two presses, or two releases) starts no new tween, though
		// ButtonDown has already snapped the scale.
		if (isTweeningUp == forUp) {
			return;
		}
		
		// Jumps the running tween with this id to its end, so it does not keep changing the scale
		// alongside the new one.
		if (internalTweenInProgress) {
			Holoville.HOTween.HOTween.Complete (TWEEN_KEY + name);
		}

		isTweeningUp = forUp;
		Vector3 tmpScale = Vector3.zero;
		float scale = isDownScale ? onDownScale : onUpScale;
		
		tmpScale = forUp ? targetUpScale : (targetUpScale * scale);
		
		Holoville.HOTween.TweenParms param = 
			new Holoville.HOTween.TweenParms ().Id (TWEEN_KEY + name).Ease (Holoville.HOTween.EaseType.EaseOutElastic,1.2f,0.15f)
				.OnComplete(OnCompleteTween);

		switch (mode) 
		{
		case TWEEN_MODE.FENCY:
			{
				param.Prop ("scale",tmpScale);
				Holoville.HOTween.HOTween.To (targetSprite, tweenDuration, param);
			} break;
		case TWEEN_MODE.CHILD:
			{
				param.Prop ("localScale",tmpScale);
				Holoville.HOTween.HOTween.To (target, tweenDuration, param);
			} break;
		}
		
	}

	void OnCompleteTween()
	{
		internalTweenInProgress = false;
	}

	public void InternalSetUseOnReleaseInsteadOfOnUp(bool state){
		useOnReleaseInsteadOfOnUp = state;
	}

	void SetUpScale()
	{
 		switch(mode)
		{
		case TWEEN_MODE.FENCY:
			targetSprite.scale = targetUpScale;
			break;
		case TWEEN_MODE.CHILD:
			target.localScale = targetUpScale;
			break;
		}
	}
	
	void SetDownScale()
	{
		switch (mode) 
		{
		case TWEEN_MODE.FENCY:targetSprite.scale = targetUpScale * onDownScale; break;
		case TWEEN_MODE.CHILD:target.localScale = targetUpScale * onDownScale; break;
		}
	}
	
	void InitData()
	{
		switch(mode)
		{
		case TWEEN_MODE.FENCY:
			targetSprite = transform.GetComponent<tk2dBaseSprite>();
			targetUpScale = targetSprite.scale;
			break;
		case TWEEN_MODE.CHILD:
			targetUpScale = target.localScale;
			break;
		}
	}
}
