using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public GameObject target;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Only x follows the target; the camera keeps its own height and depth.
        Camera.main.transform.position = new Vector3(target.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
    }
}
