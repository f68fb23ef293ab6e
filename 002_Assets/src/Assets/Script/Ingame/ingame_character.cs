/*
 * Moves an in-game character and drives its animations. SetDestination picks the facing and a
 * speed or a curved path, and Update then advances the position each frame until it reaches the
 * destination. For animation, an idle coroutine loops weighted random idle clips from
 * DataManager's idle motion table. PlayAni plays one named clip, gated by a priority value that
 * the idle loop resets to 0 each cycle. ActiveIdleAni starts and stops the idle loop, and
 * ActivePlayAni switches both kinds of playback together.
 */
using GodLib;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ingame_character : MonoBehaviour
{
	/// <summary>
	/// Caches the Animation, sounds and flip sprites under the character. It also sums the idle
	/// motions' playRate values into totalRate, which UpdateIdleAni uses as the upper bound of its
	/// weighted random draw.
	/// </summary>
	private void Awake()
	{
		GameObject mainRoot = util.FindCharacterInChildren(base.gameObject, "main_root");
		this._charAnimation = mainRoot.GetComponent<Animation>();
		this._charSounds = mainRoot.GetComponent<SoundsList>();
		this._flip_sprite_list = util.Find(base.gameObject, "render_object", false).GetComponentsInChildren<FlipSprite>();
		this._idleMotionList = DataManager.instance._characterIdleMotionMap[3];
		for (int i = 0; i < this._idleMotionList.Count; i++)
		{
			this.totalRate += this._idleMotionList[i].playRate;
		}
	}

	private void Update()
	{
		if (this._moveSpeed != 0f)
		{
			if (this._upMove)
			{
				this._elapsedTime += Time.deltaTime;
				Mathf.Min(this._elapsedTime, this._totalTime);
				float t = this._elapsedTime / this._totalTime;
				// The nested Lerp is a quadratic Bezier curve from _start through the raised
				// _center point to _destination, with t growing as elapsed time over total time.
				base.gameObject.transform.position = Vector3.Lerp(Vector3.Lerp(this._start, this._destination, t), Vector3.Lerp(this._center, this._destination, t), t);
				// Movement stops only when the position exactly equals _destination.
				if (base.gameObject.transform.position == this._destination)
				{
					this._moveSpeed = 0f;
					this._totalTime = 0f;
					this._elapsedTime = 0f;
					this._moveSpeed = 0f;
				}
			}
			else
			{
				// Straight movement goes along the normalized direction at a constant speed.
				base.gameObject.transform.position += this._dir * this._moveSpeed * Time.deltaTime;
				Vector3 remaining = this._destination - base.gameObject.transform.position;
				// The position has overshot when the remaining vector points against _dir on an
				// axis. For example, with dir.x = 1 and destination x = 5, reaching x = 5.1 gives
				// remaining.x = -0.1, so the product is negative and the position snaps back to
				// the destination.
				if (remaining.x * this._dir.x < 0f || remaining.y * this._dir.y < 0f)
				{
					base.gameObject.transform.position = this._destination;
					this._moveSpeed = 0f;
				}
			}
		}
	}

	/// <summary>
	/// Call this to start a move; Update does the per-frame stepping. Setting upMove chooses the
	/// arc path, otherwise the character moves in a straight line.
	/// </summary>
	public void SetDestination(Vector3 dst, float time, bool upMove = false)
	{
		GameObject renderObject = util.Find(base.gameObject, "render_object", false);
		// A destination to the right mirrors render_object on x and flips the sprites. Otherwise
		// the character keeps its default facing.
		if (dst.x > base.gameObject.transform.position.x)
		{
			renderObject.transform.localScale = new Vector3(-1f, 1f, 1f);
			this.FlipSprite(true);
		}
		else
		{
			renderObject.transform.localScale = new Vector3(1f, 1f, 1f);
			this.FlipSprite(false);
		}
		this._upMove = upMove;
		if (this._upMove)
		{
			this._center = Vector3.Lerp(base.gameObject.transform.position, dst, 0.5f);
			this._center = new Vector3(this._center.x, 5f, this._center.y);
			this._start = base.gameObject.transform.position;
		}
		this._destination = dst;
		this._dir = this._destination - base.gameObject.transform.position;
		this._dir.Normalize();
		this._totalTime = time;
		// The time is truncated to two decimals before computing the speed, so 1.237 becomes 1.23
		// and the speed is the distance divided by 1.23. _totalTime keeps the untruncated value
		// for the arc path.
		time = (float)((int)(time * 100f)) * 0.01f;
		this._dist = Vector3.Distance(dst, base.gameObject.transform.position);
		this._moveSpeed = this._dist / time;
	}

	public void FlipSprite(bool flip)
	{
		if (this._flip_sprite_list != null)
		{
			for (int i = 0; i < this._flip_sprite_list.Length; i++)
			{
				this._flip_sprite_list[i].Flip(flip);
			}
		}
	}

	public int CurrentBlock
	{
		get
		{
			return this._curBlock;
		}
		set
		{
			this._curBlock = value;
		}
	}

	public int PrevBlock
	{
		get
		{
			return this._prevBlock;
		}
		set
		{
			this._prevBlock = value;
		}
	}

	public int NextBlock
	{
		get
		{
			return this._nextBlock;
		}
		set
		{
			this._nextBlock = value;
		}
	}

	public int ColorIndex
	{
		get
		{
			return this._colorIdx;
		}
		set
		{
			this._colorIdx = value;
		}
	}

	/// <summary>
	/// Each cycle first plays the basic idle (entry 0) to its end. On later cycles it draws
	/// randomRate in [0, totalRate) and walks the list, subtracting each playRate until one covers
	/// the remainder. With rates [5,3,2] and a draw of 7, 5 &lt; 7 leaves 2, and 3 is not below 2,
	/// so entry 1 plays. Choosing a non-basic motion clears basic_idle, so the basic idle plays
	/// again before the next draw. A missing clip falls back to entry 0.
	/// </summary>
	public IEnumerator UpdateIdleAni()
	{
		bool basic_idle = false;
		while (true)
		{
			if (!this._activeIdleAni)
			{
				yield break;
			}
			// Resetting the priority here lets any PlayAni call interrupt the idle loop.
			this._priority = 0;
			if (this._charAnimation == null)
			{
				yield break;
			}
			int randomRate = UnityEngine.Random.Range(0, this.totalRate);
			for (int i = 0; i < this._idleMotionList.Count; i++)
			{
				if (basic_idle)
				{
					if (this._idleMotionList[i].playRate < randomRate)
					{
						randomRate -= this._idleMotionList[i].playRate;
						continue;
					}
					if (i == 0)
					{
						basic_idle = true;
					}
					else
					{
						basic_idle = false;
					}
					string motionName;
					if (this._charAnimation.GetClip(this._idleMotionList[i].motionName) == null)
					{
						motionName = this._idleMotionList[0].motionName;
					}
					else
					{
						motionName = this._idleMotionList[i].motionName;
					}
					this._charAnimation.Play(motionName);
					AnimationState _state;
					do
					{
						yield return new WaitForEndOfFrame();
						if (this._charAnimation == null)
						{
							break;
						}
						_state = this._charAnimation[motionName];
					}
					while (_state.normalizedTime < 1f && _state.enabled);
					break;
				}
				if (i == 0)
				{
					basic_idle = true;
					this._charAnimation.Play(this._idleMotionList[0].motionName);
					AnimationState _state;
					do
					{
						yield return new WaitForEndOfFrame();
						if (this._charAnimation == null)
						{
							break;
						}
						_state = this._charAnimation[this._idleMotionList[i].motionName];
					}
					while (_state.normalizedTime < 1f && _state.enabled);
					break;
				}
			}
		}
	}

	/// <summary>
	/// A request is dropped if a higher priority animation is already running. Otherwise it stops
	/// the idle loop and plays "ingame_character_{aniName}" to completion. Idle is restored only if
	/// reserveIdle is set, playback is still allowed, and nothing else is playing when the clip
	/// finishes.
	/// </summary>
	public IEnumerator PlayAni(string aniName, bool reserveIdle, int priority)
	{
		if (!this._activePlayAni)
		{
			yield break;
		}
		if (this._priority > priority)
		{
			yield break;
		}
		this._priority = priority;
		this.ActiveIdleAni(false);
		if (this._charAnimation == null)
		{
			yield break;
		}
		if (this._charAnimation.GetClip(string.Format("ingame_character_{0}", aniName)) != null)
		{
			this._charAnimation.Play(string.Format("ingame_character_{0}", aniName));
			AnimationState state;
			do
			{
				yield return new WaitForEndOfFrame();
				if (this._charAnimation == null)
				{
					break;
				}
				state = this._charAnimation[string.Format("ingame_character_{0}", aniName)];
			}
			while (state.normalizedTime < 1f && state.enabled);
			// If another clip started while waiting, that clip owns the animation, so idle is not
			// restarted.
			if (this._charAnimation.isPlaying)
			{
				yield break;
			}
		}
		if (!reserveIdle || !this._activePlayAni)
		{
			yield break;
		}
		this.ActiveIdleAni(true);
		yield break;
	}

	/// <summary>
	/// The coroutine is started and stopped by name, and only when the state changes, so repeated
	/// calls do not start duplicate idle loops.
	/// </summary>
	public void ActiveIdleAni(bool bActive)
	{
		if (this._activeIdleAni != bActive)
		{
			this._activeIdleAni = bActive;
			if (this._activeIdleAni)
			{
				base.StartCoroutine("UpdateIdleAni");
			}
			else
			{
				base.StopCoroutine("UpdateIdleAni");
			}
		}
	}

	public void ActivePlayAni(bool bActive)
	{
		this._activePlayAni = bActive;
		this.ActiveIdleAni(bActive);
	}

	private bool _activePlayAni = true;

	private Vector3 _destination;

	private Vector3 _dir;

	private Vector3 _start;

	private float _moveSpeed;

	private bool _activeIdleAni;

	private Animation _charAnimation;

	private bool _upMove;

	private Vector3 _center;

	private float _dist;

	private float _elapsedTime;

	private float _totalTime;

	public SoundsList _charSounds;

	private FlipSprite[] _flip_sprite_list;

	private int _curBlock = -1;

	private int _prevBlock = -1;

	private int _nextBlock = -1;

	/// <summary>
	/// Priority of the current PlayAni request; it stays at that value until UpdateIdleAni resets
	/// it to 0.
	/// </summary>
	private int _priority;

	private int _colorIdx = -1;

	private List<IdleMotionInfo> _idleMotionList;

	private int totalRate;
}
