/*
 * Opens the assistant-item entry dialog and passes its result back to a calling form. Both
 * InputAsstAcnt overloads build an InputAssistantItemsAction from the same arguments, wire the
 * dialog's events, then show it modally. The second overload also reports cancellation through its
 * cancel callback.
 */
using System;
using Galbenia.Windows.Controls;

namespace CommonClient.CommonBox
{
    public static class InputAssistantItems
    {
        /// <summary>
        /// Callback for a confirmed entry; it receives back the row number the caller passed in,
        /// unchanged.
        /// </summary>
        public delegate void OnInputAssistantItemsSuccess(int row);
        public delegate void OnInputAssistantItemsCancel();
        /// <summary>
        /// 非强制录入
        /// </summary>
        /// <param name="form">调用者窗体</param>
        /// <param name="modeNo">类别:0 科目 1 往来 2 成本 3 科目+往来 9供应点 留存适用</param>
        public static void InputAsstAcnt(Form form, string subjectID, bool canChange, bool countVuse, AssistantRecord asstAcnt, AssistantItem editItem, int modeNo, OnInputAssistantItemsSuccess success, int row, EventHandler formClosed, bool canInputTotal = true, bool AShowForeign = false)
        {
            InputAssistantItemsAction inputAssistantItems = new InputAssistantItemsAction(subjectID, canChange, countVuse, asstAcnt, editItem, modeNo,  canInputTotal, AShowForeign);
            // On Ok the dialog's result is written to the caller's PageParams under "asstAcnt"
            // before success runs, so the callback can read it there.
            inputAssistantItems.Form.Ok += (object sender, System.ComponentModel.CancelEventArgs e) =>
            {
                form.PageParams["asstAcnt"] = inputAssistantItems.GetFAsstAcnt();
                if (success != null)
                    success(row);
            };
            // The caller's Closed handler is attached only when one is given; it runs in addition
            // to the Ok handling.
            if (formClosed != null)
                inputAssistantItems.Form.Closed += formClosed;

            inputAssistantItems.Form.ShowModal();
        }
        /// <summary>
        /// 强制录入
        /// </summary>
        /// <param name="form">调用者窗体</param>
        /// <param name="modeNo">类别:0 科目 1 往来 2 成本 3 科目+往来 9供应点 留存适用</param>
        public static void InputAsstAcnt(Form form, string subjectID, bool canChange, bool countVuse, AssistantRecord asstAcnt, AssistantItem editItem, int modeNo, OnInputAssistantItemsSuccess success, int row, InputAssistantItems.OnInputAssistantItemsCancel cancel, EventHandler formClosed, bool canInputTotal = true, bool AShowForeign = false)
        {
            InputAssistantItemsAction inputAssistantItems = new InputAssistantItemsAction(subjectID, canChange, countVuse, asstAcnt, editItem, modeNo, canInputTotal, AShowForeign);
            inputAssistantItems.Form.Ok += (object sender, System.ComponentModel.CancelEventArgs e) =>
            {
                form.PageParams["asstAcnt"] = inputAssistantItems.GetFAsstAcnt();
                if (success != null)
                    success(row);
            };
            // Cancel goes only to the optional cancel callback; nothing is written to the caller's
            // PageParams in that case.
            inputAssistantItems.Form.Cancel += (object sender1, System.ComponentModel.CancelEventArgs e1) =>
            {
                if (cancel != null)
                    cancel();
            };
            if (formClosed != null)
                inputAssistantItems.Form.Closed += formClosed;

            inputAssistantItems.Form.ShowModal();
        }
    }
}
