/*
 * Builds a save, delete or audit request for one bill from its loaded data and serial numbers,
 * sends it through the service proxy and turns the reply into messages and a callback to the
 * caller. The constructors fix the bill type and code, and subclasses fill the data through the
 * overridable Load methods. Process formats the XML pieces from FBillData and FBillSerialNo,
 * copies them into FBillProcessParam and calls Execute, which picks the service call from
 * FBillProcessType. A reply code of -10 carries batched error or confirmation messages; a Yes to a
 * confirmation resends the same parameters with CheckBill false. Each outcome handler reports to
 * the caller's OnProcess once its message box closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using CommonClient.Bills.BillsXml;
using CommonClient.Common;
using CommonClient.Message;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using CommonServer.Bills.BillsManage.Proxy;
using Galbenia.Windows.Common;
using ClientCommonLibrary;
using Galbenia.Windows;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsManage
{
    /// <summary>
    /// Process and Execute use FBillXml and Service, which this class never assigns, so a subclass
    /// must set both before Process is called.
    /// </summary>
    public class BillBaseManage : IBillManage
    {
        /// <summary>
        /// Formatter whose XML strings and flags Process copies into the request parameters.
        /// </summary>
        protected BillBaseXml FBillXml;
        protected BillManageServiceProxy Service;

        /// <summary>
        /// Bill type; values above 10000 carry a parent type in their leading digits (see
        /// GetParVchtype).
        /// </summary>
        protected int FVchType = 0;
        /// <summary>
        /// Bill key; 0 marks a bill not yet stored, and DoLoad then skips loading.
        /// </summary>
        protected int FVchCode = 0;
        /// <summary>
        /// The initializer does not run the property setter, so OperateMode keeps the default of
        /// TBillProcessParam until BillProcessType is assigned.
        /// </summary>
        protected TBillProcessType FBillProcessType = TBillProcessType.TBillSave;
        protected TBillProcessParam FBillProcessParam = new TBillProcessParam();
        protected BillData FBillData = new BillData();
        /// <summary>
        /// Serial numbers grouped by detail key; LoadSerialInfo fills it and LoadBillSerialInfo
        /// matches each key against a detail's serialguid.
        /// </summary>
        protected Dictionary<string, List<TBillSerialNo>> FBillSerialNo = new Dictionary<string, List<TBillSerialNo>>();
        /// <summary>
        /// Error and confirmation messages gathered from a -10 reply by FormatDBMsg; each is shown
        /// by ProcessRetData.
        /// </summary>
        protected BillBatchMessageComm FBatchErrorMsg = new BillBatchMessageComm();
        protected BillBatchMessageComm FBatchConfirmMsg = new BillBatchMessageComm();
        /// <summary>
        /// When false, a successful save calls OnProcess with no message box; failures are still
        /// shown.
        /// </summary>
        protected bool FShowSuccMsg = true;

        public BillBaseManage(int AVchType, int AVchCode)
        {
            FVchType = AVchType;
            FVchCode = AVchCode;
            FBillData.Details = new List<BillDetail>();
        }

        /// <summary>
        /// Load is virtual and is called from this constructor, so a subclass override runs before
        /// that subclass's own constructor body.
        /// </summary>
        public BillBaseManage(int AVchType, IHashObject data)
        {
            FVchType = AVchType;
            FVchCode = 0;
            FBillData.Details = new List<BillDetail>();
            Load(data);
        }

        public void SetBillData(IHashObject data)
        {
            Load(data);
        }

        /// <summary>
        /// Assigning this also sets OperateMode on the request parameters, so set it before
        /// Process.
        /// </summary>
        public TBillProcessType BillProcessType
        {
            set 
            {
                FBillProcessType = value;
                SetOperateMode();
            }
            get
            {
                return FBillProcessType;
            }
        }

        public bool ShowSuccMsg
        {
            get 
            {
                return FShowSuccMsg;
            }
            set 
            {
                FShowSuccMsg = value;
            }
        }

        public BillData GetBillData()
        {
            return this.FBillData;
        }

        /// <summary>
        /// Returns the same dictionary that LoadSerialInfo clears and LoadBillSerialInfo reads.
        /// </summary>
        public Dictionary<string, List<TBillSerialNo>> GetBillSerialNo()
        {
            return this.FBillSerialNo;
        }

        /// <summary>
        /// Matches the service proxy methods (SaveBill, DeleteBill, AuditingBill) so ProcessRetData
        /// can resend through whichever one was first called.
        /// </summary>
        protected delegate IHashObject BillProcessHandler(IHashObject ABillParams);
        /// <summary>
        /// Matches ProcessSaveBill, ProcessDeleteBill and ProcessAuditBill, which ProcessRetData
        /// calls with the reply of the resend.
        /// </summary>
        protected delegate void ProcessRetDataHandler(BillProcessHanlder OnProcess, TBillProcessRet FBillProcessRet, IHashObject result);

        /// <summary>
        /// Values above 10000 are cut down by integer division; for example 160005 / 10000 gives
        /// 16, while 10000 itself is returned unchanged.
        /// </summary>
        protected int GetParVchtype(int vchtype)
        {
            int result = vchtype;
            if (vchtype > 10000)
                result = vchtype / 10000;
            return result;
        }

        /// <summary>
        /// Maps the process type to the mode letter sent to the server; any type not listed here,
        /// including the default, gets "U".
        /// </summary>
        private void SetOperateMode()
        {
            if (this.FBillProcessType == TBillProcessType.TBillSave)
                FBillProcessParam.OperateMode = "S";
            else if (this.FBillProcessType == TBillProcessType.TBillDelete)
                this.FBillProcessParam.OperateMode = "D";
            else if (this.FBillProcessType == TBillProcessType.TBillAudit)
                this.FBillProcessParam.OperateMode = "A";
            else if (this.FBillProcessType == TBillProcessType.TBillAntiAudit)
                this.FBillProcessParam.OperateMode = "R";
            else if (this.FBillProcessType == TBillProcessType.TBillPreSaveKeep)
                this.FBillProcessParam.OperateMode = "Draft";
            else
                FBillProcessParam.OperateMode = "U";
        }

        /// <summary>
        /// Appends eight error lists and eight confirmation lists from the reply hash to the two
        /// batch collectors, one list per message kind.
        /// </summary>
        protected void FormatDBMsg(IHashObject MsgHash)
        {
            this.FBatchErrorMsg.AddMsg(MsgHash.GetValue<IList>("ErrorMsg"));
            this.FBatchErrorMsg.AddStockMsg(MsgHash.GetValue<IList>("ErrorStock"));
            this.FBatchErrorMsg.AddCommissionMsg(MsgHash.GetValue<IList>("ErrorCommission"));
            this.FBatchErrorMsg.AddFactStockMsg(MsgHash.GetValue<IList>("ErrorFactStock"));
            this.FBatchErrorMsg.AddSerialNoMsg(MsgHash.GetValue<IList>("ErrorSerialNo"));
            this.FBatchErrorMsg.AddFactSerialNoMsg(MsgHash.GetValue<IList>("ErrorFactSerialNo"));
            this.FBatchErrorMsg.AddProduceStockMsg(MsgHash.GetValue<IList>("ErrorProduceStock"));
            this.FBatchErrorMsg.AddConsignStockMsg(MsgHash.GetValue<IList>("ErrorConsignStock"));
            
            this.FBatchConfirmMsg.AddMsg(MsgHash.GetValue<IList>("ConfirmMsg"));
            this.FBatchConfirmMsg.AddStockMsg(MsgHash.GetValue<IList>("ConfirmStock"));
            this.FBatchConfirmMsg.AddCommissionMsg(MsgHash.GetValue<IList>("ConfirmCommission"));
            this.FBatchConfirmMsg.AddFactStockMsg(MsgHash.GetValue<IList>("ConfirmFactStock"));
            this.FBatchConfirmMsg.AddSerialNoMsg(MsgHash.GetValue<IList>("ConfirmSerialNo"));
            this.FBatchConfirmMsg.AddFactSerialNoMsg(MsgHash.GetValue<IList>("ConfirmFactSerialNo")); 
            this.FBatchConfirmMsg.AddProduceStockMsg(MsgHash.GetValue<IList>("ConfirmProduceStock"));
            this.FBatchConfirmMsg.AddConsignStockMsg(MsgHash.GetValue<IList>("ConfirmConsignStock"));
        }

        /// <summary>
        /// Its result becomes the ASameSymbol argument of LoadBillSerialInfo and so decides the
        /// sign of each serial row's InOut.
        /// </summary>
        protected virtual bool GetVchtypeSerialNoInBound()
        {
            return BillFunction.GetVchtypeSerialNoInBound(FVchType);
        }

        /// <summary>
        /// Order matters: the timestamp is reset, the formatter builds the XML, the FormatAllXml
        /// hook runs, and only then are the XML values copied into the parameters and sent.
        /// </summary>
        public virtual void Process(BillProcessHanlder OnProcess)
        {
            // Cleared first, so the TimeStamp copied below is whatever the formatting step sets,
            // not a value left from an earlier call.
            FBillXml.TimeStamp = 0;
            // Type 16 passes usedtype 2 to LoadBillSerialInfo, so InOut follows each detail's
            // usedtype and ignores the ASameSymbol flag.
            if(this.FVchType == 16)
                FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(GetVchtypeSerialNoInBound(), 2));
            else
                FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(GetVchtypeSerialNoInBound(),-1));//用于插入BillSerialNo
            // Empty here; a subclass can change the formatted XML before it is copied into the
            // parameters.
            FormatAllXml();

            #region 设置 Xml, Hash
            //公共参数
            FBillProcessParam.VchCode = FVchCode;//单据主键
            FBillProcessParam.VchType = FVchType;//单据类型
            FBillProcessParam.Draft = FBillData.draft;
            FBillProcessParam.CancelType = FBillData.canceltype;//强制删除

            // The date is sent as text in year-month-day form, for example 2024-03-05.
            FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
            FBillProcessParam.RefreshBillNumber = false;

            FBillProcessParam.Appoint = FBillXml.Appoint;
            FBillProcessParam.TimeStamp = FBillXml.TimeStamp;
            FBillProcessParam.TotalZero = FBillXml.TotalZero;
            FBillProcessParam.TitleXml = FBillXml.TitleXml;
            FBillProcessParam.DetailXml = FBillXml.DetailXml;
            FBillProcessParam.JsXml = FBillXml.JsXml;

            FBillProcessParam.ArCancelXml = FBillXml.ArCancelXml;
            FBillProcessParam.ApCancelXml = FBillXml.ApCancelXml;
            FBillProcessParam.FeeAllotXml = FBillXml.FeeAllotXml;
            FBillProcessParam.ExpenseAllotXml = FBillXml.ExpenseAllotXml;
            FBillProcessParam.ToQtyXml = FBillXml.ToQtyXml;
            FBillProcessParam.ToQtyXml2 = FBillXml.ToQtyXml2;
            FBillProcessParam.CorrespondXml = FBillXml.CorrespondXml;
            FBillProcessParam.StocksXml = FBillXml.StockXml;
            FBillProcessParam.CommissionXml = FBillXml.CommissionXml;
            FBillProcessParam.ConsignStockXml = FBillXml.ConsignStockXml;//代销
            FBillProcessParam.ProduceStockXml = FBillXml.ProduceStockXml;//委外
            FBillProcessParam.SerialNoDetailXml = FBillXml.SerialNoXml;//序列号
            // Execute sets this to true again anyway; only the resend after a confirmed message
            // sends false.
            FBillProcessParam.CheckBill = true;
            #endregion

            Execute(OnProcess);
        }
        protected virtual void FormatAllXml()
        {
        }
        /// <summary>
        /// Rebuilds FBillSerialNo from rows holding "dlyorder", "sn" and "comment"; a null or empty
        /// list leaves the map empty.
        /// </summary>
        protected virtual void LoadSerialInfo(IList ASerialData)
        {
            this.FBillSerialNo.Clear();
            if ((ASerialData == null) || (ASerialData.Count <= 0))
                return;
            List<TBillSerialNo> serinolist;
            for (int i = 0; i < ASerialData.Count; i++)
            {
                // Each row is expected to be a HashObject; the value under "dlyorder" becomes the
                // key.
                IHashObject serinodata = ASerialData[i] as HashObject;
                TBillSerialNo tmpSerNo = new TBillSerialNo();
                tmpSerNo.Guid = serinodata.GetValue<string>("dlyorder");
                tmpSerNo.SerialNo = serinodata.GetValue<string>("sn");
                tmpSerNo.Comment = serinodata.GetValue<string>("comment");
                // Rows with the same key are gathered into one list in their input order, for
                // example two rows keyed g1 give one list of two.
                if (!this.FBillSerialNo.TryGetValue(tmpSerNo.Guid, out serinolist))
                    serinolist = new List<TBillSerialNo>();

                serinolist.Add(tmpSerNo);
                // Remove then Add stores the list back under its key; for an existing key the same
                // list is stored again.
                this.FBillSerialNo.Remove(tmpSerNo.Guid);
                this.FBillSerialNo.Add(tmpSerNo.Guid, serinolist);
            }
        }

        /// <summary>
        /// Produces one TBillSerialInfo per serial number, for each detail that has a serialguid, a
        /// nonzero manageserialno and an entry in FBillSerialNo.
        /// </summary>
        protected virtual List<TBillSerialInfo> LoadBillSerialInfo(bool  ASameSymbol, int AUseUsedType=-1)//从底表记录中取出数据
        {
            List<TBillSerialInfo> LRetSerialInfo = new List<TBillSerialInfo>(); 
            List<TBillSerialNo> serinolist;
            LRetSerialInfo.Clear();
            foreach (BillDetail LTmpDetail in this.FBillData.Details)
            {
                // Details with no serial key or with manageserialno 0 add no rows.
                if (string.IsNullOrEmpty(LTmpDetail.serialguid))
                    continue;
                if (LTmpDetail.manageserialno == 0)
                    continue;

                if (this.FBillSerialNo.TryGetValue(LTmpDetail.serialguid, out serinolist))
                {
                    for (int i = 0; i < serinolist.Count; i++)
                    {
                        TBillSerialNo tmpSerNo = serinolist[i];
                        TBillSerialInfo tmpRowInfo = new TBillSerialInfo();
                        tmpRowInfo.VchCode = this.FVchCode;
                        tmpRowInfo.VchType = this.FVchType;//20150110 教材制作类单据
                        tmpRowInfo.DlyOrder = LTmpDetail.dlyorder;
                        tmpRowInfo.PtypeId = LTmpDetail.ptypeid;
                        tmpRowInfo.KtypeId = LTmpDetail.ktypeid;
                        tmpRowInfo.Custom1 = LTmpDetail.ftypeid;
                        tmpRowInfo.Custom2 = LTmpDetail.stypeid;
                        tmpRowInfo.Custom3 = LTmpDetail.c3typeid;
                        tmpRowInfo.Custom4 = LTmpDetail.c4typeid;
                        tmpRowInfo.BlockNo = LTmpDetail.blockno;
                        tmpRowInfo.ProDate = LTmpDetail.prodate;
                        tmpRowInfo.Position = LTmpDetail.position;

                        tmpRowInfo.SN = tmpSerNo.SerialNo;
                        tmpRowInfo.Comment = tmpSerNo.Comment;

                        //正常情况系统传入-1。教材制作出现普通盘盈单，正常使用底盘盘盈单的情况
                        if (AUseUsedType != -1)
                        {
                            if (LTmpDetail.usedtype == AUseUsedType)//ASameSymbol正负的另外一种情况
                            {
                                if (LTmpDetail.qty > 0)
                                    tmpRowInfo.InOut = 1;
                                else
                                    tmpRowInfo.InOut = -1;
                            }
                            else
                            {
                                if (LTmpDetail.qty > 0)
                                    tmpRowInfo.InOut = -1;
                                else
                                    tmpRowInfo.InOut = 1;
                            }
                        }
                        else
                        {
                            // ASameSymbol true gives InOut 1 for positive qty and -1 otherwise;
                            // false flips both. A qty of 0 counts as not positive.
                            if (ASameSymbol)
                            {
                                if (LTmpDetail.qty > 0)
                                    tmpRowInfo.InOut = 1;
                                else
                                    tmpRowInfo.InOut = -1;
                            }
                            else
                            {
                                if (LTmpDetail.qty > 0)
                                    tmpRowInfo.InOut = -1;
                                else
                                    tmpRowInfo.InOut = 1;
                            }
                        }
                        tmpRowInfo.RowNo = LTmpDetail.rowNo;
                        tmpRowInfo.UsedType = LTmpDetail.usedtype;
                        tmpRowInfo.SourceVchCode = LTmpDetail.sourcevchcode;
                        tmpRowInfo.SourceVchType = LTmpDetail.sourcevchtype;
                        tmpRowInfo.SourceDlyOrder = LTmpDetail.sourcedlyorder;
                        
                        LRetSerialInfo.Add(tmpRowInfo);
                    }
                }
            }

            return LRetSerialInfo;
        }
        /// <summary>
        /// Acts only on a -10 reply code; errors take priority over confirmations, and if neither
        /// collector has messages nothing is shown and OnProcess is not called.
        /// </summary>
        protected void ProcessRetData(ProcessRetDataHandler handler, BillProcessHandler processHandler, BillProcessHanlder OnProcess, TBillProcessRet FBillProcessRet, IHashObject result, TBillProcessParam ABillParams)
        {
            int returnCode = result.GetValue<int>("retCode");
            if (returnCode == -10)
            {
                FormatDBMsg(result.GetValue<IHashObject>("rethash"));
                if (FBatchErrorMsg.HasMsg())
                {
                    FBatchErrorMsg.ShowErrorMsg();
                    // Clearing OnSettled before subscribing leaves a single callback, so handlers
                    // from an earlier call do not fire again.
                    FBatchErrorMsg.OnSettled = null;
                    FBatchErrorMsg.OnSettled += delegate(TMessageResult errorResult)
                    {
                        // After errors the caller gets the original result, whose retCode is still
                        // -10.
                        if (OnProcess != null)
                            OnProcess(FBillProcessRet);
                    };
                }
                else if (FBatchConfirmMsg.HasMsg())
                {
                    FBatchConfirmMsg.ConfirmYesNo();
                    FBatchConfirmMsg.OnSettled = null;
                    FBatchConfirmMsg.OnSettled += delegate(TMessageResult confirmResult)
                    {
                        if (confirmResult == TMessageResult.Yes)
                        {
                            if (processHandler != null)
                            {
                                // The resend skips checking; its reply goes straight to the
                                // outcome handler, so a second -10 there is treated as a failure
                                // rather than asked about again.
                                ABillParams.CheckBill = false;
                                IHashObject rethash = processHandler(ABillParams.ToHash());
                                if (handler != null)
                                {
                                    FBillProcessRet.retCode = rethash.GetValue<int>("retCode");
                                    FBillProcessRet.errMsg = rethash.GetValue<string>("errMessage", "");
                                    handler(OnProcess, FBillProcessRet, rethash);
                                }
                            }
                        }
                        else
                        {
                            // Answering No returns the original -10 result to the caller without
                            // resending.
                            if (OnProcess != null)
                                OnProcess(FBillProcessRet);
                        }
                    };
                }
            }
        }

        /// <summary>
        /// A retCode above 0 shows a success message with the bill name and number; otherwise it
        /// shows the server's errMessage or a fixed fallback text. OnProcess runs when the box
        /// closes.
        /// </summary>
        private void ProcessAuditBill(BillProcessHanlder OnProcess, TBillProcessRet FBillProcessRet, IHashObject auditHash)
        {
            string tmpMsg;
            if (FBillProcessRet.retCode > 0)
            {
                tmpMsg = string.Format("［{0}］【{1}】审核成功，确定继续。", GlobalStaticParams.GetBillName(FVchType), FBillData.billnumber);
                MessageBox.Show(tmpMsg, delegate
                {
                    if (OnProcess != null)
                        OnProcess(FBillProcessRet);
                });
            }
            else
            {
                FBillProcessRet.errMsg = auditHash.GetValue<string>("errMessage", "");
                FBillProcessRet.errMsg = string.IsNullOrEmpty(FBillProcessRet.errMsg) ? "装入单据失败，请检查是否已被其他用户删除。" : FBillProcessRet.errMsg;
                MessageBox.Show(FBillProcessRet.errMsg, delegate
                {
                    if (OnProcess != null)
                        OnProcess(FBillProcessRet);
                });
            }
        }

        /// <summary>
        /// Wording depends on draft: 4 gives the saved message, any other value the posted message.
        /// </summary>
        private void ProcessSaveBill(BillProcessHanlder OnProcess, TBillProcessRet FBillProcessRet, IHashObject saveHash)
        {
            string tmpMsg;
            if (FBillProcessRet.retCode > 0)
            {
                if (FBillData.draft == 4)
                    tmpMsg = string.Format("［{0}］【{1}】保存成功，确定继续。", GlobalStaticParams.GetBillName(FVchType), FBillData.billnumber);
                else
                    tmpMsg = string.Format("［{0}］【{1}】过账成功，确定继续。", GlobalStaticParams.GetBillName(FVchType), FBillData.billnumber);
                if (FShowSuccMsg)
                    MessageBox.Show(tmpMsg, delegate
                    {
                        if (OnProcess != null)
                            OnProcess(FBillProcessRet);
                    });
                else
                {
                    if (OnProcess != null)
                        OnProcess(FBillProcessRet);
                }
            }
            else
            {
                FBillProcessRet.errMsg = saveHash.GetValue<string>("errMessage", "");
                FBillProcessRet.errMsg = string.IsNullOrEmpty(FBillProcessRet.errMsg) ? "装入单据失败，请检查是否已被其他用户删除。" : FBillProcessRet.errMsg;
                MessageBox.Show(FBillProcessRet.errMsg, delegate
                {
                    if (OnProcess != null)
                        OnProcess(FBillProcessRet);
                });
            }
        }

        /// <summary>
        /// Reads retCode from the reply itself; unlike save and audit, a code of 0 counts as
        /// success here and calls OnProcess without a message.
        /// </summary>
        private void ProcessDeleteBill(BillProcessHanlder OnProcess, TBillProcessRet FBillProcessRet, IHashObject deleteHash)
        {
            int returnCode = deleteHash.GetValue<int>("retCode");
            FBillProcessRet.retCode = returnCode;
            if (FBillProcessRet.retCode < 0)
            {
                FBillProcessRet.errMsg = deleteHash.GetValue<string>("errMessage", "");
                FBillProcessRet.errMsg = string.IsNullOrEmpty(FBillProcessRet.errMsg) ? "装入单据失败，请检查是否已被其他用户删除。" : FBillProcessRet.errMsg;
                MessageBox.Show(FBillProcessRet.errMsg, delegate
                {
                    if (OnProcess != null)
                        OnProcess(FBillProcessRet);
                });
            }
            else
            {
                if (OnProcess != null)
                    OnProcess(FBillProcessRet);
            }
        }

        /// <summary>
        /// A fresh result object is made per call. Only delete, audit and save send a request; for
        /// any other process type no service call is made and OnProcess is not called.
        /// </summary>
        protected void Execute(BillProcessHanlder OnProcess)
        {
            TBillProcessRet FBillProcessRet = new TBillProcessRet();
            FBillProcessParam.CheckBill = true;
            if (FBillProcessType == TBillProcessType.TBillDelete)
            {
                IHashObject result = Service.DeleteBill(FBillProcessParam.ToHash());
                FBillProcessRet.retCode = result.GetValue<int>("retCode");
                FBillProcessRet.errMsg = result.GetValue<string>("errMessage", "");
                // A -10 reply goes through the message flow, which may resend through the same
                // service method; any other code goes straight to the outcome handler.
                if (FBillProcessRet.retCode == -10)
                    ProcessRetData(ProcessDeleteBill, Service.DeleteBill, OnProcess, FBillProcessRet, result, FBillProcessParam);
                else
                    ProcessDeleteBill(OnProcess, FBillProcessRet, result);
            }
            else if (FBillProcessType == TBillProcessType.TBillAudit)
            {
                IHashObject result = Service.AuditingBill(FBillProcessParam.ToHash());
                FBillProcessRet.retCode = result.GetValue<int>("retCode");
                FBillProcessRet.errMsg = result.GetValue<string>("errMessage", "");
                if (FBillProcessRet.retCode == -10)
                    ProcessRetData(ProcessAuditBill, Service.AuditingBill, OnProcess, FBillProcessRet, result, FBillProcessParam);
                else
                    ProcessAuditBill(OnProcess, FBillProcessRet, result);
            }
            else if (FBillProcessType == TBillProcessType.TBillSave)
            {
                IHashObject result = Service.SaveBill(FBillProcessParam.ToHash());
                FBillProcessRet.retCode = result.GetValue<int>("retCode");
                FBillProcessRet.errMsg = result.GetValue<string>("errMessage", "");
                if (FBillProcessRet.retCode == -10)
                    ProcessRetData(ProcessSaveBill, Service.SaveBill, OnProcess, FBillProcessRet, result, FBillProcessParam);
                else
                    ProcessSaveBill(OnProcess, FBillProcessRet, result);
            }
        }

        /// <summary>
        /// Empty here; subclasses fetch and fill the bill from these parameters.
        /// </summary>
        protected virtual void Load(TBillLoadParams FBillLoadParams)
        {

        }

        protected virtual void Load(IHashObject data)
        {

        }

        /// <summary>
        /// Stamps type and code on FBillData first, so a new bill with code 0 still carries them
        /// although nothing is loaded.
        /// </summary>
        protected void DoLoad()
        {
            FBillData.vchtype = FVchType;
            FBillData.vchcode = FVchCode;
            if (FVchCode == 0)
                return;

            TBillLoadParams FBillLoadParams = new TBillLoadParams();
            FBillLoadParams.VchCode = FVchCode;
            FBillLoadParams.VchType = FVchType;
            FBillLoadParams.Draft = false;
            IHashObject result = default(IHashObject);
            // If the hook returns true it has supplied the data in result and the hash overload of
            // Load is used; otherwise the parameter overload loads the bill.
            if (HookObject.HookBillGetGridData(FBillLoadParams, false, ref result))
                Load(result);
            else
                Load(FBillLoadParams);
        }
    }
}
