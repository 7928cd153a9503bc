/*
 * Marks the player as in a vacuum while they are inside its trigger. If the player is not being
 * carried by a wave, it pushes them away from this object 0.6 seconds after they enter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Vacuum : MonoBehaviour
{
    public float kickForce = 80;
    GameObject obj;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            other.GetComponent<PlayerController>().Isvacuum = true;
            if (other.GetComponent<PlayerController>().IsWaving == false)
            {
                // Remembers the player who entered most recently. Kick pushes that object.
                obj = other.gameObject;
                StartCoroutine("Kick");
            }
        }

    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            other.GetComponent<PlayerController>().Isvacuum = false;
        }
    }

    IEnumerator Kick()
    {
        yield return new WaitForSeconds(0.6f);
        // Cancels any other Kick that is still waiting from a repeated entry, so only one push
        // happens.
        StopAllCoroutines();
        // An impulse of size kickForce along the direction from this object to the player.
        obj.GetComponent<Rigidbody>().AddForce((obj.transform.position - transform.position).normalized * kickForce, ForceMode.Impulse);
        EventCenter.Broadcast(EventType.AudioPop);
    }


}
