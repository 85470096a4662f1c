-- Stand-in for the existing Access database that this program upgrades; another application
-- creates it. SQLite DDL for only the tables that Program.cs alters or reads and never creates,
-- with only the columns that it names (ID where it names none).
CREATE TABLE tbl_ERPKindDisbursment (ID INTEGER PRIMARY KEY);
CREATE TABLE View_MainCalculationInfo (FarmerAdhar TEXT(255), SAccNumber TEXT(255), OtherDetails TEXT(255), MobileNo TEXT(255), FTypehnd TEXT(255), PlaceNamehnd TEXT(255));
CREATE TABLE tbl_LoanApplication (ID INTEGER PRIMARY KEY);
CREATE TABLE tbl_LoanApplicationReport (AccountNumber TEXT(255), BeneficiaryName TEXT(255));
CREATE TABLE tbl_ISPRIClaimData (ID INTEGER PRIMARY KEY);
CREATE TABLE tbl_ClaimApplicationReport (ID INTEGER PRIMARY KEY);
