<?xml version="1.0" encoding="utf-8"?>
<!-- 存货选择器 (CommonClient.Selector.PSelectorForm / PSelectorAction; PSelectorService gives queryParams) -->
<Form Title="存货">
  <HiddenField Name="retRecords" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <HPanel Name="pnlPathPlaceHolder" />
  <Label Name="lblClassPath" />
  <CheckBox Name="chkCrossSelect" />
  <DropDownEdit Name="edtFilterByQty" />
  <Label Name="lblFilterPlaceHolder" />
  <HPanel Name="pnlPlaceHolder" />
  <CheckBox Name="chkMatch" />
  <SelectorEdit Name="edtFilter" />
  <TreeView Name="BaseInfoTree" />
  <CheckBox Name="chkExpandAll" />
  <CMXWGrid Name="grid" TypeIdField="ptypeid">
    <MultiSelectColumn Name="multiSelectColumn1" DataField="checked" />
    <XWBaseInfoColumn DataField="ptypeid" TypeName="ptype" />
  </CMXWGrid>
  <ImageButton Name="btnImage" />
  <CMXWGrid Name="gridSelect" TypeIdField="ptypeid">
    <TextColumn DataField="pusercode" />
    <TextColumn DataField="pfullname" />
  </CMXWGrid>
  <Button Name="btnSelect" />
  <Button Name="btnSelectAll" />
  <Button Name="btnAdd" />
  <Button Name="btnCustomNumber" />
  <Button Name="btnPreLevel" />
  <Button Name="btnExit" />
</Form>
