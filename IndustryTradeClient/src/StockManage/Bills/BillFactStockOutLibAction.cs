/*
 * Runs the warehouse stock-out document screen on top of the shared document base class. It sets
 * the document type, ties the header editors and the grid to the base, and decides from document
 * state and user permissions which buttons, menu entries and cells can be used. Rows arrive by
 * several paths: a saved document loaded from the server, a build request carried in PageParams,
 * rows pulled from chosen sales documents, and a copy from another screen. Each path fills the
 * header, reduces each row's quantity by what was already passed on or takes it whole, resets
 * units, and then loads serials. On save, DisposeBillData normalizes every row and
 * LoadBillSerialInfo rebuilds serial entries from the shared FBillSerialNo map. The header
 * warehouse editor's Tag holds the warehouse's location-management flag, which the cell-edit and
 * position-clearing handlers read.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Bills;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsCalc;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonClient.Bills;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonClient.Selector;
using CommonServer.Selector.Proxy;
using IndustryTradeServer.StockManage.Bills.Proxy;
using IndustryTradeClient.StockManage.Bills.BillSelector;

namespace IndustryTradeClient.StockManage.Bills
{    
    /// <summary>
    /// Screen logic for the warehouse stock-out document. It fills the header and grid, sets button
    /// states, packs data for saving and copying, and starts follow-up documents from a posted one.
    /// </summary>
    public class BillFactStockOutLibAction : BillParentAction<BillFactStockOutLibForm, BillFactStockOutLibServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        /// <summary>
        /// Passes the given form to the base class and adds no setup of its own. The document type
        /// and the control bindings are set later, in Initialize and DoFormLoading.
        /// </summary>
        public BillFactStockOutLibAction( BillFactStockOutLibForm form ) : base( form )
        {
        }

        /// <summary>
        /// Adds no setup beyond the parameterless base constructor.
        /// </summary>
        public BillFactStockOutLibAction() : base()
        {
        }

        /// <summary>
        /// Supplies the form for the base class by loading its layout from markup.
        /// </summary>
        protected override BillFactStockOutLibForm CreateForm()
        {
            // The controls used throughout this class, such as edtKType, MainGrid, SerialGrid and
            // the user-defined editors, come from this layout file, so renaming a control there
            // breaks the references here.
            return GamlReader.LoadForm<BillFactStockOutLibForm>( "StockManage/Bills/BillFactStockOutLib.gaml" );
        }
        #region 初始化UI元素
        /// <summary>
        /// 	初始化
        /// </summary>
        public override void Initialize()
        {
            // The document type has to be set before base.Initialize, because the base setup and
            // the title lookup below both read FBills.vchtype.
            FBills.vchtype = (int)TBillsEnum.FactStockOutLib;
            base.Initialize();
            // The window title is the document name looked up by type. It depends on the vchtype
            // set two lines above.
            Form.Title = GlobalStaticParams.GetBillName( FBills.vchtype );
            // The title label shows the same text as the window title.
            Form.LbTitle.Text = Form.Title;
            // The label's Tag carries a TLabelWordColor value that the form uses for the title
            // color.
            Form.LbTitle.Tag = TLabelWordColor.lwcMagenta;
            // The screen opens in the focused state. The build and copy steps below move it to
            // bmsAddNew once they have filled it in.
            BillModifyState = TBillModifyState.bmsFocuesd;

            // The copy menu and the interface-command menu are attached to their popups on every
            // open, whatever the open type.
            CreateBillCopyMenu( Form.pmCopyBill );
            CreateBillIntfCommonMenu( Form.pmIntfBillMenu, Form.btnIntfCommon );

            // Open-type handling runs before the two automatic steps. AutoBuildSelf acts only if
            // FBills.openType is still botBuild at that point.
            ProcessBillOpenType();

            // Once AutoBuildSelf has run, the open type is botAdd, so it will not act a second
            // time.
            AutoBuildSelf();

            // The copy step runs last, after any build step has already switched the open type to
            // add.
            AutoCopySelf();
        }

        /// <summary>
        /// Runs only when the screen was opened to build a document from another one. Header and
        /// rows come from PageParams, and serial data is fetched from the source document.
        /// </summary>
        private void AutoBuildSelf()
        {
            if ( FBills.openType == TBillOpenType.botBuild )
            {
                // The open type is switched to add right away, before the asynchronous load, so
                // the rest of the screen treats this as a new document.
                FBills.openType = TBillOpenType.botAdd;

                // A build request carries the source header list, the source rows, and the source
                // document's code and type. The code and type are used only to fetch serials from
                // the source.
                IList ndx = PageParams.GetValue<IList>( "ndxData" );
                IList details = PageParams.GetValue<IList>( "details" );
                int sourcevchcode = PageParams.GetValue<int>( "sourcevchcode" );
                int sourcevchtype = PageParams.GetValue<int>( "sourcevchtype" );
                // LoadSerialInfo answers asynchronously, so all grid and editor work is posted
                // back to the UI thread through the Dispatcher.
                Service.LoadSerialInfo(sourcevchcode, sourcevchtype, ( result  ) =>
                 {
                     // All grid and editor writes below run inside this dispatched callback. Code
                     // placed outside it would run before the server answers, on an empty grid.
                     Form.Dispatcher.BeginInvoke(()=>
                     {
                         HashObject ndxData;
                         // If the source header list is empty the header editors stay as they are.
                         // Rows then take their warehouse from whatever the header editor already
                         // holds.
                         if (ndx.Count > 0)
                         {
                             // The header is read again from PageParams rather than from ndx. Both
                             // refer to the same 'ndxData' list, so only its first entry is ever
                             // used, even when several source headers are present.
                             ndxData = ( HashObject )PageParams.GetValue<IList>("ndxData")[0];
                             // Each header editor takes the id as Value and the full name as Text.
                             // The department editor takes the value stored under 'projectid'.
                             Form.edtBType.Value = ndxData.GetValue<string>( "btypeid" );
                             Form.edtBType.Text = ndxData.GetValue<string>( "bfullname" );
                             Form.edtEType.Value = ndxData.GetValue<string>( "etypeid" );
                             Form.edtEType.Text = ndxData.GetValue<string>( "efullname" );
                             Form.edtDType.Value = ndxData.GetValue<string>( "projectid" );
                             Form.edtDType.Text = ndxData.GetValue<string>( "dfullname" );
                             Form.edtKType.Value = ndxData.GetValue<string>( "ktypeid" );
                             Form.edtKType.Text = ndxData.GetValue<string>( "kfullname" );
                             // The Tag of the warehouse editor holds the warehouse's
                             // location-management flag. Position editing and position clearing
                             // elsewhere read this value, where 0 means the warehouse does not
                             // manage positions.
                             Form.edtKType.Tag = Service.GetStockManagePosition( ndxData.GetValue<string>( "ktypeid" ) );

                             // The summary is the source number and the source summary, separated
                             // by one space, after the prefix 源单号：.
                             Form.edtSummary.Text = string.Format( "源单号：{0} {1}", ndxData.GetValue<string>( "number" ), ndxData.GetValue<string>( "summary" ) );
                             // User-defined header fields are filled from the same first source
                             // header entry.
                             LoadUserDefineData( ndxData );
                         }
                         // The lookup uses the header warehouse as it is after the source header
                         // was applied. That is the warehouse that rows without their own will
                         // take.
                         IHashObject pKtypeInfo = Service.GetKtypeInfo( ((EditControl)Form.edtKType).Value.ToString() );
                         // A null warehouse lookup is replaced by an empty object, so rows filled
                         // from it get empty code and name instead of failing.
                         if (pKtypeInfo == null)
                             pKtypeInfo = new HashObject();
                         // Each source row object is written to directly and then appended to the
                         // grid.
                         foreach (HashObject dataObject in details)
                         {
                             // dlyorder, vchcode and vchtype are copied from their plain keys to
                             // the field names the grid configuration maps them to, so the grid
                             // finds them under its own column names.
                             dataObject[FBills.BillMainFields[TBillColumnNumField.dlyorder].szDataBaseName] = dataObject.GetValue<int>( "dlyorder" );
                             dataObject[FBills.BillMainFields[TBillColumnNumField.vchcode].szDataBaseName] = dataObject.GetValue<int>( "vchcode" );
                             dataObject[FBills.BillMainFields[TBillColumnNumField.vchtype].szDataBaseName] = dataObject.GetValue<int>( "vchtype" );
                             // c0sumqty starts at 0 on every built row.
                             dataObject[FBills.BillMainFields[TBillColumnNumField.c0sumqty].szDataBaseName] = 0;
                             // The base unit and the comment are carried under their mapped field
                             // names in the same way.
                             dataObject[FBills.BillMainFields[TBillColumnNumField.baseunit].szDataBaseName] = dataObject.GetValue<string>( "baseunit" );
                             dataObject[FBills.BillMainFields[TBillColumnNumField.comment].szDataBaseName] = dataObject.GetValue<string>( "comment" );
                             // The source quantity is read once. It is used both to skip rows and
                             // as the reference sign for the remainder below.
                             double inqty = dataObject.GetValue<double>( "qty" );
                             // Rows whose source quantity is zero or negative are skipped and
                             // never appended. The field copies above have already been written
                             // into them.
                             if (inqty <= 0) { continue; }

                             // The quantity carried over is what is left of the source: qty minus
                             // the quantity already passed on. For example, qty 10 with toqty 4
                             // gives 6.
                             double selfqty = dataObject.GetValue<double>("qty") - dataObject.GetValue<double>("toqty");
                             // A remainder that has turned the other way from the source quantity
                             // becomes 0. For example, qty 10 with toqty 12 gives -2, which is
                             // reset to 0.
                             if (!CommonFunc.DoubleValueSameDirection(selfqty, inqty))
                             {
                                 selfqty = 0;
                             }

                             // The new row starts with nothing passed on, so toqty is zeroed, and
                             // both the stored and the input quantity take the remainder.
                             dataObject[FBills.BillMainFields[TBillColumnNumField.toqty].szDataBaseName] = 0;
                             // The remainder goes into both qty and inputqty, so the stored and
                             // the typed quantity agree on a freshly built row.
                             dataObject[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = selfqty;
                             dataObject[FBills.BillMainFields[TBillColumnNumField.inputqty].szDataBaseName] = selfqty;

                             // A row with no warehouse of its own takes the header warehouse, with
                             // code and name from the header lookup.
                             if (dataObject.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ktypeid].szDataBaseName, "").Equals(string.Empty))
                             {
                                 // The header warehouse id is taken from the editor Value, which
                                 // the source header has just set when ndx was not empty.
                                 dataObject[FBills.BillMainFields[TBillColumnNumField.ktypeid].szDataBaseName] = ((EditControl)Form.edtKType).Value.ToString();
                                 // The code and name are written under the plain keys 'kusercode'
                                 // and 'kfullname', not under mapped field names.
                                 dataObject["kusercode"] = pKtypeInfo.GetValue<string>( "usercode", "" );
                                 dataObject["kfullname"] = pKtypeInfo.GetValue<string>( "kfullname", "" );
                             }

                             // ResetUnit adjusts the row's unit fields against the grid before the
                             // row is appended.
                             ResetUnit( Form.MainGrid, dataObject );
                             // Rows are appended in source order, so the grid order follows the
                             // source rows that passed the quantity check.
                             Form.MainGrid.AppendRowData( dataObject );
                         }

                         // With bmsAddNew, the rules in SetButtonEnable enable save and cancel.
                         // Because cancel is enabled, modify and delete stay off, and copy stays
                         // off because it needs bmsActive.
                         BillModifyState = TBillModifyState.bmsAddNew;
                         // Free fields are reset only after all rows are in the grid.
                         // LoadBillDataFromOther uses the same order.
                         ResetBillFreedomField();

                         // Serials are loaded only after all rows have been appended, so they can
                         // be tied to rows that already exist.
                         LoadSerialInfo(result, true);
                     } );
                 } );
            }
        }

        #endregion
        #region 设置控件之间的关系
        /// <summary>
        /// Holds the selected row's warehouse id as it was when the warehouse selector opened.
        /// DoMainGridKtypeSelectorColumnInit sets it, and it is an empty string when no row was
        /// selected.
        /// </summary>
        private string oldKtypeId = "";
        /// <summary>
        /// 	清空界面
        /// </summary>
        protected override void ClearBillData()
        {
            // Only calls the base clearing.
            base.ClearBillData();
        }
        /// <summary>
        /// 单据外观设置
        /// </summary>
        protected override void SetBillClass()
        {
            // The base class settings come first. The packer and checker made below are specific
            // to this document type and form.
            base.SetBillClass();

            // FBillXml must exist before any load or save, because LoadBillData calls
            // SetBackDetailData on it and FormatBillXml calls FormatAllXml on it.
            FBillXml = new CommonClient.Bills.BillsXml.StockManage.BillFactStockOutLibXml( FBills.vchtype );
            // The checker is given the shared FBills state and the form, so it reads the same data
            // the screen shows.
            FBillChecker = new BillCheck.BillFactStockOutLibChecker( FBills, Form );
        }
        /// <summary>
        /// 	设置按钮之间的关系
        /// </summary>
        protected override void SetControlRelation()
        {
            // The base bindings come first. Each line below then hands a form control to a
            // base-class field.
            base.SetControlRelation();

            // Methods here read these fields rather than the form directly. SelectGridBlockNo, the
            // selector handlers and PackageCopyData read billDateEdit for the document date.
            billNumberEdit = Form.edtBillNumber;
            billDateEdit = Form.edtBillDate;
            // The audit image, the mark image, the auditor label and the print count label are
            // handed to the base so that it can show document status.
            imageAudit = Form.imgAudit;
            imageBillMark = Form.imgBillMark;
            lbAuditor = Form.lbAuditor;
            lbPrintCount = Form.lbPrintCount;
            // The pop-tip check box is handed over in the same way.
            ckShowPopTip = Form.ckbShowPopTip;
        }
        /// <summary>
        /// 	设置按钮状态
        /// </summary>
        protected override void SetButtonEnable()
        {
            // The base settings come first. Each line below overwrites one button state with this
            // document's rules.
            base.SetButtonEnable();

            // Saving is allowed for a new document, or for a modified one that is a draft,
            // rejected or posted. Line 212 further requires the add-document permission.
            Form.btnSave.MainBtnEnable = BillModifyState == TBillModifyState.bmsAddNew || ( BillModifyState == TBillModifyState.bmsModified && ( BillState == TBillState.bstDraft || BillState == TBillState.bstReject || BillState == TBillState.bstOut ) );
            // The save menu entry mirrors the save button. It is set again after the permission
            // narrowing further down.
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            // Cancel is on only while a new or modified document is being edited. Modify and
            // delete use !btnCancel.IsEnabled as the test for no edit in progress, so this line
            // has to run before them.
            Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.bmsModified || BillModifyState == TBillModifyState.bmsAddNew;

            // BillUseAuditing switches between two rule sets for save-to-draft and modify. The
            // audit buttons further down also depend on it.
            if ( BillUseAuditing )
            {
                // With auditing on, save-to-draft stays available while saving is allowed, and
                // also for drafts, posted, partly audited and rejected documents.
                Form.meSaveToDraft.IsEnabled = ( Form.meSaveBill.IsEnabled || BillState == TBillState.bstDraft || BillState == TBillState.bstOut || BillState == TBillState.bstPart ) || BillState == TBillState.bstReject;
                // The modify button is built up in steps. First the state must match the
                // permission: rejected needs the modify-operation permission and draft needs the
                // modify-form permission. Then nothing may be in edit, the document must not be in
                // its end state, and the screen must be in the active (view) state.
                Form.btnModify.IsEnabled = (BillState == TBillState.bstReject && PowerDetail.Detail[FuncDetailPowers.fdpModifyOpDocument]) || ( BillState == TBillState.bstDraft && PowerDetail.Detail[FuncDetailPowers.fdpModifyFormDocument] );
                Form.btnModify.IsEnabled = (!Form.btnCancel.IsEnabled) && Form.btnModify.IsEnabled && (!FBills.isEndState);
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && ( BillState == TBillState.bstReject || BillState == TBillState.bstDraft ) && BillModifyState == TBillModifyState.bmsActive;
                // A posted document also cannot be modified once its period is closed.
                if ( BillState == TBillState.bstOut )
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && ( !isEndPeriod );
            }
            else
            {
                // Without auditing, save-to-draft is enabled when saving is allowed or the
                // document is a draft, unless it is partly audited. Posted documents are always
                // included.
                Form.meSaveToDraft.IsEnabled = !( ( !Form.meSaveBill.IsEnabled || BillState == TBillState.bstPart ) && BillState != TBillState.bstDraft ) || BillState == TBillState.bstOut;
                // Without auditing, posted documents can be modified as well as drafts. Both still
                // need one of the two modify permissions.
                Form.btnModify.IsEnabled = ( ( BillState == TBillState.bstReject || BillState == TBillState.bstOut ) && PowerDetail.Detail[FuncDetailPowers.fdpModifyOpDocument] ) || ( BillState == TBillState.bstDraft && PowerDetail.Detail[FuncDetailPowers.fdpModifyFormDocument] );
                // For example, a draft with the modify-form permission that is not being edited,
                // is not in its end state and is shown in view state keeps modify enabled through
                // all three lines.
                Form.btnModify.IsEnabled = (!Form.btnCancel.IsEnabled) && Form.btnModify.IsEnabled && ( PowerDetail.Detail[FuncDetailPowers.fdpModifyOpDocument] || PowerDetail.Detail[FuncDetailPowers.fdpModifyFormDocument] ) && (!FBills.isEndState);
                // A rejected document can pass the first line but is turned off here, because this
                // line keeps only posted and draft documents.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && ( BillState == TBillState.bstOut || BillState == TBillState.bstDraft ) && BillModifyState == TBillModifyState.bmsActive;
                // As in the audited branch, a posted document in a closed period cannot be
                // modified.
                if ( BillState == TBillState.bstOut )
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && ( !isEndPeriod );
            }

            // Whatever the state rules gave, saving also needs the add-document permission.
            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.fdpAddDocument];
            // The menu entry is synced again after the permission narrowing, so button and menu
            // never disagree.
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            // Deletion needs a saved state from the list, no edit in progress, and the delete
            // permission.
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled && ExtendFuc.In( BillState, TBillState.bstDraft, TBillState.bstReject, TBillState.bstPart, TBillState.bstOut, TBillState.bstRefuse ) && PowerDetail.Detail[FuncDetailPowers.fdpDeleteDataDocument];
            // Loading from another document is possible while the document is new, modified or
            // focused, but not while it is merely being viewed.
            Form.btnLoadFromOther.IsEnabled = !(BillModifyState != TBillModifyState.bmsModified && BillModifyState != TBillModifyState.bmsAddNew) || BillModifyState == TBillModifyState.bmsFocuesd;
            // Printing needs the print permission and a screen that is neither focused nor
            // inactive. A blank screen that has just opened cannot print.
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.fdpPrint] && BillModifyState != TBillModifyState.bmsFocuesd && BillModifyState != TBillModifyState.bmsNoActive && PowerDetail.Detail[FuncDetailPowers.fdpPrint];
            // Follow-up documents can only be built from a posted document that is shown in view
            // state.
            Form.btnBuildBill.IsEnabled = Form.btnBuildBill.IsVisible && BillModifyState == TBillModifyState.bmsActive && BillState == TBillState.bstOut;
            // Copying needs a posted, rejected or partly audited document shown in view state,
            // plus the copy permission.
            Form.btnCopyBill.IsEnabled = ( ExtendFuc.In( BillState, TBillState.bstOut, TBillState.bstReject, TBillState.bstPart ) ) && BillModifyState == TBillModifyState.bmsActive && PowerDetail.Detail[FuncDetailPowers.fdpCopyBill];

            // With auditing on, the audit button is always shown and enabled. Only its main action
            // and the three menu entries depend on the document state.
            if ( BillUseAuditing )
            {
                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;
                // Audit is offered only for rejected or partly audited documents in view state
                // that are not in their end state.
                Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.bmsActive && (BillState == TBillState.bstReject || BillState == TBillState.bstPart) && (!FBills.isEndState);
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                // Unaudit applies to posted or partly audited documents in view state that are not
                // in their end state.
                Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.bmsActive && ( BillState == TBillState.bstOut || BillState == TBillState.bstPart ) && (!FBills.isEndState);
                // Re-audit additionally covers rejected documents, under the same view-state and
                // end-state conditions.
                Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.bmsActive && ( BillState == TBillState.bstReject || BillState == TBillState.bstOut || BillState == TBillState.bstPart ) && (!FBills.isEndState);
            }
            else
                Form.btnAuditing.IsVisible = false;

            // Documents of the previous year can never be modified, audited, unaudited or
            // re-audited. Rejected documents additionally lose all audit actions.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && ( !FIsLastYear );
            // Because the audit button itself is turned off here, a rejected or previous-year
            // document loses the whole audit control, not just its main action.
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && ( !FIsLastYear ) && ( !FIsRejected );
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && ( !FIsLastYear ) && ( !FIsRejected );
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && ( !FIsLastYear ) && ( !FIsRejected );

        }
        /// <summary>
        /// 	界面设置
        /// </summary>
        protected override void IniSetControl()
        {
            // The base settings come first, then this screen's user-defined block and title
            // bindings.
            base.IniSetControl();

            // The user-defined block is handed to the base before the title controls are bound.
            userDefinedBlock = Form.blkUserDefined;

            // Each header title property is tied to its editor, so code that walks
            // FBills.BillTitles reaches the matching control.
            FBills.BillTitles[TBillTitleProperty.DATE].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.NUMBER].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.D_TYPE].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.E_TYPE].Controls = Form.edtEType;
            // The STOCK_MANAGE title is the header warehouse editor whose Tag holds the location
            // flag.
            FBills.BillTitles[TBillTitleProperty.STOCK_MANAGE].Controls = Form.edtKType;
            FBills.BillTitles[TBillTitleProperty.B_TYPE].Controls = Form.edtBType;
            FBills.BillTitles[TBillTitleProperty.SUMMARY].Controls = Form.edtSummary;
            {
                // The sixteen user-defined titles are tied to their editors in order. The
                // surrounding braces only group these lines.
                FBills.BillTitles[TBillTitleProperty.USER_DEFINED01].Controls = Form.edtUserDefined01;
                FBills.BillTitles[TBillTitleProperty.USER_DEFINED02].Controls = Form.edtUserDefined02;
                FBills.BillTitles[TBillTitleProperty.USER_DEFINED03].Controls = Form.edtUserDefined03;
                FBills.BillTitles[TBillTitleProperty.USER_DEFINED04].Controls = Form.edtUserDefined04;
                FBills.BillTitles[TBillTitleProperty.USER_DEFINED05].Controls = Form.edtUserDefined05;
                FBills.BillTitles[TBillTitleProperty.USER_DEFINED06].Controls = Form.edtUserDefined06;
                FBills.BillTitles[TBillTitleProperty.USER_DEFINED07].Controls = Form.edtUserDefined07;
                FBills.BillTitles[TBillTitleProperty.USER_DEFINED08].Controls = Form.edtUserDefined08;
                FBills.BillTitles[TBillTitleProperty.USER_DEFINED09].Controls = Form.edtUserDefined09;
                FBills.BillTitles[TBillTitleProperty.USER_DEFINED10].Controls = Form.edtUserDefined10;
                FBills.BillTitles[TBillTitleProperty.USER_DEFINED11].Controls = Form.edtUserDefined11;
                FBills.BillTitles[TBillTitleProperty.USER_DEFINED12].Controls = Form.edtUserDefined12;
                FBills.BillTitles[TBillTitleProperty.USER_DEFINED13].Controls = Form.edtUserDefined13;
                FBills.BillTitles[TBillTitleProperty.USER_DEFINED14].Controls = Form.edtUserDefined14;
                FBills.BillTitles[TBillTitleProperty.USER_DEFINED15].Controls = Form.edtUserDefined15;
                FBills.BillTitles[TBillTitleProperty.USER_DEFINED16].Controls = Form.edtUserDefined16;
            }
        }
        /// <summary>
        /// 	设置图片按钮可见性
        /// </summary>
        protected override void SetImageButton()
        {
            // userDefinedPanel and topImageBtnPanel come from the base. The panel is added to
            // exactly one parent.
            base.SetImageButton();

            // The image button panel goes into the user-defined panel when one exists, and
            // otherwise into the form's own button bar.
            if ( userDefinedPanel != null )
                userDefinedPanel.Items.Add( topImageBtnPanel );
            else
                Form.hbImgBtn1.Items.Add( topImageBtnPanel );
        }
        /// <summary>
        /// 设置标题对应控件的显示文字
        /// </summary>
        protected override void SetBillTitle()
        {
            // The base titles come first. The lines below set only the sixteen user-defined
            // labels.
            base.SetBillTitle();
            // Each user-defined editor shows the display name configured for its matching title,
            // so the labels follow the title settings.
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.USER_DEFINED01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.USER_DEFINED02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.USER_DEFINED03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.USER_DEFINED04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.USER_DEFINED05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.USER_DEFINED06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.USER_DEFINED07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.USER_DEFINED08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.USER_DEFINED09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.USER_DEFINED10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.USER_DEFINED11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.USER_DEFINED12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.USER_DEFINED13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.USER_DEFINED14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.USER_DEFINED15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.USER_DEFINED16].displayName;
        }
        /// <summary>
        /// 	表体右击菜单载入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void DoMainGridPopopMenuLoading( object sender, XWGridPopopMenuEventArgs e )
        {
            // This method builds the whole menu itself and does not call the base. Each entry's
            // Tag holds its TBillPopupItem, which DoMainGridPopopMenuLoaded reads to enable or
            // hide the entry.
            MenuItem menuItem = new MenuItem();
            menuItem.Text = "存货";
            menuItem.Tag = TBillPopupItem.bpiViewPType;
            // BeginGroup starts a new section, so the menu falls into view, row-edit and fill
            // groups.
            menuItem.BeginGroup = true;
            menuItem.Click += this.DoPtypeMenuClick;
            e.PopupMenu.Items.Add( menuItem );

            menuItem = new MenuItem();
            menuItem.Text = "存货图片";
            // The picture entry shares the bpiViewPType tag with the product entry, so the later
            // state pass treats both the same way.
            menuItem.Tag = TBillPopupItem.bpiViewPType;
            menuItem.Click += this.DoPtypePictureMenuClick;
            e.PopupMenu.Items.Add( menuItem );

            menuItem = new MenuItem();
            menuItem.Text = "序列号";
            // The serial entry is tagged bpiViewLocater and opens the serial editor through
            // DobtnSerialNoClick.
            menuItem.Tag = TBillPopupItem.bpiViewLocater;
            menuItem.Click += this.DobtnSerialNoClick;
            e.PopupMenu.Items.Add( menuItem );

            menuItem = new MenuItem();
            menuItem.Text = "前插一行";
            menuItem.Tag = TBillPopupItem.bpiAddRowUp;
            // Insert, delete and the fill entries are enabled or hidden later according to the
            // document state.
            menuItem.BeginGroup = true;
            menuItem.Click += this.DoAddOneRowUp;
            e.PopupMenu.Items.Add( menuItem );

            menuItem = new MenuItem();
            menuItem.Text = "后插一行";
            menuItem.Tag = TBillPopupItem.bpiAddRowDown;
            menuItem.Click += this.DoAddOneRowDown;
            e.PopupMenu.Items.Add( menuItem );

            menuItem = new MenuItem();
            menuItem.Text = "删除一行";
            menuItem.Tag = TBillPopupItem.bpiDelRow;
            menuItem.Click += this.DoDeleteOneRow;
            e.PopupMenu.Items.Add( menuItem );

            menuItem = new MenuItem();
            // Fill entries act on the focused grid column. They are hidden later for columns that
            // cannot be filled.
            menuItem.Text = "整列填充";
            menuItem.BeginGroup = true;
            menuItem.Tag = TBillPopupItem.bpiFillAll;
            menuItem.Click += this.DoFillAllRow;
            e.PopupMenu.Items.Add( menuItem );

            menuItem = new MenuItem();
            menuItem.Text = "空白填充";
            menuItem.Tag = TBillPopupItem.bpiFillEmpty;
            menuItem.Click += this.DoFillEmptyRow;
            e.PopupMenu.Items.Add( menuItem );

            menuItem = new MenuItem();
            menuItem.Text = "整列清空";
            menuItem.Tag = TBillPopupItem.bpiFillClear;
            menuItem.Click += this.DoClearAllRow;
            e.PopupMenu.Items.Add( menuItem );
        }
        /// <summary>
        /// 	表体右击菜单载入完毕
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void DoMainGridPopopMenuLoaded( object sender, XWGridPopopMenuEventArgs e )
        {
            // The base pass runs first. The loop below then overrides states only for row-edit and
            // fill items.
            base.DoMainGridPopopMenuLoaded( sender, e );

            // Items whose Tag is not a TBillPopupItem are left exactly as the base set them.
            foreach ( MenuItem menuItem in e.PopupMenu.Items )
            {
                if ( menuItem.Tag is TBillPopupItem )
                {
                    // Only row insert and delete, and the three fill actions, are changed here.
                    // The view entries keep whatever the base set.
                    switch ( (TBillPopupItem)menuItem.Tag )
                    {
                        case TBillPopupItem.bpiViewPType:
                            break;
                        case TBillPopupItem.bpiViewDept:
                            break;
                        case TBillPopupItem.bpiViewEmp:
                            break;
                        case TBillPopupItem.bpiViewLocater:
                            break;
                        case TBillPopupItem.bpiAddRowUp:
                        case TBillPopupItem.bpiAddRowDown:
                        case TBillPopupItem.bpiDelRow:
                            // Rows cannot be inserted or deleted while the document is only being
                            // viewed.
                            menuItem.IsEnabled = !(BillModifyState == TBillModifyState.bmsActive);
                            break;
                        case TBillPopupItem.bpiFillAll:
                        case TBillPopupItem.bpiFillEmpty:
                        case TBillPopupItem.bpiFillClear:
                            // Fill entries are first reset to visible and enabled, so that only
                            // the condition below decides whether they are shown.
                            menuItem.IsVisible = true;
                            menuItem.IsEnabled = true;
                            // Fill actions are hidden for read-only, basic and fill-excluded
                            // columns, and while the document is only being viewed.
                            if ( Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.bmsActive || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn) || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                            {
                                menuItem.IsVisible = false;
                                menuItem.IsEnabled = false;
                            }
                            break;
                    }
                }
            }
        }

        #endregion
        #region 单据数据相关的操作
        /// <summary>
        /// 	从服务器端返回单据数据并加载到UI元素
        /// </summary>
        /// <param name="billData"></param>
        protected override void LoadBillData( IHashObject billData )
        {
            // Base loading runs first. Header editors, state and grid are then filled from
            // billData.
            base.LoadBillData( billData );

            // The header comes from the first ndxData entry, so the server data must hold at least
            // one.
            HashObject ndxData = (HashObject)( billData.GetValue<IList>( "ndxData" )[0] );
            // Date and number are shown as the text the server sent.
            Form.edtBillDate.Text = ndxData.GetValue<string>( "date" );
            Form.edtBillNumber.Text = ndxData.GetValue<string>( "number" );
            // A code is kept only when its full name is present. A code whose name came back empty
            // is blanked, so the editor never holds an id without a name.
            Form.edtEType.Value = string.IsNullOrEmpty( ndxData.GetValue<string>( "efullname" ) ) ? "" : ndxData.GetValue<string>( "etypeid" );
            // The name is set even when it is empty, so the editor Text always matches what the
            // server returned.
            Form.edtEType.Text = ndxData.GetValue<string>( "efullname" );
            Form.edtDType.Value = string.IsNullOrEmpty( ndxData.GetValue<string>( "dfullname" ) ) ? "" : ndxData.GetValue<string>( "projectid" );
            Form.edtDType.Text = ndxData.GetValue<string>( "dfullname" );
            Form.edtKType.Value = string.IsNullOrEmpty( ndxData.GetValue<string>( "kfullname" ) ) ? "" : ndxData.GetValue<string>( "ktypeid" );
            Form.edtKType.Text = ndxData.GetValue<string>( "kfullname" );
            // The header warehouse's location-management flag comes from retHash and is stored in
            // the editor Tag for the position checks.
            Form.edtKType.Tag = billData.GetValue<IHashObject>( "retHash" ).GetValue<int>( "ManagePosition" );
            // The partner follows the same rule: its id is kept only when the full name is
            // present.
            Form.edtBType.Value = string.IsNullOrEmpty( ndxData.GetValue<string>( "bfullname" ) ) ? "" : ndxData.GetValue<string>( "btypeid" );
            Form.edtBType.Text = ndxData.GetValue<string>( "bfullname" );
            // The summary and the user-defined fields come from the same header entry.
            Form.edtSummary.Text = ndxData.GetValue<string>( "summary" );
            LoadUserDefineData(ndxData);
            // The input number is kept in FBills. DisposeBillData sends it back only for documents
            // saved beyond draft.
            FBills.inputno = ndxData.GetValue<string>( "inputno" );
            // AuditLeveal takes the server's auditleveal value.
            AuditLeveal = ndxData.GetValue<int>( "auditleveal" );
            // The source type and code are kept in BillSourceInfo, and DisposeBillData writes them
            // into the saved data.
            BillSourceInfo.bsiVchtype = ndxData.GetValue<int>( "sourcevchtype" );
            BillSourceInfo.bsiVchCode = ndxData.GetValue<int>( "sourcevchcode" );
            // Date, number and input name of the loaded document are kept as the old document info
            // alongside the timestamp.
            BillOldBillInfo.obDate = ndxData.GetValue<string>( "date" );
            BillOldBillInfo.obNumber = ndxData.GetValue<string>( "number" );
            BillOldBillInfo.obInputName = ndxData.GetValue<string>( "inputname" );
            // The timestamp is kept for the save of a non-draft document, which sends it back with
            // the data. See FormatBillXml.
            BillOldBillInfo.obTimeStamp = ndxData.GetValue<int>( "timestamp" );
            // ReSetBillState turns the server's draft value into BillState. SetButtonEnable,
            // FormatBillXml and DisposeBillData all read that state.
            ReSetBillState( ndxData.GetValue<int>( "draft" ) );

            // The detail list is handed to the XML packer and then shown in the grid, in that
            // order.
            IList detailData = billData.GetValue<IList>( "details" );
            FBillXml.SetBackDetailData(detailData);
            Form.MainGrid.Refresh( detailData );

            // Serials are loaded right after the grid refresh. The unit loop below then works on
            // rows that are already bound.
            LoadSerialInfo(billData.GetValue<IList>("serialdata", null), true);

            // Every loaded row that has a product gets its units reset and is written back at its
            // index.
            for ( int i = 0; i < Form.MainGrid.RecordCount; i++ )
            {
                IHashObject detailDataObject = Form.MainGrid.GetRowData( i );
                // Rows without a product are skipped, so empty trailing rows keep their default
                // units.
                if ( detailDataObject == null || string.IsNullOrEmpty( detailDataObject.GetValue<string>( FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName ) ) )
                    continue;

                ResetUnit( Form.MainGrid, detailDataObject );
                Form.MainGrid.ModifyRowData( i, detailDataObject, true );
            }

            // AfterLoadBill gets the same draft value as ReSetBillState, and it runs after grid
            // and serials are in place.
            AfterLoadBill(ndxData.GetValue<int>("draft"));
        }
        /// <summary>
        /// 	格式化要保存的数据
        /// </summary>
        /// <param name="FBillProcessType"></param>
        /// <param name="ABillData"></param>
        protected override void FormatBillXml( TBillProcessType FBillProcessType, BillData ABillData )
        {
            // Base formatting runs first. The state and the timestamp must be on FBillXml before
            // FormatAllXml reads them.
            base.FormatBillXml( FBillProcessType, ABillData );
            FBillXml.BillState = BillState;
            // Drafts save with timestamp 0. Any other state sends the timestamp read when the
            // document was loaded.
            if ( BillState != TBillState.bstDraft )
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;

            // FormatAllXml gets the process type, the data and the serial list that
            // LoadBillSerialInfo rebuilds from the current rows.
            FBillXml.FormatAllXml(FBillProcessType, ABillData,LoadBillSerialInfo(ABillData));
        }

        /// <summary>
        /// The base list is emptied and rebuilt from FBillSerialNo. Each serial of each
        /// serial-managed row becomes one entry that carries the row's product, warehouse, batch
        /// and position.
        /// </summary>
        protected override List<TBillSerialInfo> LoadBillSerialInfo(BillData billData)
        {
            // The base list is used only as the container.
            List<TBillSerialInfo> billSerialInfos = base.LoadBillSerialInfo(billData);
            billSerialInfos.Clear();
            // Rows are handled in billData.Details order, so the entries come out grouped by row.
            foreach ( BillDetail billDetail in billData.Details )
            {
                // Rows without a serial key, or whose product does not manage serials, add
                // nothing.
                if ( string.IsNullOrEmpty( billDetail.serialguid ) ) continue;
                if ( billDetail.manageserialno == 0 ) continue;
                List<TBillSerialNo> bsnL;
                // A row whose key is missing from FBillSerialNo adds nothing, just like a row
                // without a key.
                if ( FBillSerialNo.TryGetValue( billDetail.serialguid, out bsnL ) )
                {
                    // For example, a serial-managed row with three serials in its list gives three
                    // entries that differ only in SN and Comment.
                    for ( int i = 0; i < bsnL.Count; i++ )
                    {
                        TBillSerialNo bsn = bsnL[i];
                        var bsi = new TBillSerialInfo();
                        // VchCode comes from the data being saved, while VchType comes from
                        // FBills.
                        bsi.VchCode = billData.vchcode;
                        bsi.VchType = FBills.vchtype;
                        bsi.DlyOrder = billDetail.dlyorder;
                        bsi.PtypeId = billDetail.ptypeid;
                        bsi.KtypeId = billDetail.ktypeid;
                        // The four custom ids are carried as Custom1 to Custom4, in the order
                        // ftypeid, stypeid, c3typeid, c4typeid.
                        bsi.Custom1 = billDetail.ftypeid;
                        bsi.Custom2 = billDetail.stypeid;
                        bsi.Custom3 = billDetail.c3typeid;
                        bsi.Custom4 = billDetail.c4typeid;
                        bsi.BlockNo = billDetail.blockno;
                        bsi.ProDate = billDetail.prodate;
                        bsi.Position = billDetail.position;
                        bsi.SN = bsn.SerialNo;
                        bsi.Comment = bsn.Comment;
                        // A positive quantity gives direction -1 (out). A zero or negative
                        // quantity gives 1.
                        if ( billDetail.qty > 0 )
                            bsi.InOut = -1;
                        else
                            bsi.InOut = 1;
                        bsi.RowNo = billDetail.rowNo;
                        bsi.UsedType = billDetail.usedtype;
                        // The source document, type and line of each row are carried into every
                        // serial entry of that row.
                        bsi.SourceVchCode = billDetail.sourcevchcode;
                        bsi.SourceVchType = billDetail.sourcevchtype;
                        bsi.SourceDlyOrder = billDetail.sourcedlyorder;
                        billSerialInfos.Add( bsi );
                    }
                }

            }
            return billSerialInfos;

        }

        /// <summary>
        /// Finishes the base result for saving. It adds the period, input number and source links,
        /// fixes each row's partner and warehouse, converts and rounds quantities, amounts and
        /// prices, and may take the header warehouse from the rows.
        /// </summary>
        protected override BillData DisposeBillData(BillData billData)
        {
            BillData result = base.DisposeBillData(billData);
            // The period is the month of the document date, from 1 to 12.
            result.period = result.billdate.Month;

            // The input number is carried only for documents that have been saved beyond draft.
            // New and draft documents send none.
            if ( BillState != TBillState.bstNew && BillState != TBillState.bstDrafting && BillState != TBillState.bstDraft )
                result.inputno = FBills.inputno;
            // attach is set to 1 on every save from this screen.
            result.attach = 1;
            // Source code and type come from BillSourceInfo. LoadBillData fills both, and loading
            // from another document sets the type.
            result.sourcevchcode = BillSourceInfo.bsiVchCode;
            result.sourcevchtype = BillSourceInfo.bsiVchtype;
            // These four values track the first row warehouse and the number of rows without one,
            // for the header fallback after the loop.
            string firstKTypeId = "";
            string firstKTypeName = "";
            int firstK_managePos = 0;
            int nullK_ID = 0;
            int rowIndex = 0;
            // Whether the grid shows a warehouse column decides, together with the screen state,
            // whether row warehouses are kept.
            bool isKtypeColExists = BillFunction.CheckKtypeColExists( Form.MainGrid );
            foreach ( BillDetail bd in billData.Details )
            {
                rowIndex++;
                // custom5 gets the 1-based position of the row in the saved list. For example, the
                // third row gets "3".
                bd.custom5 = rowIndex.ToString();
                // Without a warehouse column, a document saved from view state drops row
                // warehouses so that every row takes the header warehouse on the next line.
                bd.ktypeid = ( isKtypeColExists || BillModifyState != TBillModifyState.bmsActive ) ? bd.ktypeid : "";
                // Every row takes the header partner, whatever it held before.
                bd.btypeid = result.btypeid;
                // After this line, a row has an empty warehouse only when the header has none
                // either.
                bd.ktypeid = bd.ktypeid.Equals( string.Empty ) ? result.ktypeid : bd.ktypeid;
                bd.usedtype = 1;
                bd.groupId = 0;
                // A unit rate of 0 is treated as 1, so the conversions below never multiply by
                // zero.
                bd.unitrate1 = bd.unitrate1 == 0 ? 1 : bd.unitrate1;
                // Draft rows are saved without a detail order number.
                if ( BillState == TBillState.bstDraft )
                    bd.dlyorder = 0;
                if ( bd.unit == 2 )
                {
                    bd.qty = bd.qty.ToQty() * bd.unitrate1;
                }
                else if ( bd.unit == 3 )
                {
                    bd.qty = bd.qty.ToQty() * bd.unitrate2;
                }
                // Counts rows without a warehouse and remembers the first row warehouse for the
                // header fallback below.
                if (bd.ktypeid.Equals( string.Empty ))
                    nullK_ID++;
                else if ( string.IsNullOrEmpty( firstKTypeId ) )
                {
                    // Only the first row with a warehouse is remembered, with its name and
                    // location flag.
                    firstKTypeId = bd.ktypeid;
                    firstKTypeName = bd.kfullname;
                    firstK_managePos = bd.manageposition;
                }

                // The quantity finally saved is the base-unit quantity, rounded to quantity
                // precision.
                bd.qty = bd.baseqty.ToQty();

                // Secondary quantities and toqty use quantity precision, the totals use amount
                // precision, and freedom14 to freedom16 use the numeric free-field precision.
                bd.fzqty = bd.fzqty.ToQty();
                bd.fzqty2 = bd.fzqty2.ToQty();
                bd.toqty = bd.toqty.ToQty();
                bd.total =  bd.total.ToTotal();
                bd.discounttotal = bd.discounttotal.ToTotal();
                bd.taxtotal = bd.taxtotal.ToTotal();
                bd.tax_total = bd.tax_total.ToTotal();
                bd.costtotal = bd.costtotal.ToTotal();
                bd.invoicetotal = bd.invoicetotal.ToTotal();
                bd.vchtotal = bd.vchtotal.ToTotal();
                bd.gatheringtotal = bd.gatheringtotal.ToTotal();
                bd.freedom14 = bd.freedom14.ToNumFreeDom();
                bd.freedom15 = bd.freedom15.ToNumFreeDom();
                bd.freedom16 = bd.freedom16.ToNumFreeDom();

                // Document types with dynamic price precision round prices with the tax-price
                // precision. All others use the ordinary price precision.
                if ( BillBasicConfig.DynamicPriceBitVchtypes.Contains( FBills.vchtype ) )
                {
                    // Price, discount price and tax price are always rounded with one precision,
                    // chosen once per document type.
                    bd.price = bd.price.ToTaxPrice();
                    bd.discountprice = bd.discountprice.ToTaxPrice();
                    bd.taxprice = bd.taxprice.ToTaxPrice();
                }
                else
                {
                    bd.price = bd.price.ToPrice();
                    bd.discountprice = bd.discountprice.ToPrice();
                    bd.taxprice = bd.taxprice.ToPrice();
                }
            }
            // If the header has no warehouse but every row has one, the header takes the first
            // row's warehouse, name and location flag.
            if ( ( result.ktypeid.Equals( string.Empty ) || string.IsNullOrEmpty( Form.edtKType.Text ) ) && nullK_ID == 0 && !string.IsNullOrEmpty( firstKTypeId ) )
            {
                // The header editor is updated as well, so the screen shows the warehouse the
                // document was saved with.
                Form.edtKType.Value = firstKTypeId;
                Form.edtKType.Text = firstKTypeName;
                // The Tag takes the first row's location flag, so later position checks agree with
                // the new header warehouse.
                Form.edtKType.Tag = firstK_managePos;
                result.ktypeid = firstKTypeId;
            }
            return result;
        }
        #endregion
        #region Grid相关操作


        /// <summary>
        /// The base init runs first. A selector helper is then built for this call from the owning
        /// grid, FBills and the form, and it handles the product pick.
        /// </summary>
        public override void DoMainGridPtypeSelectorColumnInit( object sender, SelectorInitEventArgs e )
        {
            base.DoMainGridPtypeSelectorColumnInit( sender, e );
            BillFactStockOutLibGridSelector bb = new BillFactStockOutLibGridSelector( ( ( Column )sender ).OwningGrid as CMXWGrid, FBills, Form );
            bb.DoPtypColumnSelected( sender );
        }

        /// <summary>
        /// This position init does not call the base method and leaves all the work to the helper.
        /// </summary>
        public override void DoMainGridPositionSelectorColumnInit( object sender, SelectorInitEventArgs e )
        {
            BillFactStockOutLibGridSelector bb = new BillFactStockOutLibGridSelector( ( ( Column )sender ).OwningGrid as CMXWGrid, FBills, Form );
            bb.DoPositionColumnSelected( sender );
        }

        /// <summary>
        /// 存货ID列选择按钮单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoMainGridPtypeColumnButtonClick( object sender, SelectorButtonClickEventArgs e )
        {
            // The base runs first. The lines below then replace the selector options and
            // parameters for this column.
            base.DoMainGridPtypeColumnButtonClick( sender, e );

            // The selected row may be null, and each check below allows for that.
            IHashObject rowData = Form.MainGrid.SelectedRowData;

            SelectorColumn pdColumn = sender as SelectorColumn;
            // Product code and name pickers exclude service items, zero-stock items and stopped
            // items while the row has no product yet. Once a product is set, only the zero filter
            // applies, and the default-partner and stop filters are always added.
            if (pdColumn.DataField == "pusercode" ||
                pdColumn.DataField == "pfullname")
            {
                // For example, on an empty row the final list is NotServe, NotZero, StopUse,
                // NODefaultSupplier, NODefaultClient, FilterStop. On a row with a product it is
                // NotZero plus the last three.
                if ( rowData == null || string.IsNullOrEmpty( rowData.GetValue<string>( "ptypeid" ) ) )
                     pdColumn.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.bsoNotServe,BaseSelectOption.bsoNotZero, BaseSelectOption.bsoStopUse };
                else
                    pdColumn.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.bsoNotZero };
                ( pdColumn.SelectorPageParams["SelectOption"] as List<BaseSelectOption> ).Add( BaseSelectOption.bsoNODefaultSupplier );
                ( pdColumn.SelectorPageParams["SelectOption"] as List<BaseSelectOption> ).Add( BaseSelectOption.bsoNODefaultClient );
                ( pdColumn.SelectorPageParams["SelectOption"] as List<BaseSelectOption> ).Add( BaseSelectOption.bsoFilterStop );
            }
            else
                pdColumn.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>{ BaseSelectOption.bsoNotZero };

            // The stored type goes under 'vchtype' and the real type under 'realvchtype'. The date
            // goes under both 'billDate' and 'billdate'.
            pdColumn.SelectorPageParams["vchtype"] = FBills.vchtype;
            pdColumn.SelectorPageParams["billDate"] = billDateEdit.Text;
            // The row warehouse is used when a warehouse column exists and the row has one.
            // Otherwise the header warehouse is used.
            pdColumn.SelectorPageParams["ktypeid"] = ( BillFunction.CheckKtypeColExists( Form.MainGrid ) && rowData != null && !string.IsNullOrEmpty( rowData.GetValue<string>( "ktypeid" ) ) ) ? rowData.GetValue<string>( "ktypeid" ) : ( ( EditControl )Form.edtKType ).Value;
            // filterStr carries the typed text only when the editor text was changed. Otherwise it
            // is an empty string.
            pdColumn.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
            pdColumn.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            pdColumn.SelectorPageParams["billdate"] = billDateEdit.Text;
        }

        public override void DoMainGridPositionColumnButtonClick( object sender, SelectorButtonClickEventArgs e )
        {
            // The base runs first. All position-selector parameters are then rebuilt from the
            // selected row.
            base.DoMainGridPositionColumnButtonClick( sender, e );

            // A missing selected row becomes an empty object, so every parameter below falls back
            // to an empty string.
            IHashObject rowData = Form.MainGrid.SelectedRowData == null ? new HashObject() : Form.MainGrid.SelectedRowData;

            SelectorColumn posColumn = sender as SelectorColumn;

            // The option list is the same three entries whatever the row holds.
            posColumn.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.bsoNotServe,BaseSelectOption.bsoNotZero, BaseSelectOption.bsoStopUse };

            posColumn.SelectorPageParams["vchtype"] = FBills.vchtype;
            posColumn.SelectorPageParams["billDate"] = billDateEdit.Text;
            // The row's product, warehouse, batch, production date and four custom ids narrow the
            // position list. Each is read with an empty default.
            posColumn.SelectorPageParams["ptypeid"] = rowData.GetValue<string>( FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName, "" );
            posColumn.SelectorPageParams["ktypeid"] = rowData.GetValue<string>( FBills.BillMainFields[TBillColumnNumField.ktypeid].szDataBaseName, "" );
            // An empty row warehouse falls back to the header warehouse.
            if ( string.IsNullOrEmpty( posColumn.SelectorPageParams.GetValue<string>( "ktypeid" ) ) )
                posColumn.SelectorPageParams["ktypeid"] = ( ( EditControl )Form.edtKType ).Value.ToString();
            posColumn.SelectorPageParams["blockno"] = rowData.GetValue<string>( FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName, "" );
            posColumn.SelectorPageParams["prodate"] = rowData.GetValue<string>( FBills.BillMainFields[TBillColumnNumField.prodate].szDataBaseName, "" );
            posColumn.SelectorPageParams["custom1"] = rowData.GetValue<string>( FBills.BillMainFields[TBillColumnNumField.ftypeid].szDataBaseName, "" );
            posColumn.SelectorPageParams["custom2"] = rowData.GetValue<string>( FBills.BillMainFields[TBillColumnNumField.stypeid].szDataBaseName, "" );
            // custom3 and custom4 are read from plain keys, while the other values use mapped
            // field names.
            posColumn.SelectorPageParams["custom3"] = rowData.GetValue<string>( "c3typeid", "" );
            posColumn.SelectorPageParams["custom4"] = rowData.GetValue<string>( "c4typeid", "" );

            // The typed search text is passed only when the selector was opened as a filter.
            if ( posColumn.SelectorPageParams.GetValue<bool>( "isFilter", false ) )
                posColumn.SelectorPageParams["searchstring"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
        }


        public override void DoCellBeginEdit( object sender, DataGridCellBeginEditEventArgs e )
        {
            base.DoCellBeginEdit( sender, e );
            XWGrid gridData = ( XWGrid )sender;
            string dataField = e.Column.DataField;
            IHashObject data = ( IHashObject )e.RowData;

            // Editing is cancelled whenever ColumnCanModify refuses, so all per-column edit rules
            // sit in that one method.
            if ( (!ColumnCanModify( e.Column, e.RowIndex, data )) )
                e.Cancel = true;
        }

        /// <summary>
        /// Decides whether one cell may be edited. The base decides first, then each rule below can
        /// only refuse, and true is returned when no rule refuses.
        /// </summary>
        public override bool ColumnCanModify( Column column, int rowIndex, IHashObject data )
        {
            if ( !base.ColumnCanModify( column, rowIndex, data ) ) return false;

            String columnNumX = column.DataField;
            // Apart from the product and warehouse columns, no cell can be edited until the row
            // has a product.
            if ( columnNumX != "pusercode" && columnNumX != "pfullname" && columnNumX != "kusercode" && columnNumX != "kfullname" )
            {
                if ( data == null || string.IsNullOrEmpty( data.GetValue<string>( "ptypeid" ) ) ) return false;
            }
            // Position cells are editable only when the warehouse in effect manages positions.
            // That is the row's own flag when the row has a warehouse, and the header Tag
            // otherwise.
            if ( columnNumX.Equals( "psusercode" ) || columnNumX.Equals( "psfullname" ) )
            {
                // The row's own warehouse decides which location flag applies.
                string ktypeId = data == null ? "" : data.GetValue<string>( FBills.BillMainFields[TBillColumnNumField.ktypeid].szDataBaseName, "" );
                if ( string.IsNullOrEmpty( ktypeId ) )
                {
                    ktypeId = string.IsNullOrEmpty(Form.edtKType.Text) ? "" : ((EditControl)Form.edtKType).Value.ToString();
                    if ( Form.edtKType.Tag.ToInt32() == 0 ) return false; //表头不管理货位，表体货位字段不可编辑
                }
                else
                {
                    if ( data != null && data.GetValue<int>( FBills.BillMainFields[TBillColumnNumField.manageposition].szDataBaseName, 0 ) == 0 ) return false; //表体不管理货位字段不可编辑
                }
                // If the header editor has no text the id stays empty, which refuses the edit even
                // when the header Tag is nonzero.
                if ( string.IsNullOrEmpty(ktypeId) ) return false;
            }
            // The first and second secondary-quantity columns defer to BillFunction checks on the
            // grid and the row.
            if (columnNumX.Equals(FBills.BillMainFields[TBillColumnNumField.fzqty].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data)) return false;
            }
            if (columnNumX.Equals(FBills.BillMainFields[TBillColumnNumField.inputqty2].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data)) return false;
            }
            // Batch and production date need a batch-managed product, and each custom column needs
            // its own management flag on the row.
            if ( ( columnNumX.Equals( FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName ) || columnNumX.Equals( FBills.BillMainFields[TBillColumnNumField.prodate].szDataBaseName ) ) && data != null && data.GetValue<int>( FBills.BillMainFields[TBillColumnNumField.managelocus].szDataBaseName, 0 ) == 0 )
                return false;
            // Custom columns one to four each need their own management flag. A flag of 0 or a
            // missing flag refuses the edit.
            if ( columnNumX.Equals( "ct1fullname" ) && data != null && data.GetValue<int>( FBills.BillMainFields[TBillColumnNumField.managect1].szDataBaseName, 0 ) == 0 )
                return false;
            if ( columnNumX.Equals( "ct2fullname" ) && data != null && data.GetValue<int>( FBills.BillMainFields[TBillColumnNumField.managect2].szDataBaseName, 0 ) == 0 )
                return false;
            if ( columnNumX.Equals( "c3typeid" ) && data != null && data.GetValue<int>( FBills.BillMainFields[TBillColumnNumField.managect3].szDataBaseName, 0 ) == 0 )
                return false;
            if ( columnNumX.Equals( "c4typeid" ) && data != null && data.GetValue<int>( FBills.BillMainFields[TBillColumnNumField.managect4].szDataBaseName, 0 ) == 0 )
                return false;
            return true;
        }

        public override void DoMainGridKtypeSelectorColumnInit( object sender, SelectorInitEventArgs e )
        {
            // The base init runs first. The previous warehouse and the product filter are then
            // recorded for this pick.
            base.DoMainGridKtypeSelectorColumnInit( sender, e );

            // The row's current warehouse is remembered before selection. A missing row gives an
            // empty string.
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            if (rowData == null)
                oldKtypeId = "";
            else
                oldKtypeId = rowData.GetValue<string>( FBills.BillMainFields[TBillColumnNumField.ktypeid].szDataBaseName, "" );

            SelectorColumn ktypeIdColumn = sender as SelectorColumn;
            // The row's product id is passed as PTypeID, or an empty string when no row is
            // selected.
            ktypeIdColumn.SelectorPageParams["PTypeID"] = rowData == null ? string.Empty : rowData.GetValue<string>( "ptypeid" );
        }

        /// <summary>
        /// After a selector pick this only clears positions on the warehouse columns. After typed
        /// edits it keeps ids and names paired and empties rows whose product or warehouse text was
        /// cleared.
        /// </summary>
        public override void DoSelectionColumnChange( object sender, ColumnChangeEventArgs e )
        {
            base.DoSelectionColumnChange( sender, e );
            SelectorColumn columnChange = sender as SelectorColumn;
            XWGrid gridData = columnChange.OwningGrid as XWGrid;
            // After a warehouse is picked through the selector, positions are cleared when the
            // warehouse now in effect does not manage them. The flag is reset on every pass.
            if ( isSelector )
            {
                if ( columnChange.DataField.Equals( "kusercode" ) || columnChange.DataField.Equals( "kfullname" ) )
                {
                    IHashObject rowData = Form.MainGrid.SelectedRowData;
                    // With no selected row the method returns before isSelector is reset.
                    if ( rowData == null ) return;
                    string ktypeId = rowData.GetValue<string>( FBills.BillMainFields[TBillColumnNumField.ktypeid].szDataBaseName, "" );
                    if ( string.IsNullOrEmpty( ktypeId ) )
                    {
                        if ( string.IsNullOrEmpty( Form.edtKType.Text ) || Form.edtKType.Tag.ToInt32() == 0 )
                        {
                            //存现清空仓位
                            rowData["position"] = "";
                            rowData["psusercode"] = "";
                            rowData["psfullname"] = "";
                        }
                    }
                    else
                    {
                        if ( rowData.GetValue<int>( FBills.BillMainFields[TBillColumnNumField.manageposition].szDataBaseName, 0 ) == 0 )
                        {
                            //自行清空仓位
                            rowData["position"] = "";
                            rowData["psusercode"] = "";
                            rowData["psfullname"] = "";
                        }
                    }
                    // The row is written back even when nothing was cleared.
                    gridData.ModifySelectedRowData( rowData );
                }
                // The flag is cleared here, so the next change of any column goes through the
                // typed-edit branch below.
                isSelector = false;
                return;
            }
            // Without a selector pick, the action depends on which column changed. Columns not
            // listed do nothing here.
            switch ( columnChange.DataField )
            {
                case "pusercode":
                case "pfullname":
                    {
                        // Clearing the product text on a row that had a product empties the whole
                        // row.
                        if ( !string.IsNullOrEmpty( gridData.SelectedRowData.GetValue<string>( "ptypeid" ) ) )
                        {
                            if ( string.IsNullOrEmpty( gridData.SelectedRowData.GetValue<string>( columnChange.DataField ) ) )
                                gridData.ModifySelectedRowData( null );
                        }
                        break;
                    }
                case "kusercode":
                case "kfullname":
                    {
                        IHashObject rowData = gridData.SelectedRowData;
                        // Clearing the warehouse text removes the row warehouse and its flag. The
                        // row is emptied if it has no product either.
                        if ( !string.IsNullOrEmpty( gridData.SelectedRowData.GetValue<string>( "ktypeid" ) ) )
                        {
                            if ( string.IsNullOrEmpty( gridData.SelectedRowData.GetValue<string>( columnChange.DataField ) ) )
                            {
                                rowData["ktypeid"] = "";
                                rowData["kusercode"] = "";
                                rowData["kfullname"] = "";
                                // The row flag is zeroed along with the id, so ColumnCanModify
                                // then falls back to the header Tag for position edits.
                                rowData["manageposition"] = 0;
                                if ( string.IsNullOrEmpty( Form.edtKType.Text ) || Form.edtKType.Tag.ToInt32() == 0 )
                                {
                                    //存现清空仓位
                                    rowData["position"] = "";
                                    rowData["psusercode"] = "";
                                    rowData["psfullname"] = "";
                                }
                                // A row that still has a product is kept, and one without a
                                // product is emptied.
                                if ( !string.IsNullOrEmpty( rowData.GetValue<string>( "ptypeid" ) ) )
                                    gridData.ModifySelectedRowData( rowData );
                                else
                                    gridData.ModifySelectedRowData( null );
                            }
                            else if ( rowData.GetValue<int>( FBills.BillMainFields[TBillColumnNumField.manageposition].szDataBaseName, 0 ) == 0 )
                            {
                                //自行清空仓位
                                rowData["position"] = "";
                                rowData["psusercode"] = "";
                                rowData["psfullname"] = "";
                                gridData.ModifySelectedRowData( rowData );
                            }
                        }
                        else
                        {
                            // A row without its own warehouse follows the header. Positions are
                            // cleared when the header has no text or does not manage positions.
                            if ( string.IsNullOrEmpty( Form.edtKType.Text ) || Form.edtKType.Tag.ToInt32() == 0 )
                            {
                                //存现清空仓位
                                rowData["position"] = "";
                                rowData["psusercode"] = "";
                                rowData["psfullname"] = "";
                                gridData.ModifySelectedRowData( rowData );
                            }
                        }
                        break;
                    }
                case "psusercode":
                case "psfullname":
                    {
                        // Clearing the position text clears the position id and both of its names
                        // together.
                        if ( !string.IsNullOrEmpty( gridData.SelectedRowData.GetValue<string>( "position" ) ) )
                        {
                            // Only a cleared text acts. Other edits to the position text change
                            // nothing here.
                            if ( string.IsNullOrEmpty( gridData.SelectedRowData.GetValue<string>( columnChange.DataField ) ) )
                            {
                                IHashObject rowData = gridData.SelectedRowData;
                                //存现清空仓位
                                rowData["position"] = "";
                                rowData["psusercode"] = "";
                                rowData["psfullname"] = "";
                                gridData.ModifySelectedRowData( rowData );
                            }
                        }
                        break;
                    }
                case "ct1fullname":
                    {
                        // Clearing a custom column's text also clears its id, so id and name stay
                        // paired.
                        if ( !string.IsNullOrEmpty( gridData.SelectedRowData.GetValue<string>( "ftypeid" ) ) )
                        {
                            if ( string.IsNullOrEmpty( gridData.SelectedRowData.GetValue<string>( columnChange.DataField ) ) )
                            {
                                IHashObject rowData = gridData.SelectedRowData;
                                rowData["ftypeid"] = "";
                                rowData["ct1fullname"] = "";
                                gridData.ModifySelectedRowData( rowData );
                            }
                        }
                        break;
                    }
                case "ct2fullname":
                    {
                        // The second custom column works like the first: clearing its name clears
                        // stypeid too.
                        if ( !string.IsNullOrEmpty( gridData.SelectedRowData.GetValue<string>( "stypeid" ) ) )
                        {
                            if ( string.IsNullOrEmpty( gridData.SelectedRowData.GetValue<string>( columnChange.DataField ) ) )
                            {
                                IHashObject rowData = gridData.SelectedRowData;
                                rowData["stypeid"] = "";
                                rowData["ct2fullname"] = "";
                                gridData.ModifySelectedRowData( rowData );
                            }
                        }
                        break;
                    }
            }
        }
        #endregion
        #region 按钮事件
        /// <summary>
        /// Loads rows from sales documents chosen through a query. An empty header warehouse or
        /// partner is sent as "00000", and an empty department as an empty string.
        /// </summary>
        internal void DobtnLoadFromOtherClick( object sender, EventArgs e )
        {
            // The query conditions start from the sales document type and the current header
            // warehouse, partner and MType values.
            TBasicParams condParams = new TBasicParams();
            condParams.VchType = ((int)TBillsEnum.FactSaleBill).ToString();
            condParams.KTypeId = string.IsNullOrEmpty( ( ( EditControl )Form.edtKType ).Value.ToString() ) ? "00000" : ( ( EditControl )Form.edtKType ).Value.ToString();
            condParams.BTypeId = string.IsNullOrEmpty( ( ( EditControl )Form.edtBType ).Value.ToString() ) ? "00000" : ( ( EditControl )Form.edtBType ).Value.ToString();
            condParams.MTypeId = string.IsNullOrEmpty( ( ( EditControl )Form.edtMType ).Value.ToString() ) ? "" : ( ( EditControl )Form.edtMType ).Value.ToString();
            ReportQueryCondition rqCond = new ReportQueryCondition( condParams );

            BaseQueryFormAction queryform = new BaseQueryFormAction( rqCond.CondBillFactOutLib() );
            queryform.Form.ShowModal();
            // Everything after the query runs from its Ok event. It picks documents in a result
            // list, loads their rows from the server, and fills this screen.
            queryform.Form.Ok+=new EventHandler<CancelEventArgs>((sen,ee)=>
                {
                    // The type chosen in the query, read from 'VchType', is copied to 'vchtype',
                    // and this screen's type is passed as the source type for the result list.
                    queryform.Form.PageParams["vchtype"] = queryform.Form.PageParams.GetValue<int>("VchType");
                    queryform.Form.PageParams["sourcevchtype"] = FBills.vchtype;
                    queryform.Form.PageParams["resulttype"] = ResultType.LoadBill;
                    // The warehouse lookup is taken from the header as it is when the query is
                    // confirmed, and is used for rows that have no warehouse.
                    IHashObject ktypeHash = Service.GetKtypeInfo(((EditControl)Form.edtKType).Value.ToString());
                    if (ktypeHash == null)
                        ktypeHash = new HashObject();
                    FactStockBillByVchTypeAction queryResultForm = new FactStockBillByVchTypeAction();
                    // The result list gets the query form's PageParams object itself, so both
                    // forms work on the same parameters.
                    queryResultForm.PageParams = queryform.Form.PageParams;
                    queryResultForm.Form.ShowModal();
                    queryResultForm.OnSelected += new BillSelectedEventHandler((result) =>
                        {
                            // The chosen document codes and row orders are sent as strings from
                            // the result, together with the queried type.
                            Service.LoadOtherBill(result.GetValue<string>("VchCodeList"), result.GetValue<string>("OrderList"), queryform.Form.PageParams.GetValue<int>("VchType"), (loadresult) =>
                                {
                                    // The source type recorded is the document type chosen in the
                                    // query.
                                    BillSourceInfo.bsiVchtype = queryform.Form.PageParams.GetValue<int>("VchType");
                                    // The hook gets the source type, this type and the loaded rows
                                    // before they reach the grid. No header entry is passed.
                                    HookObject.HookBillBuildBillDataTable(BillSourceInfo.bsiVchtype, FBills.vchtype, 0, null, loadresult.GetValue<IList>( "details" ));
                                    
                                    LoadBillDataFromOther( loadresult, ktypeHash );
                                    // The state is set after the rows are in, matching the build
                                    // path.
                                    BillModifyState = TBillModifyState.bmsAddNew;
                                } );

                        } );
                    
                } );
        }

        /// <summary>
        /// Replaces all grid rows with the given details. The first detail also sets the header and
        /// the summary, which starts with "源单号：" and the source number.
        /// </summary>
        public void LoadBillDataFromOther( IHashObject data ,IHashObject ktypeHash)
        {
            // The grid is cleared first, even when the details turn out to be null.
            Form.MainGrid.Clear();
            IList details = data.GetValue<IList>( "details" );
            // With no details the grid is left cleared and nothing else changes.
            if ( details == null )
                return;
            bool isFirst = true;
            foreach ( object detailsObject in details )
            {
                HashObject detailsData = detailsObject as HashObject;
                // Only the first detail sets the header. Later details add rows without touching
                // the header editors.
                if ( isFirst )
                {
                    Form.edtBType.Value = detailsData.GetValue<string>( "btypeid" );
                    Form.edtBType.Text = detailsData.GetValue<string>( "bfullname" );
                    Form.edtEType.Value = detailsData.GetValue<string>( "etypeid" );
                    Form.edtEType.Text = detailsData.GetValue<string>( "efullname" );
                    Form.edtDType.Value = detailsData.GetValue<string>( "projectid" );
                    Form.edtDType.Text = detailsData.GetValue<string>( "dfullname" );
                    Form.edtKType.Value = detailsData.GetValue<string>( "ktypeid" );
                    Form.edtKType.Text = detailsData.GetValue<string>( "kfullname" );
                    // The location flag is fetched for the first row's warehouse and stored in the
                    // Tag, as the build path does.
                    Form.edtKType.Tag = Service.GetStockManagePosition(detailsData.GetValue<string>( "ktypeid" ));

                    // The summary is the prefix 源单号：, the first row's number, the character 等, and
                    // that row's 'ndxsummary'.
                    Form.edtSummary.Text = "源单号：" + detailsData.GetValue<string>( "number" ) + "等" + detailsData.GetValue<string>("ndxsummary");
                    LoadUserDefineData( detailsData );
                    isFirst = false;
                }

                // These are the same field mappings as in AutoBuildSelf: order, code, type,
                // c0sumqty 0, base unit and comment.
                detailsData[FBills.BillMainFields[TBillColumnNumField.dlyorder].szDataBaseName] = detailsData.GetValue<int>( "dlyorder" );
                detailsData[FBills.BillMainFields[TBillColumnNumField.vchcode].szDataBaseName] = detailsData.GetValue<int>( "vchcode" );
                detailsData[FBills.BillMainFields[TBillColumnNumField.vchtype].szDataBaseName] = detailsData.GetValue<int>( "vchtype" );
                detailsData[FBills.BillMainFields[TBillColumnNumField.c0sumqty].szDataBaseName] = 0;
                detailsData[FBills.BillMainFields[TBillColumnNumField.baseunit].szDataBaseName] = detailsData.GetValue<string>( "baseunit" );
                detailsData[FBills.BillMainFields[TBillColumnNumField.comment].szDataBaseName] = detailsData.GetValue<string>( "comment" );
                double inqty = detailsData.GetValue<double>( "qty" );
                // This works like the build path: the remaining quantity is qty minus toqty, and 0
                // if its sign flips. Unlike that path, rows with a non-positive quantity are still
                // appended.
                double selfqty = detailsData.GetValue<double>("qty") - detailsData.GetValue<double>("toqty");
                if (!CommonFunc.DoubleValueSameDirection(selfqty, inqty))
                {
                    selfqty = 0;
                }
                detailsData[FBills.BillMainFields[TBillColumnNumField.toqty].szDataBaseName] = 0;
                detailsData[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = selfqty;
                detailsData[FBills.BillMainFields[TBillColumnNumField.inputqty].szDataBaseName] = selfqty;
                // A row without a warehouse takes the header warehouse, with code and name from
                // ktypeHash, which was looked up when the query was confirmed.
                if (detailsData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ktypeid].szDataBaseName, "").Equals(string.Empty))
                {
                    detailsData[FBills.BillMainFields[TBillColumnNumField.ktypeid].szDataBaseName] = ((EditControl)Form.edtKType).Value.ToString();
                    detailsData["kusercode"] = ktypeHash.GetValue<string>("usercode", "");
                    detailsData["kfullname"] = ktypeHash.GetValue<string>("kfullname", "");
                }

                // Units are reset for each row before it is appended.
                ResetUnit( Form.MainGrid, detailsData );

                Form.MainGrid.AppendRowData( detailsData );
            }
            // Free fields are reset and serials loaded after all rows are in the grid, in the same
            // order as the build path.
            ResetBillFreedomField();
            LoadSerialInfo(data.GetValue<IList>("serialdata", null), true);
        }

        #endregion
        #region 判断选择的存货 选择存货是触发

        /// <summary>
        /// Opens the batch picker for a batch-managed row and spreads the chosen batches over the
        /// grid. It does nothing in view state or when the row has no product.
        /// </summary>
        protected override void SelectGridBlockNo( CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol ,bool isAuto )
        {
            // The base runs first. The checks after it decide whether this version opens a picker
            // at all.
            base.SelectGridBlockNo( AGrid, ARow, data, ASelectNextCol ,isAuto );
            if ( BillModifyState == TBillModifyState.bmsActive ) return;
            if ( data == null || string.IsNullOrEmpty( data.GetValue<string>( "ptypeid" ) ) ) return;

            // Rows whose product has managelocus 0 return here without a picker.
            if ( data.GetValue<int>( AGrid.CMVchNumbers[TBillColumnNumField.managelocus].szDataBaseName ) == 0 ) return;
            // AOldRow moves down as rows are inserted, and selectRow stays at the starting row.
            // hasRefreshSelectRow records whether that row has already been filled or matched.
            int AOldRow = ARow;
            int selectRow = AOldRow;
            bool hasRefreshSelectRow = false;

            // The header warehouse is used unless a warehouse column exists and the row has a
            // warehouse of its own.
            string ktypeId = ( ( EditControl )Form.edtKType ).Value.ToString();
            //判断第一列是否有仓库列
            bool isKtypeColExists = BillFunction.CheckKtypeColExists( AGrid );
            if ( isKtypeColExists )
                ktypeId = string.IsNullOrEmpty( data.GetValue<string>( "ktypeid" ) ) ? ktypeId : data.GetValue<string>( "ktypeid" );

            IHashObject parameters = new HashObject();
            parameters["style"] = TSelectPStyle.spsBlockNo;
            parameters["ptypeid"] = data.GetValue<string>( AGrid.CMVchNumbers[TBillColumnNumField.ptypeid].szDataBaseName );
            parameters["ktypeid"] = ktypeId;
            // The partner is always sent empty to this picker.
            parameters["btypeid"] = "";
            parameters["custom1"] = data.GetValue<string>( AGrid.CMVchNumbers[TBillColumnNumField.ftypeid].szDataBaseName );
            parameters["custom2"] = data.GetValue<string>( AGrid.CMVchNumbers[TBillColumnNumField.stypeid].szDataBaseName );
            parameters["custom3"] = data.GetValue<string>( "c3typeid", "" );
            parameters["custom4"] = data.GetValue<string>( "c4typeid", "" );
            parameters["pstypeid"] = data.GetValue<string>( AGrid.CMVchNumbers[TBillColumnNumField.position].szDataBaseName );
            parameters["vchtype"] = FBills.realvchtype;
            parameters["billdate"] = billDateEdit.Text;
            // The row's base quantity goes to the picker as qty, or 0 when it is missing.
            parameters["qty"] = data.GetValue<double>( "baseqty", 0 );

            FactGoodsAction goodsSelectAction = new FactGoodsAction();
            goodsSelectAction.PageParams = parameters;
            goodsSelectAction.Form.ShowModal();
            // The picker returns a list of stock rows. A single result and several results take
            // different paths.
            goodsSelectAction.OnSelected += new SelectorSelectedHandler( ( result ) =>
            {
                HashObjectList goodsResult = ( HashObjectList )result.Value;
                // A single result overwrites the selected row in place.
                if ( goodsResult.Count == 1 )
                {
                    // Warehouse fields are taken from the result only when the grid has a
                    // warehouse column. Otherwise the row keeps its own warehouse.
                    if ( isKtypeColExists )
                    {
                        data[AGrid.CMVchNumbers[TBillColumnNumField.ktypeid].szDataBaseName] = goodsResult[0].GetValue<string>( "ktypeid" );
                        data["kusercode"] = goodsResult[0].GetValue<string>( "ktypeid_kusercode" );
                        data["kfullname"] = goodsResult[0].GetValue<string>( "ktypeid_kfullname" );
                        data["manageposition"] = goodsResult[0].GetValue<int>( "manageposition" );
                    }
                    // A custom field is written only when its mapped field name is not empty, that
                    // is, when the column is configured.
                    if ( !string.IsNullOrEmpty( AGrid.CMVchNumbers[TBillColumnNumField.ftypeid].szDataBaseName ) )
                    {
                        data["ftypeid"] = goodsResult[0].GetValue<string>( "ftypeid" );
                        data["ct1fullname"] = goodsResult[0].GetValue<string>( "ftypeid_ffullname" );
                    }
                    if ( !string.IsNullOrEmpty( AGrid.CMVchNumbers[TBillColumnNumField.stypeid].szDataBaseName ) )
                    {
                        data["stypeid"] = goodsResult[0].GetValue<string>( "stypeid" );
                        data["ct2fullname"] = goodsResult[0].GetValue<string>( "stypeid_sfullname" );
                    }
                    if ( !string.IsNullOrEmpty( AGrid.CMVchNumbers[TBillColumnNumField.c3typeid].szDataBaseName ) ) data["c3typeid"] = goodsResult[0].GetValue<string>( "c3typeid" );
                    if ( !string.IsNullOrEmpty( AGrid.CMVchNumbers[TBillColumnNumField.c4typeid].szDataBaseName ) ) data["c4typeid"] = goodsResult[0].GetValue<string>( "c4typeid" );
                    // Position id and names, batch and production date are always taken from the
                    // result.
                    data["position"] = goodsResult[0].GetValue<string>( "position" );
                    data["psusercode"] = goodsResult[0].GetValue<string>( "psusercode" );
                    data["psfullname"] = goodsResult[0].GetValue<string>( "psfullname" );
                    data[AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] = goodsResult[0].GetValue<string>( "blockno" );
                    data[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = goodsResult[0].GetValue<string>( "prodate" );
                    // The row is cloned before the quantity is written so the quantity
                    // recalculation can compare old and new values.
                    IHashObject BeforeCalc = data.Clone();
                    //数量带入
                    if ( Math.Abs( goodsResult[0].GetValue<double>("inputqty") ) > 0.00001 )
                        data[AGrid.CMVchNumbers[TBillColumnNumField.inputqty].szDataBaseName] = goodsResult[0].GetValue<double>("inputqty");

                    // A result quantity within 0.00001 of zero leaves the input quantity as it
                    // was. The row is then written to the selected grid row before the
                    // recalculation.
                    AGrid.ModifySelectedRowData( data );

                    Column columnX = AGrid.FindColumn( AGrid.CMVchNumbers[TBillColumnNumField.inputqty].szDataBaseName );
                    // The event carries the new input quantity from data and the old one from
                    // BeforeCalc.
                    ColumnChangeEventArgs columnEvent = new ColumnChangeEventArgs( data, ARow, columnX, data.GetValue<double>( columnX.DataField ), BeforeCalc.GetValue<double>( columnX.DataField ) );
                    // Row index -1 is passed here. The match and insert paths below pass their
                    // actual row.
                    BillCalc.GridBaseQtyColumnChange( columnX, columnEvent, -1, true, BeforeCalc );

                    // Formulas are recalculated for the quantity only when a quantity was taken,
                    // but always for batch and production date.
                    if ( Math.Abs( goodsResult[0].GetValue<double>("inputqty") ) > 0.00001 )
                        CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.inputqty].szDataBaseName, AGrid.SelectedRowIndex, false);
                    CalcGridFormula( AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, AGrid.SelectedRowIndex, false );
                    CalcGridFormula( AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, AGrid.SelectedRowIndex, false );
                }
                else
                {
                    // With several results, each one is first matched against the existing rows.
                    for ( int pg = 0; pg < goodsResult.Count; pg++ )
                    {
                        // For example, with the selected row at 2 and three results, the first may
                        // match row 5 and only update its quantity, the second matches nothing and
                        // fills row 2, and the third is inserted below and recalculated at row 3.
                        bool insterd = false;

                        // Each result starts from a clone of the selected row, so an inserted row
                        // inherits its product and the other fields not overwritten below.
                        IHashObject currentRow = data.Clone();
                        // A cloned row gets detail order 0, so it is saved as a new line.
                        currentRow["dlyorder"] = 0;
                        IHashObject resultObj = goodsResult[pg];
                        // blockInfo gathers the keys used to find a matching row. A missing key
                        // becomes an empty string.
                        TBillBlockNoInfo blockInfo = new TBillBlockNoInfo();
                        blockInfo.PtypeId = resultObj.GetValue<string>( "ptypeid", "" );
                        blockInfo.KtypeId = resultObj.GetValue<string>( "ktypeid", "" );
                        blockInfo.UserDefined01 = resultObj.GetValue<string>( "ftypeid", "" );
                        blockInfo.UserDefined02 = resultObj.GetValue<string>( "stypeid", "" );
                        blockInfo.UserDefined03 = resultObj.GetValue<string>( "c3typeid", "" );
                        blockInfo.UserDefined04 = resultObj.GetValue<string>( "c4typeid", "" );
                        blockInfo.Position = resultObj.GetValue<string>( "position", "" );

                        // Rows are scanned from the top. The first match wins and stops the scan.
                        for ( int r = 0; r <= ( AGrid as CMXWGrid ).RecordCount - 1; r++ )
                        {
                            IHashObject rowItem = ( AGrid as CMXWGrid ).GetRowData( r );
                            if ( rowItem == null )
                                continue;
                            string rowPtypeId = rowItem.GetValue<string>( AGrid.CMVchNumbers[TBillColumnNumField.ptypeid].szDataBaseName, "" );
                            string rowKtypeId = rowItem.GetValue<string>( AGrid.CMVchNumbers[TBillColumnNumField.ktypeid].szDataBaseName, "" );
                            // A row without its own warehouse is compared using the header
                            // warehouse.
                            if ( string.IsNullOrEmpty( rowKtypeId ) )
                                rowKtypeId = ( ( EditControl )Form.edtKType ).Value.ToString();
                            string rowBlockno = rowItem.GetValue<string>( AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, "" );
                            string rowProDate = rowItem.GetValue<string>( AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, "" );
                            string rowuserdefined01 = rowItem.GetValue<string>( AGrid.CMVchNumbers[TBillColumnNumField.ftypeid].szDataBaseName, "" );
                            string rowuserdefined02 = rowItem.GetValue<string>( AGrid.CMVchNumbers[TBillColumnNumField.stypeid].szDataBaseName, "" );
                            string rowuserdefined03 = rowItem.GetValue<string>( AGrid.CMVchNumbers[TBillColumnNumField.c3typeid].szDataBaseName, "" );
                            string rowuserdefined04 = rowItem.GetValue<string>( AGrid.CMVchNumbers[TBillColumnNumField.c4typeid].szDataBaseName, "" );
                            string rowPosition = rowItem.GetValue<string>( AGrid.CMVchNumbers[TBillColumnNumField.position].szDataBaseName, "" );

                            // A row matches when product, warehouse (the header warehouse if the
                            // row has none), the four custom columns, position, batch and
                            // production date are all equal. A matching row only has its quantity
                            // updated.
                            if ( blockInfo.PtypeId.Equals( rowPtypeId ) && blockInfo.KtypeId.Equals(rowKtypeId) && blockInfo.UserDefined01.Equals(rowuserdefined01) && blockInfo.UserDefined02.Equals(rowuserdefined02) && blockInfo.UserDefined03.Equals(rowuserdefined03) && blockInfo.UserDefined04.Equals(rowuserdefined04) && blockInfo.Position.Equals(rowPosition) && resultObj.GetValue<string>( "blockno" ).Equals( rowBlockno ) && resultObj.GetValue<string>( "prodate" ).Equals( string.IsNullOrEmpty( rowProDate ) ? "" : rowProDate ) )
                            {
                                // The row's values before the quantity change are kept for the
                                // recalculation.
                                IHashObject currenNot = rowItem.Clone();

                                if ( Math.Abs( resultObj.GetValue<double>("inputqty") ) > 0.00001 )
                                    rowItem[AGrid.CMVchNumbers[TBillColumnNumField.inputqty].szDataBaseName] = resultObj.GetValue<double>("inputqty");

                                (AGrid as CMXWGrid).ModifyRowData( r, rowItem, true );
                                Column columnX = AGrid.FindColumn( AGrid.CMVchNumbers[TBillColumnNumField.inputqty].szDataBaseName );
                                ColumnChangeEventArgs columnEvent = new ColumnChangeEventArgs( rowItem, r, columnX, rowItem.GetValue<double>( columnX.DataField ), currenNot.GetValue<double>( columnX.DataField ) );
                                BillCalc.GridBaseQtyColumnChange( columnX, columnEvent, r, true, currenNot );

                                if ( Math.Abs( resultObj.GetValue<double>("inputqty") ) > 0.00001 )
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.inputqty].szDataBaseName, r, false);

                                insterd = true;
                                // If the match was the selected row itself, that row no longer
                                // needs filling.
                                if ( r == selectRow )
                                    hasRefreshSelectRow = true;
                                break;
                            }
                        }
                        if ( !insterd )
                        {
                            // The first result that matches no row fills the selected row. Later
                            // unmatched results are inserted below it.
                            if ( !hasRefreshSelectRow )
                            {
                                // The selected row is read from the grid at selectRow and filled
                                // with this result's batch, warehouse, custom and position fields.
                                IHashObject currentRowData = ( IHashObject )( AGrid as CMXWGrid ).GetRowData( selectRow );
                                currentRowData[AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] = resultObj.GetValue<string>( "blockno" );
                                currentRowData[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = resultObj.GetValue<string>( "prodate" );
                                if ( isKtypeColExists )
                                {
                                    currentRowData["ktypeid"] = resultObj.GetValue<string>( "ktypeid" );
                                    currentRowData["kusercode"] = resultObj.GetValue<string>( "ktypeid_kusercode" );
                                    currentRowData["kfullname"] = resultObj.GetValue<string>( "ktypeid_kfullname" );
                                    currentRowData["manageposition"] = resultObj.GetValue<int>( "manageposition" );
                                }
                                if ( !string.IsNullOrEmpty( AGrid.CMVchNumbers[TBillColumnNumField.ftypeid].szDataBaseName ) )
                                {
                                    currentRowData["ftypeid"] = resultObj.GetValue<string>( "ftypeid" );
                                    currentRowData["ct1fullname"] = resultObj.GetValue<string>( "ftypeid_ffullname" );
                                }
                                if ( !string.IsNullOrEmpty( AGrid.CMVchNumbers[TBillColumnNumField.stypeid].szDataBaseName ) )
                                {
                                    currentRowData["stypeid"] = resultObj.GetValue<string>( "stypeid" );
                                    currentRowData["ct2fullname"] = resultObj.GetValue<string>( "stypeid_sfullname" );
                                }
                                if ( !string.IsNullOrEmpty( AGrid.CMVchNumbers[TBillColumnNumField.c3typeid].szDataBaseName ) ) currentRowData["c3typeid"] = resultObj.GetValue<string>( "c3typeid" );
                                if ( !string.IsNullOrEmpty( AGrid.CMVchNumbers[TBillColumnNumField.c4typeid].szDataBaseName ) ) currentRowData["c4typeid"] = resultObj.GetValue<string>( "c4typeid" );
                                currentRowData["position"] = resultObj.GetValue<string>( "position" );
                                currentRowData["psusercode"] = resultObj.GetValue<string>( "psusercode" );
                                currentRowData["psfullname"] = resultObj.GetValue<string>( "psfullname" );

                                // The clone is taken after the other fields are set but before the
                                // quantity, so old and new differ only in the input quantity.
                                IHashObject currentNot = currentRowData.Clone();
                                //数量带入
                                if ( Math.Abs(resultObj.GetValue<double>("inputqty")) > 0.00001 )
                                    currentRowData[AGrid.CMVchNumbers[TBillColumnNumField.inputqty].szDataBaseName] = resultObj.GetValue<double>("inputqty");

                                (AGrid as CMXWGrid).ModifyRowData( selectRow, currentRowData, true );

                                Column columnX = AGrid.FindColumn( AGrid.CMVchNumbers[TBillColumnNumField.inputqty].szDataBaseName );
                                ColumnChangeEventArgs columnEvent = new ColumnChangeEventArgs( currentRowData, selectRow, columnX, currentRowData.GetValue<double>( columnX.DataField ), currentNot.GetValue<double>(columnX.DataField) );
                                BillCalc.GridBaseQtyColumnChange( columnX, columnEvent, selectRow, true, currentNot );

                                if ( Math.Abs(resultObj.GetValue<double>("inputqty")) > 0.00001 )
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.inputqty].szDataBaseName, selectRow, false);
                                CalcGridFormula( AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, selectRow, false );
                                CalcGridFormula( AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, selectRow, false );
                                // After this, later unmatched results are inserted instead of
                                // overwriting the selected row again.
                                hasRefreshSelectRow = true;
                            }
                            else
                            {
                                // The inserted row's warehouse and custom fields follow the same
                                // column rules as the single-result path.
                                if ( isKtypeColExists )
                                {
                                    currentRow["ktypeid"] = resultObj.GetValue<string>( "ktypeid" );
                                    currentRow["kusercode"] = resultObj.GetValue<string>( "ktypeid_kusercode" );
                                    currentRow["kfullname"] = resultObj.GetValue<string>( "ktypeid_kfullname" );
                                    currentRow["manageposition"] = resultObj.GetValue<int>( "manageposition" );
                                }
                                if ( !string.IsNullOrEmpty( AGrid.CMVchNumbers[TBillColumnNumField.ftypeid].szDataBaseName ) )
                                {
                                    currentRow["ftypeid"] = resultObj.GetValue<string>( "ftypeid" );
                                    currentRow["ct1fullname"] = resultObj.GetValue<string>( "ftypeid_ffullname" );
                                }
                                if ( !string.IsNullOrEmpty( AGrid.CMVchNumbers[TBillColumnNumField.stypeid].szDataBaseName ) )
                                {
                                    currentRow["stypeid"] = resultObj.GetValue<string>( "stypeid" );
                                    currentRow["ct2fullname"] = resultObj.GetValue<string>( "stypeid_sfullname" );
                                }
                                if ( !string.IsNullOrEmpty( AGrid.CMVchNumbers[TBillColumnNumField.c3typeid].szDataBaseName ) ) currentRow["c3typeid"] = resultObj.GetValue<string>( "c3typeid" );
                                if ( !string.IsNullOrEmpty( AGrid.CMVchNumbers[TBillColumnNumField.c4typeid].szDataBaseName ) ) currentRow["c4typeid"] = resultObj.GetValue<string>( "c4typeid" );
                                currentRow["position"] = resultObj.GetValue<string>( "position" );
                                currentRow["psusercode"] = resultObj.GetValue<string>( "psusercode" );
                                currentRow["psfullname"] = resultObj.GetValue<string>( "psfullname" );

                                currentRow[AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] = resultObj.GetValue<string>( "blockno" );
                                currentRow[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = resultObj.GetValue<string>( "prodate" );
                                // c0sumqty is zeroed on each inserted row, as on built rows.
                                currentRow[AGrid.CMVchNumbers[TBillColumnNumField.c0sumqty].szDataBaseName] = 0;
                                // Each inserted row gets a new GUID in the pstypeid field.
                                currentRow[AGrid.CMVchNumbers[TBillColumnNumField.pstypeid].szDataBaseName] = Guid.NewGuid().ToString();
                                // The row is inserted after AOldRow, then recalculated at AOldRow +
                                // 1. AOldRow is then incremented so the next unmatched result
                                // lands under this one. For example, with the selected row at 2,
                                // the two extra batches are recalculated at rows 3 and 4.
                                AGrid.InsertForceRowData( AOldRow, currentRow );

                                // As above, the clone is taken before the quantity is set, so only
                                // the input quantity differs.
                                IHashObject currenNot = currentRow.Clone();
                                //数量带入
                                if ( Math.Abs(resultObj.GetValue<double>("inputqty")) > 0.00001 )
                                    currentRow[AGrid.CMVchNumbers[TBillColumnNumField.inputqty].szDataBaseName] = resultObj.GetValue<double>("inputqty");
                                Column columnX = AGrid.FindColumn( AGrid.CMVchNumbers[TBillColumnNumField.inputqty].szDataBaseName );
                                ColumnChangeEventArgs columnEvent = new ColumnChangeEventArgs( currentRow, AOldRow + 1, columnX, currentRow.GetValue<double>( columnX.DataField ), currenNot.GetValue<double>( columnX.DataField ) );
                                BillCalc.GridBaseQtyColumnChange( columnX, columnEvent, AOldRow + 1, true, currenNot );

                                if ( Math.Abs(resultObj.GetValue<double>("inputqty")) > 0.00001 )
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.inputqty].szDataBaseName, AOldRow + 1, false);
                                CalcGridFormula( AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, AOldRow + 1, false );
                                CalcGridFormula( AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, AOldRow + 1, false );
                                AOldRow++;
                            }
                        }
                    }
                }
                // With ASelectNextCol, focus moves to the next editable column after the focused
                // batch column, if there is one.
                if ( ASelectNextCol )
                {
                    Column nextColumn = BlockNoFindNextEditColumn( AGrid, AGrid.FocusedColumn.DataField );
                    if ( nextColumn != null )
                        nextColumn.Focus();
                }
                // Any pick marks the document as changed.
                BillModifyState = TBillModifyState.bmsAddNew;
            } );
        }
        /// <summary>
        /// Opens a unit picker when the unit cell is double-clicked, and applies a different unit
        /// through ChangeUnit.
        /// </summary>
        public override void DoMainGridBaseUnitDblClick( object sender, EventArgs e )
        {
            base.DoMainGridBaseUnitDblClick( sender, e );
            // No unit change is made while the document is only being viewed.
            if ( BillModifyState == TBillModifyState.bmsActive )
                return;

            IHashObject rowData = Form.MainGrid.SelectedRowData;
            // A copy is taken before the unit dialog opens, so ChangeUnit recalculates from the
            // values as they were before the change.
            IHashObject oldData = rowData == null ? null : rowData.Clone();

            if ( rowData == null || string.IsNullOrEmpty( rowData.GetValue<string>( "ptypeid" ) ) ) return;

            // The row's unit, price-unit option and unit group decide below whether a change is
            // possible at all.
            string strVoucherUnit = rowData.GetValue<string>( FBills.BillMainFields[TBillColumnNumField.baseunit].szDataBaseName, "" );
            string strPriceUnitOption = rowData.GetValue<string>( FBills.BillMainFields[TBillColumnNumField.punit].szDataBaseName, "" );   // 多单价单位的处理
            string strUnitGroup = rowData.GetValue<string>( FBills.BillMainFields[TBillColumnNumField.ptunit].szDataBaseName, "" );

            // Nothing happens without a unit, or when the product has neither a price-unit option
            // nor a unit group.
            if ( strVoucherUnit.Equals( string.Empty ) || ( strPriceUnitOption.Equals( string.Empty ) && strUnitGroup.Equals( string.Empty ) ) ) return;

            // Document types that allow zero quantity do not change unit on a row whose quantity
            // is zero.
            if ( BillBasicConfig.CanUseQtyZeroVchTypes.Contains( FBills.vchtype ) && System.Math.Abs( rowData.GetValue<double>( FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName, 0 ) ) < 0.0000001 ) return;

            IHashObject parameters = new HashObject();
            parameters["ptypeid"] = rowData.GetValue<string>( "ptypeid", "" );

            // The picker receives only the product id.
            SelectUnitAction successAction = new SelectUnitAction();
            successAction.PageParams = parameters;
            successAction.Form.ShowModal();

            successAction.OnSelected += new SelectorEventHander( ( result ) =>
            {
                // The current unit number is read from the vunitrate field, with 1 when it is
                // missing. The pick's 'unit' also defaults to 1, so if both are missing nothing
                // changes.
                int olduint = rowData.GetValue<int>( FBills.BillMainFields[TBillColumnNumField.vunitrate].szDataBaseName, 1 );
                int newunit = result.GetValue<int>( "unit", 1 );
                // Picking the unit already in use changes nothing.
                if ( olduint != newunit )
                {
                    ChangeUnit( rowData, oldData, olduint, newunit, result );
                }
            } );
        }

        /// <summary>
        /// Writes the new unit into the row, recalculates against the copy taken before the dialog,
        /// runs the post-change step, and writes the row to the selected grid row.
        /// </summary>
        private void ChangeUnit( IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit, IHashObject result )
        {
            // A quantity with magnitude below 0.0000001 is stored as exactly 0 before the unit
            // recalculation.
            if ( Math.Abs( rowData.GetValue<double>( FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName, 0 ) ) < 0.0000001 )
            {
                rowData[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = 0;
                rowData[FBills.BillMainFields[TBillColumnNumField.inputqty].szDataBaseName] = 0;
            }
            // The unit number goes into both the vunitrate field and the plain 'unit' key.
            rowData[FBills.BillMainFields[TBillColumnNumField.vunitrate].szDataBaseName] = newUnit;
            rowData["unit"] = newUnit;
            // The recalculation gets the unit column, no event, row -1 and the pre-dialog copy, so
            // it compares against the row as it was before the change.
            BillCalc.GridUnitColumnChange( Form.MainGrid.FindColumn( FBills.BillMainFields[TBillColumnNumField.vunitrate].szDataBaseName ), null, -1, true, oldData );
            AfterChangeUnit( Form.MainGrid, rowData );
            // The result is written to whatever row is selected when the pick returns.
            Form.MainGrid.ModifySelectedRowData( rowData );
        }


        /// <summary>
        /// Builds the product picker parameters for the grid. These use the same filters as the
        /// column button, except that the default-client filter is not added.
        /// </summary>
        public IHashObject SelectorPageParams( XWSelectorColumn column ,XWSelectorEdit edit )
        {
            IHashObject rowData = Form.MainGrid.SelectedRowData;

            // The column's own parameter object is reused and changed in place when it exists.
            // Otherwise a new one is made.
            IHashObject parameters =  column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();

            if (column.DataField == "pusercode" ||
                column.DataField == "pfullname")
            {
                if ( rowData == null || string.IsNullOrEmpty( rowData.GetValue<string>( "ptypeid" ) ) )
                    parameters["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.bsoNotServe,BaseSelectOption.bsoNotZero, BaseSelectOption.bsoStopUse };
                else
                    parameters["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.bsoNotZero };
                ( parameters["SelectOption"] as List<BaseSelectOption> ).Add( BaseSelectOption.bsoNODefaultSupplier );
                ( parameters["SelectOption"] as List<BaseSelectOption> ).Add( BaseSelectOption.bsoFilterStop );
            }
            else
                parameters["SelectOption"] = new List<BaseSelectOption>{ BaseSelectOption.bsoNotZero };

            parameters["vchtype"] = FBills.vchtype;
            // Unlike the button handler, the row warehouse is used whenever the row has one,
            // without checking for a warehouse column.
            parameters["ktypeid"] = ( rowData != null && !string.IsNullOrEmpty( rowData.GetValue<string>( "ktypeid" ) ) ) ? rowData.GetValue<string>( "ktypeid" ) : ( ( EditControl )Form.edtKType ).Value;
            // The typed text is passed only when the editor text was changed.
            parameters["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            return parameters;
        }

        /// <summary>
        /// Lets the user pick a target document type, checks the rights and the allowed targets,
        /// and asks the server to build that document from this one.
        /// </summary>
        internal void DobtnBuildBillClick( object sender, EventArgs e )
        {
            // The build refuses with a message naming the button when the convert permission is
            // missing.
            UIUtils.CheckError( !PowerDetail.Detail[FuncDetailPowers.fdpIntfCovertBill], string.Format( "你没有{0}的权限，不能继续。", Form.btnBuildBill.Text ) );

            HashObject pars = new HashObject();
            // The picker opens at the last document group the user visited, or at the root
            // "00000".
            pars["ParID"] = BaseSelectorAction<BillSelectorForm, BillSelectorServiceProxy>.LastParentId.ContainsKey( "VCH" ) ? BaseSelectorAction<BillSelectorForm, BillSelectorServiceProxy>.LastParentId["VCH"] : "00000";
            BillSelectorAction billAction = new BillSelectorAction();

            billAction.PageParams = pars;
            billAction.Form.ShowModal();

            billAction.OnSelected += new SelectorSelectedHandler( ( hf ) =>
            {
                // A null pick does nothing.
                if ( hf == null )
                    return;
                // Only the first chosen entry is used. Its TypeId is the target document type and
                // its FullName the target name.
                int selectorVchType = ( ( List<BaseInfo> ) hf.Value )[0].TypeId.ToInt32();
                string selectorName = ( ( List<BaseInfo> ) hf.Value )[0].FullName;
                // The user must also hold the function right of the target document type.
                bool limited = Service.GetLimit( GlobalStaticParams.GetBillFunctionNo( selectorVchType ) );
                UIUtils.CheckError( !limited, "你没有这个功能的权限,不能打开。" );
                // Only sales, loss, consignment, other outbound, material and outsourced material
                // documents can be built. The message lists the last two only when
                // CommonFunc.IsGM() is true.
                if ( ( selectorVchType != (int)TBillsEnum.FactSaleBill )  //销售单
                    && ( selectorVchType != (int)TBillsEnum.FactLossBill )  //报损单
                    && ( selectorVchType != (int)TBillsEnum.FactCommission )  //委托发货单
                    && ( selectorVchType != (int)TBillsEnum.FactOutLib )  //其他出库单
                    && ( selectorVchType != (int)TBillsEnum.Demand )  //领料单
                    && ( selectorVchType != (int)TBillsEnum.OutBound ) )  //委外领料单
                {
                    if (CommonFunc.IsGM())
                        CommonFunc.ThrowErrorMsg("仓库出库单只能生成报损单、销售单、委托发货单、其他出库单、领料单、委外领料单，请重新选择。");
                    else
                        CommonFunc.ThrowErrorMsg("仓库出库单只能生成报损单、销售单、委托发货单、其他出库单，请重新选择。");
                }
                // The server builds from this document's code and audit setting, with the target
                // type and name, and reports back in errMessage.
                Service.BuildBill( selectorVchType, FBills.vchcode, FBills.billUserAuditing, selectorName, ( retData ) =>
                {
                    // The server's result message is shown in every case.
                    Galbenia.Windows.Common.MessageBox.Show( retData.GetValue<string>( "errMessage" ) );
                } );
            } );
        }

        public override void DoFormLoading( object sender, EventArgs e )
        {
            // The type is set here as well as in Initialize, so it is already correct while the
            // form loads.
            FBills.vchtype = (int)TBillsEnum.FactStockOutLib;
            // The grid and menu references are set before base.DoFormLoading, so they are already
            // in place when the base method runs.
            billMainGrid = Form.MainGrid;
            MainSerialGrid = Form.SerialGrid;
            imgBtnMainSerialNo = Form.imgBtnSerialNo;
            imgBtnMainSerialNoAdd = Form.imgBtnSerialNoAdd;
            menuViewPrevBill = Form.meViewPrevBill;
            menuViewNextBill = Form.meViewNextBill;

            // The base loading runs after the bindings above.
            base.DoFormLoading( sender, e );
        }

        public override void DoKTypeSelected( object sender, SelectorSelectedEventArgs e )
        {
            // The base handling of the header warehouse pick runs first. Every row is then checked
            // against the warehouse now in effect.
            base.DoKTypeSelected( sender, e );
            // After a header warehouse is chosen, rows lose their position when the warehouse in
            // effect for that row does not manage positions.
            for ( int r = 0; r <= Form.MainGrid.RecordCount - 1; r++ )
            {
                IHashObject rowItem = Form.MainGrid.GetRowData( r );
                if ( rowItem == null )
                    continue;
                if ( !string.IsNullOrEmpty( rowItem.GetValue<string>( "ktypeid" ) ) )
                {
                    if ( rowItem.GetValue<int>( FBills.BillMainFields[TBillColumnNumField.manageposition].szDataBaseName, 0 ) == 0 )
                    {
                        //自行清空仓位
                        rowItem["position"] = "";
                        rowItem["psusercode"] = "";
                        rowItem["psfullname"] = "";
                    }
                }
                else
                {
                    if ( string.IsNullOrEmpty( Form.edtKType.Text ) || Form.edtKType.Tag.ToInt32() == 0 )
                    {
                        //存现清空仓位
                        rowItem["position"] = "";
                        rowItem["psusercode"] = "";
                        rowItem["psfullname"] = "";
                    }
                }
                // Every row is written back with ModifyRowData, whether or not its position was
                // cleared.
                Form.MainGrid.ModifyRowData( r, rowItem, true );
            }
        }

        public override void DoDataChange( object sender, EventArgs e )
        {
            // The base handling runs for every data change. The row loop below runs only for the
            // warehouse editor.
            base.DoDataChange( sender, e );
            // This does the same position clearing, but only when the change came from the header
            // warehouse editor.
            if ( sender == Form.edtKType )
            {
                for ( int r = 0; r <= Form.MainGrid.RecordCount - 1; r++ )
                {
                    IHashObject rowItem = Form.MainGrid.GetRowData( r );
                    if ( rowItem == null )
                        continue;
                    if ( !string.IsNullOrEmpty( rowItem.GetValue<string>( "ktypeid" ) ) )
                    {
                        if ( rowItem.GetValue<int>( FBills.BillMainFields[TBillColumnNumField.manageposition].szDataBaseName, 0 ) == 0 )
                        {
                            //自行清空仓位
                            rowItem["position"] = "";
                            rowItem["psusercode"] = "";
                            rowItem["psfullname"] = "";
                        }
                    }
                    else
                    {
                        if ( string.IsNullOrEmpty( Form.edtKType.Text ) || Form.edtKType.Tag.ToInt32() == 0 )
                        {
                            //存现清空仓位
                            rowItem["position"] = "";
                            rowItem["psusercode"] = "";
                            rowItem["psfullname"] = "";
                        }
                    }
                    // As in DoKTypeSelected, every row is written back, changed or not.
                    Form.MainGrid.ModifyRowData( r, rowItem, true );
                }
            }
        }

        /// <summary>
        /// A row counts as empty when it is missing or has no product.
        /// </summary>
        public bool IsRowEmpty( int nRow, CMXWGrid grid, bool checkFocusColumn = true )
        {
            // The row is read through the XWGrid view of the grid.
            var rowData = ( ( XWGrid )grid ).GetRowData( nRow );
            //  自动复制合并单时点击AutoCopySelf()方法中的AppendRowData()方法，tab键时出现空指针异常。
            if ( rowData == null || string.IsNullOrEmpty( rowData.GetValue<string>( FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName ) ) )
            {
                return true;
            }
            else            
            {
                return false;
            }   
        }


        /// <summary>
        /// Recalculates one grid row after a column change. oldData holds the row as it was before
        /// the change.
        /// </summary>
        public void CalcOneRow( int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData )
        {
            // Document types listed in AllNoCalcVchTypes use the non-calculating row routine.
            if(BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else
                BillCalc.CalcBillRow( nRow, column, e, oldData );
        }
        #endregion

        internal void DopmiToBillSaleClick( object sender, EventArgs e )
        {
            // Builds a sales document from this one. A partner that is not a client is removed,
            // and each row keeps only the quantity not yet passed on.
            Service.LoadBuildData(FBills.vchcode,FBills.vchtype,result =>
                                                                    {
                                                                        // The header entries come as 'ndxData'. Each one is
                                                                        // cleaned before the build.
                                                                        IList details = result.GetValue<IList>("ndxData");
                                                                        foreach (IHashObject detail in details)
                                                                        {
                                                                            if (detail.GetValue<string>("btypeid") != string.Empty)
                                                                            {
                                                                                // A partner for which GetBtypeIsClient returns 0 is
                                                                                // cleared with its name.
                                                                                if (Service.GetBtypeIsClient(detail.GetValue<string>("btypeid")) == 0)
                                                                                {
                                                                                    detail["btypeid"] = "";
                                                                                    detail["bfullname"] = "";
                                                                                }
                                                                            }
                                                                            // The header warehouse is also kept under
                                                                            // 'ndxktypeid'.
                                                                            detail["ndxktypeid"] = detail.GetValue<string>("ktypeid");
                                                                            detail["summary"] = string.Format("源单号：{0} {1}", detail.GetValue<string>("number"),
                                                                                                              detail.GetValue<string>("summary"));
                                                                        }
                                                                        // The result is linked back to this document as its
                                                                        // source, and dvchtype names the document type to
                                                                        // build.
                                                                        result["sourcevchtype"] = FBills.vchtype;
                                                                        result["sourcevchcode"] = FBills.vchcode;
                                                                        result["dvchtype"] = (int)TBillsEnum.FactSaleBill;
                                                                        IList selfDetails = result.GetValue<IList>("details");
                                                                        foreach (IHashObject detail in selfDetails)
                                                                        {
                                                                            // For example, qty 10 with 7 already passed on gives
                                                                            // 3. If 12 were already passed on, the result would
                                                                            // be -2, which is clamped to 0.
                                                                            detail["qty"] =
                                                                                detail.GetValue<double>("qty") -
                                                                                Service.GetToQty(FBills.vchtype, FBills.vchcode, detail.GetValue<int>("dlyorder"));
                                                                            if (detail.GetValue<double>("qty") < 0) detail["qty"] = 0;
                                                                            // Every row is built with discount 1.
                                                                            detail["discount"] = 1;
                                                                        }
                                                                        // Stops with a message when the document has no rows
                                                                        // to carry over.
                                                                        UIUtils.CheckError(selfDetails.Count == 0,
                                                                                              string.Format("没有可以生成{0}的明细数据。",
                                                                                                            GlobalStaticParams.GetBillName(
                                                                                                                (int)
                                                                                                                TBillsEnum.
                                                                                                                    FactSaleBill)));
                                                                        // details[0] is the first header entry from ndxData.
                                                                        HookObject.HookBillBuildBillDataTable(FBills.vchtype, (int)TBillsEnum.FactSaleBill, 0, details[0] as IHashObject, selfDetails);
                                                                        // AllBuildBill receives the whole prepared result:
                                                                        // headers, rows, source link and target type.
                                                                        BillInterFace bi = new BillInterFace();
                                                                        bi.AllBuildBill( result );
                                                                    } );
        }

        internal void DopmiToBillLoseClick( object sender, EventArgs e )
        {
            // Builds a loss document. The summary gets the source number, and quantities are
            // reduced by what has already been passed on, with a floor of 0.
            Service.LoadBuildData(FBills.vchcode, FBills.vchtype, result =>
                                                                      {
                                                                          // Unlike the sales path, the partner is kept, no
                                                                          // 'ndxktypeid' is set and no hook is called.
                                                                          result["sourcevchtype"] = FBills.vchtype;
                                                                          result["sourcevchcode"] = FBills.vchcode;

                                                                          result["dvchtype"] = (int)TBillsEnum.FactLossBill;
                                                                          IList ndx = result.GetValue<IList>("ndxData");
                                                                          foreach (IHashObject detail in ndx)
                                                                          {
                                                                              detail["summary"] = string.Format("源单号：{0} {1}", detail.GetValue<string>("number"),
                                                                                                detail.GetValue<string>("summary"));
                                                                          }
                                                                          IList details = result.GetValue<IList>("details");
                                                                          foreach (IHashObject detail in details)
                                                                          {
                                                                              // For example, qty 8 with 8 already passed on gives
                                                                              // 0, and the row is still carried with quantity 0.
                                                                              detail["qty"] = detail.GetValue<double>("qty") - Service.GetToQty(FBills.vchtype, FBills.vchcode, detail.GetValue<int>("dlyorder"));
                                                                              if (detail.GetValue<double>("qty") < 0) detail["qty"] = 0;
                                                                              detail["discount"] = 1;
                                                                          }
                                                                          // An empty detail list stops the build with a
                                                                          // message naming the loss document.
                                                                          UIUtils.CheckError(details.Count == 0,
                                                                                                string.Format("没有可以生成{0}的明细数据。",
                                                                                                              GlobalStaticParams.GetBillName(
                                                                                                                                             (int)
                                                                                                                                             TBillsEnum.
                                                                                                                                                 FactLossBill)));
                                                                          BillInterFace bi = new BillInterFace();
                                                                          bi.AllBuildBill( result );
                                                                      } );
        }

        internal void DopmiBillOutLibClick( object sender, EventArgs e )
        {
            // Builds an other outbound document with the same quantity rules as the loss document.
            Service.LoadBuildData(FBills.vchcode, FBills.vchtype, result =>
                                      {
                                          result["sourcevchtype"] = FBills.vchtype;
                                          result["sourcevchcode"] = FBills.vchcode;

                                          // The target is the other outbound document. The rest
                                          // follows the loss path step by step.
                                          result["dvchtype"] = (int)TBillsEnum.FactOutLib;
                                          IList ndx = result.GetValue<IList>("ndxData");
                                          foreach (IHashObject detail in ndx)
                                          {
                                              detail["summary"] = string.Format("源单号：{0} {1}", detail.GetValue<string>("number"),
                                                                detail.GetValue<string>("summary"));
                                          }
                                          IList details = result.GetValue<IList>("details");
                                          foreach (IHashObject detail in details)
                                          {
                                              detail["qty"] = detail.GetValue<double>("qty") - Service.GetToQty(FBills.vchtype, FBills.vchcode, detail.GetValue<int>("dlyorder"));
                                              if (detail.GetValue<double>("qty") < 0) detail["qty"] = 0;
                                              detail["discount"] = 1;
                                          }
                                          // An empty detail list stops the build with a message
                                          // naming the target document.
                                          UIUtils.CheckError(details.Count == 0,
                                                                string.Format("没有可以生成{0}的明细数据。",
                                                                              GlobalStaticParams.GetBillName(
                                                                                                             (int)
                                                                                                             TBillsEnum.
                                                                                                                 FactOutLib)));
                                          BillInterFace bi = new BillInterFace();
                                          bi.AllBuildBill( result );
                                      } );
        }

        internal void DopmiBillCommissionClick( object sender, EventArgs e )
        {
            // Builds a consignment document. A partner that is not a client is removed, just as
            // for sales.
            Service.LoadBuildData(FBills.vchcode, FBills.vchtype, result =>
                                                                      {
                                                                          IList details = result.GetValue<IList>("ndxData");
                                                                          foreach (IHashObject detail in details)
                                                                          {
                                                                              if (detail.GetValue<string>("btypeid") != string.Empty)
                                                                              {
                                                                                  // A partner that is not a client is cleared, as in
                                                                                  // the sales path.
                                                                                  if (Service.GetBtypeIsClient(detail.GetValue<string>("btypeid")) == 0)
                                                                                  {
                                                                                      detail["btypeid"] = "";
                                                                                      detail["bfullname"] = "";
                                                                                  }
                                                                              }
                                                                              // The header warehouse is kept under 'ndxktypeid',
                                                                              // as for sales.
                                                                              detail["ndxktypeid"] = detail.GetValue<string>("ktypeid");
                                                                              detail["summary"] = string.Format("源单号：{0} {1}", detail.GetValue<string>("number"),
                                                                                                                detail.GetValue<string>("summary"));
                                                                          }
                                                                          result["sourcevchtype"] = FBills.vchtype;
                                                                          result["sourcevchcode"] = FBills.vchcode;
                                                                          result["dvchtype"] = (int)TBillsEnum.FactCommission;
                                                                          IList selfdDetails = result.GetValue<IList>("details");
                                                                          foreach (IHashObject detail in selfdDetails)
                                                                          {
                                                                              // The quantity rule is the same: qty minus what
                                                                              // GetToQty reports, with a floor of 0.
                                                                              detail["qty"] = detail.GetValue<double>("qty") - Service.GetToQty(FBills.vchtype, FBills.vchcode, detail.GetValue<int>("dlyorder"));
                                                                              if (detail.GetValue<double>("qty") < 0) detail["qty"] = 0;
                                                                              detail["discount"] = 1;
                                                                          }
                                                                          UIUtils.CheckError(selfdDetails.Count == 0,
                                                                                                string.Format("没有可以生成{0}的明细数据。",
                                                                                                              GlobalStaticParams.GetBillName(
                                                                                                                                             (int)
                                                                                                                                             TBillsEnum.
                                                                                                                                                 FactCommission)));
                                                                          // The hook receives the first header entry and the
                                                                          // rows, as in the sales path.
                                                                          HookObject.HookBillBuildBillDataTable(FBills.vchtype, (int)TBillsEnum.FactCommission, 0, details[0] as IHashObject, selfdDetails);
                                                                          BillInterFace bi = new BillInterFace();
                                                                          bi.AllBuildBill( result );
                                                                      } );
        }

        /// <summary>
        /// Fills the screen from copied data packed by PackageCopyData.
        /// </summary>
        protected override void LoadCopyData( IHashObject param )
        {
            // Fills the screen from a copied document. With no details, only the base part is
            // applied.
            base.LoadCopyData( param );
            IList details = param.GetValue<IList>( "details" );
            if ( details == null || details.Count == 0 )
                return;
            // The header comes from 'ndx', so its keys must match those PackageCopyData writes,
            // including 'dtypeid' for the department.
            IHashObject pardata = param.GetValue<IHashObject>( "ndx" );
            Form.edtBType.Value = pardata.GetValue<string>( "btypeid" );
            Form.edtBType.Text = pardata.GetValue<string>( "bfullname" );
            Form.edtEType.Value = pardata.GetValue<string>( "etypeid" );
            Form.edtEType.Text = pardata.GetValue<string>( "efullname" );
            Form.edtDType.Value = pardata.GetValue<string>( "dtypeid" );
            Form.edtDType.Text = pardata.GetValue<string>( "dfullname" );
            Form.edtKType.Value = pardata.GetValue<string>( "ktypeid" );
            Form.edtKType.Text = pardata.GetValue<string>( "kfullname" );

            Form.edtSummary.Text = pardata.GetValue<string>( "summary" );
            LoadUserDefineData( pardata );
            int rowIndex = 0;
            // The grid is cleared before the copied rows are written.
            Form.MainGrid.Clear();
            foreach ( IHashObject detail in details )
            {
                // c0sumqty starts at 0 on every copied row.
                detail[FBills.BillMainFields[TBillColumnNumField.c0sumqty].szDataBaseName] = 0;
                // An empty row comment takes the source document number.
                if ( detail.GetValue<string>( FBills.BillMainFields[TBillColumnNumField.comment].szDataBaseName ).Equals( string.Empty ) )
                    detail[FBills.BillMainFields[TBillColumnNumField.comment].szDataBaseName] = detail.GetValue<string>( "number" );
                // The quantity is carried over whole, unlike the build paths, which subtract what
                // was passed on.
                double oldQty = detail.GetValue<double>("qty") ;
                // A copied row starts with nothing passed on and takes its full quantity.
                detail[FBills.BillMainFields[TBillColumnNumField.toqty].szDataBaseName] = 0;
                detail[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = oldQty;
                detail[FBills.BillMainFields[TBillColumnNumField.inputqty].szDataBaseName] = oldQty;

                // Units are reset before the row is placed in the grid.
                ResetUnit( Form.MainGrid, detail );
                rowIndex++;
                // Existing grid rows below RowCount - 1 are overwritten. After that, rows are
                // appended.
                if ( rowIndex < Form.MainGrid.RowCount - 1 )
                    Form.MainGrid.ModifyRowData( rowIndex, detail,true );
                else
                    Form.MainGrid.AppendRowData( detail );
            }
            // Serial lists are taken over only when the copy carries them.
            if ( param.ContainsKey( "serialno" ) )
                FBillSerialNo = param.GetValue<Dictionary<string, List<TBillSerialNo>>>( "serialno" );
        }
 
        protected override IHashObject PackageCopyData( int vchtype )
        {
            // Packs the header into 'ndx' and each grid row into 'details', together with a clone
            // of the serial map, for LoadCopyData on the target screen.
            IHashObject result = base.PackageCopyData( vchtype );
            HashObject ndx = new HashObject();
            // The date comes from billDateEdit, the editor bound in SetControlRelation.
            ndx["date"] = billDateEdit.Text;
            ndx["summary"] = Form.edtSummary.Text;
            ndx["btypeid"] = Form.edtBType.Value;
            ndx["bfullname"] = Form.edtBType.Text;
            // For sales and consignment targets, a partner that is not a client is left out of the
            // copy.
            if ( ExtendFuc.In( vchtype, new int[] { (int)TBillsEnum.FactSaleBill, (int)TBillsEnum.FactCommission } ) )
            {
                if (ndx.GetValue<string>("btypeid") != string.Empty)
                {
                    if (Service.GetBtypeIsClient(ndx.GetValue<string>("btypeid")) == 0)
                    {
                        ndx["btypeid"] = "";
                        ndx["bfullname"] = "";
                    }
                }
            }
            // Employee, warehouse, department, the sixteen user-defined texts and MType follow the
            // partner.
            ndx["etypeid"] = Form.edtEType.Value;
            ndx["efullname"] = Form.edtEType.Text;
            ndx["ktypeid"] = Form.edtKType.Value;
            ndx["kfullname"] = Form.edtKType.Text;
            ndx["dtypeid"] = Form.edtDType.Value;
            ndx["dfullname"] = Form.edtDType.Text;
            ndx["userdefined01"] = Form.edtUserDefined01.Text;
            ndx["userdefined02"] = Form.edtUserDefined02.Text;
            ndx["userdefined03"] = Form.edtUserDefined03.Text;
            ndx["userdefined04"] = Form.edtUserDefined04.Text;
            ndx["userdefined05"] = Form.edtUserDefined05.Text;
            ndx["userdefined06"] = Form.edtUserDefined06.Text;
            ndx["userdefined07"] = Form.edtUserDefined07.Text;
            ndx["userdefined08"] = Form.edtUserDefined08.Text;
            ndx["userdefined09"] = Form.edtUserDefined09.Text;
            ndx["userdefined10"] = Form.edtUserDefined10.Text;
            ndx["userdefined11"] = Form.edtUserDefined11.Text;
            ndx["userdefined12"] = Form.edtUserDefined12.Text;
            ndx["userdefined13"] = Form.edtUserDefined13.Text;
            ndx["userdefined14"] = Form.edtUserDefined14.Text;
            ndx["userdefined15"] = Form.edtUserDefined15.Text;
            ndx["userdefined16"] = Form.edtUserDefined16.Text;
            ndx["mtypeid"] = Form.edtMType.Value;
            ndx["mfullname"] = Form.edtMType.Text;
            // vchtype records this screen's type as the origin of the copy.
            ndx["vchtype"] = FBills.vchtype;
            result["ndx"] = ndx;

            List<IHashObject> pid = new List<IHashObject>();
            // Whether a warehouse column exists decides if rows keep their own warehouse in the
            // copy.
            bool isKtypeColExists = BillFunction.CheckKtypeColExists( Form.MainGrid );
            // The rows come from the grid's SaveData list, and each one is cloned before it is
            // changed.
            IList detail = Form.MainGrid.SaveData();
            foreach ( IHashObject item in detail )
            {
                var newData=item.Clone();
                // The entry with an empty key is removed from each copied row.
                newData.Remove( "" );
                // The copied quantity is the base-unit quantity, rounded.
                newData["qty"] = newData.GetValue<double>("baseqty").ToQty();
                // Without a warehouse column, every row takes the header warehouse.
                if ( !isKtypeColExists )
                {
                    newData["ktypeid"] = Form.edtKType.Value;
                    newData["kfullname"] = Form.edtKType.Text;
                }
                // Source links and detail order are reset, so the copy becomes a new document that
                // is not tied to this one's source.
                newData["sourcevchcode"] = 0;
                newData["sourcevchtype"] = 0;
                newData["sourcedlyorder"] = 0;
                newData["dlyorder"] = 0;
                pid.Add( newData );
            }
            result["details"] = pid;
            // The serial map is packed under 'serialno'. LoadCopyData assigns it to FBillSerialNo
            // when present.
            result["serialno"] = GetSerialNoClone();
            return result;
        }
    }
}
