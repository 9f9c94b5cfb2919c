/*
 * Drives a summary query page over account books. The eight summary-type checkboxes are encoded
 * into one flag string by GetSummary. That string is saved with an account book as condition01 and
 * sent with a query as is_SummFlat. BindAccountBookConditions reads the first eight flags back
 * into the checkboxes when a book is selected. DoAllSelect simply checks all eight boxes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeClient.FAManage.Common;

namespace IndustryTradeClient.FAManage.Report
{
    public class SummaryAction : AccountQueryBaseAction<SummaryForm, IndustryTradeServer.FAManage.Report.Proxy.SummaryServiceProxy>
    {
        public override void Initialize()
        {
            // Assigned before base.Initialize so the base starts with these values already in
            // place.
            RootText = "我的摘要";
            ModuleName = "SUMMARY";
            IsSummary = true;
            base.Initialize();
        }

        #region 方法

        /// <summary>
        /// 全选摘要类型
        /// </summary>
        internal void DoAllSelect(object sender, EventArgs e)
        {
            Form.checkBox1.IsChecked = true;
            Form.checkBox2.IsChecked = true;
            Form.checkBox3.IsChecked = true;
            Form.checkBox4.IsChecked = true;
            Form.checkBox5.IsChecked = true;
            Form.checkBox6.IsChecked = true;
            Form.checkBox7.IsChecked = true;
            Form.checkBox8.IsChecked = true;
        }

        /// <summary>
        /// Builds a 26-character string. Positions 0–7 hold one flag per checkbox, in order,
        /// followed by "00" and sixteen "1"s. For example, with only boxes 1 and 3 checked the
        /// result is "10100000" + "00" + "1111111111111111".
        /// </summary>
        string GetSummary()
        {
            string summary = Form.checkBox1.IsChecked ? "1" : "0";
            summary += Form.checkBox2.IsChecked ? "1" : "0";
            summary += Form.checkBox3.IsChecked ? "1" : "0";
            summary += Form.checkBox4.IsChecked ? "1" : "0";
            summary += Form.checkBox5.IsChecked ? "1" : "0";
            summary += Form.checkBox6.IsChecked ? "1" : "0";
            summary += Form.checkBox7.IsChecked ? "1" : "0";
            summary += Form.checkBox8.IsChecked ? "1" : "0";
            summary += "00";
            summary += "1111111111111111";
            return summary;
        }

        /// <summary>
        /// 获取账套查询条件
        /// </summary>
        /// <param name="condition">返回当前查询的账套的条件</param>
        protected override void GetAccountBookConditions(IHashObject condition)
        {
            base.GetAccountBookConditions(condition);

            // Stored under condition01, which is the same key BindAccountBookConditions reads
            // back.
            condition["condition01"] = GetSummary();            
        }
        /// <summary>
        /// 绑定账套查询条件到界面
        /// </summary>
        protected override void BindAccountBookConditions()
        {
            base.BindAccountBookConditions();
            object data = Form.accountBook.SelectedNode.Data;
            // Save and delete are enabled only when the selected node carries data.
            Form.btnSave.IsEnabled = data != null;
            Form.btnDelete.IsEnabled = Form.btnSave.IsEnabled;
            // When the node has no data and the first child node has children, the checkboxes are
            // left untouched. This line needs accountBook to have at least one child node.
            if (data == null &&  Form.accountBook.ChildNodes[0].HasChildren)
                return;

            // The default has thirty "1"s, so all eight boxes become checked when there is no
            // saved data or no condition01 value.
            string defaultJson = new string('1', 30);

            string summary = data == null ? defaultJson : ((HashObject)data).GetValue<string>("condition01", defaultJson);

            // Only the first eight characters are read, so a stored value shorter than eight
            // characters would make Substring throw.
            Form.checkBox1.IsChecked = summary.Substring(0, 1) == "1";
            Form.checkBox2.IsChecked = summary.Substring(1, 1) == "1";
            Form.checkBox3.IsChecked = summary.Substring(2, 1) == "1";
            Form.checkBox4.IsChecked = summary.Substring(3, 1) == "1";
            Form.checkBox5.IsChecked = summary.Substring(4, 1) == "1";
            Form.checkBox6.IsChecked = summary.Substring(5, 1) == "1";
            Form.checkBox7.IsChecked = summary.Substring(6, 1) == "1";
            Form.checkBox8.IsChecked = summary.Substring(7, 1) == "1";

        }
        /// <summary>
        /// 获取明细账查询条件
        /// </summary>
        /// <param name="condition">明细账查询条件</param>
        protected override void GetQueryConditions(IHashObject param)
        {
            base.GetQueryConditions(param);
            // Sends the same flag string that is saved as condition01.
            param["is_SummFlat"] = GetSummary();
        }
        #endregion


        #region 构造函数
        public SummaryAction(SummaryForm form)
            : base(form)
        {
        }

        public SummaryAction()
        {
        }
        #endregion
        protected override SummaryForm CreateForm()
        {
            return GamlReader.LoadForm<SummaryForm>("FAManage/Report/Summary.gaml");
        }
    }
}
