/*
 * Shows the device's front camera live in a RawImage and keeps its aspect ratio, flip and rotation
 * in step each frame. Other scripts can pause it, resume it or read from it. Start first turns off
 * the Vuforia behaviours on this object and then opens the camera. camAvailable and camPaused, set
 * by Start, OnDisable and the pause calls, decide whether Update touches the layout.
 */
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public class SelfieCam : MonoBehaviour
{
    private bool camAvailable;
    private bool camPaused = false;
    WebCamTexture selfieCam;
    Texture defaultBackground;

    public RawImage selfieCamImage;
    public AspectRatioFitter ratioFitter;
    public Text textWidget;

    // Use this for initialization
    void Start()
    {
        VuforiaBehaviour vufBehaviorComponent = transform.GetComponent<VuforiaBehaviour>();
        vufBehaviorComponent.enabled = false;

        VideoBackgroundBehaviour videoBackgroundBehaviour = transform.GetComponent<VideoBackgroundBehaviour>();
        videoBackgroundBehaviour.enabled = false;

        defaultBackground = selfieCamImage.texture;
        WebCamDevice[] devices = WebCamTexture.devices;

        if (devices.Length == 0)
        {
            Debug.Log("No camera detected");
            camAvailable = false;
            return;
        }

        // When several devices are front facing, each later one replaces the earlier, so the last
        // one in the list is opened. The screen size is only a requested resolution.
        for (int i = 0; i < devices.Length; i++)
        {
            if (devices[i].isFrontFacing)
            {
                selfieCam = new WebCamTexture(devices[i].name, Screen.width, Screen.height);
            }
        }

        // With no front-facing device, selfieCam stays null and camAvailable stays false, so
        // Update does nothing and the getters return empty values.
        if (selfieCam == null)
        {
            Debug.Log("Unable to activate the Selfie Cam");
            return;
        }

        selfieCam.Play();
        selfieCamImage.texture = selfieCam;

        camAvailable = true;
        camPaused = false;
    }

    void OnDisable()
    {
        if (selfieCam != null)
        {
            selfieCam.Stop();
            camAvailable = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!camAvailable || camPaused)
        {
            return;
        }

        if (!camPaused)
        {
            // Example: a 1280 by 720 feed gives about 1.78, which the fitter uses to size the
            // image.
            float ratio = (float)selfieCam.width / selfieCam.height;
            ratioFitter.aspectRatio = ratio;

            // A vertically mirrored feed is flipped back by a Y scale of -1.
            float scaleY = selfieCam.videoVerticallyMirrored ? -1f : 1f;
            selfieCamImage.rectTransform.localScale = new Vector3(1f, scaleY, 1f);

            // The image is turned by the opposite of the camera's reported angle, so a reported 90
            // becomes -90 about Z. The 180 degrees about Y shows it flipped left to right.
            int orientation = -selfieCam.videoRotationAngle;
            selfieCamImage.rectTransform.localEulerAngles = new Vector3(0, -180, orientation);
        }
    }

    /// <summary>
    /// Negated to match the rotation applied in Update; 0 when no camera was opened.
    /// </summary>
    public int GetCameraOrientation()
    {
        return selfieCam != null ? -selfieCam.videoRotationAngle : 0;
    }

    public Vector2 GetCamDimensions()
    {
        Vector2 camDimens = new Vector2(0f, 0f);

        if (camAvailable)
        {
            // Stays at zero until Start has played the camera, and again after OnDisable.
            camDimens = new Vector2(selfieCam.width, selfieCam.height);
        }

        return camDimens;
    }

    public Color[] TakePicture()
    {
        // Returns no pixels when no camera was opened.
        Color[] image = new Color[0];

        if (selfieCam != null)
        {
            image = selfieCam.GetPixels();
        }

        return image;
    }

    public Texture GetPicture()
    {

        // This is the live camera texture once Start has assigned it, otherwise the image's
        // original texture.
        return selfieCamImage.mainTexture;
    }

    public void PauseCamera()
    {
        if (selfieCam != null)
        {
            selfieCam.Pause();
        }
        // camPaused is set even without a camera, so Update stays idle either way.
        camPaused = true;
    }

    public void ResumeCamera()
    {
        if (selfieCam != null)
        {
            selfieCam.Play();
        }
        camPaused = false;
    }
}
