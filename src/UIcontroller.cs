using UnityEngine;

public class UIcontroller : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Public entry point that a UI event can call.
    /// </summary>
    public void InputForbit()
    {
    }
}
