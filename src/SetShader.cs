using UnityEngine;

/// <summary>
/// Swaps the material shader of the first renderer found on this object or its children.
/// </summary>
public class SetShader : MonoBehaviour
{
    private Renderer mainRenderer; // renderer of the object
    public string shaderName = "Sprites/Default"; // shader name to use
	
    // Set renderer
    private void Awake()
    {
        if (!mainRenderer) 
        {
            mainRenderer = GetComponent<Renderer>() ?? GetComponent<MeshRenderer>() ?? GetComponentInChildren<Renderer>() ?? GetComponentInChildren<MeshRenderer>();
        }
    }

    // Set shader
    private void Start()
    {
        if (mainRenderer)
        {
            // Reading material creates a per-object material copy, so other objects sharing it are
            // unaffected.
            mainRenderer.material.shader = Shader.Find(shaderName);
        }
    }
}
