/*
 * Builds a batch of serial numbers for the BatchInputSN form and returns them to the caller
 * through the OnReturn callback. Numbers come either from a server-side rule or from local fields.
 * The server path is Service.SerialBatchProduce, which also returns maxNo and ruleId. The local
 * path uses the prefix, origin, step, length and suffix fields through SerialBatch and
 * Buildnumber. Either way the result fills Form.grid. The OK handler then reads the grid back in
 * AddRecords, packs it with maxNo, ruleId and the rule flag into RetObject, fires OnReturn and
 * only then closes the form.
 */
using System;
using System.Collections;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using CommonServer.Bills.SerialNumber;
using CommonServer.Bills.SerialNumber.Proxy;
using Galbenia.Windows.Gaml;
using System.Collections.Generic;

namespace CommonClient.Bills.SerialNumber
{
    public class BatchInputSNAction : PageAction<BatchInputSNForm, BatchInputSNServiceProxy>
    {
        /// <summary>
        /// Set only by a rule-mode build from the server result; after a manual build they keep
        /// their last value, which is 0 if no rule build has run.
        /// </summary>
        private int maxNo = 0;
        private int ruleId = 0;
        public Carpa.Collections.IHashObject RetObject = new HashObject();
        public delegate void ReturnEventHandler(Carpa.Collections.IHashObject records);
        /// <summary>
        /// Must be assigned before OK is pressed, because ReturnRecords invokes it directly with
        /// RetObject.
        /// </summary>
        public ReturnEventHandler OnReturn;

        public BatchInputSNAction(BatchInputSNForm form) : base(form)
        {
        }
        public BatchInputSNAction()
        {
        }
        protected override BatchInputSNForm CreateForm()
        {
            return GamlReader.LoadForm<BatchInputSNForm>("Bills/SerialNumber/BatchInputSN.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        internal void DoFormLoaded(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Copies every grid row into a fresh list stored under serialList. SN is trimmed, a null
        /// Comment becomes an empty string, and canedit is set to "0". There is no failing path, so
        /// it always returns true.
        /// </summary>
        private bool AddRecords()
        {           
            IList tmpResult = new List<HashObject>();
            for (int i = 0; i <= Form.grid.RowCount - 1; i++)
            {
                IHashObject obj = new HashObject();
                //回写数组 
                obj["SN"] = Form.grid.GetRowData(i).GetValue<string>("SN").ToString().Trim();
                obj["Comment"] = Form.grid.GetRowData(i).GetValue<string>("Comment") == null ? "" : Form.grid.GetRowData(i).GetValue<string>("Comment").ToString().Trim();
                obj["canedit"] = "0";//是否可以编辑，生成的序列号禁用编辑
                tmpResult.Add(obj);
            }
            RetObject["serialList"] = tmpResult;
            return true;
        }

        private void ReturnRecords()
        {
            //回写最大序号
            RetObject["maxNo"] = maxNo;
            //回写序列号生成规则
            RetObject["ruleId"] = ruleId;
            //是否使用的序列号生成规则
            RetObject["RuleChecked"] = Form.chkRule.IsChecked;
            if (AddRecords())
                OnReturn(RetObject);
        }

        internal void BtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// ReturnRecords runs before Form.DoOk so OnReturn fires with the filled RetObject before
        /// the form closes.
        /// </summary>
        internal void DoBtnOkClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(Form.grid.RecordCount < 1, "请先生成序列号。");
            ReturnRecords();//准备要返回的数据
            Form.DoOk();//关闭窗口
        }

        internal void DoBtnCancelClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// 设置序列号生成规则
        /// </summary>
        internal void DoBtnSetRuleClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!Service.GetLimit(), "没有这个模块的权限，不能使用。");
            PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/SerialNumRules.gaml", "IndustryTrade"));
        }
        /// <summary>
        /// Switches between rule and manual entry. Manual fields are enabled exactly when the box
        /// is cleared, and the rule dropdown only when it is checked. The grid is emptied so
        /// serials built in the other mode cannot be returned. In rule mode the prefix and suffix
        /// are blanked and the rules load asynchronously, with the first one selected.
        /// </summary>
        internal void chkRuleChecked(object sender, EventArgs e)
        {
            Form.pnl2.IsEnabled = !Form.chkRule.IsChecked;
            Form.txtOrigin.IsEnabled = !Form.chkRule.IsChecked;
            Form.txtLength.IsEnabled = !Form.chkRule.IsChecked;
            Form.txtStep.IsEnabled = !Form.chkRule.IsChecked;
            Form.dpRule.IsEnabled = Form.chkRule.IsChecked;
            Form.grid.Clear();
            if (Form.chkRule.IsChecked)
            {
                Form.txtQz.Text = "";
                Form.txtHz.Text = "";
                Service.InitRules((result) =>
                {
                    Form.dpRule.DataSource = result;
                    Form.dpRule.SelectedIndex = 0;
                });
            }
            else {
                Form.dpRule.Text = "";
            }
        }

       

        internal void DoBtnBuildClick(object sender, EventArgs e)
        {
            // The count must be non-blank and parse above 0, so a zero or negative count stops
            // here.
            UIUtils.CheckError(Form.txtCount.Text.Trim() == "" || AppUtils.ToInt32(Form.txtCount.Text.Trim()) <= 0, "序列号个数不能为0。");
            if (Form.chkRule.IsChecked)
            {
                UIUtils.CheckError(Form.dpRule.ItemCount == 0, "序列号自动生成规则为空，请先进行设置。");
                // The chosen rule id, the raw count text and the page's VchType go to the server;
                // a null result leaves the grid untouched.
                Service.SerialBatchProduce(AppUtils.ToInt32(Form.dpRule.Value.ToString()), Form.txtCount.Text, PageParams.GetValue<int>("VchType"), (result) =>
               {
                   if (result == null) return;
                   Form.grid.Clear();
                   maxNo = result.GetValue<int>("maxNo");
                   ruleId = result.GetValue<int>("ruleId");
                   Form.grid.Refresh(result.GetValue<IList>("serialList"));
               });
            }
            else {
                // For length only the literal text "0" is rejected; a blank length passes and
                // parses to 0. A step that parses to 0, blank included, is rejected.
                UIUtils.CheckError(Form.txtLength.Text.ToString().Trim() == "0", "请输入序列号长度。");
                UIUtils.CheckError(AppUtils.ToInt32(Form.txtStep.Text.ToString().Trim()) == 0, "请输入序列号间距。");
                Form.grid.Refresh(SerialBatch());
            }
        }

        private IList SerialBatch()
        {
            IList tmpResult = new List<HashObject>();
            int i = 0;
            int count = Math.Abs(AppUtils.ToInt32(Form.txtCount.Text));
            // Example: prefix "A", suffix "B", origin 1, step 2, length 3 and count 3 give A001B,
            // A003B and A005B.
            for (i = 0; i <= count-1; i++)
            {
                IHashObject obj = new HashObject();
                obj["SN"] = Form.txtQz.Text + Buildnumber(i) + Form.txtHz.Text;
                obj["Comment"] = "";
                tmpResult.Add(obj);
            }
            return tmpResult;
        }
        /// <summary>
        /// The value is origin + step * i, left-padded with zeros to length. A longer value is
        /// never cut, so origin 12345 with length 3 stays "12345".
        /// </summary>
        private string Buildnumber(int i) {
            int origin = AppUtils.ToInt32(Form.txtOrigin.Text);
            int length = AppUtils.ToInt32(Form.txtLength.Text);
            int step = AppUtils.ToInt32(Form.txtStep.Text);
            string strResult = (origin + step * i).ToString();
            if (strResult.Length < length)
                strResult = strResult.PadLeft(length, '0');
            return strResult;
        }

        /// <summary>
        /// Rejects every key outside '0' to '9' by marking it handled.
        /// </summary>
        internal void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.Char < '0' || e.Char > '9')
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Serial numbers are read-only in the grid; only other columns can be edited.
        /// </summary>
        internal void OnCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            if (e.Column.DataField == "SN")
                e.Cancel = true;
        }
    }

}
