<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Dog.CertInfoForm / CertInfoAction; opened by its own page) -->
<Form />
