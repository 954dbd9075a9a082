// Builds what the Unity scene 1-Loading would hold (the host's part): the loading canvas, its spinner and its status text.
using UnityEngine;
using UnityEngine.UI;

static class LoadingScene
{
    public static void Build()
    {
        GameObject canvas = Kit.Obj("LoadingCanvas");
        Kit.Add<Canvas>(canvas);
        WestworldLoadingScreen loadingScreen = Kit.Add<WestworldLoadingScreen>(canvas);

        RawImage spinner = Kit.Add<RawImage>(Kit.Obj("Spinner", canvas.transform));
        spinner.texture = Kit.Tex("loading_spinner", 128, 128);

        loadingScreen.loadingTextInd = Kit.Label("LoadingText", canvas.transform, "Loading...");
    }
}
