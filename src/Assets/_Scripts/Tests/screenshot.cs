/*
 * At start, renders the attached camera once into a screen-sized render texture with a 16-bit
 * depth buffer. It copies the pixels into a Texture2D and writes them as a PNG under
 * Application.dataPath, replacing any earlier capture.
 */
using UnityEngine;
using System.IO;

public class screenshot : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        SaveCameraView(GetComponent<Camera>());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void SaveCameraView(Camera cam) {
        RenderTexture currentRT = new RenderTexture(Screen.width, Screen.height, 16);
        cam.targetTexture = currentRT;

        RenderTexture.active = currentRT; 
        cam.Render(); 
        Texture2D image = new Texture2D(Screen.width, Screen.height); 
        image.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        // The active render texture and camera target are reset before encoding, so later
        // rendering goes back to the screen.
        RenderTexture.active = null; 
        cam.targetTexture = null;

        var bytes = image.EncodeToPNG();
        File.WriteAllBytes(Application.dataPath + "/cameracapture.png", bytes);
    }
}
