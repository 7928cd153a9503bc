/*
 * Turns the camera around the y axis in 45 degree steps with Q and E, and either follows the
 * player or eases back to the world origin, depending on the playerCenter pref. Rotate eases
 * toward a target built from rotatePos and the starting yaw, and CD keeps steps at least 0.2
 * seconds apart. Update then overrides the pitch for the current mode. LateUpdate copies the pref
 * into IsPlayerCenter, so a change to it takes effect in the next frame's Update.
 */
using UnityEngine;

public class CameraRotate : MonoBehaviour
{
    private int rotatePos;
    private float startRot;
    [HideInInspector] public Quaternion rotate;
    private float CD;
    private bool IsPlayerCenter;
    private Transform Player;
    private void Awake()
    {
        if (!PlayerPrefs.HasKey("playerCenter"))
        {
            PlayerPrefs.SetInt("playerCenter", 0);
        }

        startRot = transform.rotation.eulerAngles.y;
        // An object tagged Player must exist when Awake runs.
        Player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
    }
    void Update()
    {
        CD -= Time.deltaTime;
        Rotate();
        Vector3 angle = transform.rotation.eulerAngles;
        if (IsPlayerCenter)
        {
            transform.position = Vector3.Lerp(transform.position, Player.position + Vector3.up, 5 * Time.deltaTime);
            // This runs after Rotate, so in player mode the pitch is held at 30 while the yaw
            // still follows the Q and E steps.
            transform.rotation = Quaternion.Euler(30, angle.y, 0);
        }
        else
        {
            // Once the camera is within 0.01 of the origin, easing stops and Rotate's 35.2 degree
            // pitch takes over.
            if (transform.position.magnitude > 0.01f)
            {
                transform.position = Vector3.Lerp(transform.position, Vector3.zero, 5 * Time.deltaTime);
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(35.2f, angle.y, 0), 5 * Time.deltaTime);
            }
        }

    }

    private void LateUpdate()
    {
        if (PlayerPrefs.GetInt("playerCenter") == 1)
        {
            IsPlayerCenter = true;
        }
        else
        {
            IsPlayerCenter = false;
        }
    }
    void Rotate()
    {
        // With startRot 0 and rotatePos -2, the target yaw is -90; rotatePos has no bound.
        rotate = Quaternion.Euler(35.2f, rotatePos * 45 + startRot, 0);
        transform.rotation = Quaternion.Lerp(transform.rotation, rotate, 7 * Time.deltaTime);
        // The easing above still runs while input is blocked by the cooldown or the open canvas.
        if (CD > 0 || CanvasController.instance.IsOpen)
            return;
        if (Input.GetKeyDown(KeyCode.Q))
        {
            rotatePos++;
            CD = 0.2f;
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            rotatePos--;
            CD = 0.2f;
        }

    }
}
