/*
 * Switches the child mesh materials of a spawned stone to an unlit shader for display, and back to
 * Diffuse just before destroying it. Stones whose name starts with Exp or Evo keep their own
 * shaders.
 */
using UnityEngine;

public class EmbodifierMeshScript : MonoBehaviour {
    MeshRenderer[] renderers;
    Shader unlitShader;
    Shader diffuse;
    Shader diffuseTransparent;

	void Start () {
        if (!HasTransparency())
        {
            unlitShader = Shader.Find("Unlit/Texture");
            diffuse = Shader.Find("Diffuse");
            renderers = GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].material.shader = unlitShader;
            }
        }
    }

	public void Destroy () {
        if (!HasTransparency())
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].material.shader = diffuse;
            }
        }
        Destroy(gameObject);
    }

    bool HasTransparency()
    {
        // The name must have at least three characters; a spawned clone keeps its prefab's name as
        // a prefix.
        string objectName = gameObject.name.Substring(0,3);
        if(objectName == "Exp" || objectName == "Evo")
        {
            return true;
        }
        else
            return false;
    }
}
