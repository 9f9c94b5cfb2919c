/*
 * Drives the edit dialog for a process record. Initialize reads the type id, parent id, operation
 * mode and add-child flag from the page parameters and, in Add mode, prefills the next user code.
 * Outside Add and Copy modes it also fills the QR code payload. Saving validates the name fields,
 * then calls the service with "A" or "M". An add raises OnUpdateListAfterAdd and resets the form
 * for another entry, while a modify invalidates two cache entries, raises OnUpdateListAfterModify
 * and closes. The unit salary captured at load is compared on save, and the isEnabled flag set by
 * DoCancel makes DoClosing ask whether to save first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

using Carpa;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;

using CommonServer;
using CommonServer.BaseTypeInfo.Proxy;
using ClientCommonLibrary;
using ClientCommonLibrary.Common;
using CommonClient.Common;

using MessageBox = Galbenia.Windows.Common.MessageBox;

/// <summary>
/// 工序资料文件说明
/// </summary>


namespace CommonClient.BaseTypeInfo
{
    /// <summary>
    /// 工序资料控制器。
    /// </summary>
    public class WPtypeInfoAction : PageAction<WPtypeInfoForm, WPtypeInfoServiceProxy>
    {
        /// <summary>
        /// 主列表项的 ID 。
        /// </summary>
        private string typeId;

        private string parId;

        private bool isCopy;

        public event UpdateListAfterAddEventHandler OnUpdateListAfterAdd;
        public event UpdateListAfterModifyEventHandler OnUpdateListAfterModify;

        private OperationMode operateMode;

        /// <summary>
        /// 该节点是否增加子节点
        /// </summary>
        private bool isAddChild;
        protected bool isEnabled = false;

        public WPtypeInfoAction(WPtypeInfoForm form)
            : base(form)
        {
        }

        public WPtypeInfoAction()
        {
        }

        protected override WPtypeInfoForm CreateForm()
        {
            return GamlReader.LoadForm<WPtypeInfoForm>("BaseTypeInfo/WPtypeInfo.gaml");
        }

        /// <summary>
        /// 初始化页面控件。
        /// </summary>
        public override void Initialize()
        {

            base.Initialize();
            HashObject ret = (HashObject)base.PageParams;

            typeId = ret.GetValue<string>("typeId");
            parId = ret.GetValue<string>("parId");
            operateMode = ret.GetValue<OperationMode>("cMode");
            isAddChild = ret.GetValue<bool>("isAddChild");
            // Passes the parent id; in Add mode GetNextUserCode uses typeId instead when a child
            // is being added, so the suggested code belongs to the right level.
            GetNextUserCode(parId);

            Form.edtWGType.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Null };
            Form.edtWType.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Null };

            Form.btnPrint.IsVisible = PageParams.GetValue<bool>("hasPrint");
            isCopy = PageParams.GetValue<bool>("IsCopy", false);

            // In Add and Copy modes the QR button is left as loaded; otherwise it is enabled and
            // its data embeds the server code, the current database name and typeId.
            if (operateMode != OperationMode.Add && operateMode != OperationMode.Copy)
            {
                Form.btnQRCode.IsEnabled = true;
                Form.btnQRCode.QrCode.Data = string.Format("{{\"serverid\":\"{0}\",\"dbname\":\"{1}\",\"functype\"=\"gxtype\",\"typeid\"=\"{2}\"}}",
                     Service.GetServerUniqueCode(), GlobalStaticParams.CurrPubDbName, typeId);
            }
        }

        internal void btnOkClick(object sender, EventArgs e)
        {
            // Clearing the flag first means a close that follows this save is not intercepted by
            // DoClosing.
            isEnabled = false;
            SaveGXtype(false);
        }

        private void SaveGXtype(bool isCancel)
        {
            IHashObject hashParams = new HashObject();
            hashParams = Form.SaveData();

            // Both checks run on the form's text before any service call is made.
            UIUtils.CheckError(Form.txtFullName.Text.Trim() == "", "工序全名不能为空。");
            string charList = @"(,%,),&,`,;,',""";
            UIUtils.CheckError(CommonFunc.CheckSpecialChar(charList, Form.txtUserCode.Text)
                || CommonFunc.CheckSpecialChar(charList, Form.txtFullName.Text), string.Format("编号和全名均不能包含以下特殊字符:\n{0}。 ", charList));

            if (operateMode == OperationMode.Add)
            {
                // Adding a child makes the current node the parent: with typeId "T1" and
                // isAddChild true, parId becomes "T1" and the record is saved under it.
                if (isAddChild)
                    parId = typeId;
                Service.SaveGXtypeInfo(hashParams, parId, "A", delegate(IHashObject result)
                {
                    OnUpdateListAfterAdd(isAddChild, result.GetValue<string>("NewTypeID", ""));

                    // Either branch leaves isAddChild false, so after the first child is saved,
                    // later saves in this dialog add siblings under the parId set above.
                    isAddChild = isAddChild ? !isAddChild : isAddChild;
                    // Unless copying, the form is cleared for the next entry, and the next user
                    // code is then fetched for the same parent.
                    if (!isCopy)
                        CommonFunc.InitBasicFormData(Form);
                    GetNextUserCode(parId);

                    // isCancel is true only when saving from the closing prompt; only then does
                    // the form close after an add, while a plain OK keeps it open.
                    if (isCancel)
                        Form.DoOk();
                });
            }
            else
            {
                string message = "";
                // Both checks use the typeId page parameter; if both report use, the template
                // message is shown because it is assigned last.
                bool beUse1 = Service.CheckSalaryPiece(PageParams.GetValue<string>("typeId", "")) == 1;
                bool beUse2 = Service.CheckWorkOrderDetail(PageParams.GetValue<string>("typeId", "")) == 1;
                if (beUse1)
                    message = "该工序已经在计件工资中被使用。";
                if (beUse2)
                    message = "该工序已经在计件工资模板中被使用。";
                // The prompt appears only when the record is in use and the edited unit salary
                // differs from the value captured in DoFormLoaded; e.g. loaded 1.5 and edited to 2
                // asks, and declining puts 1.5 back in the box without saving.
                if((beUse1 || beUse2) && UnitSalary !=Convert.ToDouble(Form.edtUnitSalary.Text))
                {
                    string str = string.Format("{0}修改单位工资可能会导致数据不一致，确认修改吗？",message);
                    MessageBox.Confirm(str, (isOk) => {
                        if (isOk)
                            Service.SaveGXtypeInfo(hashParams, typeId, "M", (result) =>{

                                // Both the gxtype and gxtype2 cache entries for this id are
                                // dropped so later lookups do not use the old values.
                                XWClientBaseInfoCache.InvalidateBaseInfoCache("gxtype", typeId);
                                XWClientBaseInfoCache.InvalidateBaseInfoCache("gxtype2", typeId);
                                OnUpdateListAfterModify();
                                Form.DoOk();
                            });
                        else
                            Form.edtUnitSalary.Text = UnitSalary.ToString();
                    });
                }
                else
                    Service.SaveGXtypeInfo(hashParams, typeId, "M", delegate(IHashObject result)
                    {
                        XWClientBaseInfoCache.InvalidateBaseInfoCache("gxtype", typeId);
                        XWClientBaseInfoCache.InvalidateBaseInfoCache("gxtype2", typeId);
                        OnUpdateListAfterModify();
                        Form.DoOk();
                    });
            }
        }

        private void GetNextUserCode(string parId)
        {
            // The service is asked for the next code under typeId when adding a child, otherwise
            // under the given parent id, and the answer is written into txtUserCode when it
            // arrives.
            if (operateMode == OperationMode.Add)
                Service.GetNextUserCode(!isAddChild ? parId : typeId, (usercode) => { Form.txtUserCode.Text = usercode; });
        }

        internal void DoClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is intercepted only after DoCancel has set isEnabled; the close is
            // cancelled, and the flag is cleared in both answers so the next close goes through.
            if (isEnabled)
            {
                e.Cancel = true;
                string msg = "是否保存才编辑的基础资料？如果是请按[确定]按钮进行保存操作；如果不是请按[取消]按钮退出本模块。";
                MessageBox.Confirm(msg, delegate(bool isOk)
                {
                    if (isOk)
                    {
                        isEnabled = false;
                        SaveGXtype(true);
                    }
                    else
                    {
                        isEnabled = false;
                        Form.Close();
                    }
                });
            }
        }

        internal void DoCancel(object sender, EventArgs e)
        {
            isEnabled = true;
        }

        double UnitSalary;
        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // Stored with 4 decimal places as the baseline that SaveGXtype compares against in
            // modify mode.
            UnitSalary = Func.StringToDouble(Form.edtUnitSalary.Text, 4);
        }
    }
}
