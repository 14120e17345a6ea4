using UnityEngine;

/// <summary>
/// single piece of the facebook popup,
/// each request of the requestlist will be displayed in such a piece
/// </summary>
public class FBRequestObject : MonoBehaviour
{
    #region CLASSVARIABLES
    public UITexture m_uiBarrelTexture;
    public UITexture m_uiProfileTexture;
    [HideInInspector]public FBRequest m_fbRequest;
    public UILabel m_uiMessage;
    public Color m_BackgroundColor;

    public Vector2 m_v2PictureOffset;

    private Material m_mat;
    #endregion

    /// <summary>
    /// Must be called before the piece is shown. The texture, shader selection, offset and label
    /// all come from the request.
    /// </summary>
    public void init(FBRequest _fbRequest)
    {
        m_fbRequest = _fbRequest;
        Vector4 v4Placement = Vector4.zero;
        // getBarrelTileTex fills v4Placement through ref, and it then drives both the shader
        // selection and the offset.
        m_uiBarrelTexture.mainTexture = ShopItemHandler.instance.getBarrelTileTex(m_fbRequest.eItemID, ref v4Placement);

        //add profile picture if available. else, standard texture
        if (UserHandler.instance.getUser(m_fbRequest.strSenderID) != null
            && UserHandler.instance.getUser(m_fbRequest.strSenderID).tProfilePicture != null)
            m_uiProfileTexture.mainTexture = UserHandler.instance.getUser(m_fbRequest.strSenderID).tProfilePicture;

        setBarrelState(v4Placement);

        reposPosition(v4Placement);

        // The localized text takes the sender name as {0}.
        m_uiMessage.text = string.Format(Localization.instance.Get("label_recieved_barrel_piece"), m_fbRequest.strSenderName);
    }

    /// <summary>
    /// offsetting the position in barrel area
    /// </summary>
    /// <param name="_v4Pos"></param>
    private void reposPosition(Vector4 _v4Pos)
    {
        Vector3 v3LocPos = m_uiBarrelTexture.cachedTransform.localPosition;

        //down right
        if (_v4Pos.x == 1)
        {
            v3LocPos = new Vector3(v3LocPos.x + m_v2PictureOffset.x, v3LocPos.y - m_v2PictureOffset.y, v3LocPos.z);
        }
        //down left
        else if (_v4Pos.y == 1)
        {
            v3LocPos = new Vector3(v3LocPos.x - m_v2PictureOffset.x, v3LocPos.y - m_v2PictureOffset.y, v3LocPos.z);

        }
        //upper right
        else if (_v4Pos.z == 1)
        {
            v3LocPos = new Vector3(v3LocPos.x + m_v2PictureOffset.x, v3LocPos.y + m_v2PictureOffset.y, v3LocPos.z);
        }
        //upper left
        else
        {
            v3LocPos = new Vector3(v3LocPos.x - m_v2PictureOffset.x, v3LocPos.y + m_v2PictureOffset.y, v3LocPos.z);
        }

        m_uiBarrelTexture.cachedTransform.localPosition = v3LocPos;
    }

    /// <summary>
    /// select one barrelpart
    /// </summary>
    /// <param name="_v4">which part should be selected</param>
    private void setBarrelState(Vector4 _v4)
    {
        // The material is copied once so that the selection set on it does not alter the shared
        // material of other pieces.
        if (m_mat == null)
        {
            m_mat = new Material(m_uiBarrelTexture.material);
            m_uiBarrelTexture.material = m_mat;
        }

        m_mat.SetVector("_Selection", _v4);
        m_mat.SetColor("_BackColor", m_BackgroundColor);

        // NGUI renders through the draw call's own dynamic material, so the values are written
        // there too to take effect now.
        if(m_uiBarrelTexture.drawCall)
        {
            m_uiBarrelTexture.drawCall.dynamicMaterial.SetVector("_Selection", _v4);
            m_uiBarrelTexture.drawCall.dynamicMaterial.SetColor("_BackColor", m_BackgroundColor);
        }
    }

    /// <summary>
    /// this request got accepted and did something, got deleted.
    /// </summary>
    public void onSelectOk()
    {
        MenuHandler.instance.m_menuPopupFBMessages.onSelectOk(m_fbRequest);
    }
}
