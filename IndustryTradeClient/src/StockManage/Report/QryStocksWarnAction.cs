/*
 * Shows the stock warning report and lets the user edit each row's draftqty, open the
 * warning-limit setup page, and turn rows with a positive draftqty into draft bills.
 * DoBeforeDataBind captures the grid's data source into dataList. ChkDraftQty, GetBtypeIdArray and
 * PackColumnDataDraft all read dataList, so they depend on the grid having been bound. Generating
 * drafts runs in order: the account check, the check that some quantity is positive, choosing a
 * bill type in a radio dialog, validating rows while collecting distinct btypeids, and then
 * ToDraft. ToDraft builds and saves one draft per btypeid, starting each next draft from the
 * previous save's callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using CommonClient.Common;
using CommonClient.Report;
using CommonServer.Report.Proxy;
using IndustryTradeServer.StockManage.Report.Proxy;
using CommonClient.Bills.BillsDraft;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills;
using CommonClient.Message;
using IndustryTradeServer.StockManage.Report;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace IndustryTradeClient.StockManage.Report
{
    public class QryStocksWarnAction : BaseReportAction< QryStocksWarnForm, QryStocksWarnServiceProxy >
    {
        /// <summary>
        /// The grid's data source as captured in DoBeforeDataBind. It stays null until the grid
        /// first binds.
        /// </summary>
        private IList dataList = null;
        /// <summary>
        /// Distinct btypeids that will each receive one draft. GetBtypeIdArray fills it, and
        /// ToDraft walks it by index. Rows with an empty btypeid are stored here as "00000".
        /// </summary>
        private List<string> btypeIDArray = new List<string>();

        /// <summary>
        /// 初始化方法
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 设置权限控制。
        /// </summary>
        public override void SetRight()
        {
            base.SetRight();
            // Visibility of the set-warning button follows the user's detail power entry at
            // (FuncDetailPowers)62.
            Form.btnSetWarn.IsVisible = powerDetail.Detail[(FuncDetailPowers)62];
        }

        internal void Form_OnLoaded(object sender, EventArgs e)
        {
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return null;
        }

        /// <summary>
        /// 设置预警
        /// </summary>
        internal void BtnSetWarnClick(object sender, System.EventArgs e)
        {
            SetStocksWarnAction action = new SetStocksWarnAction();
            action.Form.PageParams["IsPrint"] = Form.btnPrint.IsVisible;     // 为设置库存报警上下限按钮是否显示打印按钮
            action.Form.ShowModal();
            // After the setup page is confirmed or closed, the grid pager reloads with the current
            // queryParams so that changed limits show up.
            action.Form.Ok += delegate(object senderin, CancelEventArgs ein)
            {
                Form.grid.Pager.Refresh(queryParams);
            };
            action.Form.Closed += delegate(object a, EventArgs c)
            {
                Form.grid.Pager.Refresh(queryParams);
            };
        }

        /// <summary>
        /// 报警打印判断：判断是否需要生成草稿
        /// </summary>
        private Boolean ChkDraftQty()
        {
            Boolean returnvalue = false;      

            // Stops at the first row with a positive draftqty. An empty list returns false, which
            // makes BtnToDraftClick refuse to continue.
            for (int i = 0; i < dataList.Count; i++)
			{
                HashObject r = dataList[i] as HashObject;
                if (r.GetValue<double>("draftqty") > 0)
                {
                    returnvalue = true;
                    break;
                }
			}     

            return returnvalue;
        }

        /// <summary>
        /// 将客户编码放到array中
        /// </summary>
        private Boolean GetBtypeIdArray(List<string> array)
        {
            // Cleared first so that repeated clicks do not accumulate btypeids from earlier runs.
            array.Clear();
            double qty = 0;
            Boolean chkret = false;
            string ptypeidX = "";
            MessageComm msgcomm = new MessageComm();
                                    
            for (int i = 0; i < dataList.Count; i++)
            {
                HashObject r = dataList[i] as HashObject;
                chkret = false;
                
                qty = r.GetValue<double>("draftqty", 0);
                ptypeidX = r.GetValue<string>("ptypeid", "");
                // Rows with a zero or negative quantity are skipped without any range checks and
                // produce no message.
                if (qty <= 0)
                {
                    continue;
                }

                // Each positive quantity is checked against 100000000, both directly and after
                // dividing by each unit rate. For example, qty 200000000 fails the first check.
                // Qty 5000 with a unitrate1 of 0.00001 gives 500000000 and fails the auxiliary
                // check. Each failure records a message with the 1-based row number.
                if (qty > 100000000)
                {
                    //第【{0}】行的数量超过允许的值，不能生成草稿。
                    msgcomm.AddMsg(string.Format("第【{0}】行的数量超过允许的值，不能生成草稿。", i+1));
                    chkret = true;
                }

                double unitrate1 = LocalBaseInfo.GetBasicLocalValueByDouble("ptype", "unitrate1", ptypeidX);
                
                if ((System.Math.Abs(qty)/unitrate1)>100000000)
                {
                    //第【{0}】行的辅助数量1超过允许的值，不能生成草稿。  
                    msgcomm.AddMsg(string.Format("第【{0}】行的辅助数量1超过允许的值，不能生成草稿。", i + 1));
                    chkret = true;
                }

                double unitrate2 = LocalBaseInfo.GetBasicLocalValueByDouble("ptype", "unitrate2", ptypeidX);

                if ((Math.Abs(qty) / unitrate2) > 100000000)
                {
                    //第【{0}】行的辅助数量2超过允许的值，不能生成草稿。    
                    msgcomm.AddMsg(string.Format("第【{0}】行的辅助数量2超过允许的值，不能生成草稿。", i + 1));
                    chkret = true;
                }
                // A row that fails any check contributes no btypeid. The loop still continues, so
                // every failing row gets its own message.
                if (chkret) continue;

                string btypeID = r.GetValue<string>("btypeid", "");
                // An empty btypeid is mapped to "00000" so that all such rows share one draft.
                // PackTitleDataDraft and PackColumnDataDraft map it back to "".
                if (btypeID == "") btypeID = "00000";
                // Keeps first-appearance order without duplicates. For example, rows with btypeids
                // "B1", "", "B1" produce ["B1", "00000"].
                if (!array.Contains(btypeID)) array.Add(btypeID);            
            }

            // If any row failed, the warnings are shown and false is returned, so no draft is
            // generated even for the valid rows.
            if (msgcomm.HasMsg())
            {
                msgcomm.ShowWarningMsg();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 生成上下限预警草稿
        /// </summary>
        private void ToDraft(int vchtype, int index)
        {
            // The index equals the number of drafts already saved. For example, with two btypeids,
            // the call with index 2 ends the chain and reports two drafts. The message is skipped
            // when nothing was generated.
            if (index >= btypeIDArray.Count)
            {
                //生成草稿成功。本次生成【{0}】张草稿，请在草稿查询中处理。
                if (index != 0)  MessageBox.Show(string.Format("生成草稿成功。本次生成【{0}】张草稿，请在草稿查询中处理。", index));
                return;
            }

            string btypeID = btypeIDArray[index];
            BillData newData = PackTitleDataDraft(btypeID, vchtype);     
            newData.Details = PackColumnDataDraft(btypeID);
            // The bill is turned into a hash so that HookBillBuildBillPackagedData can adjust the
            // header and details. The result is then loaded back into newData before saving.
            var data = newData.ToBillHash();
            var details = data.GetValue<IList>("details");
            HookObject.HookBillBuildBillPackagedData(0, vchtype, 0, data, details);
            data["details"] = details;
            newData.FromHash(data);
            newData.SetDetailData(data);
            BillDraft Book = new BillDraft(vchtype, newData);
            // A retCode of zero or less raises an error stating how many drafts were already made,
            // and the chain stops there. On success, the voucher number is incremented for the
            // bill date before the next btypeid is started. This means only one draft is in flight
            // at a time.
            Book.Process((result) =>
            {
                if (result.retCode <= 0)
                    CommonFunc.ThrowErrorMsg(string.Format("总共有【{0}】张草稿成功生成，请检查。", index));
                else
                {
                    Service.IncVchNumber(vchtype, newData.billdate.ToString("yyyy-MM-dd"));   //单据号自增
                    ToDraft(vchtype, ++index);
                }
            });
        }

        /// <summary>
        /// 根据按钮设置获取表体数据
        /// </summary>
        public List<BillDetail> PackColumnDataDraft(string btypeid)
        {
            List<BillDetail> details = new List<BillDetail>();
            string ktypeid = "";
            string ptypeid = "";
            double qty = 1;
            // Maps "00000" back to "" so the comparison matches the raw btypeid stored in the
            // rows.
            if (btypeid == "00000") btypeid = "";
            foreach (HashObject row in dataList)
            {
                BillDetail item = new BillDetail();
                // Only rows with this btypeid, a non-empty ptypeid and a positive draftqty become
                // detail lines.
                if (row.GetValue<string>("btypeid", "") != btypeid)
                    continue;
                ptypeid = row.GetValue<string>("ptypeid", "");
                qty = row.GetValue<double>("draftqty", 0);
                if (ptypeid != string.Empty && qty > 0)
                {
                    item.ktypeid = ktypeid;
                    item.ptypeid = ptypeid;                    
                    // The ptypeid is passed to GetBtypeOtherCode wrapped in single quotes. The tax
                    // rate is looked up per item through the service.
                    item.btypeothercode = Service.GetBtypeOtherCode(btypeid, string.Format("'{0}'", item.ptypeid));       
                    item.usedtype = 1;
                    item.qty = qty;
                    item.tax = Service.GetPtypeTaxRate(item.ptypeid);                    
                    item.ftypeid = "";
                    item.stypeid = "";
                    item.c3typeid = "";
                    item.c4typeid = "";
                                        
                    details.Add(item);
                }
            }
            return details;
        }

        /// <summary>
        ///根据按钮设置获取表头数据
        /// </summary>
        public BillData PackTitleDataDraft(string btypeid, int vchtype)
        {
            if (btypeid == "00000" ) btypeid = "";
            BillData record = new BillData();
            record.vchtype = vchtype;
            // The bill number comes from the service, and ToDraft increments the voucher number
            // only after the draft is saved.
            record.billnumber = Service.GetBillNumber(vchtype);
            record.ktypeid = "";
            record.btypeid = btypeid;
            // The settlement unit id and full name come from GetSettleBtype for this btypeid,
            // defaulting to "" when the fields are absent.
            IHashObject bTypeHash = Service.GetSettleBtype(btypeid);
            record.settlebtypeid = bTypeHash.GetValue<string>("btypeid", "");
            record.settlebfullname = bTypeHash.GetValue<string>("bfullname", "");

            // isqmcheck is filled only when vchtype is 150 and otherwise stays at BillData's
            // default.
            if (vchtype == 150)
                record.isqmcheck = Service.IsBtypeNeedQMCheck(record.btypeid);            
            record.period = (int)Form.period.Value;
            record.inputno = GlobalStaticParams.CurrOperatorName;
            record.draft = 1;
            record.redword = "F";            
            // The bill date is parsed from the string form of the form's LogOnDate value.
            record.billdate = DateTime.Parse(Form.LogOnDate.Value.ToString());

            return record;
        }

        /// <summary>
        /// 按钮使能
        /// </summary>
        private void BtnToDraftEnabled()
        {
            try
            {
                // Enabled only when the data source is a non-empty IList. A null or non-IList
                // source makes the cast yield null, and Count then throws, so the catch disables
                // the button.
                Form.btnToDraft.IsEnabled = (Form.grid.DataSource as IList).Count > 0;
            }
            catch
            {
                Form.btnToDraft.IsEnabled = false;
            }
        }

        /// <summary>
        /// 生成草稿
        /// </summary>
        internal void BtnToDraftClick(object sender, System.EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            BtnToDraftEnabled();
            // Requires at least one row with a positive draftqty; ChkDraftQty returns false
            // otherwise.
            UIUtils.CheckError(!ChkDraftQty(), "生成草稿数等于0，不能生成草稿。");

            // The chosen option's index selects the voucher type from dropList: result 0 gives 34,
            // and result 1 gives 150.
            var queryForm = new MultiRadioBoxAction(new string[] { "(1)采购单", "(2)采购订单" });
            queryForm.PageParams["title"] = "选择单据类型";
            queryForm.ExecuteModal();
            queryForm.Form.Ok += delegate(object senderOk, CancelEventArgs eOk)
            {
                List<int> dropList = new List<int>();
                dropList.Add(34);
                dropList.Add(150);
                // Row validation runs only after a type has been chosen. A failure leaves
                // btypeIDArray partly filled, and no drafts are started.
                if (!GetBtypeIdArray(btypeIDArray)) return;
                ToDraft(dropList[queryForm.Form.PageParams.GetValue<int>("result")], 0);
            };        
        }

        /// <summary>
        /// 修改草稿数量
        /// </summary>
        internal void BtnEditClick(object sender, System.EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (Form.grid.SelectedRowData == null) return;
            // Opens the edit dialog pre-filled with the current draftqty. On confirmation,
            // FieldModifyClickOk writes the new value back into the selected row.
            BaseQueryFormAction queryAction = ShowModifyForm("生成草稿数量", "数量：", Form.grid.SelectedRowData.GetValue<string>("draftqty"));
            queryAction.Form.Ok += FieldModifyClickOk;
        }

        
        /// <summary>
        /// 弹出修改界面。,被修改晚字段根据titlecaption判断
        /// </summary>
        /// <param name="titlecaption">弹出界面的标题。</param>
        /// <param name="caption">右边的TIPPF提示标题。</param>
        /// <param name="vaule">DraftQty这个。</param>
        /// <returns>BaseQueryFormAction。</returns>
        private BaseQueryFormAction ShowModifyForm(string titlecaption, string caption , string vaule)
        {
            TBasicParams header = new TBasicParams();
            HashObject detailData = new HashObject();
            // The initial value is placed under "comment". FieldModifyClickOk reads the entered
            // value back from the dialog's PageParams under "Comment".
            detailData["comment"] = vaule; 
            header.SetDetailData(detailData);
            ReportQueryCondition queryCondition = new ReportQueryCondition(header);
            BaseQueryFormAction queryAction = new BaseQueryFormAction(queryCondition.SetDraftNum(titlecaption, caption));
            queryAction.Form.ShowModal();
            return queryAction;
        }

        private void FieldModifyClickOk(object sender, CancelEventArgs e)
        {
            // The index is saved before the update and reassigned after it, so the edited row
            // stays selected.
            int rowIndex = Form.grid.SelectedRowIndex;
            var data = Form.grid.SelectedRowData;
            data["draftqty"] = (sender as Form).PageParams.GetValue<double>("Comment");
            Form.grid.ModifySelectedRowData(data);
            Form.grid.SelectedRowIndex = rowIndex;
        }

        internal void DoBeforeDataBind(object sender, EventArgs e)
        {
            // Keeps a reference to the bound rows for the draft methods, and re-evaluates the
            // draft button on every bind.
            dataList = Form.grid.DataSource;

            BtnToDraftEnabled();
        }

        /// <summary>
        /// 帮助
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/库存报警");
        }

        internal void GetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
        {
            // A cell that has a value but an empty display text is shown as "+∞".
            if (e.Value != null && e.Text == "")
                e.Text = "+∞";
        }

        public QryStocksWarnAction(QryStocksWarnForm form) : base(form)
        {
        }

        public QryStocksWarnAction()
        {
        }

        protected override QryStocksWarnForm CreateForm()
        {
            return GamlReader.LoadForm<QryStocksWarnForm>("StockManage/Report/QryStocksWarn.gaml");
        }
    }
}
