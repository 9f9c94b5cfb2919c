<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.BillAttach.BasicTypeAttachForm / BasicTypeAttachAction -->
<Form>
  <CMToolButton Name="btnNew" />
  <CMToolButton Name="btnDel" />
  <CMToolButton Name="btnModify" />
  <CMToolButton Name="__cMToolButton1" />
  <CMToolButton Name="__cMToolButton2" />
  <HiddenField Name="retRecords" />
  <Label Name="lblCondition" />
  <XWGrid Name="MainGrid" />
  <HPanel Name="hPanel1" />
  <Button Name="__button1" />
  <Label Name="lblStatus" />
  <VPanel Name="vPanel1" />
</Form>
