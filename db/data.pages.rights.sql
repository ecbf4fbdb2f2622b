-- The rights that open every page carrying PermValidator to its users: the user-admin pages to the
-- administrators (role 9), and the user centre, a menu of its own under the first level, to users and
-- administrators (roles 1 and 9).

SET IDENTITY_INSERT Functions ON;
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (25, N'用户类型', N'flexpaper/usertypelist.aspx', N'flexpaper/usertypeuser.aspx', 20, 5);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (26, N'充值处理', N'usermanage/userscoredeal.aspx', N'usermanage/userscoreawards.aspx', 20, 6);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (27, N'提现处理', N'usermanage/withdrawalslist.aspx', N'', 20, 7);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (28, N'充值卡', N'flexpaper/rechargecard.aspx', N'usermanage/rechargecardimport.aspx', 20, 8);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (29, N'注册码', N'flexpaper/regcode.aspx', N'usermanage/regcodeimport.aspx', 20, 9);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (50, N'个人中心', N'', N'', 1, 5);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (51, N'我的首页', N'usermanage/userdefault.aspx', N'', 50, 1);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (52, N'个人资料', N'usermanage/modifyinfo.aspx', N'', 50, 2);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (53, N'修改密码', N'usermanage/changepwd.aspx', N'', 50, 3);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (54, N'修改邮箱', N'usermanage/changeemail.aspx', N'', 50, 4);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (60, N'我的文档', N'', N'', 1, 6);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (61, N'上传文档', N'flexpaper/add.aspx', N'flexpaper/singlefileupload.aspx,flexpaper/edit.aspx,flexpaper/editdeal.aspx,flexpaper/bookdirectorylist.aspx,flexpaper/bookdirectorytree.aspx', 60, 1);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (62, N'文档列表', N'usermanage/booklist.aspx', N'', 60, 2);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (63, N'我的下载', N'flexpaper/bookdownload.aspx', N'', 60, 3);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (64, N'我的收藏', N'flexpaper/bookfavorites.aspx', N'flexpaper/bookfolder.aspx', 60, 4);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (65, N'我的书签', N'flexpaper/bookmark.aspx', N'usermanage/bookmark.aspx', 60, 5);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (66, N'共享文件夹', N'flexpaper/booksharefolder.aspx', N'flexpaper/booksharefolderusergroup.aspx', 60, 6);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (70, N'文辑与读者群', N'', N'', 1, 7);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (71, N'我的文辑', N'flexpaper/bookgroup.aspx', N'flexpaper/bookgroupadd.aspx,flexpaper/bookgroupmulu.aspx,flexpaper/bookgroupmulubook.aspx', 70, 1);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (72, N'读者群', N'flexpaper/bookusergroup.aspx', N'flexpaper/bookusergroupuser.aspx', 70, 2);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (80, N'我的积分', N'', N'', 1, 8);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (81, N'积分明细', N'usermanage/userscore.aspx', N'', 80, 1);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (82, N'充值', N'usermanage/recharge.aspx', N'usermanage/orderend.aspx,usermanage/ordercardend.aspx,usermanage/orderoutend.aspx,orderend.aspx', 80, 2);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (83, N'提现', N'usermanage/withdrawals.aspx', N'', 80, 3);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (84, N'升级', N'usermanage/userslevelup.aspx', N'', 80, 4);
SET IDENTITY_INSERT Functions OFF;

INSERT INTO FunctionRole (FunctionID, RoleID, Type) SELECT FunctionID, 9, 0 FROM Functions WHERE FunctionID BETWEEN 25 AND 29 OR FunctionID >= 50;
INSERT INTO FunctionRole (FunctionID, RoleID, Type) SELECT FunctionID, 1, 0 FROM Functions WHERE FunctionID >= 50;
