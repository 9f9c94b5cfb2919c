<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.CommonBox.InputAssistantItemsForm / InputAssistantItemsAction -->
<Form>
  <HPanel Name="cbpEmployee" />
  <CMXWSelectorEdit Name="edtEmployee" />
  <VPanel Name="cbpDepartment" />
  <CMXWSelectorEdit Name="edtDepartment" />
  <VPanel Name="cbpCustomer" />
  <CMXWSelectorEdit Name="edtCustomer" />
  <VPanel Name="cbpSupplier" />
  <CMXWSelectorEdit Name="edtSupplier" />
  <VPanel Name="cbpMType" />
  <CMXWSelectorEdit Name="edtMType" />
  <VPanel Name="cbpForeign" />
  <CMXWSelectorEdit Name="edtForeign" />
  <HPanel Name="cbpQty" />
  <TextEdit Name="edtQty" />
  <Label Name="lblUnit" />
  <TextEdit Name="edtPrice" />
  <TextEdit Name="edtTotal" />
  <RadioButtonList Name="rdbDebit" />
  <HPanel Name="cbpJType" />
  <CMXWSelectorEdit Name="edtJType" />
  <TextEdit Name="edtBillNo" />
  <DateEdit Name="dtpJDate" />
  <Button Name="__button1" />
  <Button Name="__button2" />
</Form>
