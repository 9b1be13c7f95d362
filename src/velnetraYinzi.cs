/*
 * Makes the camera render every object with one replacement shader.
 */
using UnityEngine;

public class velnetraYinzi : MonoBehaviour
{

    [SerializeField]
    Camera currCamera;
    [SerializeField]
    Shader shader;

    void OnPreRender() 
    { 
        currCamera.SetReplacementShader(shader, string.Empty);
    }
}
