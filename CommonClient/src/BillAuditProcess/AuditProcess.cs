/*
 * Declares a callback type that receives an AuditRetData result.
 */
using Carpa.Collections;

namespace CommonClient.BillAuditProcess
{
    public delegate void AuditProcessHandler(AuditRetData retData);
}
