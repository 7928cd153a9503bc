/*
 * Moves the player relative to where the camera faces. Each physics step InVacuum first sets
 * gravity and rotation freezing for the current medium, vacuum, water or ground, then Move picks a
 * speed, turns the body toward the input direction and shifts the transform. LateUpdate sets the
 * Animator's Move flag from the velocity Move last produced. While the pause flag of the canvas
 * found by tag is set, Move returns early and velocity keeps its previous value.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float Speed = 3; //玩家移动速度
    float speed;
    float LerpTime = 1; //慢慢转弯的时间
    Vector3 velocity = Vector3.zero; //方向
    Quaternion Rotate = Quaternion.identity;//转向
    Camera Main; //场景内的相机，用于获取USP角度
    public bool Isvacuum; //是否处在真空环境中，处在在真空环境中关闭重力
    public bool IsWaving; //是否处在水面
    Rigidbody rig; //刚体用于移动玩家
    CanvasController instance; //控制画布的暂停等
    GameObject PlayerCanvas; //玩家显示图片
    /// <summary>
    /// Yaw-only frame cloned from vars.ClonePoint and parented to the player; Move copies the
    /// camera's yaw into it so looking up or down does not tilt movement.
    /// </summary>
    Transform cameraYaw;
    ManagerVars vars;
    Animator anim;
    private void Awake()
    {
        rig = GetComponent<Rigidbody>();
        Main = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        instance = GameObject.FindGameObjectWithTag("Canvas").GetComponent<CanvasController>();
        vars = ManagerVars.GetManagerVars();
        cameraYaw = Instantiate(vars.ClonePoint, transform).GetComponent<Transform>();
        anim = GetComponentInChildren<Animator>();
    }

    void FixedUpdate()
    {
        InVacuum();
        Move(); //移动
    }
    private void LateUpdate()
    {
        if(velocity == Vector3.zero)
        {
            anim.SetBool("Move",false);
            return;
        }
        anim.SetBool("Move", true);
    }
    private void Move()
    {
        if (instance.IsOpen)
        {
            return;
        }
        if (Isvacuum)
        {
            // Vacuum takes precedence over sprint: with Speed 3 this gives 0.6 in vacuum, 3.99
            // with LeftShift and 3 otherwise.
            speed = Speed / 5;
        }
        else if (Input.GetKey(KeyCode.LeftShift))
        {
            speed = Speed * 1.33f;
        }
        else
        {
            speed = Speed;
        }
        float x = Input.GetAxis("Horizontal");
        float z = Input.GetAxis("Vertical");
        
        cameraYaw.rotation = Quaternion.Euler(0, Main.transform.rotation.eulerAngles.y, 0);
        // Length follows the input: 1 along one axis and about 1.41 with both axes full, before
        // speed scales it.
        velocity = cameraYaw.right * x + cameraYaw.forward * z;
        if (velocity != Vector3.zero)
        {
            // Facing is computed before the downward nudge, so the player turns only about Y;
            // Rotate also feeds the upright check in InVacuum.
            Rotate = Quaternion.LookRotation(velocity);
            rig.rotation = Quaternion.Lerp(rig.rotation, Rotate, 6 * Time.deltaTime);
            velocity += new Vector3(0,-0.1f,0); //避免玩家从场景中掉出
        }

        // The transform is shifted directly rather than through the rigidbody's velocity; inside
        // FixedUpdate deltaTime is the fixed step, so Speed 3 with a 0.02 step moves 0.06 units
        // per step.
        transform.position += velocity * speed * Time.deltaTime;
    }
    private void MoveOblique() //斜向移动
    {
        if (instance.IsOpen)
        {
            return;
        }
        int i = 0;
        int k = 0;
        if (Input.GetKey(KeyCode.Y))
        {
            i = 1;
            k = -1;
        }
        else if (Input.GetKey(KeyCode.I))
        {
            i = 1;
            k = 1;
        }
        else if (Input.GetKey(KeyCode.B))
        {
            i = -1;
            k = -1;
        }
        else if (Input.GetKey(KeyCode.M))
        {
            i = -1;
            k = 1;
        }
        if (i == 0 && k == 0)
        {
            return;
        }
        if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
        {
            return;
        }
        Vector3 right = new Vector3(Main.transform.right.x, 0, Main.transform.right.z).normalized;
        Vector3 forward = new Vector3(Main.transform.forward.x, 0, Main.transform.forward.z).normalized;
        Vector3 v = (right * k + forward * i).normalized;
        rig.velocity = Vector3.Lerp(rig.velocity, v * Speed, 10 * Time.deltaTime);
    }
    private void InVacuum()
    {
        if (Isvacuum)
        {
            rig.useGravity = false;
            rig.freezeRotation = false;
            return;
        }
        if (IsWaving)
        {
            rig.freezeRotation = false;
            rig.useGravity = true;
            return;
        }

        rig.useGravity = true;
        rig.freezeRotation = true;//摔倒后会站起
        // On ground, pitch and roll ease back to zero while yaw is kept; once the Euler angles
        // differ from the last facing by at most 0.01, the rotation snaps level.
        if ((transform.rotation.eulerAngles - Rotate.eulerAngles).magnitude > 0.01f)
        {
            rig.rotation = Quaternion.Lerp(rig.rotation, Quaternion.Euler(0, rig.rotation.eulerAngles.y, 0), 3 * Time.deltaTime);
        }
        else
        {
            rig.rotation = Quaternion.Euler(0, rig.rotation.eulerAngles.y, 0);
        }
    }
    private void RotateCanvas() //玩家上方镜头
    {
        PlayerCanvas.transform.LookAt(Main.transform.position);
    }
}
