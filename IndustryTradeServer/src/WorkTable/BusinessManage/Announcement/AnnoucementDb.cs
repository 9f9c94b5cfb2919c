/*
 * Reads and writes an announcement board in a SQL database. The board holds posts with
 * attachments, replies, hit counts and optional votes. Posts belong to columns (types) that have a
 * display order, and each column has per-group permission strings. Every public method is static,
 * opens its own helper from AppUtils.CreateDBHelper in a using block, binds values as named
 * parameters and runs one SQL batch or stored procedure, so calls share no state.
 * IssueAnnouncement is the only multi-step write in an explicit transaction, and permission
 * strings from several groups are merged through ComputeRight.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;

namespace IndustryTradeServer.WorkTable.BusinessManage.Announcement
{
    /// <summary>
    /// Holds only static members and no fields, so every call is independent of the others.
    /// </summary>
    public class AnnoucementDb
    {
        /// <summary>
        /// Returns one post with its author. An etypeid of '00000' is shown in addman as a fixed
        /// administrator label, and any other author id passes through unchanged.
        /// </summary>
        public static DataRow GetAnnouncementById(int id)
        {
            string sql = @"select a.id,a.title,a.[content],a.etypeid,
                            Case When a.etypeid = '00000' Then '系统管理员' Else a.etypeid End as addman,
                            a.[date],a.typeid,a.level,a.isvote 
                           from [AnnouncementList] a                            
                           where a.id = @Id";
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@Id", id);
                return helper.ExecuteFirstRowSQL(sql);
            }
        }

        /// <summary>
        /// Passes a count of 0, which adds no TOP clause, so every post of the column is returned.
        /// </summary>
        public static DataTable GetAnnouncementListByType(int typeid)
        {
            return GetAnnouncementListByType(typeid, 0);
        }

        /// <summary>
        /// The query selects the constant 1 for a row with the given id, so the result equals 1
        /// when the post exists. The isnull never changes that constant.
        /// </summary>
        public static bool CheckAnnouncement(int id)
        {
            string sql = "select isnull(1,0) from [AnnouncementList] where id = @Id";
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@Id", id);
                return helper.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// Lists the posts of one column for display. A count above 0 becomes a TOP clause, so
        /// count 5 yields "select top 5 a.id,...", while 0 or less leaves it out. Level 1 posts
        /// sort first, then the newest date. hasattachment is 1 if any attachment row exists, reply
        /// counts the replies, and isnew is 1 when the post date is the current day.
        /// </summary>
        public static DataTable GetAnnouncementListByType(int typeid,int count)
        {
            
            // The derived table ranks each post's replies by time, newest as rn 1, and the left
            // join keeps only that row. So replyman and replytime describe the last reply and are
            // null for a post without replies.
            string sql = string.Format(@"select {0} a.id,a.title,a.[level],a.etypeid,
                                            --e.fullname as addman,
                                            Case When a.etypeid = '00000' Then '系统管理员' Else a.etypeid End as addman,
                                            a.[date],a.isvote,hasattachment=(CASE (select count(1) from [AnnouncementAttachment] aa WHERE aa.announcementid=a.id) WHEN 0 THEN 0 ELSE 1 END),
                                            reply = (select count(1)  from [AnnouncementReply] r where r.announcementid=a.id),a.hit,
                                            ar.replyman,ar.replytime,isnew =CASE DATEDIFF(d,a.date,GETDATE()) WHEN 0 THEN 1 ELSE 0 END
                                            from [AnnouncementList] a                                             
                                            left join  (select r.announcementid,r.etypeid,
                                                            --e.fullname as replyman,
                                                            Case When r.etypeid = '00000' Then '系统管理员' Else r.etypeid End as replyman,
                                                            r.updatetime as replytime,ROW_NUMBER() over(PARTITION BY announcementid order by time desc) as rn 
                                                            from [AnnouncementReply] r ) ar on a.id = ar.announcementid and ar.rn=1
                                            where a.typeid = @TypeId order by case [level] when 1 then 1 else 0 end desc,date desc"
                                        ,(count>0)?"top "+count:"");
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@TypeId", typeid);
                return helper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// When isAll is false, a where clause limits the rows to visible columns. Either way the
        /// rows come back in orderno order, the order that the move methods below maintain.
        /// </summary>
        public static DataTable GetAnnouncementTypeList(bool isAll)
        {
            string sql = string.Format("select id,typename,isshow,orderno from [AnnouncementType] {0} order by orderno",
                                        isAll ? "" : "where isshow=1");
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                return helper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// Creates or updates a post, its attachments and its vote in one transaction, and returns
        /// false instead of throwing on any failure. The author is always the current user name and
        /// the date is the server's current time as text, so callers do not supply them.
        /// </summary>
        public static bool IssueAnnouncement(IHashObject announce)
        {
            // The batch returns -1 when the column does not exist. Otherwise it updates the row
            // when the id exists (setting updated to 1) or inserts one (updated 0) and returns the
            // new identity, so the result is the post id that child rows attach to.
            string sql = @"if not exists (select 1 from [AnnouncementType] where id = @TypeId)
                           begin
                                select -1
                                return
                           end
                           if exists (select 1 from [AnnouncementList] where id = @Id)
                           begin
                               UPDATE [AnnouncementList] SET title = @Title,[content]=@Content,etypeid=@ETypeId,typeid=@TypeId,level=@Level,isvote=@IsVote,updatetime=@Date,updated=1 where id=@Id
                               select @Id
                           end
                           else
                           begin
                               INSERT INTO [AnnouncementList](title,[content],etypeid,date,typeid,level,isvote,updatetime,updated) values(@Title,@Content,@ETypeId,@Date,@TypeId,@Level,@IsVote,@Date,0) 
                               select @@IDENTITY
                           end";

            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                try
                {
                    // The transaction starts before any statement, so the post, attachment and
                    // vote changes commit together at the end or are rolled back together.
                    helper.BeginTransaction();
                    helper.AddParameter("@Id", announce["id"]);
                    helper.AddParameter("@Title", announce["title"]);
                    helper.AddParameter("@Content", announce["content"]);
                    helper.AddParameter("@ETypeId", CurrentUser.GetCurrentUserName());
                    helper.AddParameter("@Date", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    helper.AddParameter("@typeid", announce["typeid"]);
                    helper.AddParameter("@Level", announce["level"]);
                    helper.AddParameter("@IsVote", announce["isvote"]);
                    int announcementId = (int)helper.ExecuteIntSQL(sql);
                    // A missing column yields -1, so the transaction is rolled back and nothing is
                    // written.
                    if (announcementId < 0)
                    {
                        helper.RollbackTransaction();
                        return false;
                    }

                    //附件处理
                    object[] attachments = announce["attachment"] as object[];
                    // When the attachment key is absent or not an object array, stored attachments
                    // are left untouched. An empty array instead deletes them all.
                    if (attachments != null)
                    {
                        // Entries with a positive id are already stored and are kept. Example: ids
                        // 3, 0 and 7 build "3,7," which is trimmed to "3,7". Every other stored
                        // attachment of the post is then deleted, and only the entry with id 0 is
                        // inserted below.
                        string strAttachIds = "";
                        // Each array element is cast to IHashObject. Any other element type
                        // throws, which ends in the rollback of the catch block.
                        foreach (IHashObject attactment in attachments)
                            if (attactment.GetValue<int>("id") > 0) strAttachIds += attactment.GetValue<int>("id") + ",";
                        string strSql = "delete from [AnnouncementAttachment] where announcementid=@AnnouncementId";
                        if (strAttachIds != "")
                        {
                            strSql = string.Format("delete from [AnnouncementAttachment] where announcementid=@AnnouncementId and id not in ({0})", strAttachIds.TrimEnd(','));
                        }
                        // The helper's command accumulates parameters across calls. It is cleared
                        // before each new statement to drop the post parameters and those of the
                        // previous loop pass.
                        helper.Command.Parameters.Clear();
                        helper.AddParameter("@AnnouncementId", announcementId);
                        helper.ExecuteNonQuerySQL(strSql);
                        sql = "insert into [AnnouncementAttachment](announcementid,name,path,filesize) values(@AnnouncementId,@Name,@Path,@FileSize)";
                        foreach (IHashObject attactment in attachments)
                        {
                            // Stored attachments were kept by the delete above and are skipped
                            // here, so only new entries are inserted.
                            if (attactment.GetValue<int>("id") > 0) continue;
                            helper.Command.Parameters.Clear();
                            helper.AddParameter("@Id", attactment["id"]);
                            helper.AddParameter("@AnnouncementId", announcementId);
                            helper.AddParameter("@Name", attactment["name"]);
                            helper.AddParameter("@Path", attactment["path"]);
                            helper.AddParameter("@FileSize", attactment["filesize"]);
                            helper.ExecuteNonQuerySQL(sql);
                        }
                    }

                    //投票部分的操作
                    if (announce.GetValue<bool>("isvote"))
                    {
                        // Upsert keyed by voteid. A missing voteid defaults to 0 below, which
                        // matches no stored vote and takes the insert branch. Either branch
                        // returns the vote id used for the items.
                        sql = @"if exists (select 1 from [AnnouncementVote] where voteid = @VoteId)
                                 begin
                                    UPDATE [AnnouncementVote] SET isMulti = @IsMulti,[multiCount]=@MultiCount,enddate=@EndDate,ispublic=@IsPublic,isshowdetail=@IsShowDetail,announcementid=@AnnouncementId where voteid=@VoteId
                                    select @VoteId
                                end
                                else
                                begin  
                                    insert into [AnnouncementVote](isMulti,multiCount,enddate,ispublic,isshowdetail,announcementid) values(@IsMulti,@MultiCount,@EndDate,@IsPublic,@IsShowDetail,@AnnouncementId)
                                    select @@IDENTITY
                                end";

                        helper.Command.Parameters.Clear();
                        helper.AddParameter("@VoteId", announce.GetValue<int>("voteid",0));
                        helper.AddParameter("@AnnouncementId", announcementId);
                        helper.AddParameter("@IsMulti", announce["ismulti"]);
                        // multicount defaults to 1 when absent.
                        helper.AddParameter("@MultiCount", announce.GetValue<int>("multicount",1));
                        helper.AddParameter("@EndDate", announce["enddate"]);
                        helper.AddParameter("@IsPublic", announce["ispublic"]);
                        helper.AddParameter("@IsShowDetail", announce["isshowdetail"]);
                        int voteid = (int)helper.ExecuteIntSQL(sql);
                        if (voteid < 0)
                        {
                            helper.RollbackTransaction();
                            return false;
                        }
                        // Items are rewritten rather than merged. Every item of the vote is
                        // deleted, and the submitted list is inserted again with itemno numbered
                        // 1, 2, 3 in array order.
                        sql = "delete from [AnnouncementVoteItems] where voteid = @VoteId";
                        helper.Command.Parameters.Clear();
                        helper.AddParameter("@VoteId", voteid);
                        helper.ExecuteNonQuerySQL(sql);

                        object[] items = announce["items"] as object[];
                        if (items != null)
                        {
                            sql = "insert into [AnnouncementVoteItems](voteid,item,itemno) values(@VoteId,@Item,@ItemNo)";
                            int no = 1;
                            // Each element is cast to string, so a non-string element throws and
                            // the whole save is rolled back.
                            foreach (string item in items)
                            {
                                helper.Command.Parameters.Clear();
                                helper.AddParameter("@VoteId", voteid);
                                helper.AddParameter("@Item", item);
                                helper.AddParameter("@ItemNo", no++);
                                helper.ExecuteNonQuerySQL(sql);
                            }
                        }
                        //将项目数小于选项的投票纪录删除
                        sql = string.Format("delete from [AnnouncementVoteDetail] where itemno > {0} and voteid = {1}", items == null ? 0 : items.Length, voteid);
                        helper.ExecuteNonQuerySQL(sql);
                    }
                    // The commit is reached only when neither the post step nor the vote step
                    // returned a negative id and no statement threw.
                    helper.CommitTransaction();
                    return true;
                }
                catch (Exception)
                {
                    // Any exception from a statement or a cast rolls back the transaction and is
                    // reported only as false. The exception itself is discarded.
                    helper.RollbackTransaction();
                    return false;
                }


            }
        }

        /// <summary>
        /// Returns every attachment row of a post, without any ordering.
        /// </summary>
        public static DataTable GetAttachmentsByAnnouncementId(int aid)
        {
            string sql = @"select id,announcementid,name,path,filesize from [AnnouncementAttachment] where announcementid=@AnnouncementId";
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@AnnouncementId", aid);
                return helper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// Searches posts in visible columns within a date range, adding one condition for each
        /// filter the caller supplies. Appended fragments start with "and" and end with a space, so
        /// they chain onto the base text.
        /// </summary>
        public static DataTable QueryAnnouncement(IHashObject param)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                string szSQL = @"SELECT a.id,a.title,a.date,a.etypeid,
                                        --e.fullname as addman,
                                        Case When a.etypeid = '00000' Then '系统管理员' Else a.etypeid End as addman,
                                        a.[level],a.typeid,t.typename,a.isvote,a.hit,
                                      hasattachment=(CASE (select count(1) from [AnnouncementAttachment] aa WHERE aa.announcementid=a.id) WHEN 0 THEN 0 ELSE 1 END),
                                      reply = (select count(1)  from [AnnouncementReply] r where r.announcementid=a.id),
                                      ar.replyman,ar.replytime
	                            FROM [AnnouncementList] a
	                            LEFT JOIN dbo.AnnouncementType t ON t.id = a.typeid
                                left join  (select r.announcementid,r.etypeid,
                                              --e.fullname as replyman,
                                              Case When r.etypeid = '00000' Then '系统管理员' Else r.etypeid End as replyman,
                                              r.time as replytime,ROW_NUMBER() over(PARTITION BY announcementid order by time desc) as rn 
                                              from [AnnouncementReply] r ) ar on a.id = ar.announcementid and ar.rn=1
	                            WHERE 
                                    t.isshow=1 and
                                    a.date >= @szBeginDate AND a.date <= @szEndDate	";
                // LMode above 0 filters by column id, while 0 or absent means all columns.
                int nMode = param.GetValue<int>("LMode", 0);
                if (nMode > 0)
                {
                    szSQL += "and a.typeid=@nTypeId ";
                    helper.AddParameter("@nTypeId", nMode);
                }

                // An empty author id or '00000' means no author filter. Any other value restricts
                // the results to that author.
                string szETypeId = param["ETypeId"].ToString();
                if (szETypeId != "" && szETypeId != "00000")
                {
                    szSQL += "and a.etypeid = @szETypeId ";
                    helper.AddParameter("@szETypeId", szETypeId);
                }

                // CMode defaults to -1, meaning any level. A value of 0 or more selects posts of
                // exactly that level.
                int nCMode = param.GetValue<int>("CMode", -1);
                if (nCMode >= 0)
                {
                    szSQL += "and a.level = @nLevel ";
                    helper.AddParameter("@nLevel", nCMode);
                }

                string szKeyWord = param.GetValue<string>("Summary");
                if (!string.IsNullOrEmpty(szKeyWord))
                {
                    // The keyword passes through dbo.fn_FormatLikeQuery and is then wrapped in %
                    // wildcards, so it matches anywhere in the title while still bound as a
                    // parameter.
                    szSQL += "and a.title LIKE '%' + dbo.fn_FormatLikeQuery(@szKeyWord) + '%' ";
                    helper.AddParameter("@szKeyWord", szKeyWord);
                }
                // The order clause must come after all the filters. Level 1 posts come first, then
                // the newest.
                szSQL += "order by case a.[level] when 1 then 1 else 0 end desc,date desc";

                // The date bounds are inclusive at both ends and bound as "yyyy-MM-dd HH:mm:ss"
                // strings.
                helper.AddParameter("@szBeginDate", param.GetValue<DateTime>("BeginDate").ToString("yyyy-MM-dd HH:mm:ss"));
                helper.AddParameter("@szEndDate", param.GetValue<DateTime>("EndDate").ToString("yyyy-MM-dd HH:mm:ss"));
                return helper.ExecuteSQL(szSQL);
            }
        }

        /// <summary>
        /// Returns all replies of a post, newest first, with the same administrator label mapping
        /// used for posts.
        /// </summary>
        public static DataTable GetAnnouncementReply(int aid)
        {
            string sql = @"select r.id, r.content, etypeid,
                            --e.fullname as replyman,
                            Case When r.etypeid = '00000' Then '系统管理员' Else r.etypeid End as replyman,
                            r.time 
                            from [AnnouncementReply] r 
                            where announcementid = @Id order by time desc";

            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@Id", aid);
                return helper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// Fetches a single reply with the same columns as GetAnnouncementReply.
        /// </summary>
        public static DataRow GetAnnouncementReplyById(int id)
        {
            string sql = @"select r.id, r.content, etypeid, 
                            --e.fullname as replyman, 
                            Case When r.etypeid = '00000' Then '系统管理员' Else r.etypeid End as replyman,
                            r.time from [AnnouncementReply] r 
                            where r.id = @Id";
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@Id", id);
                return helper.ExecuteFirstRowSQL(sql);
            }
        }

        /// <summary>
        /// Saves a reply. When id matches a stored reply, only its content, updatetime and updated
        /// flag change, keeping the original author and post. Otherwise a new reply is inserted for
        /// announcementid, with the current user as author and both time and updatetime set to now.
        /// </summary>
        public static void ReplyAnnouncement(IHashObject param)
        {
            string sql = @"if exists (select 1 from [AnnouncementReply] where id = @Id)
                                Update [AnnouncementReply] set content=@Content,updatetime=@Time,updated = 1 where id=@Id
                           else
                           insert into [AnnouncementReply](content,etypeid,time,announcementid,updatetime,updated) values(@Content,@ETypeId,@Time,@AnnouncementId,@Time,0)
                           ";
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@Id", param.GetValue<int>("id"));
                helper.AddParameter("@Content", param.GetValue<string>("content"));
                helper.AddParameter("@ETypeId", CurrentUser.GetCurrentUserName());
                helper.AddParameter("@Time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                // announcementid is read as a string and is used only by the insert branch.
                helper.AddParameter("@AnnouncementId", param.GetValue<string>("announcementid"));
                helper.ExecuteNonQuerySQL(sql);
            }
        }

        /// <summary>
        /// Removes a post and everything attached to it in one batch, without a transaction: the
        /// post row, its vote items and cast votes, the vote, the replies and the attachments.
        /// </summary>
        public static void DeleteAnnouncementById(int id)
        {
            // If the post has no vote, @voteid stays NULL and the test @voteid > 0 is not true.
            // Only the item and detail deletes are skipped; the vote, reply and attachment deletes
            // still run.
            string sql = @"--删除帖子
                           delete from [AnnouncementList] where id = @Id
                           declare @voteid int 
                           select @voteid = isnull(voteid,0) from [AnnouncementVote] where announcementId = @Id
                           if @voteid > 0
                           begin
                                delete from [AnnouncementVoteItems] where voteid = @voteid
                                delete from [AnnouncementVoteDetail] where voteid = @voteid
                           end
                           delete from [AnnouncementVote] where announcementId = @Id    --删除投票
                           delete from [AnnouncementReply] where announcementId = @Id   --删除回复
                           delete from [AnnouncementAttachment] where announcementId = @Id   --删除附件";
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@Id", id);
                helper.ExecuteNonQuerySQL(sql);
            }
        }

        /// <summary>
        /// Deletes a single reply; the post and its other replies are not touched.
        /// </summary>
        public static void DeleteAnnouncementReplyById(int id)
        {
            string sql = @"delete from [AnnouncementReply] where id = @Id";
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@Id", id);
                helper.ExecuteNonQuerySQL(sql);
            }
        }

        /// <summary>
        /// Returns one column's name, order number and visibility flag.
        /// </summary>
        public static DataRow GetAnnouncementTypeById(int id)
        {
            string sql = "select t.id,t.typename,t.orderno,t.isshow from [AnnouncementType] t where id = @Id";
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@Id", id);
                return helper.ExecuteFirstRowSQL(sql);
            }
        }

        /// <summary>
        /// Saves a column. The batch first raises a severity 11 error when another column already
        /// has the name, which SQL Server sends to the client as an error rather than an
        /// informational message. An existing id updates the name and visibility. Otherwise the
        /// column is appended with orderno one past the current maximum (1 for an empty table), and
        /// a permission row with '11111' is granted to each group carrying one fixed group name.
        /// </summary>
        public static void SaveAnnouncementTypeInfo(IHashObject param)
        {
            string sql = @"if exists(select 1 from [AnnouncementType] where typename=@Name and id<>@Id)    
                                RAISERROR('栏目名称重复了。',11,1);
                           else
                           begin
                           if exists (select 1 from [AnnouncementType] where id = @Id)
                                Update [AnnouncementType] set typename=@Name,isshow=@IsShow where id=@Id
                           else
                           begin
                               declare @OrderNo int
                               select @OrderNo=isnull(max(orderno),0) + 1 from [AnnouncementType]
                               insert into [AnnouncementType](typename,orderno,isshow) values(@Name,@OrderNo,@IsShow)
                               --BBS栏目权限写入
                               declare @typeid int
                               set @typeid = @@IDENTITY
                               insert into [AnnouncementRight](typeid,limitpower,groupid) select @typeid,'11111',id from [GROUP] where GroupName='会计组';
                           end
                           end
                             ";
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@Id", param.GetValue<int>("id"));
                helper.AddParameter("@Name", param.GetValue<string>("typename"));
                helper.AddParameter("@IsShow", param.GetValue<string>("isshow"));
                helper.ExecuteNonQuerySQL(sql);
            }
        }

        /// <summary>
        /// Returns 1 and deletes nothing when any post still belongs to the column. Otherwise it
        /// deletes the column, closes the gap in the order, removes its permission rows and returns
        /// 0. Example: with orders 1, 2, 3, 4, deleting the column at 2 renumbers 3 and 4 to 2 and
        /// 3.
        /// </summary>
        public static int DeleteAnnouncementType(int id)
        {
            string sql = @"if exists(select 1 from [AnnouncementList] where typeid = @Id)
                                select 1
                           else
                           begin
                                declare @order int
                                select @order=orderno from [AnnouncementType] where id=@Id
                                delete from [AnnouncementType] where id = @Id
                                 --重新排序
                                update [AnnouncementType] set orderno=orderno-1 where orderno>@order
                                --BBS栏目权限删除
                                delete from [AnnouncementRight] where typeid=@Id
                                select 0
                           end";
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@Id", id);
                return helper.ExecuteIntSQL(sql);
            }
        }

        /// <summary>
        /// Moves a column to the top. Every column ordered before it shifts down one, and it takes
        /// orderno 1. Example: with orders 1 to 4, moving the column at 3 makes the former 1 and 2
        /// become 2 and 3, while 4 is unchanged.
        /// </summary>
        public static void OrderAnnouncement(int id)
        {
            string sql = @"declare @order int
                           select @order=orderno from [AnnouncementType] where id=@Id
                           update [AnnouncementType] set orderno=orderno+1 where orderno<@order and orderno>=1
                           update [AnnouncementType] set orderno=1 where id=@Id
                          ";
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@Id", id);
                helper.ExecuteNonQuerySQL(sql);
            }
        }

        /// <summary>
        /// Swaps a column with the one directly above it. When no column has orderno one less, as
        /// for the first column, nothing changes.
        /// </summary>
        public static void UpAnnouncement(int id)
        {
            string sql = @"declare @order int
                           select @order=orderno from [AnnouncementType] where id=@Id
                           if exists(select 1 from [AnnouncementType] where orderno=@order-1)
                           begin
                                update [AnnouncementType] set orderno=orderno+1 where orderno=@order-1
                                update [AnnouncementType] set orderno=orderno-1 where id=@Id        
                           end
                          ";
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@Id", id);
                helper.ExecuteNonQuerySQL(sql);
            }
        }

        /// <summary>
        /// Swaps a column with the one at orderno one more, mirroring UpAnnouncement. The last
        /// column stays in place because no neighbour follows it.
        /// </summary>
        public static void DownAnnouncement(int id)
        {
            string sql = @"declare @order int
                           select @order=orderno from [AnnouncementType] where id=@Id
                           if exists(select 1 from [AnnouncementType] where orderno=@order+1)
                           begin
                                update [AnnouncementType] set orderno=orderno-1 where orderno=@order+1
                                update [AnnouncementType] set orderno=orderno+1 where id=@Id        
                           end
                          ";
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@Id", id);
                helper.ExecuteNonQuerySQL(sql);
            }
        }

        /// <summary>
        /// Increments the view counter. A NULL hit count is treated as 0, so the first view stores
        /// 1.
        /// </summary>
        public static void AddAnnouncementHit(int id)
        {
            string sql = "update [AnnouncementList] set hit=isnull(hit,0)+1 where id=@Id";
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@Id", id);
                helper.ExecuteNonQuerySQL(sql);
            }
        }

        public static DataTable[] GetBBSPagerData(int id, int pageIndex, int pageSize)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                int result = 0;
                helper.AddParameter("@Id", id);
                helper.AddParameter("@PageIndex", pageIndex * pageSize);
                helper.AddParameter("@PageSize", pageSize);
                helper.AddOutputParameter("@PageTotal", result);
                return helper.ExecuteProcedureEx("GetBBSDetail");
            }
        }

        public static DataTable[] GetBBSList(IHashObject param)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                int result = 0;
                helper.AddParameter("@ntypeid", param.GetValue<int>("TypeId", 0));
                helper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate", ""));
                helper.AddParameter("@szEndDate", param.GetValue<string>("EndDate", ""));
                helper.AddParameter("@szETypeId", param.GetValue<string>("ETypeId", ""));
                helper.AddParameter("@nlevel", param.GetValue<int>("Level", -1));
                helper.AddParameter("@szkeyword", param.GetValue<string>("KeyWord", ""));
                helper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                helper.AddParameter("@PageIndex", param.GetValue<int>("PageIndex", 0) * param.GetValue<int>("PageSize", 0));
                helper.AddParameter("@PageSize", param.GetValue<int>("PageSize", 0));
                helper.AddOutputParameter("@PageTotal", result);
                return helper.ExecuteProcedureEx("GetBBSList");
            }
        }

        /// <summary>
        /// Returns null when the post has no vote. Otherwise it returns the vote table and that
        /// vote's items ordered by itemno.
        /// </summary>
        public static DataTable[] GetBBSVote(int aid)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                //取得投票描述
                string sql = "select v.voteid,v.ismulti,v.multicount,v.enddate,v.ispublic,v.isshowdetail from [AnnouncementVote] v where v.announcementid=@AnnouncementId";
                helper.AddParameter("@AnnouncementId", aid);
                DataTable vote = helper.ExecuteSQL(sql);
                if (vote == null || vote.Rows.Count <= 0) return null;
                //取得投票详细项
                sql = "select voteid,item,itemno from [AnnouncementVoteItems] where voteid = @VoteId order by itemno";
                // Only the first vote row's voteid is used. The second query reuses the helper, so
                // @AnnouncementId is still bound alongside @VoteId.
                helper.AddParameter("@VoteId", vote.Rows[0]["voteid"]);
                DataTable voteDetails = helper.ExecuteSQL(sql);
                return new DataTable[] { vote, voteDetails };
            }
        }

        /// <summary>
        /// Casts the current user's vote in one batch. The batch raises a severity 16 error when
        /// the vote's end date is before today or the user already has a detail row for this vote.
        /// Otherwise it inserts one detail row per chosen item. The method returns true whenever
        /// the batch runs without an exception.
        /// </summary>
        public static bool VoteBBS(int voteid, string[] voteItems)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                //检查当前操作者是否已经投过票
                StringBuilder sb = new StringBuilder();
                // CONVERT style 23 turns the vote time into yyyy-mm-dd date text, so a vote ending
                // today stays open for the whole of that day.
                string sql = @"if exists(select 1 from [AnnouncementVote] where enddate < CONVERT(NVARCHAR(100),@VoteTime,23) AND voteid=@VoteId)
                                        raiserror('投票已经过期了。',16,1)
                                   ELSE if exists(select 1 from [AnnouncementVoteDetail] where etypeid=@ETypeId AND voteid=@VoteId)
                                        raiserror('你已经投过票了。',16,1)
                                    ";
                sb.Append(sql);

                sb.Append(" ELSE Begin ");
                // Each chosen item gets its own numbered parameter. For items "1" and "3", the
                // batch holds two inserts bound to @ItemNo0 = "1" and @ItemNo1 = "3". The values
                // go into itemno, so they are item numbers, not item text.
                for (int i = 0; i < voteItems.Length; i++)
                {
                    sb.AppendFormat("insert into [AnnouncementVoteDetail](voteid,itemno,etypeid,votetime) values(@VoteId,@ItemNo{0},@ETypeId,@VoteTime);", i);
                    helper.AddParameter("@ItemNo" + i, voteItems[i]);
                }
                sb.Append(" END");
                helper.AddParameter("@VoteId", voteid);
                helper.AddParameter("@ETypeId", CurrentUser.GetCurrentUserName());
                helper.AddParameter("@VoteTime", DateTime.Now);
                helper.ExecuteNonQuerySQL(sb.ToString());
                return true;
            }
        }

        /// <summary>
        /// Merges permission strings of 0 and 1 digits as a digit-wise OR. Each pair is converted
        /// to integers and added, which cannot carry because each digit sums to at most 2. Every 2
        /// then becomes 1, and leading zeros lost in the conversion are padded back. Example:
        /// "01100" and "00110" give 1100 + 110 = 1210, which becomes "1110" after the replace and
        /// "01110" after padding. An empty array returns an empty string, and a single string is
        /// returned as is.
        /// </summary>
        private static string ComputeRight(string[] details)
        {
            string strDetail = "";

            if (details.Length > 0)
            {
                strDetail = details[0];
            }
            for (int i = 1; i < details.Length; i++)
            {
                strDetail = (AppUtils.ToInt32(strDetail) + AppUtils.ToInt32(details[i])).ToString().Replace('2', '1').PadLeft(Math.Max(strDetail.Length, details[i].Length), '0');
            }
            
            return strDetail;
        }

        /// <summary>
        /// Computes the effective permission of one user for one column. It collects the LIMITPOWER
        /// of every group the user belongs to and merges them with ComputeRight, so a digit is 1
        /// when any group grants it. A user with no matching permission row gets an empty string.
        /// </summary>
        public static string GetEtypePowerDetailStringByTypeId(string etypeid,int typeid)
        {
            string sql = string.Format("select LIMITPOWER from [AnnouncementRight] p where p.typeid=@TypeId and p.GroupId in(select GroupID from UserToGroup where userid=@ETypeId )", etypeid);
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@ETypeId",etypeid);
                helper.AddParameter("@TypeId", typeid);
                DataTable table = helper.ExecuteSQL(sql);
                string[] s = new string[table.Rows.Count];
                for (int i = 0; i < table.Rows.Count; i++)
                    s[i] = table.Rows[i][0].ToString();
                return ComputeRight(s);
            }
        }

        /// <summary>
        /// Computes the effective permissions of one user for every column. After distinct drops
        /// identical rows, the rows are sorted by typeid, so rows of one column from different
        /// groups sit next to each other. Each such row is merged into the one before it and
        /// removed, leaving one row per column.
        /// </summary>
        public static DataTable GetEtypePowerDetailString(string etypeid)
        {
            string sql = string.Format("select distinct LIMITPOWER,typeid,t.isshow from [AnnouncementRight] p left join [AnnouncementType] t on p.typeid=t.id where p.GroupId in(select GroupID from UserToGroup where userid=@ETypeId ) order by typeid", etypeid);
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@ETypeId", etypeid);
                DataTable table = helper.ExecuteSQL(sql);
                string prttypeid = "";
                string prttypediff = "";
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    string typeid = table.Rows[i]["typeid"].ToString();
                    string typediff = table.Rows[i]["limitpower"].ToString();
                    // Example: rows (1, "10000"), (1, "00100"), (2, "01000") turn the first row
                    // into "10100" and remove the second. i is stepped back so the row that moves
                    // into the removed position is not skipped.
                    if (i > 0)
                    {
                        if (prttypeid == typeid)
                        {
                            prttypediff = ComputeRight(new string[] { prttypediff, typediff });
                            table.Rows[i - 1]["limitpower"] = prttypediff;
                            table.Rows.RemoveAt(i--);
                            continue;
                        }
                    }
                    prttypeid = typeid;
                    prttypediff = typediff;
                }
                return table;
            }
        }

        /// <summary>
        /// Lists every column in display order with the group's permission string. Because the
        /// permission table is left joined, the string is NULL for columns where the group has no
        /// row.
        /// </summary>
        public static DataTable GetGroupPowerDetailString(int groupid)
        {
            string sql = "select p.LIMITPOWER,t.id as typeid,t.typename from [AnnouncementType] t left join [AnnouncementRight] p on t.id=p.typeid and p.groupid=@GroupId order by orderno";
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@GroupId", groupid);
                return helper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// Upserts one group's permission string for one column, keyed by the pair of typeid and
        /// groupid.
        /// </summary>
        public static void SetBBSRight(int typeid, int groupid, string detailstring)
        {            
            string sql = @"if exists(select 1 from [AnnouncementRight] where typeid=@TypeId and groupid=@GroupId)
                                update [AnnouncementRight] set limitpower=@DetailString where typeid=@TypeId and groupid=@GroupId
                            else
                                insert into [AnnouncementRight](typeid,limitpower,groupid) values(@TypeId,@DetailString,@GroupId)";
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@TypeId", typeid);
                helper.AddParameter("@DetailString", detailstring);
                helper.AddParameter("@GroupId", groupid);
                helper.ExecuteNonQuerySQL(sql);
            }
        }

        /// <summary>
        /// Copies a source group's rights to a target group by inserting one row per source row.
        /// Rows the target already has are neither replaced nor checked.
        /// </summary>
        public static void CopyBBSRight(int groupidSource, int groupidTarget)
        {
            string sql = "insert into [AnnouncementRight](typeid,limitpower,groupid) select typeid,limitpower,@GroupId2 from [AnnouncementRight] where groupid=@GroupId1";
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@GroupId1", groupidSource);
                helper.AddParameter("@GroupId2", groupidTarget);
                helper.ExecuteNonQuerySQL(sql);
            }
        }

        /// <summary>
        /// Applies one permission string for a group to every column, hidden ones included. It
        /// calls the single-column overload once per type, each call on its own connection and with
        /// no shared transaction.
        /// </summary>
        public static void SetBBSRight(int groupid, string detailstring)
        {
            DataTable types = GetAnnouncementTypeList(true);
            for (int i = 0; i < types.Rows.Count; i++)
            {
                int typeid = AppUtils.ToInt32(types.Rows[i]["id"]);
                SetBBSRight(typeid, groupid, detailstring);
            }
        }

        /// <summary>
        /// Removes all of a group's column permissions.
        /// </summary>
        public static void DeleteBBSGroup(int groupid)
        {
            string sql = "delete from [AnnouncementRight] where groupid=@GroupId";
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@GroupId", groupid);
                helper.ExecuteNonQuerySQL(sql);
            }
        }

        /// <summary>
        /// Sets a post's level. Level 1 makes the listing queries above sort the post before the
        /// others.
        /// </summary>
        public static void SetBBSLevel(int id, int level)
        {
            string sql = "update [AnnouncementList] set level=@Level where id=@Id";
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@Id", id);
                helper.AddParameter("@Level", level);
                helper.ExecuteNonQuerySQL(sql);
            }
        }
    }
}
