<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Bills.SerialNumber.SerialSelectForm / SerialSelectAction; opened by its own page; the service gives dataSource) -->
<Form>
  <HiddenField Name="retRecords" />
  <CMToolButton Name="btnPitch" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <TextEdit Name="txtKCode" />
  <TextEdit Name="txtBlockNo" />
  <TextEdit Name="txtQty" />
  <TextEdit Name="txtSelect" />
  <Button Name="btnQuery" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <MultiSelectColumn Name="multiSelectColumn1" />
  </CMXWGrid>
  <Label Name="lblStatus" />
</Form>
