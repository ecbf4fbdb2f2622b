-- Rows a fresh site needs (LogicLayer): roles, the default user level, the admin menu (Functions, ParentID 1 is
-- the first level) with the administrators' rights to it, the site's project and its shared mailbox (ProjectID 0),
-- which sends by SMTP to this machine.

SET IDENTITY_INSERT Role ON;
INSERT INTO Role (ID, RoleName, Flag) VALUES (1, N'普通用户', 0);
INSERT INTO Role (ID, RoleName, Flag) VALUES (9, N'管理员', 0);
SET IDENTITY_INSERT Role OFF;

SET IDENTITY_INSERT UsersLevel ON;
INSERT INTO UsersLevel (ID, Name, Description, VipLevel, Score, ScorePrice, DownLoadCount, UpLoadCount, Flag, CreateTime)
VALUES (1, N'普通用户', N'注册用户的默认级别', 0, 0, 0, 0, 0, 0, getdate());
SET IDENTITY_INSERT UsersLevel OFF;

SET IDENTITY_INSERT Functions ON;
INSERT INTO Functions (FunctionID, FunctionName, URL, ParentID, OrderID) VALUES (1, N'后台管理', N'', 0, 0);
INSERT INTO Functions (FunctionID, FunctionName, URL, ParentID, OrderID) VALUES (10, N'文档管理', N'', 1, 1);
INSERT INTO Functions (FunctionID, FunctionName, URL, ParentID, OrderID) VALUES (11, N'文档列表', N'flexpaper/list.aspx', 10, 1);
INSERT INTO Functions (FunctionID, FunctionName, URL, ParentID, OrderID) VALUES (12, N'文档分类', N'flexpaper/categorylist.aspx', 10, 2);
INSERT INTO Functions (FunctionID, FunctionName, URL, ParentID, OrderID) VALUES (13, N'文档评论', N'flexpaper/bookcommentlist.aspx', 10, 3);
INSERT INTO Functions (FunctionID, FunctionName, URL, ParentID, OrderID) VALUES (14, N'敏感词', N'flexpaper/blackwords.aspx', 10, 4);
INSERT INTO Functions (FunctionID, FunctionName, URL, ParentID, OrderID) VALUES (20, N'用户管理', N'', 1, 2);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (21, N'用户列表', N'usermanage/userlist.aspx', N'usermanage/useredit.aspx,usermanage/userview.aspx,usermanage/usersnew.aspx,usermanage/userimport.aspx,usermanage/usersetscore.aspx,usermanage/scorelist.aspx,flexpaper/usermessagelist.aspx', 20, 1);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (22, N'用户级别', N'flexpaper/userslevel.aspx', N'flexpaper/usersleveladd.aspx,flexpaper/usersleveledit.aspx,flexpaper/userslevelvisit.aspx', 20, 2);
INSERT INTO Functions (FunctionID, FunctionName, URL, ParentID, OrderID) VALUES (23, N'角色管理', N'rolemanage/rolelist.aspx', 20, 3);
INSERT INTO Functions (FunctionID, FunctionName, URL, ParentID, OrderID) VALUES (30, N'系统管理', N'', 1, 3);
INSERT INTO Functions (FunctionID, FunctionName, URL, ParentID, OrderID) VALUES (31, N'广告管理', N'systemmanage/adlist.aspx', 30, 1);
INSERT INTO Functions (FunctionID, FunctionName, URL, ParentID, OrderID) VALUES (32, N'新闻管理', N'news/newslist.aspx', 30, 2);
INSERT INTO Functions (FunctionID, FunctionName, URL, ParentID, OrderID) VALUES (33, N'操作日志', N'mmlogs/mlogslist.aspx', 30, 3);
SET IDENTITY_INSERT Functions OFF;

INSERT INTO FunctionRole (FunctionID, RoleID, Type) SELECT FunctionID, 9, 0 FROM Functions;

SET IDENTITY_INSERT Project ON;
INSERT INTO Project (ProjectID, ProjectName) VALUES (1, N'网站');
SET IDENTITY_INSERT Project OFF;

INSERT INTO Emails (ProjectID, UserName, Password, SmtpHost, Port, CreateDate, Flag)
VALUES (0, N'noreply@localhost', N'', N'127.0.0.1', 25, getdate(), 0);
