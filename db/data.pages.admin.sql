-- Rows a fresh site needs for the admin pages: the site texts that News/WebClause and
-- News/EmailTemplate edit (and registration, password and e-mail pages read by ID), the ad types and
-- columns, and the admin menu entries of these pages with the administrators' rights to them.

SET IDENTITY_INSERT News ON;
INSERT INTO News (NewsID, NewsTitle, NewsContent, NewsType, NewsFlag, IsDisplay, CreateDate) VALUES (2, N'服务条款', N'服务条款', N'站点', 0, 1, getdate());
INSERT INTO News (NewsID, NewsTitle, NewsContent, NewsType, NewsFlag, IsDisplay, CreateDate) VALUES (3, N'找回密码', N'{username}，您好！您在{websitename}的密码已重设为：{pwd}，请登录 {websiteurl} 后修改密码。', N'邮件', 0, 1, getdate());
INSERT INTO News (NewsID, NewsTitle, NewsContent, NewsType, NewsFlag, IsDisplay, CreateDate) VALUES (7, N'注册验证', N'{username}，您好！请点击链接完成{websitename}的注册验证：{url}', N'邮件', 0, 1, getdate());
INSERT INTO News (NewsID, NewsTitle, NewsContent, NewsType, NewsFlag, IsDisplay, CreateDate) VALUES (8, N'修改邮箱', N'{username}，您好！请点击链接确认您在{websitename}的新邮箱：{url}', N'邮件', 0, 1, getdate());
INSERT INTO News (NewsID, NewsTitle, NewsContent, NewsType, NewsFlag, IsDisplay, CreateDate) VALUES (9, N'用户通知', N'{username}，您好！管理员已将您在{websitename}的密码重设为：{pwd}，请登录 {websiteurl} 后修改密码。', N'邮件', 0, 1, getdate());
SET IDENTITY_INSERT News OFF;

SET IDENTITY_INSERT EU_AdType ON;
INSERT INTO EU_AdType (AdTypeID, AdTypeName, Flag) VALUES (1, N'图片广告', 0);
INSERT INTO EU_AdType (AdTypeID, AdTypeName, Flag) VALUES (2, N'文字链接', 0);
SET IDENTITY_INSERT EU_AdType OFF;

SET IDENTITY_INSERT EU_AdColumn ON;
INSERT INTO EU_AdColumn (ID, ColumnName, ADWidth, ADHeight, Ad_TypeID) VALUES (1, N'首页横幅', N'960', N'90', 1);
INSERT INTO EU_AdColumn (ID, ColumnName, ADWidth, ADHeight, Ad_TypeID) VALUES (2, N'文档页广告', N'250', N'250', 1);
INSERT INTO EU_AdColumn (ID, ColumnName, ADWidth, ADHeight, Ad_TypeID) VALUES (6, N'友情链接', N'0', N'0', 2);
SET IDENTITY_INSERT EU_AdColumn OFF;

SET IDENTITY_INSERT Functions ON;
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (24, N'功能与权限', N'funcrolemanage/functiontree.aspx', N'funcrolemanage/functionlist.aspx,funcrolemanage/functionrolelist.aspx,funcrolemanage/functionroleconfig.aspx,funcrolemanage/functionuserlist.aspx,funcrolemanage/functionuserconfig.aspx,funcrolemanage/funcroledefault.aspx,rolemanage/roleadd.aspx,rolemanage/roleedit.aspx', 20, 4);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (34, N'广告类型', N'systemmanage/adtypelist.aspx', N'systemmanage/adtypeadd.aspx,systemmanage/adnew.aspx,systemmanage/adedit.aspx,systemmanage/adlog.aspx,systemmanage/addataedit.aspx,systemmanage/adlinkedit.aspx,systemmanage/adlinknew.aspx,systemmanage/systemdefault.aspx', 30, 4);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (35, N'更新缓存', N'systemmanage/clearcache.aspx', N'', 30, 5);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (36, N'站点设置', N'news/siteconfig.aspx', N'news/webclause.aspx,news/emailtemplate.aspx,newsmanage/newsdefault.aspx,newsmanage/newsview.aspx', 30, 6);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (37, N'新闻分类', N'newscategory.aspx', N'news/newsadd.aspx,news/newsedit.aspx', 30, 7);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (38, N'用户报表', N'mmlogs/userreport.aspx', N'', 30, 8);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (40, N'消息管理', N'', N'', 1, 4);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (41, N'公告栏', N'messagemanage/message.aspx', N'messagemanage/messageshow.aspx,messagemanage/messagedetail.aspx,messagemanage/messagereplydetail.aspx,messagemanage/messagereplyedit.aspx,messagemanage/messagedefault.aspx', 40, 1);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (42, N'我的消息', N'messagemanage/messagelist.aspx', N'messagemanage/messagereply.aspx,messagemanage/messageadd.aspx,messagemanage/messageedit.aspx,messageview.aspx', 40, 2);
INSERT INTO Functions (FunctionID, FunctionName, URL, ExpandURL, ParentID, OrderID) VALUES (43, N'留言列表', N'messagemanage/messageshowlist.aspx', N'messagemanage/messagesend.aspx,messagemanage/messagesend2.aspx', 40, 3);
SET IDENTITY_INSERT Functions OFF;

INSERT INTO FunctionRole (FunctionID, RoleID, Type) SELECT FunctionID, 9, 0 FROM Functions WHERE FunctionID IN (24, 34, 35, 36, 37, 38, 40, 41, 42, 43);
