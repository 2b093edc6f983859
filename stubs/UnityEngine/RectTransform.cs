// Stand-in for the Unity engine: RectTransform (anchors, pivot, size and anchored position over a Transform).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_SizeDelta = new Vector2(100f, 100f);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        Rect ParentRect => m_Parent is RectTransform prt ? prt.rect : new Rect(0f, 0f, 0f, 0f);
        Vector2 AnchorReference
        {
            get
            {
                var pr = ParentRect;
                var a = m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
                return pr.position + Vector2.Scale(pr.size, a);
            }
        }

        public Vector2 anchoredPosition
        {
            get => (Vector2)m_LocalPosition - AnchorReference;
            set { var r = AnchorReference + value; localPosition = new Vector3(r.x, r.y, m_LocalPosition.z); }
        }
        public Vector3 anchoredPosition3D
        {
            get { var a = anchoredPosition; return new Vector3(a.x, a.y, m_LocalPosition.z); }
            set { var r = AnchorReference + (Vector2)value; localPosition = new Vector3(r.x, r.y, value.z); }
        }
        public Vector2 sizeDelta { get => m_SizeDelta; set => ChangeRect(() => m_SizeDelta = value); }
        public Vector2 anchorMin { get => m_AnchorMin; set => ChangeRect(() => m_AnchorMin = value); }
        public Vector2 anchorMax { get => m_AnchorMax; set => ChangeRect(() => m_AnchorMax = value); }
        public Vector2 pivot { get => m_Pivot; set => ChangeRect(() => m_Pivot = value); }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot);
            set
            {
                var offset = value - offsetMin;
                var ap = anchoredPosition;
                ChangeRect(() => m_SizeDelta -= offset);
                anchoredPosition = ap + Vector2.Scale(offset, Vector2.one - m_Pivot);
            }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot);
            set
            {
                var offset = value - offsetMax;
                var ap = anchoredPosition;
                ChangeRect(() => m_SizeDelta += offset);
                anchoredPosition = ap + Vector2.Scale(offset, m_Pivot);
            }
        }

        public Rect rect
        {
            get
            {
                var size = Vector2.Scale(ParentRect.size, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
                return new Rect(-Vector2.Scale(m_Pivot, size), size);
            }
        }

        /// <summary>
        /// Unity logs an error and returns when the array is null or has fewer than four elements,
        /// while this stub throws in those cases.
        /// </summary>
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            var m = localToWorldMatrix;
            for (int i = 0; i < 4; i++) fourCornersArray[i] = m.MultiplyPoint3x4(fourCornersArray[i]);
        }

        // Unity keeps anchoredPosition of this rect and of the child rects when a rect changes.
        void ChangeRect(System.Action change)
        {
            var kept = new List<KeyValuePair<RectTransform, Vector2>>();
            Collect(this, kept);
            change();
            foreach (var kv in kept) kv.Key.anchoredPosition = kv.Value;
        }
        static void Collect(RectTransform rt, List<KeyValuePair<RectTransform, Vector2>> kept)
        {
            kept.Add(new KeyValuePair<RectTransform, Vector2>(rt, rt.anchoredPosition));
            foreach (var c in rt.m_Children) if (c is RectTransform crt) Collect(crt, kept);
        }

        public override void SetParent(Transform p, bool worldPositionStays)
        {
            if (worldPositionStays) base.SetParent(p, true);
            else ChangeRect(() => base.SetParent(p, false));
        }
    }
}
