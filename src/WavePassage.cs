/*
 * Drives one beam segment. Each frame it uses IsWave to choose wave or particle mode and tags
 * itself to match, so mirrors and fragile objects can tell the modes apart. It plays the matching
 * particle effect and looping clip, and stretches itself to length along dir. In wave mode it
 * pushes a player inside it along its forward axis. IsOff, which Mirror sets, stops the effects
 * and sound and skips the rest of the update.
 */
using UnityEngine;

public class WavePassage : MonoBehaviour
{
    public bool IsWave;
    /// <summary>
    /// Applied as an acceleration on each physics step, so the player's mass does not matter.
    /// </summary>
    public float force = 15;
    public float length = 5;
    public bool IsOff;

    [HideInInspector]
    public Collider trigger;
    /// <summary>
    /// 0 is forward, 1 left, 2 right, 3 back, and any other value means up.
    /// </summary>
    public int dir;
    MeshRenderer render;
    ManagerVars vars;
    private ParticleSystem[] particles = new ParticleSystem[2];

    private AudioSource audio;
    private void Awake()
    {
        vars = ManagerVars.GetManagerVars();
        for (int i = 0; i < 2; i++)
        {
            // effects[3] becomes particles[0], played in wave mode, and effects[4] becomes
            // particles[1], played in particle mode.
            GameObject eff = Instantiate(vars.effects[3 + i], transform.parent);
            eff.transform.rotation = transform.rotation;
            particles[i] = eff.GetComponentInChildren<ParticleSystem>();
            particles[i].Stop();
        }

        trigger = GetComponent<Collider>();
        audio = GetComponent<AudioSource>();

        if (audio != null)
        {
            // Fully 3D sound that can only be heard within a few units.
            audio.spatialBlend = 1;
            audio.loop = true;
            audio.Stop();
            audio.minDistance = 1;
            audio.maxDistance = 3;
        }
    }

    void Update()
    {

        if (IsOff)
        {
            UnActiveParticle();
            if (audio != null)
            {
                audio.Stop();
            }
            return;
        }
        if (IsWave)
        {
            gameObject.tag = "Wave";
            if (!particles[0].isPlaying)
            {
                particles[0].Play();
            }
            if (particles[1].isPlaying)
            {
                particles[1].Stop();
            }
            if (audio != null)
            {
                // Clips are looked up by EventType's integer value.
                audio.clip = vars.Clips[(int)EventType.AudioWave];
            }
        }
        else
        {
            gameObject.tag = "Hparticle";
            if (!particles[1].isPlaying)
            {
                particles[1].Play();
            }
            if (particles[0].isPlaying)
            {
                particles[0].Stop();
            }
            if (audio != null)
            {
                audio.clip = vars.Clips[(int)EventType.AudioParticle];
            }
        }
        if (audio != null)
        {
            // A length of 0.1 or less counts as no beam. The volume is twice the saved GameVolume,
            // capped at 1, so 0.7 gives 1.
            if (length > 0.1f)
            {
                audio.volume = Mathf.Clamp(PlayerPrefs.GetFloat("GameVolume") * 2, 0, 1);
                if (!audio.isPlaying)
                {
                    audio.Play();
                }
            }
            else
            {
                audio.Stop();
            }
        }

        SetLength();
    }

    void SetLength()
    {
        if (dir == 0)
        {
            // The centre sits half the length beyond the 0.5 edge. With length 4, the passage
            // spans 0.5 to 4.5 along its axis.
            transform.localPosition = new Vector3(0, 0, 0.5f + length / 2);
        }
        else if (dir == 1)
        {
            transform.localPosition = new Vector3(-0.5f - length / 2, 0, 0);
        }
        else if (dir == 2)
        {
            transform.localPosition = new Vector3(0.5f + length / 2, 0, 0);
        }
        else if (dir == 3)
        {
            transform.localPosition = new Vector3(0, 0, -0.5f - length / 2);
        }
        else
        {
            transform.localPosition = new Vector3(0, 0.5f + length / 2, 0);
        }

        transform.localScale = new Vector3(1, 1, length);
        for (int i = 0; i < 2; i++)
        {
            // Particle lifetime grows with length, so a length of 4 gives 1 second.
            particles[i].startLifetime = length * 0.25f;
        }
    }


    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player" && IsWave)
        {
            // IsWaving tells Vacuum not to push the player.
            other.GetComponent<PlayerController>().IsWaving = true;
            other.GetComponent<Rigidbody>().AddForce(transform.forward * force, ForceMode.Acceleration);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            other.GetComponent<PlayerController>().IsWaving = false;
        }
    }

    public void ActiveParticle()
    {
        for (int i = 0; i < 2; i++)
        {
            if (!particles[i].isPlaying)
            {
                particles[i].Play();
            }
        }
    }
    public void UnActiveParticle()
    {
        for (int i = 0; i < 2; i++)
        {
            if (particles[i].isPlaying)
            {
                particles[i].Stop();
            }
        }
    }
}
