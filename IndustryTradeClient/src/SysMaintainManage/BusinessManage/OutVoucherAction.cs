/*
 * Drives a three-step export wizard. Step 0 shows firstOutPage with no data load, step 1 edits an
 * account mapping grid, and step 2 lists voucher rows for a date range and exports them. pageIndex
 * holds the step, and DoRefrsh, called by the Previous and Next handlers, switches pages and loads
 * data. Edits to the mapping grid set AtypeConvertChanged, so moving to step 2 asks whether to
 * save them first. Voucher rows are reshaped by DataFilter from the checkbox and code-or-name
 * choices before binding, and ExportClick sends them to the server as comma-joined lines.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Carpa.Collections;
using Carpa.Net;
using ClientCommonLibrary.Common;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class OutVoucherAction : PageAction<OutVoucherForm, OutVoucherServiceProxy>
    {
        /// <summary>
        /// Marks unsaved mapping-grid changes. Cell edits, selector clicks, single deletions and
        /// delete-all set it, and LoadStep3 clears it once the user has answered the save prompt.
        /// </summary>
        private bool AtypeConvertChanged = false;

        public OutVoucherAction(OutVoucherForm form) : base(form)
        {
        }

        public OutVoucherAction()
        {
        }

        protected override OutVoucherForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<OutVoucherForm>("SysMaintainManage/BusinessManage/OutVoucher.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // 设置步骤数据
            DoRefrsh(0);
            Form.grid.AllowReorder = false;
            Form.gridVoucher.AllowReorder = false;
            // A single HashObject with AddType=true is shared by the code and name selector
            // columns, so both selectors open with the same parameter.
            HashObject filterPageParams = new HashObject();
            filterPageParams["AddType"] = true;
            (Form.grid.FindColumn("ausercode") as XWSelectorColumn).SelectorPageParams = filterPageParams;
            (Form.grid.FindColumn("afullname") as XWSelectorColumn).SelectorPageParams = filterPageParams;
        }
        /// <summary>
        /// Holds the current step, from 0 to 2. The handlers move it by one, and the ends stay in
        /// range because upButton is disabled on step 0 and nextButton is disabled on step 2.
        /// </summary>
        private int pageIndex = 0;
        private void DoRefrsh(int index)
        {
            // The step is stored before the switch, so pageIndex is already 2 while LoadStep3
            // waits on its save prompt. Case 2 leaves button and page setup to SetStep3.
            pageIndex = index;
            switch (pageIndex)
            {
                case 0:
                    Form.upButton.IsEnabled = false;
                    Form.nextButton.IsEnabled = true;
                    Form.firstOutPage.IsVisible = true;
                    Form.secoundInPage.IsVisible = false;
                    Form.thirdInPage.IsVisible = false;
                    Form.export.IsEnabled = false;
                    break;
                case 1:
                    Form.upButton.IsEnabled = true;
                    Form.nextButton.IsEnabled = true;
                    Form.firstOutPage.IsVisible = false;
                    Form.secoundInPage.IsVisible = true;
                    Form.thirdInPage.IsVisible = false;
                    Form.export.IsEnabled = false;
                    LoadStep2();
                    break;
                case 2:
                    LoadStep3();
                    break;
            }
        }
        //设置步骤数据
        private void LoadStep2()
        {
            // Each call replaces the grid contents with the server's rows, so any unsaved edits on
            // the grid are dropped.
            Service.AtypeConvert("-1", "", "", "S", "2", "", "", "Open", delegate(IList result)
            {
                Form.grid.DataSource = result;
                // 增加一空行作当前编辑行
                Form.grid.AppendRowData(new HashObject(), true);
            });
        }
        private void LoadStep3()
        {
            // 盘查Step2是否有修改且未保存的数据
            if (AtypeConvertChanged)
            {
                string message = "是否保存当前科目对应关系设置？";
                AfterMessageProcess processAfterMessage = delegate(bool result)
                {
                    // The flag is always true at this point, so the toggle clears it before either
                    // branch runs. Answering No therefore discards the edits' tracking, and a
                    // later move to step 2 will not ask again unless the grid is edited.
                    AtypeConvertChanged = !AtypeConvertChanged;
                    if (result)
                    {
                        // The grid is saved before step 2 is shown, and SetStep3 runs only in the
                        // callback, so voucher rows are fetched after the mapping is stored.
                        Service.SaveToDlyExport(Form.grid.SaveData(), delegate()
                        {
                            SetStep3();
                        });
                    }
                    else
                        SetStep3();
                };

                MessageCommonBox.ConfirmYesNo(message, processAfterMessage);
            }
            else
                SetStep3();
        }

        private void SetStep3() {
            Form.upButton.IsEnabled = true;
            Form.nextButton.IsEnabled = false;
            Form.firstOutPage.IsVisible = false;
            Form.secoundInPage.IsVisible = false;
            Form.thirdInPage.IsVisible = true;
            Form.export.IsEnabled = true;
            SetVoucherGridCaption();
            // The mode argument is "2" by default and "3" when the not-use-parallelism radio is
            // checked. Together with the date texts, it selects the voucher rows to fetch.
            string isAssist="2";
            if (Form.rbNotUseParallelism.IsChecked)
                isAssist="3";
            Service.AtypeConvert(
                "-1", "", "", "A", isAssist,
                Form.beginDate.Text, Form.endDate.Text,
                "Open", delegate(IList result)
                {
                    Form.gridVoucher.DataSource = DataFilter(result);
                });
        }
        private IList DataFilter(IList dSource) {
            string mdefVType = "usercode";
            if (Form.rdoNumber.SelectedIndex == 1)
                mdefVType = "fullname";
            string oldpzh = "-1";
            string oldpzlbz = "-1";
            string oldbilldate = "";
            int voucherCount = 0;
            // A voucher is counted each time pzh, pzlbz or billdate differs from the previous row,
            // so only consecutive rows are grouped. For example, rows (1,A,d1), (1,A,d1), (2,A,d1)
            // count 2. The "-1" starting values make the first row start a count.
            foreach (HashObject item in dSource) {
                if (item.GetValue<string>("pzh") != oldpzh
                    || item.GetValue<string>("pzlbz") != oldpzlbz
                    || item.GetValue<string>("billdate") != oldbilldate) {
                    voucherCount++;
                    oldpzh = item.GetValue<string>("pzh");
                    oldpzlbz = item.GetValue<string>("pzlbz");
                    oldbilldate = item.GetValue<string>("billdate");
                }
                // 往来单位      
                if (item.GetValue<int>("isclient") == 0)
                    AidIsChecked(Form.cBtype, item, "bvbfullname", "b" + mdefVType);
                else
                    AidIsChecked(Form.cBtype, item, "bcbfullname", "b" + mdefVType);
                // 部门
                AidIsChecked(Form.cEtype, item, "efullname", "e" + mdefVType);
                // 职员
                AidIsChecked(Form.cDtype, item, "dfullname", "d" + mdefVType);
                // 项目
                AidIsChecked(Form.cMtype, item, "mfullname", "m" + mdefVType);
                // 结算方式
                AidIsChecked(Form.cJtype, item, "jfullname", "j" + mdefVType);
                // 结算方式，日期
                AidIsChecked(Form.cJtype, item, "jdate", "jdate");
                // 结算方式，支票号
                AidIsChecked(Form.cJtype, item, "jbillno", "jbillno");
            }
            // The rows are changed in place, so the returned list is the same list that was passed
            // in.
            Form.lNumber.Text = string.Format("凭证张数:{0}", voucherCount);
            return dSource;
        }
        private void SetVoucherGridCaption() {
            // Radio index 1 chooses names both here and in DataFilter, so the captions match the
            // data copied into the columns.
            string caption = "编号";
            if (Form.rdoNumber.SelectedIndex == 1)
                caption = "名称";
            Form.gridVoucher.FindColumn("dfullname").Caption = "部门" + caption;
            Form.gridVoucher.FindColumn("efullname").Caption = "经办人" + caption;
            Form.gridVoucher.FindColumn("bvbfullname").Caption = "供应商" + caption;
            Form.gridVoucher.FindColumn("bcbfullname").Caption = "客户" + caption;
            Form.gridVoucher.FindColumn("mfullname").Caption = "项目" + caption;
            Form.gridVoucher.FindColumn("jfullname").Caption = "结算方式" + caption;

        }
        /// <summary>
        /// Blanks column zd1 when the box is unchecked; otherwise it copies the value of zd2 into
        /// zd1. For jdate and jbillno the two fields are the same, so a checked box leaves them
        /// unchanged.
        /// </summary>
        private void AidIsChecked(CheckBox cb, HashObject item, string zd1, string zd2) {
            if (!cb.IsChecked)
                item[zd1] = "";
            else
                item[zd1] = item.GetValue<string>(zd2);
        }

        internal void GoToOldStep(object sender, System.EventArgs e)
        {
            DoRefrsh(pageIndex - 1);
        }

        internal void GoToNextStep(object sender, System.EventArgs e)
        {
            DoRefrsh(pageIndex + 1);
        }

        internal void OnUseParallelism(object sender, EventArgs e)
        {
            // The mapping grid can be edited only in use-parallelism mode, which is also the mode
            // that sends "2" in SetStep3.
            Form.grid.IsEnabled = true;
        }
        
        internal void OnNotUseParallelism(object sender, EventArgs e)
        {
            Form.grid.IsEnabled = false;
        }

        internal void OnParallelismChangeClick(object sender, Galbenia.Windows.Controls.ColumnChangeEventArgs e)
        {
            AtypeConvertChanged = true;
            // 保证新增行的数据是可编辑的
            Carpa.Collections.IHashObject row = Form.grid.SelectedRowData;
            if (row != null) {
                // The row's atypeid is blanked only when its code, name and atypeid2 are all
                // empty.
                if (string.IsNullOrEmpty(row.GetValue<string>("ausercode"))
                    && string.IsNullOrEmpty(row.GetValue<string>("afullname")) && string.IsNullOrEmpty(row.GetValue<string>("atypeid2")))
                    row["atypeid"] = "";
            }
        }
        internal void OnParallelismButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            AtypeConvertChanged = true;
        }

        internal void groupMenu_OnOpening(object sender, EventArgs e)
        {
            // All three flags derive from true, so all four menu items are always shown.
            bool IsAdd = true;
            bool IsDelete = IsAdd;
            bool IsRefresh = IsAdd;
            MenuItem rAddOne = Form.addOneRecord;
            MenuItem rDeleteOne = Form.deleteOneRecord;
            MenuItem rDeleteAll = Form.deleteAllRecord;
            Form.refreshRecord.IsVisible = IsRefresh;
            rDeleteAll.IsVisible = IsDelete;
            rDeleteOne.IsVisible = IsDelete;
            rAddOne.IsVisible = IsAdd;
        }

        internal void OnAddOneRecord(object sender, EventArgs e)
        {
            Form.grid.AppendRowData(new HashObject(), true);
        }

        internal void DoDeleteOneRecord(object sender, EventArgs e)
        {
            // Stops when the selected index is not below RecordCount. Only rows with a non-empty
            // atypeid are deleted and flagged, so a row without one stays in place.
            if (Form.grid.SelectedRowIndex >= Form.grid.RecordCount)
                return;
            Carpa.Collections.IHashObject row = Form.grid.GetRowData(Form.grid.SelectedRowIndex);
            if(row!=null && !string.IsNullOrEmpty(row.GetValue<string>("atypeid"))){
                Form.grid.DeleteRow(Form.grid.SelectedRowIndex);
                AtypeConvertChanged = true;
            }
        }
        // 删除所有记录
        internal void DoDeleteAllRecord(object sender, EventArgs e)
        {
            MessageBox.ConfirmOk("是否删除当前所有的科目对应关系记录？", () =>
            {
                // Replaces the data with an empty list and then appends seven blank rows. The flag
                // makes the move to step 2 offer to save this emptied grid.
                Form.grid.DataSource = new List<HashObject>();
                for (int i = 0; i < 7; i++)
                {
                    Form.grid.AppendRowData( new HashObject(),true);
                }
                AtypeConvertChanged = true;
            });
        }

        internal void DoRefreshRecord(object sender, EventArgs e)
        {
            // Reloads from the server and drops unsaved edits, but AtypeConvertChanged is left as
            // it is.
            LoadStep2();
        }

        // 导出
        internal void ExportClick(object sender, EventArgs e)
        {
            // Each row becomes one line made from the columns at index 1 onward, joined by commas,
            // so column 0 is skipped. A row whose line is not empty gets its status set in memory,
            // but the grid is redrawn only when the server returns a non-empty path.
            IList dSource = Form.gridVoucher.SaveData();
            StringBuilder sb = new System.Text.StringBuilder();
            string s1;
            foreach (HashObject dr in dSource)
            {
                s1 = "";
                for (int i = 1; i < Form.gridVoucher.Columns.Count; i++)
                {
                    if (s1 != "")
                        s1 = s1 + "," + dr.GetValue<String>(Form.gridVoucher.Columns[i].DataField);
                    else
                        s1 = dr.GetValue<String>(Form.gridVoucher.Columns[i].DataField);
                }
                sb.AppendLine(s1);
                if (!string.IsNullOrEmpty(s1))
                    dr["status"] = "已导出";
            }
            Service.ExportVoucher(sb.ToString(), delegate(string reuslt)
            {
                if (!string.IsNullOrEmpty(reuslt))
                {
                    MessageBox.Show("数据文件成功导出，文件路径：" + reuslt + "。");
                    Form.gridVoucher.Refresh(dSource);
                }
            });
        }

        //帮助
        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for voucher import and export.
            AppUtils.ExecHelp("文件/凭证导入导出", false);
        }
    }
}
