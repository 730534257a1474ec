using System.Collections;
using System.Collections.Generic;
using Framework;
using UnityEngine;

public class CharacterController : MonoBehaviour
{
    private Rigidbody2D rb;
    private Animator animator;

    public float moveSpeed = 5f;
    public float jumpForce = 3f;

    public float fallForce = 3f;

    private bool isVerticalMoving = false;
    private float originalSpeed;

    void Awake()
    {
        MainProgram.Instance.eventMgr.AddListener("getHurt", getHurt);
        originalSpeed = moveSpeed;
    }
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();

        transform.localScale = new Vector3(1, 1, 1);

        // Gravity is off, so vertical motion comes only from the arrow keys. The body never falls
        // on its own.
        rb.gravityScale = 0;
        rb.freezeRotation = true;
    }

    // Update is called once per frame
    void Update()
    {
        MoveControl();
        AnimatorState();
    }

    void MoveControl()
    {

        float horizontal = Input.GetAxisRaw("Horizontal");
        float vertical = 0f;

        // Up wins when Up and Down are held together.
        if (Input.GetKey(KeyCode.UpArrow))
        {
            vertical = 1f;
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            vertical = -1f;
        }

        // Velocity is overwritten every frame. With the defaults, Up gives y = 3, Down gives y =
        // -3, and no key gives 0.
        rb.velocity = new Vector2(horizontal * moveSpeed, vertical * (vertical > 0 ? jumpForce : fallForce));

        if (horizontal > 0)
        {
            transform.localScale = new Vector3(1f, 1f, 1f); // 向右翻转
        }
        else if (horizontal < 0)
        {
            transform.localScale = new Vector3(-1f, 1f, 1f); // 向左翻转
        }
    }

    void AnimatorState()
    {
        isVerticalMoving = Mathf.Abs(rb.velocity.y) > 0.1f;
        animator.SetBool("jump", isVerticalMoving);

        // 如果人物发生上下移动，向下位移或者向上位移的状态会立刻影响纵轴值影响动画
        if (isVerticalMoving)
        {
            if (rb.velocity.y > 0f)
            {
                // Upward speed is rounded before reaching the animator (2.6 becomes 3). Downward
                // speed is passed as is.
                animator.SetFloat("y_velocity", Mathf.RoundToInt(rb.velocity.y)); // 将数值取整
            }
            else
            {
                animator.SetFloat("y_velocity", rb.velocity.y);
            }
        }

        bool isHorizontalMoving = Mathf.Abs(rb.velocity.x) > 0.1f;
        animator.SetBool("walk", isHorizontalMoving);

    }
    void getHurt()
    {
        StartCoroutine(hurt());
    }
    IEnumerator hurt()
    {
        float duration = 0;
        // Rewrites moveSpeed every frame for about 5 s, so any other change during that time is
        // overwritten. Example: 5 becomes 2.5, then returns to 5. The speed to restore is taken
        // once in Awake, so a hurt that comes during another also ends at 5.
        while (duration <= 5f)
        {
            moveSpeed = originalSpeed * 0.5f;
            duration += Time.deltaTime;
            yield return null;
        }
        moveSpeed = originalSpeed;
    }
}
