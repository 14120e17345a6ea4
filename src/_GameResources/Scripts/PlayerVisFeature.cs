/*
 * Swaps the player's model for a feature prop: the anvil for drop, the bomb for double jump and
 * the dash prop for dash. For none it hides this object and shows the player model again. Awake
 * must run before show or Update, because it caches the dash transform, that transform's starting
 * local rotation and the fixed rotation built from m_v3DashRot. Feature values the switch does not
 * list leave the current state unchanged.
 */
using UnityEngine;

public class PlayerVisFeature : MonoBehaviour
{
    public GameObject m_goAnvil;
    public GameObject m_goBomb;
    public GameObject m_goDash;
    public Vector3 m_v3DashRot;
    private Quaternion m_quatDash;
    private Quaternion m_quatDashStart;
    private Transform m_transDash;
    public GameObject m_goPlayer;

    private void Awake()
    {
        this.m_quatDash = Quaternion.Euler(this.m_v3DashRot);
        this.m_transDash = this.m_goDash.transform;
        this.m_quatDashStart = this.m_transDash.localRotation;
    }

    public void show(Barrel.Feature _eFeature)
    {
        switch (_eFeature)
        {
            case Barrel.Feature.none:
                this.gameObject.SetActive(false);
                this.m_goAnvil.SetActive(false);
                this.m_goBomb.SetActive(false);
                this.m_goDash.SetActive(false);
                this.m_goPlayer.SetActive(true);
                break;
            case Barrel.Feature.doubleJump:
                this.gameObject.SetActive(true);
                this.m_goBomb.SetActive(true);
                this.m_goAnvil.SetActive(false);
                this.m_goDash.SetActive(false);
                this.m_goPlayer.SetActive(false);
                break;
            case Barrel.Feature.drop:
                this.gameObject.SetActive(true);
                this.m_goAnvil.SetActive(true);
                this.m_goBomb.SetActive(false);
                this.m_goDash.SetActive(false);
                this.m_goPlayer.SetActive(false);
                break;
            case Barrel.Feature.dash:
                this.gameObject.SetActive(true);
                this.m_goDash.SetActive(true);
                this.m_goAnvil.SetActive(false);
                this.m_goBomb.SetActive(false);
                this.m_goPlayer.SetActive(false);
                // Each time dash is shown, its prop starts again from the local rotation it had at
                // Awake.
                this.m_transDash.localRotation = this.m_quatDashStart;
                break;
        }
    }

    private void Update()
    {
        // Outside a barrel, the dash prop is held at a fixed world rotation and ignores how its
        // parent turns; inside one, it follows its parent.
        if (this.m_goDash.activeInHierarchy && NoahPlayer.instance.barrelCurrent == null)
        {
            this.m_transDash.rotation = this.m_quatDash;
        }
    }
}
