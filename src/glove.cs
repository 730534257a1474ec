using Framework;
using UnityEngine;

public class glove : MonoBehaviour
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
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // Order: set glove state, unlock the baker through setSafeState, play the sound, then
            // hide the glove so it is picked up only once.
            MainProgram.Instance.eventMgr.TriggerEvent<bool>("setGloveState", true);
            MainProgram.Instance.eventMgr.TriggerEvent("setSafeState");
            MainProgram.Instance.audioMgr.effectTrigger("glove");
            gameObject.SetActive(false);//可以触发拾取音效
        }
    }
}
