/*
 * Builds a tree from dot-separated permission ids and creates every missing ancestor as a node
 * marked not existing. All nodes live in one flat list and point to their parent by list index.
 * The root, with the given id, is always at index 0. PreRoundInDepth walks the tree depth-first
 * and returns nodes in pre-order, without the root.
 */
using System;
using System.Collections.Generic;

namespace Portal.DataModel.Permissions
{
	public class PermissionHierarchy
	{
		public PermissionHierarchy(IEnumerable<string> ids) : this("", ids) { }

		public PermissionHierarchy(string root, IEnumerable<string> ids)
		{
			// The root gets parent -1, so its Parent is null, and level 0. Every id without a dot
			// later gets parent 0, which is this root.
			items.Add(new Node(root, true, -1, 0, 0, this));

			foreach (var id in ids)
				AddInternal(id, true);
		}

		public List<Node> PreRoundInDepth(bool excludeNodeExistsNodes)
		{
			var result = new List<Node>();

			var stack = new Stack<Node>();

			var visited = new bool[items.Count];
			Array.Clear(visited, 0, visited.Length);

			stack.Push(items[0]);

			while (stack.Count > 0)
			{
				var node = stack.Peek();

				Node findChild = null;
				foreach (var child in node.Children)
				{
					// A placeholder skipped here is never pushed, so with the flag set its whole
					// subtree is left out as well.
					if (visited[child.Index] || excludeNodeExistsNodes && !child.IsExists)
						continue;

					visited[child.Index] = true;
					result.Add(child);
					stack.Push(child);
					findChild = child;
					break;
				}

				// No unvisited child remains, so this node is done. Each peek rescans the node's
				// children from the start.
				if (findChild == null)
					stack.Pop();
			}

			return result;
		}

		private static string GetParentId(string id)
		{
			var index = id.LastIndexOf('.');
			if (index < 0)
				return "";

			return id.Substring(0, index);
		}

		private int AddInternal(string id, bool isExists)
		{
			// проверить, что id отсутствует в списке
			var existIndex = items.FindIndex(node => node.Id == id);
			if (existIndex >= 0)
			{
				// A repeated id can turn a placeholder into an existing node, but never the
				// reverse.
				if (!items[existIndex].IsExists)
					items[existIndex].IsExists = isExists;

				return existIndex;
			}

			// проверить, что parent item существует, или создаём его
			var parentId = GetParentId(id);

			var parent = 0;
			if(!string.IsNullOrEmpty(parentId))
				parent = AddInternal(parentId, false);
					
					
			var index = items.Count;

			// Example: 'a.b.c' gets level 3 after its parent 'a.b' was added with level 2, so
			// parents always come before their children in the list.
			var level = id.Split(splitChars).Length;

			var node = new Node(id, isExists, parent, level, index, this);
			items.Add(node);

			return index;
		}

		private static readonly char[] splitChars = { '.' };

		readonly List<Node> items = new List<Node>();

		public class Node
		{
			private readonly int parent;
			private readonly PermissionHierarchy container;

			internal Node(string id, bool isExists, int parent, int level, int index, PermissionHierarchy container)
			{
				Id = id;
				IsExists = isExists;
				this.parent = parent;
				Level = level;
				Index = index;
				this.container = container;
			}

			public string Id { get; }

			public bool IsExists { get; internal set; }

			public Node Parent
			{
				get { return parent >= 0 ? container.items[parent] : null; }
			}

			public int Level { get; }

			public int Index { get; set; }

			public List<Node> Children
			{
				get
				{
					// Found on first access by scanning every node for one whose parent is this
					// node, then cached.
					return children ?? (children = container.items.FindAll(node => ReferenceEquals(node.Parent, this)));
				}
			}

			private List<Node> children;
		}
	}
}
