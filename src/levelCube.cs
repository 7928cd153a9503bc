/*
 * Spins and bobs a level cube and widens its child light.
 */
using UnityEngine;

public class levelCube : MonoBehaviour
{
    public float MaxRange = 10;
    public float RotateSpeed = 0.25f;
    public float floatRange = 0.25f;

    float s = Mathf.PI * 3 / 2;
    Vector3 startPos;
    new Light light;
    Quaternion startRoate;

    float r;
    float t;
    void Start()
    {
        startPos = transform.position;
        startRoate = transform.rotation;
        light = gameObject.GetComponentInChildren<Light>();
    }

    // Update is called once per frame
    void Update()
    {
        ShineRange();
        Rotate();
    }
    void ShineRange()
    {
        // The range grows by MaxRange/2 per second until it reaches MaxRange. Then it shrinks by
        // one step, drops below, and grows again, so after about two seconds it stays close to
        // MaxRange.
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
    void Rotate()
    {
        s += Time.deltaTime;
        // RotateSpeed scales a base of 90 degrees per second, so 0.25 gives 22.5.
        transform.Rotate(0, 90 * Time.deltaTime * RotateSpeed, 0);
        if (t < 0)
        {
            t += Time.deltaTime;
        }
        // t starts at 0, so it adds nothing unless it becomes negative.
        transform.position = startPos + new Vector3(0, Mathf.Sin(s) * floatRange + t, 0);
    }
}
