/*
 * Helpers on RectTransform that change one value at a time: the anchored position's x or y, the
 * horizontal anchor, and the bottom or top edge offset. Setting both edge offsets to the same value
 * slides the element vertically by that amount.
 */
using UnityEngine;

namespace Extensions.UnityEngine
{
    public static class RectTransformExtensions
    {
        public static void SetPosX(this RectTransform rectTransform, float x)
        {
            rectTransform.anchoredPosition = new Vector2(x, rectTransform.anchoredPosition.y);
        }

        public static void SetPosY(this RectTransform rectTransform, float y)
        {
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, y);
        }

        /// <summary>
        /// Pone anchorMin.x y anchorMax.x a x (0.5 ancla al centro horizontal del padre).
        /// </summary>
        public static void SetAnchorX(this RectTransform rectTransform, float x)
        {
            rectTransform.anchorMin = new Vector2(x, rectTransform.anchorMin.y);
            rectTransform.anchorMax = new Vector2(x, rectTransform.anchorMax.y);
        }

        /// <summary>
        /// Offset del borde inferior respecto a sus anclas (offsetMin.y).
        /// </summary>
        public static void SetBottomMargin(this RectTransform rectTransform, float margin)
        {
            rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, margin);
        }

        /// <summary>
        /// Offset del borde superior respecto a sus anclas (offsetMax.y).
        /// </summary>
        public static void SetTopMargin(this RectTransform rectTransform, float margin)
        {
            rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, margin);
        }
    }
}
