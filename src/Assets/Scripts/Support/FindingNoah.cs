/*
 * A debug overlay with one button that scans the skinned mesh renderers found in the scene and
 * logs a warning for each one named "player_finny_00".
 */
using UnityEngine;

public class FindingNoah : MonoBehaviour
{
    private void findFinny()
    {
        // FindObjectsOfType returns only active, loaded objects, so inactive ones are not
        // reported.
        SkinnedMeshRenderer[] aobjSkinnedMeshRenderers = FindObjectsOfType<SkinnedMeshRenderer>();

        for(int i = 0; i < aobjSkinnedMeshRenderers.Length; i++)
        {
            if(aobjSkinnedMeshRenderers[i].name == "player_finny_00")
            {
                Debug.LogWarning("Skin found on: " + aobjSkinnedMeshRenderers[i].gameObject.name);
            }
        }
    }

    void OnGUI()
    {
        GUILayout.BeginHorizontal();

        if (GUILayout.Button("find Finny!"))
        {
            findFinny();            
        }

        GUILayout.EndHorizontal();
    }
}
