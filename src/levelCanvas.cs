/*
 * Runs a floating level-select sign. At Start it shows the level number and scene name. It reads
 * the saved "level" + number flag and shows either completed or start text, with a matching
 * particle effect and cube material. Each frame it bobs the sign up and down.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class levelCanvas : MonoBehaviour
{
    public int levelInt;
    Text[] texts = new Text[2];
    public float floatRange = 0.25f;

    float s = Mathf.PI * 3 / 2;
    Vector3 startPos;

    ManagerVars vars;
    GameObject particle;
    MeshRenderer cubeRender;

    void Awake()
    {
        vars = ManagerVars.GetManagerVars();
        texts[0] = transform.Find("Text").GetComponent<Text>();
        texts[1] = transform.Find("Text (1)").GetComponent<Text>();
        startPos = transform.position;
        cubeRender = transform.Find("GameObject (1)/Cube").GetComponentInChildren<MeshRenderer>();
    }
    void Start()
    {
        // Guards against a levelInt beyond the number of scenes in build settings. In that case
        // the name text keeps its scene value.
        if (levelInt < SceneManager.sceneCountInBuildSettings)
        {
            texts[0].text = "<" + levelInt.ToString() + ">" + "\n" + levelCanvas.GetSceneNameByBuildIndex(levelInt);
        }
        // A value of 1 means completed. A missing key reads as 0, which counts as not completed.
        if (PlayerPrefs.GetInt("level" + levelInt.ToString()) == 1)
        {
            texts[1].text = "—— 已完成 ——";
            particle = Instantiate(vars.effects[1], transform.position + Vector3.forward * 2, Quaternion.identity, transform);
            cubeRender.material = vars.materials[2];
        }
        else
        {
            texts[1].text = "(按空格以开始)";
            particle = Instantiate(vars.effects[2], transform.position + Vector3.forward * 2, Quaternion.identity, transform);
            cubeRender.material = vars.materials[3];
        }
        particle.GetComponentInChildren<ParticleSystem>().Play();
    }

    void Update()
    {
        s += Time.deltaTime;
        // Because the phase starts at 3π/2, the sign begins floatRange below startPos.
        transform.position = startPos + new Vector3(0, Mathf.Sin(s) * floatRange, 0);
    }
    public static string GetSceneNameByBuildIndex(int buildIndex)
    {
        return GetSceneNameFromScenePath(SceneUtility.GetScenePathByBuildIndex(buildIndex));
    }
    /// <summary>
    /// 通过场景的路径全名获取场景名称。
    /// </summary>
    /// <param name="scenePath">场景的完整路径。</param>
    /// <returns>Name of the scene at the specified path.</returns>
    private static string GetSceneNameFromScenePath(string scenePath)
    {
        // For "Assets/Scenes/Level1.unity", the name starts after the last slash and ends before
        // the last dot, giving "Level1". If there is no slash, the name starts at index 0.
        int sceneNameStart = scenePath.LastIndexOf("/", System.StringComparison.Ordinal) + 1;
        int sceneNameEnd = scenePath.LastIndexOf(".", System.StringComparison.Ordinal);
        int sceneNameLength = sceneNameEnd - sceneNameStart;
        return scenePath.Substring(sceneNameStart, sceneNameLength);
    }


}
