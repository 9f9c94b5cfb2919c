/*
 * Shows hover hints on bill grid cells by joining the configured pop-tip procedure names, packing
 * the current bill and pop-info parameters into a one-record XML string, and asking the service
 * for the tip text asynchronously. The two hint processors are identical except for the scope
 * string passed to the service: "Main" in process201 and "Other" in process901. When non-empty
 * text comes back, the callback records the grid, column and row on the shared FBillPopInfo,
 * styles the hint and shows it through e.OnSuccess. The file also declares the delegate types for
 * starting a bill process and for handling its returned data or its failure.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillSelector;
using CommonClient.CommonBox;
using CommonClient.Selector;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonServer.Bills;
using CommonServer.Bills.Proxy;
using ClientCommonLibrary.Bills.BillsCalc;

namespace CommonClient.Bills {
    /// <summary> 单据T+父类
    /// <para>这个class中包含了一个单据的基本资料</para>
    /// <para>单据有基本的公共属性与方法。当单据应用在不同的业务背景时所需的处理是不同的，一般情况下，会为不同的单据做一个名为Util的类</para>
    /// <para>善加利用Util类中的方法，可以提高代码的复用性、简化维护、提高可读性。基本的单据是不需要自己处理的</para>
    /// <para>基本的单据是指 采购，销售，其他出库单，其他入库单，委托代销，委托代销退货，采购退货，间接采购，入库调整单，出库调整单</para>
    /// <para>TForm = The Form Type class of current form</para>
    /// <para>TService = service proxy class inherit from BillParentServiceProxy</para>
    /// </summary>
    public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm,TService>, 
        BillForm, IPrintReportInterceptor, IPrintReportCheckRight, BillSelector.ISelectorParentForm, IBillCheckColumnCanModify, IPrintGetPtypeImage, CommonClient.Bills.BillSelector.ICheckKRight,ICheckFormCanOpen
        where TForm : Form where TService : BillParentServiceProxy{

        /// <summary>
        /// Requests a hint in the "Main" scope for the cell described by
        /// FBillPopInfo.BillPopInfoParam; the hint appears only later, if the service callback
        /// returns text.
        /// </summary>
        protected void process201(CMXWGrid grid, DataGridCellHintEventArgs e) {
            string theProc = "";
            for (int i = 0; i < FPopTipProcList.Count; i++) {
                // Joins FPopTipProcList with commas, e.g. ["a","b","c"] gives "a,b,c"; an empty
                // list gives "". Because the test is on the accumulated string, empty entries at
                // the front are dropped, but later ones still add a comma.
                if (string.IsNullOrEmpty(theProc))
                    theProc = FPopTipProcList[i];
                else
                    theProc += "," + FPopTipProcList[i];
            }

            //准备TMP参数 直接用xml内嵌对象方式
            var TMPXml = new StringBuilder();
            // The XML is a Root holding a single self-closed Record element whose attributes carry
            // all the parameters.
            TMPXml.Append("<Root>");
            TMPXml.Append("<Record ");
            // Each call fills {0} with the value and {1} with a space, so each Name="value" pair
            // ends with the separator needed before the next attribute.
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", FBills.vchcode, " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", FBills.realvchtype, " "));
            // The date is read from the date editor's text as currently displayed, not from a
            // parsed date value.
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("Date=\"{0}\"{1}", billDateEdit.Text, " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", FBillPopInfo.BillPopInfoParam.PtypeId, " "));
            // WTypeID is always sent as an empty value.
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", "", " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", FBillPopInfo.BillPopInfoParam.BtypeId, " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", FBillPopInfo.BillPopInfoParam.KtypeId, " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("Position=\"{0}\"{1}", FBillPopInfo.BillPopInfoParam.Position, " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", FBillPopInfo.BillPopInfoParam.BlockNo, " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("ProDate=\"{0}\"{1}", FBillPopInfo.BillPopInfoParam.ProDate, " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", FBillPopInfo.BillPopInfoParam.UserDefined01, " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", FBillPopInfo.BillPopInfoParam.UserDefined02, " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", FBillPopInfo.BillPopInfoParam.UserDefined03, " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", FBillPopInfo.BillPopInfoParam.UserDefined04, " "));
            TMPXml.Append("/>");
            TMPXml.Append("</Root>");
            string BillPosition = "";
            // A pop position of type Bom asks for the "Price" tip; every other position type asks
            // for "Qty".
            if (FBillPopInfo.PosiType == TPosiType.Bom) BillPosition = "Price";
            else BillPosition = "Qty";

            // Asynchronous call: grid and e are captured by the callback and used when the reply
            // arrives, after this method has returned.
            Service.GetPopTipText("Main", BillPosition, theProc, TMPXml.ToString(), ARSResultStr,
                delegate(string result) {       
                    // A null or empty reply shows nothing, because e.OnSuccess is never called on
                    // that path.
                    if (!string.IsNullOrEmpty(result)) {                        
                        // The focused column and selected row are read when the reply arrives, not
                        // when the hint was requested, so they reflect the grid's state at that
                        // later moment.
                        FBillPopInfo.CurrentGrid = grid;
                        FBillPopInfo.CurrentColumn = grid.FocusedColumn;
                        FBillPopInfo.CurrentRowIndex = grid.SelectedRowIndex;
                        e.TitleBrush = ColorUtils.CreateSolidColorBrush("Black");
                        e.BackBrush = ColorUtils.CreateSolidColorBrush("White");
                        e.TextBrush = ColorUtils.CreateSolidColorBrush("#023350");
                        e.BorderBrush = ColorUtils.CreateSolidColorBrush("#C0CDDD");
                        e.Text = result;
                        // A configured TipTime of zero or less falls back to 3 seconds, e.g. 0
                        // gives 3 and 5 gives 5.
                        e.HideTimeout = GlobalStaticParams.TipTime <= 0 ? 3 : GlobalStaticParams.TipTime; //弹出后停止X秒后消失掉
                        // Handing e back through OnSuccess is what actually displays the prepared
                        // hint.
                        e.OnSuccess(this, e);
                    }

                });
        }

        /// <summary>
        /// Same flow as process201, including the procedure joining and the XML parameters, but it
        /// requests the tip in the "Other" scope.
        /// </summary>
        protected void process901(CMXWGrid grid, DataGridCellHintEventArgs e) {
            string theProc = "";
            for (int i = 0; i < FPopTipProcList.Count; i++) {
                if (string.IsNullOrEmpty(theProc))
                    theProc = FPopTipProcList[i];
                else
                    theProc += "," + FPopTipProcList[i];
            }
            //准备TMP参数 直接用xml内嵌对象方式
            var TMPXml = new StringBuilder();
            TMPXml.Append("<Root>");
            TMPXml.Append("<Record ");
            // Same attribute set and order as in process201; keep the two builders in step when
            // adding a parameter.
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", FBills.vchcode, " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", FBills.realvchtype, " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("Date=\"{0}\"{1}", billDateEdit.Text, " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", FBillPopInfo.BillPopInfoParam.PtypeId, " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", "", " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", FBillPopInfo.BillPopInfoParam.BtypeId, " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", FBillPopInfo.BillPopInfoParam.KtypeId, " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("Position=\"{0}\"{1}", FBillPopInfo.BillPopInfoParam.Position, " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", FBillPopInfo.BillPopInfoParam.BlockNo, " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("ProDate=\"{0}\"{1}", FBillPopInfo.BillPopInfoParam.ProDate, " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", FBillPopInfo.BillPopInfoParam.UserDefined01, " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", FBillPopInfo.BillPopInfoParam.UserDefined02, " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", FBillPopInfo.BillPopInfoParam.UserDefined03, " "));
            TMPXml.Append(CommonFunc.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", FBillPopInfo.BillPopInfoParam.UserDefined04, " "));
            TMPXml.Append("/>");
            TMPXml.Append("</Root>");
            string BillPosition = "";
            // Same rule as in process201: Bom maps to "Price", everything else to "Qty".
            if (FBillPopInfo.PosiType == TPosiType.Bom) BillPosition = "Price";
            else BillPosition = "Qty";

            // "Other" is the only argument that differs from the request in process201.
            Service.GetPopTipText("Other", BillPosition, theProc, TMPXml.ToString(), ARSResultStr,
                delegate(string result) {
                     // An empty reply leaves the hint unshown, as in process201.
                     if (!string.IsNullOrEmpty(result)) {
                        FBillPopInfo.CurrentGrid = grid;
                        FBillPopInfo.CurrentColumn = grid.FocusedColumn;
                        FBillPopInfo.CurrentRowIndex = grid.SelectedRowIndex;
                        e.TitleBrush = ColorUtils.CreateSolidColorBrush("Black");
                        e.BackBrush = ColorUtils.CreateSolidColorBrush("White");
                        e.TextBrush = ColorUtils.CreateSolidColorBrush("#023350");
                        e.BorderBrush = ColorUtils.CreateSolidColorBrush("#C0CDDD");
                        e.Text = result;
                        // TipTime of zero or less falls back to 3 seconds here too.
                        e.HideTimeout = GlobalStaticParams.TipTime <= 0 ? 3 : GlobalStaticParams.TipTime; //弹出后停止X秒后消失掉
                        e.OnSuccess(this, e);
                    }
                });
        }

        /// <summary>
        /// Signature for a call that runs a bill process with a hash of bill parameters and reports
        /// the resulting hash through the success callback.
        /// </summary>
        protected delegate void BillProcessHandler(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess);
        /// <summary>
        /// Signature for handling a successful reply: it receives the result hash, the process
        /// parameters, the bill number and a success message, plus the save/audit callback and
        /// state to pass along.
        /// </summary>
        protected delegate void ProcessRetDataHandler(IHashObject result, TBillProcessParam FBillProcessParam, string billnumber, string successMessage, BillSaveAuditingHanlder OnSaveAudited, TBillSaveAuditState saveAuditSate);
        /// <summary>
        /// Signature for the failure path, which gets only the save/audit callback and state, so it
        /// can finish the save or audit flow without any result data.
        /// </summary>
        protected delegate void ProcessRetDataFaieldHandler(BillSaveAuditingHanlder OnSaveAudited, TBillSaveAuditState saveAuditSate);
    }
}
