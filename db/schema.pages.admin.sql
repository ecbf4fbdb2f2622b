-- The admin pages (roles and functions, news, ads, logs and reports, messages): the columns and
-- views that those pages read.

-- Messages to user levels and the users who deleted a message (MessageManage/MessageList).
ALTER TABLE Message ADD UserLevelIDList nvarchar(max) NULL;
ALTER TABLE Message ADD DeleteList nvarchar(max) NULL;
GO

-- The ad type that an ad column belongs to (SystemManage/ADTypeList).
ALTER TABLE EU_AdColumn ADD Ad_TypeID int NULL;
GO

-- Messages with their author's login name (MessageManage/Message, MessageList).
CREATE VIEW MessageView AS
    SELECT m.*, u.UserName AS Author
    FROM Message m LEFT JOIN Users u ON u.ID = m.UserID;
GO

-- News categories (NewsCategory.aspx).
CREATE VIEW NewsCategoryView AS
    SELECT * FROM NewsCategory;
GO

-- A function's description and whether its menu shows (FuncRoleManage/FunctionList).
ALTER TABLE Functions ADD Description nvarchar(500) NULL;
ALTER TABLE Functions ADD IsDisplay int NULL DEFAULT 1;
GO

-- Users' feedback that News/NewsList marks as read.
CREATE TABLE [Userfeedback] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Isread] int NULL DEFAULT 0
);
GO

-- Where a login IP is (MMLogs/UserReport's login report).
CREATE TABLE [UserLoginIPAddress] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IP] nvarchar(50) NULL,
    [Address] nvarchar(500) NULL
);
GO
