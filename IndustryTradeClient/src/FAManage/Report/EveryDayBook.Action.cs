/*
 * Drives a daily account book report screen. Initialize turns the incoming page parameters into
 * query parameters, fills the book-style dropdown, shows the chosen account and period, and wires
 * the grid's refresh menu. PageParams is the shared state: the query, summary, book-style and
 * account handlers each update it and then reload the grid through
 * Service.GetDataSource(PageParams). Column visibility follows the selected book style, and
 * runtime and design visibility are always set together. Rendering handlers color rows by voucher
 * state, turn selected negative amounts red and display numbers without sign, while voucher
 * viewing opens the selected row's voucher with the button disabled until that form closes.
 */
namespace IndustryTradeClient.FAManage.Report
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Markup;
	using Carpa.Common;
	using Carpa.Collections;
	using Galbenia.Windows.Common;
	using Galbenia.Windows.Controls;
	using Galbenia.Windows.Controls.Extensions;
	using Galbenia.Windows.Gaml;


	using IndustryTradeClient.FAManage.Common;
	using IndustryTradeClient.FAManage.BusinessManage;
	using ClientCommonLibrary.Common;
	using IndustryTradeServer.FAManage.Report.Proxy;
	using IndustryTradeServer.FAManage.Common.Proxy;
	using Grasp.IndustryTrade.Controls.CMControls;
	using System.Windows.Browser;
	using System.ServiceModel;

	/// <summary>
	/// 日记账簿Action
	/// </summary>
	public class EveryDayBookAction : FAManageAction<EveryDayBookForm,EveryDayBookServiceProxy>
	{
		/// <summary>
		/// Data fields whose cell text turns red when negative; filled in Initialize and read by
		/// OnCellRenderingAccount.
		/// </summary>
		List<string> RedWordCol = new List<string>();
		IHashObject IniTotal = new HashObject();
		/// <summary>
		/// Voucher code last opened by DobtnViewVoucherClick.
		/// </summary>
		int IntVchcode;

		#region 构造函数
		public EveryDayBookAction(EveryDayBookForm form):base(form){}
		public EveryDayBookAction(){}
		protected override EveryDayBookForm CreateForm(){ return GamlReader.LoadForm<EveryDayBookForm>("FAManage/Report/EveryDayBook.gaml"); }
		#endregion

		public override void Initialize()
		{
			base.Initialize();

			Form.unaccount.BackColor = "CFFAD8";
			Form.accounted.BackColor = "#F1F7F8";
			Form.atype.SelectorPageParams["ShowUsercode"] = true;
			Form.atype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.All };
			// Seeds the summary setting with thirty '1' characters; DoBtnSummart passes this
			// string to the summary dialog and stores what it returns.
			PageParams["is_SummFlat"] = new string('1', 30);
			// SetQueryParams must run before any grid load, because it adds the prm_atypeid,
			// prm_select and prm_enddate keys derived from condition04, condition08 and beginDate.
			SetQueryParams(PageParams);
			IniAccountBook();
			SetTitleInfo(PageParams);

			RedWordCol.Clear();
			RedWordCol.Add("debittotal");
			RedWordCol.Add("debitoutmoney");
			RedWordCol.Add("lendtotal");
			RedWordCol.Add("lendoutmoney");
			RedWordCol.Add("endoutmoney");

			// DateType 2 shows the range as periods: beginPeriod and endPeriod get a dot after the
			// fourth character, so a value such as 202403 becomes 2024.03; any other DateType
			// formats beginDate and endDate as yyyy.MM.dd.
			this.DateType = PageParams.GetValue<int>("DateType");
			if (DateType == 2)
			{
				Form.lblCondition.Text = string.Format("期间：{0}--{1}",
                PageParams.GetValue<string>("beginPeriod").Insert(4, "."),
				PageParams.GetValue<string>("endPeriod").Insert(4, "."));
			}
			else
			{
				Form.lblCondition.Text = string.Format("期间：{0}--{1}",
                PageParams.GetValue<DateTime>("beginDate").ToString("yyyy.MM.dd"),
				PageParams.GetValue<DateTime>("endDate").ToString("yyyy.MM.dd"));
			}

			// Routes the grid's own refresh menu to DoBtnRefreshClick, which also restores the
			// account text.
			Form.grid.RefreshMenuClick += new EventHandler(this.DoBtnRefreshClick);
		}

		protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
		{
			base.LoadPrintMasterData(ref e);
			//日期
			DateType = PageParams.GetValue<int>("DateType");
			// In period mode the printed start and end dates are the dotted period strings, but in
			// both branches the year field is computed by the service from beginDate and endDate.
			if (DateType == 2)
			{
				AddMasterField("开始日期", PageParams.GetValue<string>("beginPeriod").Insert(4, "."), ref e);
				AddMasterField("结束日期", PageParams.GetValue<string>("endPeriod").Insert(4, "."), ref e);
				AddMasterField("查询条件所在年份", Service.GetDatesYear(DateUtils.DateToStr(PageParams.GetValue<DateTime>("beginDate")), DateUtils.DateToStr(PageParams.GetValue<DateTime>("endDate"))), ref e);
			}
			else
			{
				AddMasterField("开始日期", DateUtils.DateToStr(PageParams.GetValue<DateTime>("beginDate")), ref e);
				AddMasterField("结束日期", DateUtils.DateToStr(PageParams.GetValue<DateTime>("endDate")), ref e);
				AddMasterField("查询条件所在年份", Service.GetDatesYear(DateUtils.DateToStr(PageParams.GetValue<DateTime>("beginDate")), DateUtils.DateToStr(PageParams.GetValue<DateTime>("endDate"))), ref e);
			}
		}

		/// <summary>
		/// 设置报表标题
		/// </summary>
		/// <param name="action"></param>
		protected override void SetReportTitle(Grasp.IndustryTrade.Controls.CMControls.CMReportAction action)
		{
			base.SetReportTitle(action);
			// The report name carries the current book style text, e.g. 日记账簿--金额式.
			action.CMReportName = string.Format("日记账簿--{0}", Form.Crash.Text);
		}

		internal void HClick(object sender, EventArgs e)
		{
			//显示帮助文档
			AppUtils.ExecHelp("账务报表/账簿查询", false);
		}

		#region 查询条件处理方法
		/// <summary>
		/// 设置查询条件
		/// </summary>
		/// <param name="param"></param>
		private void SetQueryParams(IHashObject param)
		{
			PageParams["cMode"] = "E";
			PageParams["prm_atypeid"] = param.GetValue<string>("condition04");
			// condition08 equal to 1 selects ATYPECW; any other value selects ATYPECW_A.
			PageParams["prm_select"] = param.GetValue<int>("condition08") == 1 ? "ATYPECW" : "ATYPECW_A";
			// prm_enddate is derived by the service from beginDate formatted as yyyy.MM.dd, not
			// from endDate.
			PageParams["prm_enddate"] = Service.GetLastDateTime(PageParams.GetValue<DateTime>("beginDate").ToString("yyyy.MM.dd"));
		}

		/// <summary>
		/// 初始化账簿类型
		/// </summary>
		private void IniAccountBook()
		{
			// The 金额式 item is always added; the 外币金额式 item only when CheckSysCon(88) returns true.
			Form.Crash.Items.Clear();
			ListItem item = new ListItem();
			item.Value = "1";
			item.Text = "金额式";
			Form.Crash.Items.Add(item);

			if (GlobalStaticParams.CheckSysCon(88))
			{
				item = new ListItem();
				item.Value = "2";
				item.Text = "外币金额式";
				Form.Crash.Items.Add(item);
			}

			// A positive ForeignId selects the second style and its foreign-currency columns; zero
			// or a negative value selects the first.
			if (AppUtils.ToInt32(PageParams.GetValue<int>("ForeignId")) > 0)
			{
				Form.Crash.SelectedIndex = 1;
				SetColumnIsVisible("外币金额式");
			}
			else
			{
				Form.Crash.SelectedIndex = 0;
				SetColumnIsVisible("金额式");
			}
		}

		/// <summary>
		/// 设置科目信息
		/// </summary>
		/// <param name="param"></param>
		private void SetTitleInfo(IHashObject param)
		{
			// condition04 holds the account id, read as an empty string when absent.
			string typeId = param.GetValue<string>("condition04", string.Empty);
			Form.atype.Value = typeId;
			var atypeInfo = Service.GetATypeInfo(typeId);

			// Queued on the form's dispatcher after the service lookup; AtypeName keeps the same
			// text so DoBtnRefreshClick can put it back later.
			Form.Dispatcher.BeginInvoke(new Action(() =>
			{
				Form.atype.Text = string.Format("{0} {1}", atypeInfo.GetValue<string>("usercode"), VoucherCommon.GetATypeFullName(typeId));
				AtypeName = string.Format("{0} {1}", atypeInfo.GetValue<string>("usercode"), VoucherCommon.GetATypeFullName(typeId));
			}));

			this.DateType = PageParams.GetValue<int>("DateType");
			if (DateType == 2)
			{
				Form.lblCondition.Text = string.Format("期间：{0}--{1}",
                PageParams.GetValue<string>("beginPeriod").Insert(4, "."),
				PageParams.GetValue<string>("endPeriod").Insert(4, "."));
			}
			else
			{
				Form.lblCondition.Text = string.Format("期间：{0}--{1}",
				PageParams.GetValue<DateTime>("beginDate").ToString("yyyy.MM.dd"),
				PageParams.GetValue<DateTime>("endDate").ToString("yyyy.MM.dd"));
			}

		}
		#endregion

		bool bHasLoadYearOccur = false;
		/// <summary>
		/// Set from PageParams whenever the title or print header is built; 2 means period display.
		/// </summary>
		int DateType = 0;
		/// <summary>
		/// Last shown account text, written by SetTitleInfo and OnATypeSelected.
		/// </summary>
		string AtypeName = "";

		#region 方法事件
		/// <summary>
		/// 查询数据
		/// </summary>
		/// <param name="param"></param>
		internal void DoBtnQuery(object sender, EventArgs e)
		{
			EveryDayQueryAction everyDayQuery = new EveryDayQueryAction();

			var summaryFlag = PageParams.GetValue<string>("is_SummFlat");
			// The dialog opens with is_Mode E; on Ok, PageParams is replaced by a clone of the
			// dialog's parameters and the earlier summary string is put back so the summary choice
			// survives the replacement.
			everyDayQuery.Form.PageParams["is_Mode"] = "E";
			everyDayQuery.Form.ShowModal();
			everyDayQuery.Form.Ok += new EventHandler<CancelEventArgs>((sender1, e1) =>
			{
				PageParams = everyDayQuery.Form.PageParams.Clone();
				PageParams["is_SummFlat"] = summaryFlag;
				SetQueryParams(PageParams);
				SetTitleInfo(PageParams);

				int frxid = PageParams.GetValue<int>("ForeignId");

				// Book style and ColumnOpposite visibility are reapplied from the new ForeignId
				// and condition06 before the grid reloads.
				if(PageParams.GetValue<int>("ForeignId") == 0)
				{
					Form.Crash.SelectedIndex = 0;
					SetColumnIsVisible("金额式");
				}
				else
				{
					Form.Crash.SelectedIndex = 1;
					SetColumnIsVisible("外币金额式");
				}
				if (PageParams.GetValue<int>("condition06") == 0)
				{
					Form.grid.FindColumn("ColumnOpposite").IsVisible = true;
				}
				else
				{
					Form.grid.FindColumn("ColumnOpposite").IsVisible = false;
				}
				Form.grid.Refresh(Service.GetDataSource(PageParams));
			});
		}
		internal void DoBtnSummart(object sender, EventArgs e)
		{
			SummaryAction summary = new SummaryAction();

			// Only is_SummFlat goes to and comes back from the summary dialog; the grid then
			// reloads with otherwise unchanged PageParams.
			summary.PageParams["is_SummFlat"] = PageParams.GetValue<string>("is_SummFlat");
			summary.Form.ShowModal();
			summary.Form.Ok += new EventHandler<CancelEventArgs>((sender1, e1) =>
			{
				PageParams["is_SummFlat"] = summary.PageParams.GetValue<string>("is_SummFlat");
				Form.grid.Refresh(Service.GetDataSource(PageParams));
			});
		}

		internal void DoChangeCrash(object sender, EventArgs e)
		{
			// ShowType is 0 for 金额式 and 1 for any other text.
			if (Form.Crash.Text.ToString() == "金额式")
				PageParams["ShowType"] = 0;
			else
				PageParams["ShowType"] = 1;

			SetColumnIsVisible(Form.Crash.Text);

			//高级查询中的金额式和外币金额式合并到主界面中
			Form.grid.Refresh(Service.GetDataSource(PageParams));
		}

		/// <summary>
		/// 设置列的显示与否
		/// </summary>
		/// <param name="displayMode"></param>
		void SetColumnVisible(string displayMode)
		{
			// In 金额式 mode the three plain amount columns show; in 外币金额式 the currency name, rate
			// and _f columns show. The total columns without _f show for every mode other than
			// 金额式.
			Form.grid.FindColumn("columnDebit").IsVisible = displayMode == "金额式";
			Form.grid.FindColumn("columnLend").IsVisible = displayMode == "金额式";
			Form.grid.FindColumn("columnTotal").IsVisible = displayMode == "金额式";
			Form.grid.FindColumn("checkwaibiname").IsVisible = displayMode == "外币金额式";
			Form.grid.FindColumn("wrate").IsVisible = displayMode == "外币金额式";
			Form.grid.FindColumn("columnDebitTotal_f").IsVisible = displayMode == "外币金额式";
			Form.grid.FindColumn("columnDebitTotal").IsVisible = displayMode != "金额式";
			Form.grid.FindColumn("columnLendTotal_f").IsVisible = displayMode == "外币金额式";
			Form.grid.FindColumn("columnLendTotal").IsVisible = displayMode != "金额式";
			Form.grid.FindColumn("columnEndTotal_f").IsVisible = displayMode == "外币金额式";
			Form.grid.FindColumn("columnEndTotal").IsVisible = displayMode != "金额式";
			// ColumnOpposite shows only when condition06 is 0.
			if (PageParams.GetValue<int>("condition06") == 0)
			{
				Form.grid.FindColumn("ColumnOpposite").IsVisible = true;
			}
			else
			{
				Form.grid.FindColumn("ColumnOpposite").IsVisible = false;
			}
		}

		/// <summary>
		/// 设置列的显示与否
		/// </summary>
		/// <param name="displayMode"></param>
		void SetColumnDesignVisible(string displayMode)
		{
			// Same rules as SetColumnVisible, applied to DesignVisible so the column designer
			// matches the current style.
			Form.grid.FindColumn("columnDebit").DesignVisible = displayMode == "金额式";
			Form.grid.FindColumn("columnLend").DesignVisible = displayMode == "金额式";
			Form.grid.FindColumn("columnTotal").DesignVisible = displayMode == "金额式";
			Form.grid.FindColumn("checkwaibiname").DesignVisible = displayMode == "外币金额式";
			Form.grid.FindColumn("wrate").DesignVisible = displayMode == "外币金额式";
			Form.grid.FindColumn("columnDebitTotal_f").DesignVisible = displayMode == "外币金额式";
			Form.grid.FindColumn("columnDebitTotal").DesignVisible = displayMode != "金额式";
			Form.grid.FindColumn("columnLendTotal_f").DesignVisible = displayMode == "外币金额式";
			Form.grid.FindColumn("columnLendTotal").DesignVisible = displayMode != "金额式";
			Form.grid.FindColumn("columnEndTotal_f").DesignVisible = displayMode == "外币金额式";
			Form.grid.FindColumn("columnEndTotal").DesignVisible = displayMode != "金额式";
			if (PageParams.GetValue<int>("condition06") == 0)
			{
				Form.grid.FindColumn("ColumnOpposite").DesignVisible = true;
			}
			else
			{
				Form.grid.FindColumn("ColumnOpposite").DesignVisible = false;
			}
		 
		}
	   
		/// <summary>
		/// 设置列的显示与否
		/// </summary>
		/// <param name="displayMode"></param>
		void SetColumnIsVisible(string displayMode)
		{
			SetColumnVisible(displayMode);
			SetColumnDesignVisible(displayMode);
		}

		/// <summary>
		/// 科目选择时响应
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void OnATypeSelected(object sender, SelectorSelectedEventArgs e)
		{
			// The selector returns its picks in the retRecords hidden field; only the first record
			// is used, cast to Atype.
			var retRecords = e.Form.FindControl<HiddenField>("retRecords");
			Atype type = ((List<BaseInfo>)retRecords.Value)[0] as Atype;
			PageParams["beginAtypeid"] = type.TypeId;
			PageParams["prm_atypeid"] = type.TypeId;
			(sender as SelectorEdit).Text = string.Format("{0} {1}", type.UserCode, VoucherCommon.GetATypeFullName(type.TypeId));
			// beginAtypeid and prm_atypeid take the picked TypeId, while condition04 takes the
			// selector control's value.
			PageParams["condition04"] = Form.atype.Value;
			AtypeName = string.Format("{0} {1}", type.UserCode, VoucherCommon.GetATypeFullName(type.TypeId));
			Form.grid.Refresh(Service.GetDataSource(PageParams));
		}
		/// <summary>
		/// 调阅凭证
		/// </summary>
		internal void DobtnViewVoucherClick(object sender, EventArgs e)
		{
            IHashObject select = Form.grid.SelectedRowData;
			int vchcode = -1;
            // With no selected row the handler returns silently; a row without vchcode reads as 0,
            // which the CheckError call rejects with its message.
            if (select == null) return;
            vchcode = Form.grid.SelectedRowData.GetValue<int>("vchcode", 0);

			//检查验证
			UIUtils.CheckError(vchcode == -1||vchcode==0, "请将光标移动到有发生的数据行上，再调阅凭证。");
			// The button works as a reentry guard: it is disabled while the voucher form is open
			// and re-enabled in the close callback, so further clicks or double clicks do nothing
			// meanwhile.
			if (!Form.btnViewVoucher.IsEnabled)
				return;
			Form.btnViewVoucher.IsEnabled = false;
			IntVchcode = AppUtils.ToInt32(vchcode);
            CommonFunc.LoadVoucher(vchcode, false,false,true, (voucherForm, closedArgs) =>
			{
				Form.btnViewVoucher.IsEnabled = true;
			});
		}

		/// <summary>
		/// 表行双击调阅凭证
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void DoRowDblClick(object sender, EventArgs e)
		{
			// Double click goes through the button's click path, so the same checks and guard
			// apply.
			Form.btnViewVoucher.DoClick();
		}

        /// <summary>
        /// 表行呈现
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		internal void OnRowRendering(object sender, DataGridRowRenderingEventArgs e)
		{
            var rowData = e.RowData as IHashObject;
            // Rows without vchcode are white, vchcode 0 or less gets DBE8EE, and voucher rows get
            // CFFAD8 when accounte is empty or #F1F7F8 otherwise, matching the unaccount and
            // accounted colors set in Initialize.
            if (rowData == null || !rowData.ContainsKey("vchcode")) e.BackColor = "white";
            else if(rowData.GetValue<int>("vchcode")<=0) e.BackColor="DBE8EE";
            else e.BackColor = string.IsNullOrEmpty(rowData.GetValue<string>("accounte", string.Empty))?"CFFAD8":"#F1F7F8";
		}//end RowRendering.
		#region 打印非业务单据
		/// <summary>
		/// 选择打印表格
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void btnAccount_Click(object sender, EventArgs e)
		{
			// Both checks must pass before the print selection dialog opens in mode C.
			UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
			UIUtils.CheckError(!Service.GetLimit(1231), "没有使用账表打印的权限。");

			var printForm = new IndustryTradeClient.FAManage.BusinessManage.AtypePrintSelectAction();
			printForm.PageParams["cMode"] = "C";
			printForm.Form.ShowModal();
		}
		#endregion

		internal void OnCellRenderingAccount(object sender, DataGridCellRenderingEventArgs e)
		{
			string fieldName = e.Column.DataField;
			// Only RedWordCol fields are checked; a value below zero, e.g. -12.5 in endoutmoney,
			// turns the text red.
			if (!RedWordCol.Contains(fieldName)) return;

			HashObject dr = e.RowData as HashObject;
			// Rows that are not a HashObject are left unchanged.
			if (dr == null) return;

			if (dr.GetValue<double>(fieldName) < 0)
				e.TextColor = "red";
		}

		internal void DoGetDisplayTextAccout(object sender, ColumnGetDisplayTextEventArgs e)
		{
			// Applies to every XWNumberColumn: the sign is dropped, so -1200.5 is formatted from
			// Math.Abs as 1200.5, and on RedWordCol columns the red text is the only sign of a
			// negative value.
			if (!(e.Column is XWNumberColumn)) return;

			XWNumberColumn nc = e.Column as XWNumberColumn;

            // emptyAsZero is true only for columns whose TypeName is accounttotal.
            bool emptyAsZero = nc.TypeName == "accounttotal";

			// A null value is treated as zero.
			double n = e.Value == null ? 0 : Convert.ToDouble(e.Value);
			if (n < 0)
			{
				e.Text = NumberUtils.Format(Math.Abs(n), nc.DecimalDigits, nc.DecimalDigits, emptyAsZero, nc.DisplayEmptyForZero);
			}
			else if (n > 0)
			{
				e.Text = NumberUtils.Format(n, nc.DecimalDigits, nc.DecimalDigits, emptyAsZero, nc.DisplayEmptyForZero);
			}
			else
			{
				// Zero shows as empty when DisplayEmptyForZero is set, otherwise as 0 followed by
				// DecimalDigits zeros, e.g. 0.00 for two digits.
				e.Text = nc.DisplayEmptyForZero ? string.Empty : string.Format("0.{0}", new string('0', nc.DecimalDigits));
			}
		}

		/// <summary>
		/// 关闭
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void DoBtnCloseClick(object sender, EventArgs e)
		{
			Form.Close();
		}

		internal void DoBtnRefreshClick(object sender, EventArgs e)
		{
			// Restores the stored account text and reloads with the current PageParams.
			Form.atype.Text = AtypeName;
			Form.grid.Refresh(Service.GetDataSource(PageParams));
		}


		#endregion
	}//end class.
}
