<?xml version="1.0" encoding="utf-8"?>
<!-- 会计初始金额界面 (IndustryTradeClient.FAManage.BusinessManage.IniAssistantListForm / IniAssistantListAction; opened by its own page) -->
<Form>
  <Label Name="fullname" />
  <Label Name="lblForegin" />
  <CMXWGrid Name="grid">
    <TextColumn DataField="yeartotal" />
    <TextColumn DataField="qctotal" />
    <TextColumn DataField="debit00" />
    <TextColumn DataField="lend00" />
    <TextColumn DataField="debitlend" />
    <TextColumn DataField="qty" />
    <TextColumn DataField="wyeartotal" />
    <TextColumn DataField="wqctotal" />
    <TextColumn DataField="wdebit00" />
    <TextColumn DataField="wlend00" />
    <TextColumn DataField="wdebitlend" />
  </CMXWGrid>
  <Button Name="btnHelp" />
  <XWPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <Button Name="btnAdd" />
  <Button Name="btnModify" />
  <Button Name="btnDelete" />
</Form>
