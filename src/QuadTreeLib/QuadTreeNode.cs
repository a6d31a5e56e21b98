/*
 * Stores items in a tree of rectangular areas, where each node is split into four equal quarters
 * the first time something is inserted into it. Insert sends an item down through the quarters
 * that wholly contain its rectangle, and it stays at the first node where no quarter does. Query
 * then descends only into quarters that overlap the search area, while Count and ForEach reach
 * every node, and ForEach visits a node before its quarters.
 */
using System.Collections.Generic;
using System.Drawing;

namespace QuadTreeLib
{
    /// <summary>
    /// One area of the tree: an item goes down into the quarter that wholly contains its
    /// rectangle, and stays here when no quarter does.
    /// </summary>
    public class QuadTreeNode<T> where T : IHasRect
    {
        private RectangleF m_bounds;
        private List<T> m_contents = new List<T>();
        private List<QuadTreeNode<T>> m_nodes = new List<QuadTreeNode<T>>(4);

        public QuadTreeNode(RectangleF bounds)
        {
            m_bounds = bounds;
        }

        public RectangleF Bounds { get { return m_bounds; } }

        public IReadOnlyList<T> Contents { get { return m_contents; } }

        public int Count
        {
            get
            {
                int count = m_contents.Count;
                foreach (QuadTreeNode<T> node in m_nodes)
                    count += node.Count;
                return count;
            }
        }

        public void Insert(T item)
        {
            if (m_nodes.Count == 0)
            {
                double halfWidth = m_bounds.Width / 2;
                double halfHeight = m_bounds.Height / 2;
                // i % 2 picks the column and i / 2 the row; for bounds (-180, -90, 360, 180) the
                // quarters start at (-180, -90), (0, -90), (-180, 0) and (0, 0), each 180 by 90.
                for (int i = 0; i < 4; i++)
                    m_nodes.Add(new QuadTreeNode<T>(new RectangleF(m_bounds.X + i % 2 * halfWidth, m_bounds.Y + i / 2 * halfHeight, halfWidth, halfHeight)));
            }

            foreach (QuadTreeNode<T> node in m_nodes)
            {
                // The whole rectangle must fit, so an item that straddles a quarter line stays in
                // this node, and the first quarter that fits takes the item.
                if (node.Bounds.Contains(item.Rectangle))
                {
                    node.Insert(item);
                    return;
                }
            }
            m_contents.Add(item);
        }

        public List<T> Query(RectangleF area)
        {
            List<T> results = new List<T>();
            // This node's own items can lie anywhere in its bounds, so each one is tested against
            // the area.
            foreach (T item in m_contents)
            {
                if (area.IntersectsWith(item.Rectangle))
                    results.Add(item);
            }
            foreach (QuadTreeNode<T> node in m_nodes)
            {
                // IntersectsWith is strict, so a quarter that only touches the area's edge is
                // skipped.
                if (node.Bounds.IntersectsWith(area))
                    results.AddRange(node.Query(area));
            }
            return results;
        }

        public void ForEach(QuadTree<T>.QTAction action)
        {
            action(this);
            foreach (QuadTreeNode<T> node in m_nodes)
                node.ForEach(action);
        }
    }
}
