/*
 * Switches the video panel layout between landscape and portrait by setting flexible heights on
 * three LayoutElements. Update detects a change from the screen's aspect ratio or from a change in
 * Screen.orientation, and then applies the layout.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoRotationManager : MonoBehaviour {

	private ScreenOrientation screenOrientation;
	private bool isLandscape;
	private bool swappedOrientation;

	public LayoutElement topSpacer;
	public LayoutElement middleSection;
	public LayoutElement bottomSpacer;

    void Start()
    {
        screenOrientation = Screen.orientation;
        isLandscape = false;
    }

    void Update()
    {
        // A width-to-height ratio above 1 counts as landscape, so 1920 by 1080 gives 1.78. A
        // square screen counts as portrait.
        if (((float)Screen.width/Screen.height) > 1.0f) {
            if (!isLandscape)
                swappedOrientation = true;
            
            isLandscape = true;
        } else {
            if (isLandscape)
                swappedOrientation = true;
            
            isLandscape = false;
        }

        // When the reported orientation changes, it decides isLandscape for this frame over the
        // ratio check.
        if (Screen.orientation != screenOrientation) {

            swappedOrientation = true;

            // change height in this swap method
            if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
            {
                isLandscape = true;
            }
            else
            {
                isLandscape = false;
            }

            screenOrientation = Screen.orientation;
        }
        
        if (swappedOrientation) {
            SwapVideoPanelUI();
        }
    }

	void SwapVideoPanelUI() {

		//landscape
		if (isLandscape) {

			// In landscape the whole height goes to the middle section.
			topSpacer.flexibleHeight = 0f;
			bottomSpacer.flexibleHeight = 0f;
			middleSection.flexibleHeight = 1f;

		} else {
			
			//portrait
			topSpacer.flexibleHeight = 0.325f;
			// In portrait the weights 0.325, 0.35 and 0.325 sum to 1, so the video gets about 35%
			// with equal space above and below.
			bottomSpacer.flexibleHeight = 0.325f;
			middleSection.flexibleHeight = 0.35f;
		}
	}

}
