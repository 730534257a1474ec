/*
 * Opens the object named dialogue and starts a dialogue graph. This happens when the player enters
 * this trigger, which always starts "intro", or on a triggerstart event carrying a graph name.
 * Leaving the trigger or a triggerend event hides it again.
 */
using Framework;
using UnityEngine;
public class dialogueTrigger : MonoBehaviour
{
    GameObject blank;
    void Awake()
    {
        MainProgram.Instance.eventMgr.AddListener<string>("triggerstart", triggerstart);
        MainProgram.Instance.eventMgr.AddListener("triggerend", triggerend);
    }
    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find only finds active objects, so the dialogue object must be active when
        // Start runs.
        blank = GameObject.Find("dialogue");
    }

    // Update is called once per frame
    void Update()
    {


    }


    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision.CompareTag("Player"))
        {
            blank.SetActive(true);
            Debug.Log("与角色接触");
            MainProgram.Instance.dialogMgr.StartDialogue("intro");
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            blank.SetActive(false);
        }
    }
    void triggerstart(string graphName)
    {
        blank.SetActive(true);
        MainProgram.Instance.dialogMgr.StartDialogue(graphName);
    }
    void triggerend()
    {
        blank.SetActive(false);
    }
}
