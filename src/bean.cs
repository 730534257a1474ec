/*
 * Collectible bean. While the player overlaps its trigger, pressing F adds 1 through the
 * updateBeanCount event, plays a sound and deactivates the object.
 */
using Framework;
using UnityEngine;

public class bean : MonoBehaviour
{
    // Start is called before the first frame update
    private BoxCollider2D boxCollider2D;

    /// <summary>
    /// Start resets this to false, so an inspector value has no effect at start.
    /// </summary>
    [SerializeField] private bool isfetch = false;

    void Start()
    {
        boxCollider2D = GetComponent<BoxCollider2D>();
        isfetch = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (isfetch)
        {
            if (Input.GetKeyDown(KeyCode.F))
            {
                MainProgram.Instance.eventMgr.TriggerEvent<int>("updateBeanCount", 1);
                MainProgram.Instance.audioMgr.effectTrigger("poka01");
                // Deactivating stops Update, so one bean is counted only once unless something
                // reactivates it.
                gameObject.SetActive(false);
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
}
