/*
 * Opens a serial-number import file through the service path set in the constructor. It sends the
 * file name and the isOutSerial flag together and passes the resulting IList to the callback.
 */
using System.Collections;
using Carpa.Net;
using Carpa.Collections;


namespace CommonServer.Bills.SerialNumber.Proxy
{
    public class ImportSerialNumberServiceProxy : SerialNumberParentServiceProxy
    {
        public ImportSerialNumberServiceProxy() : base("CommonServer/CommonServer.Bills.SerialNumber.ImportSerialNumberService.ajax") { }

        public void OpenFile(string openFileName, bool isOutSerial, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke("OpenFile", new HashObject(new string[] { "openFileName", "isOutSerial" }, openFileName, isOutSerial), onSuccess);
        }
    }
}
