/*
 * Client-side actions for a fixed-asset depreciation form whose grid lists assets and their
 * depreciation amounts for the current period. Rows are marked with "√" one at a time by double
 * click or all at once, and rows whose marker is "折" or "完" are left alone. btnBeOld checks the
 * period and accounts, then CheckGridAndSave walks the rows in index order and sends the whole
 * grid data to Service.BeOld. Depreciating, reversing it and saving all end by refreshing the grid
 * pager with the inherited queryParams.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.PAManage.BusinessManage.Proxy;

namespace IndustryTradeClient.PAManage.BusinessManage
{
    /// <summary>
    /// Binds the depreciation form and its service proxy through FixedAssetBase, which supplies
    /// Form, Service and queryParams.
    /// </summary>
    public class FixedAssetDepreciationAction : FixedAssetBase<FixedAssetDepreciationForm, FixedAssetDepreciationServiceProxy>
    {
        /// <summary>
        /// Relabels the etypeid column caption in this grid and defers the pager change until the
        /// grid has loaded.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "使用人");
            Form.grid.Loaded += grid_Loaded;
        }
        /// <summary>
        /// Collapses the pager once the grid is loaded, so the list is shown without paging
        /// controls.
        /// </summary>
        void grid_Loaded(object sender, RoutedEventArgs e)
        {
            Form.grid.Pager.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Opens the selected asset read-only in the asset detail page, identified by its vchcode.
        /// It first asks the server whether that asset still exists.
        /// </summary>
        internal void btnSee(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData == null)
                return;
            UIUtils.CheckError(!Service.CheckGDExist(Form.grid.SelectedRowData.GetValue<int>("vchcode")), "该固定资产已经被删除。");
            IHashObject extra = new HashObject();
            extra["ReadOnly"] = true;
            extra["IpubCode"] = Form.grid.SelectedRowData.GetValue<int>("vchcode");
            extra["ib_Initial"] = false;
            extra["is_Mode"] = "Z";
            extra["title"] = "固定资产详细资料";
            PageManager.ShowModal(string.Format("{0}/PAManage/BusinessManage/FixAssetAdd.gaml", "IndustryTrade"), extra);
        }
        /// <summary>
        /// Marks every row that can be depreciated. A row is skipped if its vchcode is not
        /// positive, or it already has the "折" or "完" marker. It is also skipped if it uses the
        /// workload method and its stored workday differs from the server's current value. Finally,
        /// a deptotal below 0.005 skips the row; there is no absolute value here, so -3 is skipped
        /// too.
        /// </summary>
        internal void btnChoseAll(object sender, EventArgs e)
        {
            for (int i = 0; i < Form.grid.RecordCount; i++)
            {
                IHashObject obj = Form.grid.FindRowData(i);
                if (obj == null)
                    continue;
                if (obj.GetValue<int>("vchcode") > 0 && !obj.GetValue<string>("zhe").Equals("折") && !obj.GetValue<string>("zhe").Equals("完"))
                {
                    string depType = obj.GetValue<string>("deptype");
                    string fullName = obj.GetValue<string>("fullname");
                    if (depType.Trim().Equals("工作量法") && obj.GetValue<int>("workday") != Service.CheckWorkDays(obj.GetValue<int>("vchcode")))
                        continue;
                    if (obj.GetValue<double>("deptotal") < 0.005)
                        continue;
                    obj["zhe"] = "√";
                    // Writes the marked row back at the same index so the grid shows the check
                    // mark.
                    Form.grid.ModifyRowData(i, obj, true);
                }
            }
        }
        /// <summary>
        /// Toggles the selected row's mark after the same checks as select-all, but a failing check
        /// reports a message. The zero test uses the absolute value, so -0.004 counts as zero and
        /// -3 does not.
        /// </summary>
        internal void DoRowDBClick(object sender, EventArgs e)
        {
            IHashObject obj = Form.grid.SelectedRowData;
            if (obj != null && !obj.GetValue<string>("zhe").Equals("折") && !obj.GetValue<string>("zhe").Equals("完"))
            {
                string depType = obj.GetValue<string>("deptype");
                string fullName = obj.GetValue<string>("fullname");
                if (depType.Trim().Equals("工作量法"))
                    UIUtils.CheckError(obj.GetValue<int>("workday") != Service.CheckWorkDays(obj.GetValue<int>("vchcode")),
                                        string.Format("固定资产【{0}】折旧方法采用工作量法，但本期工作量已被更改，请重新读取数据。", fullName));
                UIUtils.CheckError((Math.Abs(obj.GetValue<double>("deptotal")) < 0.005), "当期折旧额为0，无法折旧。");
                // An empty marker becomes "√". Any other marker reaching this branch is cleared
                // only after the user confirms.
                if (obj.GetValue<string>("zhe").Equals(""))
                {
                    obj["zhe"] = "√";
                    Form.grid.ModifySelectedRowData(obj);
                }
                else
                {
                    MessageBox.ConfirmOk("取消计提折旧会影响数据的准确性，确定不选此固定资产计提折旧吗？", delegate()
                    {
                        obj["zhe"] = "";
                        Form.grid.ModifySelectedRowData(obj);
                    });
                }
            }
        }
        /// <summary>
        /// Runs depreciation for the whole grid and does nothing on an empty grid. The login date
        /// must fall between the current period's begin and end dates before the row walk starts.
        /// </summary>
        internal void btnBeOld(object sender, EventArgs e)
        {
            if (Form.grid.RecordCount == 0)
                return;
            UIUtils.CheckError(!Service.CheckIniOver(), "期初结账后才能使用此功能。");
            UIUtils.CheckError(Service.CheckKM(), "存在固定资产信息对应折旧科目错误，请选择固定资产，设置成正确的折旧科目。");
            int period = AppUtils.ToInt32(Service.GetCurrentPeriod());
            IHashObject data = Service.PeriodToBeginAndEndDate(period);
            DateTime loginDate = DateTime.Parse(Service.GetloginDate());
            UIUtils.CheckError(data.GetValue<DateTime>("@szBeginDate") > loginDate || data.GetValue<DateTime>("@szEndDate") < loginDate, "折旧日期必须在本会计期间内。");
            CheckGridAndSave(0);
        }
        /// <summary>
        /// Validates row i, then calls itself with i+1. Recursion is used instead of a loop because
        /// a confirmation dialog answers through a callback, and the walk must resume only inside
        /// it. Declining that dialog ends the walk without saving.
        /// </summary>
        private void CheckGridAndSave(int i)
        {
            if (i >= Form.grid.RecordCount)
            {
                // Reached after the last row. The server's result is used to look up the generated
                // voucher, which is offered for viewing only when system setting 96 is on.
                Service.BeOld(Form.grid.SaveData(), delegate(int result)
                {
                    if (!GlobalStaticParams.CheckSysCon(96))
                    {
                        MessageBox.Show("本期已成功进行了固定资产计提折旧。");
                        Form.grid.Pager.Refresh(queryParams);
                    }
                    else
                    {
                        MessageBox.Show("本期已成功进行了固定资产计提折旧，单击确定调阅凭证。", delegate()
                        {
                            LoadVoucher(Service.ChecklvoucherID(result));
                        });
                        Form.grid.Pager.Refresh(queryParams);
                    }
                });
                return;
            }
            IHashObject obj = Form.grid.FindRowData(i);
            string depType = obj.GetValue<string>("deptype").Trim();
            double depTotal = obj.GetValue<double>("deptotal");
            string fullName = obj.GetValue<string>("fullname").Trim();
            double pmonth = obj.GetValue<double>("pmonth");

            // Caps accumulated plus current depreciation for marked rows: 9999999999.00 + 1.00 =
            // 10000000000.00 exceeds 9999999999.99 and is rejected.
            UIUtils.CheckError(obj.GetValue<string>("zhe").Equals("√") && obj.GetValue<int>("vchcode") > 0 && (obj.GetValue<double>("hisdep") + obj.GetValue<double>("deptotal")) > 9999999999.99,
                                "固定资产【{0}】的累计折旧与当前折旧额之和大于9,999,999,999.99，不能折旧。", fullName);
            // Compares the server's current-month workload with the row's pmonth total.
            UIUtils.CheckError(obj.GetValue<string>("zhe").Equals("√") && obj.GetValue<int>("vchcode") > 0 && depType.Equals("工作量法") && Service.GetCurrMonth(obj.GetValue<int>("vchcode")) > pmonth,
                                "固定资产【{0}】折旧方法采用工作量法，但本期工作量大于工作总量，请重新录入工作量。", fullName);
            UIUtils.CheckError(obj.GetValue<string>("zhe").Equals("√") && obj.GetValue<int>("vchcode") > 0 && !(obj.GetValue<int>("workday") == Service.CheckWorkDays(obj.GetValue<int>("vchcode"))),
                                "固定资产【{0}】折旧方法采用工作量法，但本期工作量已被更改，请重新读取数据。", fullName);
            // A marked workload-method row with exactly zero depreciation needs explicit
            // confirmation. The return keeps the fall-through step from advancing a second time.
            if (obj.GetValue<int>("vchcode") > 0 && obj.GetValue<string>("zhe").Equals("√")
                && depType.Equals("工作量法") && depTotal == 0)
            {
                string msg = "固定资产【" + fullName + "】折旧方法采用工作量法，但没有录入工作量或者工作量录入过小，请确认继续进行计提折旧或者取消重新录入工作量。";
                MessageBox.Confirm(msg, delegate(bool result)
                {
                    if (result)
                    {
                        i++;
                        CheckGridAndSave(i);
                    }
                });
                return;
            }
            i++;
            CheckGridAndSave(i);
        }
        /// <summary>
        /// Opens the reverse-depreciation page after permission and end-of-period checks; an
        /// EndState of "in", in any case, blocks it. The grid is reloaded whether that page closes
        /// with Ok or Cancel.
        /// </summary>
        internal void btnDeBeOld(object sender, EventArgs e)
        {
            UIUtils.CheckError(!Service.CheckDeBeOldLimit(), "你没有使用反计提折旧功能的权限。");
            UIUtils.CheckError(Service.GetSysValue("EndState").Trim().ToLower().Equals("in"), "系统进入期末状态,不能做反计提折旧。");
            Form form = PageManager.ShowModal(string.Format("{0}/PAManage/BusinessManage/FixedAssetDeDepreciation.gaml", "IndustryTrade"));
            form.Ok += (sd, ed) => { Form.grid.Pager.Refresh(queryParams); };
            form.Cancel += (sd, ed) => { Form.grid.Pager.Refresh(queryParams); };
        }
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("固定资产/业务处理/固定资产计提折旧", false);
        }
        public FixedAssetDepreciationAction(FixedAssetDepreciationForm form) : base(form) { }
        public FixedAssetDepreciationAction() { }
        /// <summary>
        /// Builds the form from its gaml layout for the parameterless constructor path.
        /// </summary>
        protected override FixedAssetDepreciationForm CreateForm()
        {
            return GamlReader.LoadForm<FixedAssetDepreciationForm>("PAManage/BusinessManage/FixedAssetDepreciation.gaml");
        }
    }
}
