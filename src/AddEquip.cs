using UnityEngine;

public class AddEquip : MonoBehaviour
{

    /// <summary>
    /// The asset CheckHasEquip looks for in Data.equipmentBag.
    /// </summary>
    public equipment equip;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
