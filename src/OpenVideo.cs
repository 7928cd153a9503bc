/*
 * Plays the video found in its children, fades a child image to black near the end, then loads
 * scene 0. It also stores openVideo, which GameController checks before sending the player here
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 在打开场景0时，通过视频场景开场视频过后切换到场景1，以后不再显示此视频
/// </summary>
public class OpenVideo : MonoBehaviour
{
    private VideoPlayer video;
    private bool IsShowing;
    Image image;
    private void Awake()
    {
        image = GetComponentInChildren<Image>();
        video = GetComponentInChildren<VideoPlayer>();
    }
    private void Start()
    {
        StartCoroutine(PlayVideo());
    }
    IEnumerator PlayVideo()//统一视频播放结果
    {
        if (video == null)
        {
            Debug.Log("视频丢失");
        }
        else
        {
            if (!video.isPlaying)
            {
                video.Play();
            }
            Debug.Log(video.clip.length);
            // Both Invokes are scheduled after this half-second wait, so for a 10 s clip the fade
            // begins 9.5 s and scene 0 loads 10.5 s after Start.
            yield return new WaitForSeconds(0.5f);
            Invoke("ShowBlack", (float)video.clip.length - 1);
            Invoke("LoadMainScene", (float)video.clip.length);
            PlayerPrefs.SetInt("openVideo", 1);
        }
        yield return null;
    }
    public void LoadMainScene()
    {
        SceneManager.LoadSceneAsync(0);
    }
    /// <summary>
    /// 在视频结尾显示过度面板
    /// </summary>
    private void ShowBlack()
    {
        IsShowing = true;
    }
    private void Update()
    {
        if (IsShowing)
        {
            // Alpha closes about 8% of the remaining gap per frame at 60 fps, approaching 1.
            image.color = new Color(0, 0, 0, Mathf.Lerp(image.color.a, 1, 5 * Time.deltaTime));
        }
    }
}
