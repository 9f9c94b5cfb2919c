<?xml version="1.0" encoding="utf-8"?>
<!-- 银行/现金日记账服务 (IndustryTradeClient.GeneralManage.Report.BankWaterAccountAddForm / BankWaterAccountAddAction; opened by its own page) -->
<Form>
  <CheckBox Name="chkCreateVoucher" />
  <DateEdit Name="date" />
  <SpinEdit Name="serialNo" />
  <XWSelectorEdit Name="summary" />
  <DropDownEdit Name="period" />
  <SelectorEdit Name="vchcode" />
  <DropDownEdit Name="deVoucherType" />
  <TextEdit Name="otheratypeid" />
  <XWSelectorEdit Name="edtSelectAtype" />
  <XWSelectorEdit Name="etype" />
  <XWSelectorEdit Name="jtype" />
  <TextEdit Name="settlementno" />
  <NumberEdit Name="debittotal" />
  <NumberEdit Name="lendtotal" />
  <TextEdit Name="edtComment" />
  <CheckBox Name="cbklxsr" />
  <Button Name="btnOK" />
  <CancelButton Name="btnCancel" />
</Form>
