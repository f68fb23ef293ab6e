/*
 * Static vector helpers: component-wise min and max, axis-aligned bounds built from two points or
 * from a transform's attack area, and signed angle helpers that turn the unsigned Vector2.Angle
 * and Vector3.Angle results into 0 to 360 degree values.
 */
using UnityEngine;

public class MathEx
{
	public MathEx() { }

	static Vector2 DefaultVector2Axls = new Vector2(1.0f, 0);

	/// <summary>
	/// Picks the smaller value per component; e.g. (1,5,3) and (2,4,3) give (1,4,3).
	/// </summary>
	public static Vector3 GetMin(Vector3 lhs, Vector3 rhs)
	{
		Vector3 VectorResult = lhs;

		if (lhs.x > rhs.x)
		{
			VectorResult.x = rhs.x;
		}
		if (lhs.y > rhs.y)
		{
			VectorResult.y = rhs.y;
		}
		if (lhs.z > rhs.z)
		{
			VectorResult.z = rhs.z;
		}
		return VectorResult;
	}

	public static Vector3 GetMax(Vector3 lhs, Vector3 rhs)
	{
		Vector3 VectorResult = lhs;

		if (lhs.x < rhs.x)
		{
			VectorResult.x = rhs.x;
		}
		if (lhs.y < rhs.y)
		{
			VectorResult.y = rhs.y;
		}
		if (lhs.z < rhs.z)
		{
			VectorResult.z = rhs.z;
		}
		return VectorResult;
	}

	public static Bounds CreateBounds(Vector3 from, Vector3 to, float? distanceFactor = null, float? heigth = null,
		float? width = null)
	{
		//--------------

		float startHeight = Mathf.Abs(to.y) + Mathf.Abs(from.y);
		// Heights are flattened after startHeight sums their absolute values, so with the default
		// height the box spans y 0 to startHeight; e.g. y values 2 and -3 give startHeight 5.
		to.y = 0.0f;
		from.y = 0.0f;

		Vector3 sub = to - from;

		Vector3 dir = sub.normalized;
		float dist = sub.magnitude;
		
		Vector3 pos = Vector3.zero;
		pos = from;
		pos += dir * dist * 0.5f;
		pos += Vector3.up * startHeight * 0.5f;
		
		Vector3 size = Vector3.one;
		// Without overrides, both length and width equal the flat distance between the points.
		size.x = distanceFactor.HasValue ? distanceFactor.Value * dist : dist;
		size.y = heigth.HasValue ? heigth.Value : startHeight;
		size.z = width.HasValue ? width.Value : dist;

		//--------------


		Bounds bnd= new Bounds(pos,size);


		return bnd;
	}
	
	public static Bounds CreateBounds(Transform tr,
		float attackDistance, float attackHeightStart, float attackHeightEnd,
		float attackRange, float attackWidth)
	{
		Vector3		p0 = Vector3.zero;
		Vector3		p1 = Vector3.zero;
		
		// Centre is pushed forward by attackDistance plus half the range and up by
		// attackHeightStart plus half attackHeightEnd; size is (range, heightEnd, width) along
		// world axes.
		p0 = tr.forward * (attackDistance + attackRange * 0.5f);
		p0 += tr.up * (attackHeightStart + attackHeightEnd * 0.5f);
		p0 += tr.position;
		
		p1.x = attackRange;
		p1.y = attackHeightEnd;
		p1.z = attackWidth;

		return new Bounds(p0, p1);
	}

	public static float Vec2Angle(Vector2 start, Vector2 end, Vector2 axis)
	{
		Vector2	targetDir = (end - start);


		float		angle = Vector2.Angle(targetDir, axis);
		// A positive cross-product z maps the unsigned angle to 360 minus it; e.g. 90 becomes 270.
		if (Vector3.Cross(targetDir, axis).z > 0.0f)
		{
			angle = 360.0f - angle;
		}

		return angle;
	}

	public static float Vec2Angle(Vector2 start, Vector2 end)
	{
		Vector2	targetDir		= (end - start);

		float		angle	= Vector2.Angle(targetDir, DefaultVector2Axls);
		if (Vector3.Cross(targetDir, DefaultVector2Axls).z > 0.0f)
		{
			angle = 360.0f - angle;
		}
		
		return angle;
	}

	public static float Vec3Angle(Vector3 fwd, Vector3 targetDir)
	{
		float		angle			= Vector3.Angle(fwd, targetDir);
		int			angleDirValue	= AngleDir(fwd, targetDir, Vector3.up);

		// When the target is on the negative side of up, the angle becomes 360 minus it, and
		// values above 359.9999 wrap toward 0.
		if (angleDirValue == -1)
		{
			angle =360.0f - angle;
			if(angle > 359.9999f) // 타겟을 -1해서 정면으로 바라보도록 셋팅함으로 돌아가도록하였음.
				angle -= 360.0f;

			return angle;
		}
		
		return angle;
	}

	public static int AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
	{
		// Sign of the cross product along up gives 1 or -1; 0 when the vectors are parallel or
		// their cross product is perpendicular to up.
		Vector3		perp	= Vector3.Cross(fwd, targetDir);
		float		dir		= Vector3.Dot(perp, up);

		if (dir > 0.0f)
		{
			return 1;
		}
		else if (dir < 0.0f)
		{
			return -1;
		}
		else
		{
			return 0;
		}
	}
}
