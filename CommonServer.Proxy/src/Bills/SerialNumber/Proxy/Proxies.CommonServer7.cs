/*
 * Proxies for two serial number services, each passing its own .ajax path to a base constructor.
 * InSerialNumberServiceProxy derives from SerialNumberParentServiceProxy and adds calls that
 * mostly come in pairs. One form hands onSuccess to Invoke and returns nothing, and the other
 * returns Invoke's result, or nothing for untyped calls. Arguments travel in a HashObject whose
 * name array and value array list the same parameters in the same order. SerialSelectServiceProxy
 * declares no calls of its own.
 */
namespace CommonServer.Bills.SerialNumber.Proxy
{
	
	public class InSerialNumberServiceProxy : CommonServer.Bills.SerialNumber.Proxy.SerialNumberParentServiceProxy
	{
		
		public InSerialNumberServiceProxy():base("CommonServer/CommonServer.Bills.SerialNumber.InSerialNumberService.ajax")
		{
		}
		/// <summary>
		/// Takes no arguments, so both arrays are empty, and the string result goes to onSuccess.
		/// </summary>
		public void GetSelectedIndex(Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("GetSelectedIndex", new Carpa.Collections.HashObject(new string[] {
			}, new object[] {
			}), onSuccess);
		}
		public string GetSelectedIndex()
		{
			return this.Invoke<string>("GetSelectedIndex", new Carpa.Collections.HashObject(new string[] {
			}, new object[] {
			}));
		}
		/// <summary>
		/// Sends the int rulesItemValue under that same key and receives an int.
		/// </summary>
		public void Getsnlex(int rulesItemValue, Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess)
		{
			this.Invoke<int>("Getsnlex", new Carpa.Collections.HashObject(new string[] {
				"rulesItemValue"
			}, new object[] {
				rulesItemValue
			}), onSuccess);
		}
		public int Getsnlex(int rulesItemValue)
		{
			return this.Invoke<int>("Getsnlex", new Carpa.Collections.HashObject(new string[] {
				"rulesItemValue"
			}, new object[] {
				rulesItemValue
			}));
		}
		/// <summary>
		/// Five values go out under keys matching their parameter names, and since Invoke is the
		/// untyped form, no result type is declared for the handler.
		/// </summary>
		public void SaveMaxNo(string maxName, int rulesItemValue, int maxNo, int vchtype, int ruleId, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
		{
			this.Invoke("SaveMaxNo", new Carpa.Collections.HashObject(new string[] {
				"maxName",
				"rulesItemValue",
				"maxNo",
				"vchtype",
				"ruleId"
			}, new object[] {
				maxName,
				rulesItemValue,
				maxNo,
				vchtype,
				ruleId
			}), onSuccess);
		}
		public void SaveMaxNo(string maxName, int rulesItemValue, int maxNo, int vchtype, int ruleId)
		{
			this.Invoke("SaveMaxNo", new Carpa.Collections.HashObject(new string[] {
				"maxName",
				"rulesItemValue",
				"maxNo",
				"vchtype",
				"ruleId"
			}, new object[] {
				maxName,
				rulesItemValue,
				maxNo,
				vchtype,
				ruleId
			}));
		}
		/// <summary>
		/// Sends both connector strings together in one request rather than one call per value.
		/// </summary>
		public void SaveConnector(string Connector1, string Connector2, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
		{
			this.Invoke("SaveConnector", new Carpa.Collections.HashObject(new string[] {
				"Connector1",
				"Connector2"
			}, new object[] {
				Connector1,
				Connector2
			}), onSuccess);
		}
		public void SaveConnector(string Connector1, string Connector2)
		{
			this.Invoke("SaveConnector", new Carpa.Collections.HashObject(new string[] {
				"Connector1",
				"Connector2"
			}, new object[] {
				Connector1,
				Connector2
			}));
		}
		/// <summary>
		/// Sends the xml text, three ints named for the bill, and three with the source prefix. All
		/// seven names and values must stay in step across the two arrays.
		/// </summary>
		public void DiffJudge(string xml, int vchcode, int vchtype, int dlyorder, int sourceVchtype, int sourceVchcode, int sourceDlyorder, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			this.Invoke<System.Collections.IList>("DiffJudge", new Carpa.Collections.HashObject(new string[] {
				"xml",
				"vchcode",
				"vchtype",
				"dlyorder",
				"sourceVchtype",
				"sourceVchcode",
				"sourceDlyorder"
			}, new object[] {
				xml,
				vchcode,
				vchtype,
				dlyorder,
				sourceVchtype,
				sourceVchcode,
				sourceDlyorder
			}), onSuccess);
		}
		public System.Collections.IList DiffJudge(string xml, int vchcode, int vchtype, int dlyorder, int sourceVchtype, int sourceVchcode, int sourceDlyorder)
		{
			return this.Invoke<System.Collections.IList>("DiffJudge", new Carpa.Collections.HashObject(new string[] {
				"xml",
				"vchcode",
				"vchtype",
				"dlyorder",
				"sourceVchtype",
				"sourceVchcode",
				"sourceDlyorder"
			}, new object[] {
				xml,
				vchcode,
				vchtype,
				dlyorder,
				sourceVchtype,
				sourceVchcode,
				sourceDlyorder
			}));
		}
		/// <summary>
		/// Sends rowSN and vchtype and gets a bool back through onSuccess.
		/// </summary>
		public void CanEdit(string rowSN, int vchtype, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CanEdit", new Carpa.Collections.HashObject(new string[] {
				"rowSN",
				"vchtype"
			}, new object[] {
				rowSN,
				vchtype
			}), onSuccess);
		}
		public bool CanEdit(string rowSN, int vchtype)
		{
			return this.Invoke<bool>("CanEdit", new Carpa.Collections.HashObject(new string[] {
				"rowSN",
				"vchtype"
			}, new object[] {
				rowSN,
				vchtype
			}));
		}
		/// <summary>
		/// Sends xml and vchtype, and the result is an IList rather than a bool.
		/// </summary>
		public void CanNotModifyData(string xml, int vchtype, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			this.Invoke<System.Collections.IList>("CanNotModifyData", new Carpa.Collections.HashObject(new string[] {
				"xml",
				"vchtype"
			}, new object[] {
				xml,
				vchtype
			}), onSuccess);
		}
		public System.Collections.IList CanNotModifyData(string xml, int vchtype)
		{
			return this.Invoke<System.Collections.IList>("CanNotModifyData", new Carpa.Collections.HashObject(new string[] {
				"xml",
				"vchtype"
			}, new object[] {
				xml,
				vchtype
			}));
		}
		/// <summary>
		/// Only a callback form exists, the columnField array is sent as one value alongside the
		/// list, and the string result goes to onSuccess.
		/// </summary>
		public void ExportSerialNumber(System.Collections.IList list, string[] columnField, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("ExportSerialNumber", new Carpa.Collections.HashObject(new string[] {
				"list",
				"columnField"
			}, new object[] {
				list,
				columnField
			}), onSuccess);
		}
	}
	
	/// <summary>
	/// Declares no calls, so callers get only what PageServiceProxy provides for this path.
	/// </summary>
	public class SerialSelectServiceProxy : Carpa.Net.PageServiceProxy
	{
		
		public SerialSelectServiceProxy():base("CommonServer/CommonServer.Bills.SerialNumber.SerialSelectService.ajax")
		{
		}
	}
}
