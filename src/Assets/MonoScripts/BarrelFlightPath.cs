/*
 * Draws a predicted flight path with the LineRenderer, starting with vertex 0 at the player
 * position and then 30 points that begin at the target position. Each point adds a step along the
 * target's up axis and a downward step. The upward speed is reduced by accumulated drag and
 * floored at zero, and the downward speed grows from accumulated gravity. clearPath empties the
 * line again.
 */
using UnityEngine;

public class BarrelFlightPath
	: MonoBehaviour
{
	static float	s_fPlayerSpeed									= -1f;
	static float	s_fPlayerGravity								= -1f;
	static float	s_fPlayerDrag									= -1f;
	
	public LineRenderer m_lineRenderer								= null;

	public void clearPath()
	{
		m_lineRenderer.SetVertexCount(0);
	}


	public void greatePath(Barrel _bar)
	{
		const int c_lineSegment					= 30;
		
		Vector3[] av3Path						= new Vector3[c_lineSegment];
		Vector3 v3OldPoint						= _bar.m_transTargetPos.position;

		float fDropGravity						= 0f;
		float fDropDrag							= 0f;
		
		m_lineRenderer.SetVertexCount(av3Path.Length + 1);
		m_lineRenderer.SetPosition(0, _bar.m_transPlayerPos.position);

		float fSpeed							= NoahPlayer.instance.m_fSpeed;
		float fGravity							= NoahPlayer.instance.m_fGravity;
		float fDrag								= NoahPlayer.instance.m_fDrag;

		float fTime								= 0f;
		// fTime starts at 0, so the first point equals the target position; fTime then grows by
		// 1/300 per point, and gravity and drag accumulate in proportion to it.
		for(int i = 0; i < av3Path.Length; i++)
		{
			Vector3 v3NewWorldPos				= Vector3.down * fDropGravity * fTime;
			v3NewWorldPos						+= _bar.m_transTargetPos.up * Mathf.Max(fSpeed - fDropDrag * fTime, 0f) * fTime;
			v3OldPoint							+= v3NewWorldPos;

			av3Path[i]							= v3OldPoint;
			m_lineRenderer.SetPosition(i + 1, v3OldPoint);
			
			fDropGravity						+= fGravity * fTime;
			fDropDrag							+= fDrag * fTime;
			fTime								+= 1f / 300f;
		}

	}
}
