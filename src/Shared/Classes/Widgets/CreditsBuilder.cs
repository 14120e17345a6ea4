/*
 * Turns a text resource into a vertical column of NGUI labels under m_parent, one label per
 * non-empty line. A leading '+', '#' or '-' selects heading, big heading or small scale and is
 * removed from the text. An empty line adds a gap of half the previous label's height. Each build
 * first destroys the existing labels under the parent.
 */
using UnityEngine;

public class CreditsBuilder : MonoBehaviour 
{
    public Transform m_parent;
    public UIFont    m_UIFont;
    public string    m_creditsFilePath = "credits";
    public float     m_padding = 1f;
    public int       m_maxLineWidth;
    public int       m_iFontSize      = 16;
    public float     m_scaleBigHeadings = 60.0f;
    public float     m_scaleHeadings    = 40.0f;
    public float     m_scaleSmall       = 10.0f;
    public float     m_scaleNormal      = 20.0f;
    public Color     m_TextColor        = Color.black;
    public UILabel.Effect m_TextEffect  = UILabel.Effect.None;
    public Vector2        m_EffectDistance = Vector2.zero;
    public Color          m_EffectColor    = Color.black;

    public void buildTextMeshes()
    {
        string[] arrayStrData = new string[0];

        // GET FILE                
        TextAsset textAsset = (TextAsset)Resources.Load(m_creditsFilePath, typeof(TextAsset));
        // Splits on both line-ending styles; StringSplitOptions.None keeps empty entries, which
        // become spacing later.
        arrayStrData = textAsset.text.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.None);

        // CREATE TEXTMESH              
        buildTextMeshes(arrayStrData);
    }

    public void buildTextMeshes(string[] arrayStrData)
    {
        // GetComponentsInChildren also returns a UILabel on m_parent itself, so that one is
        // destroyed too.
        UILabel[] arrayChildren = m_parent.GetComponentsInChildren<UILabel>();

        // DESTROY CHILDREN
        for (int i = 0; i < arrayChildren.Length; i++)
        {
            DestroyImmediate(arrayChildren[i].gameObject);
        }
       
        // Only the first line is trimmed; other lines keep their whitespace, so a line holding
        // only spaces still gets a label.
        arrayStrData[0] = arrayStrData[0].Trim();

        float posY = 0.0f;
        float lastHeight = 0.0f;

        // CREATE CHILDREN
        for (int i = 0; i < arrayStrData.Length; i++)
        {
            // An empty line creates no label; it only moves the next label down by half of the
            // previous height.
            if (arrayStrData[i] == string.Empty)
            {
                posY -= lastHeight / 2.0f;
                continue;
            }

            GameObject objectChild = new GameObject(i.ToString("000_") + arrayStrData[i]);
            objectChild.layer = LayerMask.NameToLayer("NGUI");
            objectChild.transform.parent = m_parent;

            Vector3 v3Scale;

            // The marker is checked before it is stripped; TrimStart then removes every leading
            // '+', '#' or '-', so "--x" loses both dashes.
            if (arrayStrData[i][0]== '+')
            {
                v3Scale = new Vector3(m_scaleHeadings, m_scaleHeadings, m_scaleHeadings);
            }
            else if (arrayStrData[i][0]== '#')
            {
                v3Scale = new Vector3(m_scaleBigHeadings, m_scaleBigHeadings, m_scaleBigHeadings);
            }
            else if (arrayStrData[i][0] == '-')
            {
                v3Scale = new Vector3(m_scaleSmall, m_scaleSmall, m_scaleSmall);
            }
            else
            {
                v3Scale = new Vector3(m_scaleNormal, m_scaleNormal, m_scaleNormal); 
            }
			
			arrayStrData[i] = arrayStrData[i].TrimStart(new char[] {'+', '#', '-'});
			
            UILabel label      = objectChild.AddComponent<UILabel>();
            label.color        = m_TextColor;
            label.font         = m_UIFont;
            label.fontSize     = m_iFontSize;
            label.text         = arrayStrData[i];
            label.effectStyle  = m_TextEffect;
            label.effectDistance = m_EffectDistance;
            label.effectColor  = m_EffectColor;
            label.width        = m_maxLineWidth;
            label.height       = m_iFontSize;
            label.pivot        = UIWidget.Pivot.Top;

            objectChild.transform.localScale = v3Scale;
            posY	-= lastHeight;
            objectChild.transform.localPosition = new Vector3(0.0f, posY + (-i * m_padding), 0.0f);                                          

            // Height in the parent's units: the label's relative size times its scale.
            lastHeight = label.relativeSize.y * objectChild.transform.localScale.y;
        }
    }
}
