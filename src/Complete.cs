/*
 * Marks a level's end point: each frame it spins 90 degrees per second about Y, bobs half a unit
 * on a sine wave around its start position and widens its child light. A Player-tagged collider
 * entering its trigger calls CanvasController.instance.Complete, which ignores repeat calls.
 */
using UnityEngine;

/// <summary>
/// 关卡终点，旋转上下飘动并逐渐变亮，玩家触碰后完成关卡
/// </summary>
public class Complete : MonoBehaviour
{
    private Vector3 startPos;
    private Quaternion startRoate;
    private Light light;
    public float MaxRange = 10; //光最大照明范围
    private float r;
    private float s = Mathf.PI * 3 / 2;//sin轴偏移，刚开始时在下方
    private float t;

    private void Start()
    {
        startPos = transform.position;
        startRoate = transform.rotation;
        light = gameObject.GetComponentInChildren<Light>();
    }
    private void Update()
    {
        ShineRange();
        Rotate();
    }
    private void ShineRange()
    {
        // Range climbs at MaxRange/2 per second, so with 10 it reaches 10 after two seconds, then
        // hovers there as the two branches alternate.
        if (r < MaxRange)
        {
            r += Time.deltaTime * MaxRange / 2;
        }
        else if (r > 0)
        {
            r -= Time.deltaTime * MaxRange / 2;
        }
        light.range = r;
    }
    private void Rotate()
    {
        s += Time.deltaTime;
        transform.Rotate(0, 90f * Time.deltaTime, 0);
        if (t < 0)
        {
            t += Time.deltaTime;
        }
        transform.position = startPos + new Vector3(0, Mathf.Sin(s) * 0.5f + t, 0);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            CanvasController.instance.Complete();
        }
    }
}
