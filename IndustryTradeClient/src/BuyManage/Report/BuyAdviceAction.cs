/*
 * Drives a purchase-suggestion report grid, and turns the rows the user selects into bill drafts,
 * one per supplier. On load it sets up the grid, adds hidden supplier-detail columns, and shows an
 * inclusive day count built from the query's begin and end dates. Editing quantity or price
 * recomputes the row total, and edits that push the total past 100000000 are rejected. Supplier
 * selector and change handlers fill or clear supplier fields, and a snapshot taken when an edit
 * starts is used to restore out-of-range numbers. Draft creation first validates every selected
 * row, then asks for the bill type and, for orders and bills, a warehouse. It then saves the
 * drafts one after another through a callback chain and reports how many succeeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Report;
using CommonClient.Selector;
using Galbenia.Windows.Controls.Extensions;
using ClientCommonLibrary.Common;
using CommonClient.Message;
using CommonClient.CommonBox;
using CommonClient.Bills.BillsDraft;
using ClientCommonLibrary.Bills.Common;
using CommonServer.Selector.Proxy;
using IndustryTradeServer.BuyManage.Report.Proxy;

namespace IndustryTradeClient.BuyManage.Report
{
	/// <summary>
	/// 智能补货业务
	/// </summary>
	public class BuyAdviceAction : BaseReportAction<BuyAdviceForm, BuyAdviceServiceProxy>
	{
		//请购单
		private const int RequisitionBillsType = 142;
		//采购订单
		private const int BuyOrdersType = 150;
		//采购单
		private const int BuyBillsType = 34;

		public XWGrid xwGrid = new XWGrid();
		public HashObject bill = new HashObject();
		public string oldBsType = "";
		public string QueryParamStr = "";
        /// <summary>
        /// Copy of the selected row taken in CellBeginEdit; ModifySelRowData falls back to its
        /// configqty and price when new values are out of range.
        /// </summary>
        private HashObject saveInfo = new HashObject();
		/// <summary>
		/// Set by DoSelectorSelected so that the column-change event that follows a selector pick
		/// is skipped once by DoBtypeChange.
		/// </summary>
		private bool isSelector = false;
		/// <summary>
		/// Reset to 0 before each draft run and incremented in the save callback for each draft
		/// whose result code is positive.
		/// </summary>
		private int sucessDraftCount = 0;	//成功生成草稿的条数
		public static double configQty;
        public static double configQtyOld;
        public static int counts = 0;
        /// <summary>
        /// Becomes true only when the warehouse selector's Ok fires, so that its Closed handler
        /// does not save the drafts a second time.
        /// </summary>
        private bool IsChooseStock = false;
		/// <summary>
		/// Day-count text without the label prefix, as used in the printed header by
		/// LoadPrintMasterData.
		/// </summary>
		private string daystr = "";

		public override void Initialize()
		{
			base.Initialize();
            // The selection handler overwrites these two keys with the current row's quantity and
            // total; they start at zero until a row is selected.
            PageParams["old"] = 0;
            PageParams["oldTotal"] = 0;
            // Summary sums on the total and confirmed-quantity columns are switched on only when
            // system option 110 is set.
            if (GlobalStaticParams.CheckSysCon(110))
			{
                ((XWNumberColumn)this.Form.grid.Columns["total"]).SummaryKind = ColumnSummaryKind.Sum;
                ((XWNumberColumn)this.Form.grid.Columns["configqty"]).SummaryKind = ColumnSummaryKind.Sum;
			}
			// Runs before the grid options are set, so the condition label already carries the day
			// count when the form first appears.
			this.SetDay();
			this.Form.grid.AllowGrouping = false;
            this.Form.grid.AllowFilter = false;
            this.Form.grid.AllowBaseInfoFilter = false;
            this.Form.grid.AllowAddSelfColumn = false;
            this.Form.grid.AllowExpression = false;
            this.Form.grid.AllowDistributingReport = false;
            this.Form.grid.AllowDistributing = false;
            this.Form.grid.AllowCollapse = false;
			// Adds the 24 hidden supplier-detail columns before the default column list is
			// applied.
			AddBtypeColumns(this.Form.grid);

            // The first argument is the comma-separated list of captions shown by default; the
            // second names the key columns ptypeid and bvtypeid.
            CommonFunc.SetGridDefaultColumns(this.Form.grid, "供应商全名,销售数量,日销量,安全库存天数,安全库存数量,当前库存量,采购在订量,销售在订量,建议采购量,确认数量,采购单价,最近采购价,参考成本,金额", "ptypeid,bvtypeid", false);
		}

		/// <summary>
		/// Adds the day count computed by SetDay to the print header as a master field, both in the
		/// field list and in the master data under the same name.
		/// </summary>
		protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
		{
			base.LoadPrintMasterData(ref e);
			MasterFieldData masterField = new Galbenia.Windows.Common.MasterFieldData();
			masterField.name = "天  数";
			masterField.dataField = masterField.name;
			// Holds whatever the last SetDay call stored, so the printout matches the day count
			// shown on screen.
			masterField.value = daystr;
			e.MasterFields.Add(masterField);
			e.MasterData.Add(masterField.name, masterField.value);
		}

		/// <summary>
		/// Refreshes the grid and then recomputes the day count and condition label from the
		/// current basic parameters.
		/// </summary>
		internal void BtnRefreshClick1(object sender, EventArgs e)
		{
			BeforeResfreshClick();
			this.RefreshGridData();
            SetDay();
		}

		/// <summary>
		/// Computes an inclusive day count between BeginDate and EndDate and appends it to the
		/// condition label. For example, begin on day 1 and end on day 10 gives 9 + 1 = 10, and the
		/// same day gives 1. With the dates reversed (begin 10, end 1) it gives -9 + 1 = -8. An end
		/// date exactly one day before the begin date would give 0, which is replaced by -1, so the
		/// value shown is never 0.
		/// </summary>
		private void SetDay()
		{
			int day = 0;
			if (Convert.ToDateTime(basicParams.EndDate) >= Convert.ToDateTime(basicParams.BeginDate))
				day = (int)(Convert.ToDateTime(basicParams.EndDate) - Convert.ToDateTime(basicParams.BeginDate)).TotalDays + 1;
			else
				day = -(int)(Convert.ToDateTime(basicParams.BeginDate) - Convert.ToDateTime(basicParams.EndDate)).TotalDays + 1;
			if (day == 0)
				day = -1;
			// This local shadows the field; it carries the label prefix and goes only into the
			// on-screen label, while the field keeps the bare count.
			string daystr = "   天  数：" + day.ToString() + " 天";
			this.daystr = day.ToString() + " 天";
			((LabelBase)this.lblCondition).Text = basicParams.QueryParamStr + daystr;
            // The label text, condition plus day count, is kept in the public QueryParamStr.
            QueryParamStr = ((LabelBase)this.lblCondition).Text;
		}

		protected override Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
		{
			// Supplies the report's own query condition set from the shared condition factory.
			return queryCondition.BuyAdviceCondition();
		}

		protected override void AfterQueryConditonClick()
		{
			// Recomputes the day count for the new condition before the pager reloads with
			// queryParams.
			this.SetDay();
			this.Form.grid.Pager.Refresh(this.queryParams);
		}

		/// <summary>
		/// Opens the settings dialog modally and reloads the grid with the current query parameters
		/// when its Ok event fires.
		/// </summary>
		internal void btnConfigClick(object sender, EventArgs e)
		{
			BuyAdviceConfigAction action = new BuyAdviceConfigAction();
			action.Form.ShowModal();
			action.Form.Ok += (sender1, e1) =>
			{
				this.Form.grid.Pager.Refresh(this.queryParams);
			};
		}

		/// <summary>
		/// Recomputes total = round(configqty × price, 2) for the given row and writes it back. For
		/// example, 4 × 1.25 gives 5. It returns false without touching the row when the total
		/// would exceed 100000000. A missing row counts as success, so callers do nothing for it.
		/// </summary>
		private bool UpdateTotal(int RowIndex)
		{
            IHashObject row = this.Form.grid.GetRowData(RowIndex);
			if (row == null)
				return true;
			double configqty = row.GetValue<double>("configqty");
			double price = row.GetValue<double>("price");
			double total = Math.Round(configqty * price, 2);
            if (total > 100000000)
            {
                return false;
            }
            row["total"] = total;
            this.Form.grid.ModifyRowData(RowIndex, row, true);
            return true;
		}

		/// <summary>
		/// Quantity and price can be edited only while a row is selected; with no selection both
		/// columns are locked again.
		/// </summary>
		internal void DoSelectionChanged(object sender, EventArgs e)
		{
            IHashObject row = this.Form.grid.SelectedRowData;
			if (row != null)
			{
                this.Form.grid.FindColumn("configqty").IsReadOnly = false;
                this.Form.grid.FindColumn("price").IsReadOnly = false;
                // Keeps the selected row's quantity and total in PageParams under "old" and
                // "oldTotal".
                PageParams["old"] = row.GetValue<double>("configqty");
                PageParams["oldTotal"] = row.GetValue<double>("total");
			}
			else
			{
                this.Form.grid.FindColumn("configqty").IsReadOnly = true;
                this.Form.grid.FindColumn("price").IsReadOnly = true;
			}
		}

        /// <summary>
        /// Builds bill drafts from the selected rows. Every row is validated first, and any message
        /// cancels the whole run. Valid rows are grouped by supplier into bvList, whose values are
        /// indices into SelectedItems, not into the data source. The selection therefore must stay
        /// the same until GetBillData reads those indices back.
        /// </summary>
        internal void BtnCreateDraftClick(object sender, EventArgs e)
        {
			// Query-only account sets are stopped here before any validation.
			UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (this.Form.grid.SelectedItems.Count <= 0)
            {
                MessageBox.Show("没有选择任何的记录，不能生成草稿。");
                return;
            }
            string department = "";
                IList row = this.Form.grid.SelectedItems;
                int count = this.Form.grid.SelectedItems.Count;
				#region 检查数量
                MessageComm msgCom = new MessageComm();      
                    HashObject bvList = new HashObject();
                    string bvTypeId = "";
                    for (int i = 0; i < count; i++)
                    {
                        IHashObject hashRowDate = row[i] as IHashObject;
						// The index in the data source is used only to number the messages shown
						// to the user, starting at 1.
						int rowIndex = this.Form.grid.DataSource.IndexOf(hashRowDate);
                        bvTypeId = hashRowDate.GetValue<string>("bvtypeid", "");
                        string ptypeid = hashRowDate.GetValue<string>("ptypeid", "");
						double qty = hashRowDate.GetValue<double>("configqty");

						if (!string.IsNullOrEmpty(ptypeid))
						{
							//供应商存在检查
							int bvStatus = this.Service.CheckBaseInfoExists(bvTypeId, ptypeid);
							if (bvStatus == 1)
								msgCom.AddMsg(string.Format("第{0}行供应商不存在，请重新选择。", rowIndex + 1));
							else if (bvStatus == 2)
								msgCom.AddMsg(string.Format("第{0}行供应商已经分类了，请重新选择。", rowIndex + 1));
							else if (bvStatus == 3)
								msgCom.AddMsg(string.Format("第{0}行存货不存在，请重新选择。", rowIndex + 1));
							else if (bvStatus == 4)
								msgCom.AddMsg(string.Format("第{0}行存货已经分类了，请重新选择。", rowIndex + 1));
							//数量位数检查
							if (BasicFun.LessThan(qty, 0))
								msgCom.AddMsg(string.Format("第{0}行数量为负数或超过系统允许的值，请输入正确的确认数量。", rowIndex + 1));
							// Converts the confirmed quantity to each auxiliary unit by dividing
							// by its rate and rejects values above 100000000. A rate of 0 makes
							// any nonzero quantity divide to infinity, so such a row is reported
							// as well.
							double unitrate1 = LocalBaseInfo.GetBasicLocalValueByDouble("ptype", "unitrate1", ptypeid);
                            if (Math.Abs(qty) / unitrate1 > 100000000)
                                msgCom.AddMsg(string.Format("第{0}行辅助数量1超过系统允许的值，请输入正确的确认数量。", rowIndex + 1));
							double unitrate2 = LocalBaseInfo.GetBasicLocalValueByDouble("ptype", "unitrate2", ptypeid);
							if (Math.Abs(qty) / unitrate2 > 100000000)
								msgCom.AddMsg(string.Format("第{0}行辅助数量2超过系统允许的值，请输入正确的确认数量。", rowIndex + 1));
							//按供应商分类
							if (bvTypeId == "")
								bvTypeId = "00000";
							if (!bvList.ContainsKey(bvTypeId))
							{
								IList<int> billData = new List<int>();
								bvList.Add(bvTypeId, billData);
							}
							(bvList[bvTypeId] as IList<int>).Add(i);
						}
						else
						{
							// A row with no item id is reported and left out of bvList.
							msgCom.AddMsg(string.Format("第{0}行存货不存在，请重新选择。", rowIndex + 1));
						}
                    }
					if (msgCom.HasMsg())
					{
						msgCom.ShowWarningMsg();
						return;
					}
                #endregion
                    // Result 0 is the requisition, 1 the purchase order, and 2 the purchase bill,
                    // in the order of this array.
                    MultiRadioBoxAction radioBox = new MultiRadioBoxAction(new string[] { "请购单", "采购订单", "采购单" });
                    radioBox.PageParams["title"] = "选择单据类型";
                    radioBox.ExecuteModal();
                    radioBox.Form.Ok += (senderOk, eOk) =>
                    {
						int result = radioBox.Form.PageParams.GetValue<int>("result");
                        int nVchtype = 0;
                        if (result == 0)
                        {
                            nVchtype = RequisitionBillsType;
                            // Requisitions ignore suppliers: all row indices are merged under
                            // "00000", so a single requisition draft with no supplier is built.
                            IList<int> ret = new List<int>();
                            foreach (var bv in bvList)
                            {
                                foreach (int item in bv.Value as IList<int>)
                                {
                                    ret.Add(item);
                                }
                            }
                            IHashObject draftData = new HashObject();
                            draftData.Add("00000", ret);
                            SaveDraft(draftData, nVchtype, department, "");
                        }
                        else
                        {

                            if (result == 1)
                            {
                                nVchtype = BuyOrdersType;

                            }
                            else
                            {
                                nVchtype = BuyBillsType;
                            }

                            #region 选择仓库
                            HashObject hash = new HashObject();
                            List<BaseSelectOption> options = new List<BaseSelectOption>();
                            hash["SelectOption"] = options ?? new List<BaseSelectOption>();
                            // The warehouse selector opens at the last parent id remembered for
                            // "K", or at "00000" when none is recorded.
                            hash["ParID"] = BaseSelectorAction<KSelectorForm, KSelectorServiceProxy>.LastParentId.ContainsKey("K") ? BaseSelectorAction<KSelectorForm, KSelectorServiceProxy>.LastParentId["K"] : "00000";
                            Form formSelect = PageManager.ShowModal(string.Format("{0}/Selector/KSelector.gaml", "Common"), hash);
                            // Cleared before the handlers are attached, so the Closed handler can
                            // tell whether Ok was chosen in this dialog.
                            IsChooseStock = false;
                            formSelect.Ok += (sendero, eo) =>
                            {
                                // Set first, so that closing the selector after Ok does not run
                                // the empty-warehouse save in the Closed handler.
                                IsChooseStock = true;
                                List<BaseInfo> ktype = (formSelect.Action as KSelectorAction).retRecords;
                                // Only the first selected warehouse is used.
                                string kTypeId = ktype[0].TypeId;
                                // Status 1 means the warehouse is missing and 2 means it is a
                                // category; in both cases the selection list is cleared before the
                                // error is reported.
                                int kStatus = Service.CheckKTypeIdExists(kTypeId);
                                if (kStatus == 1)
                                {
                                    (formSelect.Action as KSelectorAction).retRecords.Clear();
                                    UIUtils.CheckError(true, "所选仓库不存在，请重新选择。");
                                }
                                else if (kStatus == 2)
                                {
                                    (formSelect.Action as KSelectorAction).retRecords.Clear();
                                    UIUtils.CheckError(true, "所选仓库已经分类了，请重新选择。");
                                }
                                SaveDraft(bvList, nVchtype, department, kTypeId);
                            };
                            // Closing the selector without Ok still saves the drafts, with an
                            // empty warehouse id.
                            formSelect.Closed += (sendero, eo) =>
                                {
                                    if (IsChooseStock)
                                        return;
                                    SaveDraft(bvList, nVchtype, department, "");
                                };
                            #endregion
                        }
                        // Closes the bill-type dialog after either branch has started its save or
                        // warehouse prompt.
                        radioBox.Form.Close();
                    };
        }
  
        /// <summary>
        /// Appends one BillData per bvList key to billDataList. The key "00000" becomes an empty
        /// supplier id. Each detail is read from SelectedItems at the stored index, and the bill
        /// header takes its date from the server logon date. It takes the settlement supplier from
        /// the server, and the quality-check flag only for purchase orders.
        /// </summary>
        private void GetBillData(IHashObject bvList, int nVchtype, string department,
            string kTypeId, IList<BillData> billDataList)
        {
            string daInputNo = Service.GetCurrentUserId();
            //以每个供应商循环
            foreach (var item in bvList)
            {
                BillData billData = new BillData();
                // Reverses the "00000" placeholder used for rows without a supplier.
                string bTypeId = item.Key == "00000" ? "" : item.Key;
                //单据日期
                billData.billdate = DateTime.Parse(Service.GetLogonDate());
                //单据类型
                billData.vchtype = nVchtype;
                //供应商
                billData.btypeid = bTypeId;
                //结算单位
                IHashObject settleBType = Service.GetSettleBtype(bTypeId);
                billData.settlebtypeid = settleBType.GetValue<string>("btypeid", "");
                billData.settlebfullname = settleBType.GetValue<string>("bfullname", "");
                //是否需要送检
                if (nVchtype == BuyOrdersType)
                    billData.isqmcheck = Service.IsBtypeNeedQMCheck(billData.btypeid);
                //仓库
                billData.ktypeid = kTypeId;
                //摘要
                if (nVchtype == RequisitionBillsType) //请购单
                {
                    billData.ndxsummary = "智能补货生成的请购单草稿";
                }
                else if (nVchtype == BuyBillsType)//采购单
                {
                    billData.ndxsummary = "智能补货生成的采购单草稿";
                }
                else if (nVchtype == BuyOrdersType)//采购订单
                {
                    billData.ndxsummary = "智能补货生成的采购订单草稿";
                }
                //操作员
                billData.inputno = GlobalStaticParams.CurrOperatorName;
                //红蓝字
                billData.redword = "F";

                billData.Details = new List<BillDetail>();

                IList<int> rowList = item.Value as IList<int>;
                foreach (int rownum in rowList)
                {
                    // rownum is a position in SelectedItems as recorded during validation, not a
                    // grid row index.
                    IHashObject hashRowDate = this.Form.grid.SelectedItems[rownum] as IHashObject;

                    BillDetail detail = new BillDetail();
                    //单据类型
                    detail.vchtype2 = nVchtype;
                    //存货
                    detail.ptypeid = hashRowDate.GetValue<string>("ptypeid");
                    //存货编号
                    detail.pusercode = hashRowDate.GetValue<string>("ptypeid_pusercode");
                    //存货名称
                    detail.pfullname = hashRowDate.GetValue<string>("ptypeid_pfullname");
                    //供应商
                    detail.btypeid = bTypeId;
                    //仓库
                    detail.ktypeid = kTypeId;
                    //供应商编号
                    detail.btypeothercode = Service.GetBtypeOtherCode(detail.btypeid,
                        string.Format("'{0}'", detail.ptypeid));
                    //数量
                    detail.qty = hashRowDate.GetValue<double>("configqty");
                    //单价
                    detail.price = hashRowDate.GetValue<double>("price");
                    //折扣
                    detail.discount = 1;
                    //折扣单价
                    detail.discountprice = detail.price;
                    //金额
                    detail.total = Math.Round(detail.qty * detail.price, 2);
                    //折扣金额
                    detail.discounttotal = detail.total;
                    //税率
                    detail.tax = Service.GetPtypeTaxRate(detail.ptypeid);
                    //价税合计
                    detail.tax_total = Math.Round(detail.total * (1 + detail.tax / 100), 2);
                    //含税价格=价税合计/数量
                    if (detail.qty == 0)
                        detail.taxprice = Math.Round(detail.price * (1 + detail.tax / 100), 6);
                    else
                        detail.taxprice = Math.Round(detail.tax_total / detail.qty, 6);
                    //税额
                    detail.taxtotal = detail.tax_total - detail.discounttotal;
                    //使用类型              
                    detail.usedtype =  1;
                    // The remaining type ids are stored as empty strings on every detail.
                    detail.ftypeid = "";
                    detail.stypeid = "";
                    detail.c3typeid = "";
                    detail.c4typeid = "";
                    billData.Details.Add(detail);
                }
                billDataList.Add(billData);
            }
        }

        /// <summary>
        /// Stops with an error when no supplier group exists. Otherwise it builds the bills, resets
        /// the success counter and starts the sequential save at index 0.
        /// </summary>
        private void SaveDraft(IHashObject bvList, int nVchtype, string department, string kTypeId)
        {
            UIUtils.CheckError(bvList.Count <= 0, "没有生成草稿，请检查。");
            IList<BillData> billDataList =  new List<BillData>();
            GetBillData(bvList, nVchtype, department, kTypeId, billDataList);
			this.sucessDraftCount = 0;
            SaveDraft(billDataList, 0);
        }

        /// <summary>
        /// Saves billDatas[count] and, from inside its completion callback, calls itself with the
        /// next index. The drafts therefore go out one at a time in list order. When the index
        /// reaches the list length, the success count is shown. For example, with 3 bills of which
        /// the second fails, the message reports 2.
        /// </summary>
        private void SaveDraft(IList<BillData> billDatas, int count)
        {

			if (count < billDatas.Count)
			{
				// Each bill gets a fresh number from the server for its type and date just before
				// it is saved.
				billDatas[count].billnumber = this.Service.GetBillNumber(billDatas[count].vchtype, billDatas[count].billdate);
				IHashObject toBillHash = billDatas[count].ToBillHash();
				IList detailHashs = toBillHash.GetValue<IList>("details");
				//通过钩子扩展字段回传值
				HookObject.HookBillBuildBillPackagedData(0, billDatas[count].vchtype, 0, toBillHash, detailHashs);
				toBillHash["details"] = detailHashs;
				billDatas[count].FromHash(toBillHash);
				billDatas[count].SetDetailData(toBillHash);
				BillDraft draft = new BillDraft(
				billDatas[count].vchtype, 
				billDatas[count]);
				draft.Process(delegate(TBillProcessRet result)
					{
                        // Only a positive result code counts as success and advances the stored
                        // voucher number for that type and date.
                        if (result.retCode > 0)
						{
                            sucessDraftCount++;
							this.Service.IncVchNumber(billDatas[count].vchtype, billDatas[count].billdate.ToString("yyyy-MM-dd"));
						}
						// The next save is chained here even after a failure, so one bad draft
						// does not stop the ones after it.
						SaveDraft(billDatas, ++count);
					});
			}
			else
			{
				MessageBox.Show("总共有" + sucessDraftCount + "张草稿成功生成，请检查。");
			}
        }

		/// <summary>
		/// Opens the help topic for this feature.
		/// </summary>
		internal void HClick(object sender, EventArgs e)
		{
            AppUtils.ExecHelp("单据处理/智能补货", false);
		}

		/// <summary>
		/// Snapshots the selected row before an edit of quantity, price, or supplier code or name.
		/// ModifySelRowData later restores out-of-range values from this snapshot.
		/// </summary>
		internal void CellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
		{
            IHashObject rowData = this.Form.grid.SelectedRowData;
            if (rowData != null)
            {
                if (e.Column.DataField == "configqty" || e.Column.DataField == "price"
                        || e.Column.DataField == "bvbusercode" || e.Column.DataField == "bvbfullname")
                {
                    saveInfo = rowData.Clone() as HashObject;
                }
            }
		}

		/// <summary>
		/// Returns the priceType value of the first entry whose typeid equals ptypeid, and 0 when
		/// none matches. The matched entry is removed from the list, so a later row with the same
		/// item id gets the next matching entry, or 0 if there is none.
		/// </summary>
		private double GetPriceByType(IList prices, string priceType, string ptypeid)
		{
			for(int i=0; i<prices.Count; i++)
			{
				IHashObject hashTmp = prices[i] as IHashObject;
				if (hashTmp.GetValue<string>("typeid") == ptypeid)
				{
					double price = hashTmp.GetValue<double>(priceType);
					prices.Remove(hashTmp);
					return price;
				}
			}
			return 0.00;
		}

		/// <summary>
		/// Overwrites every row's price with the latest purchase price ("recprice", choice 0) or
		/// the reference cost ("refprice", choice 1). The prices are fetched once for the query's
		/// PTypeId and STypeId filters. Totals are recomputed row by row.
		/// </summary>
		internal void btnInPriceClick(object sender, EventArgs e)
		{
			if (this.Form.grid.RowCount <= 0)
				return;
			MultiRadioBoxAction action = new MultiRadioBoxAction(new string[] { "最近采购价", "参考成本"  });
			action.PageParams["title"] = "请选择";
			action.ExecuteModal();
			action.Form.Ok += (se, ea) =>
			{
				int result = AppUtils.ToInt32(action.PageParams["result"]);
				string priceType = "";
				if (result == 0)
					priceType = "recprice";
				else
					priceType = "refprice";
                MessageComm msgCom = new MessageComm();
				IList prices = this.Service.GetAllPrice(this.queryParams.GetValue<string>("PTypeId"), this.queryParams.GetValue<string>("STypeId"));
				for (int i = 0; i < this.Form.grid.DataSource.Count; i++)
				{
					IHashObject rowTmp = this.Form.grid.DataSource[i] as IHashObject;
					rowTmp["price"] = GetPriceByType(prices, priceType, rowTmp.GetValue<string>("ptypeid"));
					this.Form.grid.ModifyRowData(i, rowTmp, true);
                    // A row whose new total would exceed 100000000 gets price and total reset to
                    // 0, and its 1-based row number is collected; all such messages are shown
                    // together at the end.
                    if (!UpdateTotal(i))
                    {
                        rowTmp["price"] = 0;
                        rowTmp["total"] = 0;
                        this.Form.grid.ModifyRowData(i, rowTmp, true);
                        msgCom.AddMsg(string.Format("第{0}行录入后将造成金额超过系统支持的最大值，请重新录入。", i + 1));
                    }
				}
                if (msgCom.HasMsg())
                {
                    msgCom.ShowWarningMsg();
                }
			};
		}

		/// <summary>
		/// Marks on the selector column's page parameters that it was opened by pressing Enter.
		/// </summary>
		internal void DoEnterPress(object sender, SelectorEnterPressEventArgs e)
		{
			SelectorColumn column = sender as SelectorColumn;
			column.SelectorPageParams["EnterEffct"] = true;
		}

		/// <summary>
		/// Writes newData into the row at rowIndx. A quantity or price below 0 or above 100000000
		/// is first replaced by the value in oldData, normally the snapshot from CellBeginEdit.
		/// </summary>
		private void ModifySelRowData(IHashObject newData, IHashObject oldData, int rowIndx)
		{
			if (newData.ContainsKey("configqty") && (Func.ToQty(newData.GetValue<double>("configqty")) < 0 || Func.ToQty(newData.GetValue<double>("configqty")) > 100000000))
                newData["configqty"] = oldData.GetValue<double>("configqty");
			if (newData.ContainsKey("price") && (Func.ToQty(newData.GetValue<double>("price")) < 0 || AppUtils.ToDouble(newData.GetValue<double>("price")) > 100000000))
                newData["price"] = oldData.GetValue<double>("price");
			this.Form.grid.ModifyRowData(rowIndx, newData, true);
		}

		/// <summary>
		/// After a supplier is picked, copies the first supplier record returned by the server into
		/// the row's 24 supplier-detail fields and writes the row back. Focus then moves to the
		/// quantity column. The flag set first makes DoBtypeChange skip the change event raised by
		/// this pick.
		/// </summary>
		internal void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
		{
			isSelector = true;
            IHashObject rowTmp = this.Form.grid.SelectedRowData;
			if (rowTmp == null)
				return;
            int rowIndex = this.Form.grid.SelectedRowIndex;
			if (!string.IsNullOrEmpty(rowTmp.GetValue<string>("bvtypeid")))
			{
				IList typeInfo = this.Service.GetBtypeInfo(rowTmp.GetValue<string>("bvtypeid"));
				// An empty lookup returns early, before the focus move, with the row left
				// unchanged.
				if (typeInfo == null || typeInfo.Count == 0)
					return;
				IHashObject newData =  typeInfo[0] as IHashObject;
				rowTmp["bname"] = newData.GetValue<string>("bname");
				rowTmp["bnamepy"] = newData.GetValue<string>("bnamepy");
				rowTmp["btelandaddress"] = newData.GetValue<string>("btelandaddress");
				rowTmp["bmophone"] = newData.GetValue<string>("bmophone");
				rowTmp["bpostcode"] = newData.GetValue<string>("bpostcode");
				rowTmp["bemail"] = newData.GetValue<string>("bemail");
				rowTmp["bfax"] = newData.GetValue<string>("bfax");
				rowTmp["bbankandacount"] = newData.GetValue<string>("bbankandacount");
				rowTmp["bbankaccounts"] = newData.GetValue<string>("bbankaccounts");
				rowTmp["bperson"] = newData.GetValue<string>("bperson");
				rowTmp["btaxnumber"] = newData.GetValue<string>("btaxnumber");
				rowTmp["bcomment"] = newData.GetValue<string>("bcomment");
				rowTmp["battnid"] = newData.GetValue<string>("battnid");
				rowTmp["btaxregnum"] = newData.GetValue<string>("btaxregnum");
				rowTmp["mobile"] = newData.GetValue<string>("mobile");
				rowTmp["befullname"] = newData.GetValue<string>("befullname");
				rowTmp["comment1"] = newData.GetValue<string>("comment1");
				rowTmp["comment2"] = newData.GetValue<string>("comment2");
				rowTmp["comment3"] = newData.GetValue<string>("comment3");
				rowTmp["comment4"] = newData.GetValue<string>("comment4");
				rowTmp["comment5"] = newData.GetValue<string>("comment5");
				rowTmp["comment6"] = newData.GetValue<string>("comment6");
				rowTmp["comment7"] = newData.GetValue<string>("comment7");
				rowTmp["comment8"] = newData.GetValue<string>("comment8");
				ModifySelRowData(rowTmp, saveInfo, rowIndex);
			}
            this.Form.grid.FindColumn("configqty").Focus();
		}

		/// <summary>
		/// Runs the total check for the column that changed, quantity or price.
		/// </summary>
		internal void DoQtyPriceChange(object sender, EventArgs e)
		{
            string datafield = (sender as Column).DataField;
			GetTotal((sender as Column).DataField);
		}

		/// <summary>
		/// Handles manual edits of supplier columns. Right after a selector pick it only clears the
		/// flag. Otherwise, when the edited field was emptied and the supplier code or name is
		/// empty, the supplier id, code and name are all cleared together. The row is then written
		/// back through ModifySelRowData.
		/// </summary>
		internal void DoBtypeChange(object sender, ColumnChangeEventArgs e)
		{
			if (isSelector)
			{
				isSelector = false;
				return;
			}
            //取得修改的列
            string datafield = (sender as Column).DataField;
            //取哪条记录
            IHashObject rowTmp = this.Form.grid.SelectedRowData;
            if (rowTmp == null)
                return;
            //取记录的行号
            int rowIndex = this.Form.grid.SelectedRowIndex;
			if (!string.IsNullOrEmpty(rowTmp.GetValue<string>("bvtypeid")))
			{
				if (string.IsNullOrEmpty(rowTmp.GetValue<string>(datafield)))
				{
                    if (string.IsNullOrEmpty(rowTmp.GetValue<string>("bvbusercode")) || string.IsNullOrEmpty(rowTmp.GetValue<string>("bvbfullname")))
					{
						rowTmp["bvtypeid"] = rowTmp["bvbusercode"] = rowTmp["bvbfullname"] = "";
					}
					ModifySelRowData(rowTmp, saveInfo, rowIndex);
				}
			}
		}

		/// <summary>
		/// Recomputes the selected row's total. When it would exceed 100000000, the edited field
		/// (configqty or price) and the total are set to 0 and a warning is shown.
		/// </summary>
		private void GetTotal(string dataField)
		{
            //当选择的数据为空时，直接返回，否则报错
            if (this.Form.grid.SelectedRowData == null)
                return;
			if (!UpdateTotal(this.Form.grid.SelectedRowIndex))
			{
                //取得录入后不符合条件的那一行的数据
                IHashObject rowTmp = this.Form.grid.SelectedRowData;
				string value = "";
				if (dataField == "configqty")
				{
					value = "数量";
                    rowTmp["configqty"] = 0;
				}
				else if (dataField == "price")
				{
					value = "单价";
                    rowTmp["price"] = 0;
				}
                rowTmp["total"] = 0;
                this.Form.grid.ModifySelectedRowData(rowTmp);
				// The message has no placeholder, so the field name in value does not appear in
				// it.
				MessageBox.Show(string.Format("录入后将造成金额超过系统支持的最大值，请重新录入。", value));
			}
		}

		/// <summary>
		/// Adds 24 read-only text columns for supplier details, matching the fields
		/// DoSelectorSelected fills. Each one is hidden, listed in AllDefaultHideColumn, and still
		/// visible in the column designer and in reports.
		/// </summary>
		private void AddBtypeColumns(Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid)
		{
            TextColumn textColumn = new TextColumn();
			textColumn.DataField = "bname";
			textColumn.Caption = "单位简名";
			textColumn.ReportField = "单位简名";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "bnamepy";
			textColumn.Caption = "助记码";
			textColumn.ReportField = "助记码";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "btelandaddress";
			textColumn.Caption = "单位地址";
			textColumn.ReportField = "单位地址";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "bmophone";
			textColumn.Caption = "单位电话";
			textColumn.ReportField = "单位电话";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible =
				true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "bpostcode";
			textColumn.Caption = "单位邮编";
			textColumn.ReportField = "单位邮编";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "bemail";
			textColumn.Caption = "单位电子邮件";
			textColumn.ReportField = "单位电子邮件";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "bfax";
			textColumn.Caption = "单位传真";
			textColumn.ReportField = "单位传真";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "bbankandacount";
			textColumn.Caption = "开户银行";
			textColumn.ReportField = "开户银行";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "bbankaccounts";
			textColumn.Caption = "开户行账号";
			textColumn.ReportField = "开户行账号";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "bperson";
			textColumn.Caption = "联系人";
			textColumn.ReportField = "联系人";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "btaxnumber";
			textColumn.Caption = "单位税号";
			textColumn.ReportField = "单位税号";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "bcomment";
			textColumn.Caption = "单位备注";
			textColumn.ReportField = "单位备注";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "battnid";
			textColumn.Caption = "证件号";
			textColumn.ReportField = "证件号";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "btaxregnum";
			textColumn.Caption = "税务登记号";
			textColumn.ReportField = "税务登记号";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "mobile";
			textColumn.Caption = "手机";
			textColumn.ReportField = "手机";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "befullname";
			textColumn.Caption = "单位缺省职员";
			textColumn.ReportField = "单位缺省职员";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "comment1";
			textColumn.Caption = "备用1";
			textColumn.ReportField = "备用1";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "comment2";
			textColumn.Caption = "备用2";
			textColumn.ReportField = "备用2";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "comment3";
			textColumn.Caption = "备用3";
			textColumn.ReportField = "备用3";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "comment4";
			textColumn.Caption = "备用4";
			textColumn.ReportField = "备用4";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "comment5";
			textColumn.Caption = "备用5";
			textColumn.ReportField = "备用5";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "comment6";
			textColumn.Caption = "备用6";
			textColumn.ReportField = "备用6";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "comment7";
			textColumn.Caption = "备用7";
			textColumn.ReportField = "备用7";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);

            textColumn = new TextColumn();
			textColumn.DataField = "comment8";
			textColumn.Caption = "备用8";
			textColumn.ReportField = "备用8";
			textColumn.ReportVisible = true;
			textColumn.IsReadOnly = true;
			textColumn.IsVisible = false;
			textColumn.DesignVisible = true;
			textColumn.SaveInitConfig = true;
			textColumn.SaveInitVisible = true;
			grid.AllDefaultHideColumn.Add(textColumn.DataField);
			grid.Columns.Add(textColumn);
		}

        public static Carpa.Collections.ArrayList array = new Carpa.Collections.ArrayList();

		public BuyAdviceAction(BuyAdviceForm form)
			: base(form)
		{
		}

		public BuyAdviceAction()
		{
		}

		protected override BuyAdviceForm CreateForm()
		{
			// Loads the form layout from the given markup path.
			return GamlReader.LoadForm<BuyAdviceForm>("BuyManage/Report/BuyAdvice.gaml");
		}
	}
}
