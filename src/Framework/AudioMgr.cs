using UnityEngine;

namespace Framework
{
/// <summary>
/// Plays music and sound clips from the "bgm" and "triggerclip" bundles, driven by events.
/// </summary>
public class AudioMgr : Mgr
{
    AudioSource globalBGM;
    AudioSource effects;
    public AudioMgr(MainProgram gameMain) : base(gameMain)
    { }

    public override void Awake()
    {
        MainProgram.Instance.eventMgr.AddListener<string>("effectTrigger",effectTrigger);

        MainProgram.Instance.eventMgr.AddListener<string>("PlayBGM", PlayBGM);
        MainProgram.Instance.eventMgr.AddListener("StopBGM", StopBGM);


    }
    public override void Initialize()
    {
    }
  
    /// <summary>
    /// The sources are looked up by object name on first use; objects named "global" and "effects"
    /// must exist in the scene by then.
    /// </summary>
    public void effectTrigger(string name)
    {
        FindGlobalBGM();
        if (effects == null)
        {
            effects = GameObject.Find("effects").GetComponent<AudioSource>();
        }
        effects.clip = (AudioClip)(MainProgram.Instance.aBloaderMgr.getAsset("triggerclip", name));
        effects.Play();
    }
    /// <summary>
    /// Looks the music source up on first use, as effectTrigger does. The control words still go
    /// on to a bundle lookup, which logs an error and returns when no clip of that name exists.
    /// </summary>
    public void PlayBGM(string name)
    {
        FindGlobalBGM();
        // 暂停/停止操作（可选）
        if (name == "pause")
        {
            globalBGM.Pause();
        }
        else if (name == "stop")
        {
            globalBGM.Stop();
        }
        else if (name == "unpause")
        {
            globalBGM.UnPause();
        }

        var obj = MainProgram.Instance.aBloaderMgr.getAsset("bgm", name);
        if (obj == null)
        {
            return;
        }

        globalBGM.clip = (AudioClip)obj;
        globalBGM.Play();
    }

    // 停止BGM
    public void StopBGM()
    {
        FindGlobalBGM();
        globalBGM.Stop();
    }

    private void FindGlobalBGM()
    {
        if (globalBGM == null)
        {
            globalBGM = GameObject.Find("global").GetComponent<AudioSource>();
        }
    }
}
}
