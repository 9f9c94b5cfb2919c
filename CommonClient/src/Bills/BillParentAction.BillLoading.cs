/*
 * Loads a saved bill into the bill form and resets the form between bills. It works on state
 * shared across the partial class: FBills, the serial-number map FBillSerialNo, BillState, and the
 * form's title controls and menus. Load first calls ClearBillData, then asks a hook or the service
 * for the bill. In the success callback the data is unpacked, the controls and grid are built and
 * filled, the date and buttons are updated, and AfterLoadBill rebuilds the previous/next menus
 * before the caller's handler gets DataLoaded. ReSetBillState maps the stored draft flag to a
 * display state, CheckNumber handles a duplicate bill number, and ProcessRetData shows database
 * messages returned by the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Carpa.Net;
using Carpa.Collections;

using CommonServer.Bills;
using CommonServer.Bills.Proxy;

using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;

using ClientCommonLibrary;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;

using CommonClient;
using CommonClient.Message;
using CommonClient.Bills.BillSelector;

namespace CommonClient.Bills
{
    /// <summary>
    /// 单据父窗体操作类，不包含UI实现
    /// </summary>
    /// <typeparam name="TForm"></typeparam>
    /// <typeparam name="TService"></typeparam>
    public abstract partial class BillParentAction<TForm,TService> : PageAction<TForm,TService>,
        BillForm, IPrintReportInterceptor, IPrintReportCheckRight,
        BillSelector.ISelectorParentForm, IBillCheckColumnCanModify, 
        IPrintGetPtypeImage, BillSelector.ICheckKRight, ICheckFormCanOpen
        where TForm : Form
        where TService : CommonServer.Bills.Proxy.BillParentServiceProxy
    {
        /// <summary>
        /// Resets the form to an empty, unsaved bill but keeps the TBP_ATYPE selection. Its text,
        /// value and Tag are read before ClearAllControlData wipes the controls and are written
        /// back afterwards. When no id was held, SetDefaultOtype runs instead. The other flags, the
        /// old-bill info, the red and over flags, the timestamps, the bill XML and the serial map
        /// are reset, and a fresh date and number are then set.
        /// </summary>
        protected virtual void ClearBillData()
        {
            string oldAtypeFullName = ""; 
            string oldAtypeId = "";
            int oldAtypeClassInt = 0;

            lbAuditor.Text = "";
            lbPrintCount.IsVisible = false;
            lbPrintCount.Text = "打印 0 次";

            onModifyClicking = false;
            FReSettle = false;
            FCanModifyOther = true;
            FIsLastYear = false;
            FIsRejected = false;

            // Snapshot taken before ClearAllControlData below erases the control; Tag goes through
            // AppUtils.ToInt32 so it can be restored as an int.
            if (FBills.BillTitles[TBillTitleProperty.TBP_ATYPE].Controls != null)
            {
                oldAtypeFullName = (FBills.BillTitles[TBillTitleProperty.TBP_ATYPE].Controls as XWSelectorEdit).Text;
                oldAtypeId = (FBills.BillTitles[TBillTitleProperty.TBP_ATYPE].Controls as XWSelectorEdit).Value.ToString();
                oldAtypeClassInt = AppUtils.ToInt32((FBills.BillTitles[TBillTitleProperty.TBP_ATYPE].Controls as XWSelectorEdit).Tag);
            }

            // The two party selectors are blanked explicitly, with Tag set back to 0.
            if (FBills.BillTitles[TBillTitleProperty.TBP_BFULLNAME].Controls != null)
            {
                ((FBills.BillTitles[TBillTitleProperty.TBP_BFULLNAME].Controls as XWSelectorEdit)).Value = "";
                ((FBills.BillTitles[TBillTitleProperty.TBP_BFULLNAME].Controls as XWSelectorEdit)).Text = "";
                ((FBills.BillTitles[TBillTitleProperty.TBP_BFULLNAME].Controls as XWSelectorEdit)).Tag = 0;
            }

            if (FBills.BillTitles[TBillTitleProperty.TBP_SETTLEBFULLNAME].Controls != null)
            {
                ((FBills.BillTitles[TBillTitleProperty.TBP_SETTLEBFULLNAME].Controls as XWSelectorEdit)).Value = "";
                ((FBills.BillTitles[TBillTitleProperty.TBP_SETTLEBFULLNAME].Controls as XWSelectorEdit)).Text = "";
                ((FBills.BillTitles[TBillTitleProperty.TBP_SETTLEBFULLNAME].Controls as XWSelectorEdit)).Tag = 0;
            }

            // Clears the data of the controls the factory handles on this form, which is why the
            // TBP_ATYPE snapshot had to be taken first.
            ControlFactory controlFactory = new ControlFactory(this.Form);
            controlFactory.ClearAllControlData();

            // Replaced with a new instance, which drops any link to a source bill.
            billSourceInfo = new TBillSourceInfo();
            // The TBP_ACCOUNT selector goes back to the defaults held in FBills unless the bill
            // type is listed in DontRefreshAccountVchTypes; listed types keep whatever
            // ClearAllControlData left.
            if (!BillBasicConfig.DontRefreshAccountVchTypes.Contains(FBills.vchtype)
                && FBills.BillTitles[TBillTitleProperty.TBP_ACCOUNT].Controls != null)
            {
                XWSelectorEdit atypeControl = FBills.BillTitles[TBillTitleProperty.TBP_ACCOUNT].Controls as XWSelectorEdit;
                atypeControl.Value = FBills.defaultatypeId;
                atypeControl.Text = FBills.defaultafullName;
            }
            FBills.inputno = "";

            BillOldBillInfo.obDate = "";
            BillOldBillInfo.obNumber = "";
            BillOldBillInfo.obInputName = "";
            BillOldBillInfo.obPeriod = 0;
            BillOldBillInfo.obTimeStamp = 0;

            FBillRedInfo.RedOld = false;
            FBillRedInfo.RedWord = false;

            FBillOverInfo.OrderOver = false;
            FBillOverInfo.UserOver = false;

            oldBillDate = "";
            saveTime = "";
            modifyTime = "";
            modifyPerson = "";

            // Marks the form unsaved and empties the bill XML and the serial map, which
            // LoadSerialInfo later refills per detail GUID.
            BillSaveLoadState = TBillSaveLoadState.UnSave;
            FBillXml.Clear();
            FBillSerialNo.Clear();

            // onModifyClicking is raised only while SetBillDate and SetBillNumber run and is
            // dropped straight after, so it is false again when this method returns.
            onModifyClicking = true;
            SetBillDate();
            SetBillNumber();
            onModifyClicking = false;


            // Restores the snapshot from above; only a non-empty id counts as a previous
            // selection.
            if (FBills.BillTitles[TBillTitleProperty.TBP_ATYPE].Controls != null)
            {
                if (!string.IsNullOrEmpty(oldAtypeId))
                {
                    (FBills.BillTitles[TBillTitleProperty.TBP_ATYPE].Controls as XWSelectorEdit).Value = oldAtypeId;
                    (FBills.BillTitles[TBillTitleProperty.TBP_ATYPE].Controls as XWSelectorEdit).Text = oldAtypeFullName;
                    (FBills.BillTitles[TBillTitleProperty.TBP_ATYPE].Controls as XWSelectorEdit).Tag = oldAtypeClassInt;
                }
                else SetDefaultOtype();
            }


            //单据中联动菜单的设置
            if (menuViewPrevBill != null) menuViewPrevBill.Items.Clear();
            if (menuViewNextBill != null) menuViewNextBill.Items.Clear();

            // The hook runs last, after every field has been reset.
            HookObject.HookBillClearData(FBills);
        }
        /// <summary>
        /// Sets what the user may touch from BillModifyState and BillState. ReadOnly is true only
        /// in ViewData, and that flag drives the factory-wide button enablement before the
        /// individual buttons below are adjusted.
        /// </summary>
        protected virtual void SetButtonEnable()
        {
            ReadOnly = BillModifyState == TBillModifyState.ViewData;
            if (billModifyState == TBillModifyState.Modify) imageAudit.IsVisible = false;//修改时不显示审核按钮

            ControlFactory controlFactory = new ControlFactory(this.Form);
            controlFactory.SetControlButtonEnable(ReadOnly);

            ///单据中一些图形化的按钮
            ///进行第一张、上一张、下一张、最后一张
            if (GlobalStaticParams.CheckSysCon(GlobalSystemConfig.SysCon_SHOW_BILL_NUMBER_CONTROL)
                && GlobalStaticParams.CheckSysCon(GlobalSystemConfig.SysCon_PROIBID_MODIFY_NUMBER))   
                this.billNumberEdit.IsEnabled = false;

            // The date control is disabled when it exists, the bill type is not in the listed set
            // and SysCon_IN_AcARNoCanModifyDate is off. For the listed types, or with that setting
            // on, it is left as the factory set it.
            if (FBills.BillTitles[TBillTitleProperty.TBP_DATE].Controls != null &&
                (!ExtendFuc.In(FBills.vchtype,
                new int[] { 81, 82, 142, 144, 145, 170, 172, 173, 180, 182, 183, 191, 192, 206, 207, 212, 213 })
                  && !GlobalStaticParams.CheckSysCon(GlobalSystemConfig.SysCon_IN_AcARNoCanModifyDate)))
            {
                ((System.Windows.Controls.Control)FBills.BillTitles[TBillTitleProperty.TBP_DATE].Controls).IsEnabled = false;
            }

            // Moving to the first, previous, next or last bill is turned off for drafts.
            imgBtnFirst.IsEnabled = (BillState != TBillState.Draft);
            imgBtnPrev.IsEnabled = (BillState != TBillState.Draft);
            imgBtnNext.IsEnabled = (BillState != TBillState.Draft);
            imgBtnLast.IsEnabled = (BillState != TBillState.Draft);

            //条码
            if (meBarCodePrintSetting != null)
            {
                // Both barcode menus share one rule: the detail power is granted and the bill is
                // neither New nor None.
                meBarCodePrintSetting.IsEnabled = PowerDetail.Detail[FuncDetailPowers.BarCodePrintSetting]
                    && BillModifyState != TBillModifyState.New && BillModifyState != TBillModifyState.None;
                meBarCodePrint.IsEnabled = meBarCodePrintSetting.IsEnabled;
            }

            // Attachments need the power and a bill that is not New, Void or Draft.
            imgBtnAttach.IsEnabled = PowerDetail.Detail[FuncDetailPowers.BillAttachFiles]
                && (BillState != TBillState.New) && (BillState != TBillState.Void) && (BillState != TBillState.Draft);

            imgBtnMessage.IsEnabled = (BillModifyState == TBillModifyState.ViewData)
                && (BillState != TBillState.Draft);

            imgBtnQRcode.IsEnabled = (BillModifyState == TBillModifyState.ViewData)
                && (BillState != TBillState.Draft);

            // Enabled only while the menus hold items. ClearBillData empties them, so they stay
            // disabled until items are added again.
            if (menuViewPrevBill != null) menuViewPrevBill.IsEnabled = menuViewPrevBill.Items.Count > 0;
            if (menuViewNextBill != null) menuViewNextBill.IsEnabled = menuViewNextBill.Items.Count > 0;

            menuRefreshBtypeOtherCode.IsEnabled = !(BillModifyState == TBillModifyState.ViewData);

            // With the date-lock setting on and a bill that is not an initial bill, the date is
            // locked once the bill is in Check or AuditCompleted state.
            if (GlobalStaticParams.CheckSysCon(GlobalSystemConfig.SysCon_SALE_DAIGUANEDITBILLTYPE_DATELOCK) && !IsIniBill())
            {
                if (this.BillState == ClientCommonLibrary.Bills.Common.TBillState.AuditCompleted
                    || this.BillState == ClientCommonLibrary.Bills.Common.TBillState.Check)
                    this.billDateEdit.IsEnabled = false;
            }
        }
        /// <summary>
        /// Reads the header row, the first element of billData["ndxData"], into FBills and the form
        /// fields, then hands the extra foot lists to the hook.
        /// </summary>
        protected virtual void LoadBillData(IHashObject billData)
        {
            IHashObject dataMain = (IHashObject)((IList) billData["ndxData"])[0];

            FBills.vchcode = dataMain.GetValue<int>("vchcode");
            this.FBillAuditer.VchCode = FBills.vchcode;
            // Both flags are stored as integers: 1 means true, and a missing key defaults to 0,
            // which means false.
            FIsLastYear = (dataMain.GetValue<Int32>("lastyear", 0) == 1);
            FIsRejected = (dataMain.GetValue<Int32>("isrejected", 0) == 1);

            // Formatted with the invariant culture as yyyy-MM-dd HH:mm:ss, so the text does not
            // depend on the user's locale settings.
            saveTime = dataMain.GetValue<System.DateTime>("savetime").ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            
            // modifydate is optional; when it is null, modifyTime keeps its previous value, which
            // is empty after ClearBillData.
            if (dataMain["modifydate"] != null)
                modifyTime = dataMain.GetValue<System.DateTime>("modifydate").ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            modifyPerson = dataMain.GetValue<string>("modifyperson");

            //审计信息
            LoadAuditor();

            // Must follow the vchcode assignment above, because GetBillJson embeds FBills.vchcode.
            this.imgBtnQRcode.QrCode.Data = this.GetBillJson();

            // detailsfoot and detailsfoot2 go to the same hook with the header's draft flag, each
            // only when present and non-empty.
            IList detailsFoot = billData.GetValue<IList>("detailsfoot");
            if (detailsFoot != null && detailsFoot.Count > 0)
                HookObject.HookBillLoadOtherData(FBills.vchtype, detailsFoot, dataMain.GetValue<Int32>("draft"));

            detailsFoot = billData.GetValue<IList>("detailsfoot2");
            if (detailsFoot != null && detailsFoot.Count > 0)
                HookObject.HookBillLoadOtherData(FBills.vchtype, detailsFoot, dataMain.GetValue<Int32>("draft"));
        }
        /// <summary>
        /// Builds the QR payload with string.Format, where the doubled braces {{ and }} become
        /// literal braces. It combines the service's server code, the current public database name,
        /// FBills.realvchtype and FBills.vchcode. With realvchtype 11 and vchcode 305, the text
        /// ends with "vchtype"=11,"vchcode"=305}.
        /// </summary>
        private string GetBillJson()
        {
            return string.Format("{{\"serverid\":\"{0}\",\"dbname\":\"{1}\",\"functype\"=\"bill\",\"vchtype\"={2},\"vchcode\"={3}}}",
                       this.Service.GetServerUniqueCode(), GlobalStaticParams.CurrPubDbName, FBills.realvchtype, FBills.vchcode);
        }
        /// <summary>
        /// Only a bill opened as New with the page parameter autoUpdateDate set to true moves to
        /// the logon date. ContainsKey keeps GetValue from reading a missing key.
        /// </summary>
        protected virtual void UpdateBillDate()
        {
            if (FBills.openType == TBillOpenType.New &&
                PageParams.ContainsKey("autoUpdateDate") &&
                PageParams.GetValue<bool>("autoUpdateDate"))
            {
                this.billDateEdit.Text = GlobalStaticParams.CurrLogOnDate;
                // AfterBillDateChange fires only when the new date text differs from
                // BillOldBillInfo.obDate.
                if (!BillOldBillInfo.obDate.Equals(this.billDateEdit.Text)) AfterBillDateChange();
            }
        }
        /// <summary>
        /// Shows whatever FBillAuditer reports; LoadBillData sets its VchCode before calling this.
        /// </summary>
        protected virtual void LoadAuditor()
        {
            lbAuditor.Text = FBillAuditer.GetAuditor();
        }
        /// <summary>
        /// The base ignores nDraft and only rebuilds the previous/next menus. Load passes the
        /// header's draft flag so that overrides can derive the state from it.
        /// </summary>
        protected virtual void AfterLoadBill(int nDraft)
        {
            ResetPrevNextBillMenu();
        }

        /// <summary>
        /// 载入后单据状态直接给出（不按草稿标志，例如期初单据总按审核状态显示）
        /// </summary>
        protected void AfterLoadBill(TBillState billState)
        {
            // State is set before the menus are rebuilt because ResetPrevNextBillMenu branches on
            // BillState.
            BillState = billState;
            ResetPrevNextBillMenu();
        }

        /// <summary>
        /// Returns at once when neither menu exists. Drafts get empty, disabled menus; any other
        /// state delegates to CreatePrevNextBillMenu.
        /// </summary>
        private void ResetPrevNextBillMenu()
        {
            if (menuViewPrevBill == null && menuViewNextBill == null) return;

            if (this.BillState == TBillState.Draft)
            {
                if (menuViewPrevBill != null)
                {
                    menuViewPrevBill.Items.Clear();
                    menuViewPrevBill.IsEnabled = false;
                }
                if (menuViewNextBill != null)
                {
                    menuViewNextBill.Items.Clear();
                    menuViewNextBill.IsEnabled = false;
                }
            }
            else CreatePrevNextBillMenu();
        }
        /// <summary>
        /// Sets the state directly, without the draft mapping, the red-bill override or the
        /// end-period check done by the int overload.
        /// </summary>
        protected void ReSetBillState(TBillState billState)
        {
            BillState = billState;
        }

        /// <summary>
        /// Maps the stored draft flag to a display state. For example, DRAFT_CHECK with both
        /// OrderOver and UserOver true gives OrderOver, because OrderOver is tested first.
        /// DRAFT_AUDIT gives AuditCompleted only when AuditLeveal is 0, otherwise Auditing. Any
        /// other value means New.
        /// </summary>
        protected void ReSetBillState(int nDraft)
        {
            switch (nDraft) 
            {
                case BillDefines.DRAFT_TEMP:
                    BillState = TBillState.Draft;
                    break;
                case BillDefines.DRAFT_CHECK:
                    if (FBillOverInfo.OrderOver) BillState = TBillState.OrderOver;
                    else if (FBillOverInfo.UserOver) BillState = TBillState.UserOver;
                    else BillState = TBillState.Check;
                    break;
                case BillDefines.DRAFT_AUDIT:
                    if (AuditLeveal == 0) BillState = TBillState.AuditCompleted;
                    else BillState = TBillState.Auditing;
                    break;
                default:
                    BillState = TBillState.New;
                    break;
            }

            // For the red advance-pay type, a bill with RedOld set overrides the mapping: RedWord
            // picks PartSettled, otherwise CompleteSettled. Because this runs first, such a bill
            // no longer counts as Check for the end-period query below.
            if (this.FBills.vchtype == BillDefines.BILL_TYPE_INCOME_ADVANCEPAY_RED)
            {
                if (FBillRedInfo.RedOld)
                {
                    if (FBillRedInfo.RedWord)
                        BillState = TBillState.PartSettled;
                    else
                        BillState = TBillState.CompleteSettled;
                }
            }

            //判断是否进行了结账
            if (BillState == TBillState.Check) 
                isEndPeriod = base.Service.isEndPeriod(this.billDateEdit.Text);
            else isEndPeriod = false;
        }
        /// <summary>
        /// Groups serial rows by their dlyorder GUID into lists in FBillSerialNo. For example, rows
        /// with GUIDs A, A, B give A two entries and B one. With clearAll false, new rows are
        /// appended to the lists already held for the same GUID.
        /// </summary>
        protected virtual void LoadSerialInfo(IList ASerialData, bool clearAll = true)
        {
            if (clearAll) FBillSerialNo.Clear();//先交本单据的条码清掉

            //加载条码信息
            if (ASerialData == null || ASerialData.Count <= 0) return;

            List<TBillSerialNo> list;
            for (int i = 0; i < ASerialData.Count; i++)
            {
                HashObject dh = ASerialData[i] as HashObject;
                TBillSerialNo itemSerialNo = new TBillSerialNo();
                itemSerialNo.Guid = dh.GetValue<string>("dlyorder"); //关联明细中GUID值
                itemSerialNo.SerialNo = dh.GetValue<string>("sn");
                itemSerialNo.Comment = dh.GetValue<string>("comment");

                // TryGetValue reuses the existing list for the GUID. Remove followed by Add writes
                // it back and also works when the key is new.
                if (!FBillSerialNo.TryGetValue(itemSerialNo.Guid, out list))
                    list = new List<TBillSerialNo>();
                list.Add(itemSerialNo);

                FBillSerialNo.Remove(itemSerialNo.Guid);
                FBillSerialNo.Add(itemSerialNo.Guid, list);
            }

            // Only one serial grid is refreshed: the main grid when it exists, otherwise the other
            // grid. Empty input returned earlier, so no grid is refreshed in that case.
            if (billMainGrid != null) SetSerialGrid(billMainGrid, this.MainSerialGrid);
            else if (billOtherGrid != null) SetSerialGrid(billOtherGrid, this.OtherSerialGrid);
        }
        /// <summary>
        /// Clears the form, then requests the bill by vchcode and realvchtype; the request's Draft
        /// flag comes from the state before loading. HookBillGetGridData gets the first chance, and
        /// the service loads the bill only when the hook returns false. OnClosed is called only
        /// from the success callback, with DataLoaded.
        /// </summary>
        protected virtual void Load(BillLoadHanlder OnClosed, bool checkRight = false)
        {
            ClearBillData();
            FBills.billUserAuditing = GetBillUseAuditing();
            this.billUseAuditing = FBills.billUserAuditing;
            TBillLoadState loadState = TBillLoadState.Loading;
            //从网络发送查询指令到服务器数据库得到数据
            TBillLoadParams paramRec = new TBillLoadParams();
            paramRec.VchCode = FBills.vchcode;
            paramRec.VchType = FBills.realvchtype;
            paramRec.Draft = (this.billState == TBillState.Draft);
            paramRec.ArSettleType = FBills.arSettleType;
            paramRec.ApSettleType = FBills.apSettleType;
            paramRec.BillType = this.billTypeMode;

            // Order matters here: the data is unpacked before the controls are created and filled,
            // and the buttons are set before AfterLoadBill rebuilds the previous/next menus.
            WebServiceSucceedEventHandler<IHashObject> OnGotBill = (billData) =>
            {
                //格式化业务单据数据
                this.LoadBillData(billData);
                this.LoadSerialInfo(billData["serialno"] as System.Collections.IList);
                this.LoadBillSecretInfo(billData["serialnos"] as System.Collections.IList);

                // billData is typed IHashObject here, so this calls the empty virtual IHashObject
                // overload left for overrides, not the BillData overload.
                this.DisposeBillData(billData);

                this.CreateBillControls(billData);

                this.FillBillControl(false);
                this.FillBillGrid();
                this.FillBillSumData(false);

                UpdateBillDate();
                SetButtonEnable();

                // The draft flag is read again from the first ndxData row.
                this.AfterLoadBill(((IHashObject)((IList) billData["ndxData"])[0]).GetValue<int>("draft"));

                loadState = TBillLoadState.DataLoaded;
                if (OnClosed != null) OnClosed(loadState);
            };
            if (!HookObject.HookBillGetGridData(paramRec, checkRight, OnGotBill))
                this.Service.LoadBill(paramRec.ToHash(), checkRight, OnGotBill);
        }
        /// <summary>
        /// Prepares BillData by linking the source bill, defaulting the settling party and copying
        /// the user-defined title fields. It modifies the same instance and returns it.
        /// </summary>
        protected virtual BillData DisposeBillData(BillData billData)
        {
            //将原单据的vchcode和类型关联到当前单据，以便后续将原单据修改为已转单
            billData.sourcevchcode = this.BillSourceInfo.bsiVchCode;
            billData.sourcevchtype= this.BillSourceInfo.bsiVchtype;

            // An empty settling party falls back to the bill's party, and the settle selector
            // mirrors the party selector when both controls exist.
            if (String.IsNullOrEmpty(billData.settlebtypeid))
            {
                billData.settlebtypeid = billData.btypeid;
                billData.settlebfullname = billData.bfullname;
                if (FBills.BillTitles[TBillTitleProperty.TBP_SETTLEBTYPE].Controls != null
                    && FBills.BillTitles[TBillTitleProperty.TBP_BTYPE].Controls != null)
                {
                    (FBills.BillTitles[TBillTitleProperty.TBP_SETTLEBTYPE].Controls as SelectorEdit).Value = (FBills.BillTitles[TBillTitleProperty.TBP_BTYPE].Controls as SelectorEdit).Value;
                    (FBills.BillTitles[TBillTitleProperty.TBP_SETTLEBTYPE].Controls as SelectorEdit).Text = (FBills.BillTitles[TBillTitleProperty.TBP_BTYPE].Controls as SelectorEdit).Text;
                }
            }

            //单据参照高级特性中UserDefined值增加的部分(注意控件还需要单独绑定)
            billData.userdefined01 = (FBills.BillTitles[TBillTitleProperty.TBP_USERDEFINED01].Controls as SelectorEdit).Text;
            billData.userdefined02 = (FBills.BillTitles[TBillTitleProperty.TBP_USERDEFINED02].Controls as SelectorEdit).Text;
            billData.userdefined03 = (FBills.BillTitles[TBillTitleProperty.TBP_USERDEFINED03].Controls as SelectorEdit).Text;
            billData.userdefined04 = (FBills.BillTitles[TBillTitleProperty.TBP_USERDEFINED04].Controls as SelectorEdit).Text;
            billData.userdefined05 = (FBills.BillTitles[TBillTitleProperty.TBP_USERDEFINED05].Controls as SelectorEdit).Text;
            billData.userdefined06 = (FBills.BillTitles[TBillTitleProperty.TBP_USERDEFINED06].Controls as SelectorEdit).Text;
            billData.userdefined07 = (FBills.BillTitles[TBillTitleProperty.TBP_USERDEFINED07].Controls as SelectorEdit).Text;
            billData.userdefined08 = (FBills.BillTitles[TBillTitleProperty.TBP_USERDEFINED08].Controls as SelectorEdit).Text;
            billData.userdefined09 = (FBills.BillTitles[TBillTitleProperty.TBP_USERDEFINED09].Controls as SelectorEdit).Text;
            billData.userdefined10 = (FBills.BillTitles[TBillTitleProperty.TBP_USERDEFINED10].Controls as SelectorEdit).Text;
            billData.userdefined11 = (FBills.BillTitles[TBillTitleProperty.TBP_USERDEFINED11].Controls as DateEdit).Text;
            billData.userdefined12 = (FBills.BillTitles[TBillTitleProperty.TBP_USERDEFINED12].Controls as DateEdit).Text;
            billData.userdefined13 = (FBills.BillTitles[TBillTitleProperty.TBP_USERDEFINED13].Controls as DateEdit).Text;
            billData.userdefined14 = Convert.ToDouble((FBills.BillTitles[TBillTitleProperty.TBP_USERDEFINED14].Controls as NumberEdit).Value);
            billData.userdefined15 = Convert.ToDouble((FBills.BillTitles[TBillTitleProperty.TBP_USERDEFINED15].Controls as NumberEdit).Value);
            billData.userdefined16 = Convert.ToDouble((FBills.BillTitles[TBillTitleProperty.TBP_USERDEFINED16].Controls as NumberEdit).Value);

            return billData;
        }
        //数据格式化加载处理程序,针对特别的单据需要附加处理的， 如多表头，多表尾的数据
        protected virtual void DisposeBillData(IHashObject data)
        {
        }       
        //输入数据格式化处理
        protected virtual void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            //记录原始数据
            FBillChecker.FBillData = ABillData.Clone(); 

            // The clone above is taken first, so FBillChecker keeps the data as it was passed in,
            // before the hook packages it.
            HookObject.HookBillPackagedData(FBills, ABillData);
        }
        /// <summary>
        /// The base returns a new empty list on each call, and overrides supply the serial info.
        /// </summary>
        protected virtual List<TBillSerialInfo> LoadBillSerialInfo(BillData billData)
        {
            List<TBillSerialInfo> result = new List<TBillSerialInfo>();
            return result;
        }
        /// <summary>
        /// Checks the entered number for duplicates only when SysCon_RECEIVE_BILL_AUTO_GETNUMBER is
        /// on and the bill is either editable or a viewed draft. Every path here reports Success to
        /// OnCheckNumber; for a duplicate, that happens only after the message box closes.
        /// </summary>
        protected void CheckNumber(SuccessorFailedHandler OnCheckNumber)
        {
            if (GlobalStaticParams.CheckSysCon(GlobalSystemConfig.SysCon_RECEIVE_BILL_AUTO_GETNUMBER))
            {
                if ((BillModifyState != TBillModifyState.ViewData)
                    || ((BillModifyState == TBillModifyState.ViewData) && (BillState == TBillState.Draft)))
                {
                    MessageBoxShowClosedHandler OnMsgClose = null;
                    // A synchronous server call that passes the type, vchcode, trimmed number and
                    // date text.
                    IHashObject rethash = base.Service.CheckNumberIsExists(FBills.realvchtype, FBills.vchcode, this.billNumberEdit.Text.Trim(), this.billDateEdit.Text);
                    if (rethash.GetValue<bool>("exists"))
                    {
                        // With the number control shown, a duplicate number is replaced by
                        // SetBillNumber. Otherwise the field is cleared and focused so the user
                        // can type a new number.
                        if (GlobalStaticParams.CheckSysCon(GlobalSystemConfig.SysCon_SHOW_BILL_NUMBER_CONTROL))
                        {
                            string msgText = string.Format("单据编号【{0}】已重复，系统将自动刷新单据编号。", this.billNumberEdit.Text.Trim());
                            if(OnMsgClose == null) OnMsgClose = () =>
                            {
                                SetBillNumber();
                                if (OnCheckNumber != null) OnCheckNumber(TBillSuccFailState.Success);
                            };
                            MessageBox.Show(msgText, OnMsgClose);
                        }
                        else
                        {
                            string msgText = string.Format("单据编号【{0}】已经存在，请输入新的号码。", this.billNumberEdit.Text.Trim());
                            MessageBox.Show(msgText, () =>
                            {
                                this.billNumberEdit.Text = "";
                                this.billNumberEdit.Focus();
                                if (OnCheckNumber != null) OnCheckNumber(TBillSuccFailState.Success);
                            });
                        }
                    }
                    else if (OnCheckNumber != null) OnCheckNumber(TBillSuccFailState.Success);
                }
                else if (OnCheckNumber != null) OnCheckNumber(TBillSuccFailState.Success);
            }
            else if (OnCheckNumber != null) OnCheckNumber(TBillSuccFailState.Success);
        }
        /// <summary>
        /// Turns a server result into dialogs. FormatDBMsg splits rethash into blocking messages
        /// and confirmations, and any other retCode leaves this method without action.
        /// </summary>
        protected void ProcessRetData(ProcessRetDataHandler handler, ProcessRetDataFaieldHandler failedHandler,
           BillProcessHandler processHandler, IHashObject result, TBillProcessParam FBillProcessParam,
            string billnumber, string successMessage, BillSaveAuditingHanlder OnSaveAudited, TBillSaveAuditState saveAuditSate)
        {
            int retCode = result.GetValue<int>("retCode");
            // Only retCode -10, meaning database messages, is handled here. Blocking errors take
            // priority over confirmations, and both report failure through failedHandler with the caller's save state.
            if (retCode == -10)
            {
                BillBatchMessageComm batchMessage = new BillBatchMessageComm();
                BillBatchMessageComm batchConfirm = new BillBatchMessageComm();

                this.FormatDBMsg(batchMessage, batchConfirm, result.GetValue<IHashObject>("rethash"));
                if (batchMessage.HasMsg())//错误不能通过
                {
                    // The event is reset before the handler is added, so earlier subscribers do
                    // not also fire.
                    batchMessage.OnSettled = null;
                    batchMessage.OnSettled +=  (dialogResult) =>
                    {
                        if (failedHandler != null) failedHandler(OnSaveAudited, saveAuditSate); 
                    };
                    //服务器直接返回错误信息支持方式
                    if (FBillChecker.ShowMsgModaless) batchMessage.ShowErrorMsgModaless();
                    else batchMessage.ShowErrorMsg();
                }
                else if (batchConfirm.HasMsg())//错误可以 继续
                {
                    // FBillChecker.ShowMsgModaless chooses between modeless and modal display for
                    // confirmations, as it does for the blocking errors above.
                    if (FBillChecker.ShowMsgModaless) batchConfirm.ConfirmYesNoModaless();
                    else batchConfirm.ConfirmYesNo();
                    batchConfirm.OnSettled += (dialogResult) =>
                    {
                        if (failedHandler != null) failedHandler(OnSaveAudited, saveAuditSate);
                    };
                }
            }
        }
    }
}
