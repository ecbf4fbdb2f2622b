-- The user, level, score, recharge, payment and sign-in pages: views that those pages read.

-- The registration codes of FlexPaper/RegCode.aspx (filtered by CardNo, UserName, UseDate and Status).
CREATE VIEW RegCodeView AS
    SELECT * FROM RegCode;
GO

-- The user types and identities of FlexPaper/UserTypeList.aspx.
CREATE VIEW UserTypeView AS
    SELECT * FROM UserType;
GO

-- The user's company on UserManage/UserDefault.aspx.
CREATE VIEW CompanyView AS
    SELECT * FROM Company;
GO
