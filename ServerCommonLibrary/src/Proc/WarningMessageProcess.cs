/*
 * Builds early-warning system messages from database settings, sends them to the OA system in one
 * XML batch, then pushes due timing-call counts and runs plug-in warning procedures for users who
 * are online. Start loads the enabled warning configs, the receivers and the right tables, then
 * handles each enabled type in turn. For each type it queries the rows, fills the bracketed labels
 * in the configured text from the row's columns, and adds one Record per receiver who passes the
 * rights check to a shared StringBuilder. It also writes a send-tracking row for every data row.
 * Each query's parameters are added to dbHelper just before the statement that uses them.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Proc
{
    /// <summary>
    /// Holds state for one run. receiverTable is loaded only once for the life of the instance,
    /// while warning configs, right status and right tables are read again on every Start.
    /// </summary>
    public class WarningMessageProcess
    {
        #region 版本定义
        // ReSharper disable InconsistentNaming
        const int V_Other = 4000; // 小于4000的都是非03版本
        // ReSharper restore InconsistentNaming
        #endregion

        #region 权限参数ID定义
        private enum RightType
        {
            /// <summary>
            /// BRight has no ConID row. CheckBaseicRight turns it into CRight or SRight before any
            /// lookup, so RightStat and RightTable never hold a BRight key.
            /// </summary>
            BRight = 0,
            /// <summary>
            /// Values 134 to 138 are the ConIDs that InitData loops over. Each enum name is also
            /// the key used in RightsSql, RightStat and RightTable.
            /// </summary>
            CRight = 134,
            SRight = 135, 
            KRight = 136, 
            PRight = 137,
            DRight = 138
        }
        #endregion

        private readonly DbHelper dbHelper;
        /// <summary>
        /// Rows with type and etypeid columns. SendMessage filters them by warning type to find the
        /// receivers.
        /// </summary>
        private DataTable receiverTable;
        /// <summary>
        /// Start clears this buffer and wraps it in a Root element. SendMessage appends one Record
        /// per permitted receiver.
        /// </summary>
        private readonly StringBuilder sBuilder = new StringBuilder();
        private IHashObjectList warningTable;
        /// <summary>
        /// Read once in the constructor. GetFilds uses it to choose the type-3 field layout.
        /// </summary>
        private int version2;

        /// <summary>
        /// Maps a right name to the SQL that lists TypeId and EtypeID pairs from right groups that
        /// are not deleted.
        /// </summary>
        private IHashObject RightsSql;
        /// <summary>
        /// Holds a right's table only when its enabled-row count was exactly 1.
        /// </summary>
        private IHashObject RightTable;
        /// <summary>
        /// Right name mapped to the count of enabled T_GBL_SysCon rows for its ConID.
        /// CheckBaseicRight treats 0 as no restriction.
        /// </summary>
        private IHashObject RightStat;
        /// <summary>
        /// GetTimingCallCount and CreatePluginWarnMessage each overwrite this with a fresh list
        /// from the push service.
        /// </summary>
        private List<string> onlineUserList;

        public WarningMessageProcess(DbHelper dbHelper)
        {
            this.dbHelper = dbHelper;
            // The version query runs here, so the DbHelper must already be able to execute SQL
            // when the object is built.
            version2 = GetVersion();
            InitRightSql();
        }

        private void InitRightSql()
        {
            RightsSql = new HashObject();
            // Every query renames its type column to TypeId. This lets CheckBaseicRight filter any
            // right's table with the same typeid/etypeid expression.
            RightsSql[RightType.CRight.ToString()] = 
                "SELECT b.CTypeID as TypeId, a.EtypeID FROM dbo.T_EtypeID_CrightGroup a " +
                "INNER JOIN dbo.T_Cright b ON a.CRightGroup = b.CRightGroup and b.Deleted = 0";
            RightsSql[RightType.SRight.ToString()] = 
                "SELECT b.STypeID as TypeId, a.EtypeID FROM dbo.T_EtypeID_SrightGroup a " +
                "INNER JOIN dbo.T_Sright b ON a.SRightGroup = b.SRightGroup and b.Deleted = 0";
            RightsSql[RightType.KRight.ToString()] = 
                "SELECT b.KTypeID as TypeId, a.EtypeID FROM dbo.T_EtypeID_KrightGroup a " +
                "INNER JOIN dbo.T_Kright b ON a.KRightGroup = b.KRightGroup and b.Deleted = 0";
            RightsSql[RightType.PRight.ToString()] = 
                "SELECT b.PTypeID as TypeId, a.EtypeID FROM dbo.T_EtypeID_PrightGroup a " +
                "INNER JOIN dbo.T_Pright b ON a.PRightGroup = b.PRightGroup and b.Deleted = 0";
            RightsSql[RightType.DRight.ToString()] = 
                "SELECT b.DTypeID as TypeId, a.EtypeID FROM dbo.T_EtypeID_DrightGroup a " +
                "INNER JOIN dbo.T_Dright b ON a.DRightGroup = b.DRightGroup and b.Deleted = 0";
        }

        private IHashObjectList GetEarlyWarningData()
        {
            // Only enabled configs are returned, ordered by type. Start still checks isstart again
            // for each row.
            return dbHelper.Select("select type, isstart, sendcontent, earlydays from EarlyWarning where isstart = 1 order by [type] ");
        }

        public int GetVersion()
        {
            // SubValue is cast to int in SQL so that ExecuteIntSQL can return it directly.
            return dbHelper.ExecuteIntSQL(@"SELECT cast(SubValue as int) SubValue FROM dbo.T_GBL_SysDataCW where SubName = 'VERSION2'");
        }

        private DataTable GetEarlyWarningReceiver()
        {
            return dbHelper.ExecuteSQL("select type, etypeid from EarlyWarningReceiver");
        }

        private void InitData()
        {
            // The receiver list is cached, so receivers changed after the first Start are not seen
            // by this instance.
            if (receiverTable == null)
                receiverTable = GetEarlyWarningReceiver();

            RightStat = new HashObject();
            RightTable = new HashObject();
            // Each ConID is cast to its RightType; for example, 136 becomes KRight and is stored
            // under "KRight". Only a count of exactly 1 runs that right's SQL from RightsSql.
            for (int i = 134; i <= 138; i++)
            {
                dbHelper.AddParameter("@conid", i);
                var vStat = dbHelper.ExecuteIntSQL("SELECT count(1)  FROM dbo.T_GBL_SysCon WHERE ConID = @conid and Stats = 1");
                var rt = (RightType)i;
                RightStat[rt.ToString()] = vStat;
                if (vStat == 1)
                    RightTable[rt.ToString()] = dbHelper.ExecuteSQL(RightsSql.GetValue<string>(rt.ToString()));
            }
        }

        public void Start()
        {
            warningTable = GetEarlyWarningData();
            // Must run before BuildMessage, because SendMessage and CheckBaseicRight read
            // receiverTable, RightStat and RightTable.
            InitData();
            sBuilder.Clear();
            sBuilder.Append("<Root>");
            foreach (HashObject cfg in warningTable)
            {
                if (cfg.GetValue<bool>("isstart"))
                {
                    var type = cfg.GetValue<int>("type");
                    var content = cfg.GetValue<string>("sendcontent");
                    // QueryData supplies the rows and content supplies the template. The type
                    // chooses both the field layout and the tracking table.
                    BuildMessage(QueryData(type), type, content);
                }
            }
            sBuilder.Append("</Root>");
            var body = sBuilder.ToString();
            // An unchanged buffer means no Record was added for any type, so no batch is sent.
            if (body != "<Root></Root>")
                OASystemProc.P_BS_OA_BatchSendSysMessage(dbHelper, body, true);

            // These run whether or not any warning message was sent.
            GetTimingCallCount();
            CreatePluginWarnMessage();
        }

        /// <summary>
        /// 获取在线人数,及定时呼叫人数
        /// </summary>
        private void GetTimingCallCount()
        {
            onlineUserList = PushServiceDelegate.DoGetOnLineUserCount(dbHelper.Connection.Database);
            var tmpEtypeId = "";
            var paramIndex = 0;
            // Adds one named parameter per online user. For example, two users produce
            // "@EtypeId0,@EtypeId1" for the IN list, so user ids never enter the SQL text.
            foreach (var etypeId in onlineUserList)
            {
                var tmp_EtypeId = "@EtypeId" + paramIndex++;
                dbHelper.AddParameter(tmp_EtypeId, etypeId);
                tmpEtypeId = tmpEtypeId == "" ? tmp_EtypeId : tmpEtypeId + "," + tmp_EtypeId;
            }

            // With no online users the method returns before querying, and no counts are pushed.
            if (tmpEtypeId == "")
                return;
            var sql = string.Format("select etypeid, count(1) as cunt from T_OA_TimingCall where nextdate <= GetDate() and iscall = 1 and etypeid in ({0}) group by etypeid", tmpEtypeId);
            var dt = dbHelper.ExecuteSQL(sql);
            var result = new Dictionary<string, int>();
            // Every online user starts at 0, so users with no due calls still get an entry. Query
            // rows then overwrite the counts of users who have calls due.
            foreach (var etypeId in onlineUserList)
            {
                var tmp_EtypeId = etypeId;
                result[tmp_EtypeId] = 0;
            }
            foreach (DataRow dr in dt.Rows)
                result[dr["etypeid"].ToString()] = System.Convert.ToInt16(dr["cunt"]);

            PushServiceDelegate.DoGetTimingCallCount(dbHelper.Connection.Database, result);
            
        }

        private DataTable QueryData(int type)
        {
            // 获取消息推送数据存储过程
            string procName = GetWarningInfoMsgProc(type);
            // @Type is added only after GetWarningInfoMsgProc has run its own @TreeType query, so
            // it goes with the procedure call below.
            dbHelper.AddParameter("@Type", type);
            if (string.IsNullOrEmpty(procName))
                return dbHelper.ExecuteProcedure("P_BS_EarlyWarningQuery");
            return dbHelper.ExecuteProcedure(procName);
        }

        #region

        /// <summary>
        /// 获取预警类型对应的消息通知存储过程
        /// </summary>
        /// <param name="TreeIndex">类型</param>
        /// <returns>返回存储过程名称</returns>
        private string GetWarningInfoMsgProc(int TreeIndex)
        {
            // When several rows match, the first row's name is used. No match gives an empty
            // string, and so does a NULL value, because DBNull.ToString returns an empty string.
            dbHelper.AddParameter("@TreeType", TreeIndex);
            DataTable dt =
                dbHelper.ExecuteSQL("select MsgProcName from T_Inf_EarlyWaring_TreeView where TreeType = @TreeType");
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0][0].ToString();
            }
            return string.Empty;
        }
        #endregion 

        private void BuildMessage(DataTable dt, int type, string content)
        {
            var filds = GetFilds();
            // The type is a 1-based index into the layouts. With ten layouts, type 11 gives 10 >=
            // 10 and returns without sending or recording anything.
            if (type - 1 >= filds.Count) return;
            IHashObject filds0 = filds[type - 1]; 
            foreach (DataRow dr in dt.Rows)
            {
                string message = content;
                // Each layout key is a label in the template. For type 1, "[存货]" becomes "[" plus
                // the pfullname value plus "]", so the brackets stay in the message.
                foreach (string key in filds0.Keys)
                {
                    message = message.Replace("[" + key + "]",
                                              "[" + GetRowKeyValue(dr, key, filds0.GetValue<string>(key), type) + "]");
                }
                // Runs for every row even when no receiver passes the rights check, so send
                // tracking is still updated.
                SendMessage(type, message, dr);
            }
        }

        private IHashObject GetWarningType(int type)
        {
            // Linear scan of the configs that Start loaded. Returns null when no config has this
            // type.
            foreach (IHashObject cfg in warningTable)
            {
                if (cfg.GetValue<int>("type") == type)
                    return cfg;
            }
            return null;
        }

        private string GetRowKeyValue(DataRow dr, string key, string fild, int type)
        {
            // This label turns a date column into days left counted from today. A date three days
            // ahead gives "3", and a past date gives a negative number.
            if (key == "天数")
            {
                var value = GetRowValue(dr, fild, "");
                // An empty value and an unparsable value both use the config's earlydays text
                // instead.
                if (string.IsNullOrEmpty(value))
                    return GetWarningType(type).GetValue<string>("earlydays");
                try
                {
                    return (System.DateTime.Parse(value) - System.DateTime.Today).Days.ToString();
                }
                catch (System.Exception)
                {
                    return GetWarningType(type).GetValue<string>("earlydays");
                }
            }
            return GetRowValue(dr, fild, "");
        }

        private string GetRowValue(DataRow dr, string fild, string defaultValue)
        {
            // Column names are matched in lower case against the digits table. A Qty value is
            // parsed as a double and passed to Func.Round with 4 digits. Empty text, such as from
            // DBNull, skips rounding.
            var filsDigits = GetFiledsDigits();
            if (dr == null)
                return defaultValue;
            // A layout column that the query did not return gives defaultValue, so its label
            // becomes "[]".
            if (!dr.Table.Columns.Contains(fild))
                return defaultValue;
            var value = dr[fild];
            if (value == null)
                return defaultValue;
            // 需要处理小数点位数
            if (filsDigits.ContainsKey(fild.ToLower()) && value.ToString() != string.Empty)
                return Common.Func.Round(double.Parse(value.ToString()), filsDigits.GetValue<int>(fild.ToLower())).ToString();

            return value.ToString();
        }

        private int GetRowValue(DataRow dr, string fild, int defaultValue)
        {
            // A null row or a missing column gives defaultValue. Otherwise the cell text is parsed
            // as an int.
            if (dr == null)
                return defaultValue;
            if (!dr.Table.Columns.Contains(fild))
                return defaultValue;
            var value = dr[fild];
            if (value == null)
                return defaultValue;
            return int.Parse(value.ToString());
        }

        private void SendMessage(int type, string message, DataRow dr)        
        {
            // Receivers for this warning type come from the cached receiverTable.
            DataRow[] matched = receiverTable.Select(string.Format("type = {0}", type));
            var vchcode = GetRowValue(dr, "vchcode", 0);
            var vchvype = GetRowValue(dr, "vchtype", 0);
            // Rows with no vchtype (column missing, so 0) are tagged with the warning type and
            // vchcode 0. For example, a type-3 stock row is sent with vchcode 0 and vchtype 3.
            if (vchvype == 0)
            {
                vchvype = type;
                vchcode = 0;
            }
            
            for (int i = 0; i < matched.Length; i++)
            { 
                if (CheckRight(matched[i]["etypeid"].ToString(), dr))
                {
                     string vAddWorkId =  matched[i]["etypeid"].ToString();
                         // The message is XML-escaped for the attribute value. Sender "00000" and
                         // Type "3" are fixed for every record.
                         sBuilder.Append(string.Format("<Record Sender=\"00000\" Receiver=\"{0}\" Content=\"{1}\" Type=\"3\" vchcode=\"{2}\" vchtype=\"{3}\" />", vAddWorkId, System.Security.SecurityElement.Escape(message), vchcode, vchvype));
                }
            }
            var stat = GetRowValue(dr, "stat", 0);
            // A missing or 0 stat column is treated as a first send and inserts a tracking row.
            // Any other value updates the existing row.
            if (stat == 0)
                InsertSendDate(type, dr);
            else
                UpdateSendDate(type, dr);
        }

        #region 权限判断
        /// <summary>
        /// A receiver must pass every right whose id column exists in the row. Columns that are
        /// absent count as passed.
        /// </summary>
        private bool CheckRight(string etypeid, DataRow dr)
        {
            //400230加入对存货所属仓库的判断
            bool vCheckKRight = true;
            bool vCheckBRight = true;
            bool vCheckPRight = true;

            if (dr.Table.Columns.Contains("ktypeid"))
                vCheckKRight = CheckBaseicRight(RightType.KRight, etypeid, dr["ktypeid"].ToString());
            if (dr.Table.Columns.Contains("btypeid"))
                vCheckBRight = CheckBaseicRight(RightType.BRight, etypeid, dr["btypeid"].ToString());
            if (dr.Table.Columns.Contains("ptypeid"))
                vCheckPRight = CheckBaseicRight(RightType.PRight, etypeid, dr["ptypeid"].ToString());

            return vCheckKRight && vCheckBRight != false && vCheckPRight;
        }

        /// <summary>
        /// 校验基础资料权限
        /// </summary>
        /// <param name="rt">权限</param>
        /// <param name="etypeid">员工Id</param>
        /// <param name="value">对应的值</param>
        /// <returns>有返回true,无返回false</returns>
        private bool CheckBaseicRight(RightType rt, string etypeid, string value)
        {
            if (rt == RightType.BRight)
            {
                // 基础资料的权限根据往来单位的分类查找权限
                dbHelper.AddParameter("@typeid", value);
                var vIsClient = dbHelper.ExecuteIntSQL("select isclient from dbo.Btype where typeid = @typeid");
                // When Btype.isclient is 1, customer rights (CRight) apply; any other value uses
                // SRight.
                rt = vIsClient == 1 ? RightType.CRight : RightType.SRight;
            }

            // A right that is not enabled, with a count of 0 or no entry, allows every receiver.
            if (RightStat.GetValue<int>(rt.ToString(), 0) == 0)
                return true;

            DataTable dt = RightTable.GetValue<DataTable>(rt.ToString(), new DataTable());
            // The type id and employee id are placed in quotes in the filter. Access needs a row
            // with that exact pair in the right's table.
            return dt.Select(string.Format("typeid = '{0}' and etypeid = '{1}'", value, etypeid)).Length > 0;
        } 
        #endregion

        private void UpdateSendDate(int type, DataRow dr)
        {
            var vToday = System.DateTime.Now.ToString("yyyy-MM-dd");
            // Picks the tracking table by type. Types 3 and 9 use EarlyWarningStock, and type 3
            // only touches rows whose Ktypeid is empty. Type 10 uses EarlyWarningPtype, type 4
            // uses EarlyWarningBtype, and every other type uses EarlyWarningBill.
            if (type == 3)
            {
                var vSql = "Update EarlyWarningStock set SendDate = @SendDate, Qty = @Qty Where Ptypeid = @PtypeId and isnull(Ktypeid,'') = ''";
                dbHelper.AddParameter("@SendDate", vToday);
                dbHelper.AddParameter("@Qty", dr["Qty"]);
                dbHelper.AddParameter("@PtypeId", dr["ptypeid"]);
                dbHelper.ExecuteNonQuerySQL(vSql);
            }
            else if (type == 10)
            {
                // Matches on product, store, batch and the ftypeid/stypeid values, which are
                // stored as UserDefined01 and UserDefined02.
                var vSql = "Update EarlyWarningPtype set SendDate = @SendDate, ProDate = @ProDate Where PtypeId = @PtypeId and ktypeid = @Ktypeid and BlockNo = @BlockNo and UserDefined01 = @UserDefined01 and UserDefined02 = @UserDefined02";
                dbHelper.AddParameter("@PtypeId", dr["ptypeid"]);
                dbHelper.AddParameter("@ktypeid", dr["ktypeid"]);
                dbHelper.AddParameter("@BlockNo", dr["BlockNo"]);
                dbHelper.AddParameter("@UserDefined01", dr["ftypeid"]);
                dbHelper.AddParameter("@UserDefined02", dr["stypeid"]);
                dbHelper.AddParameter("@SendDate", vToday);
                dbHelper.AddParameter("@ProDate", dr["ProDate"]);
                dbHelper.ExecuteNonQuerySQL(vSql);
            }
            else if (type == 9)
            {
                var vSql = "Update EarlyWarningStock set SendDate = @SendDate, Qty = @Qty Where Ptypeid = @PtypeId and Ktypeid = @Ktypeid";
                dbHelper.AddParameter("@SendDate", vToday);
                dbHelper.AddParameter("@Qty", dr["Qty"]);
                dbHelper.AddParameter("@PtypeId", dr["ptypeid"]);
                dbHelper.AddParameter("@Ktypeid", dr["Ktypeid"]);
                dbHelper.ExecuteNonQuerySQL(vSql);
            }
            else if (type == 4)
            {
                var vSql = "Update EarlyWarningBtype set SendDate = @SendDate, Total = @Total Where Btypeid = @BtypeId";
                dbHelper.AddParameter("@SendDate", vToday);
                dbHelper.AddParameter("@Total", dr["total"]);
                dbHelper.AddParameter("@BtypeId", dr["Btypeid"]);
                dbHelper.ExecuteNonQuerySQL(vSql);
            }
            else if (type == 5)
            {
                // Types 5 and 6 both store an amount in Total: type 5 takes ArTotal from the row,
                // and type 6 takes APTotal.
                var vSql = "Update EarlyWarningBill set SendDate = @SendDate, Total = @Total Where vchcode = @Vchcode and vchtype = @Vchtype";
                dbHelper.AddParameter("@SendDate", vToday);
                dbHelper.AddParameter("@Total", dr["ArTotal"]);
                dbHelper.AddParameter("@Vchcode", dr["vchcode"]);
                dbHelper.AddParameter("@Vchtype", dr["vchtype"]);
                dbHelper.ExecuteNonQuerySQL(vSql);
            }
            else if (type == 6)
            {
                var vSql = "Update EarlyWarningBill set SendDate = @SendDate, Total = @Total Where vchcode = @Vchcode and vchtype = @Vchtype";
                dbHelper.AddParameter("@SendDate", vToday);
                dbHelper.AddParameter("@Total", dr["APTotal"]);
                dbHelper.AddParameter("@Vchcode", dr["vchcode"]);
                dbHelper.AddParameter("@Vchtype", dr["vchtype"]);
                dbHelper.ExecuteNonQuerySQL(vSql);
            }
            else
            {
                // Every type not handled above is treated as a bill and stores the row's timer
                // value.
                var vSql = "Update EarlyWarningBill set SendDate = @SendDate, Timer = @Timer Where vchcode = @Vchcode and vchtype = @Vchtype";
                dbHelper.AddParameter("@SendDate", vToday);
                dbHelper.AddParameter("@Timer", dr["timer"]);
                dbHelper.AddParameter("@Vchcode", dr["vchcode"]);
                dbHelper.AddParameter("@Vchtype", dr["vchtype"]);
                dbHelper.ExecuteNonQuerySQL(vSql);
            }

        }
        /// <summary>
        /// 检测单据Id 和 单据类型的单据是否已存在
        /// </summary>
        /// <returns>存在返回true, 不存在返回false</returns>
        private bool CheckBillIsExists(int VchCode, int VchType)
        {
            dbHelper.AddParameter("@VchCode", VchCode);
            dbHelper.AddParameter("@VchType", VchType);
            // The IF EXISTS form always returns a single 0 or 1, which ExecuteIntSQL reads.
            var stat = dbHelper.ExecuteIntSQL(@"IF EXISTS(SELECT 1 FROM EarlyWarningBill WHERE VchCode = @VchCode AND Vchtype = @VchType)
	                                    SELECT 1 ELSE SELECT 0");
            return stat == 1;
        }

        private void InsertSendDate(int type, DataRow dr)
        {
            // SendDate is today's date stored as yyyy-MM-dd text, the same format that
            // UpdateSendDate uses.
            var vToday = System.DateTime.Now.ToString("yyyy-MM-dd");
            if (type == 3)
            {
                var vSql = "Insert Into EarlyWarningStock(PtypeId, SendDate, Qty) VALUES(@PtypeId, @SendDate, @Qty)";
                dbHelper.AddParameter("@PtypeId", dr["ptypeid"]);
                dbHelper.AddParameter("@SendDate", vToday);
                dbHelper.AddParameter("@Qty", dr["Qty"]);
                dbHelper.ExecuteNonQuerySQL(vSql);
            }
            else if (type == 10)
            {
                var vSql = "Insert Into EarlyWarningPtype(PtypeId, ktypeid, SendDate, ProDate,BlockNo,UserDefined01,UserDefined02) VALUES(@PtypeId, @ktypeid, @SendDate, @ProDate,@BlockNo,@UserDefined01,@UserDefined02)";
                dbHelper.AddParameter("@PtypeId", dr["ptypeid"]);
                dbHelper.AddParameter("@ktypeid", dr["ktypeid"]);
                dbHelper.AddParameter("@BlockNo", dr["BlockNo"]);
                dbHelper.AddParameter("@UserDefined01", dr["ftypeid"]);
                dbHelper.AddParameter("@UserDefined02", dr["stypeid"]);
                dbHelper.AddParameter("@SendDate", vToday);
                dbHelper.AddParameter("@ProDate", dr["ProDate"]);
                dbHelper.ExecuteNonQuerySQL(vSql);
            }
            else if (type == 9)
            {
                var vSql = "Insert Into EarlyWarningStock(PtypeId, SendDate, Qty, Ktypeid) VALUES(@PtypeId, @SendDate, @Qty, @Ktypeid)";
                dbHelper.AddParameter("@PtypeId", dr["ptypeid"]);
                dbHelper.AddParameter("@SendDate", vToday);
                dbHelper.AddParameter("@Qty", dr["Qty"]);
                dbHelper.AddParameter("@Ktypeid", dr["Ktypeid"]);
                dbHelper.ExecuteNonQuerySQL(vSql);
            }
            else if (type == 4)
            {
                var vSql = "Insert Into EarlyWarningBtype(Btypeid, SendDate, Total) VALUES (@BtypeId, @SendDate, @Total)";
                dbHelper.AddParameter("@BtypeId", dr["Btypeid"]);
                dbHelper.AddParameter("@SendDate", vToday);
                dbHelper.AddParameter("@Total", dr["total"]);
                dbHelper.ExecuteNonQuerySQL(vSql);
            }
            else if (type == 5)
            {
                // Bill types check for an existing row first and update it instead, so a 0 stat
                // never adds a second row for the same vchcode and vchtype. int.Parse needs both
                // cells to hold numeric text.
                if (CheckBillIsExists(int.Parse(dr["vchcode"].ToString()), int.Parse(dr["vchtype"].ToString())))
                {
                    UpdateSendDate(type, dr);
                }
                else
                {
                    var vSql = "Insert Into EarlyWarningBill(VchCode, Vchtype,	SendDate, Total) VALUES (@Vchcode, @Vchtype, @SendDate, @Total)";
                    dbHelper.AddParameter("@Vchcode", dr["vchcode"]);
                    dbHelper.AddParameter("@Vchtype", dr["vchtype"]);
                    dbHelper.AddParameter("@SendDate", vToday);
                    dbHelper.AddParameter("@Total", dr["ArTotal"]);
                    dbHelper.ExecuteNonQuerySQL(vSql);
                }
            }
            else if (type == 6)
            {
                if (CheckBillIsExists(int.Parse(dr["vchcode"].ToString()), int.Parse(dr["vchtype"].ToString())))
                {
                    UpdateSendDate(type, dr);
                }
                else
                {
                    var vSql = "Insert Into EarlyWarningBill(VchCode, Vchtype,	SendDate, Total) VALUES (@Vchcode, @Vchtype, @SendDate, @Total)";
                    dbHelper.AddParameter("@Vchcode", dr["vchcode"]);
                    dbHelper.AddParameter("@Vchtype", dr["vchtype"]);
                    dbHelper.AddParameter("@SendDate", vToday);
                    dbHelper.AddParameter("@Total", dr["APTotal"]);
                    dbHelper.ExecuteNonQuerySQL(vSql);
                }
            }
            else
            {
                if (CheckBillIsExists(int.Parse(dr["vchcode"].ToString()), int.Parse(dr["vchtype"].ToString())))
                {
                    UpdateSendDate(type, dr);
                }
                else
                {
                    var vSql = "Insert Into EarlyWarningBill(VchCode, Vchtype,	SendDate, Timer) VALUES (@Vchcode, @Vchtype, @SendDate, @Timer)";
                    dbHelper.AddParameter("@Vchcode", dr["vchcode"]);
                    dbHelper.AddParameter("@Vchtype", dr["vchtype"]);
                    dbHelper.AddParameter("@SendDate", vToday);
                    dbHelper.AddParameter("@Timer", dr["timer"]);
                    dbHelper.ExecuteNonQuerySQL(vSql);
                }
            }
        }

        private HashObjectList GetFilds()
        {
            // Each entry pairs template labels with row columns, and entry n serves warning type
            // n+1. The days label reads the same date column as the date label (todate,
            // Gatheringdate, DateEnd or ProDate), and GetRowKeyValue turns that column into days
            // left.
            var result = new HashObjectList();
            result.Add(new[] { "存货", "供应商", "采购订单号", "交货日期", "经办人", "联系人", "电话", "地区", "天数" },
                       new[] { "pfullname", "bfullname", "Number", "todate", "efullname", "linkman", "phone", "aFullName", "todate" });

            result.Add(new[] { "存货", "客户", "销售订单号", "交货日期", "经办人", "联系人", "电话", "地区", "天数" },
                       new[] { "pfullname", "bfullname", "Number", "todate", "efullname", "linkman", "phone", "aFullName", "todate" });
            // The third entry, for type 3, depends on version2.
            if(version2 <= V_Other)
                result.Add(new[] { "存货", "默认供应商", "报警上限", "报警下限", "现存量" },
                       new[] { "pfullname", "bfullname", "warnup", "warndown", "Qty" });
            else
                result.Add(new[] { "存货", "存货属性", "提前天数", "默认供应商", "库存上限", "库存下限", "现存量" },
                           new[] { "pfullname", "tfullname", "beforedate", "bfullname", "warnup", "warndown", "Qty" });

            result.Add(new[] { "客户", "信用额度", "应收账款余额", "联系人", "缺省职员", "缺省收款期限", "地区" },
                       new[] { "bfullname", "arlimit", "total", "linkman", "eFullName", "rdate", "afullname" });
            result.Add(new[] { "结算单位", "单据号", "应收账款", "联系人", "地区", "收款期限", "天数" },
                       new[] { "bFullName", "Number", "ArTotal", "linkman", "afullname", "Gatheringdate", "Gatheringdate" });
            result.Add(new[] { "结算单位", "单据号", "应付账款", "联系人", "地区", "付款期限", "天数" },
                       new[] { "bFullName", "Number", "APTotal", "linkman", "afullname", "Gatheringdate", "Gatheringdate" });
            result.Add(new[] { "车间", "生产任务单号", "存货", "数量", "完工数量", "完工日期", "源单据号", "天数" },
                       new[] { "WFullName", "number", "pfullname", "qty", "ToQty", "DateEnd", "SourceNumber", "DateEnd" });
            result.Add(new[] { "加工单位", "委外加工单号", "存货", "完工日期", "联系人", "天数" },
                       new[] { "bfullname", "number", "pfullname", "DateEnd", "likeMan", "DateEnd" });
            result.Add(new[] { "仓库", "存货", "默认供应商", "报警上限", "报警下限", "现存量" },
                       new[] { "kfullname", "pfullname", "bFullName", "warnup", "warndown", "Qty" });

            // The tenth entry serves type 10, whose batch and custom-item columns also key
            // EarlyWarningPtype.
            result.Add(new[] { "仓库", "存货", "自定义项1", "自定义项2", "到期日期", "批号", "数量", "天数" },
                       new[] { "kfullname", "pfullname", "UserDefinedFullname01", "UserDefinedFullname02", "ProDate", 
                           "Blockno", "Qty", "ProDate" });
            return result;
        }

        //定义保留小数位
        private HashObject GetFiledsDigits()
        {
            // Keys are lower case because GetRowValue lowercases the column name before the
            // lookup. Amounts keep 2 digits and quantities keep 4.
            var result = new HashObject();
            result["artotal"] = 2;
            result["total"] = 2;
            result["qty"] = 4;
            result["toqty"] = 4;

            return result;
        }

        /// <summary>
        /// 生成插件预警消息
        /// </summary>
        private void CreatePluginWarnMessage()
        {
            // Fetches the online users again, then runs every registered plug-in procedure once
            // for each user, with @Operatorid set to that user.
            onlineUserList = PushServiceDelegate.DoGetOnLineUserCount(dbHelper.Connection.Database);
            var dt = dbHelper.ExecuteSQL(@"Select ProcName, FunctionNo from T_Inf_PlugIn_WarnProc");

            foreach (var etypeId in onlineUserList)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    int functionNo = System.Convert.ToInt16(dr["functionno"]);
                    // A function number of 0 skips the permission check. Otherwise, the login user
                    // whose FullName equals the online id must belong to a group granted this
                    // LimitNo for version "BS".
                    if (functionNo != 0)
                    {
                        var sql = @"if exists(Select 1 From T_PlugIn_UserPower t inner Join UserToGroup u On t.GroupId = u.GroupId
                                        Where t.Version = 'BS' and t.LimitNo = @LimitNo and u.UserId = (Select etypeid From T_GBL_LoginUser Where FullName=@EtypeId))
	                            Select 1
                            Else
	                            Select 0";
                        dbHelper.AddParameter("@LimitNo", functionNo);
                        dbHelper.AddParameter("@EtypeId", etypeId);
                        var vLoginRow = dbHelper.ExecuteFirstRowSQL(sql);
                        // The query returns 0 when there is no grant, and this user then skips
                        // only this procedure.
                        if (AppUtils.ToInt32(vLoginRow[0].ToString()) == 0)
                        {
                            continue;
                        }
                    }
                    dbHelper.AddParameter("@Operatorid", etypeId);
                    dbHelper.ExecuteNonQueryProcedure(dr["procname"].ToString());
                }
            }
            
        }
    }
}
