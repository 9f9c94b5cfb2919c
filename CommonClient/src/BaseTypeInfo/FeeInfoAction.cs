/*
 * Drives a fee entry form: it checks that an accounting subject and a name are filled in, sends
 * the row to the fee service to add or modify it, then closes the form or clears it for the next
 * entry. Initialize sets up the subject selector before use. The save handler validates the input,
 * builds the row and handles the service's asynchronous result. The exit handler picks between
 * DoOk and Close using the same continue-adding checkbox.
 */
using System;
using System.Collections.Generic;
using ClientCommonLibrary.Common;
using Carpa;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonServer.BaseTypeInfo.Proxy;
using Carpa.Net;


namespace CommonClient.BaseTypeInfo
{
    public class FeeInfoAction : PageAction<FeeInfoForm, FeeInfoServiceProxy>
    {
        public FeeInfoAction(FeeInfoForm form) : base(form) { }
        public FeeInfoAction() { }
        protected override FeeInfoForm CreateForm()
        {
            return GamlReader.LoadForm<FeeInfoForm>("BaseTypeInfo/FeeInfo.gaml");
        }

        /// <summary>
        /// Raised with (false, "") after each successful save while the continue-adding box is
        /// checked, so a listener can refresh its list.
        /// </summary>
        public event UpdateListAfterAddEventHandler OnUpdateListAfterAdd;

        public override void Initialize()
        {
            base.Initialize();
            SetXWSelectorSelectOptions(Form.edtAType, new List<BaseSelectOption>());
        }

        /// <summary>
        /// Stores the options and the TCTransfer mode in the selector's page parameters under the
        /// keys "SelectOption" and "Mode"; Initialize passes an empty option list.
        /// </summary>
        protected void SetXWSelectorSelectOptions(XWSelectorEdit seEdit, List<BaseSelectOption> selectOptions)
        {
            seEdit.SelectorPageParams["SelectOption"] = selectOptions;
            seEdit.SelectorPageParams["Mode"] = TCMSubjectType.TCTransfer;
        }

        #region 事件响应
        internal void BtnSaveClick(object sender, EventArgs e)
        {
            // Fails if either the subject's stored value or its displayed text is empty.
            UIUtils.CheckError((string.IsNullOrEmpty(Convert.ToString(Form.edtAType.Value)) || string.IsNullOrEmpty(Form.edtAType.Text)), "请选择会计科目。");


            string strMemo = "";
            string strMemoName = "";
            // Only visible controls are read; if both are visible, the drop-down runs second and
            // its label and text replace the text box's.
            if (Form.txtName.IsVisible)
            {
                strMemoName = Form.txtName.Label;
                strMemo = Form.txtName.Text;
                UIUtils.CheckError(string.IsNullOrEmpty(Form.txtName.Text), string.Format("请录入{0}。", Form.txtName.Label.Trim()));
                // A name containing an apostrophe is rejected.
                UIUtils.CheckError((Form.txtName.Text.IndexOf("'") >= 0), string.Format("请确保{0}中不能含有非法字符 '。", Form.txtName.Label.Trim()));
            }
            if (Form.ddlname.IsVisible)
            {
                strMemoName = Form.ddlname.Label;
                strMemo = Form.ddlname.Text;
                UIUtils.CheckError((Form.ddlname.SelectedIndex < 0), string.Format("请选择{0}。", Form.ddlname.Label.Trim()));
            }
            
            bool isAdd = PageParams.GetValue<bool>("IsAdd");
            IHashObject rowData = Form.SaveData();
            rowData["fullname"] = strMemo;
            rowData["atypefullname"] = Form.edtAType.Text;
            // cMode is 3 when adding and 4 when modifying, based on the IsAdd page parameter.
            rowData["cMode"] = isAdd ? 3 : 4;
            rowData["memoname"] = strMemoName;
            rowData["vchtype"] = PageParams.Clone().GetValue<string>("vchtype");
            // Nothing happens on a false result; on success, the form either finishes with DoOk or
            // resets its three inputs, refocuses the subject and notifies listeners.
            Service.AddOrModify(rowData, (result) =>
            {
                if (result)
                {
                    if (!Form.ckbaddcontinue.IsChecked) Form.DoOk();
                    else
                    {
                        Form.edtAType.Value = "";
                        Form.txtName.Text = "";
                        Form.ddlname.SelectedIndex = -1;
                        if (Form.edtAType.CanFocus) Form.edtAType.Focus();
                        if (OnUpdateListAfterAdd != null) OnUpdateListAfterAdd(false, "");
                    }
                }
            });
        }

        /// <summary>
        /// Repeats the success handling used in the save callback.
        /// </summary>
        private void OperateAccountInfo(bool result)
        {
            if (result)
            {
                if (!Form.ckbaddcontinue.IsChecked) Form.DoOk();
                else
                {
                    Form.edtAType.Value = "";
                    Form.txtName.Text = "";
                    Form.ddlname.SelectedIndex = -1;
                    if (Form.edtAType.CanFocus) Form.edtAType.Focus();
                    if (OnUpdateListAfterAdd != null) OnUpdateListAfterAdd(false, "");
                }
            }
        }

        /// <summary>
        /// Ends with DoOk in continue-adding mode and with Close otherwise.
        /// </summary>
        internal void BtnExitClick(object sender, EventArgs e)
        {
            if (Form.ckbaddcontinue.IsChecked) Form.DoOk();
            else Form.Close();
        }
        #endregion
    }
}
