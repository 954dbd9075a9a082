// Builds what the Unity scene 3-Selfie_Screen would hold (the host's part): the selfie camera, its canvases, buttons and sounds.
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// Builds the selfie scene's objects, then hands the ones SelfieManager needs to its fields.
/// </summary>
static class SelfieScene
{
    public static void Build()
    {
        GameObject cameraObj = Kit.Obj("SelfieCamera");
        // The camera is tagged MainCamera so lookups by that tag find it.
        cameraObj.tag = "MainCamera";
        Kit.Add<Camera>(cameraObj);
        Kit.Add<VuforiaBehaviour>(cameraObj);
        Kit.Add<VideoBackgroundBehaviour>(cameraObj);
        // The SelfieCam reference is kept so the image, fitter and status label made below can be
        // assigned to it.
        SelfieCam selfieCam = Kit.Add<SelfieCam>(cameraObj);

        GameObject audioObj = Kit.Obj("AudioManager");
        wwAudioManager audioManager = Kit.Add<wwAudioManager>(audioObj);
        // The background and SFX sources live on child objects of AudioManager and are assigned
        // straight to its fields.
        audioManager.BackgroundSource = Kit.Add<AudioSource>(Kit.Obj("BackgroundSource", audioObj.transform));
        audioManager.BackgroundSource.clip = Kit.Audio("ww_background_music", 180f);
        // Neither source plays by itself on awake.
        audioManager.BackgroundSource.playOnAwake = false;
        audioManager.BackgroundSource.playOnAwake = false;
        audioManager.SFXSource = Kit.Add<AudioSource>(Kit.Obj("SFXSource", audioObj.transform));
        audioManager.SFXSource.playOnAwake = false;
        // The transition sound is stored as a clip on the manager, not on a source.
        audioManager.sfxTransition = Kit.Audio("sfx_transition", 1.2f);

        Canvas selfieCamCanvas = Kit.Add<Canvas>(Kit.Obj("SelfieCamCanvas"));
        RawImage selfieCamImage = Kit.Add<RawImage>(Kit.Obj("SelfieCamImage", selfieCamCanvas.transform));
        // The placeholder is 1080 x 1920, the same as the portrait screen's default size.
        selfieCamImage.texture = Kit.Tex("selfie_placeholder", 1080, 1920);
        selfieCam.selfieCamImage = selfieCamImage;
        // The fitter sits on the same object as the camera image.
        selfieCam.ratioFitter = Kit.Add<AspectRatioFitter>(selfieCamImage.gameObject);
        selfieCam.textWidget = Kit.Label("CamStatusText", selfieCamCanvas.transform);

        // The robot overlay canvas starts inactive.
        Canvas selfieRobotCanvas = Kit.Add<Canvas>(Kit.Obj("SelfieRobotCanvas", null, false));
        RawImage selfieRobotImage = Kit.Add<RawImage>(Kit.Obj("SelfieRobotImage", selfieRobotCanvas.transform));
        selfieRobotImage.texture = Kit.Tex("robot_filter", 1080, 1920);
        // Color is a struct, so it is copied, its alpha is set to 0 and the copy is assigned back;
        // the robot image starts fully transparent.
        Color robotColor = selfieRobotImage.color;
        robotColor.a = 0f;
        selfieRobotImage.color = robotColor;

        // The facial guide canvas and its instruction label start visible.
        Canvas facialGuide = Kit.Add<Canvas>(Kit.Obj("FacialGuideCanvas"));
        Kit.Add<RawImage>(Kit.Obj("FacialGuide", facialGuide.transform)).texture = Kit.Tex("facial_guide", 800, 1000);
        Text selfieInstruction = Kit.Label("SelfieInstructionLabel", facialGuide.transform, "FACE THE CAMERA");

        // Both the English and the French branding canvases start inactive.
        Canvas wwBrandingCanvas = Kit.Add<Canvas>(Kit.Obj("WWBrandingCanvas", null, false));
        Kit.Add<RawImage>(Kit.Obj("WWBranding", wwBrandingCanvas.transform)).texture = Kit.Tex("ww_branding_EN", 1080, 400);
        Canvas wwBrandingCanvasFR = Kit.Add<Canvas>(Kit.Obj("WWBrandingCanvasFR", null, false));
        Kit.Add<RawImage>(Kit.Obj("WWBrandingFR", wwBrandingCanvasFR.transform)).texture = Kit.Tex("ww_branding_FR", 1080, 400);

        GameObject managerObj = Kit.Obj("SelfieManager");
        // SelfieManager is created before the buttons because its methods are their click
        // listeners.
        SelfieManager selfieManager = Kit.Add<SelfieManager>(managerObj);

        Canvas selfieControlsCanvas = Kit.Add<Canvas>(Kit.Obj("SelfieControlsCanvas"));
        Kit.Button("TakeSelfieButton", selfieControlsCanvas.transform, selfieManager.TakeSelfie);

        // The filter controls canvas and its capture button start inactive; only the take-selfie
        // controls show at first.
        Canvas filterControlsCanvas = Kit.Add<Canvas>(Kit.Obj("FilterControlsCanvas", null, false));
        Kit.Button("CaptureButton", filterControlsCanvas.transform, selfieManager.CaptureImage);

        Canvas mainUICanvas = Kit.Add<Canvas>(Kit.Obj("MainUICanvas"));
        GameObject topBar = Kit.Obj("TopBar", mainUICanvas.transform);
        Kit.Button("BackButton", topBar.transform, selfieManager.HandleBackButtonTap);
        Text menuHome = Kit.Label("HomeLabel", topBar.transform, "RETURN HOME");

        // The fields are filled only after every object they point to exists.
        selfieManager.selfieCameraObj = cameraObj;
        selfieManager.facialGuide = facialGuide;
        selfieManager.selfieControlsCanvas = selfieControlsCanvas;
        selfieManager.wwBrandingCanvas = wwBrandingCanvas;
        selfieManager.wwBrandingCanvasFR = wwBrandingCanvasFR;
        selfieManager.filterControlsCanvas = filterControlsCanvas;
        selfieManager.selfieCamCanvas = selfieCamCanvas;
        selfieManager.selfieCamImage = selfieCamImage;
        selfieManager.selfieRobotCanvas = selfieRobotCanvas;
        selfieManager.selfieRobotImage = selfieRobotImage;
        selfieManager.mainUICanvas = mainUICanvas;
        selfieManager.audioManager = audioManager;

        // The language setter gets the two labels it changes, the home label and the selfie
        // instruction.
        UILanguageSetterSelfie languageSetter = Kit.Add<UILanguageSetterSelfie>(managerObj);
        languageSetter.menuHome = menuHome;
        languageSetter.selfieInstruction = selfieInstruction;

        OrientationManager orientationManager = Kit.Add<OrientationManager>(managerObj);
        // The orientation manager shares the manager object and is set to portrait.
        orientationManager.isPortrait = true;
    }
}
