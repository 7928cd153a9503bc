/*
 * Runs one in-scene canvas: a pause menu that fades and slides in and out, a black panel that
 * fades in before each scene change, a prompt panel for text set by other objects, and two volume
 * sliders saved to PlayerPrefs. Awake stores the object in a static field that other scripts call
 * through. Each Update either only fades the transition panel, once a scene change has begun, or
 * toggles and animates the pause menu and refreshes the prompt. Button handlers raise the
 * transition flag and Invoke a loader method by name half a second later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CanvasController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it points at whichever CanvasController woke most recently; Complete
    /// and GameController reach the canvas only through it.
    /// </summary>
    public static CanvasController instance;
    private GameObject back;
    private GameObject back1;
    private Image panel;
    private Text rules;
    private Text prompt;
    private GameObject completeText;
    [HideInInspector]
    public bool IsOpen;
    [HideInInspector]
    public bool Prompt;
    /// <summary>
    /// Set once by Complete; afterwards Escape no longer toggles IsOpen, so the menu stays open
    /// with the continue button hidden.
    /// </summary>
    private bool complete;
    [HideInInspector]
    public bool Isshowback1;
    List<Button> buttons = new List<Button>();
    List<Slider> sliders = new List<Slider>(); //声音控制
    string Str;
    private void Awake()
    {
        instance = this;
        back = transform.Find("Image").gameObject;
        back1 = transform.Find("Image (1)").gameObject;
        panel = transform.Find("panel").GetComponent<Image>();
        completeText = transform.Find("buttons/complete").gameObject;
        rules = back.GetComponentInChildren<Text>();
        prompt = panel.GetComponentInChildren<Text>();
        // The add order fixes the indices used elsewhere: 0 continue, 1 restart, 2 home, 3 camera
        // reset, 4 player-centre toggle; the parent of buttons[0] is moved as the whole menu
        // container.
        buttons.Add(transform.Find("buttons/continue").GetComponent<Button>());
        buttons.Add(transform.Find("buttons/restart").GetComponent<Button>());
        buttons.Add(transform.Find("buttons/home").GetComponent<Button>());
        buttons.Add(transform.Find("buttons/setCamera").GetComponent<Button>());
        buttons.Add(transform.Find("buttons/playerCenter").GetComponent<Button>());
        buttons[0].onClick.AddListener(IsContinue); //继续
        buttons[1].onClick.AddListener(Restart);//重开
        buttons[2].onClick.AddListener(Home);//返回主场景或退出
        buttons[3].onClick.AddListener(SetCamera);//复位相机
        buttons[4].onClick.AddListener(PlayerCenter);//设置相机中心为玩家

        sliders.Add(transform.Find("buttons/BGMVolume").GetComponent<Slider>()); //背景音乐大小
        sliders.Add(transform.Find("buttons/GameVolume").GetComponent<Slider>());//游戏音效大小
    }


    public CanvasController GetCanvas()
    {
        return instance;
    }

    private void Start()
    {
        // GetFloat yields 0 for a missing key, so on a first run both sliders start at 0 or their
        // minimum.
        sliders[0].value = PlayerPrefs.GetFloat("BGMVolume");
        sliders[1].value = PlayerPrefs.GetFloat("GameVolume");
        // Listeners are attached after the saved values are assigned, so loading them does not
        // fire ChangeVolume and write them straight back.
        for (int i = 0; i < sliders.Count; i++)
        {
            sliders[i].onValueChanged.AddListener(ChangeVolume);
        }//控制音量
        IsOpen = false;
        complete = false;
        back.SetActive(false);
        buttons[0].transform.parent.localPosition = new Vector3(0, 500f, 0);
        back1.SetActive(false);
        panel.gameObject.SetActive(false);
        completeText.GetComponent<Text>().text = "——— 暂停 ———";

    }

    private void Update()
    {
        if (Isshowback1)
        {
            ShowBack1();
            return;
        }
        if (Input.GetKeyDown(KeyCode.Escape) && !complete)
        {
            IsOpen = !IsOpen;
        }
        if (IsOpen)
        {
            Stop();
        }
        else
        {
            Continue();
        }
        ShowPrompt();
    }
    /// <summary>
    /// 游戏暂停界面
    /// </summary>
    public void Stop()
    {
        back.SetActive(true);
        foreach (Button b in buttons)
        {
            b.gameObject.SetActive(true);
        }
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            buttons[3].gameObject.SetActive(false);
            buttons[4].gameObject.SetActive(false);
        }
        if (complete)
        {
            buttons[0].gameObject.SetActive(false);
            completeText.GetComponent<Text>().text = "—— 关卡完成 ——";
        }
        // Each frame closes 5 × deltaTime of the gap, about 8% at 60 fps, so alpha goes from 0 to
        // roughly 0.04 in the first frame and only approaches 0.5.
        back.GetComponent<Image>().color = new Color(0, 0, 0, Mathf.Lerp(back.GetComponent<Image>().color.a, 0.5f, 5 * Time.deltaTime));
        rules.color = new Color(1, 1, 1, Mathf.Lerp(rules.color.a, 1, 5 * Time.deltaTime));
        buttons[0].transform.parent.localPosition = Vector3.Lerp(buttons[0].transform.parent.localPosition, new Vector3(0, 50f, 0), 5 * Time.deltaTime);
    }
    /// <summary>
    /// 游戏尚未暂停
    /// </summary>
    public void Continue()
    {
        back.GetComponent<Image>().color = new Color(0, 0, 0, Mathf.Lerp(back.GetComponent<Image>().color.a, 0f, 5 * Time.deltaTime));
        rules.color = new Color(1, 1, 1, Mathf.Lerp(rules.color.a, 0, 5 * Time.deltaTime));
        buttons[0].transform.parent.localPosition = Vector3.Lerp(buttons[0].transform.parent.localPosition, new Vector3(0, 500f, 0), 5 * Time.deltaTime);
        // The lerp never lands exactly on 500, so the menu is deactivated once within 1 unit; from
        // a 450-unit gap at 60 fps that takes about 70 frames, roughly 1.2 s.
        if ((buttons[0].transform.parent.localPosition - new Vector3(0, 500f, 0)).magnitude < 1)
        {
            back.SetActive(false);
            foreach (Button b in buttons)
            {
                b.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 继续
    /// </summary>
    public void IsContinue()
    {
        EventCenter.Broadcast(EventType.AudioPressKey);
        IsOpen = false;
    }
    /// <summary>
    /// 重开
    /// </summary>
    public void Restart()
    {
        EventCenter.Broadcast(EventType.AudioPressKey);
        Isshowback1 = true;
        // The 0.5 s delay lets ShowBack1 darken the screen first; Invoke looks up Restart0 by its
        // name string, so the two names must stay in step.
        Invoke("Restart0", 0.5f);
    }
    /// <summary>
    /// 与场景0有关，若为0表示退出游戏，若不为0则返回场景0
    /// </summary>
    public void Home()
    {
        EventCenter.Broadcast(EventType.AudioExit);
        Isshowback1 = true;
        Invoke("Home0", 0.5f); //点完按钮后等一会再切换场景
    }
    /// <summary>
    /// 重置视频等
    /// </summary>
    private void ResetAll()
    {
        // Only reached from Restart0 in scene 0, so a restart there waits through two 0.5 s delays
        // before ResetAll0 runs.
        Isshowback1 = true;
        Invoke("ResetAll0", 0.5f);
    }
    public void Complete()
    {
        if (complete)
        {
            return;
        }
        int index = SceneManager.GetActiveScene().buildIndex;
        // The key is built from the build index, e.g. index 3 writes level3 = 1.
        PlayerPrefs.SetInt("level" + index.ToString(), 1);
        complete = true;
        EventCenter.Broadcast(EventType.AudioWin);
        IsOpen = true;
    }
    /// <summary>
    /// 换场景中的加载界面
    /// </summary>
    public void ChangeLevel()
    {
        EventCenter.Broadcast(EventType.AudioPressKey);
        Isshowback1 = true;
        Invoke("ChangeLevel0", 0.5f);
    }
    /// <summary>
    /// 换场景中的过度面板
    /// </summary>
    private void ShowBack1()
    {
        back1.SetActive(true);
        // Alpha closes about 8% of the gap per frame at 60 fps, reaching roughly 0.93 when the 0.5
        // s Invoke starts the load.
        back1.GetComponent<Image>().color = new Color(0, 0, 0, Mathf.Lerp(back1.GetComponent<Image>().color.a, 1, 5 * Time.deltaTime));
    }
    private void ChangeLevel0()
    {
        // The stored selection is used directly as a build index, so level n must sit at build
        // index n.
        SceneManager.LoadSceneAsync(PlayerPrefs.GetInt("selectedLevel"));
    }
    private void ResetAll0()
    {
        // DeleteAll also removes openVideo, selectedLevel, volumes and completion marks, so scene
        // 0's GameController sends the player to the video scene again.
        PlayerPrefs.DeleteAll();
        SceneManager.LoadSceneAsync(0);
    }
    private void Home0()
    {
        // In scene 0 home means quit; clearing openVideo makes GameController show the intro video
        // again on the next launch. LoadScene below still runs whenever Quit returns, as it does
        // in the editor.
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            PlayerPrefs.DeleteKey("openVideo");
            PlayerPrefs.DeleteKey("firstOpen");
            Application.Quit();
        }
        SceneManager.LoadScene(0);
    }
    private void Restart0()
    {
        int index = SceneManager.GetActiveScene().buildIndex;
        if (index == 0)
        {
            ResetAll();
            return;
        }

        SceneManager.LoadSceneAsync(index);
    }
    private void SetCamera()
    {
        EventCenter.Broadcast(EventType.AudioPressKey);
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraMove>().ResetPos();
    }
    /// <summary>
    /// 设置playerprefab中相机的中心
    /// </summary>
    private void PlayerCenter()
    {
        // A missing key reads as 0, so the first press stores 1; each press flips between 0 and 1.
        if (PlayerPrefs.GetInt("playerCenter") == 1)
        {
            PlayerPrefs.SetInt("playerCenter", 0);
        }
        else
        {
            PlayerPrefs.SetInt("playerCenter", 1);
        }
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            return;
        }
        SetCamera();
    }
    public void ShowText(string str)
    {
        Prompt = true;
        Str = str;
    }
    public void HideText()
    {
        Prompt = false;
    }
    private void ShowPrompt()
    {
        if (Prompt)
        {
            // The panel is activated here but never deactivated by this class; hiding relies on
            // the Animator's IsShow transition.
            panel.gameObject.SetActive(true);
            prompt.text = Str;
            panel.GetComponent<Animator>().SetBool("IsShow", true);
            return;
        }
        panel.GetComponent<Animator>().SetBool("IsShow", false);
    }
    /// <summary>
    /// 更改音量，设置PlayerPrefabs中背景声音大小，游戏声音大小
    /// </summary>
    public void ChangeVolume(float i)
    {
        PlayerPrefs.SetFloat("BGMVolume", sliders[0].value);
        PlayerPrefs.SetFloat("GameVolume", sliders[1].value);
    }

}
