-- The front pages of parts 015, 031, 037, 047 and 048: views that those pages read.

-- The users as the login and registration pages look them up (LoginIn, RegPhone, LoginByPost, WebServices),
-- with their downloads today and in all (DownLoadCount_Day, DownLoadCount_Total) and their level's free
-- downloads a day (DownLoadCount).
CREATE VIEW UsersView AS
    SELECT u.*, l.DownLoadCount,
        (SELECT COUNT(*) FROM BookDownLoad d WHERE d.UserID = u.ID AND datediff(day, d.CreateTime, getdate()) = 0) AS DownLoadCount_Day,
        (SELECT COUNT(*) FROM BookDownLoad d WHERE d.UserID = u.ID) AS DownLoadCount_Total
    FROM Users u LEFT JOIN UsersLevel l ON u.UsersLevelID = l.ID;
GO

-- The user rankings of GroupList (and List, Group): gdocCount is the number of the user's document groups.
CREATE VIEW UserView_Paihang AS
    SELECT u.*, (SELECT COUNT(*) FROM BookGroup g WHERE g.UserID = u.ID AND g.Flag = 0) AS gdocCount
    FROM Users u;
GO

-- The users' score activity that UserActive lists, with the user's current name.
CREATE VIEW UserScore_AllView AS
    SELECT s.ID, s.CreateTime, s.Flag, s.RelID, s.Score, s.Type, s.UserID, u.UserName
    FROM UserScore s LEFT JOIN Users u ON s.UserID = u.ID;
GO

-- A user's visitors and followers that User shows (UserMessage: UserID is the user visited or followed,
-- FromUserID the visitor; Type 4 a visit, 10 a follow), with the visitor's name.
CREATE VIEW UserDynamicView AS
    SELECT m.ID, m.Type, m.CreateTime, m.UserID AS ToUserID, m.FromUserID AS UserID, u.UserName, u.PicUrl
    FROM UserMessage m LEFT JOIN Users u ON m.FromUserID = u.ID
    WHERE m.Flag = 0;
GO
