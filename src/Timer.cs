using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Timer : MonoBehaviour
{
    [SerializeField] float minus;
    public TextMeshProUGUI tmp_timer;
    // Start is called before the first frame update
    void Start()
    {
        triggerTimer();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void resetTimer()
    {
        minus = 0;
    }

    public void triggerTimer()
    {
        StartCoroutine(timer());
    }

    IEnumerator timer()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            // Counts whole seconds from Start. resetTimer zeroes the count while this loop keeps
            // running, so the display shows 1 a second later.
            minus++;
            tmp_timer.text = minus.ToString();
        }
    }
}
