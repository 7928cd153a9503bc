/*
 * Orbits the camera around target, using right or middle mouse drags for the angles and the scroll
 * wheel for distance. Awake takes the starting yaw, pitch and distance from the camera's current
 * placement when a target is set. LateUpdate clamps pitch to between -90 and 90 and distance to
 * between 0 and 100, then places the camera that far behind the target along the rotation, either
 * eased or at once.
 */
using UnityEngine;

public class MouseCmera : MonoBehaviour
{
    [Header("欧拉角")]
    private float mX;
    private float mY;
    private float distance = 10;

    public Transform target;//摄像机的被观察对象

    public bool isNeedDamping = true;//标记是否需要阻尼系数
    public float Damping = 10;//阻尼系数

    public float sensitivityMouse = 200f;//鼠标灵敏度

    //最大最小仰角
    float MinlimtY = -90f;
    float MaxlimtY = 90;



    private void Awake()
    {
        if (target != null)
        {
            mX = transform.rotation.eulerAngles.y;
            mY = transform.rotation.eulerAngles.x;
            distance = (transform.position - target.position).magnitude;
        }
    }

    void Update()
    {
    }

    private void LateUpdate()
    {
        //按住鼠标右键或中键左右上下移动视角
        if (Input.GetMouseButton(1) || Input.GetMouseButton(2))
        {
            //取鼠标坐标
            mX += Input.GetAxis("Mouse X") * 0.02f * sensitivityMouse;
            mY -= Input.GetAxis("Mouse Y") * 0.02f * sensitivityMouse;

        }
        //取鼠标滚轮坐标
        distance -= (Input.GetAxis("Mouse ScrollWheel") * 0.2f * sensitivityMouse);

        //摄像机视角角度与距离角度的限定
        mY = Mathf.Clamp(mY, MinlimtY, MaxlimtY);
        // A distance of 0 puts the camera on the target's position.
        distance = Mathf.Clamp(distance, 0, 100);

        Quaternion rotation = Quaternion.Euler(mY, mX, 0);
        // With an identity rotation and distance 10, the camera sits at target.position plus (0,
        // 0, -10).
        Vector3 position = rotation * new Vector3(0, 0, -distance) + target.position;

        if (isNeedDamping)
        {
            // Rotation and position are smoothed with the same factor so they stay in step.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * Damping);
            transform.position = Vector3.Lerp(transform.position, position, Time.deltaTime * Damping);
        }
        else
        {
            transform.position = position;
            transform.rotation = rotation;
        }




    }

}
