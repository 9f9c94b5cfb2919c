using System.Collections.Generic;
using Galbenia.Common;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Galbenia.Windows.Controls.Primitives;
using Galbenia.Collections;
using Galbenia.Web;
using Galbenia.Xml;
using Galbenia.Windows.Framework;
using Galbenia.Windows.Controls;
using System.Windows.Browser;
using Galbenia.Net;

namespace Galbenia.Windows.Framework
{
	/// <summary>
	/// 菜单树节点，以及各种权限的节点
	/// </summary>
	public sealed class LimitNodeCollection : List<LimitNode>
	{ }
}
