/*
 * Drives level selection: on first launch it sends the player to the intro video scene, keeps the
 * chosen level in PlayerPrefs under selectedLevel, steps it with A/Q and D/E, eases this object's
 * transform toward the matching camera pose, and starts the level with Space through the canvas.
 * Keys are read only while the pause menu is closed and a 0.1 s cooldown has run out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour //这是一个几乎整个游戏都有用的全局管理器
{
    ManagerVars vars;
    float CD;
    public float speed = 3;
    public int VideoScene = 8; //播放视频场景的索引
    private void Awake()
    {
        // openVideo is stored by OpenVideo once the intro plays; without it the video scene loads,
        // and the rest of Awake still runs.
        if (!PlayerPrefs.HasKey("openVideo"))
        {
            SceneManager.LoadSceneAsync(VideoScene);
        }
        if (!PlayerPrefs.HasKey("selectedLevel"))
        {
            PlayerPrefs.SetInt("selectedLevel", 1);
        }
        vars = ManagerVars.GetManagerVars();
    }
    private void Update()
    {
        if (CD <= 0 && !CanvasController.instance.IsOpen)
        {
            Select();
            ChangeScene();
        }
        // Level n uses cameraPoses[n − 1], e.g. 3 uses index 2; a selection outside 1..Count
        // leaves the camera where it is.
        if (PlayerPrefs.GetInt("selectedLevel") > 0 && PlayerPrefs.GetInt("selectedLevel") <= vars.cameraPoses.Count)
        {
            ChangePos(PlayerPrefs.GetInt("selectedLevel") - 1);
        }

        if (CD > 0)
        {
            CD -= Time.deltaTime;
        }
    }
    /// <summary>
    /// 改变主场景中相机的位置
    /// </summary>
    private void ChangePos(int i)
    {
        transform.position = Vector3.Lerp(transform.position, vars.cameraPoses[i].position, speed * Time.deltaTime);
        transform.rotation = Quaternion.Lerp(transform.rotation, vars.cameraPoses[i].rotation, speed * Time.deltaTime);
    }
    /// <summary>
    /// 转换场景
    /// </summary>
    private void ChangeScene()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            CanvasController.instance.ChangeLevel();
        }
    }
    /// <summary>
    /// 选择哪个关卡
    /// </summary>
    private void Select()
    {
        if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.Q))
        {
            // Selection wraps between 1 and 10, so stepping back from 1 gives 10 and forward from
            // 10 gives 1, whatever the number of camera poses.
            if (PlayerPrefs.GetInt("selectedLevel") == 1)
            {
                PlayerPrefs.SetInt("selectedLevel", 10);
            }
            else
            {
                PlayerPrefs.SetInt("selectedLevel", PlayerPrefs.GetInt("selectedLevel") - 1);
            }
            CD = 0.1f;
        }
        if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.E))
        {
            if (PlayerPrefs.GetInt("selectedLevel") == 10)
            {
                PlayerPrefs.SetInt("selectedLevel", 1);
            }
            else
            {
                PlayerPrefs.SetInt("selectedLevel", PlayerPrefs.GetInt("selectedLevel") + 1);
            }
            CD = 0.1f;
        }
    }
}
