/*
 * Runs the edit dialog for one inventory costing method, which has a full name, a pinyin code, a
 * comment and three account selectors for income, expenditure and inventory. Initialize passes the
 * form's controls to the shared fields and then sets up the fields for the operation mode. The OK
 * click clears isEnabled and calls SaveOrUpdateType, which validates, fills a blank pinyin code,
 * and then calls InsertGP or UpdateGP on the service. The service callbacks refresh the list and
 * then close or reset the form. Focus handlers write help text into tipLabel.
 */
using System;
using System.Windows.Controls;
using Carpa.Net;
using Carpa.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;

using CommonClient.Bills;
using CommonServer.BaseTypeInfo.Proxy;
using ClientCommonLibrary.Common;

namespace CommonClient.BaseTypeInfo
{
    /// <summary>
    /// 存货核算方法Action
    /// </summary>
    public class GPTypeInfoAction : BaseSimpleInfoAction<GPTypeInfoForm, GPTypeInfoServiceProxy>
    {
        public GPTypeInfoAction(GPTypeInfoForm form)
            : base(form)
        {

        }

        public GPTypeInfoAction()
        {

        }

        protected override GPTypeInfoForm CreateForm()
        {
            return GamlReader.LoadForm<GPTypeInfoForm>("BaseTypeInfo/GPTypeInfo.gaml");
        }

        public override void Initialize()
        {

            // These shared fields are used later by DoFullNameLostFocus, SetEmptyValue and
            // AddGPtype, and they are set before base.Initialize() is called.
            edtComment = Form.edtComment;
            edtFullName = Form.fullName;
            edtNamePY = Form.edtNamePY;
            ckbCopy = Form.ckbCopy;
            base.Initialize();
            //消除与小类的区别，存在会计科目属性
            if (operateMode == OperationMode.Update && typeId == "00001")
            {
                // When record "00001" is opened for update, all three account selectors are
                // locked, so its accounts cannot be changed here.
                Form.aTypeId.IsEnabled = false;
                Form.oaTypeId.IsEnabled = false;
                Form.paTypeId.IsEnabled = false;
            }
            // A plain Add blanks every field, clearing both Value and Text of each selector, while
            // a copy keeps the values it was opened with.
            if (operateMode == OperationMode.Add && !PageParams.GetValue<bool>("IsCopy"))
            {
                Form.fullName.Text = "";
                Form.edtNamePY.Text = "";
                Form.aTypeId.Value = "";
                Form.aTypeId.Text = "";
                Form.oaTypeId.Value = "";
                Form.oaTypeId.Text = "";
                Form.paTypeId.Value = "";
                Form.paTypeId.Text = "";
                Form.edtComment.Text = "";
            }
            if (operateMode == OperationMode.View)
            {
                // View mode makes the text fields read-only and disables the income and inventory
                // selectors.
                Form.fullName.IsReadOnly = true;
                Form.edtNamePY.IsReadOnly = true;
                Form.edtComment.IsReadOnly = true;
                Form.aTypeId.IsEnabled = false;
                Form.paTypeId.IsEnabled = false;
            }
        }

        private void CheckEmpty()
        {
            // Checks the trimmed full name and the three selector values against the empty string,
            // in that order, each with its own message.
            UIUtils.CheckError(Form.fullName.Text.Trim() == "", "全名不能为空。");
            UIUtils.CheckError(Form.aTypeId.Value.ToString() == "", "请录入收入对应科目。");
            UIUtils.CheckError(Form.oaTypeId.Value.ToString() == "", "请录入支出对应科目。");
            UIUtils.CheckError(Form.paTypeId.Value.ToString() == "", "请录入存货对应科目。");
        }

        private void SetEmptyValue()
        {
            // Fills the pinyin code only when it is blank, building it from the trimmed full-name
            // Value, so a code the user typed is kept.
            if (Form.edtNamePY.Text.Trim() == "")
            {
                Form.edtNamePY.Text = StringUtils.GetPinyinCode(edtFullName.Value.ToString().Trim(),false,50);
            }
            
        }

        internal override void DoFullNameLostFocus(object sender, System.EventArgs e)
        {
            // Unlike SetEmptyValue, this overwrites the pinyin code every time the full name loses
            // focus.
            edtNamePY.Text = StringUtils.GetPinyinCode(edtFullName.Text.ToString().Trim(),false,50);
        }

        internal void DoOkClick(object sender, System.EventArgs e)
        {
            // Clears the cancel flag, then saves with isCancel false, so a new record leaves the
            // form open for the next entry.
            isEnabled = false;
            SaveOrUpdateType(false);
        }

        /// <summary>
        /// isCancel only reaches the add path, and an update always closes the form.
        /// </summary>
        protected override void SaveOrUpdateType(bool isCancel)
        {
            //非空验证
            CheckEmpty();
            SetEmptyValue();
            if (operateMode == OperationMode.Add)
            {
                AddGPtype(isCancel);
            }
            else
            {
                UpdateGPtype();
            }
        }

        private void UpdateGPtype()
        {
            IHashObject hash = new HashObject();
            hash = Form.SaveData();
            // After the server update, the cached "t_goodsprop" entry for typeId is invalidated so
            // the new values are read again, the list is refreshed, and the form closes.
            Service.UpdateGP(hash, delegate
            {
                Galbenia.Windows.Common.XWClientBaseInfoCache.InvalidateBaseInfoCache("t_goodsprop", typeId);
                CellOnUpdateListAfterModify();
                Form.DoOk();
            });
        }

        private void AddGPtype(bool isCancel)
        {
            IHashObject hash = new HashObject();
            hash = Form.SaveData();
            // The list is told the new id from "NewTypeID"; if the copy box is ticked only the
            // pinyin code is cleared so the other values carry over, otherwise the whole form is
            // reset.
            Service.InsertGP(hash, delegate(IHashObject addResult)
            {
                CellOnUpdateListAfterAdd(false, addResult.GetValue<string>("NewTypeID"));
            if (isCancel)
                Form.DoOk();
            else
            {
                if (ckbCopy.IsChecked)
                {
                    Form.edtNamePY.Text = "";
                }
                else
                    CommonFunc.InitBasicFormData(this.Form);
            }
            });
        }

        /// <summary>
        /// Each focus handler shows help text for the field that gained focus.
        /// </summary>
        internal void DoFullNameGetFocus(object sender, System.EventArgs e)
        {
            Form.tipLabel.Text = "存货核算方法用于用户自定义在业务单据过账生成会计凭证时，对应的借方科目和贷方科目，增强了业务与财务关联的灵活性。在新增存货信息时要求为存货选择属于哪种核算方法。";
        }

        internal void DoIATypeGetFocus(object sender, System.EventArgs e)
        {
            Form.tipLabel.Text = "销售单、销售退货单过账生成会计凭证时，收入金额对应的科目，通常是收入类科目。如收入对应“主营业务收入”。";
        }

        internal void DoOATypeGetFocus(object sender, System.EventArgs e)
        {
            Form.tipLabel.Text = "销售单、销售退货单过账生成会计凭证时，成本金额对应的科目，通常是支出类科目。如支出对应“主营业务成本”。";
        }

        internal void DoPATypeGetFocus(object sender, System.EventArgs e)
        {
            Form.tipLabel.Text = "单据过账生成会计凭证时存货金额对应的科目，通常是资产类科目。如材料对应会计科目“原材料”。";
        }

        internal void DoPYGetFocus(object sender, System.EventArgs e)
        {
            Form.tipLabel.Text = "系统根据全名的首字母自动生成。";
        }

        internal void DoMemoGetFocus(object sender, System.EventArgs e)
        {
            // The comment field has no help text, so the label is emptied.
            Form.tipLabel.Text = "";
        }
    }
}
