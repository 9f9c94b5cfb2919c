<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.FAManage.Report.SelectAtypeAccountForm / SelectAtypeAccountAction; opened by its own page) -->
<Form>
  <TabList Name="pgMain" />
  <TreeView Name="tvAtype" />
  <Button Name="btnOK" />
</Form>
