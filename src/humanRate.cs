using Framework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Humanity bar, filled from Data.humanRate on a 0 to 100 scale.
/// </summary>
public class humanRate : MonoBehaviour
{
    public Data data;
    public Image bar;

    void Awake()
    {
        MainProgram.Instance.eventMgr.AddListener("updateHumanBar", UpdateBar);
    }

    /// <summary>
    /// 刷新人类值bar
    /// </summary>
    public void UpdateBar()
    {
        // setExtra runs first so humanRate is recalculated before it is read.
        data.setExtra();
        // A humanRate of 50 gives a fill of 0.5.
        bar.fillAmount = data.humanRate/100;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
