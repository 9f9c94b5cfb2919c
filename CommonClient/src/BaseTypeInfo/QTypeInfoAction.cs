/*
 * Drives a dialog that adds or edits a brand type record. The form is loaded from a gaml layout,
 * and Initialize copies its controls into the base action's fields. An OK click fills the pinyin
 * code, validates the input and sends the record through the QType service call. After an add, the
 * callback raises OnUpdateListAfterAdd with the new id and readies the form for another entry.
 * After an edit, it invalidates the cached "brandtype" entry, raises OnUpdateListAfterModify and
 * closes the form.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Galbenia.Windows;
using Carpa.Net;
using Carpa.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;


namespace CommonClient.BaseTypeInfo
{
    public class QTypeInfoAction : BaseSimpleInfoAction<QTypeInfoForm, CommonServer.BaseTypeInfo.Proxy.QTypeInfoServiceProxy>
    {
        public event UpdateSimpleListAfterAddEventHandler OnUpdateListAfterAdd;
        public event UpdateSimpleListAfterModifyEventHandler OnUpdateListAfterModify;

        public QTypeInfoAction(QTypeInfoForm form)
            : base(form)
        {
        }

        public QTypeInfoAction()
        {
        }

        protected override QTypeInfoForm CreateForm()
        {
            return GamlReader.LoadForm<QTypeInfoForm>("BaseTypeInfo/QTypeInfo.gaml");
        }

        private IHashObject initialData;

        public override void Initialize()
        {
            edtComment = Form.edtComment;
            edtFullName = Form.edtFullName;
            edtNamePY = Form.edtNamePY;
            edtUserCode = Form.edtUserCode;
            ckbCopy = Form.ckbCopy;
            ckbStop = Form.ckbStop;
            // The copy checkbox starts from the "IsCopy" page parameter and is unchecked when that
            // parameter is absent.
            Form.ckbCopy.IsChecked = this.PageParams.GetValue<bool>("IsCopy", false);

            this.initialData = new HashObject();

            // This replaces the fresh HashObject; the "as" cast leaves initialData null when the
            // "QTypeDetail" entry is missing or is not an IHashObject.
            this.initialData = ServerContext["QTypeDetail"] as IHashObject;
            // The base initialization runs last, after every control field above is assigned.
            base.Initialize();
        }

        internal void btnOKClick(object sender, EventArgs e)
        {
            isEnabled = false;
            this.SetNamePyBeforeSave();
            this.SaveOrUpdateType(false);
        }

        protected override void SaveOrUpdateType(bool isCancel)
        {
            this.Check("品牌全名");
            this.BaseCheckSpecialChar(this.edtUserCode.Text, this.edtFullName.Text);
            // When adding a child, the current type id becomes the parent id of the new record.
            if (isAddChild) parid = typeId;
            Service.QType(typeId, parid, edtUserCode.Value.ToString(), edtFullName.Value.ToString(), edtNamePY.Value.ToString(),
                edtComment.Value.ToString(), ckbStop.IsChecked, isAdd,
                resultAdd =>
                {
                    if (isAdd)
                    {
                        // The new record's id is read from "NewTypeID"; if that key is missing,
                        // the handler gets "".
                        if (OnUpdateListAfterAdd != null) OnUpdateListAfterAdd(isAddChild, resultAdd.GetValue<string>("NewTypeID", ""));

                        if (ckbCopy.IsChecked)
                        {
                            // This leaves isAddChild false whichever value it had, so the next
                            // copied entry is added under parid.
                            isAddChild = isAddChild ? !isAddChild : isAddChild;
                            CopyToNextDType(parid);
                            IsCopyInfo(Form.ckbCopy.IsChecked);
                        }
                        else
                        {
                            // Without copying, the form fields are reset before the form is
                            // prepared for the next entry under the same parent.
                            InitBasicFormData();
                            CopyToNextDType(parid);
                            IsCopyInfo(false);
                        }
                        // btnOKClick passes false here, so after an add from the OK button the
                        // form stays open for the next entry.
                        if (isCancel) Form.DoOk();
                    }
                    else
                    {
                        // After an edit, the cached "brandtype" entry for this id is invalidated
                        // so later reads fetch the changed record.
                        XWClientBaseInfoCache.InvalidateBaseInfoCache("brandtype", typeId);
                        if (OnUpdateListAfterModify != null) OnUpdateListAfterModify();
                        Form.DoOk();
                    }
                });
        }

        /// <summary>
        /// 全名输入框失去焦点时生成拼音码
        /// </summary>
        internal override void DoFullNameLostFocus(object sender, EventArgs e)
        {
            // The pinyin code is built from the trimmed full name with the arguments false and 50
            // and overwrites any code already typed.
            edtNamePY.Text = StringUtils.GetPinyinCode(edtFullName.Text.ToString().Trim(), false, 50);
        }
    }
}
