/*
 * Runs a barcode-printing page: the user picks inventory types through a selector, the grid is
 * re-queried with a filter built from those types, and grid rows are sent to the barCodePrint
 * control. Three parallel lists (titles, widths, values) are cleared and refilled by each print
 * path and passed to WriteData as arrays, so they must stay aligned by index. DoPrintSet fills one
 * row of values for the focused row and opens the printer configuration. DoBarcodePrint has the
 * server check the selection, asks for a count, then DoBarPrintClick writes one value row per
 * ticked record and prints. Unit changes re-query the grid through PageParams.
 */
using System;
using System.Collections;
using System.Text;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Message;
using CommonClient.Selector;
using IndustryTradeServer.BasicInfo.BusinessManage;
using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;
using MessageBox = Galbenia.Windows.Common.MessageBox;
using System.Collections.Generic;
using Carpa.Net;
using System.Windows.Controls;
using Carpa.Collections;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
	public class BarcodePrintAction : PageAction<BarcodePrintForm, BarcodePrintServiceProxy>
	{
		#region 页面参数变量

		private IList dataSource = new List<string>();
		/// <summary>
		/// ColTitles, ColWidths and ColVaules are read as columns by index: AddBarCodeConfig
		/// appends to all three at once and ClearBarCodeConfig empties all three.
		/// </summary>
		private List<string> ColTitles = new List<string>();
		private List<string> ColWidths = new List<string>();
		private List<string> ColVaules = new List<string>();

		#endregion

		#region 构造函数

		public BarcodePrintAction(BarcodePrintForm form)
			: base(form)
		{
		}

		public BarcodePrintAction()
		{
		}

		protected override BarcodePrintForm CreateForm()
		{
			return GamlReader.LoadForm<BarcodePrintForm>("BasicInfo/BusinessManage/BarcodePrint.gaml");//绑定界面
		}

		#endregion

		#region 设置权限 界面重置设置

		/// <summary>
		///		页面对象初始化方法
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			ClientCommonLibrary.Common.CommonFunc.SetXWGridRightDisableFields(base.Form.grid);
		}

		#endregion

		#region 通用函数

		/// <summary>
		/// 添加门店条码打印配置 标题 宽度 数值
		/// </summary>
		/// <param name="colTitle"></param>
		/// <param name="colWidth"></param>
		/// <param name="colVaule"></param>
		private void AddBarCodeConfig(string colTitle, string colWidth, string colVaule)
		{
			ColTitles.Add(colTitle);
			ColWidths.Add(colWidth);
			ColVaules.Add(colVaule);
		}
		/// <summary>
		/// 清空门店条码配置数据
		/// </summary>
		private void ClearBarCodeConfig()
		{
			ColTitles.Clear();
			ColWidths.Clear();
			ColVaules.Clear();
		}
		#endregion

		#region 事件

		/// <summary>
		///  选存货事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void DoSelectPtype(object sender, EventArgs e)
		{
			SelectorEdit selector = new SelectorEdit();
			List<BaseSelectOption> options = new List<BaseSelectOption> { BaseSelectOption.BasicInfo, BaseSelectOption.Stopped, BaseSelectOption.CheckNum, BaseSelectOption.HasSonNum };
			//选存货类别
			SelectorIntf.SelectPtype(selector, options, result =>
			{
				// list gathers every type id the grid filter should cover: types already in the
				// grid plus the newly picked ones. list1 holds only the newly picked ids and is
				// used for the missing-barcode check.
				IList list = new List<string>();
				IList list1 = new List<string>();

				string typeid = "";//存货类别
				String sqlWhere = "";//内容
				String sqlWhere1 = "";//内容
				String wetitle = "''";//唯一列的标题
				StringBuilder sqlcolwhere1 = new StringBuilder();
				StringBuilder sqlcolwhere2 = new StringBuilder();
				bool haswe = false;
				Carpa.Collections.IHashObject p;

				// Seeds list with the types already in the grid, so earlier rows stay in the
				// refreshed filter; duplicate ids are skipped.
				for (int i = 0; i < base.Form.grid.DataSource.Count; i++)
				{
					p = new Carpa.Collections.HashObject();
					typeid = (base.Form.grid.DataSource[i] as HashObject).GetValue<string>("ptypeid");

					if (list.Contains(typeid))
					{
						continue;
					}
					list.Add(typeid);
				}
				foreach (ClientCommonLibrary.Common.Ptype ptype in result)
				{
					typeid = ptype.TypeId;
					// Picking the "00000" entry sets haswe and stops the loop, so the rights-based
					// WHERE clause below is kept unchanged for both queries.
					if ("00000" == typeid)
					{
						haswe = true;
						break;
					}
					// Types with SonNum below zero are added as they are; any other type is
					// expanded through GetPtypeInfo, and each returned typeid is added instead.
					if (ptype.SonNum < 0)
					{
						list1.Add(typeid);
						if (list.Contains(typeid))
						{
							continue;
						}
						list.Add(typeid);
					}
					else
					{
						IList ilist = base.Service.GetPtypeInfo(typeid);
						foreach (IHashObject ih in ilist)
						{
							p = ih;
							list1.Add(p.GetValue<string>("typeid"));
							if (list.Contains(p.GetValue<string>("typeid")))
							{
								continue;
							}
							list.Add(p.GetValue<string>("typeid"));
						}
					}
				}
				sqlWhere = "";
				// Default filter: types the current operator has rights to, with sonnum = 0 and
				// deleted = 0. Single quotes in the operator id are doubled.
				sqlWhere = string.Format(" WHERE P.typeId IN ( SELECT typeid FROM GetUserHasRightsP('{0}') WHERE sonnum = 0 and deleted = 0  ) ", (GlobalStaticParams.CurrOperatorId + "").Replace("'", "''"));
				sqlWhere1 = sqlWhere;
				if (!haswe)
				{
					for (int i = 0; i < list.Count; i++)
					{
						// Builds ", 'A1', 'B2'" and Substring(2) drops the leading ", ", giving
						// "'A1', 'B2'". If list is empty, wetitle stays "''", so the clause
						// becomes IN ('') and matches nothing.
						sqlcolwhere1.Append(", '");
						sqlcolwhere1.Append((list[i] + "").Replace("'", "''"));
						sqlcolwhere1.Append("'");
					}
					if (list.Count > 0)
						wetitle = sqlcolwhere1.ToString().Substring(2, sqlcolwhere1.ToString().Length - 2);
					sqlWhere = string.Format(" WHERE P.typeId IN ( {0} ) ", wetitle);

					for (int i = 0; i < list1.Count; i++)
					{
						sqlcolwhere2.Append(", '");
						sqlcolwhere2.Append((list1[i] + "").Replace("'", "''"));
						sqlcolwhere2.Append("'");
					}
					// Same quoting for list1; with no newly picked ids the clause is IN ('').
					if (list1.Count > 0)
						sqlWhere1 = sqlcolwhere2.ToString().Substring(2, sqlcolwhere2.ToString().Length - 2);
					else
						sqlWhere1 = "''";
					sqlWhere1 = string.Format(" WHERE P.typeId IN ( {0} ) ", sqlWhere1);

				}
				string unit = base.Form.dpFilter.Value.ToString();
				MessageComm mmsg = new MessageComm();
				IList tempIList = new List<string>();
				// A unit of 0 disables the unit test; unit "2" appends " AND ( 2 = 0 or PU.nUnit =
				// 2 ) ". AppUtils.ToInt32 turns the dropdown value into the number that goes into
				// the SQL.
				sqlWhere1 += string.Format(" AND ( {0} = 0 or PU.nUnit = {0} ) ", AppUtils.ToInt32(unit));
				// Each row returned lacks a barcode for that unit. All of them are gathered into
				// one message shown before the grid refresh.
				tempIList = base.Service.GetNoBarCode(sqlWhere1);
				for (int i = 0; i < tempIList.Count; i++)
				{
					IHashObject tempIHashObject = tempIList[i] as IHashObject;
					mmsg.AddMsg(string.Format("存货【{0}】单位类型【{1}】无条码信息将不会被添加。", tempIHashObject.GetValue<string>("fullname"), tempIHashObject.GetValue<string>("dwlx")));
				}
				if (mmsg.HasMsg())
				{
					mmsg.ShowMsg();
				}

				// The pager query takes wsCondition and Unit from PageParams. DoDropDownChange
				// later refreshes with this same wsCondition.
				PageParams["wsCondition"] = sqlWhere;
				PageParams["Unit"] = unit;
				base.Form.grid.Pager.RefreshPage(PageParams);
			});

		}

		/// <summary>
		/// Returns false as soon as any row's ptypeid equals str, and true otherwise, including for
		/// an empty list.
		/// </summary>
		private bool DoJudge(IList list1, String str)
		{
			for (int i = 0; i < list1.Count; i++)
			{
				if ((list1[i] as HashObject).GetValue<string>("ptypeid") == str)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Removes every ASCII comma from values sent to the print control. The comment fields
		/// below replace commas with full-width ones instead.
		/// </summary>
		private string FormatStr(string str)
		{
			return str.Replace(",", "");
		}

		/// <summary>
		///打印设置事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void DoPrintSet(object sender, EventArgs e)
		{
			// Returns without doing anything when the grid is empty or has no selected row.
			if (base.Form.grid.RecordCount == 0)
				return;

			IHashObject ih = base.Form.grid.SelectedRowData;
			if (ih == null)
				return;
			IHashObject ptypeinfo = base.Service.GetPtype(ih.GetValue<string>("ptypeid"))[0] as IHashObject;

			ClearBarCodeConfig();

			// The order of these calls sets the column order passed to the print control. Each
			// call supplies one title, width and sample value taken from the selected row.
			AddBarCodeConfig("存货编号", "50", FormatStr(ptypeinfo.GetValue<string>("usercode")));
			AddBarCodeConfig("存货全名", "66", FormatStr(ptypeinfo.GetValue<string>("fullname")));
			AddBarCodeConfig("存货简名", "66", FormatStr(ptypeinfo.GetValue<string>("name")));
			AddBarCodeConfig("规格", "120", FormatStr(ptypeinfo.GetValue<string>("standard")));
			AddBarCodeConfig("型号", "20", FormatStr(ptypeinfo.GetValue<string>("type")));
			AddBarCodeConfig("品牌", "66", FormatStr(ih.GetValue<string>("brand", "")));
			AddBarCodeConfig("条码", "50", FormatStr(ih.GetValue<string>("barcode")));
			AddBarCodeConfig("单位", "20", FormatStr(ih.GetValue<string>("unitname")));
			AddBarCodeConfig("单位关系", "20", ih.GetValue<double>("unitrate").ToString());
			AddBarCodeConfig("零售价", "32", ih.GetValue<double>("retailprice").ToString());

			// One extra column per server-defined price column. Its value is read from
			// GetPtypePrice by the lower-cased datafield, with 0 when that field is absent.
			IList list = base.Service.GetPtypePriceColumn();
			IHashObject hashObject = base.Service.GetPtypePrice(ih.GetValue<string>("ptypeid"), ih.GetValue<int>("nunit"));

			foreach (IHashObject lihash in list)
			{
				AddBarCodeConfig(lihash.GetValue<string>("showname", ""), "20", hashObject.GetValue<double>(lihash.GetValue<string>("datafield", "").ToLower(), 0).ToString());
			}

			// Eight spare columns, comment1 to comment8. ASCII commas in them become full-width
			// commas.
			for (int i = 1; i < 9; i++)
			{
				AddBarCodeConfig("存货备用" + i.ToString(), "255", ptypeinfo.GetValue<string>("comment" + i.ToString(), "").Replace(",", "，"));
			}
			// Trailing print-count column, set to 1 for the configuration sample.
			AddBarCodeConfig("nPrintBarCount", "32", "1");

			// WriteData receives the single sample row, and Config then opens the control's layout
			// setup with that row.
			base.Form.barCodePrint.WriteData(ColTitles.ToArray(), ColWidths.ToArray(), ColVaules.ToArray());

			base.Form.barCodePrint.Config();
		}

		/// <summary>
		///关闭事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void DoClose(object sender, EventArgs e)
		{
			base.Form.Close();
		}

		/// <summary>
		/// 条码打印按钮
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void DoBarcodePrint(object sender, EventArgs e)
		{
			UIUtils.CheckError(base.Form.grid.SelectedItems.Count == 0, "请先选择存货。");
			// The callback runs through CheckPtype for the selected items. It opens the ask
			// dialog, and its Ok handler reads the count text with AppUtils.ToInt32 and prints
			// that many.
			base.Service.CheckPtype(base.Form.grid.SelectedItems, () =>
			{
			int num = 0;
			var page = new BarcodeAskAction();
			page.Form.ShowModal();
			page.Form.Ok +=
				(sender1, e1) =>
				{
					num = AppUtils.ToInt32(page.Form.num.Text);
					DoBarPrintClick(num);
				};
			});
		}
		/// <summary>
		/// 包含打印数量的打印条码方法
		/// </summary>
		/// <param name="num"></param>
		private void DoBarPrintClick(int num)
		{
			PageParams["Error"] = false;
			String error = "";
			string outputMsg = "";
			//配置条码打印参数
			ClearBarCodeConfig();
			AddBarCodeConfig("存货编号", "50", "");
			AddBarCodeConfig("存货全名", "66", "");
			AddBarCodeConfig("存货简名", "66", "");
			AddBarCodeConfig("规格", "120", "");
			AddBarCodeConfig("型号", "20", "");
			AddBarCodeConfig("品牌", "66", "");
			AddBarCodeConfig("条码", "50", "");
			AddBarCodeConfig("单位", "20", "");
			AddBarCodeConfig("单位关系", "20", "");
			AddBarCodeConfig("零售价", "32", "");
			AddBarCodeConfig("自定义", "20", "");

			IList list = base.Service.GetPtypePriceColumn();
			foreach (IHashObject lihash in list)
			{
				AddBarCodeConfig(lihash.GetValue<string>("showname", ""), "20", "");
			}

			for (int i = 1; i < 9; i++)
			{
				AddBarCodeConfig("存货备用" + i.ToString(), "255", "");
			}
			AddBarCodeConfig("nPrintBarCount", "32", "1");

			ColVaules.Clear();
			for (int i = 0; i < base.Form.grid.RecordCount; i++)
			{
				IHashObject ih = base.Form.grid.DataSource[i] as IHashObject;

				// Only rows whose "selectd" flag is true are printed.
				if (!ih.GetValue<Boolean>("selectd"))
					continue;

				string ptypeId = ih.GetValue<string>("ptypeid");
				IHashObject ptypeinfo = base.Service.GetPtype(ptypeId)[0] as IHashObject;

				ColVaules.Add(FormatStr(ptypeinfo.GetValue<string>("usercode", "")));
				ColVaules.Add(FormatStr(ptypeinfo.GetValue<string>("fullname", "")));
				ColVaules.Add(FormatStr(ptypeinfo.GetValue<string>("name", "")));
				ColVaules.Add(FormatStr(ptypeinfo.GetValue<string>("standard", "")));
				ColVaules.Add(FormatStr(ptypeinfo.GetValue<string>("type", "")));
				ColVaules.Add(FormatStr(ih.GetValue<string>("brand", "")));
				ColVaules.Add(FormatStr(ih.GetValue<string>("barcode", "")));
				ColVaules.Add(FormatStr(ih.GetValue<string>("unitname", "")));
				ColVaules.Add(ih.GetValue<string>("unitrate", ""));
				ColVaules.Add(ih.GetValue<double>("retailprice").ToString());
				// Empty value for the 自定义 column, which keeps the later values aligned with their
				// titles.
				ColVaules.Add("");

				IHashObject hashObject = base.Service.GetPtypePrice(ih.GetValue<string>("ptypeid"), ih.GetValue<int>("nunit"));
				foreach (IHashObject lihash in list)
				{
					ColVaules.Add(hashObject.GetValue<double>(lihash.GetValue<string>("datafield", "").ToLower(), 0).ToString());
				}

				for (int j = 1; j < 9; j++)
				{
					ColVaules.Add(ptypeinfo.GetValue<string>("comment" + j.ToString(), "").Replace(",", "，"));
				}
				// The count column takes the requested num rather than the 1 used in DoPrintSet.
				ColVaules.Add(num.ToString());
			}
			base.Form.barCodePrint.WriteData(ColTitles.ToArray(), ColWidths.ToArray(), ColVaules.ToArray());
			bool print = false;
			// If Print throws, the message is stored and PageParams["Error"] is set. print stays
			// false, so the failure text is shown, but the exception message is not displayed.
			try
			{
				print = base.Form.barCodePrint.Print(num);
			}
			catch (Exception ee)
			{
				if (ee.Message != null)
				{
					error = ee.Message;
					PageParams["Error"] = true;
				}
			}
			if (print)
				outputMsg = "存货条码打印完成。";
			else
				outputMsg = "存货条码打印失败。";
			if (outputMsg != "")
				MessageBox.Show(outputMsg);
		}
		/// <summary>
		/// 判定是否含有非数字的方法
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		private bool JudgeInt(string name)
		{
			// Returns true only when every character is an ASCII digit 0–9. An empty string
			// returns true.
			string str = "0123456789";
			for (int i = 0; i < name.Length; i++)
			{
				if (str.IndexOf(name.Substring(i, 1)) < 0)
					return false;
			}
			return true;
		}
		/// <summary>
		/// 帮助菜单链接事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void HClick(object sender, EventArgs e)
		{
			AppUtils.ExecHelp("系统初始化/商品条码打印", false);
		}

        /// <summary>
        /// 选中值改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		internal void DoSelectedColChanged(object sender, ColumnChangeEventArgs e)
		{ 
			if (base.Form.grid.SelectedRowData == null)
			{
				return;
			}

			// Reacts only to edits of the "selectd" column. When the row has a ptypeid and
			// CheckPtypeExists returns false, the edited value is written back into the row
			// through ModifySelectedRowData.
			if (base.Form.grid.FocusedColumn.DataField == "selectd")
			{
				string ptypeId = base.Form.grid.SelectedRowData.GetValue<string>("ptypeid", "");
				if (!string.IsNullOrEmpty(ptypeId) && !base.Service.CheckPtypeExists(ptypeId))
				{
					IHashObject modifyRow = new HashObject();
					modifyRow["selectd"] = e.Value;
					base.Form.grid.ModifySelectedRowData(modifyRow);
				}
			}
		}

		/// <summary>
		/// 加载事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void DoLoading(object sender, EventArgs e)
		{
			List<BaseSelectOption> options = PageParams.GetValue<List<BaseSelectOption>>("SelectOption");
			
			// Sets which fields the ptypeid column shows and which fields are disabled.
			XWBaseInfoColumn column = base.Form.grid.FindColumn("ptypeid") as XWBaseInfoColumn;
			column.DisplayFields = "pusercode,pfullname,pbrfullname";
			column.DisableFields = "unit1,unit2,unit3,unitfz,unitrate,unitrate1,unitrate2,flpunitother,barcode";
		}
       

		/// <summary>
		/// 单位下拉框选中值改变事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void DoDropDownChange(object sender, EventArgs e)
		{
			// Refreshes the grid with the new Unit while keeping the previous wsCondition.
			// DeselectAll then clears any selection left over from the earlier rows.
			string unit = base.Form.dpFilter.Value.ToString();
			PageParams["Unit"] = unit;
			base.Form.grid.Pager.RefreshPage(PageParams);
			base.Form.grid.DeselectAll();
		}

		#endregion
	}
}
