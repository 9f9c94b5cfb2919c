using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Galbenia.Windows.Framework;
using Galbenia.Windows.Controls;
using System.Windows.Browser;

namespace Galbenia.Windows.Framework
{
	/// <summary>
	/// 菜单树节点，以及各种权限的节点
	/// </summary>
	public sealed class LimitNodeCollection : List<LimitNode>
	{ }
}
