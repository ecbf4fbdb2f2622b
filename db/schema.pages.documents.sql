-- The document pages: views that those pages read.

-- The reader's favourite folders (FlexPaper/BookFavorites, BookFolder, BookDownLoad, BookMark):
-- a view of BookFolder, in place of the table that the model list makes of it.
DROP TABLE BookFolderView;
GO
CREATE VIEW BookFolderView AS
    SELECT * FROM BookFolder;
GO
