<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.AutoPopup.AuditCenterForm / AuditCenterAction -->
<Form>
  <HiddenField Name="queryParams" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnAudit" />
  <CMToolButton Name="btnView" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CheckBox Name="ckbAuto" />
  <HBlock Name="hbCon" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <TreeView Name="tvList" />
  <CMXWGrid Name="grid">
    <MultiSelectColumn Name="__卍grid卍multiSelectColumn1" />
  </CMXWGrid>
  <CMXWGrid Name="DetailGrid" />
</Form>
