/*
 * Count, Insert, Query and ForEach each pass straight to one root node built over the rectangle
 * given to the constructor, so the wrapper holds no state beyond that root and a copy of the
 * rectangle.
 */
using System.Collections.Generic;
using System.Drawing;

namespace QuadTreeLib
{
    public class QuadTree<T> where T : IHasRect
    {
        private QuadTreeNode<T> m_root;
        private RectangleF m_rectangle;

        public QuadTree(RectangleF rectangle)
        {
            m_rectangle = rectangle;
            m_root = new QuadTreeNode<T>(m_rectangle);
        }

        public int Count { get { return m_root.Count; } }

        public void Insert(T item)
        {
            m_root.Insert(item);
        }

        public List<T> Query(RectangleF area)
        {
            return m_root.Query(area);
        }

        public void ForEach(QTAction action)
        {
            m_root.ForEach(action);
        }

        /// <summary>
        /// The ForEach callback receives nodes, not the stored items.
        /// </summary>
        public delegate void QTAction(QuadTreeNode<T> obj);
    }
}
