// Stand-in for Unity's UnityEngine (not the engine): Transform and RectTransform, the hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTr;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get { return parentTr; } }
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
        /// <summary>
        /// Nothing stops p from being this transform or one of its descendants, unlike Unity, which
        /// refuses to create such a loop.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTr && p != null) return;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            ChangeActivity(() =>
            {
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
            });
        }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        /// <summary>Makes a change to this object's hierarchy, then tells the player loop which objects it activated or deactivated.</summary>
        internal void ChangeActivity(Action change)
        {
            List<GameObject> all = SelfAndDescendants().Select(t => t.go).ToList();
            var before = all.Select(g => g.activeInHierarchy).ToList();
            change();
            for (int i = 0; i < all.Count; i++)
            {
                bool now = all[i].activeInHierarchy;
                if (now != before[i]) PlayerLoop.ActiveChanged(all[i], now);
            }
        }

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
        /// <summary>The object at a path that starts with a root's name ("Root/Child/..."), under the first such root that has it.</summary>
        internal static GameObject FindFromRoots(IEnumerable<GameObject> roots, string path)
        {
            string[] parts = path.Split('/');
            foreach (GameObject root in roots.Where(r => r.name == parts[0]))
            {
                Transform t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null) return t.gameObject;
            }
            return null;
        }
        public void DetachChildren() { foreach (Transform c in children.ToList()) c.SetParent(null); }

        /// <summary>
        /// A root object keeps its place among its scene's roots here, since only a parent's
        /// children list is reordered, unlike Unity, which also reorders root objects in the scene.
        /// </summary>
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
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        /// <summary>
        /// The scales multiply axis by axis and rotation is ignored, so a child turned 90° about z
        /// under a parent scaled (2,1,1) gives (2,1,1), unlike Unity, which derives it from the
        /// world matrix and gives about (1,2,1).
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_LocalScale;
                return parentTr == null ? s : Vector3.Scale(parentTr.lossyScale, s);
            }
        }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void Rotate(Vector3 eulers) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers); }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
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

        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        Vector2 ParentSize
        {
            get
            {
                if (parentTr is RectTransform p) return p.rect.size;
                return new Vector2(Screen.width, Screen.height);
            }
        }
        /// <summary>The anchor reference point (the anchors' pivot-weighted point) in the parent's local space.</summary>
        Vector2 AnchorReference
        {
            get
            {
                Vector2 ps = ParentSize;
                Vector2 p = parentTr is RectTransform pr ? pr.m_Pivot : new Vector2(0.5f, 0.5f);
                Vector2 anchorRef = new Vector2(Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x), Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
                return new Vector2((anchorRef.x - p.x) * ps.x, (anchorRef.y - p.y) * ps.y);
            }
        }
        /// <summary>Pivot position relative to the anchor reference point.</summary>
        public Vector2 anchoredPosition
        {
            get { Vector2 r = AnchorReference; return new Vector2(m_LocalPosition.x - r.x, m_LocalPosition.y - r.y); }
            set { Vector2 r = AnchorReference; m_LocalPosition = new Vector3(value.x + r.x, value.y + r.y, m_LocalPosition.z); }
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
    }

    public static class RectTransformUtility
    {
        /// <summary>Screen point to a world point on the rectangle's plane (the canvas draws in screen space here).</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }
}
