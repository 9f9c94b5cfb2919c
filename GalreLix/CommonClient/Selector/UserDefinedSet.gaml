<?xml version="1.0" encoding="utf-8"?>
<!-- 自定义档案 (CommonClient.Selector.UserDefinedSetForm / UserDefinedSetAction; opened by UserDefinedSetMenu, SelectorIntf, UserDefinedSelector; the service gives dataSource) -->
<Form>
  <HiddenField Name="retRecords" />
  <Button Name="btnSelect" />
  <Button Name="btnAddAbs" />
  <Button Name="btnModifyAbs" />
  <Button Name="btnDeleteAbs" />
  <Button Name="btnRefresh" />
  <Button Name="btnHelp" />
  <CloseButton Name="btnCancel" />
  <CMGridOperationTools Name="GridOperation" />
  <ListBox Name="lbAbsType" />
  <CMImageButton Name="imgAddType" />
  <CMImageButton Name="imgModifyType" />
  <CMImageButton Name="imgDeleteType" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
