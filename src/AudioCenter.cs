/*
 * Plays the game's sound effects and background music through four AudioSource components: one on
 * this object and three on named children, each addressed by its index in Audios. Awake seeds
 * default volume prefs, loads the shared ManagerVars asset and subscribes one handler to each
 * audio event. Each handler puts a fixed clip index from vars.Clips on one source and plays it.
 * Start stops every source and starts the background track, and Update copies the stored volume
 * prefs onto the sources every frame, so the order of Audios must match what the handlers and
 * Update expect.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioCenter : MonoBehaviour
{
    /// <summary>
    /// Index 0 is the background source on this object, 1 is UIAudio, 2 is GameAudio and 3 is
    /// GameAudio2; Awake must add them in exactly this order.
    /// </summary>
    private List<AudioSource> Audios = new List<AudioSource>();
    ManagerVars vars;//资源库
    //流程

    //1.创建组件,收集资源
    private void Awake()
    {

        // Defaults are written only when both keys are missing; if just one exists, GetFloat in
        // Update reads the other as 0.
        if (!PlayerPrefs.HasKey("BGMVolume") && !PlayerPrefs.HasKey("GameVolume"))
        {
            PlayerPrefs.SetFloat("BGMVolume", 1f);//背景声音
            PlayerPrefs.SetFloat("GameVolume", 0.5f);//游戏声音
        }
        // vars must be loaded before any event fires, since every handler reads vars.Clips.
        vars = ManagerVars.GetManagerVars();

        Audios.Add(GetComponent<AudioSource>());
        Audios.Add(transform.Find("UIAudio").GetComponent<AudioSource>());
        Audios.Add(transform.Find("GameAudio").GetComponent<AudioSource>());
        Audios.Add(transform.Find("GameAudio2").GetComponent<AudioSource>());

        // Each event below maps to one handler that picks a source and a clip index.
        EventCenter.AddListener(EventType.AudioOff, PlayAudioOff);
        EventCenter.AddListener(EventType.AudioOn, PlayAudioOn);
        EventCenter.AddListener(EventType.AudioPop, PlayAudioPop);
        EventCenter.AddListener(EventType.AudioTransfer, PlayAudioTransfer);
        EventCenter.AddListener(EventType.AudioReflect, PlayAudioReflect);
        EventCenter.AddListener(EventType.AudioExit, PlayAudioExit);
        EventCenter.AddListener(EventType.AudioPressKey, PlayAudioPressKey);
        EventCenter.AddListener(EventType.AudioRupture, PlayAudioRupture);
        EventCenter.AddListener(EventType.AudioFall, PlayAudioFall);
        EventCenter.AddListener(EventType.AudioPrompt, PlayAudioPrompt);
        EventCenter.AddListener(EventType.AudioWin, PlayAudioWin);

    }


    //2.初始化音乐组件
    private void Start()
    {
        // Stopping every source first means only the background track is sounding after Start.
        foreach (AudioSource audio in Audios)
        {
            audio.Stop();
        }

        PlayBGM();
    }

    private void Update()
    {
        // Volumes are reapplied every frame, so a change to the prefs is heard on the next frame;
        // with GameVolume 0.5, sources 1, 2 and 3 play at 0.5, 0.25 and 0.125.
        Audios[0].volume = PlayerPrefs.GetFloat("BGMVolume");//BGM声音
        Audios[1].volume = PlayerPrefs.GetFloat("GameVolume");//游戏声音
        Audios[2].volume = PlayerPrefs.GetFloat("GameVolume") / 2f;
        Audios[3].volume = PlayerPrefs.GetFloat("GameVolume") / 4f;

    }

    private void LateUpdate()
    {

    }

    /// <summary>
    /// 关闭声音
    /// </summary>
    private void PlayAudioOff()
    {
        // A missing or destroyed source is logged and skipped instead of played.
        if (Audios[1] == null)
        {
            Debug.Log(Audios[1] + "关闭");
            return;
        }
        // Setting a new clip and calling Play restarts this source, cutting off any earlier sound
        // still playing on it.
        Audios[1].clip = vars.Clips[0];
        Audios[1].Play();
    }
    /// <summary>
    /// 打开声音
    /// </summary>
    private void PlayAudioOn()
    {
        if (Audios[1] == null)
        {
            Debug.Log(Audios[1] + "开启");
            return;
        }
        Audios[1].clip = vars.Clips[1];
        Audios[1].Play();
    }
    /// <summary>
    /// 弹出声音
    /// </summary>
    private void PlayAudioPop()
    {
        // Pop and reflect share source 2, so starting one stops the other.
        if (Audios[2] == null)
        {
            Debug.Log(Audios[2] + "弹出");
            return;
        }
        Audios[2].clip = vars.Clips[2];
        Audios[2].Play();
    }
    /// <summary>
    /// 传送声音
    /// </summary>
    private void PlayAudioTransfer()
    {
        // Transfer and prompt share source 3, which plays at a quarter of GameVolume.
        if (Audios[3] == null)
        {
            Debug.Log(Audios[3] + "传送");
            return;
        }
        Audios[3].clip = vars.Clips[3];
        Audios[3].Play();
    }
    /// <summary>
    /// 反射声音
    /// </summary>
    private void PlayAudioReflect()
    {
        if (Audios[2] == null)
        {
            Debug.Log(Audios[2] + "反射");
            return;
        }
        Audios[2].clip = vars.Clips[4];
        Audios[2].Play();
    }
    /// <summary>
    /// 退出声音
    /// </summary>
    private void PlayAudioExit()
    {
        if (Audios[1] == null)
        {
            Debug.Log(Audios[1] + "退出");
            return;
        }
        Audios[1].clip = vars.Clips[5];
        Audios[1].Play();
    }
    /// <summary>
    /// 按键声音
    /// </summary>
    private void PlayAudioPressKey()
    {
        if (Audios[1] == null)
        {
            Debug.Log(Audios[1] + "按键");
            return;
        }
        Audios[1].clip = vars.Clips[6];
        Audios[1].Play();
        Debug.Log("正在播放按键声音！！！！");
    }


    /// <summary>
    /// 播放音乐
    /// </summary>
    private void PlayBGM()
    {
        // An already playing background track is left running rather than restarted.
        if (Audios[0].isPlaying)
        {
            return;
        }
        Audios[0].clip = vars.Clips[7];
        Audios[0].Play();
    }
    /// <summary>
    /// 破裂声音
    /// </summary>
    private void PlayAudioRupture()
    {
        if (Audios[1] == null)
        {
            Debug.Log(Audios[1] + "破裂");
            return;
        }
        Audios[1].clip = vars.Clips[8];
        Audios[1].Play();
    }
    /// <summary>
    /// 摔落声音
    /// </summary>
    private void PlayAudioFall()
    {
        if (Audios[1] == null)
        {
            Debug.Log(Audios[1] + "摔落");
            return;
        }
        Audios[1].clip = vars.Clips[9];
        Audios[1].Play();
    }
    /// <summary>
    /// 提示声音
    /// </summary>
    private void PlayAudioPrompt()
    {
        if (Audios[3] == null)
        {
            Debug.Log(Audios[3] + "提示");
            return;
        }
        Audios[3].clip = vars.Clips[12];
        Audios[3].Play();
    }
    /// <summary>
    /// 胜利
    /// </summary>
    private void PlayAudioWin()
    {
        if (Audios[1] == null)
        {
            Debug.Log(Audios[1] + "获胜");
            return;
        }
        Audios[1].clip = vars.Clips[13];
        Audios[1].Play();
    }
}
/*
0.CloseClip音效
1.OpenClip音效
2.PopClip音效
3.TransferClip音效
4.ReflectClip音效
5.ExitClip音效
6.PressKeyClip音效
7.BGM音效
8.RuptureClip音效
9.FallClip音效
10.TimeClip音效
11.BreakClip音效
12.PromptClip音效
13.WinClip音效*/
