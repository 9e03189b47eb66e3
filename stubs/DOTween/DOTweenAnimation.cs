// Stand-in for DOTween's DOTweenAnimation component: moves its RectTransform's anchoredPosition
// between where it starts and endValue, forwards or backwards.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public Vector2 endValue;
        public float duration = 1;
        RectTransform rect;
        Vector2 startValue;
        float position;
        int direction;

        /// <summary>
        /// Awake only records the start; nothing moves until a play call, unlike DOTween, where
        /// autoPlay starts it.
        /// </summary>
        void Awake()
        {
            rect = GetComponent<RectTransform>();
            startValue = rect.anchoredPosition;
        }

        public void DOPlay()
        {
            direction = 1;
        }

        public void DOPlayForward()
        {
            direction = 1;
        }

        public void DOPlayBackwards()
        {
            direction = -1;
        }

        public void DORewind()
        {
            direction = 0;
            position = 0;
            rect.anchoredPosition = startValue;
        }

        void Update()
        {
            if (direction == 0)
            {
                return;
            }
            position = Math.Clamp(position + direction * Time.deltaTime / duration, 0, 1);
            rect.anchoredPosition = startValue + (endValue - startValue) * position;
            if (position == 0 || position == 1)
            {
                direction = 0;
            }
        }
    }
}
