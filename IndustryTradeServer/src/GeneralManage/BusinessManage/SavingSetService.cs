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
            IHashObject obj1 = new HashObject();
            if (aTypeId != string.Empty)
            {
                IHashObject obj2 = new HashObject();
                IHashObject obj3 = new HashObject();
                IHashObject obj4 = new HashObject();
                IHashObject obj5 = new HashObject();
                HashObject obj6 = new HashObject();
                obj2 = this.GetRPIniBalance(1, aTypeId);
                obj3 = this.GetRPIniBalance(2, aTypeId);
                obj4 = this.GetRPIniBankAdjust(1, aTypeId);
                obj5 = this.GetRPIniBankAdjust(2, aTypeId);
                obj6 = this.GetRangeDate();
                obj1["BankBalance"] = obj2.GetValue<double>("@Balance");
                obj1["CompBalance"] = obj3.GetValue<double>("@Balance");
                obj1["BankNotRecTotal"] = obj4.GetValue<double>("@NotRecTotal");
                obj1["CompNotRecTotal"] = obj5.GetValue<double>("@NotRecTotal");
                obj1["BankNotPayTotal"] = obj4.GetValue<double>("@NotPayTotal");
                obj1["CompNotPayTotal"] = obj5.GetValue<double>("@NotPayTotal");
                obj1["BankAdjustBalance"] = (obj2.GetValue<double>("@Balance") + obj4.GetValue<double>("@NotRecTotal")) - obj4.GetValue<double>("@NotPayTotal");
                obj1["CompAdjustBalance"] = (obj3.GetValue<double>("@Balance") + obj5.GetValue<double>("@NotRecTotal")) - obj5.GetValue<double>("@NotPayTotal");
                obj1["RangeStart"] = obj6.GetValue<string>("RangeStart");
                obj1["RangeEnd"] = obj6.GetValue<string>("RangeEnd");
                obj1["StartDate"] = obj6.GetValue<string>("RangeStart");
                obj1["EndDate"] = obj6.GetValue<string>("RangeEnd");
            }
            return obj1;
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
                return helper.ExecuteReturnValueProcedure("P_CW_CheckSetAtype");
            }
        }

        [WebMethod]
        public void SaveRPSaving(HashObject param)
        {
            this.CheckAtype(param);
            int value = 0;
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
            CommonFunc.CheckError(this.GetAtypeCWCount(hashObject.GetValue<string>("SubjectID")) <= 0, "存盘时发生错误。错误信息：科目[{0}]已被删除。请重新选择。", new object[] { hashObject.GetValue<string>("afullname") });
            CommonFunc.CheckError(this.GetAtypeCWSonNum(hashObject.GetValue<string>("SubjectID")) > 0, "存盘时发生错误。错误信息：科目[{0}]已被分类。请重新选择。", new object[] { hashObject.GetValue<string>("afullname") });
        }

   
        private int GetAtypeCWCount(string typeid)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@Typeid", typeid ?? string.Empty);
                return helper.ExecuteIntSQL("Select Count(*) from ATypeCW where Typeid = @Typeid and Deleted = 0 ");
            }
        }

        private int GetAtypeCWSonNum(string typeid)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@Typeid", typeid ?? string.Empty);
                return helper.ExecuteIntSQL("Select SonNum from ATypeCW where Typeid = @Typeid and Deleted = 0 ");
            }
        }

        private HashObject GetRangeDate()
        {
            HashObject obj1 = new HashObject();
            string sysValue = CommonFunc.GetSysValue("period");
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                obj1["RangeStart"] = helper.ExecuteScalerSQL(string.Format("select startdate from t_gbl_monthproc where period = {0}", sysValue)).ToString();
                obj1["RangeEnd"] = helper.ExecuteScalerSQL(string.Format("select enddate from t_gbl_monthproc where period = {0}", sysValue)).ToString();
            }
            return obj1;
        }
    }
}
