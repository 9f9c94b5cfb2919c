using Galbenia.Windows.Controls;

namespace ClientCommonLibrary.Common
{
	/// <summary>
	/// 页面的窗体创建后
	/// </summary>
	public delegate void AfterPageCreate(Form form);

	/// <summary>
	/// 页面都关闭后
	/// </summary>
	public delegate void AfterPageClose();

	/// <summary>
	/// 用户回答了是否（确定、取消）：按第一个按钮时 isYes 为 true
	/// </summary>
	public delegate void AfterMessageProcess(bool isYes);

	/// <summary>
	/// 用户按了序号为 selected 的按钮
	/// </summary>
	public delegate void AfterMessageMultiButtonProcess(int selected);

	public delegate void CallAction();

	/// <summary>
	/// 主页面定时调用: the main page calls it on its timer; the callee calls callAction when done.
	/// </summary>
	public delegate void MainTimerCall(object stateInfo, CallAction callAction);
}
