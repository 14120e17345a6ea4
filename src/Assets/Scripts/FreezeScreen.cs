using UnityEngine;

public class FreezeScreen
{
	// puts one object on another layer and back again
	public struct GoAndLayer
	{
		private GameObject m_goThis;
		private int m_iLayer;

		public GoAndLayer(GameObject _goThis, int _iLayer)
		{
			m_goThis = _goThis;
			m_iLayer = _goThis.layer;
			_goThis.layer = _iLayer;
		}

		public void resetLayer()
		{
			// an empty entry or an object destroyed in the meantime has nothing to put back
			if (m_goThis != null)
			{
				m_goThis.layer = m_iLayer;
			}
		}
	}
}
