/*
 * Saves a bill as a draft and builds its serial-number data. A subclass fills FBillProcessParam in
 * FormatXml. Process calls FormatXml, sends the parameter hash to the draft service, and then runs
 * the caller's callback, either at once or after an error box. LoadSerialInfo groups flat serial
 * rows into a map keyed by detail guid. LoadBillSerialInfo joins the map held in FBillSerialNo
 * with FBillData's details to produce per-serial rows that carry an in/out sign. FVchType and
 * FVchCode are copied into those rows and into the save parameters.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillsXml;
using CommonServer.Bills.BillsDraft.Proxy;

namespace CommonClient.Bills.BillsDraft
{
    public class BillBaseDraft
    {
        /// <summary>
        /// Not assigned in this class; BillBuyInvoiceDraft assigns it in its constructor so that
        /// its FormatXml can use it.
        /// </summary>
        protected BillBaseXml FBillXml;
        protected BillData FBillData;
        /// <summary>
        /// Maps a detail's serial guid to the serial numbers entered for that detail; read through
        /// BillSerialNo so that a null field acts as an empty map.
        /// </summary>
        protected Dictionary<string, List<TBillSerialNo>> FBillSerialNo;
        private BillBaseDraftServiceProxy Service;

        protected int FVchType = 0;//单据类别
        /// <summary>
        /// Starts at 0 and is copied into every TBillSerialInfo row and, by BillBuyInvoiceDraft,
        /// into the save parameters.
        /// </summary>
        protected int FVchCode = 0;//单据内码

        /// <summary>
        /// Defaults to Add; BillBuyInvoiceDraft passes it to FormatAllXml.
        /// </summary>
        protected TBillProcessType FBillProcessType = TBillProcessType.Add;
        /// <summary>
        /// One instance is reused by every Process call, so values set by an earlier FormatXml stay
        /// in place unless they are overwritten.
        /// </summary>
        protected TBillProcessParam FBillProcessParam = new TBillProcessParam();
        //构造函数
        public BillBaseDraft(int AVchType, BillData ABillData)
        {
            FVchType = AVchType;
            FBillData = ABillData;
            Service = new BillBaseDraftServiceProxy();
        }

        public TBillProcessType BillProcessType
        {
            get { return FBillProcessType; }
            set { FBillProcessType = value; }
        }

        //暂存
        public virtual void Process(BillProcessHanlder OnProcess)
        {
            TBillProcessRet FBillProcessRet = new TBillProcessRet();
            // Must run before SaveDraft because it fills FBillProcessParam; the base version does
            // nothing, so without an override the parameters go out with whatever values they
            // already hold.
            FormatXml();
            var ret = Service.SaveDraft(FBillProcessParam.ToHash());
            // A retCode of zero or more counts as success and a negative one as failure; a missing
            // errMessage becomes an empty string.
            FBillProcessRet.retCode = ret.GetValue<int>("retCode");
            FBillProcessRet.errMsg = ret.GetValue<string>("errMessage","");
            if (FBillProcessRet.retCode >= 0)
            {
                // On success the callback, if there is one, runs at once with the result.
                if (OnProcess != null)
                    OnProcess(FBillProcessRet);
            }
            else
            {
                // A failure with an empty server message shows the built-in fallback text instead.
                FBillProcessRet.errMsg = !string.IsNullOrEmpty(FBillProcessRet.errMsg) ? FBillProcessRet.errMsg : "发生系统错误，操作数据库失败。";
                // On failure the callback runs from the message box's delegate, so the caller
                // receives the negative retCode only after the box is handled.
                Galbenia.Windows.Common.MessageBox.Show(FBillProcessRet.errMsg, delegate
                {
                    if (OnProcess != null) OnProcess(FBillProcessRet);
                });
            }
        }


        protected virtual void FormatXml()
        {

        }


        public Dictionary<string, List<TBillSerialNo>> BillSerialNo
        {
            get {
                // A null field yields a new empty map on each read that is not stored, so entries
                // added to that map are lost; use the setter instead.
                return FBillSerialNo == null ? new Dictionary<string, List<TBillSerialNo>>() : FBillSerialNo; 
            }
            set { FBillSerialNo = value; }
            
        }
        


        /// <summary>
        /// Groups serial rows by their "dlyorder" value. For example, rows (A,sn1), (B,sn2) and
        /// (A,sn3) give {A:[sn1,sn3], B:[sn2]}, keeping the input order. Null or empty input
        /// returns an empty map. Each element is cast to HashObject.
        /// </summary>
        protected Dictionary<string, List<TBillSerialNo>> LoadSerialInfo(List<IHashObject> ASerialData)
        {
            Dictionary<string, List<TBillSerialNo>> billSerialNo = new Dictionary<string, List<TBillSerialNo>>();
            if (ASerialData == null || ASerialData.Count <= 0)
                return billSerialNo;
            for (int i = 0; i < ASerialData.Count; i++)
            {
                var row = ASerialData[i] as HashObject;
                TBillSerialNo item = new TBillSerialNo();
                item.Guid = row.GetValue<string>("dlyorder");
                item.SerialNo = row.GetValue<string>("sn");
                item.Comment = row.GetValue<string>("comment");
                List<TBillSerialNo> serialNoList;
                if (!billSerialNo.TryGetValue(item.Guid, out serialNoList))
                    serialNoList = new List<TBillSerialNo>();
                serialNoList.Add(item);
                // Removing the key before Add avoids the duplicate-key exception that Add throws
                // when the guid already holds a list; the same list is stored again.
                billSerialNo.Remove(item.Guid);
                billSerialNo.Add(item.Guid, serialNoList);
            }

            return billSerialNo;
        }

        

        /// <summary>
        /// Emits one row per serial number of each detail that has a serialguid, has serial
        /// management on, and has an entry in BillSerialNo. Details that fail any of these checks
        /// add nothing.
        /// </summary>
        protected virtual List<TBillSerialInfo> LoadBillSerialInfo(bool ASameSymbol,int AUseUsedType = -1)
        {
            List<TBillSerialInfo> billSerialInfo = new List<TBillSerialInfo>();
            billSerialInfo.Clear();

            List<TBillSerialNo> serialList;

            foreach (BillDetail item in FBillData.Details)
            {
                if (string.IsNullOrEmpty(item.serialguid))
                    continue;
                if (item.manageserialno==0)//如果不启用序列号管理，不保存序列号
                {
                    continue;
                }
                // Goes through the BillSerialNo property, so a null map simply matches no details.
                if (BillSerialNo.TryGetValue(item.serialguid, out serialList))
                {
                    for (int i = 0; i < serialList.Count; i++)
                    {
                        
                        TBillSerialNo tempSerialNo = serialList[i];
                        TBillSerialInfo serialInfo = new TBillSerialInfo();
                        serialInfo.VchCode = FVchCode;
                        serialInfo.VchType = FVchType;
                        serialInfo.DlyOrder = item.dlyorder;
                        serialInfo.PtypeId = item.ptypeid;
                        serialInfo.KtypeId = item.ktypeid;
                        serialInfo.Custom1 = item.ftypeid;
                        serialInfo.Custom2 = item.stypeid;
                        serialInfo.Custom3 = item.c3typeid;
                        serialInfo.Custom4 = item.c4typeid;
                        serialInfo.BlockNo = item.blockno;
                        serialInfo.ProDate = item.prodate;
                        serialInfo.Position = item.position;
                        serialInfo.SN = tempSerialNo.SerialNo;
                        serialInfo.Comment = tempSerialNo.Comment;
                        // With AUseUsedType set, a detail whose usedtype matches follows the
                        // quantity's sign, and any other detail gets the reverse sign. With -1,
                        // ASameSymbol picks between the same two rules. For example, with
                        // ASameSymbol true, qty 5 gives 1 and qty -2 gives -1. A qty of 0 counts
                        // as not positive, so it gives -1, or 1 under the reversed rule.
                        if (AUseUsedType != -1)
                        {
                            if (item.usedtype == AUseUsedType)
                            {
                                if (item.qty > 0)
                                    serialInfo.InOut = 1;
                                else
                                    serialInfo.InOut = -1;
                            }
                            else
                            {
                                if (item.qty > 0)
                                    serialInfo.InOut = -1;
                                else
                                    serialInfo.InOut = 1;
                            }

                        }
                        else
                        {
                            if (ASameSymbol)
                            {
                                if (item.qty > 0)
                                    serialInfo.InOut = 1;
                                else
                                    serialInfo.InOut = -1;
                            }
                            else
                            {
                                if (item.qty > 0)
                                    serialInfo.InOut = -1;
                                else
                                    serialInfo.InOut = 1;
                            }
                        }

                        // Row, used-type and source-bill fields are copied as they are and do not
                        // depend on the sign choice.
                        serialInfo.RowNo = item.rowNo;
                        serialInfo.UsedType = item.usedtype;
                        serialInfo.SourceVchCode = item.sourcevchcode;
                        serialInfo.SourceVchType = item.sourcevchtype;
    					serialInfo.SourceDlyOrder = item.sourcedlyorder;

                        billSerialInfo.Add(serialInfo);
                        
                    }
                    
                }
            }


            return billSerialInfo;
        }

    }
}
