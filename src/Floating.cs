/*
 * Raises, spins and lights an object while the player is inside its trigger, and shows str in the
 * canvas prompt until the player leaves. Trigger events set canOpen; Rotate turns that into open,
 * and ShineRange reads open to grow or shrink the child light. Height is the start point plus a
 * sine bob and an offset t, so when closed the object rests at the bottom of the bob, about 1.5
 * units below the start.
 */
using UnityEngine;

/// <summary>
/// 上下旋转，主要作用于最终结束，玩家到达结束点后将会上下飘动逐渐变亮
/// </summary>
public class Floating : MonoBehaviour
{
    private Vector3 startPos;
    private Quaternion startRoate;
    private Light light;
    [HideInInspector]
    public bool open;
    [HideInInspector]
    public bool canOpen;
    public float MaxRange = 10; //光最大照明范围
    private float r;
    [HideInInspector]
    public bool firstOpen = true;
    private float s = Mathf.PI * 3 / 2;//sin轴偏移，刚开始时在下方
    private float t;
    public string str;
    CanvasController canvas;

    private void Awake()
    {
        startPos = transform.position;
        startRoate = transform.rotation;
        light = gameObject.GetComponentInChildren<Light>();
        // This needs an object tagged "Canvas" that carries a CanvasController.
        canvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<CanvasController>();
        Debug.LogWarning(canvas);
    }
    private void Start()
    {
        open = false;
        canOpen = false;
        firstOpen = true;
    }
    private void Update()
    {
        ShineRange();
        Rotate();
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            canOpen = true;
            canvas.ShowText(str);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            canOpen = false;
            canvas.HideText();
        }
    }
    private void ShineRange()
    {
        if (open && r < MaxRange)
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
        // Open can only be cleared while the phase is within 0.1 of π, where the sine crosses zero
        // going down, so after the player leaves the object keeps spinning until then.
        if (!canOpen && Mathf.Abs(s % (Mathf.PI * 2) - Mathf.PI) < 0.1f)
        {
            open = false;
        }
        if (canOpen)
        {
            open = true;
        }
        if (open)
        {
            s += Time.deltaTime;
            transform.Rotate(0, 90f * Time.deltaTime, 0);
            if (t < 0)
            {
                t += Time.deltaTime;
            }
        }
        else
        {
            // The phase keeps advancing until it is within 0.05 of 1.5π, the sine's lowest point;
            // a 60 fps step of about 0.017 cannot skip that 0.1-wide window.
            if (Mathf.Abs(s % (Mathf.PI * 2) - Mathf.PI * 1.5f) > 0.05f)
            {
                s += Time.deltaTime;
            }
            // t sinks toward −1 when closed and climbs back to 0 when open, both at one unit per
            // second.
            if (t > -1f)
            {
                t -= Time.deltaTime;
            }
        }
        transform.position = startPos + new Vector3(0, Mathf.Sin(s) * 0.5f + t, 0);//刚开始下沉一段时间，随后保持在上方
    }
}
