/*
 * Declares nested types for the ingame_main partial class: a Block predicate delegate, enums for
 * turn phases and block-change animations, a private emoticon data struct, and members of the
 * nested enumerator rb.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public partial class ingame_main : MonoBehaviour
{
	public delegate bool ExistBlockCondition(Block b);
	public enum TURN_PHASE
	{
		BEFORE_SKILL_PHASE = 0,
		SKILL_PHASE = 1,
		BEFORE_DICE_PHASE = 2,
		DICE_PHASE = 3
	}
	public enum BlockChangeAnimationType
	{
		DEFAULT_GOOD_CROSS,
		DEFAULT_BAD_CROSS,
		INTO_GOOD_CROSS,
		INTO_BAD_CROSS,
		OUT_START_GOOD_CROSS,
		OUT_START_BAD_CROSS,
		ONLY_TORNADO
	}
	private struct FakeEmoticonData
	{
		public long _accountID;
		public float _time;
		public EMOTION_TYPE _type;
	}
	private sealed partial class rb : IDisposable, IEnumerator, IEnumerator<object>
	{
		[DebuggerHidden]
		public void Dispose()
		{
			this.fll = -1;
		}
		[DebuggerHidden]
		public void Reset()
		{
			// Rewinding is unsupported, so a caller that needs to iterate again must get a new
			// enumerator.
			throw new NotSupportedException();
		}
		internal void flp()
		{
			// The null check keeps Destroy from being called when ezr was never set; Unity carries
			// out Destroy at the end of the current frame.
			if (this.ezr == null)
			{
				return;
			}
			UnityEngine.Object.Destroy(this.ezr);
		}
		internal void flq(PACKET_GAME_BASE packet)
		{
			// The coroutine runs on flo rather than on this object, so it lasts only as long as
			// flo's MonoBehaviour stays active.
			this.flo.StartCoroutine(this.flo.ProcessMoveMoney(packet));
		}
	}
}
