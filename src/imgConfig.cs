/*
 * Fades one dialogue image with DOTween: 0.3 s when the object is enabled or disabled, and 0.1 s
 * on set_active events. isCg is fixed in Awake from imgtag, with avater giving false and cg giving
 * true.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.Debug;
using Framework;
using UnityEngine.Events;

public class imgConfig : MonoBehaviour
{
    public DialogManager.imgTag imgtag;
    [SerializeField] public Image image;

    private bool isCg;

    public Ease fadeEase = Ease.Linear;

    private void Awake()
    {
        MainProgram.Instance.eventMgr.AddListener<bool>("set_active", set_active);
        image = GetComponent<Image>();
        isCg = Convert.ToBoolean((int)imgtag);
    }

    private void OnEnable()
    {
        image.DOFade(1, .3f).SetEase(fadeEase);
    }

    private void OnDisable()
    {
        image.DOFade(0, .3f).SetEase(fadeEase);
    }

    public void set_active(bool flag)
    {
        // true shows cg images at full alpha and hides avatars at alpha 0; false does the reverse,
        // so an avatar becomes enabled and fades to 1.
        if (flag) // ac
        {
            image.enabled = isCg; // 立即改变图像显示状态
            image.DOFade((int)imgtag, .1f).SetEase(fadeEase);
        }
        else // deac
        {

            image.enabled = !isCg; // 立即改变图像显示状态
            image.DOFade(Convert.ToInt32(!isCg), .1f).SetEase(fadeEase);

        }

    }



}
