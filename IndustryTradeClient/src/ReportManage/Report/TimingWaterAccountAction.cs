/*
 * Runs a bill-ledger report screen: it fills a bill-type dropdown from the service, refreshes the
 * grid's pager with `queryParams`, and lets the user view, delete or copy the bills listed in the
 * grid. Deleting and multi-row copying both work one row at a time through callbacks. The next row
 * is handled only after the previous server call or confirmation dialog has settled. Deletion
 * gathers messages into one `MessageComm` and refreshes the grid when that message is closed.
 * Copying records rejected rows in `NotCreateDraftBill` and counts successes in `SucessCount`, so
 * both are reset at the start of each copy run.
 */
using System; 
using System.Collections; 
using System.Collections.Generic; 
using System.Linq; 
using System.Windows; 
using System.Windows.Controls;
using System.Windows.Browser;	//加载HTML页面的浏览器
using System.Windows.Markup;	//标记方式定义对象及其属性的XML元素
using IndustryTradeServer.ReportManage.Report.Proxy;
using Carpa.Collections; 
using ArrayList = Carpa.Collections.ArrayList;
using Carpa.Net; 
using Galbenia.Windows.Common; 
using Galbenia.Windows.Controls; 
using ClientCommonLibrary.Bills.Common; 
using ClientCommonLibrary.Common; 
using CommonClient.Bills; 
using CommonClient.Bills.BillsManage; 
using CommonClient.Report; 
using Galbenia.Windows.Gaml; 
using CommonClient.Common;
using Newtonsoft.Json;
using System.Runtime.Serialization.Json;
using CommonClient.Message;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace IndustryTradeClient.ReportManage.Report
{
	public class TimingWaterAccountAction : DetailReportParentAction<TimingWaterAccountForm, TimingWaterAccountServiceProxy>
	{
		public const string DefaultTypeValue = "00000"; 
		//排序类型单据
		public  const string OrderVchtypes = "142,143,150,151";
		//不能操作类型单据
		public  const string DoNotSaveToDraftVchtypes = "38,57,81,82,83,161,187,146,147,32";

		public const string DropListToCondition = "ToCon";

		public const string ConditionToDropList = "ToDll";

		/// <summary>
		/// Bills rejected during the current copy run, each as a hash holding the string `vchcode`
		/// and `vchtype`; `CopyOrderToBakDly` skips any bill found here.
		/// </summary>
		public          List<IHashObject> NotCreateDraftBill            = new List<IHashObject>(); 

		/// <summary>
		/// Number of bills copied to drafts in the current copy run; it is reset in `btnCopyClick`
		/// and shown in every summary message.
		/// </summary>
		public          int 			SucessCount 			 = 0; 

		//不能红冲类型单据
		public const string CanNotRedVchType =
			"150,151,37,38,161,57,83,46,47,48,170,171,172,173,174,175,176,177,180,181,182,183,184,185,186,187,144,145,142,143"; 

		public TimingWaterAccountAction(TimingWaterAccountForm form) : base(form)
		{
			 
		}

		public TimingWaterAccountAction():base()
		{
			
		}

		protected override TimingWaterAccountForm CreateForm() {
			return GamlReader.LoadForm<TimingWaterAccountForm>("ReportManage/Report/TimingWaterAccount.gaml");
		}

		/// <summary>
		/// Starts true, so the other-operator check in `DeleteBill` stays off until `BtnDeleteVch`
		/// reads the real value from `GetLimit` inside the confirmation callback.
		/// </summary>
		private bool deleteLimit = true;

		/// <summary>
		/// The dropdown is filled here, before any `DoOnChang` call can read
		/// `ddlTypes.SelectedIndex`. Copy and delete buttons are shown only when the operator holds
		/// the matching detail power.
		/// </summary>
		public override void Initialize() {
			base.Initialize();
			InitTypesList();
			needRedCol = new List<String> { "total" }; 
			needStartCol = new List<String> {"total"};

			Form.btnCopy.IsVisible = powerDetail.Detail[FuncDetailPowers.BillCopy];
			Form.btnDelete.IsVisible = powerDetail.Detail[FuncDetailPowers.BillDelete];
		}

		/// <summary>
		/// The "all bills" item goes in first with an empty Value, then one item for each row of
		/// `GetVchTypes`. Each of those rows must be a `HashObject` with `name` and `vchtype` keys.
		/// Selecting index 0 leaves the report unfiltered.
		/// </summary>
		private void InitTypesList() {
			IList detailReportVchtypes = Service.GetVchTypes();

			ListItem nullItem = new ListItem();
			nullItem.Text = "全部单据";
			nullItem.Value = "";			
			Form.ddlTypes.Items.Add(nullItem);

			for (int i = 0; i < detailReportVchtypes.Count; i++) {
				 
				HashObject itemHash  = detailReportVchtypes[i] as HashObject; 
				var listitem = new ListItem();
				listitem.Text = itemHash["name"].ToString();
				listitem.Value = itemHash["vchtype"].ToString();
				Form.ddlTypes.Items.Add(listitem);
				 
			}
			Form.ddlTypes.SelectedIndex = 0;
			
		}

		internal void DoOnChang(object sender, EventArgs e)
        {
			// The chosen item's Value becomes the `VchType` query parameter. The totals footer is
			// shown only when a single bill type is chosen, not for the empty-valued first item.
			// The grid then reloads with the new filter.
			int index = Form.ddlTypes.SelectedIndex;
			string vchtype = Form.ddlTypes.Items[index].Value.ToString();

			queryParams["VchType"] = vchtype;

			if (queryParams.GetValue<string>("VchType").Equals(""))
				Form.grid.ShowFooter = false; 
			else
				Form.grid.ShowFooter = true;

			Form.grid.Pager.Refresh(queryParams);
		}

		internal void BtnRefreshData(object sender, EventArgs e) {
			Form.grid.Pager.Refresh(queryParams);
		}

		protected override ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
		{
			return queryCondition.TimingWaterAccount();
		}

		/// <summary>
		/// 循环删除选中的单据
		/// </summary>
		/// <param name="list"></param>
		/// <param name="nSelect"></param>
		/// <param name="nDelete"></param>
		/// <param name="FMessageComm"></param>
		private void DeleteBill(IList list, int nSelect, int nDelete, MessageComm FMessageComm)
		{
			if (list.Count <= 0)
			{
				var tishi = string.Format("本次共选择【{0}】条单据，成功删除【{1}】条单据，关闭后将刷新。", nSelect, nDelete);
				FMessageComm.AddMsg(tishi);
				if (nSelect == nDelete)
				{
					FMessageComm.ShowMsg();
					FMessageComm.OnSettled += InfoResult =>
										 {
											 Form.grid.Pager.Refresh(queryParams);
										 };
				}
				else
				{
					FMessageComm.ShowErrorMsg();
					FMessageComm.OnSettled += InfoResult =>
										 {
											 Form.grid.Pager.Refresh(queryParams);
										 };
				} 
			}
			else { 

				// The last element is taken so that `RemoveAt(list.Count - 1)` drops the very row
				// just handled, without shifting the rest.
				var dataRow = list[list.Count - 1] as HashObject;
				 
				var vchcode = dataRow.GetValue<int>("vchcode", 0);
				var vchtype = dataRow.GetValue<int>("vchtype", 0);
				 
				// A non-empty result is the reason this bill may not be deleted; that reason is
				// added to the message list and the row is skipped.
				var result = Service.CheckVchtypeCanDelete(vchtype, dataRow.GetValue<string>("number", ""));//判断单据是否能删除，现用vchtype作为参数，与老的删除验证一致  

				if (!string.IsNullOrEmpty(result))
				{
					FMessageComm.AddMsg(result);
					list.RemoveAt(list.Count - 1);
					DeleteBill(list, nSelect, nDelete, FMessageComm);
				}
				else if (dataRow.GetValue<string>("inputname1", "") != GlobalStaticParams.CurrOperatorName && !deleteLimit)
				{
					FMessageComm.AddMsg(string.Format("单据【{0}】是{1}保存的，你没有删除其他操作员录入的单据的权限。", 
						dataRow.GetValue<string>("number", ""), dataRow.GetValue<string>("inputname1", "")));
					list.RemoveAt(list.Count - 1);
					DeleteBill(list, nSelect, nDelete, FMessageComm);
				}
				else
				{
					var bill = new BillManage(vchtype, vchcode, TBillProcessType.Delete);
					// The recursion continues inside the completion callback, so the next bill is
					// deleted only after this delete has returned.
					bill.Process(result1 =>
					{
						list.RemoveAt(list.Count - 1);
						if (result1.retCode >= 0)
							nDelete++;
						DeleteBill(list, nSelect, nDelete, FMessageComm);
					});
 
				}

			}
		}

		internal void BtnDeleteVch(object sender, EventArgs e)
		{
			// With several rows selected, all of them are deleted. Otherwise the single focused
			// row is wrapped in a new list. If there is no focused row, nothing happens.
			if (((IList)Form.grid.DataSource).Count == 0)
				return;

			var nSelected = Form.grid.SelectedItems.Count;
			IList list = new ArrayList();
			if (nSelected > 0)
				list = Form.grid.SelectedItems;
			else
			{
				if (Form.grid.SelectedRowData == null)
					return;
				nSelected = 1;
				list.Add(Form.grid.SelectedRowData);
			} 
			
			// The month-end state is checked before the confirmation dialog. `CheckError` is
			// passed the condition under which deletion must be refused, with the refusal text.
			Service.IsEndstate(result =>
			{
				UIUtils.CheckError(result, "月末已结转成本,不能再删除单据。");
				Galbenia.Windows.Common.MessageBox.ConfirmOk(string.Format("请确认是否删除所选中的【{0}】条单据，删除后不能恢复，是否继续？", nSelected), () =>
				{
					deleteLimit = Service.GetLimit(2226);
					MessageComm FMessageComm = new MessageComm();
					// The total passed in is list.Count, not nSelected. The two are equal at
					// this point.
					DeleteBill(list, list.Count, 0, FMessageComm);
				});
			});
		}

		private int GetUserOver(int vchcode)
		{
			var v_vchcode = vchcode.ToString();
			int returnValue = 0;
			IList oldModeQueryData = Service.EndOrNot(v_vchcode);
			if (oldModeQueryData.Count == 0)
				returnValue = 0;
			else
			{
				if (((IHashObject)oldModeQueryData[0]).GetValue<int>("userover") == 1)
					returnValue = 1;
				else
					returnValue = 0;
			}
			return returnValue; 
			 
		}

		private bool IsBeenSettled(int vchcode)
		{
			var v_vchcode = vchcode.ToString();
			bool result = false;
			IList oldModeQueryData = Service.SelectOrNot(v_vchcode);
			if (oldModeQueryData.Count == 0)
				result = false;
			else
			{
				if (((IHashObject)oldModeQueryData[0]).GetValue<int>("count") > 0)
					result = true;
				else
					result = false;
			}
			return result;
		}

		internal void BtnDoRed(object sender, EventArgs e)
		{  
			if (((IList)Form.grid.DataSource).Count == 0)
				return;

			var dataRow = Form.grid.SelectedRowData;
			if (dataRow == null)
				return;

			var vchtype = dataRow.GetValue<int>("vchtype");
			var vchcode = dataRow.GetValue<int>("vchcode");

			UIUtils.CheckError(AppUtils.CheckExists(vchtype.ToString(), CanNotRedVchType),
														dataRow.GetValue<string>("cdjtype") + "不能被红冲。");
			var isAccounted = false;
			UIUtils.CheckError(isAccounted, "月末已结转成本,不能再红冲单据。");

			IList detailReportDeleteOrNot = Service.DeleteOrNot(vchcode.ToString());
			UIUtils.CheckError(((IHashObject)detailReportDeleteOrNot[0]).GetValue<int>("count") == 0, "该单据已经被红冲或者删除,无法红冲。");
			UIUtils.CheckError(!Service.CheckBill(vchtype, 92), "你没有红冲该单据的权限。");
			
			MessageBox.ConfirmOk("是否红冲选中的单据？", () => { });
		}

		/// <summary>
		/// Only the bill types in the inline list are looked up; every other type returns false at
		/// once. For listed types the result is true when the first row from `TicketOrNot` has a
		/// non-zero `InvoiceType`. An empty result gives false.
		/// </summary>
		internal bool GetBillIsInoviceUse(int vchtype, int vchcode)
		{
			bool flag = false;
			if (!AppUtils.CheckExists(vchtype.ToString(), "6,11,34,26,45,37"))
				return flag;
			IList invoiceOrNot = Service.TicketOrNot(vchcode.ToString());
			if (invoiceOrNot.Count == 0)
				flag = false;
			else
			{
				IHashObject o = (IHashObject)invoiceOrNot[0];
				if (o.GetValue<int>("InvoiceType") != 0)
				{
					flag = true;
				}
				else
					flag = false;
			}
			return flag;
		}


		internal void btnCopyClick(object sender, EventArgs e)
		{
			// Both run-level counters are cleared here because the copy chain adds to them across
			// many callbacks.
			NotCreateDraftBill.Clear();
			SucessCount = 0;
			// The first multi-selected row, or else the focused row, is checked up front. If it is
			// missing or has one field or fewer, no confirmation is shown.
			IHashObject dataRow = new HashObject();
			if (Form.grid.SelectedItems.Count == 0)
			{
				dataRow = Form.grid.SelectedRowData;
			}
			else
			{
				dataRow = (IHashObject)Form.grid.SelectedItems[0];
			}
			if (dataRow == null)
				return;
			if (dataRow.Count <= 1)
				return;
		 
			MessageBox.Confirm("是否将选中的单据复制到草稿中去？", isOkOut =>
			{
				if (isOkOut)
				{
					// Zero or one selected row goes through `CopySingle`, which reports each
					// outcome. Two or more start the chained batch copy at index 0.
					if ((Form.grid.SelectedItems.Count == 0) || (Form.grid.SelectedItems.Count == 1))
					{
						CopySingle(dataRow);
					}
					else
					{ 
						WhileCopyOrder(0, 0);
					}
				}
			});
		}

		private void CopySingle(IHashObject dataRow)
		{
			if (dataRow == null)
				return;
			if (dataRow.Count <= 1)
				return;

			string flag = null;
			// When red-reversed bills are hidden, `flag` is set to `"F"`, so the red-bill check
			// below cannot fire. The row's `redword` is read only when `IsShowRed` is "Y".
			if (queryParams.GetValue<string>("IsShowRed").Equals("Y"))
				flag =  dataRow["redword"].ToString();
			else
				flag = "F";//不显示红冲单据

			string cdjtype = dataRow["cdjtype"].ToString();
			string number = dataRow["number"].ToString();
			string vchcode = dataRow["vchcode"].ToString();
			string vchtype = dataRow["vchtype"].ToString(); 

			UIUtils.CheckError(flag.Equals("T"),
													string.Format("不能复制红冲单据。"));

			if (VersionSystem.PubMainVersion == "GM" && vchtype == "171")
				UIUtils.CheckError(Service.IsBatchOrder(vchcode, vchtype) > 1,
														string.Format("{0}：{1}是批量下达的任务单，不能被复制。", cdjtype, number));

			// This check also holds back any `vchtype` above 10000. Because of that, the
			// `Convert.ToInt16` in `CopyOrderToBakDly` only sees values that fit in a short.
			UIUtils.CheckError(AppUtils.CheckExists(vchtype, DoNotSaveToDraftVchtypes) || int.Parse(vchtype) > 10000,
													string.Format("{0}：{1}不能被复制。", cdjtype, number));
			if (vchtype == "21" || vchtype == "48")
				UIUtils.CheckError(Service.IsBillAllotOutStockRight(vchcode, vchtype),
														string.Format("{0}：{1}没有发货仓库权限，不能被复制。", cdjtype, number));
			if (vchtype == "4" || vchtype == "66")
				UIUtils.CheckError(Service.IsBillUpGridNull(vchcode, vchtype),
														string.Format("{0}：{1}不能被复制，请至少录入一行数据。", cdjtype, number));
			// Type 0 marks single mode: `CopyOrderToBakDly` shows a result for this one bill and
			// does not go on to another row.
			CopyOrderToBakDly(dataRow, 0, 0, 0, false);
		}
		private void AddNotDraftBill(string vchcode, string vchtype)
		{
			IHashObject bill = new HashObject();
			bill["vchcode"] = vchcode;
			bill["vchtype"] = vchtype;
			NotCreateDraftBill.Add(bill);
		}
		/// <summary>
		/// 复制订单到草稿
		/// </summary>
		/// <param name="index"></param>
		/// <param name="copyCount"></param>
		private void WhileCopyOrder(int index, int copyCount)
		{
			if (index < Form.grid.SelectedItems.Count)
			{
				IHashObject dataRow = (IHashObject)Form.grid.SelectedItems[index];

				string flag = null;
				if (queryParams.GetValue<string>("IsShowRed").Equals("Y"))
					flag = dataRow["redword"].ToString();
				else
					flag = "F";//不显示红冲单据

				string cdjtype = dataRow["cdjtype"].ToString();
				string number = dataRow["number"].ToString();
				string vchcode = dataRow["vchcode"].ToString();
				string vchtype = dataRow["vchtype"].ToString();

				if (flag == "T")
				{
					AddNotDraftBill(vchcode, vchtype);
					MessageBox.Confirm(cdjtype + "：" + number + "是红冲的单据，不能被复制，按确定将继续,按取消退出。", (isRedOk) =>
					{
						// `CheckError` receives the success summary when this is the last row or
						// the user pressed Cancel, which are the two cases where the run should
						// end.
						UIUtils.CheckError((index == Form.grid.SelectedItems.Count - 1) || !isRedOk,
						"选中的单据有" + SucessCount + "张单据复制成功，请确定。");
						CopyOrderToBakDly(dataRow, index, 1, copyCount, index == Form.grid.SelectedItems.Count - 1);
					});
					return;
				}
 

				if (VersionSystem.PubMainVersion == "GM" && vchtype == "171" && Service.IsBatchOrder(vchcode, vchtype) > 1)
				{
					AddNotDraftBill(vchcode, vchtype);
					MessageBox.Confirm(cdjtype + "：" + number + "是批量下达的任务单，不能被复制，按确定将继续,按取消退出。", (isRedOk) =>
					{
						UIUtils.CheckError((index == Form.grid.SelectedItems.Count - 1) || !isRedOk,
						"选中的单据有" + SucessCount + "张单据复制成功，请确定。");
						CopyOrderToBakDly(dataRow, index, 1, copyCount, index == Form.grid.SelectedItems.Count - 1);
					});
					return;
				}

				if (AppUtils.CheckExists(vchtype, DoNotSaveToDraftVchtypes) || int.Parse(vchtype) > 10000)
				{
					AddNotDraftBill(vchcode, vchtype);
					MessageBox.Confirm(cdjtype + "：" + number + "不能被复制，按确定将继续,按取消退出。", (isRedOk) =>
					{
						UIUtils.CheckError((index == Form.grid.SelectedItems.Count - 1) || !isRedOk,
						"选中的单据有" + SucessCount + "张单据复制成功，请确定。");
						CopyOrderToBakDly(dataRow, index, 1, copyCount, index == Form.grid.SelectedItems.Count - 1);
					});
					return;
				}

				if (vchtype == "21" || vchtype == "48")
					if (Service.IsBillAllotOutStockRight(vchcode, vchtype))
					{
						AddNotDraftBill(vchcode, vchtype);
						MessageBox.Confirm(cdjtype + "：" + number + "没有发货仓库权限，不能被复制。按确定将继续,按取消退出。", (isRedOk) =>
						{
							UIUtils.CheckError((index == Form.grid.SelectedItems.Count - 1) || !isRedOk,
							"选中的单据有" + SucessCount + "张单据复制成功，请确定。");
							CopyOrderToBakDly(dataRow, index, 1, copyCount, index == Form.grid.SelectedItems.Count - 1);
						});
						return;
					}
				if (vchtype == "4" || vchtype == "66")
					if (Service.IsBillUpGridNull(vchcode, vchtype))
					{
						AddNotDraftBill(vchcode, vchtype);
						MessageBox.Confirm(cdjtype + "：" + number + "不能被复制，请至少录入一行数据。按确定将继续,按取消退出。", (isRedOk) =>
						{
							UIUtils.CheckError((index == Form.grid.SelectedItems.Count - 1) || !isRedOk,
							"选中的单据有" + SucessCount + "张单据复制成功，请确定。");
							CopyOrderToBakDly(dataRow, index, 1, copyCount, index == Form.grid.SelectedItems.Count - 1);
						});
						return;
					}
				CopyOrderToBakDly(dataRow, index, 1, copyCount, index == Form.grid.SelectedItems.Count - 1);
			}
		}

		/// <summary>
		/// True when this `vchcode`/`vchtype` pair is not in the rejected list. The comparison is
		/// on the string values stored by `AddNotDraftBill`.
		/// </summary>
		private bool CheckBillIsCreateDraft(string vchcode, string vchtype)
		{
			var tmpEnum = NotCreateDraftBill.Where(s => s.GetValue<string>("vchcode") == vchcode && s.GetValue<string>("vchtype") == vchtype);
			return tmpEnum.Count() == 0;
		}

		/// <summary>
		/// `type` 0 is single mode: it reports success or failure for this bill and stops. `type` 1
		/// is batch mode: it continues to `index + 1` unless `flag` marks the last row. A `retCode`
		/// of zero or less counts as failure. Example: 3 rows with the middle one red. Row 0
		/// copies, giving SucessCount 1, then WhileCopyOrder(1,1) runs. Row 1 is rejected and OK
		/// moves on to WhileCopyOrder(2,1). Row 2 copies with flag true, and the summary reports 2.
		/// </summary>
		private void CopyOrderToBakDly(IHashObject dataRow, int index, int type, int copyCount, bool flag)
		{
			var vchtype = dataRow["vchtype"].ToString();
			var vchcode = dataRow["vchcode"].ToString();
			if (CheckBillIsCreateDraft(vchcode, vchtype))
			{
				var result = Service.Copytodraft(dataRow["vchcode"].ToString(), vchtype, dataRow.GetValue<string>("number", ""),
																			ClientCommonLibrary.Common.HookObject.HookBillCopyToDraftProc((int)Convert.ToInt16(vchtype)));
				if (result.GetValue<int>("retCode") <= 0)
				{
					if (type == 0)
					{
						MessageBox.Show(string.Format("[{0}][{1}]没有复制成功，{2}。", dataRow["cdjtype"].ToString(),
												dataRow["number"].ToString(), result.GetValue<string>("errMessage")));
						return;
					}
					else
					{
						MessageBox.Confirm(string.Format("[{0}][{1}]没有复制成功，按确定将继续,按取消退出。", dataRow["cdjtype"].ToString(),
												dataRow["number"].ToString()), (isOkOut) =>
					{
						// After a failed batch copy, the run ends with the summary when this was
						// the last row or the user cancelled. Otherwise it continues with the next
						// index.
						if ((index == Form.grid.SelectedItems.Count - 1) || !isOkOut)
						{
							MessageBox.Show("选中的单据有" + SucessCount + "张单据复制成功，请确定。");
						}
						else
						{
							index = index + 1;
							copyCount = copyCount + 1;
							WhileCopyOrder(index, copyCount);
						}
					});
						return;
					}
				}
				else
				{
					SucessCount++;
					if (type == 0)
					{
						MessageBox.Show(string.Format("[{0}][{1}]成功复制到草稿，确定继续。", dataRow["cdjtype"].ToString(),
												dataRow["number"].ToString()));
					}

					if (flag)
					{
						MessageBox.Show("选中的单据有" + SucessCount + "张单据复制成功，请确定。");
						return;
					}
					else
					{
						index = index + 1;
						copyCount = copyCount + 1;
						WhileCopyOrder(index, copyCount);
						return;
					}
				}
			} 
			else
			{
				// This is a row rejected earlier in the run. It is not counted in `copyCount` and
				// goes straight to the next index; past the last index, `WhileCopyOrder`'s bounds
				// check ends the chain.
				index = index + 1;
				WhileCopyOrder(index, copyCount);
				return;
			}
		}

		

		internal void OnAfterDataBind1(object sender, EventArgs e)
		{
			OnAfterDataBind(sender, e);
		}


		internal void OnLoad(object sender, EventArgs e)
		{
			// On first load the footer is hidden when no single bill type is chosen, matching what
			// `DoOnChang` does later.
			if (queryParams.GetValue<string>("VchType").Equals(""))
				Form.grid.ShowFooter = false;

		}

		/// <summary>
		/// 表格右键：右键菜单的操作作用于 ActiveControl 所指的表格
		/// </summary>
		internal void DogridContextMenu(object sender, DataGridContextMenuEventArgs e)
		{
			// The right-clicked grid's name is stored so that context-menu commands act on that
			// grid.
			Form.ActiveControl = (sender as DataGrid).Name;
		}

		internal void HOnClick(object sender, EventArgs e)
		{ 
			AppUtils.ExecHelp("业务查询/流水账", false);
		}


		/// <summary>
		/// The bill opens only when the focused row has both keys and positive `vchcode` and
		/// `vchtype` values. The row's `billtype` is passed as the mode used to load the bill.
		/// </summary>
		internal override void BtnViewBillClick(object sender, EventArgs e)
		{
			IHashObject dataRow = Form.grid.SelectedRowData;
			if (dataRow == null)
				return;
			if ((!dataRow.ContainsKey("vchcode")) || (!dataRow.ContainsKey("vchtype")))
				return;

			int vchcode = AppUtils.ToInt32(dataRow.GetValue<int>("vchcode"));
			int vchtype = AppUtils.ToInt32(dataRow.GetValue<int>("vchtype"));
			if ((vchcode <= 0) || (vchtype <= 0))
				return;
			FunParams funparams = new FunParams();
			funparams.vchcode = vchcode;
			funparams.vchtype = vchtype;
			funparams.billTypeMode = dataRow.GetValue<int>("billtype");
			BillInterFace billInterFace = new BillInterFace();
			billInterFace.AllLoadBill(funparams);
		}
	}
}
