/*
 * Opens the outbound or inbound serial-number page for one bill detail. Each method copies the
 * fields of a TBillSerialNumber into a HashObject, turning null or empty strings into "". It then
 * sets that object as the page parameters, shows the action's form modally and returns the action
 * to the caller. The outbound variant also passes the Manage* flags and the draft flag, and the
 * inbound variant passes the source-bill reference.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.SerialNumber
{
    public class SerialNumberIntf
    {
        /// <summary>
        /// Builds the parameters for the outbound page; ADraft, edit, serialList and modifyState
        /// are passed through unchanged under fixed keys.
        /// </summary>
        public static  OutSerialNumberAction GetOutSerialNumber(TBillSerialNumber billSerialNumber, bool edit,int ADraft,List<TBillSerialNo> serialList,TBillModifyState modifyState)
        {
            IHashObject data = new HashObject();
            data["Guid"] = billSerialNumber.Guid;
            data["VchType"] = billSerialNumber.VchType;
            data["VchCode"] = billSerialNumber.VchCode;
            data["DlyOrder"] = billSerialNumber.DlyOrder;
            // Null or empty strings become "", so the page never gets null for these text keys;
            // numeric and flag fields are copied without that check.
            data["PtypeId"] = string.IsNullOrEmpty(billSerialNumber.PtypeId) ? "" : billSerialNumber.PtypeId;
            data["Qty"] = billSerialNumber.Qty;
            data["KtypeId"] = string.IsNullOrEmpty(billSerialNumber.KtypeId) ? "" : billSerialNumber.KtypeId;
            data["BillNumber"] = string.IsNullOrEmpty(billSerialNumber.BillNumber) ? "" : billSerialNumber.BillNumber;
            data["BlockNo"] = string.IsNullOrEmpty(billSerialNumber.BlockNo) ? "" : billSerialNumber.BlockNo;
            data["Date"] = string.IsNullOrEmpty(billSerialNumber.Date) ? "" : billSerialNumber.Date;
            data["FZtypeId"] = string.IsNullOrEmpty(billSerialNumber.FZtypeId) ? "" : billSerialNumber.FZtypeId;
            data["SZtypeId"] = string.IsNullOrEmpty(billSerialNumber.SZtypeId) ? "" : billSerialNumber.SZtypeId;
            data["Custom3"] = string.IsNullOrEmpty(billSerialNumber.Custom3) ? "" : billSerialNumber.Custom3;
            data["Custom4"] = string.IsNullOrEmpty(billSerialNumber.Custom4) ? "" : billSerialNumber.Custom4;
            // These management flags are sent only to the outbound page; the inbound method leaves
            // them out.
            data["ManageBlockNo"] = billSerialNumber.ManageBlockNo;
            data["ManageCustom1"] = billSerialNumber.ManageCustom1;
            data["ManageCustom2"] = billSerialNumber.ManageCustom2;
            data["ManageCustom3"] = billSerialNumber.ManageCustom3;
            data["ManageCustom4"] = billSerialNumber.ManageCustom4;
            data["PStypeId"] = string.IsNullOrEmpty(billSerialNumber.PStypeId) ? "" : billSerialNumber.PStypeId;
            data["edit"] = edit;
            data["Draft"] = ADraft;
            data["serialList"] = serialList;
            data["ModifyState"] = modifyState;
            
            OutSerialNumberAction result = new OutSerialNumberAction();
            // The parameters are assigned before the form is shown.
            result.PageParams = data;
            result.Form.ShowModal();

            return result;
        }

        /// <summary>
        /// Builds the parameters for the inbound page in the same way, without the Manage* flags or
        /// the draft flag.
        /// </summary>
        public static  InSerialNumberAction GetInSerialNumber(TBillSerialNumber billSerialNumber, bool edit, List<TBillSerialNo> serialList,TBillModifyState modifyState)
        {
            IHashObject data = new HashObject();
            data["Guid"] = billSerialNumber.Guid;
            data["VchType"] = billSerialNumber.VchType;
            data["VchCode"] = billSerialNumber.VchCode;
            data["DlyOrder"] = billSerialNumber.DlyOrder;
            data["PtypeId"] = string.IsNullOrEmpty(billSerialNumber.PtypeId) ? "" : billSerialNumber.PtypeId;
            data["Qty"] = billSerialNumber.Qty;
            data["KtypeId"] = string.IsNullOrEmpty(billSerialNumber.KtypeId) ? "" : billSerialNumber.KtypeId;
            data["BillNumber"] = string.IsNullOrEmpty(billSerialNumber.BillNumber) ? "" : billSerialNumber.BillNumber;
            data["BlockNo"] = string.IsNullOrEmpty(billSerialNumber.BlockNo) ? "" : billSerialNumber.BlockNo;
            data["Date"] = string.IsNullOrEmpty(billSerialNumber.Date) ? "" : billSerialNumber.Date;
            data["FZtypeId"] = string.IsNullOrEmpty(billSerialNumber.FZtypeId) ? "" : billSerialNumber.FZtypeId;
            data["SZtypeId"] = string.IsNullOrEmpty(billSerialNumber.SZtypeId) ? "" : billSerialNumber.SZtypeId;
            data["Custom3"] = string.IsNullOrEmpty(billSerialNumber.Custom3) ? "" : billSerialNumber.Custom3;
            data["Custom4"] = string.IsNullOrEmpty(billSerialNumber.Custom4) ? "" : billSerialNumber.Custom4;
            data["PStypeId"] = string.IsNullOrEmpty(billSerialNumber.PStypeId) ? "" : billSerialNumber.PStypeId;
            // Only the inbound page receives the source voucher type, code and detail order.
            data["SourceVchType"] = billSerialNumber.SourceVchType;
            data["SourceVchCode"] = billSerialNumber.SourceVchCode;
            data["SourceDlyOrder"] = billSerialNumber.SourceDlyOrder;
            data["edit"] = edit;
            data["serialList"] = serialList;
            data["ModifyState"] = modifyState;

            // The returned action is the same object whose form was shown, so the caller can read
            // that action's state.
            InSerialNumberAction result = new InSerialNumberAction();
            result.PageParams = data;
            result.Form.ShowModal();

            return result;
        }
    }
}
