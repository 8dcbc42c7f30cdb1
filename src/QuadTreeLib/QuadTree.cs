using System;
using System.Collections.Generic;
using UnityEngine;

namespace QuadTreeLib
{
	/// <summary>
	/// Implementation of QuadTree (fast spatial indexing)
	/// See more: http://en.wikipedia.org/wiki/Quadtree
	/// </summary>
	/// <typeparam name="T">Type of stored objects ({@link QuadTree} doesn't know nothing about real type of objects, it uses only {@link IHasRect} interface)</typeparam>

	public class QuadTree<T> where T : IHasRect
	{
		public delegate void QTAction (QuadTreeNode<T> obj);

		private QuadTreeNode<T> m_root;
		private Rect m_rectangle;
		private int m_limitLevel;

		/// <summary>
		/// Create new QuadTree with construction rectangle of space
		/// </summary>
		/// <param name="rectangle">Construction rectangle of space</param>
		/// <param name="limitLevel">Maximum depth of nodes</param>
		public QuadTree (Rect rectangle, int limitLevel = int.MaxValue)
		{
			m_rectangle = rectangle;
			// The root sits at depth 0 and covers the whole construction rectangle.
			m_root = new QuadTreeNode<T> (m_rectangle, 0);
			m_limitLevel = limitLevel;
		}

		/// <summary>
		/// How many objects in the root?
		/// </summary>
		public int Count {
			get { return m_root.Count; }
		}

		/// <summary>
		/// Insert an object into the tree
		/// </summary>
		public void Insert (T item)
		{
			// The depth limit is passed on each insert, so it applies to nodes created later.
			m_root.Insert (item, m_limitLevel);
		}

		/// <summary>
		/// Get all objects in defined area
		/// </summary>
		public Dictionary<T, T> Query (Rect area)
		{
			// The root builds the result from an empty (null) starting set.
			return m_root.Query (area, null);
		}

		/// <summary>
		/// Do something with all objects in tree
		/// </summary>
		public void ForEach (QTAction action)
		{
			m_root.ForEach (action);
		}
	}
}
