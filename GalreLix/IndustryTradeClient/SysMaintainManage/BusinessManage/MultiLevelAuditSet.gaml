<?xml version="1.0" encoding="utf-8"?>
<!-- 多级审核设置 (IndustryTradeClient.SysMaintainManage.BusinessManage.MultiLevelAuditSetForm / MultiLevelAuditSetAction; opened by its own page) -->
<Form>
  <TextLabel Name="lblVchType" />
  <TextEdit Name="txtAuditName" />
  <RadioButton Name="rbAudit1" />
  <RadioButton Name="rbAudit2" />
  <RadioButton Name="rbAudit3" />
  <SelectorEdit Name="txtEmployee" />
  <CMXWGrid Name="grid">
    <TextColumn Name="textColumn1" />
  </CMXWGrid>
  <Label Name="lblHint" />
  <Button Name="btnSet" />
  <Button Name="btnClose" />
  <ImageButton Name="ibtn1" />
  <ImageButton Name="ibtn2" />
  <ImageButton Name="ibtn3" />
  <ImageButton Name="ibtn4" />
  <ImageButton Name="ibtn5" />
</Form>
