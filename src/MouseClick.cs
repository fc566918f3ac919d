/*
 * Spawns a click effect at the mouse position, as seen through the Camera on the same GameObject,
 * and plays its "Best", "Normal" or "Wrong" Animator state. Each effect is destroyed after 1 s.
 */
using UnityEngine;

public class MouseClick : MonoBehaviour
{

    private Camera useCamera;
    public GameObject mouseClickObj;

    // Use this for initialization
    void Awake()
    {
        useCamera = gameObject.GetComponent<Camera>();
    }

    public void MouseDownBest()
    {
        // This only logs, and the conversion below still needs a camera.
        if (useCamera == null)
        {
            Debug.Log("camera is null");
        }
        Vector3 worldPos = useCamera.ScreenToWorldPoint(Input.mousePosition);
        // z is set to 0 whatever the depth of the converted point.
        GameObject obj = Instantiate(mouseClickObj,
                                new Vector3(worldPos.x, worldPos.y, 0), Quaternion.identity);
        obj.GetComponent<Animator>().Play("Best");
        Destroy(obj, 1f);
    }

    public void MouseDownNormal()
    {
        Vector3 worldPos = useCamera.ScreenToWorldPoint(Input.mousePosition);
        GameObject obj = Instantiate(mouseClickObj,
                                new Vector3(worldPos.x, worldPos.y, 0), Quaternion.identity);
        obj.GetComponent<Animator>().Play("Normal");
        Destroy(obj, 1f);
    }

    public void MouseDownWrong()
    {
        Vector3 worldPos = useCamera.ScreenToWorldPoint(Input.mousePosition);
        GameObject obj = Instantiate(mouseClickObj,
                                new Vector3(worldPos.x, worldPos.y, 0), Quaternion.identity);
        obj.GetComponent<Animator>().Play("Wrong");
        Destroy(obj, 1f);
    }
}
