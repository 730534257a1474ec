/*
 * Roaster object. Touching it before the safe state is set fires getHurt, which slows the player
 * in CharacterController. After a setSafeState event, which glove sends on pickup, touching it
 * lets the player press Z to fire resetBeanCount with a bake sound.
 */
using Framework;
using UnityEngine;

public class baker : MonoBehaviour
{
    public bool isSave = false; // 默认不安全
    public bool isfetch = false;// 操作或拾取物品

    void Awake()
    {
        MainProgram.Instance.eventMgr.AddListener("setSafeState", setSafeState);
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isfetch)
        {

            if (Input.GetKeyDown(KeyCode.Z))
            {
                Debug.Log("将收集到的咖啡豆变成烘焙版咖啡豆");
                MainProgram.Instance.eventMgr.TriggerEvent("resetBeanCount");
                MainProgram.Instance.audioMgr.effectTrigger("bake");
            }
        }


    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            if (isSave)
            {
                Debug.Log("烘焙机安全可交互");
                // Interaction is armed only on entry, so a player already inside when setSafeState
                // arrives must leave and re-enter.
                isfetch = true;
            }
            else
            {
                MainProgram.Instance.eventMgr.TriggerEvent("getHurt");
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {

        if (collision.gameObject.CompareTag("Player"))
        {

            isfetch = false;
        }

    }

    private void setSafeState()
    {
        isSave = true;
    }
}
