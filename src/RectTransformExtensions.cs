/*
 * Extension helpers for RectTransform: SetHeight changes only the height in sizeDelta and keeps
 * the width, and SetPositionOfPivot sets the pivot.
 */
using UnityEngine;

namespace RALNEDEX
{
    public static class RectTransformExtensions
    {
        public static void SetHeight(this RectTransform rectTransform, float height)
        {
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
        }

        public static void SetPositionOfPivot(this RectTransform rectTransform, Vector2 pivot)
        {
            rectTransform.pivot = pivot;
        }
    }
}
