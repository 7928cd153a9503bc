/*
 * Builds a 10 × 10 × 2 stack of cube prefabs, 200 objects, then keeps them moving by rewriting
 * global physics settings every frame. Physics.gravity cycles through a random sideways push, a
 * downward pull and an upward pull on a two-second loop, Time.timeScale follows TimeScale, and a
 * left click on an Object-tagged collider in the box layer knocks it away from the camera with an
 * impulse.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectSpawner : MonoBehaviour
{
    public GameObject cube; //预制物
    /// <summary>
    /// 撞击力
    /// </summary>
    public float Force;
    /// <summary>
    /// 重力
    /// </summary>
    [Header("重力")]
    public Vector3 gravity;
    /// <summary>
    /// 弹性
    /// </summary>
    [Header("弹性")]
    public float bounce;
    /// <summary>
    /// 时间比率
    /// </summary>
    [Header("时间")]
    public float TimeScale = 1; //时间比率
    private bool canDecide = true; //持续重力消失
    private float s; //用于判断设立重力
    private int mask;

    List<GameObject> cubes = new List<GameObject>(); //创建的物体
    void Start()
    {
        mask = LayerMask.GetMask("box");
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                for (int k = 0; k < 2; k++)
                {
                    GameObject _cube = Instantiate(cube, new Vector3(i, j + 0.5f, k), Quaternion.identity, transform);
                    cubes.Add(_cube);
                }
            }
        }
        Invoke("CubeInit", 0.5f);
    }
    /// <summary>
    /// 使所有物体摆动合适之后制造阻力使其缓慢下落
    /// </summary>
    private void CubeInit()
    {
        // Clears each cube's drag half a second after spawning, so any drag set on the prefab only
        // damps the initial settling.
        foreach (GameObject _cube in cubes)
        {
            _cube.GetComponent<Rigidbody>().drag = 0;
        }
    }
    void Update()
    {
        Kick(); //敲击
        // Negative values are clamped to 0, which freezes physics time.
        if (TimeScale < 0)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = TimeScale;
        }
        Physics.gravity = gravity;
        Physics.bounceThreshold = bounce;
        s += Time.deltaTime;
        // Examples: s = 3.8 gives 1.8 and upward gravity, s = 2.7 gives 0.7 and downward, s = 4.2
        // gives 0.2 and the sideways pick; the new value is applied on the next frame.
        if (s % 2 > 1.5f)
        {
            gravity = new Vector3(0, 10, 0);
        }
        else if (s % 2 > 0.5f)
        {
            gravity = new Vector3(0, -10, 0); // 0.5 - 1.5s，向下运动
            canDecide = true;
        }
        else // 0 - 0.5s 决定重力方向
        {
            decideGravity();
        }
    }
    /// <summary>
    /// 赋予重力值方向
    /// </summary>
    private void decideGravity()
    {
        if (canDecide)
        {
            // The int overload of Random.Range excludes the upper bound, so each component is −10
            // to 9; canDecide allows one pick per cycle and is re-enabled in the downward phase.
            gravity = new Vector3(Random.Range(-10, 10), 0, Random.Range(-10, 10));
        }
        canDecide = false;
    }
    /// <summary>
    /// 构造物体撞击（验证点击到的物体）
    /// </summary>
    private void Kick()
    {
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, 1000, mask))
        {
            if (hit.collider.tag != "Object")
            {
                return;
            }
            Vector3 offSet = (hit.collider.transform.position - Camera.main.transform.position).normalized;
            hit.collider.GetComponent<Rigidbody>().AddForce(offSet * Force, ForceMode.Impulse);
        }
    }
}
