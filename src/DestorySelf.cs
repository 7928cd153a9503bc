/*
 * Destroys its own game object 2.1 seconds after Start.
 */
using UnityEngine;

public class DestorySelf : MonoBehaviour
{
    private void Start()
    {
        Invoke("destroy",2.1f);

    }
    private void destroy()
    {
        Destroy(this.gameObject);
    }
}
