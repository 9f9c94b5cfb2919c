/*
 * Client-side proxy for a base-info import and export service. Every method forwards its arguments
 * by name to the inherited Invoke. Callback overloads hand onSuccess to Invoke with null as the
 * last argument, and returning overloads give back Invoke's result. The class keeps no state
 * between calls, since each call builds its own HashObject, so as far as this class goes the
 * methods can be called in any order.
 */
using System.Collections;
using Carpa.Net;
using Carpa.Collections;
namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class ImportBaseInfoServiceProxy : PageServiceProxy
    {
        public ImportBaseInfoServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.ImportBaseInfoService.ajax")
        {

		}

		/// <summary>
		/// The key array and the value array line up index by index, so adding an argument means
		/// adding to both at the same position.
		/// </summary>
		public void GetBaseInfoForExport(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			this.Invoke<IList>("GetBaseInfoForExport", new HashObject(new string[]{"param"},new object[]{param}), onSuccess,null );
		}

		public IList GetBaseInfoForExport(IHashObject param)
		{
			return this.Invoke<IList>("GetBaseInfoForExport", new HashObject(new string[]{"param"},new object[]{param}));
		}

		/// <summary>
		/// Five values go out under keys spelled exactly like the parameters, such as
		/// "gridcolcount" and "cMode". The string result reaches the caller only through onSuccess,
		/// because there is no returning overload.
		/// </summary>
		public void ExportBaseInfo(IList list, IList baseInfoColumns, string saveFileName, int gridcolcount, int cMode, WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("ExportBaseInfo", new HashObject(new string[]{"list","baseInfoColumns","saveFileName","gridcolcount","cMode"},new object[]{list,baseInfoColumns,saveFileName,gridcolcount,cMode}), onSuccess,null );
		}

		/// <summary>
		/// OpenFile has only a callback form, so a caller that needs the list must wait for the
		/// handler.
		/// </summary>
		public void OpenFile(string openFileName, IList baseInfoColumns, int typetag, int gridcolcount, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			this.Invoke<IList>("OpenFile", new HashObject(new string[]{"openFileName","baseInfoColumns","typetag","gridcolcount"},new object[]{openFileName,baseInfoColumns,typetag,gridcolcount}), onSuccess,null );
		}

		public void GetCustomVisible(WebServiceSucceedEventHandler<IList> onSuccess)
		{
			this.Invoke<IList>("GetCustomVisible", new HashObject() { }, onSuccess,null );
		}

		public IList GetCustomVisible()
		{
			return this.Invoke<IList>("GetCustomVisible", new HashObject() { });
		}

		public void GetSonCount(string parid, WebServiceSucceedEventHandler<int> onSuccess)
		{
			this.Invoke<int>("GetSonCount", new HashObject(new string[]{"parid"},new object[]{parid}), onSuccess,null );
		}

		public int GetSonCount(string parid)
		{
			return this.Invoke<int>("GetSonCount", new HashObject(new string[]{"parid"},new object[]{parid}));
		}

		/// <summary>
		/// IsCoverImport travels as a bool under its own key, and the result comes back to
		/// onSuccess as an IHashObject.
		/// </summary>
		public void ImportToDataBase(IHashObject param, IList baseInfoColumns, bool IsCoverImport, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("ImportToDataBase", new HashObject(new string[]{"param","baseInfoColumns","IsCoverImport"},new object[]{param,baseInfoColumns,IsCoverImport}), onSuccess,null );
		}

		/// <summary>
		/// GetDetailLimit and CheckEditLimit send the same single key "functionNo" and differ only
		/// in the remote method name.
		/// </summary>
		public void GetDetailLimit(int functionNo, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("GetDetailLimit", new HashObject(new string[]{"functionNo"},new object[]{functionNo}), onSuccess,null );
		}

		public bool GetDetailLimit(int functionNo)
		{
			return this.Invoke<bool>("GetDetailLimit", new HashObject(new string[]{"functionNo"},new object[]{functionNo}));
		}

		public void CheckEditLimit(int functionNo, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckEditLimit", new HashObject(new string[]{"functionNo"},new object[]{functionNo}), onSuccess,null );
		}

		public bool CheckEditLimit(int functionNo)
		{
			return this.Invoke<bool>("CheckEditLimit", new HashObject(new string[]{"functionNo"},new object[]{functionNo}));
		}

    }
}
