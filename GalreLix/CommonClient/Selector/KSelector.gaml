<?xml version="1.0" encoding="utf-8"?>
<!-- 仓库选择器 (CommonClient.Selector.KSelectorForm / KSelectorAction; KSelectorService gives queryParams) -->
<Form Title="仓库">
  <HiddenField Name="retRecords" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <Label Name="lblClassPath" />
  <CheckBox Name="chkMatch" />
  <SelectorEdit Name="edtFilter" />
  <TreeView Name="BaseInfoTree" />
  <CheckBox Name="chkExpandAll" />
  <CMXWGrid Name="grid" TypeIdField="ktypeid">
    <MultiSelectColumn DataField="checked" />
    <XWBaseInfoColumn DataField="ktypeid" TypeName="stock" />
  </CMXWGrid>
  <Button Name="btnSelect" />
  <Button Name="btnSelectAll" />
  <Button Name="btnAdd" />
  <Button Name="btnPreLevel" />
  <Button Name="btnExit" />
</Form>
