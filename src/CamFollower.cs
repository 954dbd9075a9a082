using UnityEngine;

// This class makes the circle / game over panel swivel with the
// Camera as we rotate around. Keeps UI ariund us at all times.
public class CamFollower : MonoBehaviour
{
    public Transform ARCamTransform;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Follows the camera's horizontal position but keeps y at 0, so the UI stays at floor
        // height.
        Vector3 pos = new Vector3(ARCamTransform.position.x, 0, ARCamTransform.position.z);
        transform.position = pos;
    }
}
