/*
 * On any collision this shows ob and removes this blocker if humanRate reaches need (for example,
 * need 20 with humanRate 20); leaving hides ob.
 */
using UnityEngine;

public class checkRate : MonoBehaviour
{
    public Data data;
    public float need;

    public GameObject ob;
    public void check()
    {
        if (data.humanRate >= need)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision) {

        check();
        ob.SetActive(true);

    }

    private void OnCollisionExit2D(Collision2D collision) {
        ob.SetActive(false);
    }

}
