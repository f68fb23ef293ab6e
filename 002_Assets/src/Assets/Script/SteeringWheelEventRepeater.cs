/*
 * Forwards NGUI press and drag events from this object to the linked SteeringWheel while active,
 * and sends a release on disable so the wheel is not left held.
 */
using UnityEngine;

public class SteeringWheelEventRepeater : MonoBehaviour
{
	public SteeringWheel steeringWheel;

	[HideInInspector][SerializeField]
	private Transform mTrans;

	private bool mStarted = false;

	void OnEnable ()
	{
		mTrans = transform;
	}

	void Start ()
	{
		mStarted = true;
	}

	void OnDisable()
	{
		if (steeringWheel)
		{
			steeringWheel.OnPress(false);
		}
	}

	void OnPress (bool pressed)
	{
		if (steeringWheel && NGUITools.GetActive(this))
		{
			steeringWheel.OnPress(pressed);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (steeringWheel && NGUITools.GetActive(this))
		{
			steeringWheel.OnDrag();
		}
	}
}
