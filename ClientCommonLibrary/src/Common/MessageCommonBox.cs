/*
 * Asks yes/no, OK/cancel and yes/no/cancel questions through MessageBox.Ask with fixed button
 * captions, and reports the answer through a callback that is ignored when null. The two-button
 * forms pass true only for the first button (index 0); the three-button form passes the raw index.
 */
using Galbenia.Windows.Common;

namespace ClientCommonLibrary.Common
{
    public static class MessageCommonBox
    {
        public static void ConfirmYesNo(string message, AfterMessageProcess result)
        {
            MessageBox.Ask(message, new string[] { " 是 ", " 否 " }, delegate(int nOk)
            {
                if (result != null)
                    result(nOk == 0);
            });
        }
        public static void ConfirmOKCancel(string message, AfterMessageProcess result)
        {
            MessageBox.Ask(message, new string[] { "确定", "取消" }, delegate(int nOk)
            {
                if (result != null)
                    result(nOk == 0);
            });
        }

        public static void ConfirmYesNoCancel(string message, AfterMessageMultiButtonProcess result)
        {
            MessageBox.Ask(message, new string[] { " 是 ", " 否 ", "取消" }, delegate(int selected)
            {
                if (result != null)
                    result(selected);
            });
        }
    }
}
