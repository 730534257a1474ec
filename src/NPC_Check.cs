/*
 * Links an NPC asset to a scene object and starts its conversation by raising the enterType event.
 * While the player is inside the trigger, Return starts it if the player's humanRate reaches this
 * object's threshold. Entering the trigger starts it at once when triggerImmediately is set, which
 * also hides the object, or when the NPC is a boss. Two events let other code hide the object; the
 * boss event hides it only for boss NPCs.
 */
using UnityEngine;
using Framework;

public class NPC_Check : MonoBehaviour
{
    public NPC npc;
    [Header("触发对话所需人类值")]
    public float humanRate = 0f;
    public bool canChat = false;
    public Data data;

    public bool triggerImmediately;

    void Awake()
    {
        MainProgram.Instance.eventMgr.AddListener("hideNPC", hideNPC);
        MainProgram.Instance.eventMgr.AddListener("hideNPC_boss", hideNPC_boss);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return) && canChat)
        {
            if (data.humanRate >= humanRate)
            {
                MainProgram.Instance.eventMgr.TriggerEvent<NPC>("enterType", npc);
            }  
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            canChat = true;

            if (triggerImmediately)
            {
                MainProgram.Instance.eventMgr.TriggerEvent<NPC>("enterType", npc);
                hideNPC();
            }
            else if(npc.npcType == NPC.NPCType.boss)
            {
                MainProgram.Instance.eventMgr.TriggerEvent<NPC>("enterType", npc);
            }
        }
    }

    public void hideNPC()
    {
        this.gameObject.SetActive(false);
    }


    public void hideNPC_boss()
    {
        if (npc.npcType == NPC.NPCType.boss)
        {
            this.gameObject.SetActive(false);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            canChat = false;
        }
    }
}
