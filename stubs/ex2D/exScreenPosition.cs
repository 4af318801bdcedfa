// Stand-in for the ex2D sprite plug-in's exScreenPosition (no plug-in here): keeps the object at screen pixel x, y.
using UnityEngine;

public class exScreenPosition : MonoBehaviour
{
    public float x;
    public float y;

    void Update()
    {
        Camera cam = Camera.main;
        if (cam == null)
            return;
        float z = transform.position.z;
        Vector3 p = cam.ScreenToWorldPoint(new Vector3(x, y, 0f));
        transform.position = new Vector3(p.x, p.y, z);
    }
}
