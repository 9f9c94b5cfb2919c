/*
 * Declares tag libraries for the rich editor and forum controls, each built from its own class's
 * assembly and namespace. Also declares an empty control shown while waiting for the server.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

namespace Grasp.IndustryTrade.Controls.RichEditor
{
	/// <summary>
	/// 多栏编辑器的控件库
	/// </summary>
	public class RichEditorControlTagLibrary : TagLibrary
	{
		public RichEditorControlTagLibrary()
			: base(typeof(RichEditorControlTagLibrary).Assembly, typeof(RichEditorControlTagLibrary).Namespace)
		{ }
	}
}

namespace Grasp.IndustryTrade.Controls.BBS
{
	/// <summary>
	/// 论坛控件的库
	/// </summary>
	public class BBSControlTagLibrary : TagLibrary
	{
		public BBSControlTagLibrary()
			: base(typeof(BBSControlTagLibrary).Assembly, typeof(BBSControlTagLibrary).Namespace)
		{ }
	}
}

namespace Grasp.IndustryTrade.Controls.WaitingBox
{
	/// <summary>
	/// 等待服务器时显示的控件
	/// </summary>
	public class CMWaitingBox : Control { }
}
