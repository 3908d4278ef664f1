// Stand-in for Unity's UnityEngine (not the engine): Transform and RectTransform, the hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTr;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get { return parentTr; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.parentTr != null) t = t.parentTr; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform c in children.ToList())
                foreach (Transform d in c.SelfAndDescendants()) yield return d;
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTr && p != null) return;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            List<GameObject> all = SelfAndDescendants().Select(t => t.go).ToList();
            var before = all.Select(g => g.activeInHierarchy).ToList();
            SceneData oldScene = root.go.sceneData;
            if (parentTr != null) parentTr.children.Remove(this);
            else if (go.sceneData != null) go.sceneData.roots.Remove(go);
            parentTr = p;
            if (p != null)
            {
                p.children.Add(this);
                go.sceneData = null;
            }
            else
            {
                SceneData target = oldScene ?? (PlayerLoop.BuildingAssets ? null : SceneManager.TargetSceneForNewObjects());
                if (target != null) target.AddRoot(go);
            }
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            for (int i = 0; i < all.Count; i++)
            {
                bool now = all[i].activeInHierarchy;
                if (now != before[i]) PlayerLoop.ActiveChanged(all[i], now);
            }
        }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        [Obsolete] public Transform FindChild(string n) { return Find(n); }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentTr) if (t == p) return true; return false; }
        public void DetachChildren() { foreach (Transform c in children.ToList()) c.SetParent(null); }

        public int GetSiblingIndex() { return parentTr != null ? parentTr.children.IndexOf(this) : (root.go.sceneData != null ? root.go.sceneData.roots.IndexOf(go) : 0); }
        public void SetSiblingIndex(int index)
        {
            List<Transform> list = parentTr != null ? parentTr.children : null;
            if (list == null) return;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
                return parentTr == null ? m : parentTr.localToWorldMatrix * m;
            }
        }
        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        public Vector3 position
        {
            get { return parentTr == null ? m_LocalPosition : parentTr.localToWorldMatrix.MultiplyPoint3x4(m_LocalPosition); }
            set { m_LocalPosition = parentTr == null ? value : parentTr.worldToLocalMatrix.MultiplyPoint3x4(value); }
        }
        public Quaternion rotation
        {
            get { return parentTr == null ? m_LocalRotation : parentTr.rotation * m_LocalRotation; }
            set { m_LocalRotation = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_LocalScale;
                return parentTr == null ? s : Vector3.Scale(parentTr.lossyScale, s);
            }
        }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }

        public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
        public Vector3 TransformVector(Vector3 v) { return localToWorldMatrix.MultiplyVector(v); }
        public Vector3 InverseTransformVector(Vector3 v) { return worldToLocalMatrix.MultiplyVector(v); }

        public void Translate(Vector3 t) { Translate(t, Space.Self); }
        public void Translate(Vector3 t, Space relativeTo) { position += relativeTo == Space.World ? t : TransformDirection(t); }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            Quaternion q = Quaternion.AngleAxis(angle, relativeTo == Space.Self ? TransformDirection(axis) : axis);
            rotation = q * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
        }

        /// <summary>Turns this object's Transform into a RectTransform, as adding a UI component does.</summary>
        internal RectTransform ReplaceWithRect()
        {
            var rt = new RectTransform();
            rt.go = go; rt.awoken = awoken;
            rt.parentTr = parentTr; rt.m_LocalPosition = m_LocalPosition; rt.m_LocalRotation = m_LocalRotation; rt.m_LocalScale = m_LocalScale;
            if (parentTr != null) parentTr.children[parentTr.children.IndexOf(this)] = rt;
            foreach (Transform c in children) { c.parentTr = rt; rt.children.Add(c); }
            children.Clear();
            go.components[0] = rt;
            destroyed = true;
            return rt;
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public enum Edge { Left, Right, Top, Bottom }

        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

        Vector2 ParentSize
        {
            get
            {
                if (parentTr is RectTransform p) return p.rect.size;
                return new Vector2(Screen.width, Screen.height);
            }
        }
        /// <summary>Pivot position relative to the anchor reference point (the anchors' pivot-weighted point).</summary>
        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 ps = ParentSize;
                Vector2 p = parentTr is RectTransform pr ? pr.m_Pivot : new Vector2(0.5f, 0.5f);
                Vector2 anchorRef = new Vector2(Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x), Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
                Vector2 refLocal = new Vector2((anchorRef.x - p.x) * ps.x, (anchorRef.y - p.y) * ps.y);
                return new Vector2(m_LocalPosition.x - refLocal.x, m_LocalPosition.y - refLocal.y);
            }
            set
            {
                Vector2 ps = ParentSize;
                Vector2 p = parentTr is RectTransform pr ? pr.m_Pivot : new Vector2(0.5f, 0.5f);
                Vector2 anchorRef = new Vector2(Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x), Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
                Vector2 refLocal = new Vector2((anchorRef.x - p.x) * ps.x, (anchorRef.y - p.y) * ps.y);
                m_LocalPosition = new Vector3(value.x + refLocal.x, value.y + refLocal.y, m_LocalPosition.z);
            }
        }
        public Vector3 anchoredPosition3D
        {
            get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, m_LocalPosition.z); }
            set { anchoredPosition = value; m_LocalPosition.z = value.z; }
        }
        public Rect rect
        {
            get
            {
                if (parentTr == null && go.GetComponent<Canvas>() != null)
                {
                    UI.CanvasScaler scaler = go.GetComponent<UI.CanvasScaler>();
                    float f = scaler != null ? scaler.scaleFactor : 1f;
                    return new Rect(-m_Pivot.x * Screen.width / f, -m_Pivot.y * Screen.height / f, Screen.width / f, Screen.height / f);
                }
                Vector2 ps = parentTr is RectTransform ? ParentSize : Vector2.zero;
                Vector2 size = new Vector2((m_AnchorMax.x - m_AnchorMin.x) * ps.x + m_SizeDelta.x, (m_AnchorMax.y - m_AnchorMin.y) * ps.y + m_SizeDelta.y);
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }
        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
            set
            {
                Vector2 d = value - offsetMin;
                m_SizeDelta -= d;
                anchoredPosition += Vector2.Scale(d, Vector2.one - m_Pivot);
            }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
            set
            {
                Vector2 d = value - offsetMax;
                m_SizeDelta += d;
                anchoredPosition += Vector2.Scale(d, m_Pivot);
            }
        }
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Vector2 ps = ParentSize;
            int i = (int)axis;
            Vector2 sd = m_SizeDelta;
            sd[i] = size - ps[i] * (m_AnchorMax[i] - m_AnchorMin[i]);
            m_SizeDelta = sd;
        }
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = (edge == Edge.Top || edge == Edge.Bottom) ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            Vector2 min = m_AnchorMin, max = m_AnchorMax;
            min[axis] = end ? 1 : 0; max[axis] = end ? 1 : 0;
            m_AnchorMin = min; m_AnchorMax = max;
            Vector2 sd = m_SizeDelta; sd[axis] = size; m_SizeDelta = sd;
            Vector2 ap = anchoredPosition;
            ap[axis] = end ? -inset - size * (1 - m_Pivot[axis]) : inset + size * m_Pivot[axis];
            anchoredPosition = ap;
        }
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            Matrix4x4 m = localToWorldMatrix;
            corners[0] = m.MultiplyPoint3x4(new Vector3(r.xMin, r.yMin, 0));
            corners[1] = m.MultiplyPoint3x4(new Vector3(r.xMin, r.yMax, 0));
            corners[2] = m.MultiplyPoint3x4(new Vector3(r.xMax, r.yMax, 0));
            corners[3] = m.MultiplyPoint3x4(new Vector3(r.xMax, r.yMin, 0));
        }
        public void GetLocalCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin, 0); corners[1] = new Vector3(r.xMin, r.yMax, 0);
            corners[2] = new Vector3(r.xMax, r.yMax, 0); corners[3] = new Vector3(r.xMax, r.yMin, 0);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Screen point to a world point on the rectangle's plane (the canvas draws in screen space here).</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            localPoint = new Vector2(p.x, p.y);
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            Vector2 local;
            ScreenPointToLocalPointInRectangle(rect, screenPoint, null, out local);
            return rect.rect.Contains(local);
        }
    }
}
