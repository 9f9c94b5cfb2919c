/*
 * Provides the add and modify page for summary entries on top of the simple-info base, replacing
 * both its Initialize and its save. Initialize links the form's controls to the base fields,
 * creates a comment editor that is not on the form, and parses the type id, parent id and mode,
 * keeping the mode's text in cmode. It does not call base Initialize, so the base class's code
 * lookup, copy handling and view locking do not run. Saving validates the category and content,
 * calls SType, then raises this class's own K events and closes.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonServer.BaseTypeInfo.Proxy;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Common;

namespace CommonClient.BaseTypeInfo
{
    public class SummaryInfoAction : BaseSimpleInfoAction<SummaryInfoForm, SummaryInfoServiceProxy>
    {
        public SummaryInfoAction(SummaryInfoForm form)
            : base(form)
        {
        }

        public SummaryInfoAction()
            : base()
        {
        }
        protected override SummaryInfoForm CreateForm()
        {
            return GamlReader.LoadForm<SummaryInfoForm>("BaseTypeInfo/SummaryInfo.gaml");
        }
        /// <summary>
        /// Separate from the base events and raised without a null check, so a handler must be
        /// attached before saving.
        /// </summary>
        public event UpdateSimpleListAfterAddEventHandler OnUpdateListAfterAddk;
        public event UpdateSimpleListAfterModifyEventHandler OnUpdateListAfterModifyK;

        public string cmode;
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            edtFullName = Form.edtFullName;
            edtNamePY = Form.edtNamePY;
            edtUserCode = Form.edtUserCode;
            ckbCopy = Form.ckbCopy;
            ckbStop = Form.ckbStop;
            // A standalone MemoEdit, so edtComment is never null although the form shows no
            // comment field.
            edtComment = new MemoEdit();

            HashObject pageParamHash = (HashObject)PageParams;
            typeId = pageParamHash.GetValue<string>("typeId", "00000");
            parid = pageParamHash.GetValue<string>("parId", "00000");
            operateMode = pageParamHash.GetValue<OperationMode>("cMode");
            isAdd = operateMode == OperationMode.Add;
            // The mode's text form, passed unchanged to SType.
            cmode = PageParams["cMode"].ToString();
        }
        internal void btnOKClick(object sender, EventArgs e)
        {
            SaveOrUpdateType(false);
        }
        protected override void SaveOrUpdateType(bool isCancel)
        {
            // A category must be selected (index 0 or higher), the content must be non-empty, and
            // it must not contain a double quote.
            UIUtils.CheckError((Form.ddpusercode.SelectedIndex < 0), "请输入摘要类别。");
            UIUtils.CheckError(string.IsNullOrEmpty(Convert.ToString(Form.edtFullName.Value)), "请输入摘要内容。");
            UIUtils.CheckError(CommonFunc.CheckSpecialChar("\"", Form.edtFullName.Value.ToString()),
                                   string.Format("摘要内容不能包含以下特殊字符:\n{0}。 ", "\""));
            // Convert.ToString turns a null pinyin or user code into an empty string. The
            // callback's bool is not read, and an add reports an empty new id.
            Service.SType(typeId, Form.ddpusercode.Value.ToString(), edtFullName.Value.ToString(), Convert.ToString(edtNamePY.Value), Convert.ToString(edtUserCode.Value), cmode, delegate(bool resultAdd)
             {
                 if (isAdd)
                 {
                     OnUpdateListAfterAddk(isAddChild, "");
                     Form.DoOk();
                 }
                 else
                 {
                     OnUpdateListAfterModifyK();
                     Form.DoOk();
                 }

             });
        }


        /// <summary>
        /// 输入名称
        /// </summary>
        internal void DoAbstractLostFocus(object sender, EventArgs e)
        {
            // Fills the pinyin only when it is empty; content longer than 50 characters uses the
            // overload that takes 50 as an extra argument.
            if (edtNamePY.Value == null || edtNamePY.Value.ToString() == "")
            {
                if (edtFullName.Value.ToString().Length > 50)
                    edtNamePY.Value = edtFullName.Value.ToString().Trim().GetPinyinCode(false, 50);
                else
                    edtNamePY.Value = edtFullName.Value.ToString().Trim().GetPinyinCode();
            }
        }

        internal void OnListItemRendering(object sender, ListItemRenderingEventArgs e)
        {
            // Cuts list text to its first 20 characters, e.g. a 25-character entry shows 20.
            if (e.Text.Length > 20)
                e.Text = e.Text.Substring(0, 20);
        }

        /// <summary>
        /// Declared without override, so it hides the base DoCancel: it cancels the form directly
        /// and never sets isEnabled.
        /// </summary>
        internal void DoCancel(object sender, EventArgs e)
        {
            Form.DoCancel();
        }
    }

}
