using UnityEngine;

public class VideoScreenTapManager : MonoBehaviour
{

    /// <summary>
    /// These events are static, so subscribers must unsubscribe when disabled, or destroyed objects
    /// stay referenced.
    /// </summary>
    public delegate void ScreenTap();

    public static event ScreenTap OnScreenTap;

    public delegate void ScreenRelease();

    public static event ScreenRelease OnScreenRelease;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Mouse and touch are both polled. Touches are also reported as mouse button 0, so the
        // mouse counts only while no finger is on the screen, and one press raises each event once.
        if (Input.GetMouseButtonDown(0) && Input.touchCount == 0)
        {
            if (OnScreenTap != null)
            {
                OnScreenTap();
            }
        }

        if (Input.GetMouseButtonUp(0) && Input.touchCount == 0) {
            if (OnScreenRelease != null)
            {
                OnScreenRelease();
            }
        }

        if (Input.touchCount > 0) {
            if (Input.GetTouch(0).phase == TouchPhase.Began) {
            if (OnScreenTap != null)
                {
                    OnScreenTap();
                }
            }
        }

        if (Input.touchCount > 0) {
            if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                if (OnScreenRelease != null) {
                    OnScreenRelease();
                }
            }
        }
    }

}
