/*
 * Collects bill messages into eight lists and hands them to a BillBatchMessageAction dialog: one
 * general list and seven category lists, each skipping entries it already holds. Callers fill the
 * lists through AddMsg and the category Add methods, may check HasMsg, then call one Show or
 * Confirm method. That method builds a new dialog, puts every list into its PageParams under a
 * fixed string key together with a messageMode, and shows it. Every method but ShowMessages passes
 * the result back through the public OnSettled delegate; the Modaless variants report OK at once.
 * ClearMsg empties all lists so the instance can collect a new batch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Message
{
    /// <summary>
    /// State lives only in the eight lists, and each Show or Confirm call builds a fresh dialog
    /// object from them, so the same batch can be shown more than once until ClearMsg is called.
    /// </summary>
    public class BillBatchMessageComm
    {
        /// <summary>
        /// Receives the TMessageResult from every Show and Confirm method except ShowMessages. It
        /// may stay null, and each call site checks for null before invoking it.
        /// </summary>
        public BatchMessageHandler OnSettled;

        /// <summary>
        /// General messages, built from plain strings or hash items; passed to the dialog under the
        /// key msgList rather than under its field name.
        /// </summary>
        IList<TBillMessageInfo> msg = new List<TBillMessageInfo>();

        #region <<提示类型>>
        //库存
        IList<TBillMessageInfo> msgStock = new List<TBillMessageInfo>();
        //提成
        IList<TBillMessageInfo> msgCommission = new List<TBillMessageInfo>();
        //实际可用量
        IList<TBillMessageInfo> msgFactStock = new List<TBillMessageInfo>();
        //序列号资源
        IList<TBillMessageInfo> msgSerialNo = new List<TBillMessageInfo>();
        //序列号实际资源
        IList<TBillMessageInfo> msgFactSerialNo = new List<TBillMessageInfo>();
        //生产可用量
        IList<TBillMessageInfo> msgProduceStock = new List<TBillMessageInfo>();
        //委托出借
        IList<TBillMessageInfo> msgConsignStock = new List<TBillMessageInfo>();
        #endregion

        /// <summary>
        /// Leaves all eight lists empty, so HasMsg starts out false.
        /// </summary>
        public BillBatchMessageComm()
        {
            msg.Clear();
            msgStock.Clear();
            msgCommission.Clear();
            msgFactStock.Clear();
            msgSerialNo.Clear();
            msgFactSerialNo.Clear();
            msgProduceStock.Clear();
            msgConsignStock.Clear();
        }

        /// <summary>
        /// Wraps one text in a TBillMessageInfo with only errmsg set. Whether a repeated text is
        /// skipped depends on how TBillMessageInfo defines equality, since IndexOf is the only
        /// duplicate check.
        /// </summary>
        public void AddMsg(string Msg)
        {
            TBillMessageInfo messageInfo = new TBillMessageInfo();
            messageInfo.errmsg = Msg;
            if (msg.IndexOf(messageInfo) < 0)
            {
                msg.Add(messageInfo);
            }
        }

        /// <summary>
        /// Turns each element into a TBillMessageInfo through FromHash and appends it to the
        /// general list unless IndexOf finds an equal entry. Elements are cast with as HashObject,
        /// so an element of another type reaches FromHash as null. An empty list adds nothing.
        /// </summary>
        public void AddMsg(IList msgList)
        {
            foreach (object o in msgList)
            {
                IHashObject item = o as HashObject;
                TBillMessageInfo messageInfo = new TBillMessageInfo();
                messageInfo.FromHash(item);
                if (msg.IndexOf(messageInfo) < 0)
                {
                    msg.Add(messageInfo);
                }
            }
        }

        /// <summary>
        /// Same conversion and duplicate check as AddMsg(IList), but filling the stock list. The
        /// six methods below repeat this pattern, each for its own list. Duplicates are checked
        /// only within that one list, so the same item can sit in several categories.
        /// </summary>
        public void AddStockMsg(IList stockList)
        {
            foreach (object o in stockList)
            {
                IHashObject item = o as HashObject;
                TBillMessageInfo messageInfo = new TBillMessageInfo();
                messageInfo.FromHash(item);
                if (msgStock.IndexOf(messageInfo) < 0)
                {
                    msgStock.Add(messageInfo);
                }
            }
        }

        /// <summary>
        /// Fills only the commission list; the parameter name stockList is shared by all the
        /// category methods whatever they hold.
        /// </summary>
        public void AddCommissionMsg(IList stockList)
        {
            foreach (object o in stockList)
            {
                IHashObject item = o as HashObject;
                TBillMessageInfo messageInfo = new TBillMessageInfo();
                messageInfo.FromHash(item);
                if (msgCommission.IndexOf(messageInfo) < 0)
                {
                    msgCommission.Add(messageInfo);
                }
            }
        }

        /// <summary>
        /// Fills only the actual-available list, with the same per-list duplicate check.
        /// </summary>
        public void AddFactStockMsg(IList stockList)
        {
            foreach (object o in stockList)
            {
                IHashObject item = o as HashObject;
                TBillMessageInfo messageInfo = new TBillMessageInfo();
                messageInfo.FromHash(item);
                if (msgFactStock.IndexOf(messageInfo) < 0)
                {
                    msgFactStock.Add(messageInfo);
                }
            }
        }

        /// <summary>
        /// Fills only the serial-number list.
        /// </summary>
        public void AddSerialNoMsg(IList stockList)
        {
            foreach (object o in stockList)
            {
                IHashObject item = o as HashObject;
                TBillMessageInfo messageInfo = new TBillMessageInfo();
                messageInfo.FromHash(item);
                if (msgSerialNo.IndexOf(messageInfo) < 0)
                {
                    msgSerialNo.Add(messageInfo);
                }
            }
        }

        /// <summary>
        /// Fills only the actual serial-number list.
        /// </summary>
        public void AddFactSerialNoMsg(IList stockList)
        {
            foreach (object o in stockList)
            {
                IHashObject item = o as HashObject;
                TBillMessageInfo messageInfo = new TBillMessageInfo();
                messageInfo.FromHash(item);
                if (msgFactSerialNo.IndexOf(messageInfo) < 0)
                {
                    msgFactSerialNo.Add(messageInfo);
                }
            }
        }

        /// <summary>
        /// Fills only the production-available list.
        /// </summary>
        public void AddProduceStockMsg(IList stockList)
        {
            foreach (object o in stockList)
            {
                IHashObject item = o as HashObject;
                TBillMessageInfo messageInfo = new TBillMessageInfo();
                messageInfo.FromHash(item);
                if (msgProduceStock.IndexOf(messageInfo) < 0)
                {
                    msgProduceStock.Add(messageInfo);
                }
            }
        }

        /// <summary>
        /// Fills only the consignment list.
        /// </summary>
        public void AddConsignStockMsg(IList stockList)
        {
            foreach (object o in stockList)
            {
                IHashObject item = o as HashObject;
                TBillMessageInfo messageInfo = new TBillMessageInfo();
                messageInfo.FromHash(item);
                if (msgConsignStock.IndexOf(messageInfo) < 0)
                {
                    msgConsignStock.Add(messageInfo);
                }
            }
        }

        /// <summary>
        /// Empties all eight lists, after which HasMsg returns false and the instance can gather a
        /// new batch.
        /// </summary>
        public void ClearMsg()
        {
            msg.Clear();
            msgStock.Clear();
            msgCommission.Clear();
            msgFactStock.Clear();
            msgSerialNo.Clear();
            msgFactSerialNo.Clear();
            msgProduceStock.Clear();
            msgConsignStock.Clear();
        }

        /// <summary>
        /// True as soon as any one of the eight lists holds an entry, so a batch with only, say,
        /// one commission item still counts as having messages.
        /// </summary>
        public bool HasMsg()
        {
            return msg.Count > 0 || msgStock.Count > 0 || msgCommission.Count > 0 || msgFactStock.Count > 0
                || msgSerialNo.Count > 0 || msgFactSerialNo.Count > 0 || msgProduceStock.Count > 0 || msgConsignStock.Count > 0;
        }

        /// <summary>
        /// Opens the dialog modally in Normal mode. The keys are plain strings repeated in every
        /// Show and Confirm method, so a rename must be made in each of them and wherever the
        /// dialog reads them.
        /// </summary>
        public void ShowMsg()
        {
            var messageForm = new BillBatchMessageAction();
            // The general list goes under msgList; each category list uses a key equal to its
            // field name.
            messageForm.PageParams["msgList"] = msg;

            ///库存
            messageForm.PageParams["msgStock"] = msgStock;
            ///提成
            messageForm.PageParams["msgCommission"] = msgCommission;
            ///实际可用量
            messageForm.PageParams["msgFactStock"] = msgFactStock;
            ///序列号资源
            messageForm.PageParams["msgSerialNo"] = msgSerialNo;
            ///序列号实际资源
            messageForm.PageParams["msgFactSerialNo"] = msgFactSerialNo;
            ///生产可用量
            messageForm.PageParams["msgProduceStock"] = msgProduceStock;
            ///委托出借
            messageForm.PageParams["msgConsignStock"] = msgConsignStock;

            // messageMode is the only setting that differs among ShowMsg, ShowWarningMsg,
            // ShowErrorMsg, ConfirmYesNo and ConfirmOkCancel.
            messageForm.PageParams["messageMode"] = MessageMode.Normal;
            messageForm.Form.ShowModal();
            // Relays whatever TMessageResult the dialog raises to this object's OnSettled; the
            // null check lets callers leave OnSettled unset.
            messageForm.OnSettled += delegate(TMessageResult result)
            {
                if (OnSettled != null) OnSettled(result);
            };
        }

        /// <summary>
        /// Same as ShowMsg with messageMode set to Warning.
        /// </summary>
        public void ShowWarningMsg()
        {
            var messageForm = new BillBatchMessageAction();
            messageForm.PageParams["msgList"] = msg;

            ///库存
            messageForm.PageParams["msgStock"] = msgStock;
            ///提成
            messageForm.PageParams["msgCommission"] = msgCommission;
            ///实际可用量
            messageForm.PageParams["msgFactStock"] = msgFactStock;
            ///序列号资源
            messageForm.PageParams["msgSerialNo"] = msgSerialNo;
            ///序列号实际资源
            messageForm.PageParams["msgFactSerialNo"] = msgFactSerialNo;
            ///生产可用量
            messageForm.PageParams["msgProduceStock"] = msgProduceStock;
            ///委托出借
            messageForm.PageParams["msgConsignStock"] = msgConsignStock;

            messageForm.PageParams["messageMode"] = MessageMode.Warning;
            messageForm.Form.ShowModal();
            messageForm.OnSettled += delegate(TMessageResult result)
            {
                if (OnSettled != null) OnSettled(result);
            };
        }

        /// <summary>
        /// Same as ShowMsg with messageMode set to Error.
        /// </summary>
        public void ShowErrorMsg()
        {
            var messageForm = new BillBatchMessageAction();
            messageForm.PageParams["msgList"] = msg;

            ///库存
            messageForm.PageParams["msgStock"] = msgStock;
            ///提成
            messageForm.PageParams["msgCommission"] = msgCommission;
            ///实际可用量
            messageForm.PageParams["msgFactStock"] = msgFactStock;
            ///序列号资源
            messageForm.PageParams["msgSerialNo"] = msgSerialNo;
            ///序列号实际资源
            messageForm.PageParams["msgFactSerialNo"] = msgFactSerialNo;
            ///生产可用量
            messageForm.PageParams["msgProduceStock"] = msgProduceStock;
            ///委托出借
            messageForm.PageParams["msgConsignStock"] = msgConsignStock;

            messageForm.PageParams["messageMode"] = MessageMode.Error;
            messageForm.Form.ShowModal();
            messageForm.OnSettled += delegate(TMessageResult result)
            {
                if (OnSettled != null) OnSettled(result);
            };
        }

        /// <summary>
        /// The method returns void, so the caller learns the Yes or No answer only through
        /// OnSettled.
        /// </summary>
        public void ConfirmYesNo()
        {
            var messageForm = new BillBatchMessageAction();
            messageForm.PageParams["msgList"] = msg;

            ///库存
            messageForm.PageParams["msgStock"] = msgStock;
            ///提成
            messageForm.PageParams["msgCommission"] = msgCommission;
            ///实际可用量
            messageForm.PageParams["msgFactStock"] = msgFactStock;
            ///序列号资源
            messageForm.PageParams["msgSerialNo"] = msgSerialNo;
            ///序列号实际资源
            messageForm.PageParams["msgFactSerialNo"] = msgFactSerialNo;
            ///生产可用量
            messageForm.PageParams["msgProduceStock"] = msgProduceStock;
            ///委托出借
            messageForm.PageParams["msgConsignStock"] = msgConsignStock;

            messageForm.PageParams["messageMode"] = MessageMode.YesNo;
            messageForm.Form.ShowModal();
            messageForm.OnSettled += delegate(TMessageResult result)
            {
                if (OnSettled != null) OnSettled(result);
            };
        }

        /// <summary>
        /// Same as ConfirmYesNo with an OK/Cancel choice; the answer again arrives only through
        /// OnSettled.
        /// </summary>
        public void ConfirmOkCancel()
        {
            var messageForm = new BillBatchMessageAction();
            messageForm.PageParams["msgList"] = msg;

            ///库存
            messageForm.PageParams["msgStock"] = msgStock;
            ///提成
            messageForm.PageParams["msgCommission"] = msgCommission;
            ///实际可用量
            messageForm.PageParams["msgFactStock"] = msgFactStock;
            ///序列号资源
            messageForm.PageParams["msgSerialNo"] = msgSerialNo;
            ///序列号实际资源
            messageForm.PageParams["msgFactSerialNo"] = msgFactSerialNo;
            ///生产可用量
            messageForm.PageParams["msgProduceStock"] = msgProduceStock;
            ///委托出借
            messageForm.PageParams["msgConsignStock"] = msgConsignStock;

            messageForm.PageParams["messageMode"] = MessageMode.OkCancel;
            messageForm.Form.ShowModal();
            messageForm.OnSettled += delegate(TMessageResult result)
            {
                if (OnSettled != null) OnSettled(result);
            };
        }

        /// <summary>
        /// Reports through the handler passed in, not the OnSettled field. The parameter has the
        /// same name, so inside this method and its delegate, OnSettled means the parameter.
        /// </summary>
        public void ShowMessages(ClientCommonLibrary.Common.BatchMessageHandler OnSettled)
        {
            var messageForm = new BillBatchMessageAction();

            messageForm.PageParams["msgList"] = msg;

            ///库存
            messageForm.PageParams["msgStock"] = msgStock;
            ///提成
            messageForm.PageParams["msgCommission"] = msgCommission;
            ///实际可用量
            messageForm.PageParams["msgFactStock"] = msgFactStock;
            ///序列号资源
            messageForm.PageParams["msgSerialNo"] = msgSerialNo;
            ///序列号实际资源
            messageForm.PageParams["msgFactSerialNo"] = msgFactSerialNo;
            ///生产可用量
            messageForm.PageParams["msgProduceStock"] = msgProduceStock;
            ///委托出借
            messageForm.PageParams["msgConsignStock"] = msgConsignStock;

            messageForm.PageParams["messageMode"] = MessageMode.Warning;
            // Modal in Warning mode, as in ShowWarningMsg; only the way the result is passed back
            // differs.
            messageForm.Form.ShowModal();
            // Hooks the form's Closed event instead of the dialog's OnSettled, and always passes
            // OK, however the form was closed.
            messageForm.Form.Closed += delegate(object se, EventArgs sa)
            {
                if (OnSettled != null) OnSettled(ClientCommonLibrary.Common.TMessageResult.OK);
            };
        }

        /// <summary>
        /// Shows the batch in Normal mode through ShowModaless, with formModaless set in
        /// PageParams.
        /// </summary>
        public void ShowMsgModaless()
        {
            var messageForm = new BillBatchMessageAction();
            messageForm.PageParams["msgList"] = msg;

            ///库存
            messageForm.PageParams["msgStock"] = msgStock;
            ///提成
            messageForm.PageParams["msgCommission"] = msgCommission;
            ///实际可用量
            messageForm.PageParams["msgFactStock"] = msgFactStock;
            ///序列号资源
            messageForm.PageParams["msgSerialNo"] = msgSerialNo;
            ///序列号实际资源
            messageForm.PageParams["msgFactSerialNo"] = msgFactSerialNo;
            ///生产可用量
            messageForm.PageParams["msgProduceStock"] = msgProduceStock;
            ///委托出借
            messageForm.PageParams["msgConsignStock"] = msgConsignStock;

            messageForm.PageParams["messageMode"] = MessageMode.Normal;
            messageForm.PageParams["formModaless"] = true;
            messageForm.Form.ShowModaless();
            // Does not wait for any answer: the dialog's own OnSettled is never subscribed, and OK
            // goes to the caller right after ShowModaless.
            if (OnSettled != null) OnSettled(TMessageResult.OK);
        }

        /// <summary>
        /// Same as ShowMsgModaless in Warning mode; the caller again gets OK at once.
        /// </summary>
        public void ShowWarningMsgModaless()
        {
            var messageForm = new BillBatchMessageAction();
            messageForm.PageParams["msgList"] = msg;

            ///库存
            messageForm.PageParams["msgStock"] = msgStock;
            ///提成
            messageForm.PageParams["msgCommission"] = msgCommission;
            ///实际可用量
            messageForm.PageParams["msgFactStock"] = msgFactStock;
            ///序列号资源
            messageForm.PageParams["msgSerialNo"] = msgSerialNo;
            ///序列号实际资源
            messageForm.PageParams["msgFactSerialNo"] = msgFactSerialNo;
            ///生产可用量
            messageForm.PageParams["msgProduceStock"] = msgProduceStock;
            ///委托出借
            messageForm.PageParams["msgConsignStock"] = msgConsignStock;

            messageForm.PageParams["messageMode"] = MessageMode.Warning;
            messageForm.PageParams["formModaless"] = true;
            messageForm.Form.ShowModaless();
            if (OnSettled != null) OnSettled(TMessageResult.OK);
        }

        /// <summary>
        /// Same as ShowMsgModaless in Error mode, with the same immediate OK.
        /// </summary>
        public void ShowErrorMsgModaless()
        {
            var messageForm = new BillBatchMessageAction();
            messageForm.PageParams["msgList"] = msg;

            ///库存
            messageForm.PageParams["msgStock"] = msgStock;
            ///提成
            messageForm.PageParams["msgCommission"] = msgCommission;
            ///实际可用量
            messageForm.PageParams["msgFactStock"] = msgFactStock;
            ///序列号资源
            messageForm.PageParams["msgSerialNo"] = msgSerialNo;
            ///序列号实际资源
            messageForm.PageParams["msgFactSerialNo"] = msgFactSerialNo;
            ///生产可用量
            messageForm.PageParams["msgProduceStock"] = msgProduceStock;
            ///委托出借
            messageForm.PageParams["msgConsignStock"] = msgConsignStock;

            messageForm.PageParams["messageMode"] = MessageMode.Error;
            messageForm.PageParams["formModaless"] = true;
            messageForm.Form.ShowModaless();
            if (OnSettled != null) OnSettled(TMessageResult.OK);
        }

        /// <summary>
        /// Asks a Yes/No question. If the dialog reports Cancel, the same messages reopen as a
        /// modeless warning and the caller is told OK. Any other result is passed on unchanged.
        /// Example: the user answers Cancel, a new Warning dialog with formModaless and
        /// showModalessCheckBox opens, and OnSettled receives OK.
        /// </summary>
        public void ConfirmYesNoModaless()
        {
            var messageForm = new BillBatchMessageAction();
            messageForm.PageParams["msgList"] = msg;

            ///库存
            messageForm.PageParams["msgStock"] = msgStock;
            ///提成
            messageForm.PageParams["msgCommission"] = msgCommission;
            ///实际可用量
            messageForm.PageParams["msgFactStock"] = msgFactStock;
            ///序列号资源
            messageForm.PageParams["msgSerialNo"] = msgSerialNo;
            ///序列号实际资源
            messageForm.PageParams["msgFactSerialNo"] = msgFactSerialNo;
            ///生产可用量
            messageForm.PageParams["msgProduceStock"] = msgProduceStock;
            ///委托出借
            messageForm.PageParams["msgConsignStock"] = msgConsignStock;

            messageForm.PageParams["messageMode"] = MessageMode.YesNo;


            // The question itself is shown with ShowModal; only the Cancel path uses ShowModaless.
            messageForm.Form.ShowModal();
            messageForm.OnSettled += delegate(TMessageResult result)
            {
                // When OnSettled is null nothing follows at all, not even the modeless window on
                // Cancel.
                if (OnSettled != null)
                {
                    if (result == TMessageResult.Cancel)
                    {
                        // A new dialog object is assigned to the captured messageForm variable, so
                        // the modeless window is a separate object from the Yes/No dialog that
                        // raised this event.
                        messageForm = new BillBatchMessageAction();
                        // The fields are read when the answer arrives, so the new dialog receives
                        // the list objects the instance holds at that moment.
                        messageForm.PageParams["msgList"] = this.msg;

                        messageForm.PageParams["msgStock"] = this.msgStock;
                        messageForm.PageParams["msgCommission"] = this.msgCommission;
                        messageForm.PageParams["msgFactStock"] = this.msgFactStock;
                        messageForm.PageParams["msgSerialNo"] = this.msgSerialNo;
                        messageForm.PageParams["msgFactSerialNo"] = this.msgFactSerialNo;
                        messageForm.PageParams["msgProduceStock"] = this.msgProduceStock;
                        messageForm.PageParams["msgConsignStock"] = this.msgConsignStock;

                        messageForm.PageParams["messageMode"] = MessageMode.Warning;
                        messageForm.PageParams["formModaless"] = true;
                        // showModalessCheckBox is set only on this Cancel path, here and in
                        // ConfirmOkCancelModaless.
                        messageForm.PageParams["showModalessCheckBox"] = true;

                        messageForm.Form.ShowModaless();
                        // After the warning is shown the caller receives OK, not the Cancel the
                        // user chose.
                        OnSettled(TMessageResult.OK);
                    }
                    else
                        OnSettled(result);
                }
            };
        }

        /// <summary>
        /// Like ConfirmYesNoModaless but with an OK/Cancel question. On Cancel the same dialog
        /// object is reused rather than rebuilt.
        /// </summary>
        public void ConfirmOkCancelModaless()
        {
            var messageForm = new BillBatchMessageAction();
            messageForm.PageParams["msgList"] = msg;

            ///库存
            messageForm.PageParams["msgStock"] = msgStock;
            ///提成
            messageForm.PageParams["msgCommission"] = msgCommission;
            ///实际可用量
            messageForm.PageParams["msgFactStock"] = msgFactStock;
            ///序列号资源
            messageForm.PageParams["msgSerialNo"] = msgSerialNo;
            ///序列号实际资源
            messageForm.PageParams["msgFactSerialNo"] = msgFactSerialNo;
            ///生产可用量
            messageForm.PageParams["msgProduceStock"] = msgProduceStock;
            ///委托出借
            messageForm.PageParams["msgConsignStock"] = msgConsignStock;

            messageForm.PageParams["messageMode"] = MessageMode.OkCancel;
            // Shown modally first, as in ConfirmYesNoModaless.
            messageForm.Form.ShowModal();
            messageForm.OnSettled += delegate(TMessageResult result)
            {
                if (OnSettled != null)
                {
                    if (result == TMessageResult.Cancel)
                    {
                        // Only these three keys change on the existing dialog; the eight list keys
                        // set above are not assigned again before ShowModaless.
                        messageForm.PageParams["messageMode"] = MessageMode.Warning;
                        messageForm.PageParams["formModaless"] = true;
                        messageForm.PageParams["showModalessCheckBox"] = true;
                        messageForm.Form.ShowModaless();
                        // As in the YesNo variant, a Cancel answer reaches the caller as OK once
                        // the modeless warning is shown.
                        OnSettled(TMessageResult.OK);
                    }
                    else
                        OnSettled(result);
                }
            };
        }
    }
}
