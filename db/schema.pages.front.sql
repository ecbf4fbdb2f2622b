-- The front pages of parts 001, 003, 006, 007, 011 and 014: the views that these pages read.
-- (UsersView and UserView_Paihang, which they read too, stand in schema.pages.members.sql.)

-- The users as the user lists and the user search read them (UserList, UserCenter, SearchUser).
CREATE VIEW UsersInfoView AS
    SELECT u.* FROM Users u;
GO
