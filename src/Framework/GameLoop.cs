/*
 * A singleton MonoBehaviour that persists across scenes, creates the Player, and hands an NPC to
 * the turn state machine when "enterType" fires. Instance finds an existing GameLoop or creates
 * one. Awake keeps the first instance, destroys later copies before they register listeners, and
 * marks the survivor DontDestroyOnLoad.
 */
using Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Framework
{
public class GameLoop : MonoBehaviour
{
    public static GameLoop _instance;
    public static GameLoop Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindAnyObjectByType<GameLoop>();
                if (_instance == null)
                {
                    GameObject singletonObj = new GameObject("GameLoop");
                    _instance = singletonObj.AddComponent<GameLoop>();
                }
            }
            return _instance;
        }
    }
    public Player cha;

    public GameObject start;
    public GameObject win;

    public GameObject typing;
    public TurnFSMManager turnFSMManager;
    public string testSceneName = "TestScene"; // 测试场景名称
    public Data data;
    public NPC friend;
    void Awake()
    {
        if (_instance == null)
        {
            _instance=this;
        }
        else if (_instance != this)
        {
            Debug.LogWarningFormat("There is more than one {0} in the scene，auto inactive the copy one.", typeof(GameLoop).ToString());
            Destroy(gameObject);
                // Returning here stops a copy from registering showEnd and enterType a second
                // time.
                return;
        }

        cha = new Player("player");
        MainProgram.Instance.eventMgr.AddListener("showEnd",showEnd);
        DontDestroyOnLoad(this.gameObject);


        MainProgram.Instance.eventMgr.AddListener<NPC>("enterType",enterType);
      

    }

    void Start()
    {
       
    }

   
    void Update()
    {
        
    }
    void showEnd()
    {
        win.SetActive(true);
    }

    public void enterType(NPC npc)
    {

        // The effect plays through AudioMgr directly. npc is then set before InitGlobalData and
        // the switch to TurnStartState, and typing is shown last.
        MainProgram.Instance.audioMgr.effectTrigger("进入对战");
        turnFSMManager.npc = npc;
        turnFSMManager.InitGlobalData();
        turnFSMManager.SwitchState(turnFSMManager.TurnStartState);
        typing.SetActive(true);

    }
}
}
