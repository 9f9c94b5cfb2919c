<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.FAManage.Report.DlanModSonColForm / DlanModSonColAction; opened by its own page) -->
<Form />
