// Stand-in of Unity's UI, events and event system, of TextMeshPro and of DOTween's fade (not their
// code): components that keep their state, and a fade that the frame loop moves on. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners added at run time; a copied object gets a fresh event.</summary>
    [Serializable]
    public class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> calls = new List<Delegate>();

        public void RemoveAllListeners() => calls.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    /// <summary>Made by the host for a pointer event: where it is and what lies under it.</summary>
    public class PointerEventData
    {
        public Vector2 position;
        public RaycastResult pointerCurrentRaycast;
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : EventSystems.UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : EventSystems.UIBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine
{
    /// <summary>The two conversions, for a screen-space canvas with no camera.</summary>
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}

namespace DG.Tweening
{
    using UnityEngine;

    public enum Ease
    {
        Linear = 1,
    }

    public class Tweener
    {
    }

    public static class TweenExtensions
    {
        /// <summary>Moves the image's alpha to endValue over duration seconds, a step each frame.</summary>
        public static Tweener DOFade(this UnityEngine.UI.Image target, float endValue, float duration)
        {
            var tween = new Tweener();
            float start = target.color.a, elapsed = 0;
            Engine.tickers.Add(() =>
            {
                if (!target) return false;
                elapsed += Time.deltaTime;
                float t = elapsed + 1e-4f >= duration ? 1 : elapsed / duration;
                target.color.a = t < 1 ? start + (endValue - start) * t : endValue;
                return t < 1;
            });
            return tween;
        }

        public static Tweener SetEase(this Tweener t, Ease ease) => t;
    }
}
