/*
 * Controls one puzzle block's visuals and motion. SetData stores the grid point, block info, color
 * weights and edit flag. DoDataExchange then rebuilds the block's child decorations to match its
 * block and mission type, and picks its sprite. CoStartMove sets a gravity value and a direction
 * that Update uses to accelerate the block each frame. When the block passes movePoint, Update
 * snaps it there, bounces it and ends the coroutine's wait. Touch callbacks are forwarded to the
 * parent object by name, except while status is DESTROY. Destroy returns pooled spine children to
 * BMPool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Data;
using PriveLio.Diagnostics;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class BlockHandler : MonoBehaviour, IWidget, IHandlerBase
{
	public Point point;
	public Point movePoint;
	public BlockInfo info = null;
	
	/// <summary>
	/// Color weights indexed by color minus one; SetRandomColor treats index i as color i + 1.
	/// </summary>
	public int[] rate;
	
	[HideInInspector]
	public GameObject parent;
	public tk2dSprite sprite;
	public BoxCollider boxCollider;
	public MeshRenderer meshRenderer;
	
	/// <summary>
	/// Per-frame speed factor for falls and rises, overwritten by CoStartMove (-1.5 down, 1.0 up).
	/// </summary>
	float g = -0.1f;
	/// <summary>
	/// Scale applied to the pooled pouch and mirror spines so they fit one cell.
	/// </summary>
	float blockSize = 0.85f;
	[HideInInspector]
	public PouchPoolHandler pouchSpine;
	[HideInInspector]
	public MirrorPoolHandler mirrorSpine;
	
	
	public BlockStatusChange statusChange = BlockStatusChange.NONE;
	public BlockStatus status = BlockStatus.NONE;
	
	public BlockAction action = BlockAction.DEFAULT;
	bool isEdit = false;
	
	TimebombTextHandler timebombText = null;
	BroochHandler brooch = null;
	ChameleonHandler chameleon = null;
	SilvercupHandler silvercup = null;
	PotionHandler potion = null;
	SpecialGlowHandler specialGlow = null;
	
	/// <summary>
	/// Seconds since the current move started; Update multiplies it by g, so each frame's step
	/// grows over time.
	/// </summary>
	float time;
	/// <summary>
	/// Bounce height for the landing, set by CoStartMove from the distance to travel.
	/// </summary>
	float bounceOffset;
	public MoveDirectionType moveType = MoveDirectionType.NONE;
	
	
	
	/// <summary>
	/// Completing earlier tweens first makes the current position the resting point rather than a
	/// mid-tween value. The path goes origin, up by offsetY, back, then one third of offsetY, then
	/// back, as a damped two-step bounce.
	/// </summary>
	void BlockBounce(float offsetY, float period = 0.2f, string tweenId = null) {
		HOTween.Complete (transform);

		Vector3 origin = transform.position;
		Vector3 top = origin;
		top.y += offsetY;
		Vector3 bottom = origin;
		bottom.y += (offsetY / 3.0f);

		TweenParms parms = new TweenParms ().Prop ("position", new PlugVector3Path (new Vector3[] {
			origin,
			top,
			origin,
			bottom,
			origin
			}, false, PathType.Linear));

		if (tweenId != null) {
			parms.Id (tweenId);
		}
		HOTween.To (transform, period, parms);
	}
	
	/// <summary>
	/// Runs only while a move is active. The vertical step is g * time, so the block accelerates:
	/// with g = -1.5 and 0.1 s elapsed, the frame moves it down 0.15 units.
	/// </summary>
	void Update ()
	{

		if (moveType == MoveDirectionType.NONE)
		{
			return;
		}
		
		time += Time.deltaTime;
		// Special blocks get an extra -3 on z so they render in front of ordinary blocks.
		Vector3 depthOffset = (info.blockType == (int)BlockType.SPECIAL) ? Vector3.back * 3.0f : Vector3.zero;
		
		Vector3 pos = gameObject.transform.localPosition;
		pos.y += g * time;
		// z is -0.5 minus 0.01 per target row, so blocks headed for higher rows sit slightly
		// nearer the camera.
		pos.z = -0.5f - movePoint.y * 0.01f + depthOffset.z;
		gameObject.transform.localPosition = pos;

		if (moveType == MoveDirectionType.DOWN)
		{
			// The block has overshot its target once the target's world y is above it. It is then
			// snapped back exactly, which also stops the loop in CoStartMove.
			if (Coordinate.PuzzleToWorld (new Point (movePoint.x, movePoint.y)).y > gameObject.transform.localPosition.y)
			{
				Vector3 snapPosition = Coordinate.PuzzleToWorld (new Point (movePoint.x, movePoint.y))
					+ Vector3.back * 0.5f + Vector3.back * movePoint.y * 0.01f;
				gameObject.transform.localPosition = snapPosition + depthOffset;
				moveType = MoveDirectionType.NONE;
				
				BlockBounce(bounceOffset, 0.4f);
				BMSoundHelper.Play("stack");
			}
		}
		else if (moveType == MoveDirectionType.UP)
		{
			// Mirror of the DOWN case: overshoot is detected when the target lies below the block.
			if (Coordinate.PuzzleToWorld (new Point (movePoint.x, movePoint.y)).y < gameObject.transform.localPosition.y)
			{
				Vector3 snapPosition = Coordinate.PuzzleToWorld (new Point (movePoint.x, movePoint.y))
					+ Vector3.back * 0.5f + Vector3.back * movePoint.y * 0.01f;
				gameObject.transform.localPosition = snapPosition + depthOffset;
				moveType = MoveDirectionType.NONE;
				
				BlockBounce(bounceOffset, 0.6f);
				BMSoundHelper.Play("stack");
			}
		}
	}
	
	/// <summary>
	/// Completes any running bounce so it doesn't fight the move, then hands the motion to Update
	/// and polls once per frame until Update clears moveType. A block two units from its target
	/// gets a bounceOffset of 2 * 0.03 = 0.06. Passing NONE ends the wait at once.
	/// </summary>
	public IEnumerator CoStartMove (MoveDirectionType _moveType, Action OnComplete = null)
	{
		HOTween.Complete (transform);
		
		if (_moveType == MoveDirectionType.DOWN)
		{
			g = -1.5f;
		} else if (_moveType == MoveDirectionType.UP)
		{
			g = 1.0f;
		}
		bounceOffset = Mathf.Abs(gameObject.transform.localPosition.y - Coordinate.PuzzleToWorld (new Point (movePoint.x, movePoint.y)).y) * 0.03f;
		time = 0;
		moveType = _moveType;
		while (moveType != MoveDirectionType.NONE)
		{
			yield return new WaitForEndOfFrame ();
		}

		if (OnComplete != null)
		{
			OnComplete ();
		}
	}
	
	/// <summary>
	/// movePoint starts equal to point; callers change movePoint before calling CoStartMove to set
	/// the destination.
	/// </summary>
	public void SetData (GameObject _parent, Point _point, BlockInfo _info, int[] _rate, bool _isEdit = false)
	{
		this.parent = _parent;
		this.point = _point;
		this.movePoint = this.point;
		this.info = _info;
		this.isEdit = _isEdit;
		this.rate = _rate;
		
		DoDataExchange ();
	}
	
	/// <summary>
	/// In edit mode the collider is disabled and decorations sit 0.5 instead of 0.1 toward the
	/// camera. Each decoration block follows the same pattern: create it if the type needs it and
	/// it is missing, refresh it if it exists, and destroy it when the type no longer needs it.
	/// This lets the method run again after info changes.
	/// </summary>
	public void DoDataExchange ()
	{
		float offsetZ = 0.1f;
		if (this.isEdit)
		{
			boxCollider.enabled = false;
			offsetZ = 0.5f;
		}
		
		this.InitState ();
		if (this.info.blockType == (int)BlockType.NORMAL ||
			this.info.blockType == (int)BlockType.MONSTER ||
			(this.info.blockType == (int)BlockType.MISSION && this.info.detailType == (int)BlockMission.TIMEBOMB) ||
			(this.info.blockType == (int)BlockType.MISSION && this.info.detailType == (int)BlockMission.CHAMELEON) ||
			(this.info.blockType == (int)BlockType.MISSION && this.info.detailType == (int)BlockMission.FRUIT) ||
			(this.info.blockType == (int)BlockType.MISSION && this.info.detailType == (int)BlockMission.GARDOM) ||
			(this.info.blockType == (int)BlockType.MISSION && this.info.detailType == (int)BlockMission.JEWELBOX))
		{
			// Only listed color-bearing types roll a color, and only outside edit mode when no
			// color is set yet.
			if (this.isEdit == false && this.info.blockColor == (int)BlockColor.NONE)
			{
				SetRandomColor ();
			}
		}
		
		if (this.info.blockType == (int)BlockType.MISSION && this.info.detailType == (int)BlockMission.TIMEBOMB)
		{
			if (timebombText == null)
			{
				TimebombTextHandler _timebombText = Widget.Create<TimebombTextHandler> ();
				_timebombText.transform.parent = this.transform;
				_timebombText.transform.localPosition = Vector3.zero + Vector3.back * offsetZ;
				_timebombText.name = "time";
				_timebombText.transform.localScale = Vector3.one;
				timebombText = _timebombText;
				timebombText.SetData(this.info.blockLife);
			}
			else
			{
				timebombText.SetData(this.info.blockLife);
			}

			// Timebombs shake once their life falls to 5 or less; StartShakeAnimation handles the
			// threshold.
			StartShakeAnimation(info.blockLife);
		}
		else
		{
			if (timebombText != null)
			{
				Destroy (timebombText.gameObject);
				timebombText = null;
			}

			StopShakeAnimation();
		}
		
		if (this.info.blockType == (int)BlockType.MISSION && this.info.detailType == (int)BlockMission.BROOCH)
		{
			if (brooch == null)
			{
				BroochHandler _brooch = Widget.Create<BroochHandler> ();
				_brooch.transform.parent = this.transform;
				_brooch.transform.localPosition = Vector3.zero + Vector3.back * offsetZ;
				_brooch.name = "brooch";
				_brooch.transform.localScale = Vector3.one;
				brooch = _brooch;
				brooch.SetData(this.info.blockLife);
			}
			else
			{
				brooch.SetData (this.info.blockLife);
			}
		}
		else
		{
			if (brooch != null)
			{
				Destroy (brooch.gameObject);
				brooch = null;
			}
		}

		if (this.info.blockType == (int)BlockType.MISSION && this.info.detailType == (int)BlockMission.CHAMELEON)
		{
			if (chameleon == null)
			{
				ChameleonHandler _chameleon = Widget.Create<ChameleonHandler> ();
				_chameleon.transform.parent = this.transform;
				_chameleon.transform.localPosition = Vector3.zero + Vector3.back * offsetZ;
				_chameleon.name = "chameleon";
				_chameleon.transform.localScale = Vector3.one;
				chameleon = _chameleon;
			}
			else
			{
				// A chameleon seen again on a later pass re-rolls to a color different from its
				// current one.
				if (this.isEdit == false) {
					SetRandomColor (true);
				}
			}
		}
		else
		{
			if (chameleon != null)
			{
				Destroy (chameleon.gameObject);
				chameleon = null;
			}
		}

		if (this.info.blockType == (int)BlockType.MONSTER)
		{
			if (potion == null)
			{
				PotionHandler _potion = Widget.Create<PotionHandler> ();
				_potion.transform.parent = this.transform;
				_potion.transform.localPosition = Vector3.zero + Vector3.back * offsetZ;
				_potion.name = "chameleon";
				_potion.transform.localScale = Vector3.one;
				potion = _potion;
			}
		}
		else
		{
			if (potion != null)
			{
				Destroy (potion.gameObject);
				potion = null;
			}
		}

		
		if (this.info.blockType == (int)BlockType.MISSION && this.info.detailType == (int)BlockMission.SILVERCUP)
		{
			if (silvercup == null)
			{
				SilvercupHandler _silvercup = Widget.Create<SilvercupHandler> ();
				_silvercup.transform.parent = this.transform;
				_silvercup.transform.localPosition = Vector3.zero + Vector3.back * offsetZ;
				_silvercup.name = "chameleon";
				_silvercup.transform.localScale = Vector3.one;
				silvercup = _silvercup;
				silvercup.SetData(this.info.blockLife);
			}
			else
			{
				silvercup.SetData(this.info.blockLife);
			}
		}
		else
		{
			if (silvercup != null)
			{
				Destroy (silvercup.gameObject);
				silvercup = null;
			}
		}
		
		if (this.info.blockType == (int)BlockType.MISSION && this.info.detailType == (int)BlockMission.POUCH)
		{
			if (pouchSpine == null)
			{
				// Pouch and mirror visuals come from BMPool instead of Widget.Create. They are
				// released with BMPool.Abandon, not destroyed, and they replace the block's mesh,
				// so the mesh renderer is hidden.
				PouchPoolHandler _pouchSpine = BMPool.GetItem<PouchPoolHandler>("PouchPool");
				_pouchSpine.transform.parent = this.transform;
				_pouchSpine.transform.localPosition = Vector3.zero;
				_pouchSpine.name = "pouchSpine";
				_pouchSpine.transform.localScale = Vector3.one * blockSize;
				pouchSpine = _pouchSpine;
				pouchSpine.SetData();
			}
			else
			{
				pouchSpine.SetData();
			}
			
			this.meshRenderer.enabled = false;
		}
		else
		{
			if (pouchSpine != null)
			{
				// The object is unparented before it is abandoned so it does not stay in this
				// block's hierarchy or get destroyed with the block.
				pouchSpine.transform.parent = null;
				BMPool.Abandon(pouchSpine.gameObject);
				pouchSpine = null;
			}
		}
		

		if (this.info.blockType == (int)BlockType.MISSION && this.info.detailType == (int)BlockMission.MIRROROFF)
		{
			if (mirrorSpine == null)
			{
				MirrorPoolHandler _mirrorSpine = BMPool.GetItem<MirrorPoolHandler>("MirrorPool");
				_mirrorSpine.transform.parent = this.transform;
				_mirrorSpine.transform.localPosition = Vector3.zero;
				_mirrorSpine.name = "mirrorSpine";
				_mirrorSpine.transform.localScale = Vector3.one * blockSize;
				mirrorSpine = _mirrorSpine;
				mirrorSpine.SetData (BlockBlocker.MIRRORON);
			}
			else
			{
				mirrorSpine.SetData (BlockBlocker.MIRRORON);
			}
			
			this.meshRenderer.enabled = false;
		}
		else if (this.info.blockType == (int)BlockType.MISSION && this.info.detailType == (int)BlockMission.MIRRORON)
		{
			if (mirrorSpine == null)
			{
				MirrorPoolHandler _mirrorSpine = BMPool.GetItem<MirrorPoolHandler>("MirrorPool");
				_mirrorSpine.transform.parent = this.transform;
				_mirrorSpine.transform.localPosition = Vector3.zero;
				_mirrorSpine.name = "mirrorSpine";
				_mirrorSpine.transform.localScale = Vector3.one * blockSize;
				mirrorSpine = _mirrorSpine;
				mirrorSpine.SetData (BlockBlocker.MIRROROFF);
			}
			else
			{
				mirrorSpine.SetData (BlockBlocker.MIRROROFF);
			}
			
			this.meshRenderer.enabled = false;
		}
		else
		{
			if (mirrorSpine != null)
			{
				mirrorSpine.transform.parent = null;
				BMPool.Abandon(mirrorSpine.gameObject);
				mirrorSpine = null;
			}
		}

		// BAD blocks deactivate the whole object. Pouch and mirror blocks keep their mesh hidden
		// behind the spine. Every other type gets its sprite name from BlockSpriteName and is
		// shown.
		if (this.info.blockType == (int)BlockType.MISSION && this.info.detailType == (int)BlockMission.BAD)
		{
			this.gameObject.SetActive (false);
			this.meshRenderer.enabled = true;
		}
		else if (this.info.blockType == (int)BlockType.MISSION && this.info.detailType == (int)BlockMission.POUCH
			|| this.info.blockType == (int)BlockType.MISSION && this.info.detailType == (int)BlockMission.MIRRORON
			|| this.info.blockType == (int)BlockType.MISSION && this.info.detailType == (int)BlockMission.MIRROROFF)
		{
			this.gameObject.SetActive(true);
			this.meshRenderer.enabled = false;
		}
		else
		{
			this.gameObject.SetActive (true);
			this.sprite.spriteName = BlockSpriteName.GetBlockName (this.info);
			this.meshRenderer.enabled = true;
		}
	}

	/// <summary>
	/// Weighted pick: iRate copies rate, zeroing the current color when isExclude is set, and a
	/// roll from 1 to the sum selects the first color whose running total reaches it. Example: rate
	/// {2,1,1} sums to 4, and a roll of 3 passes 2 and stops at 3, giving color 2. If every weight
	/// is zero, the roll is 1, no total reaches it, and blockColor is left unchanged.
	/// </summary>
	void SetRandomColor(bool isExclude = false) 
	{
		int [] iRate = new int[rate.Length];
		for (int i = 0; i < iRate.Length; i++) 
		{
			if (isExclude == true) {
				if (i + 1 == this.info.blockColor) {
					iRate[i] = 0;
					continue;
				}
			}

			iRate[i] = rate[i];
		}

		int rateSum = 0;
		for (int i = 0; i < iRate.Length; i++) {
			rateSum += iRate[i];
		}
		
		int randSeed = UnityEngine.Random.Range(1, rateSum + 1);

		int cnt = 0;
		for (int i = 0; i < iRate.Length; i++)
		{
			cnt += iRate[i];

			if (randSeed <= cnt)
			{
				this.info.blockColor = i + 1;
				break;
			}
		}
	}
	
	/// <summary>
	/// Forwards to the brooch child, which exists only after DoDataExchange has run for a BROOCH
	/// mission.
	/// </summary>
	public bool SetBroochColor (BlockColor color)
	{
		return brooch.SetColor (color);
	}

	public bool IsDestroyBrooch () {
		return brooch.IsFullColor ();
	}
	/// <summary>
	/// Normal and chameleon blocks show the state in their sprite. Special blocks show it as a glow
	/// child, and only for COLROW. Either way statusChange is marked CHANGE until InitState clears
	/// it at the next DoDataExchange.
	/// </summary>
	public void SetState (BlockItem state)
	{
		if (this.info.blockType == (int)BlockType.NORMAL || (this.info.blockType == (int)BlockType.MISSION && this.info.detailType == (int)BlockMission.CHAMELEON))
		{
			this.sprite.spriteName = BlockSpriteName.GetStateName (state, this.info);
			if (specialGlow != null)
			{
				Destroy (specialGlow.gameObject);
				specialGlow = null;
			}
		}
		else
		{
			if (this.info.blockType == (int)BlockType.SPECIAL && state == BlockItem.COLROW)
			{
				if (specialGlow == null)
				{
					SpecialGlowHandler _specialGlow = Widget.Create<SpecialGlowHandler>();
					_specialGlow.transform.parent = this.transform;
					// Multiplying Vector3.back by -1 gives +1 on z, placing the glow behind the
					// block's sprite.
					_specialGlow.transform.localPosition = Vector3.zero + Vector3.back * -1.0f;
					_specialGlow.name = "specialGlow";
					_specialGlow.transform.localScale = Vector3.one;
					specialGlow = _specialGlow;
				}
			}
			else
			{
				if (specialGlow != null)
				{
					Destroy(specialGlow.gameObject);
					specialGlow = null;
				}
			}
		}
		
		statusChange = BlockStatusChange.CHANGE;
	}

	public void InitState ()
	{
		statusChange = BlockStatusChange.NONE;
	}

	/// <summary>
	/// Completing and killing every tween on the transform also ends any bounce. Rotation is reset
	/// so a new shake starts level. The shake then loops forever from 15 degrees about z with an
	/// elastic ease.
	/// </summary>
	public void StartShakeAnimation (int life)
	{
		HOTween.Complete (this.transform);
		HOTween.Kill (this.transform);

		this.transform.localRotation = Quaternion.Euler (0, 0, 0);

		if (life <= 5 && isEdit == false)
		{
			HOTween.From (
				this.transform,
				1.0f, 
				new TweenParms ().Prop ("localRotation", new PlugQuaternion (new Vector3(0, 0, 15), false))
						.Ease (EaseType.EaseOutElastic, 0.1f, 0.15f)
						.Loops (-1)
			);
		}
		else {
			StopShakeAnimation();
		}
	}

	public void StopShakeAnimation ()
	{
		HOTween.Complete (this.transform);
		HOTween.Kill (this.transform);
	}

	public void StartHintAnimation ()
	{
		if (this.sprite == null)
		{
			return;
		}

		// Tweens on the sprite share an id built from the sprite object's instance ID. Completing
		// by that id restarts the hint cleanly if it is called again while running. The three yoyo
		// loops dim the sprite to 0.5 and back.
		HOTween.Complete (this.sprite.gameObject.GetInstanceID().ToString());
		this.sprite.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);

		Sequence seq = new Sequence (new SequenceParms ()
		                             .Id (this.sprite.gameObject.GetInstanceID ().ToString ())
		                             .Loops (3, LoopType.Yoyo));
		seq.Append (
			HOTween.To (
				this.sprite,
				0.3f, 
				new TweenParms ().Prop ("color", new Color (0.5f, 0.5f, 0.5f, 1.0f))
			)
		);
		seq.Append (
			HOTween.To (
				this.sprite,
				0.3f, 
				new TweenParms ().Prop ("color", new Color (1.0f, 1.0f, 1.0f, 1.0f))
			)
		);
		
		seq.Play ();
	}

	public void StopHintAnimation ()
	{
		if (this.sprite == null)
		{
			return;
		}

		HOTween.Complete (this.sprite.gameObject.GetInstanceID().ToString());
		this.sprite.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
	}

	/// <summary>
	/// Dims to 0.65 under the same id, so SetUpColor or StopHintAnimation can end it and restore
	/// white.
	/// </summary>
	public void SetDownColor ()
	{
		if (this.sprite == null)
		{
			return;
		}
		
		this.sprite.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		
		Sequence seq = new Sequence (new SequenceParms ()
		                             .Id (this.sprite.gameObject.GetInstanceID ().ToString ()));
		seq.Append (
			HOTween.To (
				this.sprite,
				0.3f, 
				new TweenParms ().Prop ("color", new Color (0.65f, 0.65f, 0.65f, 1.0f))
			)
		);
		
		seq.Play ();
	}

	public void SetUpColor ()
	{
		if (this.sprite == null)
		{
			return;
		}
		
		HOTween.Complete (this.sprite.gameObject.GetInstanceID().ToString());
		this.sprite.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
	}
	
	/// <summary>
	/// Each touch callback passes this block to the parent's method of the same name through
	/// SendMessage, and drops the touch once the block is marked DESTROY.
	/// </summary>
	private void TouchDownBlock (tk2dUIItem obj)
	{		
		if (status == BlockStatus.DESTROY) {
			return;
		}
		
		parent.SendMessage ("TouchDownBlock", this);
	}

	private void TouchUpBlock (tk2dUIItem obj)
	{
		if (status == BlockStatus.DESTROY) {
			return;
		}
		
		parent.SendMessage ("TouchUpBlock", this);
	}
	
	private void TouchBlock (tk2dUIItem obj)
	{
		if (status == BlockStatus.DESTROY) {
			return;
		}

		parent.SendMessage ("TouchBlock", this);
	}

	/// <summary>
	/// Only the pooled spines are handled here; the other decorations are ordinary children of this
	/// object.
	/// </summary>
	public void Destroy ()
	{
		if (mirrorSpine != null)
		{
			mirrorSpine.transform.parent = null;
			BMPool.Abandon(mirrorSpine.gameObject);
			mirrorSpine = null;
		}

		if (pouchSpine != null)
		{
			pouchSpine.transform.parent = null;
			BMPool.Abandon(pouchSpine.gameObject);
			pouchSpine = null;
		}

	}
}
