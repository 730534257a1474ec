using TMPro;
using UnityEngine;

/// <summary>
/// Holds no fields and no behaviour of its own.
/// </summary>
public class TMPcontroller : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

}
