/*
 * Catches wave or particle beams that enter its trigger, works out which way each one travels, and
 * sends its energy out through four child passages (front, left, right and back). Each frame
 * Update runs three steps in order. CalculationDistance adds up energy for each outgoing side. If
 * two or more beams are held, HParticleOn merges all that energy into HparticleDir.
 * SetLengthByEnergy then applies the energy and clears it. The Energys and IsWaving arrays are
 * scratch values for one frame that these steps share. The trigger callbacks add and remove beams
 * and set the InMirror flag on each beam's WaveParticle.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mirror : MonoBehaviour
{
    [Header("发射高能粒子的方向")]
    public int HparticleDir = 3;
    private WavePassage[] passages = new WavePassage[4];
    private float[] Energys = new float[4];
    private bool[] IsWaving = new bool[4];
    /// <summary>
    /// Holds the beam cube objects (the parent of the passage that touched the trigger) currently
    /// inside the trigger, with no duplicates.
    /// </summary>
    List<GameObject> WaveCubes = new List<GameObject>();

    private void Awake()
    {
        passages[0] = transform.Find("PassageF").GetComponent<WavePassage>();
        passages[1] = transform.Find("PassageL").GetComponent<WavePassage>();
        passages[2] = transform.Find("PassageR").GetComponent<WavePassage>();
        passages[3] = transform.Find("PassageB").GetComponent<WavePassage>();
        for (int i = 0; i < 4; i++)
        {
            Energys[i] = 0;
            IsWaving[i] = false;
        }

    }

    /// <summary>
    /// Seconds left before the reflect sound may play again. Update counts it down.
    /// </summary>
    float ReflectCD;

    // Update is called once per frame
    void Update()
    {
        CalculationDistance();
        // Two or more beams held at the same time combine into one high-energy output.
        if (WaveCubes.Count >= 2)
        {
            print("高能粒子");
            HParticleOn();
        }
        SetLengthByEnergy();

        if (ReflectCD > 0)
        {
            ReflectCD -= Time.deltaTime;
        }
    }
    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Hparticle" || other.tag == "Wave")
        {
            // OnTriggerStay fires on every physics step, so a beam that is already tracked returns
            // here instead of being added again.
            for (int i = 0; i < WaveCubes.Count; i++)
            {
                if (WaveCubes[i] == other.transform.parent.gameObject)
                {
                    return;
                }
            }
            WaveCubes.Add(other.transform.parent.gameObject);
            // Setting InMirror stops WaveParticle.Update from easing the passage back to full
            // length while the mirror sets its length.
            other.transform.parent.parent.GetComponent<WaveParticle>().InMirror = true;
            if (ReflectCD <= 0)
            EventCenter.Broadcast(EventType.AudioReflect);
            // The cooldown resets for every newly added beam, whether or not the sound played.
            ReflectCD = 2; 
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Hparticle" || other.tag == "Wave")
        {
            WaveCubes.Remove(other.transform.parent.gameObject);
            // Clearing InMirror lets WaveParticle grow the beam back to its full length.
            other.transform.parent.parent.GetComponent<WaveParticle>().InMirror = false;
        }
    }
    private void HParticleOn()
    {
        // For example, Energys {2,0,3,0} with HparticleDir 3 becomes {0,0,0,5}.
        for (int i = 0; i < 4; i++)
        {
            if (i != HparticleDir)
            {
                Energys[HparticleDir] += Energys[i];
                Energys[i] = 0;
            }
        }
    }
    private void CalculationDistance()
    {
        for (int i = 0; i < WaveCubes.Count; i++)
        {
            int dirIndex;
            // A dot product above 0.5 matches the beam's travel direction to the mirror's forward,
            // left or right. Any beam that matches none of these counts as back.
            if (Vector3.Dot(WaveCubes[i].transform.forward, transform.forward) > 0.5f)
            {
                dirIndex = 0;
            }
            else if (Vector3.Dot(WaveCubes[i].transform.forward, -transform.right) > 0.5f)
            {
                dirIndex = 1;
            }
            else if (Vector3.Dot(WaveCubes[i].transform.forward, transform.right) > 0.5f)
            {
                dirIndex = 2;
            }
            else
            {
                dirIndex = 3;
            }
            float distance = Vector3.Distance(transform.position, WaveCubes[i].transform.position);
            // A beam farther away than its full length no longer reaches the mirror. It is
            // removed, and the rest of the list is skipped for this frame.
            if (distance > WaveCubes[i].GetComponentInParent<WaveParticle>().passagelength)
            {
                WaveCubes.RemoveAt(i);
                return;
            }
            // Cuts the incoming passage so it ends at the mirror surface, half a unit from the
            // centre.
            WaveCubes[i].GetComponentInChildren<WavePassage>().length = distance - 0.5f;
            // The leftover energy is the unused length plus one. For example, passagelength 5 at
            // distance 3 gives 3.
            float tempEnergy = WaveCubes[i].GetComponentInParent<WaveParticle>().passagelength - distance + 1;
            bool isWave = WaveCubes[i].GetComponentInChildren<WavePassage>().IsWave;
            // The side mapping is: a beam moving forward leaves by the left (1), moving left
            // leaves by the front (0), moving right leaves by the back (3), and moving back leaves
            // by the right (2).
            if (dirIndex == 0)
            {
                Energys[1] += tempEnergy;
                IsWaving[1] = isWave;
            }
            if (dirIndex == 1)
            {
                Energys[0] += tempEnergy;
                IsWaving[0] = isWave;
            }
            if (dirIndex == 2)
            {
                Energys[3] += tempEnergy;
                IsWaving[3] = isWave;
            }
            if (dirIndex == 3)
            {
                Energys[2] += tempEnergy;
                IsWaving[2] = isWave;
            }

        }
    }
    private void SetLengthByEnergy()
    {
        for (int i = 0; i < 4; i++)
        {
            if (Energys[i] > 0)
            {
                // The length eases toward the energy value at a rate of 3 per second. Energy is
                // cleared every frame, so it has to be recalculated every frame.
                passages[i].length = Mathf.Lerp(passages[i].length, Energys[i], 3 * Time.deltaTime);
                passages[i].IsWave = IsWaving[i];
                passages[i].gameObject.SetActive(true);
                passages[i].trigger.enabled = true;
                passages[i].IsOff = false;
                Energys[i] = 0;
            }
            else
            {
                // A passage with no energy keeps its object active but has its trigger turned off.
                // WavePassage stops its particles and audio while IsOff is set.
                passages[i].IsOff = true;
                passages[i].trigger.enabled = false;
                Energys[i] = 0;
            }

        }
    }

}
