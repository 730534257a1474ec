using Framework;
using UnityEngine;
/// <summary>
/// Holds the onClick entry point for a UI button.
/// </summary>
public class startcontent : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void onClick()
    {

    }

}
