/*
 * Drives a two-grid stock report: the master grid lists templates and the detail grid lists the
 * items of the selected template, with available and shortage quantities. The query dialog reloads
 * the master grid through its pager, and each selection change reloads the detail grid from the
 * service. UpdateExpressionColumns then recomputes numaval and numrs from a user-editable formula.
 * After the user picks suppliers and confirmed quantities, BtnCreateDraft validates the rows, asks
 * for a K selection and a bill type, and ToDraft builds one draft per supplier. The flags
 * isDataChanged, savingDraft and sorting, plus the remembered row index and ID, coordinate master
 * selection changes with unsaved supplier edits.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using IndustryTradeClient.StockManage.Report;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.StockManage.Report.Proxy;
using CommonClient.CommonBox;
using System.Collections;
using ClientCommonLibrary.Common;
using System.Windows.Browser;
using CommonClient.Bills.BillsDraft;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Message;
using CommonClient.Selector;
using CommonServer.Selector.Proxy;
using ArrayList = Carpa.Collections.ArrayList;

namespace IndustryTradeClient.StockManage.Report
{
	/// <summary>
	/// 模板订单信息 库存动态 ModelOrderInfo
	/// </summary>
	public class ModelOrderInfoAction : DetailReportParentAction<ModelOrderInfoForm, ModelOrderInfoServiceProxy>
	{
		/// <summary>
		/// Set true when a supplier is chosen in the detail grid. While true, master selection
		/// changes are pulled back to OldRowIndex and a prompt offers to generate drafts. It is
		/// cleared after drafting or when the user declines.
		/// </summary>
		private bool isDataChanged = false;
		private int _oldRowIndex = 0;

		/// <summary>
		/// The setter ignores negative indexes and indexes at or past RecordCount, so the previous
		/// index and ID stay in place. A valid value also caches that master row's "id" into _oldID
		/// and selects the row.
		/// </summary>
		private int OldRowIndex
		{
			get { return _oldRowIndex; }
			set
			{
				if (value >= 0 && this.Form.grid.RecordCount > value)
				{
					_oldRowIndex = value;
					_oldID = this.Form.grid.GetRowData(_oldRowIndex).GetValue<int>("id");
					this.Form.grid.SelectedRowIndex = _oldRowIndex;
				}
			}
		}
		/// <summary>
		/// Master row "id" of the remembered row; after a sort it is used to find that row's new
		/// position.
		/// </summary>
		private int _oldID = 0;

		private int OldID
		{
			get { return _oldID; }
		}

		/// <summary>
		/// savingDraft blocks DoSelectionChanged from re-entering while a prompt or refresh is
		/// pending. sorting is set by DoSorted so the next selection change only relocates the
		/// remembered row.
		/// </summary>
		private bool savingDraft = false;
		private bool sorting = false;
		public ModelOrderInfoAction(ModelOrderInfoForm form): base(form){}
		public ModelOrderInfoAction() { }

		protected override ModelOrderInfoForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<ModelOrderInfoForm>("StockManage/Report/ModelOrderInfo.gaml");
		}

		private void DetailGrid_ConfigResetted(object sender, EventArgs e)
		{
		}

		#region Base重写

		protected override void ShowQueryParamStr(string queryParamStr)
		{
			//显示基础信息面板查询条件的方法
		}

		protected override ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
		{
			// BtnQueryConditionClick uses this condition to build the query dialog.
			return queryCondition.PtypeProdureTime();
		}
		#endregion

		#region 事件方法
		internal void BtnQueryConditionClick(object sender, EventArgs e)
		{
			if (!this.BeforeQueryConditonClick()) return;
			ClientCommonLibrary.Common.Condition queryCondition = this.GetQueryCondition(new ReportQueryCondition(this.basicParams));
			// The Ok handler is attached after ShowModal. It reads the dialog's cloned params,
			// stores ptypeid and name into queryParams, and replaces name with the current
			// PageParams name. It sets cMode "B" for the master query (the detail query in
			// RefershDetailGrid uses "P"), copies the params into basicParams, refreshes the pager
			// and recomputes the expression columns.
			BaseQueryFormAction qFrom = new BaseQueryFormAction(queryCondition);
			qFrom.Form.ShowModal();
			qFrom.Form.Ok += new EventHandler<System.ComponentModel.CancelEventArgs>(
				delegate(object s1, System.ComponentModel.CancelEventArgs e1) {
					IHashObject parm = qFrom.Form.PageParams.Clone();
					queryParams["PTpyeId"] = parm.GetValue<string>("ptypeid");
					queryParams["name"] = parm.GetValue<string>("name");
					parm["name"] = PageParams["name"];
					parm["cMode"] = "B";
					IHashObject temp = parm.Clone();
					basicParams.FromHash(temp);
					this.Form.grid.Pager.Refresh(parm);
					UpdateExpressionColumns();
				});
		}

		internal void BtnFormula(object sender, EventArgs e)
		{
			// The current numaval expression is passed to the formula dialog as "formu" so the
			// user edits the existing formula.
			XWExpressionNumberColumn numavalColumn = (XWExpressionNumberColumn)this.Form.DetailGrid.Columns["numaval"];
			IHashObject parms = new HashObject();
			parms["formu"] = numavalColumn.Expression;
			UserDefineFormulaAction formulaForm = new UserDefineFormulaAction();
			formulaForm.PageParams = parms;
			formulaForm.Form.ShowModal();
			formulaForm.Form.Ok += new EventHandler<System.ComponentModel.CancelEventArgs>(
				delegate(object sender1, System.ComponentModel.CancelEventArgs e1)
				{
					// CR and LF are stripped so the expression is a single line before the
					// plain-text substitution in UpdateExpressionColumns.
					string formu = ((EditControl)formulaForm.Form.FindControl<HiddenField>("retFormula")).Value.ToString().Replace("\r", "").Replace("\n", "");
                    var numavaleCol = (XWExpressionNumberColumn)Form.DetailGrid.FindColumn("numaval");
					numavaleCol.Expression = formu;
					// The master grid is refreshed with its own data source, then the detail rows
					// are recalculated with the new expression.
					Form.grid.Refresh(Form.grid.DataSource);
					UpdateExpressionColumns();
				});
			formulaForm.Form.Cancel += new EventHandler<System.ComponentModel.CancelEventArgs>(
				delegate(object sender1, System.ComponentModel.CancelEventArgs e1)
				{

				});
		}
		/// <summary>
		/// 根据表达式更新相关列的值
		/// </summary>
		private void UpdateExpressionColumns()
		{
			// Evaluates the numaval formula by substituting each row's values as text. jexistqty
			// and xexistqty must be replaced before qty, because "qty" is a substring of both; in
			// the other order "jexistqty" would become "jexist10". Example:
			// "qty+jexistqty-xexistqty" with qty 10, jexistqty 4 and xexistqty 3 becomes "10+4-3",
			// giving numaval 11.
			XWExpressionNumberColumn numaValColumn = (XWExpressionNumberColumn)Form.DetailGrid.FindColumn("numaval");
			var formulaValue = numaValColumn.Expression;
			for (var i = 0; i < Form.DetailGrid.RecordCount; i++)
			{
				var row = (HashObject)Form.DetailGrid.DataSource[i];
				var tempstr = formulaValue.Replace("jexistqty", row.GetValue<double>("jexistqty").ToString());
				tempstr = tempstr.Replace("xexistqty", row.GetValue<double>("xexistqty").ToString());
				tempstr = tempstr.Replace("qty", row.GetValue<double>("qty").ToString());
				row["numaval"] = GetFormulaValue(tempstr);
				//获取有无“模板需求量”
				if (row.ContainsKey("modelneedqty")) row["numrs"] = row.GetValue<double>("numaval") - row.GetValue<double>("modelneedqty");
				else row["numrs"] = row.GetValue<double>("numaval");
				Form.DetailGrid.ModifyRowData(i, row, true);
			}
		}

		public double GetFormulaValue(string formula)
		{
			// An evaluation error yields 0 instead of a partial value; otherwise the result string
			// is converted with Func.StringToQty.
			bool isError = false;
			string str = ClientCommonLibrary.Common.Function.GetFormulaValue(formula, ref isError, false);
			if (isError) return 0;
			return Func.StringToQty(str);
		}

		/// <summary>
		/// 根据用户自定义公式计算某一列的值
		/// </summary>
		/// <param name="formula">已拆分的公式</param>
		/// <param name="qty">当前行数量</param>
		/// <param name="jexistqty">即时余额</param>
		/// <param name="xexistqty">现有量</param>
		/// <returns>满足公式的值</returns>
		private double CalcRet(string[] formula, double qty, double jexistqty, double xexistqty)
		{
			// The array alternates operand, operator, operand: index 0 is the first operand, odd
			// indexes are operators and even indexes are operands. Any operand other than "qty" or
			// "jexistqty" counts as xexistqty, and any operator other than "+" subtracts. Example:
			// ["qty","+","jexistqty","-","xexistqty"] with 10, 4, 3 gives 11.
			double ret = 0;
			string formu = formula[0].Trim();
			if (formu.Equals("qty")) ret = qty;
			else if (formu == "jexistqty") ret = jexistqty;
			else ret = xexistqty;
			for (int i = 1; i < formula.Length; i += 2)
			{
				string oper = formula[i].Trim();
				string formu1 = formula[i + 1].Trim();
				if (oper.Equals("+"))
				{
					if (formu1.Equals("qty")) ret += qty;
					else if (formu1.Equals("jexistqty")) ret += jexistqty;
					else ret += xexistqty;
				}
				else
				{
					if (formu1.Equals("qty")) ret -= qty;
					else if (formu1.Equals("jexistqty")) ret -= jexistqty;
					else ret -= xexistqty;
				}

			}
			return ret;
		}

		private bool HasLegalData()
		{
			// Returns true as soon as a non-empty detail row has toqty above 0; negative or zero
			// quantities do not count.
			int i = 0;
			for (i = 0; i <= Form.DetailGrid.RowCount - 1; i++)
			{

				if (Form.DetailGrid.IsEmptyRow(i))
				{
					continue;
				}
				IHashObject data = Form.DetailGrid.GetRowData(i);
				if (data.GetValue<double>("toqty") > 0) return true;
			}
			return false;
		}
		/// <summary>
		/// 按模板，根据 调货门店不为空，倒香样品单还是生成调出单
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void BtnCreateDraft(object sender, EventArgs e)
		{
			// Sequence: validate the rows, pick K, pick a bill type, check suppliers, then draft.
			// With unsaved edits, the master selection is first restored to OldRowIndex so
			// SelectedRowData is the template the edited detail rows belong to.
			UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (isDataChanged)
            {
                Form.grid.SelectedRowIndex = OldRowIndex;
            }

            var selectdg = (IHashObject)(this.Form.grid.SelectedRowData);
			if (selectdg == null) return;

			UIUtils.CheckError(!HasLegalData(), "请确保至少一行数据的“确认数量”不为空。");
			//添加保存数据：保存数量改变之后的新数据
			for (int i = 0; i < (this.Form.DetailGrid.RowCount); i++)
			{
				IHashObject data = this.Form.DetailGrid.CMGetRowData(i);
				string ptypeid = data.GetValue<string>("ptypeid");
				// A negative toqty has that row's toqty and total zeroed, shows the 1-based row
				// number and stops the whole draft run.
				if (Func.ToQty(data.GetValue<double>("toqty")) < 0)
				{
					Galbenia.Windows.Common.MessageBox.Show(string.Format("第{0}行数量不允许为负数，请输入正确的确认数量。", (i + 1)));
					data["toqty"] = 0;
					data["total"] = 0;
					this.Form.DetailGrid.ModifyRowData(i, data, true);
					return;
				}
				UIUtils.CheckError(Func.ToQty(data.GetValue<double>("toqty")) > 100000000, string.Format("第{0}行数量超出范围，请输入正确的确认数量。", (i + 1)));
				// Confirmed quantity is divided by each unit rate of the product to check the
				// auxiliary quantities against the same 100000000 limit.
				double unitRate1 = LocalBaseInfo.GetBasicLocalValueByDouble("ptype", "unitrate1", ptypeid);
				UIUtils.CheckError(Math.Abs(Func.ToQty(data.GetValue<double>("toqty"))) / unitRate1 > 100000000, string.Format("第{0}行辅助数量1超出范围，请输入正确的确认数量。", (i + 1)));
				double unitRate2 = LocalBaseInfo.GetBasicLocalValueByDouble("ptype", "unitrate2", ptypeid);
				UIUtils.CheckError(Math.Abs(Func.ToQty(data.GetValue<double>("toqty"))) / unitRate2 > 100000000, string.Format("第{0}行辅助数量2超出范围，请输入正确的确认数量。", (i + 1)));
				UIUtils.CheckError(Func.ToTotal(data.GetValue<double>("deftotal")) > 100000000, string.Format("金额超出范围，请重新输入确认数量。"));
			}
			IHashObject parm = new HashObject();
			// The K selector is limited to the B1调拨出库单 option. It starts from the last K parent ID
			// the selector remembered, or "00000" when none is stored.
			List<BaseSelectOption> selectOp = new List<BaseSelectOption>() { BaseSelectOption.B1调拨出库单 };
			parm["SelectOption"] = selectOp ?? new List<BaseSelectOption>();
			parm["ParID"] = BaseSelectorAction<KSelectorForm, KSelectorServiceProxy>.LastParentId.ContainsKey("K") ? BaseSelectorAction<KSelectorForm, KSelectorServiceProxy>.LastParentId["K"] : "00000";
			KSelectorAction kSelect = new KSelectorAction();
			kSelect.PageParams = parm;
			kSelect.ExecuteModal();
			kSelect.Form.Closed += new EventHandler(
				delegate(object sendero, EventArgs eo)
				{
					// With several selections the first one's ParId is used, with one its TypeId,
					// and with none an empty string.
					HiddenField hiddenfield = (HiddenField)kSelect.Form.FindControl("retRecords");
					List<BaseInfo> dataValue = (List<BaseInfo>)hiddenfield.Value;
					string kTypeId;
					if ((dataValue == null) || (dataValue.Count == 0))
					{
						kTypeId = string.Empty;
					}
					else
					{
						kTypeId = dataValue.Count > 1 ? dataValue[0].ParId : dataValue[0].TypeId;
					};
					// Result 0 (采购单) maps to vchtype 34 and any other result (采购订单) to 150.
					// GetBillData matches those values to its summary text.
					string[] btnText = new string[] { "采购单", "采购订单" };
					MultiRadioBoxAction radioBox = new MultiRadioBoxAction(btnText);
					radioBox.PageParams["title"] = "单据选择：";
					radioBox.ExecuteModal();
					radioBox.Form.Ok += new EventHandler<System.ComponentModel.CancelEventArgs>(
						delegate(object senderOk, System.ComponentModel.CancelEventArgs eOk)
						{
							radioBox.Form.Close();
							UIUtils.CheckError(this.Form.DetailGrid.DataSource == null, "请确保至少一行数据的“确认数量”不为空。");
							IList list = this.Form.DetailGrid.DataSource;
							int recordCount = list.Count;
							var btypeIdList = new ArrayList();
							btypeIdList.Add(string.Empty);
							// Only rows with toqty above 0 go into toqtyGTout; these are the rows
							// ToDraft turns into bill details.
							var toqtyGTout = new ArrayList();
							for (int i = 0; i < recordCount; i++)
							{
								if (list.Count == 0)
								{
									break;
								}
								var data = (HashObject)list[i];
								var btypeid = data.GetValue<string>("btypeid");
								var toqty = data.GetValue<double>("toqty");
								if (!btypeIdList.Contains(btypeid)) btypeIdList.Add(btypeid);
								if (toqty >0)
								{
									toqtyGTout.Add(data);
								}
							}
							UIUtils.CheckError(toqtyGTout.Count == 0, "请确保至少一行数据的“确认数量”不为空。");
							var orderType = radioBox.Form.PageParams.GetValue<int>("result");
							int vchtype = orderType == 0 ? 34 : 150;
							if (!CheckBtype()) return;
							// Drafting starts with a success count of 0; ToDraft reports the final
							// count when all rows are consumed.
							ToDraft(toqtyGTout, vchtype, kTypeId, 0);
							isDataChanged = false;
						});

				});
		}

		/// <summary>
		/// Sends the detail rows' supplier IDs as XML to the service. Each returned row carries an
		/// "errinfo" message; all of them are shown together and false stops drafting.
		/// </summary>
		private bool CheckBtype() 
		{
			IList list = Service.CheckBtype(GetBtypeXml());
			if (list.Count > 0) 
			{
				MessageComm msgComm = new MessageComm();
				foreach (HashObject errorInfo in list) 
				{
					msgComm.AddMsg(errorInfo.GetValue<string>("errinfo"));
				}
				msgComm.ShowErrorMsg();
				return false;
			}
			return true;
		}
		private string GetBtypeXml()
		{
			// Produces <Root> with one <Record RowNo="n" BtypeID="..."/> per non-empty row that
			// has a btypeid. RowNo is the 1-based grid index, so a supplier on the third row gives
			// RowNo="3".
			StringBuilder doc = new StringBuilder();
			string retValue = string.Empty;
			doc.Append("<Root>");
			for (int i = 0; i <= this.Form.DetailGrid.RowCount - 1; i++)
			{
				if (this.Form.DetailGrid.IsEmptyRow(i) || this.Form.DetailGrid.GetRowData(i) == null)
				{
					continue;
				}
				else
				{
					retValue = this.Form.DetailGrid.GetRowData(i).GetValue<string>("btypeid");
					if (string.IsNullOrEmpty(retValue) == true) continue;
					doc.Append("<Record ");
					doc.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", i + 1, " "));
					doc.Append(this.ReplaceSpecialChar("BtypeID=\"{0}\"{1}", retValue, " "));
					doc.Append("/>");
				}
			}
			doc.Append("</Root>");
			return doc.ToString();
		}

		string ReplaceSpecialChar(string AText, object value, string spaceStr)
		{
			// The value is formatted in first, then escaped. "&" must be escaped before "<",
			// otherwise the "&lt;" produced would become "&amp;lt;". The last step replaces a pair
			// of single quotes, not a single one.
			AText = string.Format(AText, value, spaceStr);
			AText = AText.Replace("&", "&amp;");
			AText = AText.Replace("<", "&lt;");
			AText = AText.Replace("''", "&apos;");
			return AText;
		}
		private void ToDraft(ArrayList al, int nVchtype, string kTypeId, int count)
		{
			// Works through al recursively, one bill per call. GetBillData takes every row with
			// the first row's supplier and removes them from al. The draft is processed
			// asynchronously, and its callback recurses on the remaining rows. Example: suppliers
			// A, B, A give a bill for A with two details, then a bill for B, then the count
			// message.
			if (al.Count <= 0)
			{
				Galbenia.Windows.Common.MessageBox.Show(string.Format("总共有{0}张草稿成功生成，请检查。", count));
			}
			else
			{


				#region 构造单据;

				BillData billData = new BillData();
				GetBillData(al, nVchtype, kTypeId, billData);
				IHashObject hb = billData.ToBillHash();
				var billsDetailList = hb.GetValue<IList>("details");

				#region 加载业务架构钩子模块;

				// The hook receives the bill hash and its details list and may change them. The
				// list is written back and billData is reloaded from the hash so those changes
				// reach the draft.
				HookObject.HookBillBuildBillPackagedData(0, nVchtype, 0, hb, billsDetailList);
				#endregion

				hb["details"] = billsDetailList;
				billData.FromHash(hb);
				billData.SetDetailData(hb);
				#endregion

				//处理单据
				BillDraft draft = new BillDraft(billData.vchtype, billData);
				draft.Process(
					delegate(TBillProcessRet result)
					{
						if (result.retCode > 0)
						{
							// Only a positive retCode counts as success; it advances the voucher
							// number for that type and bill date and increments count.
							Service.IncVchNumber(billData.vchtype, billData.billdate.ToString("yyyy-MM-dd"));
							count++;
						}
						ToDraft(al, nVchtype, kTypeId, count);
					});
			}
		}
		private void GetBillData(ArrayList al, int nVchtype, string kTypeId, BillData billData)
		{
			// al is copied into allAl first because rows are removed from al inside the loop;
			// iterating al directly would skip rows as indexes shift.
			ArrayList allAl = new ArrayList();
			HashObject[] to_draft_arry = new HashObject[al.Count];
			al.CopyTo(to_draft_arry);
			allAl.AddRange(to_draft_arry);

			HashObject firstRow = (HashObject)al[0];
			string btypeid = firstRow.GetValue<string>("btypeid");
			billData.billdate = DateTime.Parse(Service.GetLogonDate());
			billData.vchtype = nVchtype;
			billData.billnumber = Service.GetBillNumber(nVchtype);
			billData.btypeid = btypeid;
			IHashObject settleBtype = Service.GetSettleBtype(btypeid);
			billData.settlebtypeid = settleBtype.GetValue<string>("btypeid", "");
			billData.settlebfullname = settleBtype.GetValue<string>("bfullname", "");
			// Only vchtype 150 asks the service whether the supplier needs QM checking.
			if (nVchtype == 150)
				billData.isqmcheck = Service.IsBtypeNeedQMCheck(billData.btypeid);
			billData.etypeid = GlobalStaticParams.CurrOperatorId;
			billData.projectid = Service.GetCurrentUserDept();
			billData.ktypeid = kTypeId;
			if (nVchtype == 34)
			{
				billData.ndxsummary = "模板订单统计生成的采购单草稿";
			}
			else
			{
				billData.ndxsummary = "模板订单统计生成的采购订单草稿";
			}
			billData.inputno = GlobalStaticParams.CurrOperatorName;
			billData.Details = new List<BillDetail>();
			for (int i = 0; i < allAl.Count; i++)
			{
				HashObject row = (HashObject)allAl[i];
				string btypeId = row.GetValue<string>("btypeid");
				// Rows are matched against the first row's supplier; rows for other suppliers stay
				// in al for later bills.
				if (btypeid == btypeId)
				{
					BillDetail detail = new BillDetail();
					detail.vchtype2 = nVchtype;
					detail.ptypeid = row.GetValue<string>("ptypeid", "");
					detail.pusercode = row.GetValue<string>("ptypeid_pusercode");
					detail.pfullname = row.GetValue<string>("ptypeid_pfullname");
					detail.btypeid = row.GetValue<string>("btypeid");

					detail.btypeothercode = Service.GetBtypeOtherCode(detail.btypeid, string.Format("'{0}'", detail.ptypeid));

					detail.qty = Func.StringToQty(row.GetValue<double>("toqty", 0));
					detail.price = Func.StringToTaxPrice(row.GetValue<double>("recprice", 0));
					detail.discountprice = detail.price;

					// With discount fixed at 1, discount price and total equal price and total.
					// Example: qty 10, price 5 and tax 13 give total 50, taxprice 5.65, tax_total
					// 56.5 and taxtotal 6.5, before rounding by the Func helpers.
					detail.total = Func.ToTotal(detail.qty * detail.price);
					detail.discounttotal = detail.total;

					detail.tax = Service.GetPtypeTaxRate(detail.ptypeid);
					detail.discount = 1;
					detail.taxprice = Func.StringToTaxPrice(detail.price * (1 + detail.tax / 100));
					detail.tax_total = Func.StringToTotal(detail.total * (1 + detail.tax / 100));
					detail.taxtotal = Func.StringToTotal(detail.tax_total - detail.discounttotal);
					detail.usedtype = 1;

					billData.Details.Add(detail);
					al.Remove(row);
				}
			}

		}
		internal void DoSelectionChanged(object sender, EventArgs e)
		{
			// After a sort, this only reselects the remembered row by ID and clears the sorting
			// flag. Otherwise, with pending supplier edits it asks whether to generate drafts:
			// result 0 runs BtnCreateDraft and any other answer drops the edits. The finally block
			// always refreshes the detail grid and releases savingDraft. The prompt answers
			// asynchronously, so savingDraft stays true until then and further selection changes
			// are ignored.
			if (sorting)
			{
				OldRowIndex = LocateRowIndexByID(OldID);
				sorting = false;
			}
			else if (!savingDraft)
			{
				savingDraft = true;
				if (isDataChanged)
				{
					string tipInfo = "下表格供应商已改变，是否生成草稿？";
					string[] btnText = new string[] { "确定", "取消" };

					Galbenia.Windows.Common.MessageBoxAskClosedHandler okHandler =
						delegate(int result)
						{
							try
							{
								if (result == 0) BtnCreateDraft(null, null);
								else isDataChanged = false;
							}
							finally
							{
								RefershDetailGrid();
								savingDraft = false;
							}
						};
					Galbenia.Windows.Common.MessageBox.Ask(tipInfo, btnText, okHandler);
				}
				else
				{
					RefershDetailGrid();
					savingDraft = false;
				}
			}
		}

		private void RefershDetailGrid()
		{
			// While edits are pending, the master selection snaps back to OldRowIndex instead of
			// loading another template's details.
			if (isDataChanged)
			{
				this.Form.grid.SelectedRowIndex = OldRowIndex;
			}
			else
			{
				// Records the new index, then queries the detail rows with qty from "res", PTypeId
				// and ndxid from the row's "id", and cMode "P". The template name ("mname") is
				// stored in both PageParams and queryParams for the query and the print header.
				// With no selection the detail grid is cleared.
				OldRowIndex = Form.grid.SelectedRowIndex;
				IHashObject selectRow = this.Form.grid.SelectedRowData;
				if (selectRow != null)
				{
					double qty = selectRow.GetValue<double>("res");
					HashObject parm = (HashObject)queryParams.Clone();
					parm["qty"] = qty;
					parm["PTypeId"] = selectRow.GetValue<string>("id");
					parm["cMode"] = "P";
					PageParams["name"] = this.Form.grid.SelectedRowData.GetValue<string>("mname");
					queryParams["name"] = this.Form.grid.SelectedRowData.GetValue<string>("mname");
					parm["ndxid"] = selectRow.GetValue<int>("id");
					this.Form.DetailGrid.Refresh(Service.GetDetailGrid(parm));
					UpdateExpressionColumns();
				}
				else
				{
					this.Form.DetailGrid.Clear();
				}

			}
		}

		/// <summary>
		/// 设置模板名称
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void OnBeforeDataBind(object sender, EventArgs e)
		{
			// With at least one master row, the first row's mname becomes PageParams "name"; an
			// empty grid leaves the previous name.
			if (this.Form.grid.RecordCount != 0)
			{
				IHashObject data = this.Form.grid.DataSource[0] as IHashObject;
				//查询模板入口 点击查询时将最后一次设置的模板名称
				PageParams["name"] = data.GetValue<string>("mname");
			}
		}
		/// <summary>
		/// 时时监控用户张数值
		/// </summary>
		internal void ChangeToqty(object sender, EventArgs e)
		{
			// The last valid toqty (0 to 100000000) is kept in PageParams "toqtycopy", and an
			// out-of-range entry is restored from it. A negative entry is then forced to 0 with
			// deftotal 0. Example: entering 2e8 after 50 restores 50, so deftotal = 50 × recprice.
			HashObject chagerow = (HashObject)this.Form.DetailGrid.SelectedRowData;
			double toQty = Func.ToQty(chagerow.GetValue<double>("toqty"));
			if (toQty >= 0 && toQty <= 100000000) PageParams["toqtycopy"] = toQty;//副本
			else chagerow["toqty"] = Func.ToQty(PageParams.GetValue<double>("toqtycopy"));//恢复

			if (toQty < 0)
			{
				chagerow["toqty"] = 0;
				chagerow["deftotal"] = 0;
			}
			else chagerow["deftotal"] = Func.ToQty(chagerow.GetValue<double>("toqty")) * Func.ToTaxPrice(chagerow.GetValue<double>("recprice"));

			this.Form.DetailGrid.ModifySelectedRowData(chagerow);
		}
		internal void DoEnterPress(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Acts only when the selected row is the last row of the data source, that is, when
			// index + 1 equals Count.
			if (this.Form.DetailGrid.SelectedRowIndex + 1 == this.Form.DetailGrid.DataSource.Count)
				this.Form.DetailGrid.MaxRowCount = this.Form.DetailGrid.RowCount;
		}
		internal void SetColValue(object sender, EventArgs e)
		{

		}
		/// <summary>
		/// 绑定前设置列需求量是否显示
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void BeforeBind(object sender, EventArgs e)
		{
			// Visibility of the modelneedqty column is decided by the first row alone: shown when
			// its modelneedqty is above 0, hidden otherwise.
			IList list = this.Form.DetailGrid.DataSource;
			if (list.Count > 0)
			{
				HashObject data = (HashObject)list[0];
				Column c = this.Form.DetailGrid.FindColumn("modelneedqty");
				if (Func.ToQty(data.GetValue<double>("modelneedqty")) > 0)
				{
					c.IsVisible = true;
					c.ReportVisible = true;
					c.DesignVisible = true;
				}
				else
				{
					c.IsVisible = false;
					c.ReportVisible = false;
					c.DesignVisible = false;
				}
			}
			// Default formula per row: numaval = qty + jexistqty − xexistqty and numrs = numaval −
			// modelneedqty. Example: 10, 4, 3 and 8 give 11 and 3.
			for (int i = 0; i < this.Form.DetailGrid.DataSource.Count; i++)
			{
				IHashObject row = this.Form.DetailGrid.DataSource[i] as IHashObject;
				double qty = row.GetValue<double>("qty");
				double jexistqty = row.GetValue<double>("jexistqty");
				double xexistqty = row.GetValue<double>("xexistqty");
				double modelneedqty = row.GetValue<double>("modelneedqty");
				row["numaval"] = qty + jexistqty - xexistqty; //可用量
				row["numrs"] = qty + jexistqty - xexistqty - modelneedqty; //缺货量 
			}
		}
		#endregion

		protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
		{
			// Adds a "模板名称" header field whose value is the queryParams name, which
			// RefershDetailGrid and the query dialog keep current.
			base.LoadPrintMasterData(ref e);
			MasterFieldData dataShowInvestmentInit = new MasterFieldData();
			dataShowInvestmentInit.name = "模板名称";
			dataShowInvestmentInit.dataField = dataShowInvestmentInit.name;
			dataShowInvestmentInit.value = this.queryParams.GetValue<string>("name", "");
			e.MasterFields.Add(dataShowInvestmentInit);
			e.MasterData.Add(dataShowInvestmentInit.name, dataShowInvestmentInit.value);
		}

		internal void HClick(object sender, EventArgs e) {
			AppUtils.ExecHelp("业务查询/生产模板管理", false);
		}

		/// <summary>
		/// Filter and locate do nothing while the detail grid has focus; otherwise they, like
		/// refresh, are directed at the master grid.
		/// </summary>
		internal override void DoFilterClick(object sender, EventArgs e) {
			if (Form.FocusedControl == Form.DetailGrid) return;
			mGridOperation.SetActiveGrid(Form.grid);
			base.DoFilterClick(sender, e);
		}
		internal override void DoLocateClick(object sender, EventArgs e) {
			if (Form.FocusedControl == Form.DetailGrid) return;
			mGridOperation.SetActiveGrid(Form.grid);
			base.DoLocateClick(sender, e);
		}
		internal override void DoGridRefresh(object sender, EventArgs e) {
			mGridOperation.SetActiveGrid(Form.grid);
			base.DoGridRefresh(sender, e);
		}

		internal void DoBtypeChange(object sender, ColumnChangeEventArgs e)
		{
			// When the supplier cell is cleared, all four supplier fields are emptied so no stale
			// btypeid reaches drafting or CheckBtype. Otherwise focus moves to toqty.
			IHashObject rowData = e.RowData as IHashObject;
			if (rowData != null && string.IsNullOrEmpty(rowData.GetValue<string>(e.Column.DataField)))
			{
				rowData["bvbusercode"] = "";
				rowData["bvbfullname"] = "";
				rowData["bvtypeid"] = "";
				rowData["btypeid"] = "";
				this.Form.DetailGrid.ModifyRowData(e.RowIndex, rowData, true);
				return;
			}
			this.Form.DetailGrid.FocusSelectedRowColumn("toqty");
		}

		internal void DoBtypeEnterPress(object sender, SelectorEnterPressEventArgs e)
		{
			// Before the supplier selector opens, its options are limited to B系统基础 and B1调拨出库单;
			// nothing happens without a selected row.
			if (this.Form.DetailGrid.SelectedRowData == null) return;
			SelectorColumn column = sender as SelectorColumn;
			column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>()
            {
                 BaseSelectOption.B系统基础,
                 BaseSelectOption.B1调拨出库单
            };
		}

		internal void DoSelectorSelected(object sender, Galbenia.Windows.Controls.SelectorSelectedEventArgs e)
		{
			// The selected bvtypeid is copied into btypeid, the field drafting and CheckBtype
			// read. The edit is marked pending and the current master row is remembered for the
			// later prompt.
			IHashObject data = this.Form.DetailGrid.SelectedRowData;
			data["btypeid"] = data.GetValue<string>("bvtypeid", "");
			this.Form.DetailGrid.ModifySelectedRowData(data);
			isDataChanged = true;
			//在点击之后保存备案表中的旧行号数值，用于之后的自动提示
			OldRowIndex = this.Form.grid.SelectedRowIndex;
		}

		internal void DoSorted(object sender, EventArgs e)
		{
			sorting = true;
		}

		private int LocateRowIndexByID(int id)
		{
			// Skips empty or null master rows and returns the index of the row whose id equals
			// OldID. When nothing matches it returns 0, so the selection falls back to the first
			// row.
			int i = 0;
			for (i = 0; i <= this.Form.grid.RecordCount - 1; i++)
				{
					IHashObject data;
					if (this.Form.grid.IsEmptyRow(i))
					{
						continue;
					}
					else
					{
						data = this.Form.grid.GetRowData(i);
						if (data == null) continue;
						else if (data.GetValue<int>("id") == OldID) return i;
					}
				}
				return 0;
		}
	}
}
