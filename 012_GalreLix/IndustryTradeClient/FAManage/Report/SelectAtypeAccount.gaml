<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.FAManage.Report.SelectAtypeAccountForm / SelectAtypeAccountAction; opened by SelectAtypeAccountAction) -->
<Form>
  <TabList Name="pgMain" />
  <TreeView Name="tvAtype" />
  <Button Name="btnOK" />
</Form>
