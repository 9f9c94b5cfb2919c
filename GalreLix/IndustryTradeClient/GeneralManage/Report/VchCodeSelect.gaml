<?xml version="1.0" encoding="utf-8"?>
<!-- 凭证选择 (IndustryTradeClient.GeneralManage.Report.VchCodeSelectForm / VchCodeSelectAction; opened by its own page; the service gives dataSource) -->
<Form>
  <HiddenField Name="retRecords" />
  <DropDownEdit Name="period" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Button Name="btnViewVoucher" />
  <CheckBox Name="cbkListSelected" />
  <Button Name="btnSelect" />
  <Button Name="btnCancel" />
</Form>
