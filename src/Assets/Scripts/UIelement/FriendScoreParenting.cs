/*
 * Polls each frame until FriendScores.instance exists, then activates that object and snaps it
 * under this transform at zero local position, identity rotation and unit scale.
 */
using UnityEngine;
using System.Collections;

public class FriendScoreParenting : MiBehaviour 
{
	private IEnumerator Start()
    {
		while(!FriendScores.instance) yield return null;

		Transform transFriend = FriendScores.instance.transform;

		transFriend.gameObject.SetActive(true);		
		transFriend.parent = m_transThis;
		transFriend.localPosition = Vector3.zero;
		transFriend.localRotation = Quaternion.identity;
		transFriend.localScale = Vector3.one;
	}
}
