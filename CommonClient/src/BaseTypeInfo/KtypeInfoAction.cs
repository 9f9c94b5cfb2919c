/*
 * Runs a warehouse info form through add, copy, edit and preview. Initialize binds the form's
 * controls to the shared base fields and applies page parameters. The OK button fills in blank
 * names, then SaveOrUpdateType validates and sends the record to Service.Ktype. Its callback takes
 * one of two paths. On add, it grants rights, raises the add event and resets the form for the
 * next entry. On modify, it clears the cache, raises the modify event and closes. Ticking Stop is
 * checked against position use on the server.
 */
using System;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using CommonServer.BaseTypeInfo;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls.Primitives;
using Carpa.Net;
using CommonServer.BaseTypeInfo.Proxy;

namespace CommonClient.BaseTypeInfo
{
    public class KtypeInfoAction : BaseSimpleInfoAction<KtypeInfoForm, KtypeInfoServiceProxy>
    {
        private IHashObject initialData;

        public KtypeInfoAction(KtypeInfoForm form) : base(form) { }
        public KtypeInfoAction() { }
        protected override KtypeInfoForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<KtypeInfoForm>("BaseTypeInfo/KtypeInfo.gaml");
        }
        public event UpdateSimpleListAfterAddEventHandler OnUpdateListAfterAddk;
        public event UpdateSimpleListAfterModifyEventHandler OnUpdateListAfterModifyK;
        /// <summary>
        /// The controls are stored in the base-class fields before base.Initialize() runs. After
        /// that, each mode or page flag adjusts the form: preview hides OK, BlankData unticks
        /// positions, add clears the short name, and PubVersion2 below 3680 disables the positions
        /// box.
        /// </summary>
        public override void Initialize()
        {
            edtComment = Form.edtComment;
            edtFullName = Form.edtFullName;
            edtNamePY = Form.edtNamePY;
            edtUserCode = Form.edtUserCode;
            ckbCopy = Form.ckbCopy;
            ckbStop = Form.ckbStop;
            base.Initialize();
            if (this.operateMode == OperationMode.PreviewEdit)
                Form.btnOK.IsVisible = false;

            this.initialData = new HashObject();
            this.initialData = PageParams.GetValue<HashObject>("baseData");
            if (PageParams.GetValue<bool>("BlankData"))
                Form.ckbEnPosition.IsChecked = false;
            if (this.isAdd)
                this.Form.edtName.Text = "";
            if (VersionSystem.PubVersion2 < 3680)
                Form.ckbEnPosition.IsEnabled = false;
            ckbCopy.IsChecked = PageParams.GetValue<bool>("IsCopy", false);
        }

        protected override void LoadQRCode(string typeid)
        {
            Form.btnQRCode.IsEnabled = true;
            // The doubled braces in the format string produce literal braces. With typeid "00001",
            // Data becomes a brace-wrapped text holding the server code, the current database
            // name, functype ktype and typeid 00001.
            Form.btnQRCode.QrCode.Data = string.Format("{{\"serverid\":\"{0}\",\"dbname\":\"{1}\",\"functype\"=\"ktype\",\"typeid\"=\"{2}\"}}", Service.GetServerUniqueCode(), GlobalStaticParams.CurrPubDbName, typeid);
        }
        /// <summary>
        /// Blank pinyin and short-name fields are filled from the trimmed full name. The save then
        /// runs with isCancel false, so after an add the form stays open for the next entry.
        /// </summary>
        internal void btnOKClick(object sender, EventArgs e)
        {
            this.isEnabled = false;
            if (string.IsNullOrEmpty(edtNamePY.Text))
                edtNamePY.Text = Carpa.Common.StringUtils.GetPinyinCode(edtFullName.Text.ToString().Trim());
            if (string.IsNullOrEmpty(Form.edtName.Text))
                Form.edtName.Text = Form.edtFullName.Text.ToString().Trim();
            this.SaveOrUpdateType(false);
        }
        /// <summary>
        /// Runs on every focus loss, so any pinyin code typed earlier is overwritten.
        /// </summary>
        internal void FullNameLostFocus(object sender, EventArgs e)
        {
            edtNamePY.Text = Carpa.Common.StringUtils.GetPinyinCode(edtFullName.Text.ToString().Trim());
        }

        protected override void SaveOrUpdateType(bool isCancel)
        {
            // A user code containing '~' is rejected here, before the name checks and the
            // special-character check run.
            UIUtils.CheckError(Form.edtUserCode.Text.IndexOf('~') >= 0, "仓库编号不能包含‘~’字符。");
            this.Check("仓库全名");//检验用户编码，全名，，
            this.BaseCheckSpecialChar(this.edtUserCode.Text, this.edtFullName.Text);//检验特殊字符
            // When adding a child, the current record becomes the parent of the new one.
            if (isAddChild) parid = typeId;

            Service.Ktype(
                typeId
                , parid
                , edtUserCode.Value.ToString()
                , edtFullName.Value.ToString()
                , Form.edtName.Value.ToString()
                , edtNamePY.Value.ToString()
                , edtComment.Value.ToString()
                , ckbStop.IsChecked
                , isAdd
                , Form.ckbEnPosition.IsChecked
                , result =>
                {
                    if (isAdd)
                    {
                        // A non-negative result means the add succeeded. In that case the add
                        // event waits until SetBaseRight finishes for the new id. Otherwise the
                        // event fires at once, with "" when the result carries no @NewTypeID.
                        if (result.GetValue<int>("result") >= 0)
                        {
                            new SetRightGroupAction().SetBaseRight("K", result.GetValue<string>("@NewTypeID"),
                                () =>
                                {
                                    if (OnUpdateListAfterAddk != null)
                                        OnUpdateListAfterAddk(isAddChild, result.GetValue<string>("@NewTypeID", ""));

                                }
                                );
                        }
                        else
                        {
                            if (OnUpdateListAfterAddk != null)
                                OnUpdateListAfterAddk(isAddChild, result.GetValue<string>("@NewTypeID", ""));
                        }

                        if (Form.ckbCopy.IsChecked)
                        {
                            // The ternary always gives false: true becomes !true and false stays
                            // false. So copying never keeps adding children. The next record is
                            // then prepared under the same parent, and only the short name is
                            // cleared.
                            isAddChild = isAddChild ? !isAddChild : isAddChild; CopyToNextDType(parid); IsCopyInfo(Form.ckbCopy.IsChecked);
                            Form.edtName.Text = "";
                        }
                        else
                        {
                            // Without copy, the form data is reset before the next record is
                            // prepared under the same parent.
                            InitBasicFormData();
                            CopyToNextDType(parid);
                        }
                        // Only a save called with isCancel true closes the form after an add.
                        if (isCancel)
                            Form.DoOk();
                    }
                    else
                    {
                        // The cached "stock" entry for this id is invalidated so later reads fetch
                        // the edited record.
                        XWClientBaseInfoCache.InvalidateBaseInfoCache("stock", typeId);
                        if (OnUpdateListAfterModifyK != null)
                            OnUpdateListAfterModifyK();
                        Form.DoOk();
                    }
                }
                );
        }

        internal void DoStopClick(object sender, EventArgs e)
        {
            // Only a tick (box now checked) outside View mode is checked against positions;
            // unticking or View mode keeps the box as clicked.
            if (!Form.ckbStop.IsChecked || operateMode == OperationMode.View)
                return;
            // In Add mode the record has no id yet, so "00000" is checked; otherwise typeId.
            var id = (operateMode == OperationMode.Add ? "00000" : typeId);
            // The reply arrives asynchronously. If the id is used by positions, the box is
            // unticked only once the message is dismissed; otherwise the tick is kept.
            Service.IsUsedInPosition(id, result =>
            {
                if (result)
                    MessageBox.Show(string.Format("仓库[{0}]已被货位使用，不能停用。", Form.edtFullName.Text), () => { Form.ckbStop.IsChecked = false; });
                else
                    Form.ckbStop.IsChecked = true;
            });
        }

        /// <summary>
        /// The data is fetched on the calling thread, and only the DataSource assignment is
        /// marshalled to the form's dispatcher.
        /// </summary>
        public override void LoadBaseData(string typeId)
        {
            var result = this.Service.GetKtypeInfo(typeId);
            this.Form.Dispatcher.BeginInvoke(() =>
            {
                Form.DataSource = result;
            });
        }
        /// <summary>
        /// isEnabled follows the OK button, so in preview, where OK is hidden, it becomes false.
        /// </summary>
        public override void DoCancel(object sender, EventArgs e)
        {
            isEnabled = Form.btnOK.IsVisible;
        }

    }
}
