/*
 * Holds the values of a plug-in registration result: string fields that start empty and a
 * CheckKeyNo flag that starts true.
 */
using CommonClient.CommonBox;
using Galbenia.Windows.Controls;
using CommonServer.CommonBox.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Common;
using System.Windows.Browser;
using System.Windows;
using ClientCommonLibrary.Common;

namespace CommonClient.PlugIn
{
    #region PlugInReg
    public class PlugInRegRet
    {
        public string DogNo = "";
        public string Mobile = "";
        public string FileName = "";
        public string KeyNo = "";
        public string PlugInCaption = "";
        public string PlugInDeveloper = "";
        public bool CheckKeyNo = true;
    }
    #endregion
}
