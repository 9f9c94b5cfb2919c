/*
 * Drives the stock warning report. It shows warning rows in a grid, lets a user with modify
 * permission open the warning settings dialog, and lets the user edit each row's draft quantity.
 * Rows with a positive draft quantity can be turned into draft bills of one of two chosen types.
 * Before each bind, the grid's row list is captured and the to-draft button is enabled only when
 * rows exist. Generating drafts first validates the quantities and collects distinct
 * supplier/warehouse pairs. ToDraft then builds and submits one bill per pair, starting each
 * submission from the success callback of the one before and reporting the count at the end.
 */
using System;
using System.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using CommonClient.Report;
using ClientCommonLibrary.Common;
using IndustryTradeServer.StockManage.Report.Proxy;
using Carpa.Collections;
using CommonClient.Bills;
using CommonClient.Bills.BillsDraft;
using ClientCommonLibrary.Bills.Common;
using System.Collections.Generic;
using CommonClient.CommonBox;
using System.Windows.Controls;
namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 供应链/库存管理/业务查询/[库存报警]Action
    /// </summary>
    public class QryPartStocksWarnAction : BaseReportAction<QryPartStocksWarnForm, QryPartStocksWarnServiceProxy>
    {
        #region 界面初始化
        /// <summary>
        /// 界面初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            //设置输入编码为空，以便只使用显示编码查询
            grid.ClearReplaceBaseInfoCaption();
        }

        /// <summary>
        /// 界面权限管理
        /// </summary>
        public override void SetRight()
        {
            base.SetRight();
            //设置按钮的权限
            //若有权限，显示设置界面；若无权限，不显示。
            Form.btnSetWarn.IsVisible = powerDetail.Detail[FuncDetailPowers.Modifly];
        }
        #endregion

        #region 窗体加载事件


        internal void Form_OnLoaded(object sender, EventArgs e)
        {
        }

        #endregion
        #region 查询条件
        /// <summary>
        /// 获取查询条件
        /// </summary>
        /// <param name="queryCondition">视图条件生成器</param>
        /// <returns></returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // Always returns null, so no condition object is produced here for the query.
            return null;
        }
        #endregion
        #region 事件处理
        /// <summary>
        /// 显示库存报警表设置界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnSetWarnClick(object sender, EventArgs e)
        {
            SetPartStocksWarnAction setAction = new SetPartStocksWarnAction();
            // The settings dialog receives the current print button visibility as its "IsPrint"
            // page parameter, so it follows the same print permission.
            setAction.Form.PageParams["IsPrint"] = Form.btnPrint.IsVisible;
            setAction.Form.ShowModal();
            // Either confirming or closing the dialog refreshes the grid with the current
            // queryParams, so changed warning settings are shown.
            setAction.Form.Ok += delegate(object senderin, System.ComponentModel.CancelEventArgs ein)
            {
                //刷新表格
                grid.Pager.Refresh(queryParams);
            };
            setAction.Form.Closed += delegate(object a, EventArgs c)
            {
                grid.Pager.Refresh(queryParams);
            };
        }
        #endregion

        #region 相关业务

        /// <summary>
        /// Snapshot of the grid's bound rows, taken in DoBeforeDataBind. ChkDraftQty,
        /// GetBtypeIdArray and PackColumnDataDraft all read this list, and it is null until the
        /// first bind.
        /// </summary>
        IList dataList = null;
        internal void DoBeforeDataBind(object sender, EventArgs e)
        {
            dataList = grid.DataSource;
            BtnToDraftEnabled();
        }

        /// <summary>
        /// 判断是否有大于零的数量
        /// </summary>
        /// <returns></returns>
        private bool ChkDraftQty()
        {
            // Stops at the first row whose draftqty is above zero; an empty list yields false.
            bool retValue = false;
            for (int i = 0; i < dataList.Count; i++)
            {
                IHashObject data = dataList[i] as HashObject;
                if (data.GetValue<double>("draftqty") > 0)
                {
                    retValue = true;
                    break;
                }
            }
            return retValue;
        }


        /// <summary>
        /// 按供应商得到供应商記合集
        /// </summary>
        private List<string> btypeIDArray = new List<string>();

        /// <summary>
        /// Parallel to btypeIDArray: index j of both lists forms one supplier/warehouse pair, and
        /// each pair becomes one draft bill in ToDraft.
        /// </summary>
        private List<string> ktypeIDArray = new List<string>();
        /// <summary>
        /// 生成仓库的供应商ID数组，供生成草稿用
        /// </summary>
        /// <returns></returns>
        private bool GetBtypeIdArray()
        {
            // Both lists are rebuilt from scratch on every generation, so pairs from an earlier
            // run are not reused.
            btypeIDArray.Clear();
            ktypeIDArray.Clear();

            double draftqty = 0;
            bool flag = false;
            string temp = "";

            #region 合法性检查
            CommonClient.Message.MessageComm msgComm = new CommonClient.Message.MessageComm();

            for (int i = 0; i < dataList.Count; i++)
            {
                IHashObject data = dataList[i] as HashObject;
                flag = false;
                draftqty = data.GetValue<double>("draftqty", 0d);
                temp = data.GetValue<string>("ptypeid", "");
                // Rows with zero or negative draft quantity are skipped entirely; they are neither
                // validated nor grouped.
                if (draftqty <= 0) continue;

                // The base quantity may not exceed 100,000,000.
                if (draftqty > 1e+08)
                {
                    msgComm.AddMsg(string.Format("第【{0}】行的数量超过允许的值，不能生成草稿。", i + 1));
                    flag = true;
                }

                // Each auxiliary quantity is the base quantity divided by a unit rate from local
                // product info. For example, draftqty 500 with unitrate1 0.000001 gives
                // 500,000,000, which exceeds the limit, so the row is rejected. A unit rate of 0
                // gives infinity and is rejected as well.
                double unitrate = LocalBaseInfo.GetBasicLocalValueByDouble("ptype", "unitrate1", temp);
                if (Math.Abs(draftqty) / unitrate > 1e+08)
                {
                    msgComm.AddMsg(string.Format("第【{0}】行的辅助数量1超过允许的值，不能生成草稿。", i + 1));
                    flag = true;
                }

                unitrate = LocalBaseInfo.GetBasicLocalValueByDouble("ptype", "unitrate2", temp);
                if (Math.Abs(draftqty) / unitrate > 1e+08)
                {
                    msgComm.AddMsg(string.Format("第【{0}】行的辅助数量2超过允许的值，不能生成草稿。", i + 1));
                    flag = true;
                }

                // A row that fails any check adds its messages but contributes no pair; all
                // messages are shown together after the loop.
                if (flag) continue;
                #endregion
                string btypeid = data.GetValue<string>("btypeid", "");
                string ktypeid = data.GetValue<string>("ktypeid", "");
                // An empty supplier id is stored as the placeholder "00000"; PackTitleDataDraft
                // and PackColumnDataDraft map it back to empty when building the bill.
                if (btypeid == "")
                    btypeid = "00000";

                // Seeds the lists with the first valid pair so the loop below has something to
                // compare against; for that row the loop matches at j = 0 and breaks.
                if (btypeIDArray.Count == 0)
                {
                    btypeIDArray.Add(btypeid);
                    ktypeIDArray.Add(ktypeid);
                }

                // Linear duplicate search: a pair is appended only when the last index is reached
                // without a match. For example, with (B1,K1) stored, the row (B1,K2) misses at j =
                // 0, the last index, and is appended. The count then grows to 2, so at j = 1 the
                // new entry matches and the loop breaks.
                for (int j = 0; j < btypeIDArray.Count; j++)
                {
                    if (btypeIDArray[j].ToString() == btypeid
                        && ktypeIDArray[j].ToString() == ktypeid)
                    {
                        break;
                    }
                    if (j == btypeIDArray.Count - 1)
                    {
                        btypeIDArray.Add(btypeid);
                        ktypeIDArray.Add(ktypeid);
                    }
                }
            }
            // Any validation message cancels the whole generation, even when other rows were
            // valid.
            if (msgComm.HasMsg())
            {
                msgComm.ShowWarningMsg();
                return false;
            }
            else
                return true;
        }

        //索引数组
        private void ToDraft(int vchtype, int index)
        {
            // Recursion ends once index passes the last pair. At that point index equals the
            // number of drafts saved, so the success message appears only when at least one was
            // made.
            if (index >= btypeIDArray.Count)
            {
                if (index != 0)
                    MessageBox.Show(string.Format("生成草稿成功。本次生成【{0}】张草稿，请在草稿查询中处理。", index));
                else
                    return;
            }
            else
            {
                string btypeid = btypeIDArray[index];
                string ktypeid = ktypeIDArray[index];

                // Header and details for the pair at this index; the details come from every row
                // of dataList whose ids match both values.
                BillData newData = this.PackTitleDataDraft(btypeid, ktypeid, vchtype);
                newData.Details = this.PackColumnDataDraft(btypeid, ktypeid);
                //	调用从公共部分继承过来的方法
                IHashObject BillSave = newData.ToBillHash();
                // The bill is turned into a hash so the hook can rework the packaged details; the
                // updated hash is then loaded back into both the header and the details.
                IList detailsData = BillSave.GetValue<IList>("details");
                HookObject.HookBillBuildBillPackagedData(0, vchtype, 0, BillSave, detailsData);
                BillSave["details"] = detailsData;
                newData.FromHash(BillSave);
                newData.SetDetailData(BillSave);

                BillDraft data = new BillDraft(vchtype, newData);
                // Submissions are strictly sequential: the next pair is processed only from this
                // callback, after a successful result.
                data.Process(delegate(TBillProcessRet result)
                {
                    // A non-positive return code ends the chain and raises an error reporting
                    // index, which is the number of drafts already saved.
                    if (result.retCode <= 0)
                    {
                        CommonFunc.ThrowErrorMsg(string.Format("总共有【{0}】张草稿成功生成，请检查。", index));
                    }
                    else
                    {
                        // After each successful save, the bill number counter for this type and
                        // bill date is advanced before moving on to the next pair.
                        Service.IncVchNumber(vchtype, newData.billdate.ToString("yyyy-MM-dd"));
                        index += 1;
                        ToDraft(vchtype, index);
                    }
                });
            }

        }
        /// <summary>
        /// 得到单据明细数据
        /// </summary>
        /// <param name="btypeid"></param>
        /// <param name="ktypeid"></param>
        /// <returns></returns>
        public List<BillDetail> PackColumnDataDraft(string btypeid, string ktypeid)
        {
            List<BillDetail> _details = new List<BillDetail>();

            string temp = "";
            double draftqty = 0;
            // Reverses the "00000" placeholder so rows with an empty supplier id match.
            if (btypeid == "00000")
                btypeid = "";
            foreach (HashObject data in dataList)
            {
                BillDetail billDetail = new BillDetail();
                if (data.GetValue<string>("btypeid", "") != btypeid) continue;
                if (data.GetValue<string>("ktypeid", "") != ktypeid) continue;
                temp = data.GetValue<string>("ptypeid", "");
                draftqty = data.GetValue<double>("draftqty", 0d);

                // Rows without a product id, or with a non-positive draft quantity, are left out
                // even when both ids match.
                if (temp != string.Empty && draftqty > 0)
                {
                    billDetail.ktypeid = ktypeid;
                    billDetail.ptypeid = temp;
                    // The product id is wrapped in single quotes before it is passed to the
                    // lookup.
                    billDetail.btypeothercode = Service.GetBtypeOtherCode(btypeid, string.Format("'{0}'", billDetail.ptypeid));
                    billDetail.usedtype = 1;
                    billDetail.qty = draftqty;
                    // The tax rate is fetched from the service separately for each detail row.
                    billDetail.tax = (Service as QryPartStocksWarnServiceProxy).GetPtypeTaxRate(billDetail.ptypeid);
                    billDetail.ftypeid = "";
                    billDetail.stypeid = "";
                    billDetail.c3typeid = "";
                    billDetail.c4typeid = "";
                    _details.Add(billDetail);
                }
            }
            return _details;
        }

        /// <summary>
        /// 得到单据表头数据
        /// </summary>
        public BillData PackTitleDataDraft(string btypeid, string ktypeid, int vchtype)
        {
            if (btypeid == "00000")
                btypeid = "";
            BillData _data = new BillData();

            _data.vchtype = vchtype;
            // The bill number comes from the service here; the counter itself is advanced only
            // after a successful save in ToDraft.
            _data.billnumber = Service.GetBillNumber(vchtype);     //获得单据编号

            //设置表头信息
            _data.ktypeid = ktypeid;
            _data.btypeid = btypeid;
            //默认的购货单位的结算单位
            IHashObject Settletypeid = Service.GetSettleBtype(btypeid);
            _data.settlebtypeid = Settletypeid.GetValue<string>("btypeid", "");
            _data.settlebfullname = Settletypeid.GetValue<string>("bfullname", "");
            // Only bill type 150 sets isqmcheck, taken from the service lookup for this supplier.
            if (vchtype == 150)
                _data.isqmcheck = Service.IsBtypeNeedQMCheck(_data.btypeid);
            _data.period = (int)Form.period.Value;
            _data.inputno = GlobalStaticParams.CurrOperatorName;//设置制单人

            // Flags the bill as a draft with redword "F", dated from the form's log-on date.
            _data.draft = 1;
            _data.redword = "F";
            _data.billdate = DateTime.Parse(Form.LogOnDate.Value.ToString());//单据日期

            return _data;
        }

        //控制按钮是否可用
        private void BtnToDraftEnabled()
        {
            try
            {
                // Any failure while reading the data source count, such as a null data source,
                // leaves the button disabled.
                Form.btnToDraft.IsEnabled = (grid.DataSource as IList).Count > 0;
            }
            catch
            {
                Form.btnToDraft.IsEnabled = false;
            }
        }
        internal void BtnToDraftClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // The button state is refreshed first; the quantity check then reads dataList as
            // captured at the last bind.
            BtnToDraftEnabled();
            UIUtils.CheckError(!ChkDraftQty(), "生成草稿数等于0，不能生成草稿。");

            IHashObject hashObj = new HashObject();
            // Choice index 0 maps to bill type 34 and index 1 to bill type 150 through the list
            // built in the OK handler.
            var queryForm = new MultiRadioBoxAction(new string[]{
                "(1)采购单",
                "(2)采购订单"
            });
            queryForm.PageParams["title"] = "选择单据类型";
            queryForm.ExecuteModal();
            queryForm.Form.Ok += delegate(object senderOk, System.ComponentModel.CancelEventArgs eOk)
            {
                var list = new List<int>();
                list.Add(34);//采购单
                list.Add(150);//采购订单
                //生成仓库的供应商ID数组，供生成草稿用
                if (!GetBtypeIdArray()) return;
                // "result" is the chosen radio index and picks 34 or 150; generation starts at
                // pair 0.
                ToDraft(list[queryForm.Form.PageParams.GetValue<int>("result")], 0);
            };
        }
        internal void BtnEditClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // Nothing happens when no row is selected.
            if (grid.SelectedRowData == null) return;
            // The dialog is prefilled with the row's current draft quantity, and
            // FieldModifyClickOk writes the confirmed value back.
            BaseQueryFormAction arAction = ShowModifyForm("生成草稿数量", "数量：", grid.SelectedRowData.GetValue<string>("draftqty"));
            arAction.Form.Ok += FieldModifyClickOk;

        }
        /// <summary>
        /// 显示填充对话框
        /// </summary>
        /// <param name="titlecaption">标题</param>
        private BaseQueryFormAction ShowModifyForm(string titlecaption, string caption, string vaule)
        {
            TBasicParams _data = new TBasicParams();
            HashObject hashalue = new HashObject();

            // The prefilled value reaches the dialog under the "comment" key of the detail data.
            hashalue["comment"] = vaule;
            _data.SetDetailData(hashalue);

            ReportQueryCondition queryCondition = new ReportQueryCondition(_data);

            var arAction = new BaseQueryFormAction(queryCondition.SetDraftNum(titlecaption, caption));
            arAction.Form.ShowModal();
            return arAction;
        }
        /// <summary>
        /// 快速修改确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FieldModifyClickOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The index is saved and set again after the row update, so the same row stays
            // selected.
            int index = grid.SelectedRowIndex;
            IHashObject selectRow = grid.SelectedRowData;
            // The entered value is read as a double from the dialog's "Comment" page parameter.
            selectRow["draftqty"] = (sender as Galbenia.Windows.Controls.Form).PageParams.GetValue<double>("Comment");
            grid.ModifySelectedRowData(selectRow);
            grid.SelectedRowIndex = index;
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/库存报警");
        }

        internal void GetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
        {
            // A non-null value whose display text is empty is shown as "+∞".
            if (e.Value != null && e.Text == "")
                e.Text = "+∞";
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 供应链/库存管理/业务查询/[库存报警]Action构造函数
        /// </summary>
        /// <param name="form">表单对象</param>
        public QryPartStocksWarnAction(QryPartStocksWarnForm form)
            : base(form)
        {
        }
        public QryPartStocksWarnAction()
            : base()
        {
        }
        protected override QryPartStocksWarnForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<QryPartStocksWarnForm>("StockManage/Report/QryPartStockWarn.gaml");
        }
        #endregion
    }
}
