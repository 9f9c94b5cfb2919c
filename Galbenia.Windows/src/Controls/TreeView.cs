/*
 * Builds and manages a tree of TreeNode objects for a tree control. Each TreeNodeCollection writes
 * its owning node and itself onto every node inserted into it, and ParentNode, Owner and Remove
 * rely on those links. TreeView keeps a hidden root node whose children are the top-level nodes.
 * It fills them from DataSource, where hash objects give Text, Data and nested ChildNodes, and it
 * resets ParentNode on top-level nodes to null. Selection goes through SelectedNode, which
 * BeforeSelectionChange can cancel, and the Do methods turn clicks, toggles and key presses into
 * events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Carpa.Collections;

namespace Galbenia.Windows.Controls
{
	public class TreeNodeRenderingEventArgs : EventArgs
	{
		public TreeNodeRenderingEventArgs(TreeNode node)
		{
			Node = node;
			// Seeded with the node's current icon, so a handler that leaves Icon alone keeps it
			// unchanged.
			Icon = node.Icon;
		}

		/// <summary>
		/// 节点的图标地址，处理者可改
		/// </summary>
		public string Icon { get; set; }

		public TreeNode Node { get; private set; }
	}

	/// <summary>
	/// 树的节点：文字、数据和子节点
	/// </summary>
	public class TreeNode
	{
		public TreeNode()
		{
			// This node is the owner of the collection, so every child added to it gets ParentNode
			// set to this node.
			ChildNodes = new TreeNodeCollection(this);
		}

		public string Text { get; set; }

		public object Data { get; set; }

		public string Icon { get; set; }

		public bool IsExpanded { get; set; }

		/// <summary>
		/// 带勾选框的树中，这个节点是否勾选
		/// </summary>
		public bool IsChecked { get; set; }

		public TreeNodeCollection ChildNodes { get; private set; }

		/// <summary>
		/// 下层（各层）节点中有勾选的
		/// </summary>
		public bool ContainsSelection
		{
			get
			{
				foreach (TreeNode child in ChildNodes)
				{
					// Recursive, depth first, and it ignores this node's own IsChecked. For
					// example, with A above B above C and only C checked, A gives true through B.
					if (child.IsChecked || child.ContainsSelection) return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Written by TreeNodeCollection on insert, and set back to null by TreeView for top-level
		/// nodes.
		/// </summary>
		public TreeNode ParentNode { get; internal set; }

		public bool HasChildren
		{
			get { return ChildNodes.Count > 0; }
		}

		/// <summary>
		/// 所在的节点集合
		/// </summary>
		internal TreeNodeCollection Owner { get; set; }

		public void AppendChild(TreeNode node)
		{
			ChildNodes.Add(node);
		}

		/// <summary>
		/// 以 nodes 作为这个节点的子节点
		/// </summary>
		public void UpdateChildNodes(TreeNodeCollection nodes)
		{
			// Copied first because nodes may be this node's own ChildNodes, which Clear would
			// empty before the loop ran.
			List<TreeNode> list = new List<TreeNode>(nodes);

			ChildNodes.Clear();

			foreach (TreeNode node in list) AppendChild(node);
		}

		/// <summary>
		/// 从树中去掉这个节点
		/// </summary>
		public void Remove()
		{
			// Does nothing for a node that was never inserted into a collection.
			if (Owner != null) Owner.Remove(this);
		}
	}

	public sealed class TreeNodeCollection : Collection<TreeNode>
	{
		/// <summary>
		/// Null for collections made with the public constructor, so nodes inserted there get a
		/// null ParentNode.
		/// </summary>
		private readonly TreeNode owner;

		internal TreeNodeCollection(TreeNode owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// 不属于节点的集合（如交给 TreeView.UpdateChildNodes 的顶层节点）
		/// </summary>
		public TreeNodeCollection() { }

		protected override void InsertItem(int index, TreeNode item)
		{
			base.InsertItem(index, item);

			// Both links are overwritten on every insert, so they point at the collection the node
			// was added to most recently.
			item.ParentNode = owner;

			item.Owner = this;
		}

		protected override void RemoveItem(int index)
		{
			this[index].Owner = null;

			base.RemoveItem(index);
		}
	}

	/// <summary>
	/// 树：DataSource 中的每一项（Text、Data、ChildNodes，即服务器的 TreeNodeData）成为一个节点，
	/// 每个节点创建后引发 TreeNodeRendering
	/// </summary>
	public class TreeView : Control
	{
		/// <summary>
		/// Never shown; its ChildNodes collection holds the top-level nodes.
		/// </summary>
		private readonly TreeNode root = new TreeNode();

		/// <summary>
		/// 树的右键菜单，null 为没有
		/// </summary>
		public PopupMenu PopupMenu { get; set; }

		/// <summary>
		/// 把 newNode 放在顶层节点 refNode 的位置（refNode 不是顶层节点时放在最后）
		/// </summary>
		public void InsertBefore(TreeNode newNode, TreeNode refNode)
		{
			// IndexOf compares references, because TreeNode does not override Equals.
			int index = ChildNodes.IndexOf(refNode);

			if (index < 0) ChildNodes.Add(newNode);
			else ChildNodes.Insert(index, newNode);
		}

		private TreeNode selectedNode;

		private object dataSource;

		/// <summary>
		/// 顶层节点
		/// </summary>
		public TreeNodeCollection ChildNodes
		{
			get { return root.ChildNodes; }
		}

		public object DataSource
		{
			get { return dataSource; }
			set
			{
				dataSource = value;

				// The old nodes are dropped, so the selection is cleared through the field and
				// SelectionChanged is not raised.
				selectedNode = null;

				ChildNodes.Clear();

				// 服务器的树（TreeNodeData）：根的 ChildNodes 是顶层节点
				IHashObject tree = value as IHashObject;

				// A hash object supplies its "ChildNodes" entry, a plain list is used as it is,
				// and anything else gives null and leaves the tree empty.
				AddNodes(root, tree != null ? tree["ChildNodes"] as IEnumerable : value as IEnumerable);
			}
		}

		private void AddNodes(TreeNode parent, IEnumerable items)
		{
			if (items == null) return;

			foreach (object item in items)
			{
				// Items that are not hash objects still become nodes, only without Text or Data.
				IHashObject data = item as IHashObject;

				TreeNode node = new TreeNode();

				if (data != null)
				{
					node.Text = data.GetValue<string>("Text");

					node.Data = data["Data"];
				}

				parent.ChildNodes.Add(node);

				// 顶层节点没有父节点
				if (node.ParentNode == root) node.ParentNode = null;

				// Children are built before this node's rendering event, so a handler sees the
				// full subtree, and children raise the event before their parent does.
				if (data != null) AddNodes(node, data["ChildNodes"] as IEnumerable);

				if (TreeNodeRendering != null)
				{
					TreeNodeRenderingEventArgs e = new TreeNodeRenderingEventArgs(node);

					TreeNodeRendering(this, e);

					// Writes back whatever icon the handler chose.
					node.Icon = e.Icon;
				}
			}
		}

		/// <summary>
		/// 以 nodes 作为顶层节点重新显示树
		/// </summary>
		public void UpdateChildNodes(TreeNodeCollection nodes)
		{
			// Copied for the same reason as TreeNode.UpdateChildNodes: nodes may be ChildNodes
			// itself.
			List<TreeNode> list = new List<TreeNode>(nodes);

			// The field is cleared directly, so no selection events are raised.
			selectedNode = null;

			ChildNodes.Clear();

			foreach (TreeNode node in list) AppendChild(node);
		}

		/// <summary>
		/// 加一个顶层节点
		/// </summary>
		public void AppendChild(TreeNode node)
		{
			AppendChild(node, null);
		}

		/// <summary>
		/// 在 parent 下加一个节点；parent 为 null 时加为顶层节点
		/// </summary>
		public void AppendChild(TreeNode node, TreeNode parent)
		{
			if (parent != null)
			{
				parent.ChildNodes.Add(node);

				return;
			}

			root.ChildNodes.Add(node);

			// Undoes the ParentNode = root that the collection insert set.
			node.ParentNode = null;
		}

		/// <summary>
		/// 数据中 field 的值为 value 的第一个节点；没有时返回 null
		/// </summary>
		public TreeNode FindNode(string field, object value)
		{
			// Values are compared as strings, so the number 5 finds a node whose Data holds "5".
			return FindNode(root.ChildNodes, field, Convert.ToString(value));
		}

		/// <summary>
		/// 选中数据中 field 的值为 value 的第一个节点并展开其上层，返回它；没有时返回 null
		/// </summary>
		public TreeNode LocateNode(string field, object value)
		{
			TreeNode node = FindNode(root.ChildNodes, field, Convert.ToString(value));

			if (node == null) return null;

			// Expands each ancestor so the found node can be seen.
			for (TreeNode parent = node.ParentNode; parent != null; parent = parent.ParentNode) parent.IsExpanded = true;

			// Goes through the property, so a handler can cancel the selection, but the node is
			// still returned.
			SelectedNode = node;

			return node;
		}

		private static TreeNode FindNode(Collection<TreeNode> nodes, string field, string value)
		{
			// Pre-order: a node is tested before its children, and an earlier sibling's whole
			// subtree before later siblings.
			foreach (TreeNode node in nodes)
			{
				IHashObject data = node.Data as IHashObject;

				// Nodes whose Data is not a hash object or lacks the field are skipped, but their
				// children are still searched.
				if (data != null && data.ContainsKey(field) && Convert.ToString(data[field]) == value) return node;

				TreeNode found = FindNode(node.ChildNodes, field, value);

				if (found != null) return found;
			}

			return null;
		}

		/// <summary>
		/// 改变时引发 SelectionChanged
		/// </summary>
		public TreeNode SelectedNode
		{
			get { return selectedNode; }
			set
			{
				// Setting the node that is already selected does nothing and raises no events.
				if (selectedNode == value) return;

				SelectionBeforeChangeEventArgs e = new SelectionBeforeChangeEventArgs();

				if (BeforeSelectionChange != null) BeforeSelectionChange(this, e);

				// A cancelled change leaves the old selection and raises no SelectionChanged.
				if (e.Cancel) return;

				selectedNode = value;

				if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty);
			}
		}

		public event EventHandler<TreeNodeRenderingEventArgs> TreeNodeRendering;

		public event EventHandler SelectionChanged;

		public event EventHandler<SelectionBeforeChangeEventArgs> BeforeSelectionChange;

		public event EventHandler<TreeNodeKeyDownEventArgs> TreeNodeKeyDown;

		public event EventHandler<TreeNodeToggleExpandedEventArgs> TreeNodeToggleExpanded;

		/// <summary>
		/// 选中的节点上按了键
		/// </summary>
		protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
		{
			// The event is raised only when a node is selected and a handler exists; otherwise the
			// key goes straight to the base class.
			if (selectedNode != null && TreeNodeKeyDown != null)
			{
				TreeNodeKeyDownEventArgs args = new TreeNodeKeyDownEventArgs(e.Key);

				TreeNodeKeyDown(this, args);

				// The handler's Handled flag is copied to the key event before base.OnKeyDown
				// runs.
				e.Handled = args.Handled;
			}

			base.OnKeyDown(e);
		}

		/// <summary>
		/// 用户展开或收起节点
		/// </summary>
		public void DoToggleExpanded(TreeNode node)
		{
			// The state is flipped first, so the handler sees the new value.
			node.IsExpanded = !node.IsExpanded;

			if (TreeNodeToggleExpanded != null) TreeNodeToggleExpanded(this, new TreeNodeToggleExpandedEventArgs(node));
		}

		public event EventHandler TreeNodeClick;

		public event EventHandler TreeNodeDoubleClick;

		/// <summary>
		/// 用户点击节点：选中它并引发 TreeNodeClick
		/// </summary>
		public void DoTreeNodeClick(TreeNode node)
		{
			// If a handler cancels the selection, TreeNodeClick is still raised.
			SelectedNode = node;

			if (TreeNodeClick != null) TreeNodeClick(this, EventArgs.Empty);
		}

		public void DoTreeNodeDoubleClick(TreeNode node)
		{
			SelectedNode = node;

			if (TreeNodeDoubleClick != null) TreeNodeDoubleClick(this, EventArgs.Empty);
		}
	}
}
