<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.FAManage.Report.SummaryForm / SummaryAction; opened by its own page) -->
<Form>
  <TreeView Name="accountBook" />
  <Button Name="__button1" />
  <Button Name="btnSave" />
  <Button Name="btnDelete" />
  <CheckBox Name="checkBox1" />
  <CheckBox Name="checkBox5" />
  <CheckBox Name="checkBox2" />
  <CheckBox Name="checkBox6" />
  <CheckBox Name="checkBox3" />
  <CheckBox Name="checkBox7" />
  <CheckBox Name="checkBox4" />
  <CheckBox Name="checkBox8" />
  <Button Name="__button2" />
  <Button Name="__button3" />
</Form>
