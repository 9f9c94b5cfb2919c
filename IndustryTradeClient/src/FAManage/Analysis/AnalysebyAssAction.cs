/*
 * Builds a balance-sheet structure analysis: it loads report data for an analysis period and a
 * contrast period, merges the two item lists by item number, and shows each item's amount, its
 * share of a total and the change between periods in a grid. GetAnalyseCfg reads the report file
 * layouts from an ini file into FAnalyse and FContrast. Analyse reads the period choices from
 * PageParams, loads both reports, and fills dataSource through WriteGridData. IniGrid and
 * ShowConditiontoTitle then rebuild the columns and labels from the same period fields. The asset
 * and equity totals filled during loading are shared with WriteGridData, so rows can only be
 * written after both reports have loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.FAManage.Analysis.Proxy;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.DalteLin;
using Galbenia.Windows.Common;
using IndustryTradeClient.FAManage.Common;

namespace IndustryTradeClient.FAManage.Analysis
{
	public class AnalysebyAssAction : FAManageAction<AnalysebyAssForm, AnalysebyAssServiceProxy>
	{
		#region 字段
		/// <summary>
		/// Layout settings for the analysis report file (file name, row and column ranges, total
		/// columns), filled by GetAnalyseCfg and handed to DalteLinBook; FContrast below holds the
		/// same settings for the contrast file.
		/// </summary>
		private TRepAnalyseInfo FAnalyse = new TRepAnalyseInfo();
		private TRepAnalyseInfo FContrast = new TRepAnalyseInfo();
		private DalteLinInfo reportInfo = new DalteLinInfo(); //报表配置信息
		/// <summary>
		/// Rows built by WriteGridData, each a HashObject keyed by the grid columns' DataField
		/// names.
		/// </summary>
		private IList dataSource = new ArrayList();
		/// <summary>
		/// Read through reportInfo.ReadIniConfig, section 资产负债表, keys AnalyseFile and ContrastFile.
		/// </summary>
		private const string CfgFile = "FinanceAnalyseCfg.ini";
		/// <summary>
		/// Precision handed to BasicFun.FloatToFloatBit when a ratio is reduced; the ratio is then
		/// shown times 100 with two decimals.
		/// </summary>
		const int digits = 4;		//计算精度
		private int FAnalysePeriod;	//分析期间
		private int FContrastPeriod; //对比期间
		private int FAnalyseItem;	//分析项目
		/// <summary>
		/// Snapshot taken at the start of Analyse so that a failed load can put the period fields
		/// back.
		/// </summary>
		private int FAnalysePeriodOld;
		private int FContrastPeriodOld;
		private int FAnalyseItemOld;
		private string FAnalysePeriodStr = "";	//分析期间
		private string FContrastPeriodStr = ""; //对比期间
		/// <summary>
		/// Filled by reference from LoadReportData (An for the analysis report, Cn for the contrast
		/// report) and used by WriteGridData as the denominators for the structure rates.
		/// </summary>
		private double dAnAssTotal = 0; //总资产
		private double dAnDebTotal = 0; //权益合计
		private double dCnAssTotal = 0; //总资产
		private double dCnDebTotal = 0; //权益合计
		#endregion

		public AnalysebyAssAction(AnalysebyAssForm form)
			: base(form)
		{
		}

		public AnalysebyAssAction()
		{
		}

		protected override AnalysebyAssForm CreateForm()
		{
			// Loads the form layout from its gaml resource.
			return GamlReader.LoadForm<AnalysebyAssForm>("FAManage/Analysis/AnalysebyAss.gaml");
		}

		public override void Initialize()
		{
			base.Initialize();

			// IniForm reads the file config and builds the columns from PageParams before Analyse
			// runs, so the columns exist even when loading fails.
			IniForm();
			if (Analyse())
			{
				Form.grid.Refresh(dataSource);
				ShowConditiontoTitle();
			}
			else
			{
				SetDefaultPageParams();
			}
			//不显示列设置菜单
			this.Form.grid.AllowResetConfig = false;
		}

		/// <summary>
		/// 设置默认的分析条件【pagpParams参数】
		/// </summary>
		private void SetDefaultPageParams()
		{
			// Clear drops every other key. AsItem, AsPeriod and CsPeriod are rewritten from the
			// fields, which after a failed Analyse hold the values IniGrid read before the call.
			this.PageParams.Clear();
			this.PageParams["FMode"] = 0;
			this.PageParams["CfgName"] = "资产负债表";
			this.PageParams["FAnalyseItem"] = 0;
			this.PageParams["CMbtCustom08"] = 1;
			this.PageParams["AsItem"] = this.FAnalyseItem;
			this.PageParams["AsPeriod"] = this.FAnalysePeriod;
			this.PageParams["CsPeriod"] = this.FContrastPeriod;
		}

		#region IniForm 初始化窗体
		private void IniForm()
		{
			GetAnalyseCfg();
			IniGrid();
		}
		#endregion

		#region IniGrid 设置列头
		private void IniGrid()
		{
			// Read here as well as in Analyse, because Initialize calls IniGrid before Analyse has
			// run.
			FAnalysePeriod = PageParams.GetValue<int>("AsPeriod", 0);   //分析期间
			FContrastPeriod = PageParams.GetValue<int>("CsPeriod", 0);   //对比期间
			FAnalyseItem = PageParams.GetValue<int>("AsItem", 0);   //分析项目

			// Rows, columns and bands are all cleared so that repeated calls from the dialogs do
			// not stack columns.
			Form.grid.Clear();
			Form.grid.Columns.Clear();
			Form.grid.RemoveBands();

			// First column shows the item name that WriteGridData stores under DataItem.
			Form.grid.Columns.Add(new TextColumn() { Caption = "项目", DataField = "DataItem", Width = DataGridLength.SizeToCells });

			Column column;
			// The month and quarter cases build identical columns and differ only in the header
			// text from FormatAnalysePeriod. The year case always labels the contrast column 年初,
			// matching GetContrastPeriod returning 0.
			switch (FAnalyseItem)
			{
				case 0:			//按月分析
					column = new Column() { Caption = AnalyseComFunc.FormatAnalysePeriod(FAnalyseItem, FAnalysePeriod) };
					column.Children.Add(new XWNumberColumn() { DataField = "CurTotal", Caption = "金额", ReportField = "本期金额", DisplayEmptyForZero = true, DisplayThousandSeperator = true, DecimalPrecision = 2, DecimalDigits = 2 });
					column.Children.Add(new TextColumn() { DataField = "CurRate", Caption = "结构", ReportField = "本期结构" });
					Form.grid.Columns.Add(column);

					// A contrast period of 0 means the start of the year.
					if (FContrastPeriod == 0)
						column = new Column() { Caption = "年初" };
					else
						column = new Column() { Caption = AnalyseComFunc.FormatAnalysePeriod(FAnalyseItem, FContrastPeriod) };
					column.Children.Add(new XWNumberColumn() { DataField = "LastTotal", Caption = "金额", ReportField = "对比金额", DisplayEmptyForZero = true, DisplayThousandSeperator = true, DecimalPrecision = 2, DecimalDigits = 2 });
					column.Children.Add(new TextColumn() { DataField = "LastRate", Caption = "结构", ReportField = "对比结构" });
					Form.grid.Columns.Add(column);
					break;
				case 1:			//按季分析
					AnalyseComFunc analyseComFunc = new AnalyseComFunc();
					column = new Column() { Caption = AnalyseComFunc.FormatAnalysePeriod(FAnalyseItem, FAnalysePeriod) };
					column.Children.Add(new XWNumberColumn() { DataField = "CurTotal", Caption = "金额", ReportField = "本期金额", DisplayEmptyForZero = true, DisplayThousandSeperator = true, DecimalPrecision = 2, DecimalDigits = 2 });
					column.Children.Add(new TextColumn() { DataField = "CurRate", Caption = "结构", ReportField = "本期结构" });
					Form.grid.Columns.Add(column);

					if (FContrastPeriod == 0)
						column = new Column() { Caption = "年初" };
					else
						column = new Column() { Caption = AnalyseComFunc.FormatAnalysePeriod(FAnalyseItem, FContrastPeriod) };
					column.Children.Add(new XWNumberColumn() { DataField = "LastTotal", Caption = "金额", ReportField = "对比金额", DisplayEmptyForZero = true, DisplayThousandSeperator = true, DecimalPrecision = 2, DecimalDigits = 2 });
					column.Children.Add(new TextColumn() { DataField = "LastRate", Caption = "结构", ReportField = "对比结构" });
					Form.grid.Columns.Add(column);
					break;
				case 2:			//按年分析
					// Periods are encoded as year*100 plus a period number, so dividing by 100
					// keeps the year: 202400 / 100 = 2024, shown as 2024年.
					column = new Column() { Caption = (FAnalysePeriod / 100).ToString() + "年" };
					column.Children.Add(new XWNumberColumn() { DataField = "CurTotal", Caption = "金额", ReportField = "本年金额", DisplayEmptyForZero = true, DisplayThousandSeperator = true, DecimalPrecision = 2, DecimalDigits = 2 });
					column.Children.Add(new TextColumn() { DataField = "CurRate", Caption = "结构", ReportField = "本年结构" });
					Form.grid.Columns.Add(column);

					column = new Column() { Caption = "年初"};
					column.Children.Add(new XWNumberColumn() { DataField = "LastTotal", Caption = "金额", ReportField = "年初金额", DisplayEmptyForZero = true, DisplayThousandSeperator = true, DecimalPrecision = 2, DecimalDigits = 2 });
					column.Children.Add(new TextColumn() { DataField = "LastRate", Caption = "结构", ReportField = "年初结构" });
					Form.grid.Columns.Add(column);
					break;
			}

			// The change column is always added last, whatever the analysis item.
			column = new Column() { Caption = "结构增减" };
			column.Children.Add(new XWNumberColumn() { DataField = "DiffTotal", Caption = "金额", ReportField = "增减金额", DisplayEmptyForZero = true, DisplayThousandSeperator = true, DecimalPrecision = 2, DecimalDigits = 2 });
			column.Children.Add(new TextColumn() { DataField = "DiffRate", Caption = "结构", ReportField = "增减结构" });
			Form.grid.Columns.Add(column);
		}
		#endregion


		#region ShowConditiontoTitle 顶部显示分析与对比条件
		private void ShowConditiontoTitle()
		{
			//设置分析期间
			FAnalysePeriodStr = "";
			//设置对比期间
			FContrastPeriodStr = "";

			// The label strings are stored in fields because LoadPrintMasterData prints them
			// later.
			switch (FAnalyseItem)
			{
				case 0:			//按月分析
					FAnalysePeriodStr = AnalyseComFunc.FormatAnalysePeriod(FAnalyseItem, FAnalysePeriod);

					// Formatting the just-cleared string only yields the literal 本年年初.
					if (FContrastPeriod == 0)
						FContrastPeriodStr = string.Format("{0}本年年初", FContrastPeriodStr);
					else
						FContrastPeriodStr = AnalyseComFunc.FormatAnalysePeriod(FAnalyseItem, FContrastPeriod);
					break;
				case 1:			//按季分析
					AnalyseComFunc analyseComFunc = new AnalyseComFunc();
					FAnalysePeriodStr = AnalyseComFunc.FormatAnalysePeriod(FAnalyseItem, FAnalysePeriod);

					if (FContrastPeriod == 0)
						FContrastPeriodStr = string.Format("{0}本年年初", FContrastPeriodStr);
					else
						FContrastPeriodStr = AnalyseComFunc.FormatAnalysePeriod(FAnalyseItem, FContrastPeriod);
					break;
				case 2:			//按年分析
					FAnalysePeriodStr = (FAnalysePeriod / 100).ToString();
					FAnalysePeriodStr = string.Format("{0}年", FAnalysePeriodStr);
					// In year mode the contrast is always the start of the year.
					FContrastPeriodStr = string.Format("{0}本年年初", FContrastPeriodStr);
					break;
			}

			Form.label1.Text = string.Format("分析期间：{0}", FAnalysePeriodStr);
			Form.label2.Text = string.Format("对比期间：{0}", FContrastPeriodStr);
		}
		#endregion

		#region GetAnalyseCfg 获取分析相关配置信息
		private void GetAnalyseCfg()
		{
			AnalyseComFunc analyseComFunc = new AnalyseComFunc();
			// Used when the first field of the ini entry is blank.
			string defaultFileName = analyseComFunc.GetTradeReportPath("资产负债表.gcp");

			#region 取分析配置
			//取分析配置
			string FAnalyseCfg = reportInfo.ReadIniConfig(CfgFile, "资产负债表", "AnalyseFile", "");
			// Appending ten commas guarantees at least eleven parts, so indexes 0 to 10 exist even
			// for an empty or short entry. For example, "a.gcp,1,5" splits into 13 parts; parts 3
			// to 10 are empty, giving 0 through StrToIntDef and "" for the total fields.
			string[] FAnalyseArray = (FAnalyseCfg + new string(',', 10)).Split(new char[] { ',' });

			FAnalyse.rasName = "资产负债表";
			//报表文件名
			FAnalyse.rasFileName = (string.IsNullOrEmpty(FAnalyseArray[0].Trim())) ? defaultFileName : FAnalyseArray[0].Trim();
			//数据填充起始列
			FAnalyse.rasColStart = BasicFun.StrToIntDef(FAnalyseArray[1], 0);
			//数据填充结束列
			FAnalyse.rasColEnd = BasicFun.StrToIntDef(FAnalyseArray[2], 0);
			//数据开始行
			FAnalyse.rasRowStart = BasicFun.StrToIntDef(FAnalyseArray[3], 0);
			//数据结束行
			FAnalyse.rasRowEnd = BasicFun.StrToIntDef(FAnalyseArray[4], 0);
			//数据项目代次栏
			FAnalyse.rasHurdle = BasicFun.StrToIntDef(FAnalyseArray[5], 0);
			//总账余额栏
			FAnalyse.rasNumberCol = BasicFun.StrToIntDef(FAnalyseArray[6], 0);
			//计算总资产起始栏
			FAnalyse.rasTotalStart1 = FAnalyseArray[7];
			//计算总资产结束栏
			FAnalyse.rasTotalEnd1 = FAnalyseArray[8];
			//计算权益总计起始栏
			FAnalyse.rasTotalStart2 = FAnalyseArray[9];
			//计算权益总计结束栏
			FAnalyse.rasTotalEnd2 = FAnalyseArray[10];
			#endregion

			#region 取对比配置
			//取对比配置
			string ContrastCfg = reportInfo.ReadIniConfig(CfgFile, "资产负债表", "ContrastFile", "");
			// Padded the same way as the analysis entry.
			string[] ContrastCfgArray = (ContrastCfg + new string(',', 10)).Split(new char[] { ',' });

			FContrast.rasName = "资产负债表";
			//报表文件名
			FContrast.rasFileName = (string.IsNullOrEmpty(ContrastCfgArray[0].Trim())) ? defaultFileName : ContrastCfgArray[0].Trim();
			//数据填充起始列
			FContrast.rasColStart = BasicFun.StrToIntDef(ContrastCfgArray[1], 0);
			//数据填充结束列
			FContrast.rasColEnd = BasicFun.StrToIntDef(ContrastCfgArray[2], 0);
			//数据开始行
			FContrast.rasRowStart = BasicFun.StrToIntDef(ContrastCfgArray[3], 0);
			//数据结束行
			FContrast.rasRowEnd = BasicFun.StrToIntDef(ContrastCfgArray[4], 0);
			//数据项目代次栏
			FContrast.rasHurdle = BasicFun.StrToIntDef(ContrastCfgArray[5], 0);
			//总账余额栏
			FContrast.rasNumberCol = BasicFun.StrToIntDef(ContrastCfgArray[6], 0);
			//计算总资产起始栏
			FContrast.rasTotalStart1 = ContrastCfgArray[7];
			//计算总资产结束栏
			FContrast.rasTotalEnd1 = ContrastCfgArray[8];
			//计算权益总计起始栏
			FContrast.rasTotalStart2 = ContrastCfgArray[9];
			//计算权益总计结束栏
			FContrast.rasTotalEnd2 = ContrastCfgArray[10];
			#endregion
		}
		#endregion

		#region Analyse 分析
		private bool Analyse()
		{
			// Remember the current choices so that every failure path below can restore them.
			FAnalysePeriodOld = FAnalysePeriod;
			FContrastPeriodOld = FContrastPeriod;
			FAnalyseItemOld = FAnalyseItem;

			FAnalysePeriod = PageParams.GetValue<int>("AsPeriod", 0);   //分析期间
			FContrastPeriod = PageParams.GetValue<int>("CsPeriod", 0);   //对比期间
			FAnalyseItem = PageParams.GetValue<int>("AsItem", 0);   //分析项目

			bool isSuccess = false;
			bool aIsSuccess = false;

			// Both books receive the resolved month period, the IniOver flag from ServerContext,
			// and their own layout settings.
			DalteLinBook AnalyseBook = new DalteLinBook(GetAnalysePeriod(), Convert.ToBoolean(ServerContext["IniOver"]), FAnalyse);
			DalteLinBook ContrastBook = new DalteLinBook(GetContrastPeriod(), Convert.ToBoolean(ServerContext["IniOver"]), FContrast);

			DalteLinData AReportData = new DalteLinData();
			DalteLinData CReportData = new DalteLinData();

			// Each failure path restores the fields, shows a message and returns false before
			// dataSource is touched, so the grid keeps its previous rows.
			if (!AnalyseBook.CheckReportFileExists())
			{
				FAnalysePeriod = FAnalysePeriodOld;
				FContrastPeriod = FContrastPeriodOld;
				FAnalyseItem = FAnalyseItemOld;
				MessageBox.Show(string.Format("资产负债表文件“{0}”没有找到，请重新设置。", FAnalyse.rasFileName));
				return false;
			}
			// Also fills dAnAssTotal and dAnDebTotal, which WriteGridData needs.
			AReportData = AnalyseBook.LoadReportData(ref isSuccess, GetAnalysePeriod(), false, ref dAnAssTotal, ref dAnDebTotal);
			if (!isSuccess)
			{
				FAnalysePeriod = FAnalysePeriodOld;
				FContrastPeriod = FContrastPeriodOld;
				FAnalyseItem = FAnalyseItemOld;
				MessageBox.Show("没有对应期间的分析报表数据页，不能对比。");
				return false;
			}

			if (!ContrastBook.CheckReportFileExists())
			{
				FAnalysePeriod = FAnalysePeriodOld;
				FContrastPeriod = FContrastPeriodOld;
				FAnalyseItem = FAnalyseItemOld;
				MessageBox.Show(string.Format("资产负债表文件“{0}”没有找到，请重新设置。", FContrast.rasFileName));
				return false;
			}
			// A contrast period of zero or less (year mode, or a contrast period of 0) loads
			// December of CurrentYear with isBegin set, e.g. year 2024 gives 202412.
			int CPeriod = GetContrastPeriod();
			bool isBegin = (CPeriod <= 0);
			if (isBegin)
				CPeriod = (AppUtils.ToInt32(ServerContext["CurrentYear"])) * 100 + 12;
			CReportData = ContrastBook.LoadReportData(ref aIsSuccess, CPeriod, isBegin, ref dCnAssTotal, ref dCnDebTotal);
			if (!aIsSuccess)
			{
				FAnalysePeriod = FAnalysePeriodOld;
				FContrastPeriod = FContrastPeriodOld;
				FAnalyseItem = FAnalyseItemOld;
				MessageBox.Show("没有对应期间的对比报表数据页，不能对比。");
				return false;
			}

			// Cleared only after both loads succeed.
			if (dataSource.Count != 0)
				dataSource.Clear();

			// Walks the analysis items in order and looks up each item number in the contrast
			// data. Contrast items that come before a match and are not yet written become
			// contrast-only rows, and the match is written as one paired row. For example,
			// analysis A,B,C against contrast B,X,C gives rows A (analysis only), B, X (contrast
			// only), C.
			int i = 0; //分析文件数据项目下标【同时作为行数】
			int j = 0; //对比文件数据项目下标
			while (i <= AReportData.Count - 1)
			{
				string strAItemNumber = AReportData.ItemNumber[i];
				int iIndex = CReportData.IndexOfItemsNumber(strAItemNumber);
				if (iIndex < 0)		//对比文件里面没有该数据项目（不论是什么科目，记为权益）
				{
					// Contrast amount 0 leaves the contrast rate blank.
					WriteGridData(AReportData.Items[i].Hurdle, 1, AReportData.Items[i].Text, AReportData.Items[i].Total, 0);
					i++;
				}
				else
				{
					if (i < iIndex)		//分析文件与对比文件的数据项目行数不一致
					{
						while (j < iIndex)	//将对比文件里的本行前面的数据项目全部处理掉
						{
							WriteGridData(1, CReportData.Items[j].Hurdle, CReportData.Items[j].Text, 0, CReportData.Items[j].Total);
							j++;
						}
						// j can already be past iIndex when that contrast item was consumed
						// earlier; the row is then written as analysis only.
						if (j == iIndex)		//将对比文件里的本行数据项目与分析文件里的数据项目保持一致，再处理
						{
							if (j >= CReportData.Count)
							{
								i++;
								continue;
							}
							WriteGridData(AReportData.Items[i].Hurdle, CReportData.Items[j].Hurdle, AReportData.Items[i].Text, AReportData.Items[i].Total, CReportData.Items[j].Total);
							i++;
							j++;
						}
						else
						{
							WriteGridData(AReportData.Items[i].Hurdle, 1, AReportData.Items[i].Text, AReportData.Items[i].Total, 0);
							i++;
						}
					}
					else if (i >= iIndex)	//分析文件换数据项目行数等于或者小于【按正常情况下比较，一般不会出现这种情况】
					{
						while (j < iIndex)
						{
							WriteGridData(1, CReportData.Items[j].Hurdle, CReportData.Items[j].Text, 0, CReportData.Items[j].Total);
							j++;
						}
						if (j == iIndex)
						{
							WriteGridData(AReportData.Items[i].Hurdle, CReportData.Items[j].Hurdle, AReportData.Items[i].Text, AReportData.Items[i].Total, CReportData.Items[j].Total);
							j++;
						}
						else
							WriteGridData(AReportData.Items[i].Hurdle, 1, AReportData.Items[i].Text, AReportData.Items[i].Total, 0);

						i++;
					}
				}
			}
			// Contrast items after the last match have no analysis counterpart and are appended as
			// contrast-only rows.
			while (j <= CReportData.Count - 1)
			{
				WriteGridData(1, CReportData.Items[j].Hurdle, CReportData.Items[j].Text, 0, CReportData.Items[j].Total);
				j++;
			}
			return true;
		}
		#endregion

		/// <summary>
		/// 获取具体的分析期间
		/// </summary>
		/// <returns></returns>
		private int GetAnalysePeriod()
		{
			// Month mode uses the period as is.
			int iPeriod = FAnalysePeriod;
			switch (FAnalyseItem)
			{
				case 0:			//按月分析
					break;
				case 1:			//按季分析
					// Quarter mode maps quarter q to its last month: 202402 → 2024*100 + 2*3 =
					// 202406.
					iPeriod = FAnalysePeriod / 100 * 100 + ((FAnalysePeriod % 100) * 3);
					break;
				case 2:			//按年分析
					// Year mode adds 12 to a year-only period: 202400 → 202412.
					iPeriod = FAnalysePeriod + 12;
					break;
			}

			return iPeriod;
		}

		/// <summary>
		/// 获取具体的对比期间
		/// </summary>
		/// <returns></returns>
		private int GetContrastPeriod()
		{
			int iPeriod = FContrastPeriod;
			switch (FAnalyseItem)
			{
				case 0:			//按月分析
					break;
				case 1:			//按季分析
					iPeriod = FContrastPeriod / 100 * 100 + ((FContrastPeriod % 100) * 3);
					break;
				case 2:			//按年分析
					// Zero tells Analyse to load the start-of-year data.
					iPeriod = 0;
					break;
			}

			return iPeriod;
		}

		#region WriteGridData 填充数据
		/// <summary>
		/// 填充数据
		/// </summary>
		private void WriteGridData(int nHur, int nCHur, string AName, double AValue, double CValue)
		{
			// Rates stay 0 when a side is blank, so a one-sided row shows that side's full rate as
			// the change.
			double ARate = 0;
			double CRate = 0;

			IHashObject newItem = new HashObject();
			//科目名称
			newItem["DataItem"] = AName;

			//分析
			newItem["CurTotal"] = AValue.ToString("f2");
			// Hurdle 1 divides by the asset total and any other value divides by the equity total.
			// For example, 250 over an asset total of 1000 gives 0.25, shown as 25.00%.
			if (BasicFun.IsZero(AValue) || BasicFun.IsZero(dAnAssTotal))
				newItem["CurRate"] = "";
			else
			{
				if (nHur == 1)
					ARate = BasicFun.FloatToFloatBit(AValue / dAnAssTotal, digits);
				else
					ARate = BasicFun.FloatToFloatBit(AValue / dAnDebTotal, digits);
				newItem["CurRate"] = string.Format("{0}%", (ARate * 100).ToString("f2"));
			}

			//对比
			newItem["LastTotal"] = CValue.ToString("f2");
			// The contrast side uses its own totals from the contrast report.
			if (BasicFun.IsZero(CValue) || BasicFun.IsZero(dCnAssTotal))
				newItem["LastRate"] = "";
			else
			{
				if (nCHur == 1)
					CRate = BasicFun.FloatToFloatBit(CValue / dCnAssTotal, digits);
				else
					CRate = BasicFun.FloatToFloatBit(CValue / dCnDebTotal, digits);
				newItem["LastRate"] = string.Format("{0}%", (CRate * 100).ToString("f2"));
			}

			//增减
			newItem["DiffTotal"] = (AValue - CValue).ToString("f2");
			// The change rate is left blank when the two rates cancel out.
			if (!BasicFun.IsZero(ARate - CRate))
				newItem["DiffRate"] = string.Format("{0}%", ((ARate - CRate) * 100).ToString("f2"));
			else
				newItem["DiffRate"] = "";

			dataSource.Add(newItem);
		}
		#endregion

		#region btnCond_Click 列项目对比条件设置
		/// <summary>
		/// Opens the comparison-condition dialog on a clone of PageParams, keeping a clone of the
		/// old values for rollback.
		/// </summary>
		internal void btnCond_Click(object sender, EventArgs e)
		{
			AnalysebyCondAction analysebyCond = new AnalysebyCondAction();
			IHashObject oldParams = this.PageParams.Clone();
			analysebyCond.Form.PageParams = this.PageParams.Clone();
			analysebyCond.Form.ShowModal();

			// On Ok, takes the dialog's params, rereads the file config and reruns Analyse. On
			// failure it restores the old params and rebuilds the columns over the unchanged
			// dataSource.
			analysebyCond.Form.Ok += delegate(object sender1, System.ComponentModel.CancelEventArgs e1)
			{
				this.PageParams = analysebyCond.Form.PageParams.Clone();
				this.GetAnalyseCfg();
				if (Analyse())
				{
					IniGrid();
					Form.grid.Refresh(dataSource);
					ShowConditiontoTitle();
				}
				else
				{
					this.PageParams = oldParams.Clone();
					IniGrid();
					Form.grid.Refresh(dataSource);
					ShowConditiontoTitle();
				}
			};
		}
		#endregion

		/// <summary>
		/// 分析条件设置
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void btnSet_Click(object sender, EventArgs e)
		{
			// Same flow as btnCond_Click, but with the analysis-setting dialog.
			AnalysebyAssSetAction analysebyAssSet = new AnalysebyAssSetAction();
			analysebyAssSet.Form.PageParams = PageParams.Clone();
			analysebyAssSet.Form.ShowModal();
			IHashObject oldPageParams = this.PageParams.Clone();

			analysebyAssSet.Form.Ok += delegate(object sender1, System.ComponentModel.CancelEventArgs e1)
			{
				this.PageParams = analysebyAssSet.Form.PageParams.Clone();
				this.GetAnalyseCfg();
				if (Analyse())
				{
					IniGrid();
					Form.grid.Refresh(dataSource);
					ShowConditiontoTitle();
				}
				else
				{
					// Unlike btnCond_Click, the failure path does not call ShowConditiontoTitle,
					// so the labels keep their previous text.
					this.PageParams = oldPageParams.Clone();
					IniGrid();
					Form.grid.Refresh(dataSource);
				}
			};
		}

		/// <summary>
		/// 不显示列设置菜单(调用resetconfig方法时引发)
		/// 重新创建列【主要是为了让打印时候的表格列能显示】
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void gridAfterReset(object sender, EventArgs e)
		{
			// Columns are rebuilt from the current period fields and then refilled from the grid's
			// existing data source.
			this.IniGrid();
			this.Form.grid.Refresh(this.Form.grid.DataSource);
		}

		/// <summary>
		/// 重写主数据填充
		/// </summary>
		/// <param name="e"></param>
		protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
		{
			base.LoadPrintMasterData(ref e);

			// Prints the label strings from the last ShowConditiontoTitle call.
			AddMasterField("分析期间", this.FAnalysePeriodStr, ref e);
			AddMasterField("对比期间", this.FContrastPeriodStr, ref e);
		}

		internal void DoBtnCloseClick(object sender, EventArgs e)
		{
			// Closes the form.
			this.Form.Close();
		}
	}
}
