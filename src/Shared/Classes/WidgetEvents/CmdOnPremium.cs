/*
 * When the game runs as the premium app, destroys the listed objects, disables the listed
 * colliders and deactivates the listed GameObjects; otherwise it does nothing.
 */
using UnityEngine;

public class CmdOnPremium : MiCommand
{
    public Collider[]   m_arColliderToDeactivate;
    public GameObject[] m_arGameObjectsToDelete;
    public GameObject[] m_arGameObjectsToDisable;

	public override void trigger(float _fOffset)
	{
		if(GameState.Instance.m_bPremiumApp)
		{
			for(int i = this.m_arGameObjectsToDelete.Length - 1; i >= 0; --i)
			{
				GameObject.Destroy(m_arGameObjectsToDelete[i]);
			}
			
			for(int i = 0; i < this.m_arColliderToDeactivate.Length; ++i)
			{
				this.m_arColliderToDeactivate[i].enabled = false;
			}
			
			for(int i = 0; i < this.m_arGameObjectsToDisable.Length; ++i)
			{
				this.m_arGameObjectsToDisable[i].SetActive(false);
			}
		}
	}
}
