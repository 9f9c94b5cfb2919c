<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Selector.SelectPriceCWForm / SelectPriceCWAction; opened by its own page) -->
<Form />
