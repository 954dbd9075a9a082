using UnityEngine.EventSystems;

/// <summary>
/// Rebroadcasts pointer down and up on this object as static events, so listeners need no reference
/// to the slider.
/// </summary>
public class SliderManager : EventTrigger
{
    //tap event
    public delegate void SliderTap();
    public static event SliderTap OnSliderTap;
    //release event
    public delegate void SliderRelease();
    public static event SliderRelease OnSliderRelease;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public override void OnPointerDown(PointerEventData eventData)
    {
        if(OnSliderTap != null) {
            OnSliderTap();
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        if (OnSliderRelease != null)
        {
            OnSliderRelease();
        }
    }
}
