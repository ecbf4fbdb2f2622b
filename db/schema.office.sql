-- Office-document libraries (SolreNix.DictionaryAccess): the data dictionary that the
-- dictionary components read through the "dictionary" connection: tables, fields, forms
-- (vouchers), their edit and list items, child edit grids, and their translated texts.

CREATE TABLE Config_Sys_Table (
    vTableCode varchar(50) NOT NULL PRIMARY KEY,
    vTableName nvarchar(100) NULL,
    vDisplayField varchar(50) NULL,
    vGroupbyField varchar(50) NULL,
    vModuleID varchar(50) NULL,
    nShowOrder int NULL,
    vParentConnectField varchar(50) NULL,
    vParentField varchar(50) NULL,
    vParentTable varchar(50) NULL,
    vPrimaryKey varchar(50) NULL,
    bView bit NULL,
    nTableType int NULL,
    bDisplay bit NULL,
    bSysTable bit NULL,
    vOrderSql nvarchar(500) NULL,
    vBusinessKey varchar(50) NULL
);

CREATE TABLE Config_Res_Table (
    vTableCode varchar(50) NOT NULL,
    vCulture varchar(10) NOT NULL,
    vTableDesc nvarchar(200) NULL,
    PRIMARY KEY (vTableCode, vCulture)
);

CREATE TABLE Config_Sys_Field (
    vTableCode varchar(50) NOT NULL,
    vFieldCode varchar(50) NOT NULL,
    nFieldType int NULL,
    nFieldLen int NULL,
    nDecLen int NULL,
    bNullFlag bit NULL,
    bSysFlag bit NULL,
    bRefDisplayFlag bit NULL,
    bSchDisplayFlag bit NULL,
    nShowOrder int NULL,
    vDefaultValue nvarchar(200) NULL,
    vReferenceObj varchar(100) NULL,
    PRIMARY KEY (vTableCode, vFieldCode)
);

CREATE TABLE Config_Res_Field (
    vTableCode varchar(50) NOT NULL,
    vFieldCode varchar(50) NOT NULL,
    vCulture varchar(10) NOT NULL,
    vFieldDesc nvarchar(200) NULL,
    PRIMARY KEY (vTableCode, vFieldCode, vCulture)
);

CREATE TABLE Config_Data_VoucherTotal (
    vVoucherID varchar(50) NOT NULL PRIMARY KEY,
    vTableCodes varchar(500) NULL,
    vMainTable varchar(50) NULL,
    vTableConnectSql nvarchar(1000) NULL,
    nShowOrder int NULL,
    nEditItemCols int NULL,
    vChildEditIDs varchar(500) NULL,
    vOrderSql nvarchar(500) NULL
);

CREATE TABLE Config_Res_VoucherTotal (
    vVoucherID varchar(50) NOT NULL,
    vCulture varchar(10) NOT NULL,
    vTotalInfoDesc nvarchar(200) NULL,
    PRIMARY KEY (vVoucherID, vCulture)
);

CREATE TABLE Config_Data_VoucherEditItem (
    vVoucherID varchar(50) NOT NULL,
    vItemCode varchar(50) NOT NULL,
    vTableCode varchar(50) NULL,
    vFieldCode varchar(50) NULL,
    nShowOrder int NULL,
    nItemType int NULL,
    bShow bit NULL,
    bReadOnly bit NULL,
    bNullable bit NULL,
    bAutoPostBack bit NULL,
    nRows int NULL,
    nCols int NULL,
    vInitValue nvarchar(200) NULL,
    vRefRangeSql nvarchar(1000) NULL,
    vRegularExpress nvarchar(500) NULL,
    PRIMARY KEY (vVoucherID, vItemCode)
);

CREATE TABLE Config_Data_VoucherListItem (
    vVoucherID varchar(50) NOT NULL,
    vItemCode varchar(50) NOT NULL,
    vTableCode varchar(50) NULL,
    vFieldCode varchar(50) NULL,
    nShowOrder int NULL,
    nItemType int NULL,
    nWidth int NULL,
    nArrangeType int NULL,
    bShow bit NULL,
    bField bit NULL,
    bSchDisplayFlag bit NULL,
    vNavigateUrl nvarchar(500) NULL,
    vNavigateUrlFields varchar(500) NULL,
    PRIMARY KEY (vVoucherID, vItemCode)
);

CREATE TABLE Config_Data_ChildEditTotal (
    vChildEditID varchar(50) NOT NULL PRIMARY KEY,
    vTableCode varchar(50) NULL,
    vBusySelectField varchar(50) NULL,
    vBusySelectFieldStyle varchar(50) NULL,
    nBusySelectType int NULL,
    vOrderSql nvarchar(500) NULL,
    vRefRangeSQL nvarchar(1000) NULL
);

CREATE TABLE Config_Res_ChildEditTotal (
    vChildEditID varchar(50) NOT NULL,
    vCulture varchar(10) NOT NULL,
    vChildEditDesc nvarchar(200) NULL,
    PRIMARY KEY (vChildEditID, vCulture)
);

CREATE TABLE Config_Data_ChildEditItem (
    vChildEditID varchar(50) NOT NULL,
    vFieldCode varchar(50) NOT NULL,
    nShowOrder int NULL,
    nItemType int NULL,
    nWidth int NULL,
    nArrangeType int NULL,
    bShow bit NULL,
    bReadOnly bit NULL,
    bNullable bit NULL,
    bAutoPostBack bit NULL,
    vSelectRangeSQL nvarchar(1000) NULL,
    vRegularExpress nvarchar(500) NULL,
    PRIMARY KEY (vChildEditID, vFieldCode)
);

CREATE TABLE Config_Res_RegexError (
    vCheckID varchar(50) NOT NULL,
    vItemCode varchar(50) NOT NULL,
    vCulture varchar(10) NOT NULL,
    vErrorDesc nvarchar(500) NULL,
    PRIMARY KEY (vCheckID, vItemCode, vCulture)
);

CREATE TABLE Config_Res_System (
    vPageUrl varchar(200) NOT NULL,
    vStringKey varchar(100) NOT NULL,
    vCulture varchar(10) NOT NULL,
    vDesc nvarchar(500) NULL,
    PRIMARY KEY (vPageUrl, vStringKey, vCulture)
);
