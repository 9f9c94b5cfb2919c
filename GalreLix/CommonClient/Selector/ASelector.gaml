<?xml version="1.0" encoding="utf-8"?>
<!-- 满足各种条件的科目选择窗体 (CommonClient.Selector.ASelectorForm / ASelectorAction; opened by SelectorIntf, ATypeSelector, ATypeColumnSelector; the service gives atypeParam) -->
<Form>
  <HiddenField Name="atypeParam" Value="${atypeParam}" />
  <HiddenField Name="retRecords" />
  <TreeView Name="trleft" />
  <VPanel Name="pnlFilter" />
  <CheckBox Name="chemployee" />
  <CheckBox Name="chprovider" />
  <CheckBox Name="chclient" />
  <CheckBox Name="chdepartment" />
  <CheckBox Name="chitem" />
  <CheckBox Name="chqty" />
  <CheckBox Name="chwb" />
  <CheckBox Name="getdetail" />
  <Button Name="btnfilter" />
  <Button Name="btnPre" />
  <Button Name="btnNext" />
  <Button Name="btnCom" />
  <Button Name="btnAddS" />
  <Button Name="btnAddN" />
  <Button Name="btnOK" />
</Form>
