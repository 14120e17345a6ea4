using UnityEngine;

public class GenericSpawnerForAnims : MiBehaviour
{
	/// <summary>
	/// Each spawn point becomes the parent of what it spawns, so spawned objects follow it.
	/// </summary>
	public Transform m_transA;
	public Transform m_transB;
	public Transform m_transC;
	public Transform m_transD;
	
	// spawn GO at spawn point A
	public void spawnSpecificAtTransA( GameObject _gobj)
	{
		GameObject gobj = (GameObject)Instantiate( _gobj, m_transA.position, m_transA.rotation);
		gobj.transform.parent = m_transA;
	}
	
	// spawn GO at spawn point B
	public void spawnSpecificAtTransB( GameObject _gobj)
	{
		GameObject gobj = (GameObject)Instantiate( _gobj, m_transB.position, m_transB.rotation);
		gobj.transform.parent = m_transB;
	}
	
	// spawn GO at spawn point C
	public void spawnSpecificAtTransC( GameObject _gobj)
	{
		GameObject gobj = (GameObject)Instantiate( _gobj, m_transC.position, m_transC.rotation);
		gobj.transform.parent = m_transC;
	}
	
	// spawn GO at spawn point D
	public void spawnSpecificAtTransD( GameObject _gobj)
	{
		GameObject gobj = (GameObject)Instantiate( _gobj, m_transD.position, m_transD.rotation);
		gobj.transform.parent = m_transD;
	}
	
	// spawn GO at position of this object
	public void spawnSpecificAndParent( GameObject _gobj)
	{
		GameObject gobj = (GameObject)Instantiate( _gobj, m_transThis.position, m_transThis.rotation);
		gobj.transform.parent = m_transThis;
	}
	
	// spawn GO at position of this object
	public void spawnSpecific(GameObject _gobj)
	{
		// No parent is set, so the object stays at the scene root and does not follow this one.
		Instantiate( _gobj, m_transThis.position, m_transThis.rotation);
	}
	
	
}
