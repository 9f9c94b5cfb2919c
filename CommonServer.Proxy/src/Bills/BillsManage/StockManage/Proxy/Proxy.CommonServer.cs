/*
 * Client-side proxies that forward bill, attachment, serial-number and storage-location operations
 * to server services reached through .ajax paths. Each class hands one fixed service path to its
 * base constructor. Each public method packs its arguments into a Carpa HashObject of parameter
 * names and values, then calls the inherited Invoke with a server method name. Most operations
 * come in two overloads: one takes a WebServiceSucceedEventHandler and returns void, so its result
 * reaches the caller only through that handler; the other returns the value Invoke produces. No
 * class holds state of its own, so every call depends only on the construction path and the
 * arguments.
 */
namespace CommonServer.Bills.BillsManage.StockManage.Proxy
{
   
    /// <summary>
    /// 电子 调拨单 管理服务代理
    /// </summary>
    public class BillAllotManageServiceProxy : CommonServer.Bills.BillsManage.Proxy.BillManageServiceProxy
    {
        /// <summary>
        /// Every method of this class goes to the endpoint this string names: CommonServer/
        /// followed by a dotted name ending in BillAllotManageService, then .ajax. The string must
        /// match the server's registered path exactly, because nothing else ties this proxy to its
        /// service.
        /// </summary>
        public BillAllotManageServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillsManage.StockManage.BillAllotManageService.ajax")
        {
		}

        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>bill</term>
        ///     <description>加载后的 档案</description>
        ///     </item>
        /// </list>
        /// </param>
        public void LoadBillData(Carpa.Collections.IHashObject loadParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Callback form. It wraps loadParams in a one-entry HashObject keyed "loadParams" and
            // passes onSuccess to Invoke. Because this overload is void, the loaded data with its
            // bill entry reaches the caller only through onSuccess.
            base.Invoke<Carpa.Collections.IHashObject>("LoadBillData", 
                new Carpa.Collections.HashObject(new string[]{  "loadParams" }, new object[] { loadParams}), onSuccess, null);
        }
        /// <summary>
        /// Returning form of LoadBillData. It sends the same method name and the same one-key
        /// HashObject as the callback overload. The two differ only in how the IHashObject result
        /// comes back; here it is Invoke's return value.
        /// </summary>
        public Carpa.Collections.IHashObject LoadBillData(Carpa.Collections.IHashObject loadParams)
        {
            return base.Invoke<Carpa.Collections.IHashObject>("LoadBillData", 
                new Carpa.Collections.HashObject(new string[]{  "loadParams" }, new object[] { loadParams}));
		}

        /// <summary>
		/// 删除单据 
        /// </summary>
        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>result</term>
        ///     <description>返回结果</description>
        ///     </item>
        /// </list>
        /// </param>
        public void DeleteBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Sends ABillParams under the literal key "ABillParams" to the server method
            // DeleteBill. The server sees only the key string written here, so renaming the C#
            // parameter changes nothing on the wire, but editing the string changes what the
            // server receives.
            base.Invoke<Carpa.Collections.IHashObject>("DeleteBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}), onSuccess, null);
        }
        /// <summary>
        /// Returning form of DeleteBill with an identical request, for callers that want the
        /// IHashObject holding result as a return value instead of through a callback.
        /// </summary>
        public Carpa.Collections.IHashObject DeleteBill(Carpa.Collections.IHashObject ABillParams)
        {
            return base.Invoke<Carpa.Collections.IHashObject>("DeleteBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}));
		}

        /// <summary>
		/// 审核单据
        /// </summary>
        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>result</term>
        ///     <description>返回结果</description>
        ///     </item>
        /// </list>
        /// </param>
        public void AuditingBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Asks the server method AuditingBill to process the bill described by ABillParams.
            // The outcome, with its result entry, arrives only in onSuccess.
            base.Invoke<Carpa.Collections.IHashObject>("AuditingBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}), onSuccess, null);
        }
        /// <summary>
        /// Returning form of AuditingBill. The method name and key match the callback overload
        /// exactly, so both reach the same server operation.
        /// </summary>
        public Carpa.Collections.IHashObject AuditingBill(Carpa.Collections.IHashObject ABillParams)
        {
            return base.Invoke<Carpa.Collections.IHashObject>("AuditingBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}));
		}

        /// <summary>
		/// 保存单据
        /// </summary>
        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>result</term>
        ///     <description>返回结果</description>
        ///     </item>
        /// </list>
        /// </param>
        public void SaveBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Forwards ABillParams to SaveBill. The proxy adds nothing to the bill data itself, so
            // whatever fields the server needs must already be inside ABillParams.
            base.Invoke<Carpa.Collections.IHashObject>("SaveBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}), onSuccess, null);
        }
        /// <summary>
        /// Returning form of SaveBill; the IHashObject from Invoke is passed straight back to the
        /// caller unchanged.
        /// </summary>
        public Carpa.Collections.IHashObject SaveBill(Carpa.Collections.IHashObject ABillParams)
        {
            return base.Invoke<Carpa.Collections.IHashObject>("SaveBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}));
		}

        /// <summary>
		/// 检查单据
        /// </summary>
        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>result</term>
        ///     <description>返回结果</description>
        ///     </item>
        /// </list>
        /// </param>
        public void CheckBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Forwards ABillParams to CheckBill, with the result delivered through onSuccess.
            base.Invoke<Carpa.Collections.IHashObject>("CheckBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}), onSuccess, null);
        }
        /// <summary>
        /// Returning form of CheckBill; same method name and key string as its callback twin.
        /// </summary>
        public Carpa.Collections.IHashObject CheckBill(Carpa.Collections.IHashObject ABillParams)
        {
            return base.Invoke<Carpa.Collections.IHashObject>("CheckBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}));
		}
    }
}
namespace CommonServer.Bills.BillsManage.SaleManage.Proxy
{
   
    /// <summary>
    /// 电子 销售退货单 管理服务代理
    /// </summary>
    public class BillSaleBackManageServiceProxy : CommonServer.Bills.BillsManage.Proxy.BillManageServiceProxy
    {
        /// <summary>
        /// Follows the same pattern as the allot-bill proxy above, with only the service path
        /// changed to one ending in BillSaleBackManageService. The method names and key strings are
        /// identical, so the service behind this path must accept the same names.
        /// </summary>
        public BillSaleBackManageServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillsManage.SaleManage.BillSaleBackManageService.ajax")
        {
		}

        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>bill</term>
        ///     <description>加载后的 档案</description>
        ///     </item>
        /// </list>
        /// </param>
        public void LoadBillData(Carpa.Collections.IHashObject loadParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Callback form of LoadBillData for this path. It sends loadParams under the key
            // "loadParams"; the loaded data with its bill entry arrives in onSuccess.
            base.Invoke<Carpa.Collections.IHashObject>("LoadBillData", 
                new Carpa.Collections.HashObject(new string[]{  "loadParams" }, new object[] { loadParams}), onSuccess, null);
        }
        /// <summary>
        /// Returning form of LoadBillData. It differs from the callback overload only in returning
        /// the IHashObject directly.
        /// </summary>
        public Carpa.Collections.IHashObject LoadBillData(Carpa.Collections.IHashObject loadParams)
        {
            return base.Invoke<Carpa.Collections.IHashObject>("LoadBillData", 
                new Carpa.Collections.HashObject(new string[]{  "loadParams" }, new object[] { loadParams}));
		}

        /// <summary>
		/// 删除单据 
        /// </summary>
        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>result</term>
        ///     <description>返回结果</description>
        ///     </item>
        /// </list>
        /// </param>
        public void DeleteBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Sends ABillParams under "ABillParams" to DeleteBill on the sale-back service. The
            // result entry comes back through onSuccess.
            base.Invoke<Carpa.Collections.IHashObject>("DeleteBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}), onSuccess, null);
        }
        /// <summary>
        /// Returning form of DeleteBill, built from the same one-key HashObject.
        /// </summary>
        public Carpa.Collections.IHashObject DeleteBill(Carpa.Collections.IHashObject ABillParams)
        {
            return base.Invoke<Carpa.Collections.IHashObject>("DeleteBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}));
		}

        /// <summary>
		/// 审核单据
        /// </summary>
        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>result</term>
        ///     <description>返回结果</description>
        ///     </item>
        /// </list>
        /// </param>
        public void AuditingBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Callback form of AuditingBill for this service path.
            base.Invoke<Carpa.Collections.IHashObject>("AuditingBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}), onSuccess, null);
        }
        /// <summary>
        /// Returning form of AuditingBill; the IHashObject from Invoke is returned as is.
        /// </summary>
        public Carpa.Collections.IHashObject AuditingBill(Carpa.Collections.IHashObject ABillParams)
        {
            return base.Invoke<Carpa.Collections.IHashObject>("AuditingBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}));
		}

        /// <summary>
		/// 保存单据
        /// </summary>
        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>result</term>
        ///     <description>返回结果</description>
        ///     </item>
        /// </list>
        /// </param>
        public void SaveBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Forwards the bill parameters to SaveBill. Only the endpoint differs from the allot
            // proxy's SaveBill.
            base.Invoke<Carpa.Collections.IHashObject>("SaveBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}), onSuccess, null);
        }
        /// <summary>
        /// Returning form of SaveBill.
        /// </summary>
        public Carpa.Collections.IHashObject SaveBill(Carpa.Collections.IHashObject ABillParams)
        {
            return base.Invoke<Carpa.Collections.IHashObject>("SaveBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}));
		}

        /// <summary>
		/// 检查单据
        /// </summary>
        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>result</term>
        ///     <description>返回结果</description>
        ///     </item>
        /// </list>
        /// </param>
        public void CheckBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Callback form of CheckBill; the result entry is delivered to onSuccess.
            base.Invoke<Carpa.Collections.IHashObject>("CheckBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}), onSuccess, null);
        }
        /// <summary>
        /// Returning form of CheckBill, same request as the callback overload.
        /// </summary>
        public Carpa.Collections.IHashObject CheckBill(Carpa.Collections.IHashObject ABillParams)
        {
            return base.Invoke<Carpa.Collections.IHashObject>("CheckBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}));
		}
    }

    /// <summary>
    /// 电子 提成结算单 管理服务代理
    /// </summary>
    public class BillCommissionSettleManageServiceProxy : CommonServer.Bills.BillsManage.Proxy.BillManageServiceProxy
    {
        /// <summary>
        /// Uses the same five-operation layout, bound to a path ending in
        /// BillCommissionSettleManageService. Every request from this class goes to that path.
        /// </summary>
        public BillCommissionSettleManageServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillsManage.SaleManage.BillCommissionSettleManageService.ajax")
        {
		}

        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>bill</term>
        ///     <description>加载后的 档案</description>
        ///     </item>
        /// </list>
        /// </param>
        public void LoadBillData(Carpa.Collections.IHashObject loadParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Sends loadParams under "loadParams" to LoadBillData; the loaded bill arrives in
            // onSuccess.
            base.Invoke<Carpa.Collections.IHashObject>("LoadBillData", 
                new Carpa.Collections.HashObject(new string[]{  "loadParams" }, new object[] { loadParams}), onSuccess, null);
        }
        /// <summary>
        /// Returning form of LoadBillData for the commission-settle path.
        /// </summary>
        public Carpa.Collections.IHashObject LoadBillData(Carpa.Collections.IHashObject loadParams)
        {
            return base.Invoke<Carpa.Collections.IHashObject>("LoadBillData", 
                new Carpa.Collections.HashObject(new string[]{  "loadParams" }, new object[] { loadParams}));
		}

        /// <summary>
		/// 删除单据 
        /// </summary>
        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>result</term>
        ///     <description>返回结果</description>
        ///     </item>
        /// </list>
        /// </param>
        public void DeleteBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Callback form of DeleteBill, keyed "ABillParams".
            base.Invoke<Carpa.Collections.IHashObject>("DeleteBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}), onSuccess, null);
        }
        /// <summary>
        /// Returning form of DeleteBill.
        /// </summary>
        public Carpa.Collections.IHashObject DeleteBill(Carpa.Collections.IHashObject ABillParams)
        {
            return base.Invoke<Carpa.Collections.IHashObject>("DeleteBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}));
		}

        /// <summary>
		/// 审核单据
        /// </summary>
        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>result</term>
        ///     <description>返回结果</description>
        ///     </item>
        /// </list>
        /// </param>
        public void AuditingBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Callback form of AuditingBill for this service.
            base.Invoke<Carpa.Collections.IHashObject>("AuditingBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}), onSuccess, null);
        }
        /// <summary>
        /// Returning form of AuditingBill.
        /// </summary>
        public Carpa.Collections.IHashObject AuditingBill(Carpa.Collections.IHashObject ABillParams)
        {
            return base.Invoke<Carpa.Collections.IHashObject>("AuditingBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}));
		}

        /// <summary>
		/// 保存单据
        /// </summary>
        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>result</term>
        ///     <description>返回结果</description>
        ///     </item>
        /// </list>
        /// </param>
        public void SaveBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Callback form of SaveBill; ABillParams is passed through untouched.
            base.Invoke<Carpa.Collections.IHashObject>("SaveBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}), onSuccess, null);
        }
        /// <summary>
        /// Returning form of SaveBill.
        /// </summary>
        public Carpa.Collections.IHashObject SaveBill(Carpa.Collections.IHashObject ABillParams)
        {
            return base.Invoke<Carpa.Collections.IHashObject>("SaveBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}));
		}

        /// <summary>
		/// 检查单据
        /// </summary>
        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>result</term>
        ///     <description>返回结果</description>
        ///     </item>
        /// </list>
        /// </param>
        public void CheckBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Callback form of CheckBill.
            base.Invoke<Carpa.Collections.IHashObject>("CheckBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}), onSuccess, null);
        }
        /// <summary>
        /// Returning form of CheckBill.
        /// </summary>
        public Carpa.Collections.IHashObject CheckBill(Carpa.Collections.IHashObject ABillParams)
        {
            return base.Invoke<Carpa.Collections.IHashObject>("CheckBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}));
		}
    }
}
namespace CommonServer.Bills.BillsManage.BuyManage.Proxy
{
   
    /// <summary>
    /// 电子 采购验收单 管理服务代理
    /// </summary>
    public class BillBuySendCheckManageServiceProxy : CommonServer.Bills.BillsManage.Proxy.BillManageServiceProxy
    {
        /// <summary>
        /// Bound to a path ending in BillBuySendCheckManageService. This class declares only load,
        /// delete, save and check wrappers, and no AuditingBill of its own, unlike the other three
        /// bill proxies in this namespace group.
        /// </summary>
        public BillBuySendCheckManageServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillsManage.BuyManage.BillBuySendCheckManageService.ajax")
        {
		}

        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>bill</term>
        ///     <description>加载后的 档案</description>
        ///     </item>
        /// </list>
        /// </param>
        public void LoadBillData(Carpa.Collections.IHashObject loadParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Sends loadParams under "loadParams" to LoadBillData; the bill entry arrives in
            // onSuccess.
            base.Invoke<Carpa.Collections.IHashObject>("LoadBillData", 
                new Carpa.Collections.HashObject(new string[]{  "loadParams" }, new object[] { loadParams}), onSuccess, null);
        }
        /// <summary>
        /// Returning form of LoadBillData.
        /// </summary>
        public Carpa.Collections.IHashObject LoadBillData(Carpa.Collections.IHashObject loadParams)
        {
            return base.Invoke<Carpa.Collections.IHashObject>("LoadBillData", 
                new Carpa.Collections.HashObject(new string[]{  "loadParams" }, new object[] { loadParams}));
		}

        /// <summary>
		/// 删除单据 
        /// </summary>
        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>result</term>
        ///     <description>返回结果</description>
        ///     </item>
        /// </list>
        /// </param>
        public void DeleteBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Callback form of DeleteBill, with ABillParams under its literal key.
            base.Invoke<Carpa.Collections.IHashObject>("DeleteBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}), onSuccess, null);
        }
        /// <summary>
        /// Returning form of DeleteBill.
        /// </summary>
        public Carpa.Collections.IHashObject DeleteBill(Carpa.Collections.IHashObject ABillParams)
        {
            return base.Invoke<Carpa.Collections.IHashObject>("DeleteBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}));
		}
        /// <summary>
		/// 保存单据
        /// </summary>
        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>result</term>
        ///     <description>返回结果</description>
        ///     </item>
        /// </list>
        /// </param>
        public void SaveBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Callback form of SaveBill for the purchase check service.
            base.Invoke<Carpa.Collections.IHashObject>("SaveBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}), onSuccess, null);
        }
        /// <summary>
        /// Returning form of SaveBill.
        /// </summary>
        public Carpa.Collections.IHashObject SaveBill(Carpa.Collections.IHashObject ABillParams)
        {
            return base.Invoke<Carpa.Collections.IHashObject>("SaveBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}));
		}

        /// <summary>
		/// 检查单据
        /// </summary>
        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>result</term>
        ///     <description>返回结果</description>
        ///     </item>
        /// </list>
        /// </param>
        public void CheckBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Callback form of CheckBill.
            base.Invoke<Carpa.Collections.IHashObject>("CheckBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}), onSuccess, null);
        }
        /// <summary>
        /// Returning form of CheckBill, same request as the callback overload.
        /// </summary>
        public Carpa.Collections.IHashObject CheckBill(Carpa.Collections.IHashObject ABillParams)
        {
            return base.Invoke<Carpa.Collections.IHashObject>("CheckBill", 
                new Carpa.Collections.HashObject(new string[]{  "ABillParams" }, new object[] { ABillParams}));
		}
    }
}
namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy
{
   
    /// <summary>
    /// 销售单销售出库的服务器端代理
    /// </summary>
    public class SelectBillSaleServiceProxy : CommonServer.Bills.BillByVchTypeSelecor.Proxy.BaseBillSelectorServiceProxy
    {
        /// <summary>
        /// Derives from BaseBillSelectorServiceProxy instead of the bill-manage base. It points at
        /// a path ending in SelectBillSaleService, so GetDetail requests go there.
        /// </summary>
        public SelectBillSaleServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillByVchTypeSelecor.SelectBillSaleService.ajax")
        {
		}

        /// <summary>
        /// 根据当前选中的销售单明细获取源单信息
        /// </summary>
        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="System.Collections.IList"/>参数。
        /// </param>
        public void GetDetail(Carpa.Collections.IHashObject queryParams, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // Sends queryParams under "queryParams" and asks Invoke for an IList rather than an
            // IHashObject. onSuccess therefore receives a list, not a keyed object.
            base.Invoke<System.Collections.IList>("GetDetail", 
                new Carpa.Collections.HashObject(new string[]{  "queryParams" }, new object[] { queryParams}), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetDetail; it yields the IList directly from Invoke.
        /// </summary>
        public System.Collections.IList GetDetail(Carpa.Collections.IHashObject queryParams)
        {
            return base.Invoke<System.Collections.IList>("GetDetail", 
                new Carpa.Collections.HashObject(new string[]{  "queryParams" }, new object[] { queryParams}));
		}
    }
}
namespace CommonServer.BillAttach.Proxy
{
   
    /// <summary>
    /// 附件 服务器代理
    /// </summary>
    public class BasicTypeAttachServiceProxy : Carpa.Net.PageServiceProxy
    {
        /// <summary>
        /// Derives straight from Carpa.Net.PageServiceProxy, not from a bill base class. Only the
        /// methods declared here are added on top of it.
        /// </summary>
        public BasicTypeAttachServiceProxy()
            : base("CommonServer/CommonServer.BillAttach.BasicTypeAttachService.ajax")
        {
		}

        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="System.Collections.IList"/>参数。
        /// </param>
        public void GetAttachs(Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // Only a callback form exists. Callers must take the IList of attachments in
            // onSuccess, since there is no returning overload to call instead.
            base.Invoke<System.Collections.IList>("GetAttachs", 
                new Carpa.Collections.HashObject(new string[]{  "param" }, new object[] { param}), onSuccess, null);
        }
        /// <summary>
        /// Uses the non-generic Invoke and handler, so onSuccess receives no result value. The int
        /// id is boxed into the object array under the key "id".
        /// </summary>
        public void DeleteAttach(int id, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
        {
            base.Invoke("DeleteAttach", 
                new Carpa.Collections.HashObject(new string[]{  "id" }, new object[] { id}), onSuccess, null);
        }
        /// <summary>
        /// Looks up the attachment by its int id and returns an IHashObject through onSuccess. The
        /// method name string must stay spelled exactly as written, because it is what the server
        /// matches on.
        /// </summary>
        public void GetAttchDataLength(int id, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            base.Invoke<Carpa.Collections.IHashObject>("GetAttchDataLength", 
                new Carpa.Collections.HashObject(new string[]{  "id" }, new object[] { id}), onSuccess, null);
        }
        /// <summary>
        /// Reads a slice of attachment data identified by name rather than by id. The key array and
        /// the value array pair up by position; for example, ("a", 4096, 1024) sends name="a",
        /// index=4096, length=1024. Reordering one array but not the other would swap the values'
        /// meaning. index is a long, so offsets above 2,147,483,647 can be sent, while length stays
        /// within int.
        /// </summary>
        public void GetAttchData(string name, long index, int length, Carpa.Net.WebServiceSucceedEventHandler<byte[]> onSuccess)
        {
            base.Invoke<byte[]>("GetAttchData", 
                new Carpa.Collections.HashObject(new string[]{  "name",  "index",  "length" }, new object[] { name, index, length}), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetAttchData. It sends the same three keys in the same order and hands
        /// the byte[] from Invoke straight back.
        /// </summary>
        public byte[] GetAttchData(string name, long index, int length)
        {
            return base.Invoke<byte[]>("GetAttchData", 
                new Carpa.Collections.HashObject(new string[]{  "name",  "index",  "length" }, new object[] { name, index, length}));
        }
        /// <summary>
        /// Sends the int id and receives a string, not a byte array, through onSuccess. There is no
        /// returning overload.
        /// </summary>
        public void GetBinaryData(int id, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
        {
            base.Invoke<string>("GetBinaryData", 
                new Carpa.Collections.HashObject(new string[]{  "id" }, new object[] { id}), onSuccess, null);
		}
    }
}
namespace CommonServer.BaseTypeInfo.Proxy
{
	
	/// <summary>
	/// 序列号输入服务端接口
	/// </summary>
	public class SerialNumInputServiceProxy : Carpa.Net.PageServiceProxy
	{
        /// <summary>
        /// Serial-number input proxy built directly on PageServiceProxy, addressed by a path ending
        /// in SerialNumInputService.
        /// </summary>
        public SerialNumInputServiceProxy()
            : base("CommonServer/CommonServer.BaseTypeInfo.SerialNumInputService.ajax")
        {
        }

        /// <summary>
        /// Takes no arguments, yet still passes an empty HashObject, because Invoke always receives
        /// a parameter collection. The string result arrives in onSuccess.
        /// </summary>
        public void GetSelectedIndex(Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
        {
            base.Invoke<string>("GetSelectedIndex",
                new Carpa.Collections.HashObject(), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetSelectedIndex, sending the same empty HashObject.
        /// </summary>
        public string GetSelectedIndex()
        {
            return base.Invoke<string>("GetSelectedIndex",
                new Carpa.Collections.HashObject());
        }

        /// <summary>
        /// 根据序列号产生规则的ID获取该规则的详细内容
        /// </summary>
        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>snrulesTable</term>
        ///     <description>加载后的 系统序列号产生规则 数据表</description>
        ///     </item>
        /// </list>
        /// </param>
        public void GetSnRulesById(int id, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Sends the rule id under "id". The IHashObject delivered to onSuccess carries the
            // rules data under snrulesTable.
            base.Invoke<Carpa.Collections.IHashObject>("GetSnRulesById",
                new Carpa.Collections.HashObject(new string[] { "id" }, new object[] { id }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetSnRulesById, with the same one-key request.
        /// </summary>
        public Carpa.Collections.IHashObject GetSnRulesById(int id)
        {
            return base.Invoke<Carpa.Collections.IHashObject>("GetSnRulesById",
                new Carpa.Collections.HashObject(new string[] { "id" }, new object[] { id }));
        }

        /// <summary>
        /// 根据序列号产生规则类型获取该类型的商品库存序列号表最大值
        /// </summary>
        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="int"/>参数，表示商品库存序列号表最大值。
        /// </param>
        public void GetMaxNoBySnLex(int snlex, Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess)
        {
            // Sends snlex under the lowercase key "snlex" and asks Invoke for an int. The maximum
            // value arrives in onSuccess.
            base.Invoke<int>("GetMaxNoBySnLex",
                new Carpa.Collections.HashObject(new string[] { "snlex" }, new object[] { snlex }), onSuccess, null);
        }
        /// <summary>
        /// Returning form of GetMaxNoBySnLex; the int from Invoke is returned directly.
        /// </summary>
        public int GetMaxNoBySnLex(int snlex)
        {
            return base.Invoke<int>("GetMaxNoBySnLex",
                new Carpa.Collections.HashObject(new string[] { "snlex" }, new object[] { snlex }));
        }

        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>snnumber</term>
        ///     </item>
        /// </list>
        /// </param>
        public void BatchGenerateSN(int maxNo, string snFormat, int qty, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Sends maxNo, snFormat and qty in that order, each key paired by position with its
            // value. The generated numbers come back under snnumber. Only a callback form exists.
            base.Invoke<Carpa.Collections.IHashObject>("BatchGenerateSN",
                new Carpa.Collections.HashObject(new string[] { "maxNo", "snFormat", "qty" }, new object[] { maxNo, snFormat, qty }), onSuccess, null);
        }

        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>result</term>
        ///     </item>
        /// </list>
        /// </param>
        public void SaveGoodsStockSn(string ptypeid, string xml1, string xml2, int yearMaxNo, int monthMaxNo, int dayMaxNo, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Passes six values under six keys: the product id, two XML strings, and the year,
            // month and day maxima as ints. Keys and values pair by position, so both arrays must
            // keep the same order. The result entry comes back through onSuccess.
            base.Invoke<Carpa.Collections.IHashObject>("SaveGoodsStockSn",
                new Carpa.Collections.HashObject(new string[] { "ptypeid", "xml1", "xml2", "yearMaxNo", "monthMaxNo", "dayMaxNo" }, new object[] { ptypeid, xml1, xml2, yearMaxNo, monthMaxNo, dayMaxNo }), onSuccess, null);
        }
    }
}
namespace CommonServer.BaseTypeInfo.Proxy
{
   
    /// <summary>
    /// 库存位置管理服务端接口
    /// </summary>
    public class KtypeInfoServiceProxy : CommonServer.BaseTypeInfo.Proxy.BaseSimpleTypeInfoServiceProxy
    {
        /// <summary>
        /// Storage-location proxy built on BaseSimpleTypeInfoServiceProxy and bound to a path
        /// ending in KtypeInfoService.
        /// </summary>
        public KtypeInfoServiceProxy()
            : base("CommonServer/CommonServer.BaseTypeInfo.KtypeInfoService.ajax")
        {
		}

        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数，其中各属性如下：
        /// <list type="bullet">
        ///     <item>
        ///     <term>result</term>
        ///     </item>
        /// </list>
        /// </param>
        public void Ktype(string typeid, string parid, string usercode, string fullName, string name, string namepy, string comment, bool deleted, bool isAdd, bool bPosition, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Packs ten arguments into one HashObject, with the three bools boxed alongside the
            // strings. Position decides which key each value gets: deleted is eighth, isAdd ninth
            // and bPosition tenth. Adding a parameter means inserting its key and its value at the
            // same index in both arrays.
            base.Invoke<Carpa.Collections.IHashObject>("Ktype",
                new Carpa.Collections.HashObject(new string[] { "typeid", "parid", "usercode", "fullName", "name", "namepy", "comment", "deleted", "isAdd", "bPosition" }, new object[] { typeid, parid, usercode, fullName, name, namepy, comment, deleted, isAdd, bPosition }), onSuccess, null);
        }

        /// <summary>
        /// 判断库存位置是否已在在货位档案中应用
        /// </summary>
        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="bool"/>参数。
        /// </param>
        public void IsUsedInPosition(string typeid, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // Sends typeid under "typeid" and asks Invoke for a bool. That bool is handed to
            // onSuccess.
            base.Invoke<bool>("IsUsedInPosition",
                new Carpa.Collections.HashObject(new string[] { "typeid" }, new object[] { typeid }), onSuccess, null);
        }

        /// <summary>
        /// 根据库存位置ID获取库存位置详细信息
        /// </summary>
        /// <param name="onSuccess">调用成功后的回调方法。回调方法带一个<see cref="Carpa.Collections.IHashObject"/>参数。
        /// </param>
        public void GetKtypeInfo(string dtypeid, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // The key here is "dtypeid", not the "typeid" used by IsUsedInPosition and Ktype, so
            // the server receives this id under "dtypeid". The detail record arrives in onSuccess
            // as an IHashObject.
            base.Invoke<Carpa.Collections.IHashObject>("GetKtypeInfo",
                new Carpa.Collections.HashObject(new string[] { "dtypeid" }, new object[] { dtypeid }), onSuccess, null);

        }
        /// <summary>
        /// Returning form of GetKtypeInfo. It sends the same "dtypeid" key and returns the
        /// IHashObject from Invoke.
        /// </summary>
        public Carpa.Collections.IHashObject GetKtypeInfo(string dtypeid)
        {
            return base.Invoke<Carpa.Collections.IHashObject>("GetKtypeInfo",
                new Carpa.Collections.HashObject(new string[] { "dtypeid" }, new object[] { dtypeid }));
        }
    }
}
