// Stand-in for the rest of the QuadTreeLib library (src/QuadTreeLib/QuadTree.cs is the game's copy of its
// QuadTree<T>): IHasRect and QuadTreeNode<T>, a working quad tree node. An item goes to the deepest
// quarter that holds its whole rectangle, down to the depth limit; items that straddle (or lie outside
// the root) stay in the node.
using System.Collections.Generic;
using UnityEngine;

namespace QuadTreeLib
{
    public interface IHasRect
    {
        Rect Rectangle { get; }
    }

    public class QuadTreeNode<T> where T : IHasRect
    {
        readonly Rect m_Bounds;
        readonly int m_Depth;
        readonly List<T> m_Contents = new List<T>();
        readonly List<QuadTreeNode<T>> m_Nodes = new List<QuadTreeNode<T>>(4);

        public QuadTreeNode(Rect bounds, int depth)
        {
            m_Bounds = bounds;
            m_Depth = depth;
        }
        bool IsEmpty { get { return m_Contents.Count == 0 && m_Nodes.TrueForAll(n => n.IsEmpty); } }

        public int Count
        {
            get
            {
                int count = m_Contents.Count;
                foreach (var node in m_Nodes) count += node.Count;
                return count;
            }
        }

        public void Insert(T item, int limitLevel)
        {
            if (m_Nodes.Count == 0 && m_Depth < limitLevel) Split();
            foreach (var node in m_Nodes)
            {
                if (Holds(node.m_Bounds, item.Rectangle))
                {
                    node.Insert(item, limitLevel);
                    return;
                }
            }
            m_Contents.Add(item);
        }

        public Dictionary<T, T> Query(Rect area, Dictionary<T, T> results)
        {
            if (results == null) results = new Dictionary<T, T>();
            foreach (var item in m_Contents)
                if (area.Overlaps(item.Rectangle)) results[item] = item;
            foreach (var node in m_Nodes)
            {
                if (node.IsEmpty) continue;
                if (Holds(area, node.m_Bounds)) node.AddAll(results);
                else if (node.m_Bounds.Overlaps(area)) node.Query(area, results);
            }
            return results;
        }

        public void ForEach(QuadTree<T>.QTAction action)
        {
            action(this);
            foreach (var node in m_Nodes) node.ForEach(action);
        }

        void AddAll(Dictionary<T, T> results)
        {
            foreach (var item in m_Contents) results[item] = item;
            foreach (var node in m_Nodes) node.AddAll(results);
        }

        void Split()
        {
            float w = m_Bounds.width / 2f, h = m_Bounds.height / 2f;
            m_Nodes.Add(new QuadTreeNode<T>(new Rect(m_Bounds.x, m_Bounds.y, w, h), m_Depth + 1));
            m_Nodes.Add(new QuadTreeNode<T>(new Rect(m_Bounds.x + w, m_Bounds.y, w, h), m_Depth + 1));
            m_Nodes.Add(new QuadTreeNode<T>(new Rect(m_Bounds.x, m_Bounds.y + h, w, h), m_Depth + 1));
            m_Nodes.Add(new QuadTreeNode<T>(new Rect(m_Bounds.x + w, m_Bounds.y + h, w, h), m_Depth + 1));
        }

        static bool Holds(Rect outer, Rect inner)
        {
            return inner.xMin >= outer.xMin && inner.xMax <= outer.xMax && inner.yMin >= outer.yMin && inner.yMax <= outer.yMax;
        }
    }
}
