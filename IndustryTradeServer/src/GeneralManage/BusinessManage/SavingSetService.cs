/*
 * Sets up the opening reconciliation balances for one account. Initialize tells the page whether
 * that initial setup is already closed. GetAllObject gathers, for one account id, the type 1
 * values (returned under Bank keys) and the type 2 values (under Comp keys): balances and
 * not-received and not-paid totals from ReceiveAndPayOutProc. It then derives adjusted balances
 * and adds the current period's date range. SaveRPSaving first checks that the account row still
 * exists and has a SonNum of 0. It then writes the two balances as separate type 1 and type 2
 * records.
 */
namespace IndustryTradeServer.GeneralManage.BusinessManage
{
    using Galbenia.Web;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using ServerCommonLibrary;
    using ServerCommonLibrary.Common;
    using ServerCommonLibrary.Proc;
    using System;
    using System.Runtime.CompilerServices;

    public class SavingSetService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The flag is fixed when the page loads; the CheckRPIniOver web method lets the client
            // ask again later.
            if (CommonFunc.CheckRPIniOver())
            {
                base.Context["IsAlreadyRP"] = true;
            }
            else
            {
                base.Context["IsAlreadyRP"] = false;
            }
        }

        [NeedSyncProxy, WebMethod]
        public bool CheckRPIniOver()
        {
            return CommonFunc.CheckRPIniOver();
        }

        [WebMethod]
        public IHashObject GetAllObject(string aTypeId)
        {
            IHashObject result = new HashObject();
            // An empty id returns an empty hash. A null id is not equal to string.Empty, so it
            // goes on into the procedure calls.
            if (aTypeId != string.Empty)
            {
                IHashObject bankBalance = new HashObject();
                IHashObject compBalance = new HashObject();
                IHashObject bankAdjust = new HashObject();
                IHashObject compAdjust = new HashObject();
                HashObject rangeDate = new HashObject();
                bankBalance = this.GetRPIniBalance(1, aTypeId);
                compBalance = this.GetRPIniBalance(2, aTypeId);
                bankAdjust = this.GetRPIniBankAdjust(1, aTypeId);
                compAdjust = this.GetRPIniBankAdjust(2, aTypeId);
                rangeDate = this.GetRangeDate();
                result["BankBalance"] = bankBalance.GetValue<double>("@Balance");
                result["CompBalance"] = compBalance.GetValue<double>("@Balance");
                result["BankNotRecTotal"] = bankAdjust.GetValue<double>("@NotRecTotal");
                result["CompNotRecTotal"] = compAdjust.GetValue<double>("@NotRecTotal");
                result["BankNotPayTotal"] = bankAdjust.GetValue<double>("@NotPayTotal");
                result["CompNotPayTotal"] = compAdjust.GetValue<double>("@NotPayTotal");
                // Adjusted balance = balance + not-received total - not-paid total. For example, a
                // balance of 1000 with 200 not received and 50 not paid gives 1150. The same
                // formula is applied to the type 2 values below.
                result["BankAdjustBalance"] = (bankBalance.GetValue<double>("@Balance") + bankAdjust.GetValue<double>("@NotRecTotal")) - bankAdjust.GetValue<double>("@NotPayTotal");
                result["CompAdjustBalance"] = (compBalance.GetValue<double>("@Balance") + compAdjust.GetValue<double>("@NotRecTotal")) - compAdjust.GetValue<double>("@NotPayTotal");
                // The range is published twice, under the Range keys and the StartDate/EndDate
                // keys, with the same values.
                result["RangeStart"] = rangeDate.GetValue<string>("RangeStart");
                result["RangeEnd"] = rangeDate.GetValue<string>("RangeEnd");
                result["StartDate"] = rangeDate.GetValue<string>("RangeStart");
                result["EndDate"] = rangeDate.GetValue<string>("RangeEnd");
            }
            return result;
        }

        public IHashObject GetRPIniBalance(int type, string aTypeId)
        {
            return ReceiveAndPayOutProc.P_CN_GetRPIniBalance(type, aTypeId);
        }

        public IHashObject GetRPIniBankAdjust(int type, string aTypeId)
        {
            return ReceiveAndPayOutProc.P_CN_GetRPIniBankAdjust(type, aTypeId);
        }

        [WebMethod]
        public int CheckIsBankClass(string aTypeId, int proId)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@AtypeId", aTypeId);
                helper.AddParameter("@PropertyID", proId);
                // Returns the procedure's return value rather than a result set; the meaning of
                // each value is set by P_CW_CheckSetAtype.
                return helper.ExecuteReturnValueProcedure("P_CW_CheckSetAtype");
            }
        }

        [WebMethod]
        public void SaveRPSaving(HashObject param)
        {
            // CheckAtype runs before either write, so nothing is stored for an account that fails
            // its checks.
            this.CheckAtype(param);
            int value = 0;
            // The same param object serves both writes: Type, DebitTotal and LendTotal are
            // overwritten between the calls, so the second call sees the CompBalance value. A
            // negative return stops with an error naming the account. By then, any earlier write
            // has already been made.
            param["Type"] = 1;
            param["DebitTotal"] = param.GetValue<double>("BankBalance");
            param["LendTotal"] = 0.0;
            value = ReceiveAndPayOutProc.P_CN_SetRPInit(param);
            CommonFunc.CheckError(value < 0, string.Format("科目{0}已被分类或删除", param.GetValue<string>("afullname")), new object[0]);
            param["Type"] = 2;
            param["DebitTotal"] = param.GetValue<double>("CompBalance");
            param["LendTotal"] = 0.0;
            value = ReceiveAndPayOutProc.P_CN_SetRPInit(param);
            CommonFunc.CheckError(value < 0, string.Format("科目{0}已被分类或删除", param.GetValue<string>("afullname")), new object[0]);
        }
       
        private void CheckAtype(HashObject hashObject)
        {
            // The account needs an undeleted ATypeCW row and a SonNum of 0. CheckError fills the
            // {0} placeholder from afullname through its argument array.
            CommonFunc.CheckError(this.GetAtypeCWCount(hashObject.GetValue<string>("SubjectID")) <= 0, "存盘时发生错误。错误信息：科目[{0}]已被删除。请重新选择。", new object[] { hashObject.GetValue<string>("afullname") });
            CommonFunc.CheckError(this.GetAtypeCWSonNum(hashObject.GetValue<string>("SubjectID")) > 0, "存盘时发生错误。错误信息：科目[{0}]已被分类。请重新选择。", new object[] { hashObject.GetValue<string>("afullname") });
        }

   
        private int GetAtypeCWCount(string typeid)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // A null id is sent as an empty string, and the value is passed as a parameter
                // instead of being formatted into the SQL.
                helper.AddParameter("@Typeid", typeid ?? string.Empty);
                return helper.ExecuteIntSQL("Select Count(*) from ATypeCW where Typeid = @Typeid and Deleted = 0 ");
            }
        }

        private int GetAtypeCWSonNum(string typeid)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@Typeid", typeid ?? string.Empty);
                // Reads the SonNum of the undeleted row. CheckAtype treats any value above 0 as an
                // account that has already been classified.
                return helper.ExecuteIntSQL("Select SonNum from ATypeCW where Typeid = @Typeid and Deleted = 0 ");
            }
        }

        private HashObject GetRangeDate()
        {
            HashObject range = new HashObject();
            // The current period comes from the system value "period" and is formatted into both
            // queries. The start and end dates of that period are read from t_gbl_monthproc and
            // returned as strings.
            string sysValue = CommonFunc.GetSysValue("period");
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                range["RangeStart"] = helper.ExecuteScalerSQL(string.Format("select startdate from t_gbl_monthproc where period = {0}", sysValue)).ToString();
                range["RangeEnd"] = helper.ExecuteScalerSQL(string.Format("select enddate from t_gbl_monthproc where period = {0}", sysValue)).ToString();
            }
            return range;
        }
    }
}
