/*
 * Loads Facebook profile pictures into NoahUser objects. FBPictureCallback reads data.url from a
 * Graph picture response and hands it to the FBPictures singleton, which creates its own
 * GameObject on first access. FBPictures then downloads the image in a coroutine and stores the
 * texture in tProfilePicture. Both loadTexture overloads skip users that already have a picture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FBPictureCallback : MonoBehaviour
{
    public NoahUser m_NoahUser;

    public void getPictureCallback(FBResult _result)
    {
        FBHandler.logCallback(_result);

        // The as cast yields null for a non-object payload, so such responses are ignored instead
        // of throwing.
        Dictionary<string, object> responseObject = Facebook.MiniJSON.Json.Deserialize(_result.Text) as Dictionary<string, object>;
        object value = new object();
        if (responseObject != null && responseObject.TryGetValue("data", out value))
        {
            Dictionary<string, object> dataObject = (Dictionary<string, object>)value;
            if (dataObject.TryGetValue("url", out value))
            {
                FBPictures.instance.loadTexture(m_NoahUser, (string)value);
            }
        }
    }
}


public class FBPictures : MiBehaviour
{
    static private FBPictures m_Instance;
    static public FBPictures instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject go = new GameObject("FBPictures");
                m_Instance = go.AddComponent<FBPictures>();
            }

            return m_Instance;
        }
    }

    public void loadTexture(string _id, string _url)
    {
        NoahUser user = UserHandler.instance.getUser(_id);
        if (user != null && user.tProfilePicture == null)
        { 
            loadTexture(user, _url);
        }
    }

    public void loadTexture(NoahUser _FBUser, string _url)
    {
        if (_FBUser != null && _FBUser.tProfilePicture == null)
        {
            StartCoroutine(loadTextureCoro(_url, _FBUser));
        }
    }

    IEnumerator loadTextureCoro(string _url, NoahUser _FBUser)
    {
        WWW www = new WWW(_url);
        yield return www;

        _FBUser.tProfilePicture = www.texture;
    }
}
