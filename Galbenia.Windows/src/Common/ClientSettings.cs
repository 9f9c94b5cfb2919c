/*
 * Process-wide static client defaults, held as plain settable properties with no validation.
 * ClientSettings fills its button texts and custom captions in its static constructor.
 * XWClientSettings has no constructor, so all of its values start at their type defaults.
 */
using System.Windows;

namespace Galbenia.Windows.Common
{
	/// <summary>
	/// 客户端的缺省设置，程序启动时（App 的静态构造函数）设置一次
	/// </summary>
	public static class ClientSettings
	{
		/// <summary>
		/// Runs once, before the class is first used. Every property not set here starts as null,
		/// false, 0 or HorizontalAlignment.Left.
		/// </summary>
		static ClientSettings()
		{
			OkButtonText = "确定";
			CancelButtonText = "取消";
			CloseButtonText = "关闭";
			Custom1Caption = "自定义项1";
			Custom2Caption = "自定义项2";
			Custom3Caption = "自定义项3";
			Custom4Caption = "自定义项4";
		}

		public static string DefaultSkinName { get; set; }

		public static string CPrintDataDirName { get; set; }

		public static string RequiredCPrintVersion { get; set; }

		/// <summary>
		/// MessageBox uses its own fixed button arrays, so changing OkButtonText or
		/// CancelButtonText does not change those boxes.
		/// </summary>
		public static string OkButtonText { get; set; }

		public static string CloseButtonText { get; set; }

		public static string CancelButtonText { get; set; }

		/// <summary>
		/// GridDefaultHeight, GridColumnDefaultWidth, MaxMDIPageCount and GridDefaultPagerPageSize
		/// stay 0 until startup code assigns them.
		/// </summary>
		public static double GridDefaultHeight { get; set; }

		public static HorizontalAlignment GridColumnDefaultHeaderAlign { get; set; }

		public static string DefaultSelectorValue { get; set; }

		public static bool IsNoSortIfColumnEqual { get; set; }

		public static bool GridNumberColumnSortEmptyToLast { get; set; }

		public static bool GridExportXlsUseCPrint { get; set; }

		public static bool GridPagerDefaultShowRefreshButton { get; set; }

		public static double GridColumnDefaultWidth { get; set; }

		public static int MaxMDIPageCount { get; set; }

		public static bool GridColumnUseReplaceTextForNull { get; set; }

		public static bool ReportBaseStyleVisible { get; set; }

		public static bool CorrelativeActionConfigVisible { get; set; }

		public static bool NoTipsForDownload { get; set; }

		public static int GridDefaultPagerPageSize { get; set; }

		public static bool SaveStaticBandColumnConfig { get; set; }

		/// <summary>
		/// 等待服务器时显示的控件
		/// </summary>
		public static UIElement CustomWaitingControl { get; set; }

		public static string Custom1Caption { get; set; }

		public static string Custom2Caption { get; set; }

		public static string Custom3Caption { get; set; }

		public static string Custom4Caption { get; set; }

		/// <summary>
		/// All four custom items start hidden, even though their captions are already filled in.
		/// </summary>
		public static bool Custom1Visible { get; set; }

		public static bool Custom2Visible { get; set; }

		public static bool Custom3Visible { get; set; }

		public static bool Custom4Visible { get; set; }
	}

	/// <summary>
	/// 查询（XiWa）部分的设置
	/// </summary>
	public static class XWClientSettings
	{
		/// <summary>
		/// Nothing in this class sets a value, so every property starts false, null or 0.
		/// </summary>
		public static bool UserXiWa4 { get; set; }

		public static string XWPrevLayerButtonText { get; set; }

		public static string XWNextLayerButtonText { get; set; }

		public static bool IsReportExpressionErrorMessage { get; set; }

		public static bool UseDefaultFilterPanel { get; set; }

		public static bool AllowCustomization { get; set; }

		public static bool IsSetReplaceTextForXWExpressionTextColumn { get; set; }

		public static int BaseInfoFilterDefaultPagerPageSize { get; set; }

		public static bool UseDefaultStrongExpression { get; set; }

		public static bool SaveDynamicExpressionColumnValue { get; set; }

		public static bool DisplayFieldWithoutAuthority { get; set; }

		public static bool LocationSysPrompt { get; set; }

		/// <summary>
		/// 基本信息列表中标记类（有下级）的符号
		/// </summary>
		public static string LayerFlag { get; set; }

		public static bool XWGridAddColumnClassify { get; set; }

		/// <summary>
		/// 分发报表时直接打印
		/// </summary>
		public static bool DistributDirectPrint { get; set; }
	}
}
