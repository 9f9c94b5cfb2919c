/*
 * Backs the opening cash and bank balance page. Initialization builds queryParams from the page
 * parameters and loads the cash and bank account grid. The page stays editable only while
 * CheckRPIniOver is false. Saving walks the submitted rows, maps the grid columns onto procedure
 * parameters, checks each balance against the allowed range and writes the rows one at a time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;

using ServerCommonLibrary.Proc;

using ServerCommonLibrary.Common;


namespace IndustryTradeServer.GeneralManage.BusinessManage
{
    public class BeginCashSetService : PageService
    {
        /// <summary>
        /// Replaced in SetQueryParams before Initialize passes it to the grid query.
        /// </summary>
        protected IHashObject queryParams = new HashObject();

        public override void Initialize()
        {
            base.Initialize();
            SetQueryParams();
            Context["dataSource"] = GetGridData((HashObject)queryParams);

            // IsAlreadyRP and Enable are always set opposite to each other: when CheckRPIniOver is
            // true the page is flagged as already set up and disabled.
            if (CommonFunc.CheckRPIniOver())
            {
                Context["IsAlreadyRP"] = true;
                Context["Enable"] = false;
            }
            else {
                Context["IsAlreadyRP"] = false;
                Context["Enable"] = true;
            }
            
        }

        protected void SetQueryParams() {
            queryParams = PageParams.Clone();
            queryParams["PropertyId"] = 1;/*该变量只用在普通版存储过程中,没用 */
        }

        /// <param name="queryParams"></param>
        /// <returns>列为: atypeid、fullname、balance、typeid</returns>
        [WebMethod]
        public DataTable GetGridData(HashObject queryParams)
        {
            return ReceiveAndPayOutProc.P_CN_GetCashBankAtype(queryParams);
        }
        
        
        /// <summary>
        /// Param: AtypeId,DebitTotal
        /// </summary>
        /// <param name="formData"></param>
        [WebMethod]
        public void SaveCashSet(System.Collections.IList formData)
        {
            int returnDate = 0;
            // Each item must be a HashObject, or the foreach cast throws InvalidCastException.
            // Type 0, SubjectID from typeid and DebitTotal from balance are added to the same row
            // object that is then passed to the procedure.
            foreach (HashObject param in formData)
            {
                param["Type"] = 0;
                param["SubjectID"] = param.GetValue<string>("typeid");
                param["DebitTotal"] = param.GetValue<double>("balance");

                CheckBalance(param.GetValue<string>("fullname"), param.GetValue<double>("balance")); //检查现金银行金额是否超过9999999999
                returnDate = ReceiveAndPayOutProc.P_CN_SetRPInit(param);
                // A negative result from P_CN_SetRPInit is turned into an error that names the
                // row's account.
                CommonFunc.CheckError(returnDate < 0, string.Format("科目{0}已被分类或删除。", param.GetValue<string>("afullname")));
            }
        }
        /// <param name="fullname"></param>
        /// <param name="balance"></param>
        protected void CheckBalance(string fullname,double balance)
        {
            string str = string.Format("{0}的金额不能大于9999999999（或小于-9999999999），请重新录入。", fullname);
            // The limits themselves are allowed: 9999999999 passes, while 10000000000 or
            // -10000000000 trigger the error.
            CommonFunc.CheckError(balance > 9999999999 || balance < -9999999999, str);
        }

    }
}
