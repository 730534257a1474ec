using Framework;
using UnityEngine;

public class audioTrigger : MonoBehaviour
{
    private BoxCollider2D boxCollider2D;

    // Start is called before the first frame update
    void Start()
    {
        // OnTriggerEnter2D fires only if this collider or the other one is set as a trigger.
        boxCollider2D = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 碰撞体2D进入触发器
    /// </summary>
    /// <param name="collision">碰到的物体的碰撞信息（Collider2D类型）</param>
    private void OnTriggerEnter2D(Collider2D collision)
    {

    }
}
