/*
 * Backs the storage-position edit page. Initialize fills Context with three things: the record to
 * edit (empty for a fresh add), the inverted HasChild flag, and KtypeEnable. KtypeEnable allows
 * changing the owning stock only on add, or on update when the position has no children and no
 * DlyIniFact or DlyStock row uses it. EditPosition builds different argument arrays for add and
 * update and hands them to the inherited CallProc. The other web methods list eligible Stock rows,
 * test factgoods for nonzero quantity at a position, and fetch base info with kind PS.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data.SqlClient;
using ServerCommonLibrary.Common;

namespace CommonServer.BaseTypeInfo
{
    public class PositionInfoService : BaseSimpleTypeInfoService
    {
        public override void Initialize()
        {
            base.Initialize();
            
            // Stored inverted: a page that reports children gets false here.
            this.Context["HasChild"] = !this.PageParams.GetValue<bool>("HasChild");
            OperationMode cMode = this.PageParams.GetValue<OperationMode>("cMode");

            // A blank detail is used only for a plain add. An add with a copyId other than the
            // default 00000 starts from the baseData passed in, as every other mode does.
            if (cMode == OperationMode.Add && this.PageParams.GetValue<string>("copyId","00000") == "00000" )
            {
                
                this.Context["PositionDetail"] = new HashObject();
                
            }
            else
            {
                this.Context["PositionDetail"] = this.PageParams.GetValue<IHashObject>("baseData");
            }

            //首先判断是否是编辑模式，在首先判断是否有子节点。
            if (cMode == OperationMode.Update)
            {
                // Both conditions must hold. For example, a position with no bill rows but with
                // children gives false.
                this.Context["KtypeEnable"] =  NeverUsedInBills(this.PageParams.GetValue<string>("typeId")) && !this.PageParams.GetValue<bool>("HasChild");
            }
            else
            { 
                //只有修改的时候才不能编辑所属仓库
                this.Context["KtypeEnable"] = true;  
            }
        }

        /// <summary>
        /// 判断某仓位是否在一些单据中使用过
        /// </summary>
        /// <param name="typeId"></param>
        private bool NeverUsedInBills(string typeId)
        {
            using (DbHelper dbHelp = AppUtils.CreateDBHelper())
            {
                dbHelp.AddParameter("@typeId", typeId);
                // The batch returns a single 1 or 0. EXISTS stops at the first matching row, and
                // DlyStock is checked in both position columns.
                string strSql = @"IF (EXISTS(SELECT 1 FROM DlyIniFact WHERE position = @typeId)) OR 
                                                (EXISTS(SELECT 1 FROM DlyStock WHERE position = @typeId or position2 = @typeId))
                                                SELECT 1
                                             ELSE
                                                SELECT 0";

                // Inverted result: 0, meaning no use was found, means the position is free to
                // re-home.
                return 0 == dbHelp.ExecuteIntSQL(strSql);
            }
        }

        [WebMethod]
        public System.Data.DataTable GetKtypeInfo()
        {
            using (DbHelper dbHelp = AppUtils.CreateDBHelper())
            {
                //choose that has out-of-warehouse,and child node is null
                string strSql = @"SELECT typeid AS ktypeid,fullname as kfullname FROM Stock Where bposition = 1 and deleted = 0 and Sonnum = 0 and typeid <>'00000'";
                // Excludes the 00000 id along with deleted rows and rows that still have children.
                return dbHelp.ExecuteSQL(strSql);
            }
        }

        [WebMethod]
        public IHashObject EditPosition(string typeid, string parid, string usercode, string fullName, string name, string namepy, string comment, bool deleted, bool isAdd, string ktypeid)
        {
            object[] args;
            if (isAdd)
            {
                // Add passes parid first and ends with an empty string. Update passes typeid first
                // with no trailing value, so the arrays hold 9 and 8 items.
                args = new object[] { parid, fullName, name, usercode, comment, namepy, ktypeid, deleted, "" };
            }
            else
            {
                args = new object[] { typeid, fullName, name, usercode, comment, namepy, ktypeid, deleted };
            }
            // isAdd is passed with the array, so CallProc receives both the values and which shape
            // they have.
            return CallProc(args, isAdd);
        }

        /// <summary>
        /// 判断该仓位里是否有货物.
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckFactGoods(string position)
        {
            using (DbHelper dbHelp = AppUtils.CreateDBHelper())
            {
                dbHelp.AddParameter("@position", position);
                string strSql = @"IF EXISTS(Select 1 From dbo.factgoods Where qty <> 0 and  Position = @position)
	                                            SELECT 1
                                             ELSE
	                                            SELECT 0";
                // Rows with qty 0 are ignored, so a position holding only zeroed stock reports
                // false.
                return dbHelp.ExecuteIntSQL(strSql) == 1;
            }
        }


        [WebMethod]
        public IHashObject GetBaseInfo(string typeId)
        {
            return ServerCommonLibrary.Common.CommonFunc.GetBaseInfo("PS", typeId);
        }
    }
}
