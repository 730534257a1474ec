using Framework;
using UnityEngine;

public class JumpPlatForm : MonoBehaviour
{
    private BoxCollider2D boxCollider2D;
    // Start is called before the first frame update
    void Start()
    {
        boxCollider2D = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Needs a solid collision, not a trigger. Every new contact fires "platformJump" and the sound
    /// again.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            MainProgram.Instance.eventMgr.TriggerEvent("platformJump");
            MainProgram.Instance.audioMgr.effectTrigger("power_point2");
        }
    }
}
