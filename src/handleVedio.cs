/*
 * Wraps the VideoPlayer on this object with play, pause and stop controls, and quits the
 * application when the video reaches its end. The end handler is attached in Start and detached in
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.Video;

public class handleVedio : MonoBehaviour
{
    private VideoPlayer vp;

    void Start()
    {
        vp = GetComponent<VideoPlayer>();
        // 绑定视频播放结束事件（核心：触发退出游戏）
        vp.loopPointReached += OnVideoPlayEnd;
    }

  
    private void OnVideoPlayEnd(VideoPlayer videoPlayer)
    {
        Debug.Log("视频播放完毕，执行退出游戏");
        // 注意：编辑器里Application.Quit无效，打包后生效
        Application.Quit();
    }

   
    private void OnDestroy()
    {
        if (vp != null)
        {
            vp.loopPointReached -= OnVideoPlayEnd;
        }
    }

   
    public void PlayVideo()
    {
        if (!vp.isPlaying)
        {
            vp.Play();
        }
    }

    
    public void PauseVideo()
    {
        if (vp.isPlaying)
        {
            vp.Pause();
        }
    }

    
    public void StopVideo()
    {
        // Stopping and then setting frame 0 rewinds to the first frame.
        vp.Stop();
        vp.frame = 0;
    }
}
