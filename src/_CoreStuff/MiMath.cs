using UnityEngine;

public static class MiMath {
	/* Takes two directional vectors on a plane (can be XZ or XY or YZ).
		Coordinates [unity 3d coords] we pretend to be 2 dimensional vectors on a on a plane,
		by omitting one axis (plane normal) and use the remaining two as x and y axis
		and is clockwise.
		
		This angle is only given between -180 degrees ... 180 degrees.
	*/
	public static float angleV2Deg180(Vector2 _v2A, Vector2 _v2B) {
		// Difference of two atan2 angles lies in (-360, 360) and is folded to [-180, 180].
		// Positive when A's angle is larger, e.g. A (0,1), B (1,0) gives 90. A at 170 and B at
		// -170 gives 340, folded to -20.
		float fAngle =
			(Mathf.Atan2(_v2A.y, _v2A.x) -
				Mathf.Atan2(_v2B.y, _v2B.x)) * Mathf.Rad2Deg;
		
		if (fAngle > 180)
			fAngle -= 360;
		else if (fAngle < -180)
			fAngle = 360 + fAngle;

		return fAngle;
	}
	/* Takes three directional vectors on a plane.
	 * 		Angle between fwd and target, with up dir normal,
	 * 		for determining the angle direction.
	 * 		Unity uses Left handed coordinate system (Y+ up, X + right, Z + into screen)
	 * */
	public static float angleDirDeg(Vector3 fwd, Vector3 targetDir, Vector3 upDir) {
		// Vector3.Angle is unsigned 0..180. The sign comes from the cross product against upDir;
		// parallel vectors stay positive.
		float angle = Vector3.Angle(fwd, targetDir);  
		if (AngleDir(fwd, targetDir, upDir) == -1)
			return -angle;
		
		return angle;
	}
		
	/*	Takes three 3d space directional vectors.
	 * 		Angle between fwd and target, with up dir normal,
	 * 		for determining the angle direction.(which way is the angle going)
	 * 		Unity uses Left handed coordinate system (Y+ up, X + right, Z + into screen)
	 * */
	private static float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up) {
		Vector3 perp = Vector3.Cross(fwd, targetDir);  
		float dir = Vector3.Dot(perp, up);         
		
		if (dir > 0.0)
			return  1;
		else if (dir < 0.0) 
			return -1;
		else
			return 0;  
	}
	/* Closest point, in XZ plane. */
	public static Vector3 getClosetPointXZ(Vector3 A, Vector3 B, Vector3 P, bool _bSegmentClamp = false) {
		Vector3 _v3AP = P - A;
		Vector3 _v3AB = B - A;
		// Only x and z are projected, but the result's y is interpolated along AB. A and B with
		// equal x and z give a zero divisor.
		float _fMagnitudeAB = _v3AB.x * _v3AB.x + _v3AB.z * _v3AB.z;
		float _fABAPproduct = _v3AP.x * _v3AB.x + _v3AP.z * _v3AB.z;
		// Line parameter, e.g. A (0,0,0), B (10,0,0), P (15,0,3) gives 1.5, point (15,0,0). With
		// clamping it gives (10,0,0).
		float _fDistance = _fABAPproduct / _fMagnitudeAB;
		
		if (_bSegmentClamp) {
            if (_fDistance < 0)
            {
				_fDistance = 0;
            }
            else if (_fDistance > 1)
            {
				_fDistance = 1;
            }
		}

		return A + _v3AB * _fDistance;
	}

	/* Closest point, in a 3 dimensional space */
	public static Vector3 getClosetPoint(Vector3 A, Vector3 B, Vector3 P, bool _bSegmentClamp = false) {
		Vector3 _v3AP = P - A;
		Vector3 _v3AB = B - A;
		float _fMagnitudeAB = _v3AB.x * _v3AB.x + _v3AB.y * _v3AB.y + _v3AB.z * _v3AB.z;
		float _fABAPproduct = _v3AP.x * _v3AB.x + _v3AP.y * _v3AB.y + _v3AP.z * _v3AB.z;
		// Coincident A and B give a zero divisor.
		float _fDistance = _fABAPproduct / _fMagnitudeAB;

		if (_bSegmentClamp) {
			if (_fDistance < 0)
			{
				_fDistance = 0;
			}
			else if (_fDistance > 1)
			{
				_fDistance = 1;
			}
		}

		return A + _v3AB * _fDistance;
	}
	
	/* Returns the shortest distance between to edges in 3d.
	 * p1x = _v3AA
	 * p2x = _v3AB
	 * p3x = _v3BA
	 * p4x = _v3BB */
	public static float fShortestDistanceBetweenEdges(Vector3 _v3AA, Vector3 _v3AB, Vector3 _v3BA, Vector3 _v3BB) {
		Vector3 u = _v3AB - _v3AA;
		Vector3 v = _v3BB - _v3BA;
		Vector3 w = _v3AA - _v3BA;
		float a = Vector3.Dot(u, u);         // always >= 0
		float b = Vector3.Dot(u, v);
		float c = Vector3.Dot(v, v);         // always >= 0
		float d = Vector3.Dot(u, w);
		float e = Vector3.Dot(v, w);
		// Zero exactly when the segments are parallel; below SMALL_NUM they are treated as
		// parallel.
		float D = a * c - b * b;        // always >= 0
		float sN, sD = D;       // sc = sN / sD, default sD = D >= 0
		float tN, tD = D;       // tc = tN / tD, default tD = D >= 0

		float SMALL_NUM = 0.00000001f;

		// compute the line parameters of the two closest points
		if (D < SMALL_NUM) { // the lines are almost parallel
			sN = 0.0f;         // force using point P0 on segment S1
			sD = 1.0f;         // to prevent possible division by 0.0 later
			tN = e;
			tD = c;
		}
		else {                 // get the closest points on the infinite lines
			sN = (b * e - c * d);
			tN = (a * e - b * d);
			if (sN < 0.0) {        // sc < 0 => the s=0 edge is visible
				sN = 0.0f;
				tN = e;
				tD = c;
			}
			else if (sN > sD) {  // sc > 1  => the s=1 edge is visible
				sN = sD;
				tN = e + b;
				tD = c;
			}
		}

		if (tN < 0.0) {            // tc < 0 => the t=0 edge is visible
			tN = 0.0f;
			// recompute sc for this edge
			if (-d < 0.0f)
				sN = 0.0f;
			else if (-d > a)
				sN = sD;
			else {
				sN = -d;
				sD = a;
			}
		}
		else if (tN > tD) {      // tc > 1  => the t=1 edge is visible
			tN = tD;
			// recompute sc for this edge
			if ((-d + b) < 0.0)
				sN = 0;
			else if ((-d + b) > a)
				sN = sD;
			else {
				sN = (-d + b);
				sD = a;
			}
		}
		// finally do the division to get sc and tc
		float sc = (Mathf.Abs(sN) < SMALL_NUM ? 0.0f : sN / sD);
		float tc = (Mathf.Abs(tN) < SMALL_NUM ? 0.0f : tN / tD);

		// get the difference of the two closest points
		Vector3 dP = w + (sc * u) - (tc * v);  // =  S1(sc) - S2(tc)

		return dP.magnitude;   // return the closest distance
	}
	// can be sued to determine what side a point is on in 2D
    private static float triangleArea(Vector2 A, Vector2 B, Vector2 C)
    {
		// Negated cross product of AB and AC: negative when C lies left of A to B. A (0,0), B
		// (1,0), C (0,1) gives -1.
		return (C.x * B.y) - (B.x * C.y) - ((C.x * A.y) - (A.x * C.y)) + ((B.x * A.y) - (A.x * B.y));
    }

	/// <summary>
	/// Corners must go counterclockwise (x right, y up), and any convex quad works. Points on an
	/// edge count as inside.
	/// </summary>
	public static bool bInsideSquare(Vector2 A, Vector2 B, Vector2 C, Vector2 D, Vector2 P) {
        if (triangleArea(A, B, P) > 0 || 
		    triangleArea(B, C, P) > 0 || 
			triangleArea(C, D, P) > 0 || 
			triangleArea(D, A, P) > 0 )
        {
			return false;
        }

		return true;
	}
	public static Vector2 rotateV2(Vector2 _v2, float _fAngle) {
		// _fAngle is in radians; positive rotates counterclockwise.
		float fSine		= Mathf.Sin(_fAngle);
		float fCosine	= Mathf.Cos(_fAngle);

		return new Vector2(_v2.x * fCosine - _v2.y * fSine, _v2.x * fSine + _v2.y * fCosine);
	}
	/* Returns a vector2 form a vector3 dropping the y axis. Great for 2d plane conversions.
		A litte faster than v3.xz. */
	public static Vector2 v2XZ(Vector3 _v3) {
		return new Vector2(_v3.x, _v3.z);
	}
	/* Returns a vector2 form a vector3 dropping the z axis. Great for in-screenspace projected 3d vectors.
		A litte faster than v3.xy. */
	public static Vector2 v2XY(Vector3 _v3) {
		return new Vector2(_v3.x, _v3.y);
	}
	public static float LerpNoClamp(float _fFrom, float _fTo, float _fT) {
		return _fFrom + _fT * (_fTo - _fFrom);
	}
	/* Faster than similar Vector.Lerp because No magnitude calc no normalization no clamping. */
	public static Vector3 v3LerpNoClamp(Vector3 _v3From, Vector3 _v3To, float _fT) {
		_v3From.x += _fT * (_v3To.x - _v3From.x);
		_v3From.y += _fT * (_v3To.y - _v3From.y);
		_v3From.z += _fT * (_v3To.z - _v3From.z);
		return _v3From;
	}
	/* Faster than Mathf.Round */
	public static int iRoundToDigits(float _fValue, int _iDigits) {
		// Rounds to the nearest multiple of _iDigits, not to decimal places, e.g. (17, 5) gives
		// 15, (18, 5) gives 20, (-7, 5) gives -5. _iDigits must be nonzero.
		return (int)System.Math.Floor((_fValue + 0.5 * _iDigits) / _iDigits) * _iDigits;
	}
	/* Predicts the needed velocity vector to land on the target position.
	 * Drop rate is 0.5 * t * t.
	 */
	public static Vector3 v3ThrowVelocitySpeed(Vector3 _v3Origin, Vector3 _v3Target, float _fSpeed)
	{
		Vector3 useless;
		Vector3 velocity;
		return v3ThrowVelocitySpeed(_v3Origin, _v3Target, _fSpeed, out useless, out velocity);
	}

	public static Vector3 v3ThrowVelocitySpeed(Vector3 _v3Origin, Vector3 _v3Target, float _fSpeed, out Vector3 _outV3Dir, out Vector3 _outV3DirNormalized)
	{
		Vector3 _v3Direction = _v3Target - _v3Origin;
		float _fOriginalVelocity = _v3Direction.magnitude;
		Vector3 _v3DirectionVelocity = 1f / _fOriginalVelocity * _v3Direction;

		Vector3 _v3VelocityFinal = _fSpeed * _v3DirectionVelocity;

		// Origin equal to target, or zero speed, gives a zero divisor.
		float _flightTime = _fOriginalVelocity / _fSpeed;

		// Extra upward speed -0.5 * g * t cancels the 0.5 * g * t * t drop. E.g. distance 10,
		// speed 5: t = 2 and about 9.81 is added upward.
		float _fDropVelocity = -0.5f * Physics.gravity.y * _flightTime;

		_outV3Dir = _v3VelocityFinal + new Vector3(0f, _fDropVelocity, 0f);

		// Divided by _fSpeed, not its own length, so it exceeds length 1 whenever the drop term is
		// nonzero.
		_outV3DirNormalized = 1f / _fSpeed * _outV3Dir;

		return _v3VelocityFinal + new Vector3(0f, _fDropVelocity, 0f);
	}
	/* Predicts the needed velocity vector to land on the target position.
	 * Drop rate is 0.5 * t * t.
	 */
	public static Vector3 v3ThrowVelocityTime(Vector3 _v3Origin, Vector3 _v3Target, float _fTime)
	{
		Vector3 v3Direction = _v3Target - _v3Origin;
		Vector3 v3Velocity = v3Direction / _fTime;
		// splitting equation, because unity complains
		float _fPartI = 0.5f * _fTime;
		float _fPartII = _fPartI * Physics.gravity.y;
		// so it knows the signs are correct;
		v3Velocity.y -= _fPartII;
		return v3Velocity;
	}

    public static Quaternion clampQuaternion (Quaternion _quat, Transform _trans, Vector3 _v3Forward, Vector2 _v2XMinMax, Vector2 _v2YMinMax, Vector2 _v2ZMinMax)
    {
		Vector3 _v3 = _quat * Vector3.forward;

		_quat = Quaternion.FromToRotation(_v3Forward, _v3);

		Vector3 _v3Euler = _quat.eulerAngles;

	    _v3Euler.x = clampAngle(_v3Euler.x, _v2XMinMax.x, _v2XMinMax.y);
		_v3Euler.y = clampAngle(_v3Euler.y, _v2YMinMax.x, _v2YMinMax.y);
        _v3Euler.z = clampAngle(_v3Euler.z, _v2ZMinMax.x, _v2ZMinMax.y);

		return Quaternion.LookRotation(Quaternion.Euler(_v3Euler) * _v3Forward);
    }

	public static float clampAngle(float _angle, float _min, float _max)
	{
		// eulerAngles are 0..360, so values over 180 become negative and limits like -30..30 work.
		// Inputs below -180 are not wrapped.
		if (_angle > 180f)
			_angle -= 360f;

		if (_angle > _max)
			return _max;

		if (_angle < _min)
			return _min;

		return _angle;
	}

	/*
		Rotates a given point _v3point around a given pivot _v3Pivot.
	 */
	public static Vector3 v3RotatePointAroundPivot (Vector3 point, Vector3 pivot, Quaternion _quat)
	{
		Vector3 dir = point - pivot; // get point direction relative to pivot
		dir = _quat * dir; // rotate it
		point = dir + pivot; // calculate rotated point
		return point; // return it
	}

}
