/*
 * A named node with display text and child nodes, forming a menu or permission tree.
 */
namespace Galbenia.Windows.Framework
{
	/// <summary>
	/// 菜单树或权限树的节点
	/// </summary>
	public class LimitNode
	{
		public LimitNode()
		{
			Nodes = new LimitNodeCollection();
		}

		public string Name { get; set; }

		public string Text { get; set; }

		public LimitNodeCollection Nodes { get; private set; }
	}
}
