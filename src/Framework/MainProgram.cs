/*
 * Keeps a single MainProgram and has it build the event, asset bundle, audio, dialogue and save
 * managers. A second instance destroys its object in Awake before any manager exists. Managers
 * start in two passes: every manager's Awake runs before any manager's Initialize, and both passes
 * follow list order, so Initialize can rely on all managers having woken. After that, each Unity
 * callback is forwarded to the managers in that same list order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
/// <summary>
/// The start: builds the managers, wakes them in order and passes the frame on to them. Any Awake
/// may ask for Instance first, so the getter makes the object when the scene has none.
/// </summary>
public class MainProgram : MonoBehaviour
{
    private static MainProgram _instance;
    public static MainProgram Instance
    {
        get
        {
            if (_instance == null)
            {
                // An instance already in the scene is preferred. Only when there is none is a new
                // GameObject made, and its Awake runs inside AddComponent while _instance is still
                // null, so it claims the slot itself.
                _instance = FindAnyObjectByType<MainProgram>();
                if (_instance == null)
                {
                    GameObject singletonObj = new GameObject("MainProgram");
                    _instance = singletonObj.AddComponent<MainProgram>();
                }
            }
            return _instance;
        }
    }

    public EventMgr eventMgr;
    public ABloaderMgr aBloaderMgr;
    public AudioMgr audioMgr;
    public DialogueMgr dialogMgr;
    public GameSLMgr gameSLMgr;
    private List<Mgr> mgrs;

    void Awake()
    {
        // 只保留第一个实例
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);

        // 事件管理器最先创建，其余管理器在Awake中注册事件
        eventMgr = new EventMgr(this);
        aBloaderMgr = new ABloaderMgr(this);
        audioMgr = new AudioMgr(this);
        dialogMgr = new DialogueMgr(this);
        gameSLMgr = new GameSLMgr(this);
        mgrs = new List<Mgr> { eventMgr, aBloaderMgr, audioMgr, dialogMgr, gameSLMgr };

        foreach (var mgr in mgrs)
        {
            mgr.Awake();
        }
        foreach (var mgr in mgrs)
        {
            mgr.Initialize();
        }
    }

    void Update()
    {
        foreach (var mgr in mgrs)
        {
            mgr.Update();
        }
    }

    void FixedUpdate()
    {
        foreach (var mgr in mgrs)
        {
            mgr.FixedUpdate();
        }
    }

    void OnDestroy()
    {
        // A duplicate returns from Awake before mgrs is set, so it has nothing to release.
        if (mgrs == null) return;
        foreach (var mgr in mgrs)
        {
            mgr.Release();
        }
    }
}
}
