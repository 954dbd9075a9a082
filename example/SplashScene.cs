// Builds what the Unity scene 0-Splash would hold (the host's part): the splash canvas that loads the next scene.
using UnityEngine;
using UnityEngine.UI;

static class SplashScene
{
    public static void Build()
    {
        GameObject canvas = Kit.Obj("SplashCanvas");
        Kit.Add<Canvas>(canvas);
        AsyncSceneLoader loader = Kit.Add<AsyncSceneLoader>(canvas);
        loader.loadingDelay = 2f;

        RawImage logo = Kit.Add<RawImage>(Kit.Obj("SplashLogo", canvas.transform));
        logo.texture = Kit.Tex("splash_logo", 1080, 1920);
    }
}
