<?xml version="1.0" encoding="utf-8"?>
<!-- 反记账 (IndustryTradeClient.FAManage.BusinessManage.RecordationAccountForm / RecordationAccountAction; opened by RecordationAccountMenu) -->
<Form>
  <Image Name="imgLeft" />
  <VPanel Name="pnl0" />
  <Label Name="lblRecord" />
  <VPanel Name="pnl1" />
  <CMXWGrid Name="grdMain" />
  <VPanel Name="pnl2" />
  <DateEdit Name="edtBeginDate" />
  <DateEdit Name="edtEndDate" />
  <DropDownEdit Name="cmbVoucherType" />
  <NumberEdit Name="edtBeginNo" />
  <NumberEdit Name="edtEndNo" />
  <Label Name="lblVoucherTypeInfo" />
  <VPanel Name="pnl3" />
  <Label Name="lblTotalNum" />
  <Label Name="lblSuccessNum" />
  <Button Name="btnCallVoucher" />
  <Button Name="btnPreStep" />
  <Button Name="btnNextStep" />
  <Button Name="btnOK" />
</Form>
