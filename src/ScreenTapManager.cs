using UnityEngine;

public class ScreenTapManager : MonoBehaviour
{
    public delegate void ARControlClicked(GameObject tappedControl);

    public static event ARControlClicked OnARControlClicked;

    public Camera ARCamera;

    // Update is called once per frame
    void Update()
    {
        // Touches are also reported as mouse button 0, so the mouse counts only without a touch.
        if (Input.GetMouseButtonDown(0) && Input.touchCount == 0)
        {
            CheckForARControl(Input.mousePosition);
        }

        if (Input.touchCount > 0) {
            if (Input.GetTouch(0).phase == TouchPhase.Began) {
                CheckForARControl(Input.GetTouch(0).position);
            }
        }
    }

    /// <summary>
    /// Casts a ray from the AR camera through the screen point; only the nearest collider counts,
    /// and only when it carries the "ARControl" tag that Crosshair also looks for.
    /// </summary>
    void CheckForARControl(Vector3 screenPoint)
    {
        RaycastHit hit;
        if (Physics.Raycast(ARCamera.ScreenPointToRay(screenPoint), out hit))
        {
            if (hit.collider.tag == "ARControl" && OnARControlClicked != null)
            {
                OnARControlClicked(hit.collider.gameObject);
            }
        }
    }
}
