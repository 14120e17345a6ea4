/*
 * Destroys its own GameObject on Awake when SupportedDevicesFlags.ambientParticleNotSupported()
 * reports true.
 */
using UnityEngine;

public class DeleteOnDevice : MonoBehaviour 
{
	public void Awake()
	{
		if( SupportedDevicesFlags.ambientParticleNotSupported() )
		{
	  		Destroy( gameObject );
		}
	}
}
