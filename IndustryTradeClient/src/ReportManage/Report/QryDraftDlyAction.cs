/*
 * Drives the draft-bill query screen: it fills the bill-type dropdown, keeps it in step with the
 * query parameters, and reacts to copy, delete, view and print commands on the result grid.
 * Copying and deleting walk the selected rows one at a time, and each step is started from the
 * callback of the previous confirmation or server call. NotCreateDraftBill, SucessCount and
 * deleteLimit carry state across those chains. Printing goes through DoBeforePrint, which runs
 * CanContinuePrint and then loads master data before detail data. The single-bill action uses the
 * base loaders, while the continuous action builds one header row per selected bill and a detail
 * grid, and joins the two on vchcode. Initialize must load the batch-print type lists before it
 * decides whether the continuous-print button is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills;
using CommonClient.Bills.BillsManage;
using CommonClient.CommonBox;
using CommonClient.Message;
using CommonClient.Report;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.BuyManage.Bills;
using IndustryTradeServer.ReportManage.Report.Proxy;

namespace IndustryTradeClient.ReportManage.Report
{
	/// <summary>
	/// 草稿单据查询Action，实现草稿单据查询的逻辑
	/// </summary>
	public class QryDraftDlyAction : DetailReportParentAction<QryDraftDlyForm, QryDraftDlyServiceProxy>, NeedRefreshDataForm, IPrintReportInterceptor
	{
		/// <summary>
		/// 默认为全部单据
		/// </summary>
		public const string DefaultTypeValue = "00000";

		/// <summary>
		/// 连续打印明细表格名称
		/// </summary>
		private const string GridName1 = "MainGrid";

		/// <summary>
		/// 批量打印单据类型代码
		/// </summary>
		public int[] CanBatchPrintVchType = null;
		/// <summary>
		/// 批量打印可以扩展的组件中
		/// </summary>
		private List<int> CanBatchPrintPlugsVchType = new List<int>();


		/// <summary>
		/// 红冲制单顺序参数
		/// </summary>
		public const string OrderVchtypes = "142,143,150,151";

		/// <summary>
		/// 不允许复制到草稿的单据类型
		/// </summary>
		public const string DoNotSaveToDraftVchtypes = "38,57,81,82,83,161,187,146,147,32";
        /// <summary>
        /// Holds the vchcode/vchtype pairs of rows rejected during the current copy run.
        /// btnCopyClick clears it and AddNotDraftBill fills it. CopyOrderToBakDly checks it through
        /// CheckBillIsCreateDraft, so a rejected row is passed over without a server call.
        /// </summary>
        public List<IHashObject> NotCreateDraftBill = new List<IHashObject>();

		/// <summary>
		/// Counts drafts created in the current copy run. btnCopyClick resets it, CopyOrderToBakDly
		/// raises it only on a positive retCode, and every end-of-run summary message quotes it.
		/// </summary>
		public int SucessCount = 0;
		#region 方法
		/// <summary>
		/// 普通构造函数
		/// </summary>
		/// <param name="form"></param>
		public QryDraftDlyAction(QryDraftDlyForm form)
			: base(form)
		{
            

		}

		/// <summary>
		/// 构造函数
		/// </summary>
		public QryDraftDlyAction()
		{
           
		}

		/// <summary>
		/// 创建窗体
		/// </summary>
		protected override QryDraftDlyForm CreateForm()
		{
			// The form layout comes from the GAML file at this path, so control names used below
			// (ddlTypes, grid, MainGrid, printActionAll, btnPrintAll) must exist in that file.
			return GamlReader.LoadForm<QryDraftDlyForm>("ReportManage/Report/QryDraftDly.gaml");
		}

		/// <summary>
		/// 窗体的初始化操作
		/// </summary>
		public override void Initialize()
		{
			// The order below matters. The batch-print type lists are filled before the
			// btnPrintAll check at the end, and the dropdown items are loaded before the loop that
			// selects the one matching queryParams VchType.
			base.Initialize();

            //初始化可批量打印的单据类型
            InitCanBatchPrintVchType();

			//选单据下拉框
			InitTypesList();

			// needRedCol is reset to the single column "total" on each initialize.
			needRedCol.Clear();
			needRedCol.Add("total");


			// Selects the dropdown item whose value equals queryParams VchType. A VchType in the
			// list 201–204, 206–208 forces 全部单据 on the first pass. A value with no matching item
			// leaves the index 0 set by InitTypesList.
			for (int i = 0; i < Form.ddlTypes.Items.Count; i++)
			{
				if (ClientCommonLibrary.Common.CommonFunc.CheckSpecialChar("201,202,203,204,206,207,208", queryParams.GetValue<string>("VchType"))) //in (201,202,203,204,206,207,208)
				{
					Form.ddlTypes.SelectedIndex = 0;
					break;
				}
				if (queryParams["VchType"].ToString() == Form.ddlTypes.Items[i].Value.ToString())
				{
					Form.ddlTypes.SelectedIndex = i;
					break;
				}
			}
			//调用初始化查询
			AfterRefreshGridData();

			int FunNo = queryParams.GetValue<int>("FunNo");
		    // DynamicColumn wraps the result grid; without the price right, "total" is registered
		    // on it as a limited field.
		    DynamicColumn columnMgr = new DynamicColumn(Form.grid, false);

            if (!powerDetail.Detail[FuncDetailPowers.PriceRight])
            {
                columnMgr.AddFieldLimit("total");
            }

			// The footer row is shown only when a single bill type is selected, not for 全部单据 at
			// index 0.
			Form.grid.ShowFooter = Form.ddlTypes.SelectedIndex != 0;

			Form.grid.CMAllowMerge = true;
			Form.grid.AllowFilter = true;

            // Continuous print needs the single-print button to be enabled and the current VchType
            // to be in the built-in or plug-in list. The same expression is repeated in
            // ddlTypesOnChange, AfterQueryConditonClick and DoLoaded.
            Form.btnPrintAll.IsEnabled = Form.btnPrint.IsEnabled && CheckVchTypeCanBatchPrint(queryParams.GetValue<int>("VchType"));
            Form.printActionAll.UseCarpaReport = true;


		}

        //初始化可批量打印的单据类型
        protected void InitCanBatchPrintVchType()
        {
            #region 批量打印可以扩展的组件中
            // Built-in types allowed for continuous print; CheckVchTypeCanBatchPrint also accepts
            // any type the server returns from GetCanBatchPrintPlugsVchType.
            CanBatchPrintVchType = new int[] { 34, 45, 150, 161, 6, 11, 151, 140, 141, 46, 47 };
            #endregion
            #region 加载公告可以扩展的单据
            // Each call appends the server's plug-in types to CanBatchPrintPlugsVchType; repeated
            // entries do not change the result of Contains.
            IList plugs = Service.GetCanBatchPrintPlugsVchType();
            foreach (IHashObject plug in plugs)
            {
                CanBatchPrintPlugsVchType.Add(plug.GetValue<int>("vchtype"));
            }
            #endregion
        }

        //检查单据类型是否可以批量打印
        protected bool CheckVchTypeCanBatchPrint(int nVchType)
        {
            // Example: 34 passes through the built-in array, while a type such as 21 passes only
            // if the server listed it among the plug-in types.
            return ExtendFuc.In(nVchType, CanBatchPrintVchType) || CanBatchPrintPlugsVchType.Contains(nVchType);
        }

		/// <summary>
		/// 设置权限
		/// </summary>
		public override void SetRight()
		{
			// The continuous-print button takes the visibility of the single-print button instead
			// of having a right of its own; copy and delete follow their detail rights.
			base.SetRight();
			Form.btnCopy.IsVisible = powerDetail.Detail[FuncDetailPowers.CopyRight];
			Form.btnDelete.IsVisible = powerDetail.Detail[FuncDetailPowers.DeleteDraft];
			Form.btnPrintAll.IsVisible = Form.btnPrint.IsVisible;
		}

		/// <summary>
		/// 初始化默认的字段显示名称，可以重写此方法，增加业务的初始化显示的字段，
		/// 初始化功能是用户第一次使用查询、
		/// 或者保存方案后再次查询有效
		/// </summary>
		protected override void InitDefaultShowCaptions()
		{
			// These captions are the columns shown by default when the user has no saved scheme.
			defaultShowCaptions.Add("日期");
			defaultShowCaptions.Add("单据类型");
			defaultShowCaptions.Add("单据编号");
			defaultShowCaptions.Add("金额");
			defaultShowCaptions.Add("摘要");
		}

		private void InitTypesList()
		{
			//加载单据类型下拉框
			IList list = Service.GetVchTypes();

			// The 全部单据 item carries DefaultTypeValue "00000" at index 0. The footer rule and the
			// selection loops in Initialize and SynType depend on that position.
			ListItem Item = new ListItem();
			Item.Text = "全部单据";
			Item.Value = DefaultTypeValue;
			Form.ddlTypes.Items.Add(Item);
			for (int i = 0; i < list.Count; i++)
			{
				// Each server row must supply "name" and "vchtype"; the dropdown shows the name
				// and stores the type code as a string.
				HashObject row = list[i] as HashObject;
				ListItem newItem = new ListItem();
				newItem.Text = row["name"].ToString();
				newItem.Value = row["vchtype"].ToString();
				Form.ddlTypes.Items.Add(newItem);
			}
			Form.ddlTypes.SelectedIndex = 0;
		}

		/// <summary>
		/// 重写父类GetQueryCondition方法，查詢条件
		/// </summary>
		/// <param name="queryCondition"></param>
		/// <returns></returns>
		protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
		{
			return queryCondition.QryDlyCondition();
		}

		#region 双击查询条件显示action
		/// <summary>
		/// 双击查询条件显示action
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal override void BtnQueryConditonClick(object sender, EventArgs e)
		{
			// The condition box edits a clone of queryParams, so the grid's parameters change only
			// when the box settles.
			QueryConditionBoxAction queryForm = new QueryConditionBoxAction();
			queryForm.Form.PageParams = queryParams.Clone();
			queryForm.Form.PageParams["FirstQuery"] = false;
			queryForm.Form.ShowModal();
			queryForm.OnSettled += delegate
			{

				BeforeQueryFormOk();
				// Every key the box returns overwrites the matching key in queryParams, and keys
				// it does not return keep their old values. SetBasicParams and
				// AfterQueryConditonClick then resync the dropdown and reload.
				foreach (string key in queryForm.Form.PageParams.Keys)
				{
					queryParams[key] = queryForm.Form.PageParams[key];
				}
				SetBasicParams();
				AfterQueryConditonClick();

			};
		}
		#endregion

		#region 显示查询条件
		/// <summary>
		/// 显示查询condition文字
		/// </summary>
		/// <param name="queryParamStr"></param>
		protected override void ShowQueryParamStr(string queryParamStr)
		{

			// The label is built only from BeginDate and EndDate in queryParams, joined by "--".
			lblCondition.Text = string.Format("{0}--{1}", queryParams.GetValue<string>("BeginDate"),  queryParams.GetValue<string>("EndDate")  );
		}
		#endregion

		#region 红冲处理

		internal void btnRedClick(object sender, EventArgs e)
		{
			IHashObject current = Form.grid.SelectedRowData;
			if (current == null) return;
			// A row whose vchcode is 0 is ignored. Otherwise the server decides through
			// CheckVchtypeCanRed whether the confirmation is shown.
			int vchType = current.GetValue<int>("vchtype");
			int vchCode = current.GetValue<int>("vchcode");
			if (vchCode == 0) return;
			string cdjtype = current.GetValue<string>("cdjtype");

			if (!Service.CheckVchtypeCanRed(vchType, vchCode, cdjtype)) return;
			MessageBox.ConfirmOk("请确认是否红冲选中的单据。", delegate{});
		}
		/// <summary>
		/// 复制选中的单据到草稿
		/// </summary>
		internal void btnCopyClick(object sender, EventArgs e)
		{
			UIUtils.CheckError(VersionSystem.AccountFormally == false,
			   "当前账套为查询账套，不能使用此功能。");
			NotCreateDraftBill.Clear();
			SucessCount = 0;
			// With no multi-selection the focused row is used. Otherwise the first selected item
			// is tested for content here, and the whole selection goes to WhileCopyOrder.
			int selectCount = Form.grid.SelectedItems.Count;
			IHashObject dataRow = new HashObject();
			if (selectCount == 0)
			{
				dataRow = Form.grid.SelectedRowData;
			}
			else
			{
				dataRow = (IHashObject)Form.grid.SelectedItems[0];
			}
			if (dataRow == null) return;

			// dataRow.Count is the number of fields in the row; a row with one field or fewer
			// produces no prompt.
			if (dataRow.Count > 1)
			{
				MessageBox.Confirm("是否将选中的单据复制到草稿中去？", delegate(bool isOkOut)
				{
					if (!isOkOut) return;
					// Zero or one selected row goes through CopySingle and its checks. Two or more
					// start the chain at index 0 with zero copies.
					if (selectCount == 0 || selectCount == 1)
					{
						CopySingle(dataRow);
					}
					else
					{
						WhileCopyOrder(0, 0);
					}
				});
			}
			
		}

        private void CopySingle(IHashObject dataRow)
        {
            if (dataRow == null) return;
            if (dataRow.Count > 1)
            {
                // The CheckError calls below test, in this order: a red-reversed row, a type-171
                // row issued in batch under the GM version, a type in DoNotSaveToDraftVchtypes or
                // above 10000, and the server checks for types 21/48 and 4/66. The draft copy is
                // requested only after all of them.
                string redword = dataRow["redword"].ToString();
                string cdjtype = dataRow["cdjtype"].ToString();
                string number = dataRow["number"].ToString();

                string vchcode = dataRow["vchcode"].ToString();
                string vchtype = dataRow["vchtype"].ToString();
                UIUtils.CheckError(redword == "T", "不能复制红冲单据。");

                if (VersionSystem.PubMainVersion == "GM" && vchtype == "171")
                    UIUtils.CheckError(Service.IsBatchOrder(vchcode, vchtype) > 1, string.Format("{0}：{1}是批量下达的任务单，不能被复制。", cdjtype, number));//不允许复制批量下达的任务单
                // Example: vchtype "57" is in DoNotSaveToDraftVchtypes and "10001" exceeds 10000,
                // so both meet this condition. int.Parse requires vchtype to be a decimal integer
                // string.
                UIUtils.CheckError(AppUtils.CheckExists(vchtype, DoNotSaveToDraftVchtypes) || int.Parse(vchtype) > 10000, string.Format("{0}：{1}不能被复制。", cdjtype, number));//不允许复制到草稿的单据
                if (vchtype == "21" || vchtype == "48")
                    UIUtils.CheckError(Service.IsBillAllotOutStockRight(vchcode, vchtype), string.Format("{0}：{1}没有发货仓库权限，不能被复制。", cdjtype, number));//调拨单发货仓库权限检查
                if (vchtype == "4" || vchtype == "66")
                    UIUtils.CheckError(Service.IsBillUpGridNull(vchcode, vchtype), string.Format("{0}：{1}不能被复制，请至少录入一行数据。", cdjtype, number));//联营出货单和出库汇总单物料为空检查

                // type 0 makes CopyOrderToBakDly report this single row's result in its own
                // message box.
                CopyOrderToBakDly(dataRow, 0, 0, 0, false);
            }
        }

        private void AddNotDraftBill(string vchcode, string vchtype)
        {
            // The pair is stored as strings, matching the string comparison in
            // CheckBillIsCreateDraft.
            IHashObject bill = new HashObject();
            bill["vchcode"] = vchcode;
            bill["vchtype"] = vchtype;
            NotCreateDraftBill.Add(bill);
        }

        private void WhileCopyOrder(int index, int copyCount)
        {
            // Handles one selected row per call. The next call is made from a message-box callback
            // or from CopyOrderToBakDly, so the loop advances only as the user answers prompts. An
            // index at or past the selection count ends the chain without a message.
            if (index < Form.grid.SelectedItems.Count)
            {
                IHashObject dataRow = Form.grid.SelectedItems[index] as IHashObject;
                string redword = dataRow["redword"].ToString();
                string cdjtype = dataRow["cdjtype"].ToString();
                string number = dataRow["number"].ToString();

                string vchcode = dataRow["vchcode"].ToString();
                string vchtype = dataRow["vchtype"].ToString();
                // Each rejection branch records the row in NotCreateDraftBill and asks whether to
                // go on. On OK for a middle row, CopyOrderToBakDly finds the row recorded and
                // moves to index + 1. The CheckError in each callback carries the running
                // SucessCount, and its condition is true on the last row or after cancel.
                if (redword == "T")
                {
                    AddNotDraftBill(vchcode, vchtype);
                    string message = cdjtype + "：" + number + "是红冲的单据，不能被复制，按确定将继续,按取消退出。";
                    MessageBox.Confirm(message, delegate(bool isRedOk)
                    {
                        UIUtils.CheckError((index == Form.grid.SelectedItems.Count - 1) || (!isRedOk), string.Concat("选中的单据有", SucessCount, "张单据复制成功，请确定。"));
                        CopyOrderToBakDly(dataRow, index, 1, copyCount, (index == Form.grid.SelectedItems.Count - 1) ? true : false);
                    });
                }//不能复制红冲单据
                else if (VersionSystem.PubMainVersion == "GM" && vchtype == "171" && Service.IsBatchOrder(vchcode, vchtype) > 1)
                {
                    // Because && stops at the first false test, the server's batch-order check
                    // runs only for type 171 under the GM version.
                    AddNotDraftBill(vchcode, vchtype);
                    string message = cdjtype + "：" + number + "是批量下达的任务单，不能被复制，按确定将继续,按取消退出。";
                    MessageBox.Confirm(message,
                        delegate(bool isRedOk)
                        {
                            UIUtils.CheckError((index == Form.grid.SelectedItems.Count - 1) || (!isRedOk), "选中的单据有" + SucessCount + "张单据复制成功，请确定。");
                            CopyOrderToBakDly(dataRow, index, 1, copyCount, (index == Form.grid.SelectedItems.Count - 1) ? true : false);
                        });
                }//不能复制批量下达的任务单
                else if (AppUtils.CheckExists(vchtype, DoNotSaveToDraftVchtypes) || int.Parse(vchtype) > 10000)
                {
                    // Types above 10000 are rejected the same way as types in
                    // DoNotSaveToDraftVchtypes.
                    AddNotDraftBill(vchcode, vchtype);
                    string message = cdjtype + "：" + number + "不能被复制，按确定将继续,按取消退出。";
                    MessageBox.Confirm(message, delegate(bool isRedOk)
                    {
                        UIUtils.CheckError((index == Form.grid.SelectedItems.Count - 1) || (!isRedOk), "选中的单据有" + SucessCount + "张单据复制成功，请确定。");
                        CopyOrderToBakDly(dataRow, index, 1, copyCount, (index == Form.grid.SelectedItems.Count - 1) ? true : false);
                    });
                }//不允许复制到草稿的单据
                else if ((vchtype == "21" || vchtype == "48") && Service.IsBillAllotOutStockRight(vchcode, vchtype))
                {
                    // For types 21 and 48, a true IsBillAllotOutStockRight result rejects the row,
                    // the same condition that CopySingle tests.
                    AddNotDraftBill(vchcode, vchtype);
                    string message = cdjtype + "：" + number + "没有发货仓库权限，不能被复制。按确定将继续,按取消退出。";
                    MessageBox.Confirm(message, delegate(bool isRedOk)
                    {
                        UIUtils.CheckError((index == Form.grid.SelectedItems.Count - 1) || (!isRedOk), "选中的单据有" + SucessCount + "张单据复制成功，请确定。");
                        CopyOrderToBakDly(dataRow, index, 1, copyCount, (index == Form.grid.SelectedItems.Count - 1) ? true : false);
                    });
                }
                else if ((vchtype == "4" || vchtype == "66") && Service.IsBillUpGridNull(vchcode, vchtype))
                {
                    // For types 4 and 66, a true IsBillUpGridNull result rejects the row.
                    AddNotDraftBill(vchcode, vchtype);
                    string message = cdjtype + "：" + number + "不能被复制，请至少录入一行数据。按确定将继续,按取消退出。";
                    MessageBox.Confirm(message,
                        delegate(bool isRedOk)
                        {
                            UIUtils.CheckError((index == Form.grid.SelectedItems.Count - 1) || (!isRedOk), "选中的单据有" + SucessCount + "张单据复制成功，请确定。");
                            CopyOrderToBakDly(dataRow, index, 1, copyCount, (index == Form.grid.SelectedItems.Count - 1) ? true : false);
                        });
                }//调拨单发货仓库权限检查，联营出货单和出库汇总单物料为空检查
                else
                {
                    // Rows that pass every check go straight to the copy. The last argument is
                    // true only for the final selected row, which makes a successful copy end the
                    // chain with the summary.
                    CopyOrderToBakDly(dataRow, index, 1, copyCount, (index == Form.grid.SelectedItems.Count - 1) ? true : false);
                }
            }
        }

        #region
        /// <summary>
        /// 判断该单据是否可以生成草稿
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        private bool CheckBillIsCreateDraft(string vchcode, string vchtype)
        {
            // True when the pair is not in NotCreateDraftBill. Matching is by exact string, so
            // "34" and "034" count as different types.
            return NotCreateDraftBill.Where(s => s.GetValue<string>("vchcode") == vchcode && s.GetValue<string>("vchtype") == vchtype).Count() == 0;
        }
        #endregion

        /// <summary>
        /// type 0 is the single-row path and 1 the chain. index is the position in SelectedItems,
        /// copyCount counts rows sent to the server, and flag marks the last selected row. Example
        /// with three rows where the middle one is red: row 0 copies (SucessCount 1) and calls
        /// index 1; row 1 is recorded, confirmed, then passed over here to index 2; row 2 copies
        /// with flag true and reports 2 copies.
        /// </summary>
        private void CopyOrderToBakDly(IHashObject dataRow, int index, int type, int copyCount, bool flag)
        {
            string vchtype = dataRow["vchtype"].ToString();
            string vchcode = dataRow["vchcode"].ToString();

            if (CheckBillIsCreateDraft(vchcode, vchtype))
            {
                // The hook receives the type converted to Int16 and supplies the last argument of
                // Copytodraft; number falls back to "" when the row has none.
                IHashObject returnhash = Service.Copytodraft(dataRow["vchcode"].ToString(), vchtype, dataRow.GetValue<string>("number", ""),
                    HookObject.HookBillCopyToDraftProc(Convert.ToInt16(vchtype)));
                // A retCode of zero or below is a failure. In the chain the user chooses whether
                // to continue, and on the last row or on cancel the summary is shown instead.
                if (returnhash.GetValue<int>("retCode") <= 0)
                {
                    if (type == 0)
                    {
                        MessageBox.Show(string.Format("[{0}][{1}]没有复制成功，{2}。", dataRow["cdjtype"].ToString(), dataRow["number"].ToString(), returnhash.GetValue<string>("errMessage")));
                    }
                    else
                    {
                        string message = string.Format("[{0}][{1}]没有复制成功，按确定将继续,按取消退出。", dataRow["cdjtype"].ToString(), dataRow["number"].ToString());
                        MessageBox.Confirm(message, delegate(bool isOkOut)
                        {
                            if (index == Form.grid.SelectedItems.Count - 1 || !isOkOut)
                            {
                                MessageBox.Show(string.Concat("选中的单据有", SucessCount, "张单据复制成功，请确定。"));
                                return;
                            }
                            // A failure on a middle row advances copyCount just as a success does.
                            WhileCopyOrder(++index, ++copyCount);
                        });
                        return;
                    }
                }
                else
                {
                    SucessCount++;
                    if (type == 0)
                    {
                        MessageBox.Show(string.Format("[{0}][{1}]成功复制到草稿，确定继续。", dataRow["cdjtype"].ToString(), dataRow["number"].ToString()));
                    }
                    if (flag)
                    {
                        MessageBox.Show(string.Concat("选中的单据有", SucessCount, "张单据复制成功，请确定。"));
                        return;
                    }
                    WhileCopyOrder(++index, ++copyCount);
                }
            }
            else
            {
                // Rows already rejected skip the server and leave copyCount unchanged.
                WhileCopyOrder(++index, copyCount);
            }          
        }
        #region 将查询部分的select条件和下拉框同步

        //将查询部分的selectCondition和DropDownList的选择值进行同步时的类型选择
        public const string DropListToCondition = "ToCon";//从DropDownList到Condition
        /// <summary>
        /// Direction tokens for SynType: "ToCon" writes the dropdown into the query, and "ToDll"
        /// selects the dropdown item from the query.
        /// </summary>
        public const string ConditionToDropList = "ToDll";//从Condition到DropDownList
        /// <summary>
        /// 将查询部分的select条件和下拉框同步
        /// </summary>
        /// <param name="TurnType">同步时的转换类型</param>
        internal void SynType(string TurnType)
        {
            // The dropdown value goes both into queryParams and, as a string, into basicParams so
            // the two stay equal. Example: choosing 全部单据 sets VchType to "00000".
            if (TurnType == DropListToCondition)
            {
                queryParams["VchType"] = Form.ddlTypes.Value;
                basicParams.VchType = Form.ddlTypes.Value.ToString();
            }
            else
            {
                // If no item matches, the loop ends with the current selection unchanged.
                for (int i = 0; i < Form.ddlTypes.Items.Count; i++)
                {
                    // An empty VchType, 201–204 or 206–208 map to 全部单据, the same list as in
                    // Initialize.
                    if (queryParams["VchType"].ToString() == "" || CommonFunc.CheckSpecialChar("201,202,203,204,206,207,208", queryParams.GetValue<string>("VchType")))
                    {
                        Form.ddlTypes.SelectedIndex = 0;
                        return;
                    }
                    else if (queryParams["VchType"].ToString() == Form.ddlTypes.Items[i].Value.ToString())
                    {
                        Form.ddlTypes.SelectedIndex = i;
                        break;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 选单据的changed事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void ddlTypesOnChange(object sender, EventArgs e)
        {
            //下拉框选中值的改变引起的选单据类型的值的改变将在页面显示和后台数据加载中使用
            Form.grid.ShowFooter = Form.ddlTypes.SelectedIndex != 0;
            //自定义函数调用，用于将用于查询的selelct类型的条件和用于显示的下拉框的类型指统一
            SynType(DropListToCondition);

            // SynType has already run, so VchType here reflects the new choice.
            Form.btnPrintAll.IsEnabled = Form.btnPrint.IsEnabled && CheckVchTypeCanBatchPrint(queryParams.GetValue<int>("VchType"));

            RefreshGridData();
        }

        /// <summary>
        /// Resyncs after the condition box. The dropdown is first set from queryParams, then
        /// ddlTypesOnChange writes it back. A VchType from the 201–208 list therefore becomes
        /// "00000" in queryParams before the grid reloads.
        /// </summary>
        protected override void AfterQueryConditonClick()
        {
                //函数自定义函数调用，功能同上
                SynType(ConditionToDropList);
            Form.btnPrintAll.IsEnabled = Form.btnPrint.IsEnabled && CheckVchTypeCanBatchPrint(queryParams.GetValue<int>("VchType"));
                ddlTypesOnChange(null,null);
                RefreshGridData();
            }

        #endregion

		/// <summary>
		/// Set from GetLimit(2226) each time a delete is confirmed; when false, DeleteBill skips
		/// bills whose inputname1 differs from the current operator.
		/// </summary>
		private bool deleteLimit = true;
		/// <summary>
		/// 删除单据
		/// </summary>
		private void DeleteBill(IList list, int nSelect, int nDelete, MessageComm FMessageComm)
		{
			// Works from the end of the list and removes one entry per step, so each recursive
			// call sees one fewer bill. Server deletes go on from the Process callback, one bill
			// at a time.
			if (list.Count > 0)
			{
				IHashObject dataRow = list[list.Count - 1] as HashObject;
				int vchcode = dataRow.GetValue<int>("vchcode", 0);
				int vchtype = dataRow.GetValue<int>("vchtype", 0);
				//先校验是否能删除该单据的选项
				string ret = Service.CheckVchtypeCanDelete(vchtype, dataRow.GetValue<string>("number", ""));
				// A non-empty message from CheckVchtypeCanDelete skips the bill and keeps the
				// message for the final report.
				if (string.IsNullOrEmpty(ret) == false)
				{
					FMessageComm.AddMsg(ret);
					list.RemoveAt(list.Count - 1);
					DeleteBill(list, nSelect, nDelete, FMessageComm);
					return;
				}

				
				//判断是否删除不是自己做的单据的权限
				if (dataRow.GetValue<string>("inputname1", "") != GlobalStaticParams.CurrOperatorName && deleteLimit == false)
				{
					string sMsg = "单据【" + dataRow.GetValue<string>("number", "") + "】是" + dataRow.GetValue<string>("inputname1", "") + "保存的，你没有删除其他操作员录入的单据的权限。";
					FMessageComm.AddMsg(sMsg);
					list.RemoveAt(list.Count - 1);
					DeleteBill(list, nSelect, nDelete, FMessageComm);
					return;
				}
				
				// The delete finishes in a callback, and only there is the entry removed and the
				// next step started. A retCode of 0 or more counts as deleted.
				BillManage BillManage = new BillManage(vchtype, vchcode, TBillProcessType.bDeleteDraft);
				//删除处理结束后的回调

				BillManage.Process(delegate(TBillProcessRet result)
				{
					list.RemoveAt(list.Count - 1);
					if (result.retCode >= 0)
						nDelete++;
					DeleteBill(list, nSelect, nDelete, FMessageComm);
				});
			}
			else
			{
				// The summary is built once the list is empty. Example: 3 selected and 2 deleted
				// gives "本次共选择【3】条单据，成功删除【2】条单据，关闭将刷新。", shown as an error message, and the grid
				// refreshes when the message settles.
				string ReturnStr = string.Empty;
				if (nDelete != 0)
					ReturnStr = "，关闭将刷新";
				else
					ReturnStr = "";

				string sMsg = string.Format("本次共选择【{0}】条单据，成功删除【{1}】条单据{2}。", nSelect, nDelete, ReturnStr);
				FMessageComm.AddMsg(sMsg);

				// When every bill is deleted, the normal message is shown and the grid refreshes
				// on settle. When none is deleted, no refresh is attached.
				if (nSelect == nDelete)
				{
					//100%成功，不弹出窗口刷新，
					FMessageComm.ShowMsg();

					FMessageComm.OnSettled += delegate
						{
							Form.grid.Pager.Refresh(queryParams);
						};
				}
				else
				{
					FMessageComm.ShowErrorMsg();
					if (nDelete != 0)
					{
						FMessageComm.OnSettled += delegate
						{
							Form.grid.Pager.Refresh(queryParams);
						};
					}
				}
			}
		}

		internal void btnDeleClick(object sender, EventArgs e)
		{
			//删除选中的单据
			UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
			// Nothing happens on an empty grid.
			if (Form.grid.RecordCount == 0) return;

			int nSelect = Form.grid.SelectedItems.Count;

			IList list = new Carpa.Collections.ArrayList();
			for (int i = 0; i < Form.grid.SelectedItems.Count; i++)
			{
				// Clones are passed, so DeleteBill can remove entries without touching the grid's
				// items.
				list.Add((Form.grid.SelectedItems[i] as HashObject).Clone());
			}

			string sMsg = string.Format("请确认是否删除所选中的【{0}】条单据，删除后不能恢复，是否继续？", nSelect);

			// With no multi-selection only the focused row is deleted, and the prompt drops the
			// count.
			if (nSelect <= 0)
			{
				if (Form.grid.SelectedRowData == null) return;
				nSelect = 1;
				list.Add(Form.grid.SelectedRowData.Clone());
				sMsg = "请确认是否删除选中的单据，删除后不能恢复，是否继续？";
			}

			//传入空消息处理句柄，初始化一个提示信息集中处理的类
			MessageBox.ConfirmOk(sMsg, delegate
			{
				// The right is read once per confirmed run, before the first bill is processed.
				deleteLimit = Service.GetLimit(2226);
				MessageComm message = new MessageComm();

				//开始删除处理，以递归的方式
				DeleteBill(list, list.Count, 0, message);
			});
		}

		#region 显示后台用的idle界面查询框及选项的action
		internal void HOnClick(object sender, EventArgs e)
		{
			AppUtils.ExecHelp("业务查询/单据查找", false);
		}
		#endregion

		#endregion

		#region 刷新数据
		/// <summary>
		/// Any bill mode leads to a full grid reload.
		/// </summary>
		public void RefreshData(BillMode billMode)
		{
		  RefreshGridData();
		}

		#region 刷新数据
		internal void BtnRefreshData(object sender, EventArgs e)
		{
			//点击快捷区中刷新图标刷新情景“查询草稿单据”中的数据
			RefreshGridData();
		}
		#endregion

		#region 查看单据Action
		internal override void BtnViewBillClick(object sender, EventArgs e)
		{
			// Opens the focused row's bill only when it has a positive vchcode and vchtype;
			// billtype is passed to AllLoadBill as the bill mode.
			IHashObject current = Form.grid.SelectedRowData;
			if (current == null) return;
			if (!current.ContainsKey("vchcode") || !current.ContainsKey("vchtype")) return;
			int vchcode = AppUtils.ToInt32(current.GetValue<int>("vchcode"));
			int vchtype = AppUtils.ToInt32(current.GetValue<int>("vchtype"));
			if (vchcode <= 0 || vchtype <= 0) return;
			FunParams param = new FunParams();
			param.vchcode = vchcode;
			param.vchtype = vchtype;
			param.billTypeMode = current.GetValue<int>("billtype");
			BillInterFace reportAction = new BillInterFace();
                reportAction.AllLoadBill(param);
		}
		#endregion
		#endregion

		#region 实现业务打印接口
		protected override void SetReportTitle(CMReportAction action)
		{
			// For the continuous-print action, the report name becomes the bill name of the
			// current VchType, so it follows the selected type.
			base.SetReportTitle(action);
			//打印整张单据需要首先向服务器端要求方案名称注册
			if (action.Name == "printActionAll")
				action.CMReportName = GlobalStaticParams.GetBillName(queryParams.GetValue<int>("VchType"));
		}

		protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
		{
			// The single-print action keeps the base master fields and adds the date range and the
			// dropdown text. Any other action rebuilds the master fields from scratch.
			if (e.Sender.Name == "printAction")
			{
				base.LoadPrintMasterData(ref e);
				// master添加打印字段--以下字段为本功能特有的Master字段，其他默认
				MasterFieldData master = new MasterFieldData();
				master = new MasterFieldData();
				master.name = "开始日期";
				//根据需要指定ReportFieldData
				master.dataField = master.name;
				master.value = base.PageParams.GetValue<string>("BeginDate", "");
				e.MasterFields.Add(master);
				e.MasterData.Add(master.name, master.value);

				master = new MasterFieldData();
				master.name = "结束日期";
				//根据需要指定ReportFieldData
				master.dataField = master.name;
				master.value = base.PageParams.GetValue<string>("EndDate", "");
				e.MasterFields.Add(master);
				e.MasterData.Add(master.name, master.value);
			
				master = new MasterFieldData();
				master.name = "单据类型";
				//根据需要指定ReportFieldData
				master.dataField = master.name;
                master.value = Form.ddlTypes.Text.Trim();
				e.MasterFields.Add(master);
				// Assigned through the indexer rather than Add, so an entry already stored under
				// 单据类型 is replaced.
				e.MasterData[master.name] = master.value;
			}
			else
			{
				// For continuous print, the base fields are discarded and replaced by fixed system
				// fields, an empty 审核人 that GetPrintAllHeader fills per bill, and the title fields
				// of the bill type.
				e.MasterFields.Clear();
				e.MasterData = new HashObject();
				MasterFieldData master = new MasterFieldData();
				master.name = "表名";
				master.dataField = master.name;
				master.value = GlobalStaticParams.GetBillName(queryParams.GetValue<int>("VchType"));
				e.MasterFields.Add(master);
				e.MasterData.Add(master.name, master.value);

				master = new MasterFieldData();
				master.name = "系统日期";
				master.dataField = master.name;
				master.value = DateTime.Now.ToString("yyyy-MM-dd");
				e.MasterFields.Add(master);
				e.MasterData.Add(master.name, master.value);

				master = new MasterFieldData();
				master.name = "系统时间";
				master.dataField = master.name;
				master.value = DateTime.Now.ToLongTimeString();
				e.MasterFields.Add(master);
				e.MasterData.Add(master.name, master.value);

				master = new MasterFieldData();
				master.name = "登录日期";
				master.dataField = master.name;
				master.value = GlobalStaticParams.CurrLogOnDate;
				e.MasterFields.Add(master);
				e.MasterData.Add(master.name, master.value);

				master = new MasterFieldData();
				master.name = "操作员";
				master.dataField = master.name;
				master.value = GlobalStaticParams.CurrOperatorName;
				e.MasterFields.Add(master);
				e.MasterData.Add(master.name, master.value);

				master = new MasterFieldData();
				master.name = "公司名称";
				master.dataField = master.name;
				master.value = GlobalStaticParams.CompanyName;
				e.MasterFields.Add(master);
				e.MasterData.Add(master.name, master.value);

				master = new MasterFieldData();
				master.name = "公司地址";
				master.dataField = master.name;
				master.value = GlobalStaticParams.Address;
				e.MasterFields.Add(master);
				e.MasterData.Add(master.name, master.value);

				master = new MasterFieldData();
				master.name = "公司电话";
				master.dataField = master.name;
				master.value = GlobalStaticParams.Telephone;
				e.MasterFields.Add(master);
				e.MasterData.Add(master.name, master.value);

				master = new MasterFieldData();
				master.name = "会计年度";
				master.dataField = master.name;
				master.value = GlobalStaticParams.CurrentYear;
				e.MasterFields.Add(master);
				e.MasterData.Add(master.name, master.value);
				//新增审核人
				master = new MasterFieldData();
				master.name = "审核人";
				master.dataField = master.name;
				master.value = "";
				e.MasterFields.Add(master);
				e.MasterData.Add(master.name, master.value);

				// Title fields are filtered by rights. For type 11, datatype 100 needs the cost
				// right; datatypes 1, 30, 41, 45, 46 and 47 need it for every type; datatype 30
				// also needs the sale-cost limit, which is read only for types 34 and 11. Example:
				// type 34, datatype 30, cost right granted but limit 1949 denied, so the field is
				// left out. GetPrintAllHeader applies the same filter.
				int nVchType = queryParams.GetValue<int>("VchType");
				IList alstTitle = Service.P_JXC_LoadAllTitle(nVchType);
				bool bLimitMoney = Service.CheckBillViewCost(nVchType);
				bool bLimitSaleCost = true;
				if (nVchType == 34)
					bLimitSaleCost = Service.GetLimit(1949);
				else if (nVchType == 11)
					bLimitSaleCost = Service.GetLimit(1948);
				foreach (IHashObject item in alstTitle)
				{
					int datatype = item.GetValue<int>("datatype");
					if (nVchType == 11)
					{
						if (datatype == 100 && bLimitMoney == false)
							continue;
					}
					if (ExtendFuc.In(datatype, new int[] { 1, 30, 41, 45, 46, 47 }) && bLimitMoney == false)
					{
						continue;
					}
					else if (datatype == 30 && bLimitSaleCost == false)
					{
						continue;
					}

					AddMasterField(item.GetValue<string>("titlename"), "", ref e);

					// Business-unit datatypes add the extra fields from AddBtypePrint after the
					// title field itself.
					if (ExtendFuc.In(datatype, new int[] { 3, 4, 5, 152, 153, 154 }))
						AddBtypePrint(nVchType, item.GetValue<string>("titlename"), ref e);
				}
			}
		}

		public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
		{
			// CanContinuePrint returns true at once for the single-print action.
			if (!CanContinuePrint(e)) return;
			if (e.Sender.Name == "printAction")
			{
				LoadPrintData(ref e);
				e.DoReport();
			}
			else
			{
				int nPrintCount = 0;
				string sXmlCode = GetSelectRowXML(ref nPrintCount);
				// When the server requires a print password, printing waits for
				// InputPrintPassAction to succeed. The print count is updated only when
				// ExecuteAction is PrintBill.
				if (Service.CheckBillPrintPass(queryParams.GetValue<int>("VchType"), sXmlCode))
				{
					InputPrintPassAction inputPrintPassAction = new InputPrintPassAction();
					inputPrintPassAction.Form.ShowModal();
					inputPrintPassAction.OnSuccessed += delegate
					{
						LoadPrintData(ref e);
						e.DoReport();
						if (e.ExecuteAction == ReportExecuteAction.PrintBill)
						{
							Service.UpdatePrintCount(queryParams.GetValue<int>("VchType"), sXmlCode);
						}
					};
					return;
				}
				LoadPrintData(ref e);
				e.DoReport();
				if (e.ExecuteAction == ReportExecuteAction.PrintBill)
				{
					Service.UpdatePrintCount(queryParams.GetValue<int>("VchType"), sXmlCode);
				}
			}

		}

		/// <summary>
		/// Master data is loaded before detail data because PrintAllDataMake turns e.MasterFields
		/// into header columns.
		/// </summary>
		private void LoadPrintData(ref BusinessReportInterceptorCheckReportEventArgs e)
		{
			//主表数据
			LoadPrintMasterData(ref e);
			//明细表数据
			LoadPrintDetailData(ref e);
		}

		/// <summary>
		/// 检查是否可以进行打印
		/// </summary>
		/// <param name="e">包含打印数据的实体</param>
		/// <returns>返回检查是否通过的布尔型变量</returns>
		protected bool CanContinuePrint(BusinessReportInterceptorCheckReportEventArgs e)
		{
			//检查是够满足打印的条件
            if (e.Sender.Name == "printAction") return true;

			
			// Continuous print works only with the Carpa report engine.
			if (e.Sender.IsUsingCarpaReport == false)
			{
                MessageBox.Show("勾选“使用新打印管理器”后才能使用“连续打印”功能。");
				return false;
			}
			bool result = false;
			// Only PrintBill asks for confirmation; other actions go on directly.
			if (e.ExecuteAction == ReportExecuteAction.PrintBill)
				result = UIUtils.Confirm("是否要将查询的单据连续打印？");
			else
				result = true;
			if (result)
			{
				// 统计所有打印的单据数量
				int nPrintCount = 0;
				int vchType = queryParams.GetValue<int>("VchType");
				string selectXml = GetSelectRowXML(ref nPrintCount);

				if (!Service.CheckBillPrint(vchType))
				{
					MessageBox.Show("你没有单据的打印权限，不能打印。");
					return false;
				}
				if (e.ExecuteAction == ReportExecuteAction.PrintBill && nPrintCount == 0)
				{
					MessageBox.Show("可打印的单据张数为0。");
					return false;
				}
				// With system option 41 on, the batch is refused when CheckBatchBillDraft returns
				// 1 for the selected bills.
				if (GlobalStaticParams.CheckSysCon(41) && Service.CheckBatchBillDraft(vchType, selectXml) == 1)
				{
					MessageBox.Show("根据系统配置，所选单据中包含未审核单据，不能打印。");
					return false;
				}
			}
			return result;
		}

		protected void LoadPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
		{
			// The single-print action picks the old or the Carpa detail loader by report engine;
			// continuous print loads every selected bill.
			if (e.Sender.Name == "printAction")
			{
				//选中行的明细分录数据
				if (e.Sender.IsUsingCarpaReport == false)
					base.LoadOldPrintDetailData(ref e);
				else
					base.LoadCarpaPrintDetailData(ref e);
			}
			else
			{
				PrintAllDataLoad(ref e);
			}
		}

		private void PrintAllDataLoad(ref BusinessReportInterceptorCheckReportEventArgs e)
		{
			int nPrintCount = 0;
			IHashObjectList alstMain = new HashObjectList();
			IHashObjectList alstDetail = new HashObjectList();
			int nVchType = queryParams.GetValue<int>("VchType");
			string selectXml = GetSelectRowXML(ref nPrintCount);
			// The selection is read again here, so a zero count stops a PrintBill run at this
			// point as well.
			UIUtils.CheckError(e.ExecuteAction == ReportExecuteAction.PrintBill && nPrintCount == 0, "可打印的单据张数为0。");
			IList alstRet = Service.P_JXC_LoadAllndx(nVchType, selectXml);
			IList alstDet = Service.P_JXC_LoadAllDly(nVchType, selectXml);
            // The detail rows pass through the bill-load hook before they are wrapped.
            HookObject.HookBillLoadGridData(nVchType, 0, alstDet, 2);
			if (alstRet != null && alstRet.Count > 0)
			{
				for (int i = 0; i < alstRet.Count; i++)
				{
					IHashObject data = alstRet[i] as HashObject;
					alstMain.Add(data);
				}
			}
			if (alstDet != null && alstDet.Count > 0)
			{
				for (int i = 0; i < alstDet.Count; i++)
				{
					IHashObject data = alstDet[i] as HashObject;
					alstDetail.Add(data);
				}
			}
			PrintAllDataMake(ref e, alstMain, alstDetail);
		}

		private string GetSelectRowXML(ref int nPrintCount)
		{
			// Builds a Root element with one Record per checked row. Example: checked rows with
			// vchcode 5, 5, 7 give <Root><Record Vchcode="5" /><Record Vchcode="7" /></Root> and a
			// count of 2. Only a repeat of the last appended code is dropped, so 5, 7, 5 yields
			// three records.
			StringBuilder str = new StringBuilder();
			IHashObject dataRow;
			int nVchCode = 0;

			str.Append("<Root>");
			//如果是空值就忽略,这种格式的行很少
			for (int i = 0; i < Form.grid.DataSource.Count; i++)
			{
				dataRow = Form.grid.DataSource[i] as HashObject;
				if (string.IsNullOrEmpty(dataRow.GetValue<string>("vchcode"))) continue;
				if (dataRow.GetValue<int>("vchcode", 0) == nVchCode) continue;

				if (dataRow.GetValue<bool>("checked"))
				{
					nVchCode = dataRow.GetValue<int>("vchcode", 0);
					str.Append("<Record ");
					str.Append(string.Format("Vchcode=\"{0}\"{1}" ,nVchCode,  " "));
					str.Append("/>");
					nPrintCount++;
				}
			}
			// With no checked row, the focused row is printed alone, even when its vchcode is 0.
			if (nPrintCount == 0 && Form.grid.SelectedRowData != null)
			{
				dataRow = Form.grid.SelectedRowData;

				nVchCode = dataRow.GetValue<int>("vchcode", 0);
				str.Append("<Record ");
				str.Append(string.Format("Vchcode=\"{0}\"{1}" ,nVchCode,  " "));
				str.Append("/>");

				nPrintCount++;
			}
			str.Append("</Root>");
			return str.ToString();
		}

		private void PrintAllDataMake(ref BusinessReportInterceptorCheckReportEventArgs e, IHashObjectList adsHeader, IHashObjectList adsDetail)
		{
			if (Form.printActionAll != null)
			{
				// Header and detail groups are joined on vchcode, which is why GetPrintAllHeader
				// and GetPrintAllDetail both supply a vchcode column.
				Form.printActionAll.MasterDetailKeyFields = "vchcode,vchcode";
				Form.printActionAll.MasterDetailKeyFieldVisible = false;
				//只能以carpa的模式进行打印
				Form.printActionAll.UseCarpaReport = true;
			}

			if(e.DetailFields == null)
				e.DetailFields = new HashObject();
			if (e.DetailDataList == null)
				e.DetailDataList = new HashObject();
			// Earlier detail groups are cleared, so only the continuous-print groups remain.
			e.DetailFields.Clear();
			e.DetailDataList.Clear();

			XWGrid grid = Form.grid;
			if (grid != null)
			{
				DetailFieldData column = null;
				DetailFieldDataCollection columns = new DetailFieldDataCollection();
				// One header column per master field, named after the field; the values come per
				// bill from GetPrintAllHeader.
				foreach (MasterFieldData field in e.MasterFields)
				{
					column = new DetailFieldData();
					column.groupName = grid.Name;
					//这里写实际字段属性，而非显示的属性
					column.dataField = field.name;
					column.name = field.name;
					column.hidden = false;
					columns.Add(column);
				}
				grid.Tag = e.MasterData;

				column = new DetailFieldData();
				column.groupName = grid.Name;
				column.dataField = "vchcode";
				column.name = "vchcode";
				column.hidden = false;
				columns.Add(column);

				if (e.DetailFields == null)
					e.DetailFields = new HashObject();
				if (e.DetailDataList == null)
					e.DetailDataList = new HashObject();
				e.DetailFields.Add(grid.Name, columns);
				e.DetailDataList.Add(grid.Name, GetPrintAllHeader(adsHeader, ref e));
			}

			// GetPrintAllDetail also writes the MainGrid group through PrintCommon; this block
			// adds a group only when it returns rows.
			IList detailData = GetPrintAllDetail(adsDetail, ref e);
			if (detailData != null && detailData.Count > 0)
			{
				//取得列集合
				IHashObject values = detailData[0] as IHashObject;
				DetailFieldData column = null;
				DetailFieldDataCollection columns = new DetailFieldDataCollection();
				foreach (var s in values.Keys)
				{
					column = new DetailFieldData();
					column.groupName = GridName1;
					//这里写实际字段属性，而非显示的属性
					column.dataField = s;
					column.name = s;
					column.hidden = false;
					columns.Add(column);
				}
				e.DetailFields.Add(GridName1, columns);
				e.DetailDataList.Add(GridName1, detailData);
			}

		}

		private object GetPrintAllHeader(IHashObjectList adsHeader, ref BusinessReportInterceptorCheckReportEventArgs e)
		{
			IHashObjectList retData = new HashObjectList();

			//查出来的数据添加到返回的列表中
			IHashObject newRow;
			IHashObject sourceRow;
			//成本权限的判断
			int nVchType = queryParams.GetValue<int>("VchType");
			// Uses the same rights and filter as LoadPrintMasterData, so each header row carries
			// the same field set as e.MasterFields.
			bool bLimitMoney = Service.CheckBillViewCost(nVchType);
			bool bLimitSaleCost = true;
			if (nVchType == 34)
				bLimitSaleCost = Service.GetLimit(1949);
			else if (nVchType == 11)
				bLimitSaleCost = Service.GetLimit(1948);

			IList alstTitle = Service.P_JXC_LoadAllTitle(nVchType);

			for (int nIndex = 0; nIndex < adsHeader.Count; nIndex++)
			{
				sourceRow = adsHeader[nIndex] as HashObject;

				newRow = new HashObject();
				// Each row starts as a copy of all master values, then gets its own vchcode,
				// auditor and title values on top.
				foreach (MasterFieldData field in e.MasterFields)
				{
					newRow[field.name] = field.value;
				}
				newRow["vchcode"] = sourceRow.GetValue<string>("vchcode");
				newRow["审核人"] = Service.GetAuditor(nVchType, sourceRow.GetValue<int>("vchcode"));


				#region 取出基础资料的代码和名称
				foreach (IHashObject item in alstTitle)
				{

					string fieldname = item.GetValue<string>("fieldname");
					string titlename = item.GetValue<string>("titlename");
					int datatype = item.GetValue<int>("datatype");

					if (nVchType == 11)
					{
						if (datatype == 100 && bLimitMoney == false)
							continue;
					}
					//判断是否有成本权限
					if (ExtendFuc.In(datatype, new int[] { 1, 30, 41, 45, 46, 47 }) && bLimitMoney == false)
					{
						continue;
					}
					else if (datatype == 30 && bLimitSaleCost == false)
					{
						continue;
					}
					if (fieldname != string.Empty)
					{
						string val = sourceRow.GetValue<string>(fieldname.ToLower());
						if (string.IsNullOrEmpty(val)) val = "";
						// Example: datatype 8 is looked up with "stock" and "kfullname" on the
						// stored id, 12 resolves a type name, and 100 and 136 use GetOTypeName. A
						// datatype outside CMBaseBasicType is printed raw. An empty field value
						// becomes "".
						if (ExtendFuc.In(datatype, CMBaseBasicType()))
						{
							if (ExtendFuc.In(datatype, new int[] { 100, 136 }))
								newRow[titlename] = Service.GetOTypeName(val);
							else if (datatype == 12)
								newRow[titlename] = Service.GetVchTypeName(val);
							else if (datatype != 0)
								newRow[titlename] = LocalBaseInfo.GetBasicLocalValue<string>(GetTypeName(datatype), GetTypeFullName(datatype), val, val);
							else
								newRow[titlename] = val;
						}
						else
							newRow[titlename] = val;

						if (ExtendFuc.In(datatype, new int[] { 3, 4, 5, 152, 153, 154 }))
							SetBtypePrintData(nVchType, val, titlename, ref newRow);
					}
				}
				#endregion

				retData.Add(newRow);
			}
			// An empty header list still yields one row with vchcode "1" and a blank 审核人.
			if (adsHeader.Count == 0)
			{
				IHashObject row = new HashObject();
				row["vchcode"] = "1";
				row["审核人"] = "";
				retData.Add(row);
			}
			return retData;
		}

		private IHashObjectList GetPrintAllDetail(IHashObjectList adsDetail, ref BusinessReportInterceptorCheckReportEventArgs e)
		{
			IHashObjectList retData = new HashObjectList();
			//构造一个carpafastgrid
			Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid = Form.MainGrid;
			grid.Name = GridName1;
			grid.Columns.Clear();
			BillBuyAction billBuyAction = new BillBuyAction();
            string strLimit = Service.GetVchTypeLimitString(queryParams.GetValue<int>("VchType"));
			billBuyAction.CreateBillDynamicGrid(queryParams.GetValue<int>("VchType"), strLimit, grid, null, null);
			// The serial-number column is added only when the bill layout defines an SN field;
			// each row's sn is looked up by its dlyorder and defaults to "".
			if (grid.CMVchNumbers != null && !string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.SN].szDataBaseName))
			{
				grid.Columns.Add(new Galbenia.Windows.Controls.TextColumn
				{
					DataField = "sn",
					ReportField = "序列号",
					Caption = "序列号",
					IsVisible = true
				});
				//获取单据中序列号信息Begin
                IHashObject billDlySns = Service.GetBillDlySN(queryParams.GetValue<int>("VchType"));
                foreach (IHashObject row in adsDetail)
                { 
                        row["sn"] = billDlySns.GetValue<string>(row.GetValue<string>("dlyorder"), "");
                }
                //获取单据中序列号信息End
			}
			// vchcode is added as a visible column, so the detail group carries the key that links
			// it to its header.
			grid.Columns.Add(new Galbenia.Windows.Controls.TextColumn
			{
				DataField = "vchcode",
				ReportField = "vchcode",
				IsVisible = true
			});
			grid.Refresh(adsDetail);
			//修改单位为整数、小数、百分比
			for (int nIndex = 0; nIndex < grid.RecordCount; nIndex++)
			{
				IHashObject row = grid.CMGetRowData(nIndex);
				BillCalc.ResetUnit(grid, row);
				grid.ModifyRowData(nIndex, row, true);
			}
			//获取到数据后的处理，采用相同的carpa的分录数据加载模式
			PrintCommon.LoadCarpaPrintDetailData(ref e, grid);

			return retData;
		}

		private void SetBtypePrintData(int nVchType, string btypeid, string caption, ref IHashObject row)
		{
			// Nothing is written when the business unit is not found.
			IHashObject btypeInfo = Service.GetBtypeInfo(btypeid);
			if (btypeInfo == null) return;

			int isclient = btypeInfo.GetValue<int>("isclient");
			int preprice = btypeInfo.GetValue<int>("preprice");
			row[caption + "编码"] = (btypeInfo.GetValue<string>("usercode"));
			row[caption + "全名"] = (btypeInfo.GetValue<string>("fullname"));
			row[caption + "简名"] = (btypeInfo.GetValue<string>("name"));
			row[caption + "助记码"] = (btypeInfo.GetValue<string>("namepy"));
			row[caption + "地址"] = (btypeInfo.GetValue<string>("telandaddress"));
			row[caption + "电话"] = (btypeInfo.GetValue<string>("area"));
			row[caption + "传真"] = (btypeInfo.GetValue<string>("fax"));
			row[caption + "邮编"] = (btypeInfo.GetValue<string>("postcode"));
			row[caption + "联系人"] = (btypeInfo.GetValue<string>("person"));
			row[caption + "税号"] = (btypeInfo.GetValue<string>("taxnumber"));
			row[caption + "开户银行"] = (btypeInfo.GetValue<string>("bankandacount"));
			row[caption + "开户行账号"] = (btypeInfo.GetValue<string>("bankacount"));
			row[caption + "电子信箱"] = (btypeInfo.GetValue<string>("email"));
			row[caption + "备注"] = (btypeInfo.GetValue<string>("comment"));
			row[caption + "联系人证件号"] = (btypeInfo.GetValue<string>("attnid"));
			row[caption + "税务登记号"] = (btypeInfo.GetValue<string>("taxregnum"));
			row[caption + "手机"] = (btypeInfo.GetValue<string>("mobile"));
			row[caption + "地区"] = (btypeInfo.GetValue<string>("areaname"));
			row[caption + "缺省职员"] = (btypeInfo.GetValue<string>("efullname"));

			// The vchtype list chooses between purchase-side fields (预设采购价, 付款期限) and sale-side
			// fields (结算单位, 预设售价, 收款期限, 信用额度), and this list must match AddBtypePrint. The
			// branch's fields are blanked first and filled below.
			if (ExtendFuc.In(nVchType, new int[] { 34, 150, 6, 140, 141, 46, 47 }))
			{
				row[caption + "预设采购价"] = ("");
				row[caption + "付款期限"] = ("");
				row[caption + "月结日期"] = ("");
			}
			else
			{
			    row[caption + "结算单位"] = ("");
				row[caption + "预设售价"] = ("");
				row[caption + "收款期限"] = ("");
				row[caption + "月结日期"] = ("");
				row[caption + "信用额度"] = ("");
			}
			if (ExtendFuc.In(nVchType, new int[] { 34, 150, 6, 140, 141, 46, 47 }))
			{
				row[caption + "预设采购价"] = (btypeInfo.GetValue<string>("prepricename"));
				// settlemode 1 gives a term in days; anything else gives a day of the month.
				// Example: rdate "30" with settlemode 1 gives X付款期限 "30天", while X月结日期 stays "".
				if (btypeInfo.GetValue<int>("settlemode") == 1)
				{
					row[caption + "付款期限"] = (btypeInfo.GetValue<string>("rdate") + "天");
				}
				else
				{
					row[caption + "月结日期"] = (btypeInfo.GetValue<string>("rdate") + "日");
				}
			}
			else
			{
			    row[caption + "结算单位"] = (btypeInfo.GetValue<string>("settlename"));
                row[caption + "预设售价"] = (btypeInfo.GetValue<string>("prepricename"));
				if (btypeInfo.GetValue<int>("settlemode") == 1)
				{
					row[caption + "收款期限"] = (btypeInfo.GetValue<string>("rdate") + "天");
				}
				else
				{
					row[caption + "月结日期"] = (btypeInfo.GetValue<string>("rdate") + "日");
				}
				row[caption + "信用额度"] = (btypeInfo.GetValue<string>("arlimit"));
			}

			row[caption + "备用1"] = (btypeInfo.GetValue<string>("comment1"));
			row[caption + "备用2"] = (btypeInfo.GetValue<string>("comment2"));
			row[caption + "备用3"] = (btypeInfo.GetValue<string>("comment3"));
			row[caption + "备用4"] = (btypeInfo.GetValue<string>("comment4"));
			row[caption + "备用5"] = (btypeInfo.GetValue<string>("comment5"));
			row[caption + "备用6"] = (btypeInfo.GetValue<string>("comment6"));
			row[caption + "备用7"] = (btypeInfo.GetValue<string>("comment7"));
			row[caption + "备用8"] = (btypeInfo.GetValue<string>("comment8"));
		}

		private void AddBtypePrint(int nVchType, string caption, ref BusinessReportInterceptorCheckReportEventArgs e)
		{
			// Registers empty master fields with the same suffixes SetBtypePrintData fills, so the
			// header columns exist for every row.
			AddMasterField(caption + "编码", "", ref e);
			AddMasterField(caption + "全名", "", ref e);
			AddMasterField(caption + "简名", "", ref e);
			AddMasterField(caption + "助记码", "", ref e);
			AddMasterField(caption + "地址", "", ref e);
			AddMasterField(caption + "电话", "", ref e);
			AddMasterField(caption + "传真", "", ref e);
			AddMasterField(caption + "邮编", "", ref e);
			AddMasterField(caption + "联系人", "", ref e);
			AddMasterField(caption + "税号", "", ref e);
			AddMasterField(caption + "开户银行", "", ref e);
			AddMasterField(caption + "开户行账号", "", ref e);
			AddMasterField(caption + "电子信箱", "", ref e);
			AddMasterField(caption + "备注", "", ref e);
			AddMasterField(caption + "联系人证件号", "", ref e);
			AddMasterField(caption + "税务登记号", "", ref e);
			AddMasterField(caption + "手机", "", ref e);
			AddMasterField(caption + "地区", "", ref e);
			AddMasterField(caption + "缺省职员", "", ref e);
			if (ExtendFuc.In(nVchType, new int[] { 34, 150, 6, 140, 141, 46, 47 }))
			{
				AddMasterField(caption + "预设采购价", "", ref e);
				AddMasterField(caption + "付款期限", "", ref e);
				AddMasterField(caption + "月结日期", "", ref e);
			}
			else
			{
				AddMasterField(caption + "结算单位", "", ref e);
				AddMasterField(caption + "预设售价", "", ref e);
				AddMasterField(caption + "收款期限", "", ref e);
				AddMasterField(caption + "月结日期", "", ref e);
				AddMasterField(caption + "信用额度", "", ref e);
			}

			AddMasterField(caption + "备用1", "", ref e);
			AddMasterField(caption + "备用2", "", ref e);
			AddMasterField(caption + "备用3", "", ref e);
			AddMasterField(caption + "备用4", "", ref e);
			AddMasterField(caption + "备用5", "", ref e);
			AddMasterField(caption + "备用6", "", ref e);
			AddMasterField(caption + "备用7", "", ref e);
			AddMasterField(caption + "备用8", "", ref e);
		}

		private int[] CMBaseBasicType()
		{
			// Datatypes whose stored value GetPrintAllHeader resolves to a name instead of
			// printing it as is.
			return new int[] {1,2,3,4,5,6,128,7,8,9,19,22,23,79,108,100,104,103,106,107,102,101,12,
			110,111,125,112,148,126,150,151,152,153,149,154,136,159,158,155,156,157,163,164,165,
			168};
		}

		/// <summary>
		/// Maps a datatype to its local basic-info table. Unmapped datatypes, including some in
		/// CMBaseBasicType such as 6, get an empty name.
		/// </summary>
		private string GetTypeName(int BasicType)
		{
			//主表
			if (BasicType == 1)
				return "atypecw";
			else if (BasicType == 2)
				return "ptype";
			else if (ExtendFuc.In(BasicType, new int[] { 3, 4, 5, 152, 153, 154 }))
				return "btype";
			else if (ExtendFuc.In(BasicType, new int[] { 148, 128, 7, 79 }))
				return "employee";
			else if (BasicType == 8)
				return "stock";
			else if (ExtendFuc.In(BasicType, new int[] { 9, 159 }))
				return "department";
			else if (BasicType == 103)
				return "mtype";
			else if (BasicType == 149)
				return "workshop";
			else
				return string.Empty;
		}

		/// <summary>
		/// Gives the full-name column that goes with the table from GetTypeName; both methods must
		/// list the same datatypes.
		/// </summary>
		private string GetTypeFullName(int BasicType)
		{
			//主表
			if (BasicType == 1)
				return "afullname";
			else if (BasicType == 2)
				return "pfullname";
			else if (ExtendFuc.In(BasicType, new int[] { 3, 4, 5, 152, 153, 154 }))
				return "bfullname";
			else if (ExtendFuc.In(BasicType, new int[] { 148, 128, 7, 79 }))
				return "efullname";
			else if (BasicType == 8)
				return "kfullname";
			else if (ExtendFuc.In(BasicType, new int[] { 9, 159 }))
				return "dfullname";
			else if (BasicType == 103)
				return "mfullname";
			else if (BasicType == 149)
				return "wfullname";
			else
				return string.Empty;
		}

		protected void AddMasterField(string fieldName, string value, ref BusinessReportInterceptorCheckReportEventArgs e)
		{
			// Updates a field of the same name in place and otherwise appends it, so a repeated
			// title does not create duplicate master fields.
			foreach (MasterFieldData mfd in e.MasterFields)
				if (mfd.name == fieldName)
				{
					mfd.value = value;
					e.MasterData[fieldName] = value;
					return;
				}

			MasterFieldData master = new MasterFieldData();
			master.name = fieldName;
			//根据需要指定ReportFieldData
			master.dataField = master.name;
			master.value = value;
			e.MasterFields.Add(master);
			e.MasterData.Add(master.name, master.value);

		}

		internal void DoLoaded(object sender, EventArgs e)
		{
			// After load, if the dropdown and queryParams disagree, the dropdown wins: its value
			// is written to the query and the grid reloads. Example: an opening VchType of 201
			// selects 全部单据, so VchType becomes "00000".
			if (queryParams["VchType"].ToString() != Form.ddlTypes.Value.ToString())
			{
				Form.grid.ShowFooter = Form.ddlTypes.SelectedIndex != 0;

				SynType(DropListToCondition);

				Form.btnPrintAll.IsEnabled = Form.btnPrint.IsEnabled && CheckVchTypeCanBatchPrint(queryParams.GetValue<int>("VchType"));

				RefreshGridData();
			}
		}

		#endregion
	}
}
