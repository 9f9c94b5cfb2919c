<?xml version="1.0" encoding="utf-8"?>
<!-- 多栏账科目维护 (IndustryTradeClient.FAManage.Report.DlaSonColAtypeForm / DlaSonColAtypeAction; opened by its own page) -->
<Form>
  <Image Name="imgLeft" />
  <XWSelectorEdit Name="sedtAtype" />
  <TextEdit Name="edtAtypeName" />
  <TreeView Name="tvAtypeChilds" />
  <Button Name="btnModify" />
  <Button Name="btnDel" />
  <Button Name="btnOK" />
  <Button Name="btnCancel" />
</Form>
