/*
 * Collects shared materials, effects, camera points, audio clips and clone prefabs in one
 * ScriptableObject asset. GetManagerVars loads that asset by name from a Resources folder, and
 * AudioCenter reads its Clips list by fixed index, so the order of the clips matters.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "CreatManagerVarsContainer")]
public class ManagerVars : ScriptableObject
{
    public List<Material> materials = new List<Material>();
    public List<GameObject> effects = new List<GameObject>();
    public List<Transform> cameraPoses = new List<Transform>();

    public List<AudioClip> Clips = new List<AudioClip>();
    public GameObject PlayerClone;
    public GameObject ClonePoint;

    public static ManagerVars GetManagerVars()
    {
        // Resources.Load returns null if no asset with this name is found under a Resources
        // folder.
        return Resources.Load<ManagerVars>("CreatManagerVarsContainer");
    }
}
