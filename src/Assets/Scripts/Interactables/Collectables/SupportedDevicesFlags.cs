/*
 * Static checks that all return true for any device group other than High, so they rely on
 * GameState.Instance already existing.
 */
using UnityEngine;

public class SupportedDevicesFlags 
{
	public static bool ambientParticleNotSupported()
	{
		return (GameState.Instance.m_eDeviceGroup != DeviceTest.eDeviceGroup.High);
	}

	public static bool collectableParticleNotOnDevice()
	{
		return (GameState.Instance.m_eDeviceGroup != DeviceTest.eDeviceGroup.High);
	}


	public static bool killerTrackParticleNotOnDevice()
	{
		return (GameState.Instance.m_eDeviceGroup != DeviceTest.eDeviceGroup.High);
	}
}
