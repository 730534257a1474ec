/*
 * End point: once an archiveGoal event has set canLeave, pressing Z while the player is inside the
 * trigger fires showEnd.
 */
using Framework;
using UnityEngine;

public class barCounter : MonoBehaviour
{
    // Start is called before the first frame update
    private BoxCollider2D boxCollider2D;

    public bool canLeave = false;
    public bool isfetch = false;

    void Awake()
    {
        MainProgram.Instance.eventMgr.AddListener("archiveGoal", archiveGoal);
    }
    void Start()
    {
        // Clears both flags, so an archiveGoal event received between Awake and Start is lost.
        canLeave = false;
        isfetch = false;
        boxCollider2D = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isfetch)
        {
            // Both conditions are needed: standing in the trigger without canLeave does nothing,
            // and neither does pressing Z with canLeave while outside.
            if (Input.GetKeyDown(KeyCode.Z)&&canLeave)
            {
                MainProgram.Instance.eventMgr.TriggerEvent("showEnd");
                Debug.Log("达成目标，结束游戏");
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            isfetch = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            isfetch = false;
        }
    }

    private void archiveGoal()
    {
        canLeave = true;
    }
}
