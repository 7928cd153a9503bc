/*
 * Orbits this camera around target: holding the right or middle mouse button turns yaw and pitch,
 * the scroll wheel zooms, and LateUpdate places the camera distance units behind target along that
 * rotation, eased by Damping when isNeedDamping is set.
 */
using UnityEngine;

public class MouseCmera1 : MonoBehaviour //主要通过鼠标控制镜头
{
    [Header("欧拉角")]
    private float mX;
    [Header("欧拉角")]
    private float mY;
    private float distance = 10;
    public Transform target;
    public bool isNeedDamping = true;//缓动开关
    public float Damping = 10;//阻尼效果
    public float sensitivityMouse = 200;//灵敏度mouseFactor
    private float MinlimtY;
    private float MaxlimtY = 90;
    private void Awake()
    {
        if(target != null)
        {
            mX = transform.rotation.eulerAngles.y;
            mY = transform.rotation.eulerAngles.x;
            // Starting angles and distance are read from the scene placement so the first frame
            // does not jump.
            distance = (transform.position - target.position).magnitude;
        }
        //初始位置
    }

    private void Update()
    {
    }
    private void LateUpdate()//避免和角色控制冲突，在Update之后执行
    {
        if (Input.GetMouseButton(1) || Input.GetMouseButton(2))
        {
            mX += Input.GetAxis("Mouse X") * 0.02f * sensitivityMouse;
            mY -= Input.GetAxis("Mouse Y") * 0.02f * sensitivityMouse;
        }
        // With sensitivity 200, a scroll axis value of 0.1 changes distance by 0.1 × 0.2 × 200 = 4
        // units.
        distance -= Input.GetAxis("Mouse ScrollWheel") * 0.2f * sensitivityMouse;
        
        // MinlimtY keeps its default 0, so pitch runs from level to 90 degrees, looking straight
        // down.
        mY = Mathf.Clamp(mY, MinlimtY, MaxlimtY);
        distance = Mathf.Clamp(distance, 10, 100); //设定距离范围
        Quaternion rotation = Quaternion.Euler(mY, mX, 0);
        Vector3 position = rotation * new Vector3(0, 0, -distance) + target.position; 
        if (isNeedDamping) //如果需要阻尼效果
        {
            //始终朝向目标方向
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * Damping);//使用插值让相机缓慢移动
            transform.position = Vector3.Lerp(transform.position, position, Time.deltaTime * Damping);
        }
        else
        {
            transform.position = position;
            transform.rotation = rotation;
        }
    }
}
