/*
 * Shows or hides each child object depending on whether its equipment is in the player's bag.
 * Children are gathered in Start, and UpdateActive runs again on every enable so the display
 * follows later bag changes.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class CheckHasEquip : MonoBehaviour
{
    public Data data;
    public List<GameObject> equips;
    // Start is called before the first frame update
    void Start()
    {
        foreach (Transform item in this.transform)
        {
            equips.Add(item.gameObject);
        }

        UpdateActive();
    }
    private void OnEnable()
    {
        UpdateActive();
    }
    public void UpdateActive()
    {
        foreach (var item in equips)
        {
            // Every entry needs an AddEquip component; a child stays visible only while the bag
            // holds that same equipment asset.
            if (data.equipmentBag.Contains(item.GetComponent<AddEquip>().equip))
            {
                item.SetActive(true);
            }
            else item.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
