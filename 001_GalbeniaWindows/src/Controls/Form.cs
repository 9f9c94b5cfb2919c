using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Common;

namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// 由动作决定窗体能否打开（如单据正被他人使用）
	/// </summary>
	public interface ICheckFormCanOpen
	{
		/// <summary>
		/// 用打开窗体的参数判断是否需要检查
		/// </summary>
		bool NeedCheckFormCanOpen(IHashObject pageParams);

		bool CheckFormCanOpen();
	}

	/// <summary>
	/// 一个页面（gaml 视图）的根，其中的控件按名称查找
	/// </summary>
	public class Form : UserControl
	{
		/// <summary>
		/// 创建这个窗体的动作
		/// </summary>
		public object Action { get; set; }

		public IHashObject FormParams { get; set; }

		public IHashObject PageParams { get; set; }

		/// <summary>
		/// 动作实现了 ICheckFormCanOpen 且需要检查而检查不通过时，中止打开
		/// </summary>
		public void CheckFormCanOpen(IHashObject pageParams)
		{
			ICheckFormCanOpen check = Action as ICheckFormCanOpen;

			if (check != null && check.NeedCheckFormCanOpen(pageParams ?? new HashObject()) && check.CheckFormCanOpen() == false)
			{
				throw new AbortException();
			}
		}
	}
}
