using UnityEngine;

namespace Aether.CustomYield
{
	/// <summary>Waits the given seconds of real time, whatever Time.timeScale is (dice_control's slow motion).</summary>
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float _until;

		public WaitForSecondsRealtime(float time)
		{
			_until = Time.realtimeSinceStartup + time;
		}

		public override bool keepWaiting
		{
			get { return Time.realtimeSinceStartup < _until; }
		}
	}
}
