/*
 * Manages one beam's passage. At Awake it records the passage's designed length. Each frame it
 * eases the passage back to that length unless a mirror is holding it. When the player touches the
 * beam, it switches between wave and particle mode and keeps the animator and the sound in step.
 */
using UnityEngine;

public class WaveParticle : MonoBehaviour
{
    WavePassage passage;
    public bool InMirror;
    /// <summary>
    /// The full length read from the passage at Awake. Mirror uses it as how far the beam can
    /// reach.
    /// </summary>
    public float passagelength;

    Animator anim;
    void Awake()
    {
        passage = transform.Find("Cube/WavePassage").GetComponent<WavePassage>();
        anim = GetComponent<Animator>();
        anim.SetBool("IsWave", passage.IsWave);
        passagelength = passage.length;

    }

    // Update is called once per frame
    void Update()
    {
        if (!InMirror)
        {
            // Eases toward full length at a rate of 3 per second. Mirror sets InMirror while it
            // shortens the passage.
            passage.length = Mathf.Lerp(passage.length, passagelength, 3 * Time.deltaTime);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (passage.IsWave)
            {
                EventCenter.Broadcast(EventType.AudioOff);
                passage.IsWave = false;
            }
            else
            {
                EventCenter.Broadcast(EventType.AudioOn);
                passage.IsWave = true;
            }
            anim.SetBool("IsWave", passage.IsWave);
        }
    }
}
