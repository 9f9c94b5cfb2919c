/*
 * Client proxy for a remote pay-allotment service. It covers period lookups, reading and saving
 * settings, totals and existence checks for a period, and counts over date ranges. It also covers
 * checks on identifier strings, the RePayAllot operation and voucher retrieval. Each method puts
 * its arguments into a HashObject under keys spelled like its parameters and hands it, with the
 * remote method name, to the inherited Invoke. Nearly every operation is offered twice: a void
 * overload that delivers the result to onSuccess, and an overload that returns it. RePayAllot's
 * second overload returns nothing, and SaveData has only the callback form. Dates travel as
 * strings with no conversion in this class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;

/*
 * 代码由UI框架MVP-Matrix工具生成
*/
namespace IndustryTradeServer.WAManage.BusinessManage.Pay.Proxy
{
    /// <summary>
    /// 类名：GZPayAllotServiceProxy
    /// 描述：工资发放控制层
    /// </summary>
    public class GZPayAllotServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// The only constructor fixes the service path, so every instance is bound to this one
        /// path.
        /// </summary>
        public GZPayAllotServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WAManage.BusinessManage.Pay.GZPayAllotService.ajax")
        {
        }

        #region Process Methods
        /// <summary>
        /// 方法：GetPeriodByIndex
        /// 功能描述：根据期初间获得会计期间
        /// </summary>
        /// <param name="nPeriod"></param>
        /// <param name="onSuccess"></param>
        public void GetPeriodByIndex(int nPeriod, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // The period number is sent under the key "nPeriod". The int that comes back is passed
            // to onSuccess rather than returned.
            var hashObject = new HashObject(
                new string[] { 
				  "nPeriod"
                }, 
                new object[] { 
				  nPeriod				}
            );
            
			// The remote method name is a literal string, so renaming the C# method does not
			// change what is requested.
			Invoke<int>(
                "GetPeriodByIndex",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：GetPeriodByIndex
        /// 功能描述：
        /// </summary>
        /// <param name="nPeriod"></param>
        public int GetPeriodByIndex(int nPeriod)
        {
            // Returning overload that builds its own copy of the same HashObject rather than
            // sharing code with the callback version. A change to the key or method name must
            // therefore be made in both methods.
            var hashObject = new HashObject(
                new string[] { 
				  "nPeriod"
                }, 
                new object[] { 
				  nPeriod				}
            );
            
            // This Invoke takes no callback; its int is returned straight to the caller.
            return Invoke<int>("GetPeriodByIndex", hashObject);
        }
		
        /// <summary>
        /// 方法：GetCWPeriod
        /// 功能描述：
        /// </summary>
        /// <param name="onSuccess"></param>
        public void GetCWPeriod(WebServiceSucceedEventHandler<int> onSuccess)
        {
            // GetCWPeriod has no inputs. The HashObject is constructed empty, and the call is
            // identified only by its method name.
            var hashObject = new HashObject(
				
            );
            
			Invoke<int>(
                "GetCWPeriod",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：GetCWPeriod
        /// 功能描述：
        /// </summary>
        public int GetCWPeriod()
        {
            // Returning form of GetCWPeriod with the same empty argument set.
            var hashObject = new HashObject(
				
            );
            
            // Same method name as the callback form; the int from Invoke is the return value.
            return Invoke<int>("GetCWPeriod", hashObject);
        }
		
        /// <summary>
        /// 方法：GetAllotType
        /// 功能描述：读取配置信息
        /// </summary>
        /// <param name="onSuccess"></param>
        public void GetAllotType(WebServiceSucceedEventHandler<string> onSuccess)
        {
            // No arguments again. The result is typed as a string, so any interpretation of that
            // text is left to the caller.
            var hashObject = new HashObject(
				
            );
            
			Invoke<string>(
                "GetAllotType",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：GetAllotType
        /// 功能描述：读取配置信息
        /// </summary>
        public string GetAllotType()
        {
            // Returning form; it passes Invoke's string back unchanged, whatever Invoke yields.
            var hashObject = new HashObject(
				
            );
            
            return Invoke<string>("GetAllotType", hashObject);
        }
		
        /// <summary>
        /// 方法：SaveData
        /// 功能描述：保存设置
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="onSuccess"></param>
        public void SaveData(IHashObject obj, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // SaveData wraps the caller's IHashObject whole under the key "obj". Unlike most calls
            // here it has no returning overload, so the int outcome is seen only in onSuccess.
            var hashObject = new HashObject(
                new string[] { 
				  "obj"
                }, 
                new object[] { 
				  obj				}
            );
            
			// The int type argument fixes what onSuccess receives; the proxy does not inspect it.
			Invoke<int>(
                "SaveData",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：GetSFTotal
        /// 功能描述：计算计算工资发放汇总
        /// </summary>
        /// <param name="period"></param>
        /// <param name="onSuccess"></param>
        public void GetSFTotal(int period, WebServiceSucceedEventHandler<double> onSuccess)
        {
            // Sends the period under "period" and expects a double total back through onSuccess.
            var hashObject = new HashObject(
                new string[] { 
				  "period"
                }, 
                new object[] { 
				  period				}
            );
            
			// The result is requested as double, so a caller wanting a decimal amount must convert
			// it itself.
			Invoke<double>(
                "GetSFTotal",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：GetSFTotal
        /// 功能描述：
        /// </summary>
        /// <param name="period"></param>
        public double GetSFTotal(int period)
        {
            // Returning form of GetSFTotal; the double from Invoke is the return value.
            var hashObject = new HashObject(
                new string[] { 
				  "period"
                }, 
                new object[] { 
				  period				}
            );
            
            return Invoke<double>("GetSFTotal", hashObject);
        }
		
        /// <summary>
        /// 方法：IsSavePayTotal
        /// 功能描述：判断本期是否存在保存记录
        /// </summary>
        /// <param name="period"></param>
        /// <param name="onSuccess"></param>
        public void IsSavePayTotal(int period, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // Same single "period" argument as GetSFTotal, but the result type is bool, given to
            // onSuccess.
            var hashObject = new HashObject(
                new string[] { 
				  "period"
                }, 
                new object[] { 
				  period				}
            );
            
			Invoke<bool>(
                "IsSavePayTotal",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：IsSavePayTotal
        /// 功能描述：
        /// </summary>
        /// <param name="period"></param>
        public bool IsSavePayTotal(int period)
        {
            // Returning form of IsSavePayTotal, handing back Invoke's bool directly.
            var hashObject = new HashObject(
                new string[] { 
				  "period"
                }, 
                new object[] { 
				  period				}
            );
            
            return Invoke<bool>("IsSavePayTotal", hashObject);
        }
		
        /// <summary>
        /// 方法：GetSavePayTotal
        /// 功能描述：获取本期发放费用合计
        /// </summary>
        /// <param name="period"></param>
        /// <param name="onSuccess"></param>
        public void GetSavePayTotal(int period, WebServiceSucceedEventHandler<double> onSuccess)
        {
            // Same "period" key once more. Both this call and GetSFTotal send one int and receive
            // a double, so only the method name tells them apart.
            var hashObject = new HashObject(
                new string[] { 
				  "period"
                }, 
                new object[] { 
				  period				}
            );
            
			Invoke<double>(
                "GetSavePayTotal",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：GetSavePayTotal
        /// 功能描述：
        /// </summary>
        /// <param name="period"></param>
        public double GetSavePayTotal(int period)
        {
            // Returning form of GetSavePayTotal; it returns the double unchanged.
            var hashObject = new HashObject(
                new string[] { 
				  "period"
                }, 
                new object[] { 
				  period				}
            );
            
            return Invoke<double>("GetSavePayTotal", hashObject);
        }
		
        /// <summary>
        /// 方法：GetLendData
        /// 功能描述：
        /// </summary>
        /// <param name="APeriod"></param>
        /// <param name="AatypeId"></param>
        /// <param name="onSuccess"></param>
        public void GetLendData(int APeriod, String AatypeId, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // Two keys pair with two values by position. For example, GetLendData(3, s) sends
            // APeriod = 3 and AatypeId = s, and the list result goes to onSuccess.
            var hashObject = new HashObject(
                new string[] { 
				  "APeriod",				  "AatypeId"
                }, 
                new object[] { 
				  APeriod,				  AatypeId				}
            );
            
			// The result is an untyped IList; element types are not checked here.
			Invoke<IList>(
                "GetLendData",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：GetLendData
        /// 功能描述：
        /// </summary>
        /// <param name="APeriod"></param>
        /// <param name="AatypeId"></param>
        public IList GetLendData(int APeriod, String AatypeId)
        {
            // Returning form of GetLendData with the same two keys in the same positions,
            // returning the IList from Invoke.
            var hashObject = new HashObject(
                new string[] { 
				  "APeriod",				  "AatypeId"
                }, 
                new object[] { 
				  APeriod,				  AatypeId				}
            );
            
            return Invoke<IList>("GetLendData", hashObject);
        }
		
        /// <summary>
        /// 方法：CheckAllot
        /// 功能描述：
        /// </summary>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <param name="onSuccess"></param>
        public void CheckAllot(String begin, String end, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // begin and end are strings sent as given, with no parsing or ordering check here. A
            // begin later than end reaches the service unchanged.
            var hashObject = new HashObject(
                new string[] { 
				  "begin",				  "end"
                }, 
                new object[] { 
				  begin,				  end				}
            );
            
			Invoke<bool>(
                "CheckAllot",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：CheckAllot
        /// 功能描述：
        /// </summary>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        public bool CheckAllot(String begin, String end)
        {
            // Returning form of CheckAllot: the same two string keys, with the bool returned
            // directly.
            var hashObject = new HashObject(
                new string[] { 
				  "begin",				  "end"
                }, 
                new object[] { 
				  begin,				  end				}
            );
            
            return Invoke<bool>("CheckAllot", hashObject);
        }
		
        /// <summary>
        /// 方法：LoadDebitData
        /// 功能描述：
        /// </summary>
        /// <param name="showType"></param>
        /// <param name="period"></param>
        /// <param name="onSuccess"></param>
        public void LoadDebitData(String showType, int period, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The string showType comes before the int period in both arrays; keeping that order
            // pairs each value with its key.
            var hashObject = new HashObject(
                new string[] { 
				  "showType",				  "period"
                }, 
                new object[] { 
				  showType,				  period				}
            );
            
			Invoke<IList>(
                "LoadDebitData",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：LoadDebitData
        /// 功能描述：
        /// </summary>
        /// <param name="showType"></param>
        /// <param name="period"></param>
        public IList LoadDebitData(String showType, int period)
        {
            // Returning form of LoadDebitData: identical arguments, with the IList returned
            // directly.
            var hashObject = new HashObject(
                new string[] { 
				  "showType",				  "period"
                }, 
                new object[] { 
				  showType,				  period				}
            );
            
            return Invoke<IList>("LoadDebitData", hashObject);
        }
		
        /// <summary>
        /// 方法：GetSalaryDlyCount
        /// 功能描述：查找工资凭证条数
        /// </summary>
        /// <param name="type"></param>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        /// <param name="onSuccess"></param>
        public void GetSalaryDlyCount(int type, String beginDate, String endDate, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // Three keys pair with three values by position. For example, GetSalaryDlyCount(2, s,
            // e) sends type = 2, beginDate = s and endDate = e; reordering one array alone would
            // swap them.
            var hashObject = new HashObject(
                new string[] { 
				  "type",				  "beginDate",				  "endDate"
                }, 
                new object[] { 
				  type,				  beginDate,				  endDate				}
            );
            
			// All three values go in one request, and the int count reaches onSuccess.
			Invoke<int>(
                "GetSalaryDlyCount",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：GetSalaryDlyCount
        /// 功能描述：
        /// </summary>
        /// <param name="type"></param>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        public int GetSalaryDlyCount(int type, String beginDate, String endDate)
        {
            // Returning form of GetSalaryDlyCount: the same three-entry HashObject, with the int
            // returned.
            var hashObject = new HashObject(
                new string[] { 
				  "type",				  "beginDate",				  "endDate"
                }, 
                new object[] { 
				  type,				  beginDate,				  endDate				}
            );
            
            return Invoke<int>("GetSalaryDlyCount", hashObject);
        }
		
        /// <summary>
        /// 方法：GetSalaryDlyVoucherCount
        /// 功能描述：查找工资凭证条数
        /// </summary>
        /// <param name="endDate"></param>
        /// <param name="onSuccess"></param>
        public void GetSalaryDlyVoucherCount(String endDate, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // Only an end date is sent, under "endDate"; no start of range is passed for this
            // count.
            var hashObject = new HashObject(
                new string[] { 
				  "endDate"
                }, 
                new object[] { 
				  endDate				}
            );
            
			Invoke<int>(
                "GetSalaryDlyVoucherCount",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：GetSalaryDlyVoucherCount
        /// 功能描述：
        /// </summary>
        /// <param name="endDate"></param>
        public int GetSalaryDlyVoucherCount(String endDate)
        {
            // Returning form of GetSalaryDlyVoucherCount with the single "endDate" argument.
            var hashObject = new HashObject(
                new string[] { 
				  "endDate"
                }, 
                new object[] { 
				  endDate				}
            );
            
            return Invoke<int>("GetSalaryDlyVoucherCount", hashObject);
        }
		
        /// <summary>
        /// 方法：IsCheckSubject
        /// 功能描述：
        /// </summary>
        /// <param name="atypeid"></param>
        /// <param name="onSuccess"></param>
        public void IsCheckSubject(String atypeid, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // The identifier string is sent under the lower-case key "atypeid", unlike the
            // "AatypeId" key used by GetLendData.
            var hashObject = new HashObject(
                new string[] { 
				  "atypeid"
                }, 
                new object[] { 
				  atypeid				}
            );
            
			Invoke<bool>(
                "IsCheckSubject",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：IsCheckSubject
        /// 功能描述：
        /// </summary>
        /// <param name="atypeid"></param>
        public bool IsCheckSubject(String atypeid)
        {
            // Returning form of IsCheckSubject; the bool from Invoke is returned unchanged.
            var hashObject = new HashObject(
                new string[] { 
				  "atypeid"
                }, 
                new object[] { 
				  atypeid				}
            );
            
            return Invoke<bool>("IsCheckSubject", hashObject);
        }
		
        /// <summary>
        /// 方法：GetPeriodStartDate
        /// 功能描述：根据期囵间获得开始日期
        /// </summary>
        /// <param name="period"></param>
        /// <param name="onSuccess"></param>
        public void GetPeriodStartDate(int period, WebServiceSucceedEventHandler<String> onSuccess)
        {
            // The period goes out as an int while the start date comes back as a String, so no
            // date conversion happens in this proxy.
            var hashObject = new HashObject(
                new string[] { 
				  "period"
                }, 
                new object[] { 
				  period				}
            );
            
			Invoke<String>(
                "GetPeriodStartDate",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：GetPeriodStartDate
        /// 功能描述：
        /// </summary>
        /// <param name="period"></param>
        public String GetPeriodStartDate(int period)
        {
            // Returning form of GetPeriodStartDate; it returns Invoke's String unchanged.
            var hashObject = new HashObject(
                new string[] { 
				  "period"
                }, 
                new object[] { 
				  period				}
            );
            
            return Invoke<String>("GetPeriodStartDate", hashObject);
        }
		
        /// <summary>
        /// 方法：GetPeriodEndDate
        /// 功能描述：根据期囵间获得结束日期
        /// </summary>
        /// <param name="period"></param>
        /// <param name="onSuccess"></param>
        public void GetPeriodEndDate(int period, WebServiceSucceedEventHandler<String> onSuccess)
        {
            // Mirror of GetPeriodStartDate with the method name "GetPeriodEndDate": the same key
            // and the same String result.
            var hashObject = new HashObject(
                new string[] { 
				  "period"
                }, 
                new object[] { 
				  period				}
            );
            
			Invoke<String>(
                "GetPeriodEndDate",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：GetPeriodEndDate
        /// 功能描述：
        /// </summary>
        /// <param name="period"></param>
        public String GetPeriodEndDate(int period)
        {
            // Returning form of GetPeriodEndDate. A caller needing both bounds of a period makes
            // two separate calls, one to each method.
            var hashObject = new HashObject(
                new string[] { 
				  "period"
                }, 
                new object[] { 
				  period				}
            );
            
            return Invoke<String>("GetPeriodEndDate", hashObject);
        }
		
        /// <summary>
        /// 方法：RePayAllot
        /// 功能描述：工资取数
        /// </summary>
        /// <param name="period"></param>
        /// <param name="szBeginDate"></param>
        /// <param name="szEndDate"></param>
        /// <param name="onSuccess"></param>
        public void RePayAllot(int period, String szBeginDate, String szEndDate, WebServiceSucceedEventHandler onSuccess)
        {
            // RePayAllot sends a period and two date strings under "period", "szBeginDate" and
            // "szEndDate". The non-generic Invoke and plain handler mean no result value is
            // delivered.
            var hashObject = new HashObject(
                new string[] { 
				  "period",				  "szBeginDate",				  "szEndDate"
                }, 
                new object[] { 
				  period,				  szBeginDate,				  szEndDate				}
            );
            
			Invoke(
                "RePayAllot",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：RePayAllot
        /// 功能描述：
        /// </summary>
        /// <param name="period"></param>
        /// <param name="szBeginDate"></param>
        /// <param name="szEndDate"></param>
        public void RePayAllot(int period, String szBeginDate, String szEndDate)
        {
            // This overload returns void and calls Invoke without a callback, so nothing comes
            // back to the caller as a value.
            var hashObject = new HashObject(
                new string[] { 
				  "period",				  "szBeginDate",				  "szEndDate"
                }, 
                new object[] { 
				  period,				  szBeginDate,				  szEndDate				}
            );
            
            Invoke("RePayAllot", hashObject);
        }
		
        /// <summary>
        /// 方法：GetGZVoucher
        /// 功能描述：获取工资凭证
        /// </summary>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        /// <param name="onSuccess"></param>
        public void GetGZVoucher(String beginDate, String endDate, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The date range goes under "beginDate" and "endDate", and the reply is an IHashObject
            // handed to onSuccess.
            var hashObject = new HashObject(
                new string[] { 
				  "beginDate",				  "endDate"
                }, 
                new object[] { 
				  beginDate,				  endDate				}
            );
            
			// Invoke<IHashObject> passes the reply through to the callback without any processing
			// here.
			Invoke<IHashObject>(
                "GetGZVoucher",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：GetGZVoucher
        /// 功能描述：
        /// </summary>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        public IHashObject GetGZVoucher(String beginDate, String endDate)
        {
            // Returning form of GetGZVoucher; the IHashObject from Invoke is returned as is.
            var hashObject = new HashObject(
                new string[] { 
				  "beginDate",				  "endDate"
                }, 
                new object[] { 
				  beginDate,				  endDate				}
            );
            
            return Invoke<IHashObject>("GetGZVoucher", hashObject);
        }
		
        /// <summary>
        /// 方法：CheckEmployee
        /// 功能描述：检测费用类型关联科目币别期末调整
        /// </summary>
        /// <param name="etypeid"></param>
        /// <param name="onSuccess"></param>
        public void CheckEmployee(String etypeid, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // The identifier string is sent under "etypeid", and the bool reply goes to onSuccess.
            var hashObject = new HashObject(
                new string[] { 
				  "etypeid"
                }, 
                new object[] { 
				  etypeid				}
            );
            
			Invoke<bool>(
                "CheckEmployee",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：CheckEmployee
        /// 功能描述：
        /// </summary>
        /// <param name="etypeid"></param>
        public bool CheckEmployee(String etypeid)
        {
            // Returning form of CheckEmployee; the bool is returned directly.
            var hashObject = new HashObject(
                new string[] { 
				  "etypeid"
                }, 
                new object[] { 
				  etypeid				}
            );
            
            return Invoke<bool>("CheckEmployee", hashObject);
        }
		
        /// <summary>
        /// 方法：GetSalaryDly100
        /// 功能描述：查找工资凭证条数
        /// </summary>
        /// <param name="begindate"></param>
        /// <param name="enddate"></param>
        /// <param name="onSuccess"></param>
        public void GetSalaryDly100(String begindate, String enddate, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // Sends a date range under the lower-case keys "begindate" and "enddate". These differ
            // in case from the "beginDate" and "endDate" keys of GetSalaryDlyCount.
            var hashObject = new HashObject(
                new string[] { 
				  "begindate",				  "enddate"
                }, 
                new object[] { 
				  begindate,				  enddate				}
            );
            
			Invoke<int>(
                "GetSalaryDly100",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：GetSalaryDly100
        /// 功能描述：
        /// </summary>
        /// <param name="begindate"></param>
        /// <param name="enddate"></param>
        public int GetSalaryDly100(String begindate, String enddate)
        {
            // Returning form of GetSalaryDly100: the same two keys, with the int returned.
            var hashObject = new HashObject(
                new string[] { 
				  "begindate",				  "enddate"
                }, 
                new object[] { 
				  begindate,				  enddate				}
            );
            
            return Invoke<int>("GetSalaryDly100", hashObject);
        }
		
        /// <summary>
        /// 方法：GetSalaryDly400
        /// 功能描述：查找工资凭证条数
        /// </summary>
        /// <param name="begindate"></param>
        /// <param name="enddate"></param>
        /// <param name="onSuccess"></param>
        public void GetSalaryDly400(String begindate, String enddate, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // Identical in arguments to GetSalaryDly100. Only the method name "GetSalaryDly400"
            // differs, so the two must not be confused when editing.
            var hashObject = new HashObject(
                new string[] { 
				  "begindate",				  "enddate"
                }, 
                new object[] { 
				  begindate,				  enddate				}
            );
            
			Invoke<int>(
                "GetSalaryDly400",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：GetSalaryDly400
        /// 功能描述：
        /// </summary>
        /// <param name="begindate"></param>
        /// <param name="enddate"></param>
        public int GetSalaryDly400(String begindate, String enddate)
        {
            // Returning form of GetSalaryDly400: the same two keys, with the int from Invoke
            // returned as the method's result.
            var hashObject = new HashObject(
                new string[] { 
				  "begindate",				  "enddate"
                }, 
                new object[] { 
				  begindate,				  enddate				}
            );
            
            return Invoke<int>("GetSalaryDly400", hashObject);
        }
        #endregion
  
    }
}
