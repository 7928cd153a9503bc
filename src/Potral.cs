/*
 * Links two portals. While the player is inside one portal, a copy of the player appears at the
 * matching spot on the partner. Once the player crosses the portal plane, they are moved to the
 * partner's clone point, and their velocity is rotated by the difference between the two portals'
 * facings. IsCathode reverses which side counts as crossing. Each portal owns a ClonePoint child
 * and its own ClonePlayer instance.
 */
using UnityEngine;

public class Potral : MonoBehaviour
{
    [Header("另一个传送门")]
    public Potral anotherPotral;
    [Header("是否是传送门的负极")]
    public bool IsCathode;
    [Header("向上发射的最小速度")]
    public float minUpSpeed;
    private ManagerVars vars;
    private GameObject ClonePoint;
    private GameObject ClonePlayer;
    private Vector3 potralRotDif;
    private Quaternion halfTurn = Quaternion.Euler(0, 180, 0);

    private void Awake()
    {
        vars = ManagerVars.GetManagerVars();
        // ClonePoint is a child of this portal, so its localPosition is an offset that the partner
        // can copy.
        ClonePoint = Instantiate(vars.ClonePoint, transform);
        ClonePlayer = Instantiate(vars.PlayerClone);
        ClonePlayer.SetActive(false);

        // The rotation from this portal's forward to the partner's forward, stored as Euler angles
        // and rebuilt when teleporting. anotherPotral must already be set when Awake runs.
        potralRotDif = Quaternion.FromToRotation(transform.forward, anotherPotral.transform.forward).eulerAngles;
    }
    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerStay(Collider other)
    {
        if (anotherPotral == null)
        {
            return;
        }
        if (other.tag == "Player")
        {
            float ang;
            if (!IsCathode)
            {
                // ang is the cosine between the player's offset and the portal's facing, reversed
                // for a cathode. A value below -0.1 means the player has crossed behind the plane.
                ang = Vector3.Dot((other.transform.position - transform.position).normalized, transform.forward);
            }
            else
            {
                ang = Vector3.Dot((other.transform.position - transform.position).normalized, -transform.forward);
            }
            if (ang < -0.1f)
            {
                //位置
                EventCenter.Broadcast(EventType.AudioTransfer);
                // Uses the partner's ClonePoint, which ActiveClone placed at the same local offset
                // the player had here.
                other.transform.position = anotherPotral.ClonePoint.transform.position;

                //速度
                Vector3 beforeSpeed = other.GetComponent<Rigidbody>().velocity;
                Quaternion turn = Quaternion.Euler(potralRotDif.x, potralRotDif.y, potralRotDif.z);
                Vector3 afterSpeed = turn * beforeSpeed;
                // Forces an upward exit. For example, a rotated y speed of 2 with minUpSpeed 5
                // becomes (0,5,0), and all horizontal speed is dropped.
                if (afterSpeed.y < anotherPotral.minUpSpeed)
                {
                    afterSpeed = new Vector3(0, anotherPotral.minUpSpeed, 0);
                }
                other.GetComponent<Rigidbody>().velocity = afterSpeed;
                anotherPotral.UnActive();
                return;
            }
            // When the player has not crossed, their local offset is copied onto the partner's
            // clone instead.
            ClonePoint.transform.position = other.transform.position;
            anotherPotral.ActiveClone(ClonePoint.transform.localPosition, other.transform.rotation);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            if (anotherPotral != null)
                anotherPotral.UnActive();
        }
    }

    public void ActiveClone(Vector3 offset, Quaternion rotate)
    {
        ClonePoint.transform.localPosition = offset;
        ClonePlayer.transform.position = ClonePoint.transform.position;
        ClonePlayer.transform.rotation = rotate;
        ClonePlayer.SetActive(true);
    }
    public void UnActive()
    {
        ClonePlayer.SetActive(false);
    }
}
