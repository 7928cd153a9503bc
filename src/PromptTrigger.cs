/*
 * Marks a hint spot. An exclamation child spins and bobs up and down. When the player enters, a
 * prompt sound plays, Str is shown on the canvas, and a child light widens. When the player
 * leaves, the text is hidden and the light shrinks.
 */
using UnityEngine;

public class PromptTrigger : MonoBehaviour
{
    private CanvasController canvas;
    public float MaxRange = 10;
    public string Str;
    private GameObject exclamation;
    /// <summary>
    /// The phase starts at 3π/2, so sin starts at -1 and the bob begins at its lowest point.
    /// </summary>
    float s = Mathf.PI * 3 / 2;
    private bool IsShine;
    private Vector3 startPos;
    Quaternion startRoate;
    private new Light light;

    /// <summary>
    /// r is the current light range. t is an extra vertical offset that only moves back toward 0
    /// while it is negative.
    /// </summary>
    private float r;
    private float t;

    void Awake()
    {
        canvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<CanvasController>();
        exclamation = transform.GetChild(0).gameObject;
        light = gameObject.GetComponentInChildren<Light>();
    }

    void Start()
    {
        startPos = transform.position;
        startRoate = transform.rotation;
        light.range = 0;
    }

    // Update is called once per frame
    void Update()
    {
        Rotate();
        ShineRange();
    }
    void ShineRange()
    {
        if (IsShine)
        {
            // The range changes by half of MaxRange per second, so going from 0 to full takes two
            // seconds. The clamp keeps it between 0 and MaxRange.
            r += Time.deltaTime * MaxRange / 2;
        }
        else
        {
            r -= Time.deltaTime * MaxRange / 2;
        }
        r = Mathf.Clamp(r, 0, MaxRange);
        light.range = r;

    }
    void Rotate()
    {
        s += Time.deltaTime;
        exclamation.transform.Rotate(0, 45 * Time.deltaTime, 0);
        if (t < 0)
        {
            t += Time.deltaTime;
        }
        // Bobs 0.2 units up and down around the position recorded in Start.
        exclamation.transform.position = startPos + new Vector3(0, Mathf.Sin(s) * 0.2f + t, 0);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            EventCenter.Broadcast(EventType.AudioPrompt);
            canvas.ShowText(Str);
            IsShine = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            canvas.HideText();
            IsShine = false;
        }
    }
}
