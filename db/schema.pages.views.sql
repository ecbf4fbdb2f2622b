-- Views that the pages read and no other file gives, and the totals that the database keeps from their rows.

-- Comments, replies and guestbook entries with their writer's name and picture (book_2, TaskReply, InfoView, User,
-- UserContribute, UserContributeView).
CREATE VIEW UserMessageView AS
    SELECT m.*, u.UserName, u.PicUrl
    FROM UserMessage m LEFT JOIN Users u ON m.FromUserID = u.ID;
GO

-- Contributions with the user whose institution (UserInstitutions, DepartID) they were sent to (UserContributeView).
CREATE VIEW MeetingUserView AS
    SELECT m.*, i.UserID AS ToUserID
    FROM MeetingUser m LEFT JOIN UserInstitutions i ON m.DepartID = i.ID;
GO

-- A document group's chapters (GroupDetail, GroupDeal, Group, FlexPaper/BookGroupMulu).
CREATE VIEW BookGroupMuluView AS
    SELECT * FROM BookGroupMulu;
GO

-- Readers' groups (FlexPaper/BookUserGroup, BookUserGroupSelect, UserGroup).
CREATE VIEW BookUserGroupView AS
    SELECT * FROM BookUserGroup;
GO

-- Share folders (FlexPaper/BookShareFolder, EditDeal).
CREATE VIEW BookShareFolderView AS
    SELECT * FROM BookShareFolder;
GO

-- A user's balance (Users.Score) is the sum of the user's completed score rows (UserScore, Flag 0).
CREATE TRIGGER UserScore_Total ON UserScore AFTER INSERT, UPDATE, DELETE AS
    UPDATE Users SET Score = (SELECT isnull(sum(s.Score), 0) FROM UserScore s WHERE s.UserID = Users.ID AND s.Flag = 0)
    WHERE ID IN (SELECT UserID FROM inserted UNION SELECT UserID FROM deleted);
GO

-- A document's score (Book.BookScore) is the average of its readers' scores (BookScore), ScoreCount their number.
CREATE TRIGGER BookScore_Total ON BookScore AFTER INSERT, UPDATE, DELETE AS
    UPDATE Book SET BookScore = (SELECT isnull(avg(s.Score * 1.0), 0) FROM BookScore s WHERE s.DocID = Book.ID),
        ScoreCount = (SELECT count(*) FROM BookScore s WHERE s.DocID = Book.ID)
    WHERE ID IN (SELECT DocID FROM inserted UNION SELECT DocID FROM deleted);
GO

-- A category's document count (BookCategory.BookCount, which List shows beside each category and adds up over its
-- subcategories) is the number of its own published documents, counted as the data code counts them.
CREATE TRIGGER Book_CategoryCount ON Book AFTER INSERT, UPDATE, DELETE AS
    UPDATE BookCategory SET BookCount = (SELECT count(*) FROM Book b WHERE b.NodeCode = BookCategory.NodeCode AND b.Flag = 0 AND (b.Status = 1 OR b.IsOnline = 1))
    WHERE NodeCode IN (SELECT NodeCode FROM inserted UNION SELECT NodeCode FROM deleted);
GO
