/*
 * Drives an add-or-edit dialog for a money-stream type record. Initialize reads the operation mode
 * from the page parameters. The OK click validates the code and name, then sends the form's saved
 * data to either the insert or the update service call. Each service callback raises one of two
 * events so a listing can refresh, then closes the dialog or refreshes it. The direction selector
 * is set on form load from the "direction" page parameter. Initialize must run before OK is
 * clicked, because operateMode is assigned there.
 */
using System;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.Report.Proxy;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using Carpa.Net;
using Carpa.Common;

namespace IndustryTradeClient.FAManage.Report
{
    public class EMoneyStreamTypeInfoAction : PageAction<EMoneyStreamTypeInfoForm, EMoneyStreamTypeInfoServiceProxy>
    {

        public delegate void UpdateAfterAddEventHandler();//更新后事件托管类型

        /// <summary>
        /// 界面刷新事件。
        /// </summary>
        public event UpdateAfterAddEventHandler OnUpdateListAfterAdd;

        public delegate void UpdateAfterModifyEventHandler();//更新后事件托管类型

        /// <summary>
        /// 界面刷新事件。
        /// </summary>
        public event UpdateAfterModifyEventHandler OnUpdateListAfterModify;
        /// <summary>
        /// Taken from the "cMode" page parameter in Initialize; Add routes saves to insert, and any
        /// other mode routes them to update.
        /// </summary>
        protected OperationMode operateMode; //操作模式

        public override void Initialize()
        {
            base.Initialize();

            // The cast assumes PageParams holds a HashObject.
            HashObject pageParams = (HashObject)PageParams;
            operateMode = pageParams.GetValue<OperationMode>("cMode");
            Form.edtDirectionName.DefaultSelIndex0 = true;
        }

        internal void DoOkClick(object sender, EventArgs e)
        {
            // Always passes false, so after a successful add the form is refreshed rather than
            // closed.
            SaveOrUpdateEMoneyStreamTypeInfo(false);
        }

        protected void SaveOrUpdateEMoneyStreamTypeInfo(bool isCancel)
        {
            // Validation runs before either service call is made.
            CheckUsercode(Form.edtUserCode.Text, Form.edtName.Text);
            if (operateMode == OperationMode.Add)//新增
            {
                AddEMoneyStreamTypeInfo(isCancel);
            }
            else//更新
            {
                UpdateEMoneyStreamTypeInfo();
            }
        }

        private void UpdateEMoneyStreamTypeInfo()
        {
            IHashObject inputArgs = new HashObject();
            inputArgs = Form.SaveData();
            // Edits always close the dialog after raising the modify event, unlike adds, where
            // closing depends on isCancel.
            Service.UpdateEMoneyStreamTypeInfo(inputArgs, () =>
            {
                CellOnUpdateListAfterModify();
                Form.DoOk();
            });
        }

        private void AddEMoneyStreamTypeInfo(bool isCancel)
        {
            IHashObject inputArgs;
            inputArgs = new HashObject();
            inputArgs = Form.SaveData();
            Service.InsertEMoneyStreamTypeInfo(inputArgs, () =>
            {
                CellOnUpdateListAfterAdd();
                // True closes the dialog; false keeps it open and refreshes it.
                if (isCancel)
                {
                    Form.DoOk();
                }
                else
                {
                    Form.Refresh();
                }
            });
        }

        /// <summary>
        /// 委托引发刷新界面事件。
        /// </summary>
        private void CellOnUpdateListAfterAdd()
        {
            // The null check skips raising the event when nothing is subscribed.
            if (OnUpdateListAfterAdd != null)
            {
                OnUpdateListAfterAdd();
            }
        }

        /// <summary>
        /// 委托引发刷新界面事件。
        /// </summary>
        private void CellOnUpdateListAfterModify()
        {
            // Same pattern as the add event; raised only from the update callback.
            if (OnUpdateListAfterModify != null)
            {
                OnUpdateListAfterModify();
            }
        }
        /// <summary>
        /// For example, "01" and "0102" meet the length rules, "1" fails for being under two
        /// characters and "012" for odd length; strings holding '.', '-' or ',' are rejected even
        /// where IsDecimal would accept them.
        /// </summary>
        private void CheckUsercode(string userCode, string name)
        {
            // Both values are trimmed first, so surrounding spaces neither count toward the code
            // length nor make a blank name non-empty.
            userCode = userCode.Trim();
            name = name.Trim();
            UIUtils.CheckError(userCode.Length < 2, "项目编码最少为两位。");
            UIUtils.CheckError(userCode.Length % 2 == 1, "项目编码的位数应为偶数。");
            UIUtils.CheckError(!NumberUtils.IsDecimal(userCode), "项目编码必须全部为数字。");
            UIUtils.CheckError(userCode.Contains("."), "项目编码必须全部为数字。");
            UIUtils.CheckError(userCode.Contains("-"), "项目编码必须全部为数字。");
            UIUtils.CheckError(userCode.Contains(","), "项目编码必须全部为数字。");
            UIUtils.CheckError(string.IsNullOrEmpty(name), "项目名称不能为空。");
        }
        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // A "direction" of 1 selects the second entry; any other value, including 0, selects
            // the first.
            if (PageParams.GetValue<int>("direction") == 1)
                Form.edtDirectionName.SelectedIndex = 1;
            else
                Form.edtDirectionName.SelectedIndex = 0;
        }
        public EMoneyStreamTypeInfoAction(EMoneyStreamTypeInfoForm form)
            : base(form)
        {
        }

        public EMoneyStreamTypeInfoAction()
        {
        }

        protected override EMoneyStreamTypeInfoForm CreateForm()
        {
            return GamlReader.LoadForm<EMoneyStreamTypeInfoForm>("FAManage/Report/EMoneyStreamTypeInfo.gaml");
        }
    }
}
