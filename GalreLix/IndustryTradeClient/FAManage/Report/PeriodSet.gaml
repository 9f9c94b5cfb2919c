<?xml version="1.0" encoding="utf-8"?>
<!-- 会计期间 (IndustryTradeClient.FAManage.Report.PeriodSetForm / PeriodSetAction; opened by PeriodSetMenu, IniSettleAccountsAction) -->
<Form>
  <DropDownEdit Name="edtMonth" />
  <TreeView Name="tvLeft" />
  <CMXWGrid Name="grid">
    <DateColumn Name="dateColumn1" />
    <DateColumn Name="dateColumn2" />
    <DateColumn DataField="startdate" />
    <DateColumn DataField="enddate" />
  </CMXWGrid>
  <Button Name="btnAdd" />
  <Button Name="btnOK" />
  <PopupMenu Name="popmenu">
    <MenuItem Name="miAdd" />
    <MenuItem Name="miAddPre" />
    <MenuItem Name="miDelete" />
  </PopupMenu>
</Form>
