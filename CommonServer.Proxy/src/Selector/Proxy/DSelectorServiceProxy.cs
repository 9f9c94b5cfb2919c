/*
 * Points BaseSelectorServiceProxy at DSelectorService and adds GetMaxLeveal. That call sends no
 * arguments and yields an Int32, either through onSuccess or as a return value.
 */
namespace CommonServer.Selector.Proxy
{
    using System;
    using Carpa.Net;
    using Carpa.Collections;
    public class DSelectorServiceProxy : BaseSelectorServiceProxy
    {
        public DSelectorServiceProxy() : base("CommonServer/CommonServer.Selector.DSelectorService.ajax"){}
	    public void GetMaxLeveal( WebServiceSucceedEventHandler<Int32> onSuccess)
        {
            this.Invoke<Int32>("GetMaxLeveal", new HashObject(), onSuccess);
        }
        
	    public Int32 GetMaxLeveal()
        {
            return this.Invoke<Int32>("GetMaxLeveal", new HashObject());
        }
     
    }
}
