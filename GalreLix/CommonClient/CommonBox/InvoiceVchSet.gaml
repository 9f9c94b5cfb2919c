<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.CommonBox.InvoiceVchSetForm / InvoiceVchSetAction -->
<Form>
  <CMXWGrid Name="grid" />
  <Button Name="btnSelectAll" />
  <Button Name="btnClearAll" />
  <Button Name="btnOK" />
</Form>
