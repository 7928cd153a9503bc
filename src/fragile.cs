/*
 * Breaks after 0.7 seconds of total contact with particle-mode beams, and each contact frame plays
 * a hit animation. Once the time runs out, Update plays the rupture sound once. 0.3 seconds later
 * it spawns effects[0] and destroys itself.
 */
using UnityEngine;

public class fragile : MonoBehaviour
{
    /// <summary>
    /// Makes sure the break sequence runs only once.
    /// </summary>
    bool IsDestroy;
    float DeadTime = 0.7f;
    Animator anim;

    void Awake()
    {
        anim = GetComponentInChildren<Animator>();
    }
    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Hparticle" && !IsDestroy)
        {
            // Contact time adds up over separate hits and is never reset.
            DeadTime -= Time.deltaTime;
            anim.SetTrigger("suffer");
        }
    }
    private void Update()
    {
        if (DeadTime < 0 && !IsDestroy)
        {
            IsDestroy = true;
            EventCenter.Broadcast(EventType.AudioRupture);
            Invoke("Destroy",0.3f);
        }
    }
    void Destroy()
    {
        Instantiate(ManagerVars.GetManagerVars().effects[0], transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
