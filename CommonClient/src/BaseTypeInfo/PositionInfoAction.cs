/*
 * Drives the edit form for a position record that is saved through the service's EditPosition.
 * Initialize copies the form's editors into inherited fields, locks them all in Inspect mode and
 * fills the ktype dropdown. SaveOrUpdateType fills in defaults, sends every field to the service,
 * and then either notifies listeners through the two events or prepares the form for the next
 * entry. The isEnabled flag links the OK handler, the close prompt and the save path: clearing it
 * before saving or closing stops DoClosing from asking again. Dropdown filling and saving both
 * finish in service callbacks, so selection and refresh happen only after the server replies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using CommonServer.BaseTypeInfo.Proxy;
using Carpa.Collections;
using Carpa.Common;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;

namespace CommonClient.BaseTypeInfo
{
    public class PositionInfoAction : BaseSimpleInfoAction<PositionInfoForm, PositionInfoServiceProxy>
    {
        /// <summary>
        /// Raised after a successful add with two values: whether the record was added as a child,
        /// and the new id read from the reply's NewTypeID, or empty when that key is absent.
        /// </summary>
        public event UpdateSimpleListAfterAddEventHandler OnUpdateListAfterAddk;
        /// <summary>
        /// Raised after a successful modify, once the cache entry for this record has been
        /// invalidated.
        /// </summary>
        public event UpdateSimpleListAfterModifyEventHandler OnUpdateListAfterModifyK;
        public override void Initialize()
        {
            // Copies the form's editors into the inherited fields that the rest of this class,
            // such as SaveOrUpdateType, reads.
            this.edtComment = this.Form.edtComment;
            this.edtFullName = this.Form.edtFullName;
            this.edtNamePY = this.Form.edtNamePY;
            this.edtUserCode = this.Form.edtUserCode;
            this.ckbCopy = this.Form.ckbCopy;
            this.ckbStop = this.Form.ckbStop;
            
            base.Initialize();
            // A new record starts with an empty short name; SaveOrUpdateType fills it from the
            // full name if it is still empty.
            if (this.isAdd) { this.Form.edtName.Text = ""; }
            OperationMode mode = this.PageParams.GetValue<OperationMode>("cMode");
            // Inspect mode is view-only: every editor is read-only, both checkboxes are disabled
            // and OK is hidden, and DoClosing skips its save prompt in this mode.
            if (mode == OperationMode.Inspect)
            {
                this.edtUserCode.IsReadOnly = true;
                this.edtFullName.IsReadOnly = true;
                this.edtNamePY.IsReadOnly = true;
                this.Form.edtName.IsReadOnly = true;
                this.Form.ddpKtype.IsReadOnly = true;
                this.edtComment.IsReadOnly = true;
                this.ckbCopy.IsEnabled = false;
                this.ckbStop.IsEnabled = false;
                this.Form.btnOK.IsVisible = false;
            }
            
            // Fills the dropdown asynchronously, so the selection is set later in the service
            // callback, not here.
            this.LoadKtype();            
        }

        /// <summary>
        /// Enables the QR button and formats the server's unique code, the current database name
        /// and the record id into its data; the doubled braces in the format string produce literal
        /// braces.
        /// </summary>
        protected override void LoadQRCode(string typeid)
        {
            this.Form.btnQRCode.IsEnabled = true;
            this.Form.btnQRCode.QrCode.Data = string.Format("{{\"serverid\":\"{0}\",\"dbname\":\"{1}\",\"functype\"=\"position\",\"typeid\"=\"{2}\"}}", this.Service.GetServerUniqueCode(), GlobalStaticParams.CurrPubDbName, typeid);
        }

        /// <summary>
        /// Rebuilds the dropdown with a blank entry holding an empty HashObject at index 0.
        /// LocateKtype selects it for an empty id, and a save with it selected sends an empty
        /// ktypeid.
        /// </summary>
        private void LoadKtype()
        {
            Galbenia.Windows.Controls.ListItem item;
            this.Form.ddpKtype.Items.Clear();
            item = new ListItem();
            item.Value = new HashObject();
            item.Text = "";
            this.Form.ddpKtype.Items.Add(item);
            // The callback adds one item per returned row, labelled by kfullname, and then selects
            // the saved ktypeid. In Create mode it does so only when the copyId page parameter
            // differs from its default "00000"; in other modes it always does. A missing baseData
            // gives an empty id and so selects the blank entry.
            this.Service.GetKtypeInfo(delegate(IList result)
            {

                foreach (Carpa.Collections.IHashObject fhBaseData in result)
                {
                    item = new ListItem();
                    item.Value = fhBaseData;
                    item.Text = fhBaseData.GetValue<string>("kfullname");
                    this.Form.ddpKtype.Items.Add(item);
                }
                string tempKtypeId;
                if (this.operateMode == OperationMode.Create)
                {
                    if (this.PageParams.GetValue<string>("copyId", "00000") != "00000")
                    {
                        tempKtypeId = this.PageParams.GetValue<IHashObject>("baseData") == null ? "" : this.PageParams.GetValue<IHashObject>("baseData").GetValue<string>("ktypeid", "");
                        this.LocateKtype(tempKtypeId);
                    }
                }
                else
                {
                    tempKtypeId = this.PageParams.GetValue<IHashObject>("baseData") == null ? "" : this.PageParams.GetValue<IHashObject>("baseData").GetValue<string>("ktypeid", "");
                    this.LocateKtype(tempKtypeId);
                }
            });
        }

        /// <summary>
        /// Selects the item whose HashObject carries the given ktypeid. index rises on every pass,
        /// including skipped items, so at the break it equals i. For example, items [blank, "01",
        /// "02"] with ktypeid "02" stop at i = 2 and select index 2. With no match, the dropdown
        /// text is cleared instead.
        /// </summary>
        private void LocateKtype(string ktypeid)
        {
            if (string.IsNullOrEmpty(ktypeid))
            {
                this.Form.ddpKtype.SelectedIndex = 0;
            }
            else
            {
                int index = -1;
                bool found = false;
                for (int i = 0; i < this.Form.ddpKtype.Items.Count; i++)
                {
                    index++;
                    HashObject hs = this.Form.ddpKtype.Items[i].Value as HashObject;
                    if (hs == null) { continue; }
                    if (hs.GetValue<string>("ktypeid") == ktypeid) { found = true; break; }
                }
                if (found)
                    this.Form.ddpKtype.SelectedIndex = index;
                else
                    this.Form.ddpKtype.Text = "";
            }
        }

        /// <summary>
        /// Clears isEnabled before saving so a later close does not prompt; passing false means an
        /// add does not close the form.
        /// </summary>
        internal void btnOKClick(object sender, System.EventArgs e)
        {
            isEnabled = false;
            this.SaveOrUpdateType(false);
        }

        /// <summary>
        /// Regenerates the pinyin code from the trimmed full name each time the full name loses
        /// focus, which overwrites any value typed by hand.
        /// </summary>
        internal void FullNameLostFocus(Object sender, EventArgs e)
        {
            this.edtNamePY.Text =StringUtils .GetPinyinCode (edtFullName.Text.ToString().Trim()); 
        }

        protected override void SaveOrUpdateType(bool isCancel)
        {
            string tempKtypeId;            
            //设置默认值
            Check("货位全名");
            // The pinyin code is generated from the trimmed full name only when it was left empty.
            if (string.IsNullOrEmpty(this.edtNamePY.Text))
                this.edtNamePY.Text = StringUtils.GetPinyinCode(edtFullName.Text.ToString().Trim());
           
            //货位名称为空时设为货位全名
            if (string.IsNullOrEmpty(this.Form.edtName.Text))
            {
                this.Form.edtName.Text = this.Form.edtFullName.Text.Trim();
            }
            BaseCheckSpecialChar(edtUserCode.Text, edtFullName.Text);
            // When adding a child, the current record becomes the parent, so parid must take
            // typeId before the service call.
            if (isAddChild)
                this.parid = this.typeId;
            // The blank dropdown entry has no ktypeid key, so it sends an empty string, as a value
            // that is not a HashObject does.
            tempKtypeId = this.Form.ddpKtype.Value as HashObject == null ? "" : (this.Form.ddpKtype.Value as HashObject).GetValue<string>("ktypeid", "");
            // isAdd tells the service whether to insert or update; the reply's NewTypeID is read
            // only on an add.
            this.Service.EditPosition(this.typeId, this.parid, this.edtUserCode.Value.ToString(), this.edtFullName.Value.ToString(), this.Form.edtName.Value.ToString(), this.edtNamePY.Value.ToString(), this.edtComment.Value.ToString(), this.ckbStop.IsChecked, this.isAdd, tempKtypeId, delegate(Carpa.Collections.IHashObject resultAdd)
            {
                //增加时刷新
                if (this.isAdd)
                {
                    if (this.OnUpdateListAfterAddk != null)
                        this.OnUpdateListAfterAddk(this.isAddChild, resultAdd.GetValue<string>("NewTypeID", ""));
                    if (this.ckbCopy.IsChecked)
                    {
                        // Evaluates to false for either value (true gives !true, false gives
                        // itself), so after a copied add the next entry is no longer a child.
                        this.isAddChild = this.isAddChild ? !this.isAddChild : this.isAddChild;
                        this.CopyToNextDType(this.parid);
                        this.IsCopyInfo(this.Form.ckbCopy.IsChecked);
                        this.Form.edtName.Text = "";
                    }
                    else 
                    {
                        // Without copy, the form data is reinitialised once the service returns,
                        // then prepared for the next record under the same parent.
                        this.Service.GetBaseInfo(this.typeId, delegate(IHashObject formData)
                        {
                            this.InitBasicFormData();
                            this.CopyToNextDType(this.parid);
                        });
                    }
                    // Only the close prompt passes isCancel as true, so after an add the form
                    // closes only on that path; a modify always closes.
                    if (isCancel) this.Form.DoOk();
                }
                else//修改后刷新
                {
                    // Drops this position's cached entry so later reads pick up the edited values.
                    XWClientBaseInfoCache.InvalidateBaseInfoCache("position", this.typeId);
                    if (this.OnUpdateListAfterModifyK != null)
                        this.OnUpdateListAfterModifyK();
                    this.Form.DoOk();
                }


            });
        }

        /// <summary>
        /// While edits are pending (isEnabled) outside Inspect mode, cancels the close and asks
        /// whether to save. OK saves with isCancel true, so the form closes once the service
        /// replies. Cancel clears isEnabled before calling Close, so this handler lets that second
        /// close through.
        /// </summary>
        public override void DoClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.isEnabled && this.operateMode != OperationMode.Inspect)
            {
                e.Cancel = true;//先不允许退出
                Galbenia.Windows.Common.MessageBox.Confirm("是否保存才编辑的基础资料？如果是请按[确定]按钮进行保存操作；如果不是请按[取消]按钮退出本模块。", delegate(bool isOk)
                 {
                     if (isOk)
                     {
                         this.isEnabled = false;
                         this.SaveOrUpdateType(true);
                     }
                     else
                     {
                         this.isEnabled = false;
                         this.Form.Close();
                     }
                 });

            }
        }

        /// <summary>
        /// Acts only when the stop box has just been checked on an existing record. CheckFactGoods
        /// runs synchronously; when it returns true the user must confirm. The first button (index
        /// 0) keeps the box checked and the second unchecks it.
        /// </summary>
        internal void DoStopClick(object sender, EventArgs e)
        {
            bool result;
            if (!this.Form.ckbStop.IsChecked || this.operateMode == OperationMode.Create)
                return;
            result = this.Service.CheckFactGoods(this.typeId);
            if (result)
            {
                MessageBox.Ask(string.Format("货位[{0}]有库存记录，是否停用？", this.Form.edtFullName.Text)
                      , new string[] { " 是 ", " 否 " }, delegate(int result1)
                      {
                          this.Form.ckbStop.IsChecked = result1 == 0;
                      });
                
            }
         }
        public PositionInfoAction(PositionInfoForm form) : base(form) { }
        public PositionInfoAction() { }

        /// <summary>
        /// Builds the form from its markup file under BaseTypeInfo.
        /// </summary>
        protected override PositionInfoForm CreateForm()
        {
            return GamlReader.LoadForm<PositionInfoForm>("BaseTypeInfo/PositionInfo.gaml");
        }
    }
}
