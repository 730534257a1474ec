using Framework;
using TMPro;
using UnityEngine;

public class beanCounter : MonoBehaviour
{
    public int beanCount = 0;
    /// <summary>
    /// Beans needed before baking raises "archiveGoal".
    /// </summary>
    public int goal = 2;
    public TextMeshProUGUI countText;

    void Awake()
    {
        MainProgram.Instance.eventMgr.AddListener<int>("updateBeanCount", updateBeanCount);
        MainProgram.Instance.eventMgr.AddListener("resetBeanCount", resetBeanCount);
    }

    private void updateBeanCount(int count)
    {
        beanCount += count;
        countText.text = beanCount.ToString();
    }

    /// <summary>
    /// Baking uses up every bean; with the goal reached the level can end.
    /// </summary>
    private void resetBeanCount()
    {
        if (beanCount >= goal)
        {
            MainProgram.Instance.eventMgr.TriggerEvent("archiveGoal");
        }
        beanCount = 0;
        countText.text = beanCount.ToString();
    }
}
