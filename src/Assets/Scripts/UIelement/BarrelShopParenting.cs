/*
 * Waits frame by frame until a BarrelShopReference has registered, then activates that object and
 * reparents it under this transform with identity local position, rotation and scale.
 */
using UnityEngine;
using System.Collections;

public class BarrelShopParenting : MiBehaviour 
{
	private IEnumerator Start()
    {
		while(!BarrelShopReference.instance) yield return null;

		Transform transBarrelShop = BarrelShopReference.instance.transform;

		transBarrelShop.gameObject.SetActive(true);		
		transBarrelShop.parent = m_transThis;
		transBarrelShop.localPosition = Vector3.zero;
		transBarrelShop.localRotation = Quaternion.identity;
		transBarrelShop.localScale = Vector3.one;
	}
}
