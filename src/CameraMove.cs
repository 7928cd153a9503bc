/*
 * Moves the camera in its parent's local space from mouse drags and the scroll wheel, keeping a
 * pan offset (mX, mY) and a distance along negative z. Each frame it clamps and applies the values
 * from the previous frame before reading new input, so input shows up one frame later. Input is
 * ignored while the canvas is open, and ResetPos restores the defaults, using a shorter distance
 * when the playerCenter pref is 1.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    private float mY = -1;//0.92(第一关正视图)
    public float limitMin = -10;
    public float limitMax = 10;
    private float distance = 35;

    public bool isNeedDamping = true;//标记是否需要阻尼系数

    public float Damping = 10;//阻尼系数

    public float sensitivityMouse = 200f;//鼠标灵敏度

    private float mX;

    private void Start()
    {
        if (PlayerPrefs.GetInt("playerCenter") == 1)
        {
            distance = 12f;
        }
    }
    void Update()
    {
        MoveByMouse();
    }
    private void MoveByMouse()
    {
        mX = Mathf.Clamp(mX, limitMin, limitMax);
        mY = Mathf.Clamp(mY, limitMin, limitMax);
        // Both starting distances, 12 and 35, lie inside this 10 to 50 range.
        distance = Mathf.Clamp(distance, 10, 50);

        Vector3 position = new Vector3(mX, mY, -distance);
        if (isNeedDamping)
        {
            // The blend factor is deltaTime times Damping: at 60 frames per second with Damping
            // 10, the camera covers about a sixth of the remaining gap each frame.
            transform.localPosition = Vector3.Lerp(transform.localPosition, position, Time.deltaTime * Damping);
        }
        else
        {
            transform.localPosition = position;
        }

        if (CanvasController.instance.IsOpen)
            return;
        if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
        {
            // With sensitivity 200, one unit of mouse axis shifts the offset by 4 units, in the
            // direction opposite to the drag.
            mX -= Input.GetAxis("Mouse X") * 0.02f * sensitivityMouse;
            mY -= Input.GetAxis("Mouse Y") * 0.02f * sensitivityMouse;
        }

        //滑轮
        distance -= (Input.GetAxis("Mouse ScrollWheel") * 1f * sensitivityMouse);

    }
    public void ResetPos()
    {
        mX = 0;
        mY = -1;
        distance = 35f;
        if (PlayerPrefs.GetInt("playerCenter") == 1)
        {
            distance = 12f;
        }


    }

}
