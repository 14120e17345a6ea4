/*
 * Resets a dragging flag when an NGUI press is released.
 */
using UnityEngine;

public class FriendScoreDrag : MonoBehaviour
{
public	int	m_iDragLimit = 50;
public	FriendScores m_friendSoresTarget;
private bool m_bDragging;

void OnPress(bool _bPressed)
{
if ( !_bPressed && m_bDragging == true )
	m_bDragging = false;
}
}
