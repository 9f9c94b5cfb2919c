/*
 * Runs the add and edit dialog for a settlement method record. Initialize reads the record id,
 * parent id, mode, add-child flag and copy flag from the page parameters, and in Update mode it
 * loads the record into the form asynchronously. UpdateAdd validates the input, fills a blank
 * pinyin code, and then inserts or updates through the service. It raises OnUpdateListAfterAdd or
 * OnUpdateListAfterModify so the owning list can refresh. The isEnabled flag ties the buttons to
 * closing: DoCancel sets it so DoClosing asks whether to save, and the OK and close buttons clear
 * it.
 */
using System;
using System.Collections.Generic;

using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using CommonServer.BaseTypeInfo.Proxy;
using ClientCommonLibrary.Common;

namespace CommonClient.BaseTypeInfo
{
    public class JtypeInfoAction : PageAction<JtypeInfoForm, JtypeInfoServiceProxy>
    {
        string typeId;
        string parId;
        bool isCopy;
        private bool isEnabled = false; //点击取消，是否弹出窗体
        private List<BaseSelectOption> selectOptions = new List<BaseSelectOption> { BaseSelectOption.Cancel };
        /// <summary>
        /// Set from the "cMode" page parameter; UpdateAdd inserts in Add mode and updates in any
        /// other mode.
        /// </summary>
        OperationMode operateMode;
        /// <summary>
        /// Chooses the parent id sent on insert: true sends typeId, false sends parId.
        /// </summary>
        bool isAddChild;

        public JtypeInfoAction(JtypeInfoForm form)
            : base(form)
        {
        }

        public JtypeInfoAction()
        {
        }

        protected override JtypeInfoForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<JtypeInfoForm>("BaseTypeInfo/JtypeInfo.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            HashObject pageParams = (HashObject)this.PageParams;
            typeId = pageParams.GetValue<string>("typeId");
            parId = pageParams.GetValue<string>("parId");
            operateMode = pageParams.GetValue<OperationMode>("cMode");
            isAddChild = pageParams.GetValue<bool>("isAddChild");
            // Defaults to false when "IsCopy" is absent.
            isCopy = PageParams.GetValue<bool>("IsCopy", false); // 格式刷过来的值

            if (operateMode == OperationMode.Update)
            {
                // Only Update loads data. The load is asynchronous, so DataSource is filled when
                // the callback runs, after Initialize has returned.
                Service.GetJtypeList(typeId, delegate(IHashObject result)
                {
                    Form.DataSource = (HashObject)result;
                });
            }

            Form.Focus();
        }

        #region 一些事件


        /// <summary>
        /// Raised after a successful insert with the add-child flag and the new id.
        /// </summary>
        public event UpdateListAfterAddEventHandler OnUpdateListAfterAdd;

        public event UpdateListAfterModifyEventHandler OnUpdateListAfterModify;


        #endregion

        #region 私有方法

        /// <summary>
        /// isCancel is true only when the save comes from the closing prompt, and then a successful
        /// insert also closes the form.
        /// </summary>
        private void UpdateAdd(bool isCancel)
        {
            //先非空验证
            UIUtils.CheckError(Form.txtFullName.Text.Trim() == "", "结算方式全名不能为空。");
            //不能包含以下特殊字符'，‘，“，%，&等
            string specialChar = "(,%,),&,`,;,\',\"";
            // Checks both the user code and the full name against the same character list and
            // reports one shared message.
            UIUtils.CheckError(
                CommonFunc.CheckSpecialChar(specialChar, this.Form.txtUserCode.Text)
                ||
                CommonFunc.CheckSpecialChar(specialChar, this.Form.txtFullName.Text),
                string.Format("编号和全名均不能包含以下特殊字符:\n{0}。 ", specialChar));
            if (Form.txtNamePY.Text.Trim() == "")
                GetNamePY();

            //收集数据
            IHashObject hash = new HashObject();
            hash = Form.SaveData();
            //添加
            if (operateMode == OperationMode.Add)
            {
                Service.InsertJtypeInfo(hash, (isAddChild ? typeId : parId), delegate(IHashObject result)
                {

                    // The null check is needed because the event may have no subscribers.
                    if (OnUpdateListAfterAdd != null)
                        OnUpdateListAfterAdd(isAddChild, result.GetValue<string>("NewTypeID"));

                    // A copy keeps the entered values and clears only the pinyin code and user
                    // code, while a normal add resets the whole form for the next entry.
                    if (isCopy)//是格式刷，清除名称及编号后，再赋值
                    {
                        Form.txtNamePY.Text = "";
                        Form.txtUserCode.Text = "";
                    }
                    else
                    {
                        //清空
                        CommonFunc.InitBasicFormData(this.Form);
                    }
                    if (isCancel)
                        Form.DoOk();
                });
            }
            //修改
            else
            {
                Service.UpdateJtypeInfo(hash, typeId, delegate(int result)
                {
                    // Invalidates the cached "jtype" entry for typeId before notifying the list,
                    // then always closes the form.
                    Galbenia.Windows.Common.XWClientBaseInfoCache.InvalidateBaseInfoCache("jtype", typeId);
                    if (OnUpdateListAfterModify != null)
                        OnUpdateListAfterModify();
                    Form.DoOk();
                });
            }
        }
        #endregion
        #region 界面事件上
        #region 按钮事件
        /// <summary>
        /// 确定保存
        /// </summary>
        internal void btnOkClick(object sender, System.EventArgs e)
        {
            // Clears the flag so the form closes without a prompt, then saves and leaves the form
            // open after an insert.
            isEnabled = false;
            UpdateAdd(false);
        }

        /// <summary>
        /// 全名输入框失去焦点
        /// </summary>
        internal void OnFullNameLostFocus(object sender, System.EventArgs e)
        {
            // Overwrites the pinyin code every time the full name loses focus, including codes the
            // user typed.
            GetNamePY();
        }

        /// <summary>
        /// 自动获取拼音
        /// </summary>
        private void GetNamePY()
        {
            Form.txtNamePY.Text = Carpa.Common.StringUtils.GetPinyinCode(Form.txtFullName.Text.Trim());
        }

        internal void DoClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.isEnabled)
            {
                // The close is cancelled first and only happens later through the save callback or
                // the explicit Close in the else branch.
                e.Cancel = true;//先截取关闭动作
                Galbenia.Windows.Common.MessageBox.Confirm("是否保存才编辑的基础资料？如果是请按[确定]按钮进行保存操作；如果不是请按[取消]按钮退出本模块。"
                    , delegate(bool isOk)
                    {
                        if (isOk)
                        {
                            // The form is closed by the save callback, not here.
                            UpdateAdd(true);
                            isEnabled = false;
                        }
                        else
                        {
                            // The flag is cleared first, so this close passes through DoClosing
                            // without prompting again.
                            isEnabled = false;
                            this.Form.Close();//再关闭
                        }
                    });
            }
        }

        internal void DoCancel(object sender, System.EventArgs e)
        {
            // Only raises the flag; the save prompt appears in DoClosing when the form then tries
            // to close.
            isEnabled = true;
        }

        internal void DoLoaded(object sender, System.EventArgs e)
        {
            //清空
            if (operateMode != OperationMode.Update)
            {
                Form.txtNamePY.Text = "";
                Form.txtUserCode.Text = "";
            }
        }

        internal void DoCloseClick(object sender, System.EventArgs e)
        {
            // Clears the flag so closing through this button skips the save prompt.
            isEnabled = false;
        }
        #endregion

        #endregion
    }
}
