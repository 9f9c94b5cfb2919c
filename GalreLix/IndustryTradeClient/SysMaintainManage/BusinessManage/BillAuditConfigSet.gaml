<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SysMaintainManage.BusinessManage.BillAuditConfigSetForm / BillAuditConfigSetAction; opened by its own page) -->
<Form>
  <TextEdit Name="txtAuditName" />
  <RadioButton Name="rbAudit1" />
  <RadioButton Name="rbAudit2" />
  <CMXWGrid Name="grid" />
  <DropDownEdit Name="edtFooting" />
  <CMXWGrid Name="grid2">
    <DropDownColumn Name="dropDownColumn1" />
    <XWNumberColumn Name="xWNumberColumn1" />
    <XWNumberColumn Name="xWNumberColumn2" />
  </CMXWGrid>
  <MemoEdit Name="mPrompt" />
  <Button Name="btnSet" />
  <Button Name="btnClose" />
</Form>
