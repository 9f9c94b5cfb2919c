/*
 * Edits one base-info record in a form loaded from a layout file. The form's title and its error
 * messages use a configurable caption, chosen by the BaseMode page parameter. Initialize binds the
 * form's editors and sets that caption. The OK button and the closing prompt both check the
 * required fields and then call the inherited SaveOrUpdateType. The isEnabled flag marks unsaved
 * edits; clearing it before a save or a close lets DoClosing allow the form to close without
 * asking again.
 */
#region

using System;
using System.ComponentModel;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonServer.BaseTypeInfo.Proxy;

#endregion

namespace CommonClient.BaseTypeInfo
{
    public class CustomerInfoAction :
        BaseSimpleInfoAction<CustomerInfoForm, CustomerInfoServiceProxy>
    {
        /// <summary>
        /// Holds the BaseMode page parameter read in Initialize; GetTitle maps it to a caption.
        /// </summary>
        private string basemode = "";

        public CustomerInfoAction()
        {
        }

        public CustomerInfoAction(CustomerInfoForm form)
            : base(form)
        {
        }

        #region 初始化窗体

        protected override CustomerInfoForm CreateForm()
        {
            return GamlReader.LoadForm<CustomerInfoForm>("BaseTypeInfo/CustomerInfo.gaml");
        }

        public override void Initialize()
        {
            edtComment = Form.edtComment;
            edtFullName = Form.edtFullName;
            edtUserCode = Form.edtUserCode;
            edtNamePY = Form.edtNamePY;
            ckbCopy = Form.ckbCopy;
            ckbStop = Form.ckbStop;
            base.Initialize();
            // When adding with no copyId page parameter, GetValue returns the "00000" default and
            // the comment editor is cleared; with a copyId such as "12" the comment text is left
            // unchanged.
            if ((operateMode == OperationMode.Add) && (PageParams.GetValue("copyId", "00000") == "00000"))
                edtComment.Text = "";
            basemode = PageParams.GetValue<string>("BaseMode");
            // The caption must be set before any save, since CheckNull builds its messages from
            // lblTitle's text.
            GetTitle(basemode);
        }

        #endregion

        /// <summary>
        /// Runs the required-field check, the special-character check on code and full name, and
        /// the name-PY step in this order, then saves with argument false; isEnabled is cleared
        /// first so a later close is not intercepted.
        /// </summary>
        internal void btnOKClick(object sender, EventArgs e)
        {
            isEnabled = false;
            CheckNull();
            BaseCheckSpecialChar(edtUserCode.Text,edtFullName.Text);
            SetNamePyBeforeSave();
            SaveOrUpdateType(false);
        }

        public override void DoClosing(object sender, CancelEventArgs e)
        {
            // Only a form with unsaved edits cancels the close and asks; OK checks and saves with
            // argument true, while Cancel clears isEnabled and calls Close again, which then
            // passes through this method without being cancelled.
            if (isEnabled)
            {
                e.Cancel = true;
                MessageBox.Confirm("是否保存才编辑的基础资料？如果是请按[确定]按钮进行保存操作；如果不是请按[取消]按钮退出本模块。", delegate(bool isOk)
                {
                    if (isOk)
                    {
                        isEnabled = false;
                        CheckNull();
                        SaveOrUpdateType(true);
                        return;
                    }
                    isEnabled = false;
                    Form.Close();
                });
            }
        }

        private void GetTitle(string basemode)
        {
            // Only CT1 to CT4 change the title; any other value, null included, leaves the title
            // and label as loaded.
            if (basemode == "CT1")
            {
                Form.Title = ClientSettings.Custom1Caption;
                Form.lblTitle.Text = ClientSettings.Custom1Caption;
            }
            else if (basemode == "CT2")
            {
                Form.Title = ClientSettings.Custom2Caption;
                Form.lblTitle.Text = ClientSettings.Custom2Caption;
            }
            else if (basemode == "CT3")
            {
                Form.Title = ClientSettings.Custom3Caption;
                Form.lblTitle.Text = ClientSettings.Custom3Caption;
            }
            else if (basemode == "CT4")
            {
                Form.Title = ClientSettings.Custom4Caption;
                Form.lblTitle.Text = ClientSettings.Custom4Caption;
            }
        }


        private void CheckNull()
        {
            // Both messages start with the current caption, so with caption "Customer" an empty
            // code gives "Customer编号不能为空。"; text of only spaces counts as empty after Trim.
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtUserCode.Text.Trim()), string.Format("{0}编号不能为空。",Form.lblTitle.Text));
            UIUtils.CheckError(string.IsNullOrEmpty(edtFullName.Text.Trim()), string.Format("{0}全名不能为空。",Form.lblTitle.Text));
        }


        protected override void Check(string name)
        {
        }
    }
}
