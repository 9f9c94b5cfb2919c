<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.BillAttach.BillAttachsForm / BillAttachsAction -->
<Form>
  <CMToolButton Name="__cMToolButton1" />
  <CMToolButton Name="__cMToolButton2" />
  <CMToolButton Name="__cMToolButton3" />
  <CMToolButton Name="__cMToolButton4" />
  <CMToolButton Name="__cMToolButton5" />
  <HiddenField Name="retRecords" />
  <Label Name="lblCondition" />
  <XWGrid Name="MainGrid" />
  <HPanel Name="hPanel1" />
  <Button Name="__button1" />
  <Label Name="lblStatus" />
  <VPanel Name="vPanel1" />
</Form>
