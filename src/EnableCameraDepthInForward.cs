using UnityEngine;

// Place this script on a camera while in forward rendering path, and its depth will
// become avaliable to other shaders as a texture.

// You want this script to execute last, as practical. This can safely be done, as forward rendering will not
// touch this setting, and it will only be used in post effects / shaders.

//Reference: http://wiki.unity3d.com/index.php?title=RenderingPaths

[RequireComponent(typeof(Camera))]
public class EnableCameraDepthInForward : MonoBehaviour {

    void Start() {
        Set();
    }

    void Set() {
        // Depth is only turned on when no mode is requested yet, so a camera that already asks for
        // other depth flags keeps them.
        if (GetComponent<Camera>().depthTextureMode == DepthTextureMode.None) {
            GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
        }
    }

}
