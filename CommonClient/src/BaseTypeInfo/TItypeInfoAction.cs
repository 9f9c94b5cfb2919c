/*
 * Drives the form for adding, viewing and editing one inspection-item record. Initialize points
 * the base class's shared edit fields at this form's controls, reads the "IsCopy" and "baseData"
 * page parameters and applies default checkbox states for a new record. Saving, whether from the
 * OK button or a confirmed close, fills in the short name and pinyin, validates the input and
 * sends the array built by GetParm to Service.TIType. The save callback then either raises the
 * after-add event and prepares the form for the next entry, or invalidates the cache, raises the
 * after-modify event and closes. The isEnabled flag decides whether closing is intercepted with a
 * save prompt, and checkbox handlers ask the service before letting the user untick a usage or
 * stop an item that reports already use.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonServer.BaseTypeInfo.Proxy;
using Control = Galbenia.Windows.Controls.Control;
using UIUtils = Galbenia.Windows.Common.UIUtils;

namespace CommonClient.BaseTypeInfo
{
    public class TItypeInfoAction : BaseSimpleInfoAction<TItypeInfoForm, TItypeInfoServiceProxy>
    {
        /// <summary>
        /// Backing delegate for OnUpdateListAfterAddk. After a successful add it is invoked with
        /// isAddChild and the new id from the server result, which is "" when the result has no
        /// "NewTypeID".
        /// </summary>
        private UpdateSimpleListAfterAddEventHandler th;
        /// <summary>
        /// Backing delegate for OnUpdateListAfterModifyK, invoked with no arguments after a
        /// successful edit.
        /// </summary>
        private UpdateSimpleListAfterModifyEventHandler ti;
        /// <summary>
        /// Set in Initialize to the "baseData" page parameter, or to an empty HashObject when that
        /// parameter is absent, so it is never null afterwards. InitForm reads only its Count.
        /// </summary>
        private IHashObject initialData;

        public TItypeInfoAction(TItypeInfoForm form)
            : base(form)
        {
        }

        public TItypeInfoAction()
        {
        }

        protected override TItypeInfoForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<TItypeInfoForm>("BaseTypeInfo/TItypeInfo.gaml");
        }

        /// <summary>
        /// Subscribing and unsubscribing do not take a lock. Each accessor reads th, builds the
        /// combined or reduced delegate, and CompareExchange stores it only if th still equals that
        /// snapshot. If another thread changed th in between, the loop retries with the newer
        /// value, so no concurrent subscription is lost.
        /// </summary>
        public event UpdateSimpleListAfterAddEventHandler OnUpdateListAfterAddk
        {
            add
            {
                UpdateSimpleListAfterAddEventHandler listAfterAddEventHandler = th;
                UpdateSimpleListAfterAddEventHandler comparand;
                do
                {
                    comparand = listAfterAddEventHandler;
                    listAfterAddEventHandler = System.Threading.Interlocked.CompareExchange(ref th, (UpdateSimpleListAfterAddEventHandler)Delegate.Combine(comparand, value), comparand);
                } while (listAfterAddEventHandler != comparand);
            }
            remove
            {
                UpdateSimpleListAfterAddEventHandler listAfterAddEventHandler = th;
                UpdateSimpleListAfterAddEventHandler comparand;
                do
                {
                    comparand = listAfterAddEventHandler;
                    listAfterAddEventHandler = System.Threading.Interlocked.CompareExchange(ref th, (UpdateSimpleListAfterAddEventHandler)Delegate.Remove(comparand, value), comparand);
                } while (listAfterAddEventHandler != comparand);
            }
        }

        /// <summary>
        /// Uses the same compare-and-swap retry loop as OnUpdateListAfterAddk, applied to ti.
        /// </summary>
        public event UpdateSimpleListAfterModifyEventHandler OnUpdateListAfterModifyK
        {
            add
            {
                UpdateSimpleListAfterModifyEventHandler listAfterModifyEventHandler = ti;
                UpdateSimpleListAfterModifyEventHandler comparand;
                do
                {
                    comparand = listAfterModifyEventHandler;
                    listAfterModifyEventHandler = System.Threading.Interlocked.CompareExchange(ref ti, (UpdateSimpleListAfterModifyEventHandler)Delegate.Combine(comparand, value), comparand);
                } while (listAfterModifyEventHandler != comparand);
            }
            remove
            {
                UpdateSimpleListAfterModifyEventHandler listAfterModifyEventHandler = ti;
                UpdateSimpleListAfterModifyEventHandler comparand;
                do
                {
                    comparand = listAfterModifyEventHandler;
                    listAfterModifyEventHandler = System.Threading.Interlocked.CompareExchange(ref ti, (UpdateSimpleListAfterModifyEventHandler)Delegate.Remove(comparand, value), comparand);
                } while (listAfterModifyEventHandler != comparand);
            }
        }

        public override void Initialize()
        {
            // The base class's edit fields are bound to this form's controls before
            // base.Initialize runs, so they are set by the time it executes.
            edtComment = Form.edtComment;
            edtFullName = Form.edtFullName;
            edtUserCode = Form.edtUserCode;
            edtNamePY = Form.edtNamePY;
            ckbCopy = Form.ckbCopy;
            ckbStop = Form.ckbStop;
            base.Initialize();
            // In View mode the OK button is hidden, so BtnOKClick cannot start a save.
            if (operateMode == OperationMode.View)
                Form.btnOK.IsVisible = false;
            Form.ckbCopy.IsChecked = PageParams.GetValue("IsCopy", false);

            // When no "baseData" is passed, the empty object makes initialData.Count zero, and
            // InitForm then applies its default checkboxes.
            initialData = PageParams.GetValue<HashObject>("baseData") == null ? new HashObject() : PageParams.GetValue<HashObject>("baseData");
            InitForm();
            SetXWSelectorSelectOptions(Form.edtEtype, new List<BaseSelectOption> { BaseSelectOption.AllSelector, BaseSelectOption.Query });
        }

        #region init form data
        /// <summary>
        /// Acts only in Add mode. The name is always cleared, while the usage checkboxes are
        /// defaulted only when no base data came in. Purchase is always ticked, and produce and
        /// consign are ticked only when ServerContext["IsGM"] is true. That value is unboxed with a
        /// direct bool cast, so it must be present and hold a bool.
        /// </summary>
        private void InitForm()
        {
            if (operateMode == OperationMode.Add)
            {
                Form.edtName.Text = "";
                if (initialData.Count == 0)
                {
                    Form.chkBuy.IsChecked = true;
                    if ((bool)ServerContext["IsGM"])
                    {
                        Form.chkProduce.IsChecked = true;
                        Form.chkConsign.IsChecked = true;
                    }
                    else
                    {
                        Form.chkProduce.IsChecked = false;
                        Form.chkConsign.IsChecked = false;
                    }
                }
            }
        }

        public override void LoadBaseData(string typeId)
        {
            // The form's DataSource is assigned in the callback, so it stays unchanged until the
            // service answers.
            Service.GetTestItemByID(typeId, result =>
            {
                Form.DataSource = result;
            });
        }
        #endregion

        #region complete code before save
        internal void FullNameLostFocus(object sender, EventArgs e)
        {
            DoFullNameLostFocus(sender, e);
        }

        internal void BtnOKClick(object sender, EventArgs e)
        {
            // isEnabled is cleared before validating and saving, so a later close of the form is
            // not intercepted by DoClosing's save prompt.
            isEnabled = false;
            // The pinyin and short name are filled in first so that the checks and GetParm see the
            // completed values.
            SetNamePyBeforeSave();
            SetNameBeforeSave();
            Check("检验项目全名");
            BaseCheckSpecialChar(edtUserCode.Text, edtFullName.Text);
            string chaOfnoStan = "(,%,),&,`,;,',\"";
            UIUtils.CheckError(CommonFunc.CheckSpecialChar(chaOfnoStan, Form.edtStandard.Text.Trim()),
                               string.Format("检验标准不能包含以下特殊字符:\n{0}。 ", chaOfnoStan));
            // Passing false means that after an add the form stays open for the next entry.
            SaveOrUpdateType(false);
        }

        /// <summary>
        /// A blank or whitespace-only short name is replaced by the trimmed full name, cut to 15
        /// characters. A 20-character full name gives its first 15 characters, and a 10-character
        /// one is copied whole.
        /// </summary>
        private void SetNameBeforeSave()
        {
            if (Form.edtName.Text.Trim() == string.Empty)
                Form.edtName.Text = Form.edtFullName.Text.Trim().Length <= 15 ? Form.edtFullName.Text.Trim() : Form.edtFullName.Text.Trim().Substring(0, 15);
        }

        /// <summary>
        /// isCancel is true only when the save comes from DoClosing. In that case, after an add the
        /// form also closes through DoOk. After an edit the form closes regardless of isCancel.
        /// </summary>
        protected override void SaveOrUpdateType(bool isCancel)
        {
            object[] data = GetParm();
            Service.TIType(data, isAdd, resultAdd =>
            {
                if (isAdd)
                {
                    if (th != null)
                        th(isAddChild, resultAdd.GetValue("NewTypeID", ""));
                    if (Form.ckbCopy.IsChecked == true)
                    {
                        //控制中添加子节点为true和同级别下添加项目信息时为false
                        isAddChild = isAddChild ? !isAddChild : isAddChild;
                        CopyToNextDType(parid);
                        Form.edtNamePY.Text = "";
                        Form.edtName.Text = "";
                    }
                    else
                    {
                        // Without copy, the form is reset, then CopyToNextDType is called with
                        // parid for a same-level add or with typeId for a child add.
                        InitBasicFormData();
                        if (isAddChild == false)
                            CopyToNextDType(parid);
                        else
                            CopyToNextDType(typeId);//添加子节点时(在链接界面弹出后，拷贝界面没有选中时)带入添加父节点的全名
                    }
                    Form.edtUserCode.Focus();
                    if (isCancel)
                        Form.DoOk();
                }
                else
                {
                    // The cached "titype" entry for typeId is dropped after an edit, so later
                    // reads do not show the old values.
                    XWClientBaseInfoCache.InvalidateBaseInfoCache("titype", typeId);
                    if (ti != null)
                        ti();
                    Form.DoOk();
                }
            });
        }

        /// <summary>
        /// For a child add, parid is overwritten with typeId, so the selected node becomes the
        /// parent. An add builds 13 slots, with the parent id in slot 0 and "" in slot 12. An edit
        /// builds 12 slots, with its own typeId in slot 0. Slots 1 to 11 carry the same fields in
        /// both cases.
        /// </summary>
        private object[] GetParm()
        {
            if (isAddChild) parid = typeId;
            object[] data;
            if (isAdd)
            {
                data = new object[13];
                data[0] = parid;
                data[12] = "";
            }
            else
            {
                data = new object[12];
                data[0] = typeId;
            }
            data[1] = Form.edtFullName.Value;
            data[2] = Form.edtName.Value;
            data[3] = Form.edtUserCode.Value;
            data[4] = Form.edtComment.Value;
            data[5] = Form.edtNamePY.Value;
            data[6] = Form.edtEtype.Value;
            // Carriage returns become spaces, so "a\r\nb" is sent as "a \nb".
            data[7] = Form.edtStandard.Value.ToString().Replace("\r", " ");
            // Unlike InitForm's cast, Convert.ToBoolean turns a missing (null) value into false.
            // When the result is false, the three usage flags are all sent as true, whatever the
            // checkboxes show.
            bool isGM = Convert.ToBoolean(ServerContext["IsGM"]);
            data[8] = isGM ? Form.chkBuy.IsChecked : true;
            data[9] = isGM ? Form.chkProduce.IsChecked : true;
            data[10] = isGM ? Form.chkConsign.IsChecked : true;
            data[11] = Form.ckbStop.Value;

            return data;
        }

        /// <summary>
        /// Acts only when stop is being ticked in Edit mode. Each report type that already uses the
        /// item raises its own yes/no question. Answer index 0, the first button, keeps stop
        /// ticked, and any other answer unticks it. Produce and consign usage are checked only when
        /// CommonFunc.IsGM() is true, so up to three questions can appear, and each answer
        /// overwrites the checkbox.
        /// </summary>
        internal void DoStopClick(object sender, EventArgs e)
        {
            if (Form.ckbStop.IsChecked && operateMode == OperationMode.Edit)
            {
                if (Service.CheckIsUsedInBuy(typeId))
                {
                    string rep1 = string.Format("检验项目[{0}]在采购检验报告中被使用，是否停用？", Form.edtFullName.Text);
                    MessageBox.Ask(rep1, new[] { " 是 ", " 否 "}, result => Form.ckbStop.IsChecked = result == 0);
                }
                if (CommonFunc.IsGM())
                {
                    if (Service.CheckIsUsedInProduce(typeId))
                    {
                        string rep2 = string.Format("检验项目[{0}]在完工检验报告中被使用，是否停用？", Form.edtFullName.Text);
                        MessageBox.Ask(rep2, new[] { " 是 ", " 否 " }, result => Form.ckbStop.IsChecked = result == 0);
                    }
                    if (Service.CheckIsUsedInConsign(typeId))
                    {
                        string rep3 = string.Format("检验项目[{0}]在委外完工检验报告中被使用，是否停用？", Form.edtFullName.Text);
                        MessageBox.Ask(rep3, new[] { " 是 ", " 否 " }, result => Form.ckbStop.IsChecked = result == 0);
                    }
                }
            }
        }
        #endregion

        public override void DoClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // When isEnabled is false the close proceeds untouched. Otherwise the close is
            // cancelled and the user is asked to confirm.
            if (isEnabled)
            {
                e.Cancel = true;
                string ask = "是否保存才编辑的基础资料？如果是请按[确定]按钮进行保存操作；如果不是请按[取消]按钮退出本模块。";
                MessageBox.Confirm(ask, isOk =>
                {
                    // isEnabled is cleared before either branch, so the Form.Close in the else
                    // branch is not intercepted again.
                    isEnabled = false;
                    if (isOk)
                    {
                        isEnabled = false;
                        SetNamePyBeforeSave();
                        SetNameBeforeSave();   
                        Check("检验项目全名");
                        BaseCheckSpecialChar(edtUserCode.Text, edtFullName.Text);
                        string chaOfnoStan = "(,%,),&,`,;,',\"";
                        UIUtils.CheckError(CommonFunc.CheckSpecialChar(chaOfnoStan, Form.edtStandard.Text.Trim()),
                                           string.Format("检验标准不能包含以下特殊字符:\n{0}。 ", chaOfnoStan));
                        // Runs the same steps as BtnOKClick, but passes true so that an add also
                        // closes the form after saving.
                        SaveOrUpdateType(true);
                    }
                    else
                        Form.Close();
                });
            }
        }

        public override void DoCancel(object sender, EventArgs e)
        {
            // The flag follows the OK button's visibility. In View mode, where OK is hidden, a
            // later close is not intercepted; otherwise the save prompt appears.
            isEnabled = Form.btnOK.IsVisible;
        }

        internal void chkBuyClick(object sender, EventArgs e)
        {
            // In Edit mode, unticking the purchase box is reverted, and a message shown, when the
            // service reports the item is used in purchase inspection reports. chkProduceClick and
            // chkConsignClick do the same for their own report types.
            if (!Form.chkBuy.IsChecked && operateMode == OperationMode.Edit)
                if (Service.CheckIsUsedInBuy(typeId))
                {
                    MessageBox.Show(string.Format("检验项目[{0}]在采购检验报告中被使用，不允许取消。", Form.edtFullName.Text));
                    Form.chkBuy.IsChecked = true;
                }
        }

        internal void chkProduceClick(object sender, EventArgs e)
        {
            if (!Form.chkProduce.IsChecked && operateMode == OperationMode.Edit)
                if (Service.CheckIsUsedInProduce(typeId))
                {
                    MessageBox.Show(string.Format("检验项目[{0}]在完工检验报告中被使用，不允许取消。", Form.edtFullName.Text));
                    Form.chkProduce.IsChecked = true;
                }
        }

        internal void chkConsignClick(object sender, EventArgs e)
        {
            if (!Form.chkConsign.IsChecked && operateMode == OperationMode.Edit)
                if (Service.CheckIsUsedInConsign(typeId))
                {
                    MessageBox.Show(string.Format("检验项目[{0}]在委外完工检验报告中被使用，不允许取消。", Form.edtFullName.Text));
                    Form.chkConsign.IsChecked = true;
                }
        }

        internal void DoStandardEnterPress(object sender, EnterPressEventArgs e)
        {
            // The Enter press in the standard box is cancelled and focus moves to the comment box
            // instead.
            e.Cancel = true;
            Form.edtComment.Focus();
        }
    }
}
