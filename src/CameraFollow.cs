/*
 * Orbiting follow camera. Each frame it applies zoom and drag input from MUI_Input and eases
 * toward a point 4 units above the target. Whenever the view turns, UpdateDir snaps the horizontal
 * facing to the nearest world axis and sends it to the target through an UpdateDir message.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    private Vector3 dir;
    public float zoom = 1.0f;

    private Vector3 offset = Vector3.up * 4f;

    public void Start()
    {
        transform.position = target.position + offset;
        Vector3 rot = transform.localEulerAngles;
        rot.x = 40;
        transform.localEulerAngles = rot;
        UpdateDir();
    }

    public void Update()
    {
        if(MUI_Input.zoom)
        {
            zoom = Mathf.Clamp(zoom - MUI_Input.zoomVal, 1.0f, 3.0f);
            // Zoom is applied as a uniform scale on this object, kept between 1 and 3.
            transform.localScale = new Vector3(zoom, zoom, zoom);
        }

        if(MUI_Input.drag)
        {
            transform.Rotate(0, MUI_Input.vDrag.x, 0, Space.World);
            transform.Rotate(-MUI_Input.vDrag.y, 0, 0, Space.Self);

            Vector3 rot = transform.localEulerAngles;
            // Keeps the pitch between 10 and 60 degrees after the drag rotation.
            rot.x = Mathf.Clamp(transform.localEulerAngles.x, 10.0f, 60.0f);
            transform.localEulerAngles = rot;

            UpdateDir();
        }

        // Moving about 3×deltaTime of the remaining gap each frame gives a smoothed follow rather
        // than a rigid one.
        transform.position = Vector3.Lerp(transform.position, target.position + offset, Time.deltaTime * 3);
    }

    public void UpdateDir()
    {
        Vector3 v = transform.forward;
        v.y = 0;
        v = v.normalized;
        float a = Vector3.Dot(v, new Vector3(1,0,0));
        // 0.71 is roughly cos 45°, so a facing within 45° of +X or -X picks that axis. Otherwise
        // the sign of right·X chooses between +Z and -Z.
        if(a > .71f)
        {
            dir = new Vector3(1,0,0);
        }
        else if(a < -.71f)
        {
            dir = new Vector3(-1,0,0);
        }
        else
        {
            if(Vector3.Dot(transform.right, new Vector3(1,0,0)) > 0)
            {
                dir = new Vector3(0,0,1);
            }
            else
            {
                dir = new Vector3(0,0,-1);
            }
        }

        target.gameObject.SendMessage("UpdateDir", dir);
    }
}
