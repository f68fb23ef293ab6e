/*
 * Turns touch drags into a steering angle for a UI wheel and lays out nine skill-card slots on an
 * arc around it. Press, drag and release events set isHold and touchPos, and Update turns them
 * into wheelAngle each frame. While held, the wheel follows the finger; once released, it coasts
 * on decaying momentum and springs back inside its limits. Other code reads the result through
 * GetInput, GetAngle and isPressed.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(UISprite))]
public class SteeringWheel : MonoBehaviour {

	/// 핸들 최대 각도
	public float maxAngleLeft;	
	public float maxAngleRight;
	/// 핸들 누르고있는데도 변화 없이 멈춰있는 deadzone radius
	public float centerDeadZoneRadius;
	public float defaultAlpha;
	public float activeAlpha;

	public bool Interactable;
	[Range(0F, 2F)]
	public float frictionMinus;
	[Range(0F, 1F)]
	public float frictionPercent;
	[Range(1F, 40F)]
	public float springFacter;

	[Range(350F, 850F)]
	public float cards_radius; // 카드 원형 배치 시 센터 - 카드 거리
	[Range(0F, 40F)]
	public float cards_gap; // 카드 사이 각도 간극

	[HideInInspector]
	public float wheelAngle = 0.0f;
	float wheelTempAngle = 0.0f;
	float wheelNewAngle = 0.0f;

	bool        isHold = false;
	Vector2     wheelCenter;
	Vector2     touchPos;
	Transform   wheelRect;
	Color       col;
	UISprite    sprite;
	float       momentum;

	Transform[] cards;
	Vector2     cards_ori;
	float       cards_angle;

	// Use this for initialization
	void Start ()
	{
		wheelRect = this.transform;
		// The screen-space center is taken once here, and Update measures finger angles around it.
		wheelCenter = (Vector2)UICamera.mainCamera.WorldToScreenPoint(wheelRect.position);
		sprite = GetComponent<UISprite>();
		col = sprite.color;

		InitCardsPosition();
		UpdateCardsPosition();
	}

	// Update is called once per frame
	void Update ()
	{
		float delta = RealTime.deltaTime;

		if (Interactable)
		{
			if (isHold == true)
			{
				col.a = activeAlpha;
				// Vector2.Angle is unsigned (0 to 180), measured from the left of the center: a
				// finger to the left gives 0, straight up or down gives 90, and to the right gives
				// 180.
				wheelNewAngle = Vector2.Angle(Vector2.left, touchPos - wheelCenter);

				if (Vector2.Distance(touchPos, wheelCenter) > centerDeadZoneRadius)
				{
					// Momentum is the angle change since last frame, so 30 then 40 gives 10;
					// inside the dead zone the wheel holds still.
					momentum = wheelNewAngle - wheelTempAngle;
					wheelAngle += momentum;
				}
			}
			else
			{
				// A frictionMinus of 0.5 takes momentum 5 to 4.5. Once momentum is at or below
				// frictionMinus, it is cleared if frictionPercent is 0; otherwise it is scaled,
				// e.g. 0.4 × 0.9 = 0.36, until it falls under 0.001.
				if ( (Mathf.Abs(momentum) > frictionMinus) && frictionMinus > 0.0f )
				{
					if (momentum > 0.0f) momentum -= frictionMinus;
					else momentum += frictionMinus;
				}
				else if ( (Mathf.Abs(momentum) <= frictionMinus) && frictionPercent == 0.0f )
				{
					momentum = 0.0f;
				}
				else if (Mathf.Abs(momentum) > 0.001f) 
				{
					momentum *= (1 - frictionPercent);
				}
				else 
				{
					momentum = 0.0f;
				}

				// Limits apply only after release, so a held wheel can pass them and springs back
				// once let go.
				if (wheelAngle > maxAngleLeft)
				{
					wheelAngle = NGUIMath.SpringLerp(wheelAngle, maxAngleLeft, springFacter, delta);
					momentum = 0.0f;
				}
				else if (wheelAngle < -maxAngleRight)
				{
					wheelAngle = NGUIMath.SpringLerp(wheelAngle, -maxAngleRight, springFacter, delta);
					momentum = 0.0f;
				}
				else
				{
					wheelAngle += momentum;
				}
			}

			wheelTempAngle = wheelNewAngle;
		}

		sprite.color = col;
		wheelRect.eulerAngles = new Vector3(0f, 0f, -wheelAngle);
	}

	void InitCardsPosition()
	{
		cards = new Transform[9];
		for(int i = 0; i < 9; i++)
		{
			cards[i] = util.Find(gameObject, string.Format("SkillCard_Pos_{0}", i+1)).transform;
		}

		cards_ori = new Vector2(cards[0].localPosition.x, cards[0].localPosition.y);
		cards_angle = Vector2.Angle(cards_ori, new Vector2(1.0f, 0.0f));
	}

	void UpdateCardsPosition()
	{
		Vector2 v = cards_ori.normalized * cards_radius;
		cards[0].localPosition = new Vector3(v.x, v.y);	
		
		for(int i = 1; i < 9; i++)
		{			
			// Slot i sits cards_gap × i degrees below cards_angle, so an angle of 90 with a gap of
			// 10 puts slot 1 at 80 and slot 2 at 70.
			Vector3 v3 = new Vector3(Mathf.Cos((cards_angle - cards_gap * i) * Mathf.Deg2Rad), Mathf.Sin((cards_angle - cards_gap * i) * Mathf.Deg2Rad));		
			cards[i].localPosition = v3 * cards_radius;			
			cards[i].eulerAngles = new Vector3(0f, 0f, cards[i-1].eulerAngles.z - cards_gap);
		}
	}

	public void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			isHold = true;
			touchPos = UICamera.lastTouchPosition;
			// Seeding the previous angle at the press point keeps the first held frame from
			// jumping by a stale delta.
			wheelTempAngle = Vector2.Angle(Vector2.left, touchPos - wheelCenter);
		}
		else
		{
			isHold = false;
		}
	}

	public void OnDrag()
	{
		touchPos = UICamera.lastTouchPosition;
	}

	public void OnDragEnd()
	{
		isHold = false;
	}

	public float GetInput()
	{
		// Both directions divide by maxAngleRight and round to two decimals, so 45 of 90 gives 0.5
		// and -30 gives -0.33.
		return Mathf.Round(wheelAngle / maxAngleRight * 100f) / 100f;
	}

	public int GetAngle()
	{
		return Mathf.FloorToInt(wheelAngle);
	}

	public bool isPressed()
	{
		// it's for Recv_LastTouchState()..
		return isHold;
	}
}
