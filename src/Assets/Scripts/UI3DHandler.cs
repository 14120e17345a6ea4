/*
 * A persistent singleton that gathers four 3D menus under its own transform on Awake and hides
 * them until activate3DMenus shows them all at once. The last UI3DHandler to awaken becomes the
 * instance.
 */
using UnityEngine;

public class UI3DHandler : MiBehaviour {

    private static UI3DHandler m_Instance;

	public FriendScores m_FriendScore;
	public BarrelShopReference m_BarrelShop;
	public FBMenu m_FBMenu;
	public RefreshButtonReference m_RefreshButton;

	public static UI3DHandler instance
	{
		get{return m_Instance;}
	}

    protected override void Awake()
    {
        base.Awake();
        m_Instance = this;
        // Unity keeps a persistent object's children across scene loads, so the reparented menus
        // survive with it.
        DontDestroyOnLoad(gameObject);
        reparent3DMenus();
    }

	/// <summary>
	/// Each menu is hidden, made a child of this object, and reset to its origin with identity
	/// rotation and unit scale, wherever it stood before. Any of the four references being
	/// unassigned throws here, during Awake.
	/// </summary>
	public void reparent3DMenus()
	{
		Transform t = m_FriendScore.transform;
		t.gameObject.SetActive(false);
		t.parent = m_transThis;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		
		t = m_BarrelShop.transform;
		t.gameObject.SetActive(false);
		t.parent = m_transThis;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		
		t = m_FBMenu.transform;
		t.gameObject.SetActive(false);
		t.parent = m_transThis;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		
		t = m_RefreshButton.transform;
		t.gameObject.SetActive(false);
		t.parent = m_transThis;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
	}
	
	public void activate3DMenus()
	{
		m_FriendScore.gameObject.SetActive(true);
		m_BarrelShop.gameObject.SetActive(true);
		m_FBMenu.gameObject.SetActive(true);
		m_RefreshButton.gameObject.SetActive(true);
	}
	
}
