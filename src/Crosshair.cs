/*
 * Selects AR controls by gaze. On every physics step the crosshair casts a ray straight ahead, and
 * while the ray keeps hitting a collider tagged "ARControl" it adds up time. After two continuous
 * seconds it raises the static ARControlSelected event and starts counting again. The sprite turns
 * red while the crosshair is over a control and is black otherwise.
 */
using UnityEngine;

public class Crosshair : MonoBehaviour
{
    public delegate void OnARControlSelected();
    public static event OnARControlSelected ARControlSelected;

    public enum CrosshairType
    {
        red,
        black,
        white
    }

    public CrosshairType currType = CrosshairType.black;
    public SpriteRenderer crosshair_view;

    public Sprite redCrosshair;
    public Sprite blackCrosshair;
    public Sprite whiteCrosshiar;


    /// <summary>
    /// Gaze state: whether the previous step was over a control, and how long the gaze has lasted
    /// in seconds.
    /// </summary>
    bool IsOverARControl;
    float OverARControlTimer;
    float OverARControlMaxTime = 2.0f;

    // Start is called before the first frame update
    void Start()
    {
        IsOverARControl = false;
        OverARControlTimer = 0.0f;
    }

    public void SetCrosshairType(CrosshairType crosshairType)
    {
        currType = crosshairType;
        if(currType == CrosshairType.black)
        {
            crosshair_view.sprite = blackCrosshair;
        }else if(currType == CrosshairType.red)
        {
            crosshair_view.sprite = redCrosshair;
        }else if(currType == CrosshairType.white)
        {
            crosshair_view.sprite = whiteCrosshiar;
        }
        
    }

    void FixedUpdate()
    {
        if (gameObject.activeInHierarchy)
        {
            // The sprite is reset to black on every step and turned red below only on a hit, so
            // its colour always reflects the current step.
            SetCrosshairType(CrosshairType.black);

        }

        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit))
        {
            if (hit.collider.tag == "ARControl")
            {
                Debug.Log("Targeted and AR Control");

                // The timer starts from zero only on the first step over a control, so it keeps
                // adding up while the gaze stays on a control.
                if (!IsOverARControl)
                {
                    IsOverARControl = true;
                    OverARControlTimer = 0.0f;
                }

                if (gameObject.activeInHierarchy)
                {
                    SetCrosshairType(CrosshairType.red);
                }
            }
            else
            {
                IsOverARControl = false;
                OverARControlTimer = 0.0f;
            }
        }
        else
        {
            // A ray that misses everything also ends the gaze, so the control must be held.
            IsOverARControl = false;
            OverARControlTimer = 0.0f;
        }

        if (IsOverARControl)
        {
            // In FixedUpdate, Time.deltaTime is the fixed step; with a 0.02 s step, the 2.0 s
            // threshold is reached after 100 steps.
            OverARControlTimer += Time.deltaTime;

            if(OverARControlTimer >= OverARControlMaxTime)
            {
                // imaplement event broadcast
                if (ARControlSelected != null)
                {
                    // Checking for subscribers first avoids invoking a null event.
                    ARControlSelected();
                }

                // The next step over the control starts a new count, so holding the gaze fires the
                // event again about every two seconds.
                IsOverARControl = false;
                OverARControlTimer = 0.0f;

                if (gameObject.activeInHierarchy)
                {
                    SetCrosshairType(CrosshairType.black);

                }
            }
        }

    }
}
