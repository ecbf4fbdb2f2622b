-- An uploaded document is one document in Book_Temp (where it is uploaded, reviewed and converted) and in
-- Book (which the public pages read), under one ID: a row added to either table is added to the other with the same
-- ID, so the two identities never give one ID to two documents, and what is written to either row (the converter's
-- status, file, page and picture fields, the edit pages' updates, the admin's Flag) is written to the other. A
-- trigger returns at once when its rows already stand in the other table as they are (text compared by a binary
-- collation, so a change of letter case is copied too), so the twin's trigger, fired by the copy, ends there.

CREATE TRIGGER Book_Temp_ToBook ON Book_Temp AFTER INSERT, UPDATE AS
    IF NOT EXISTS (SELECT ID, Attachment COLLATE Chinese_PRC_BIN, AttachmentPath COLLATE Chinese_PRC_BIN, BookShareFolderID,
            CategoryTitle COLLATE Chinese_PRC_BIN, CID, Cost, CostRead, CPID, CreateDate,
            Description COLLATE Chinese_PRC_BIN, designtools COLLATE Chinese_PRC_BIN, DownLoadType, DownScoreType,
            dpi, ECID1, ECID2, ECID3, ECID4, FileCount, FileName COLLATE Chinese_PRC_BIN,
            FileNo COLLATE Chinese_PRC_BIN, FilePath COLLATE Chinese_PRC_BIN, FileRoot COLLATE Chinese_PRC_BIN,
            FileSize, FileType, Flag, FreePage, Height, IsCompress, IsOnline, KeyWords COLLATE Chinese_PRC_BIN,
            NodeCode COLLATE Chinese_PRC_BIN, OpenType, PageCount, PictrueUrl COLLATE Chinese_PRC_BIN,
            picview COLLATE Chinese_PRC_BIN, ReadCount, Rgb COLLATE Chinese_PRC_BIN, Seconds, ShareType, Status,
            TempFileName COLLATE Chinese_PRC_BIN, Title COLLATE Chinese_PRC_BIN, UserID,
            UserName COLLATE Chinese_PRC_BIN, VirtualRoot COLLATE Chinese_PRC_BIN, Width, BDID, BookScore, CPID1,
            CPID2, CPID3, CPID4, PageIndex, PicCount, RepeatID, ScoreCount, ScorePrice,
            UserList COLLATE Chinese_PRC_BIN, CommentCount, DownLoadCount, DownLoadCountReal, FullReadCount,
            ShowType, MD5 COLLATE Chinese_PRC_BIN, Refuse COLLATE Chinese_PRC_BIN, UpLoadDate
        FROM inserted
        EXCEPT SELECT ID, Attachment, AttachmentPath, BookShareFolderID, CategoryTitle, CID, Cost, CostRead, CPID, CreateDate,
            Description, designtools, DownLoadType, DownScoreType, dpi, ECID1, ECID2, ECID3, ECID4, FileCount,
            FileName, FileNo, FilePath, FileRoot, FileSize, FileType, Flag, FreePage, Height, IsCompress, IsOnline,
            KeyWords, NodeCode, OpenType, PageCount, PictrueUrl, picview, ReadCount, Rgb, Seconds, ShareType, Status,
            TempFileName, Title, UserID, UserName, VirtualRoot, Width, BDID, BookScore, CPID1, CPID2, CPID3, CPID4,
            PageIndex, PicCount, RepeatID, ScoreCount, ScorePrice, UserList, CommentCount, DownLoadCount,
            DownLoadCountReal, FullReadCount, ShowType, MD5, Refuse, UpLoadDate
        FROM Book WHERE ID IN (SELECT ID FROM inserted)) RETURN;
    SET IDENTITY_INSERT Book ON;
    INSERT INTO Book (ID, Attachment, AttachmentPath, BookShareFolderID, CategoryTitle, CID, Cost, CostRead, CPID, CreateDate,
        Description, designtools, DownLoadType, DownScoreType, dpi, ECID1, ECID2, ECID3, ECID4, FileCount, FileName,
        FileNo, FilePath, FileRoot, FileSize, FileType, Flag, FreePage, Height, IsCompress, IsOnline, KeyWords,
        NodeCode, OpenType, PageCount, PictrueUrl, picview, ReadCount, Rgb, Seconds, ShareType, Status, TempFileName,
        Title, UserID, UserName, VirtualRoot, Width, BDID, BookScore, CPID1, CPID2, CPID3, CPID4, PageIndex,
        PicCount, RepeatID, ScoreCount, ScorePrice, UserList, CommentCount, DownLoadCount, DownLoadCountReal,
        FullReadCount, ShowType, MD5, Refuse, UpLoadDate)
    SELECT ID, Attachment, AttachmentPath, BookShareFolderID, CategoryTitle, CID, Cost, CostRead, CPID, CreateDate,
        Description, designtools, DownLoadType, DownScoreType, dpi, ECID1, ECID2, ECID3, ECID4, FileCount, FileName,
        FileNo, FilePath, FileRoot, FileSize, FileType, Flag, FreePage, Height, IsCompress, IsOnline, KeyWords,
        NodeCode, OpenType, PageCount, PictrueUrl, picview, ReadCount, Rgb, Seconds, ShareType, Status, TempFileName,
        Title, UserID, UserName, VirtualRoot, Width, BDID, BookScore, CPID1, CPID2, CPID3, CPID4, PageIndex,
        PicCount, RepeatID, ScoreCount, ScorePrice, UserList, CommentCount, DownLoadCount, DownLoadCountReal,
        FullReadCount, ShowType, MD5, Refuse, UpLoadDate
    FROM inserted i WHERE NOT EXISTS (SELECT * FROM Book t WHERE t.ID = i.ID);
    SET IDENTITY_INSERT Book OFF;
    UPDATE Book SET Attachment = i.Attachment, AttachmentPath = i.AttachmentPath, BookShareFolderID = i.BookShareFolderID,
        CategoryTitle = i.CategoryTitle, CID = i.CID, Cost = i.Cost, CostRead = i.CostRead, CPID = i.CPID,
        CreateDate = i.CreateDate, Description = i.Description, designtools = i.designtools,
        DownLoadType = i.DownLoadType, DownScoreType = i.DownScoreType, dpi = i.dpi, ECID1 = i.ECID1,
        ECID2 = i.ECID2, ECID3 = i.ECID3, ECID4 = i.ECID4, FileCount = i.FileCount, FileName = i.FileName,
        FileNo = i.FileNo, FilePath = i.FilePath, FileRoot = i.FileRoot, FileSize = i.FileSize,
        FileType = i.FileType, Flag = i.Flag, FreePage = i.FreePage, Height = i.Height, IsCompress = i.IsCompress,
        IsOnline = i.IsOnline, KeyWords = i.KeyWords, NodeCode = i.NodeCode, OpenType = i.OpenType,
        PageCount = i.PageCount, PictrueUrl = i.PictrueUrl, picview = i.picview, ReadCount = i.ReadCount,
        Rgb = i.Rgb, Seconds = i.Seconds, ShareType = i.ShareType, Status = i.Status, TempFileName = i.TempFileName,
        Title = i.Title, UserID = i.UserID, UserName = i.UserName, VirtualRoot = i.VirtualRoot, Width = i.Width,
        BDID = i.BDID, BookScore = i.BookScore, CPID1 = i.CPID1, CPID2 = i.CPID2, CPID3 = i.CPID3, CPID4 = i.CPID4,
        PageIndex = i.PageIndex, PicCount = i.PicCount, RepeatID = i.RepeatID, ScoreCount = i.ScoreCount,
        ScorePrice = i.ScorePrice, UserList = i.UserList, CommentCount = i.CommentCount,
        DownLoadCount = i.DownLoadCount, DownLoadCountReal = i.DownLoadCountReal, FullReadCount = i.FullReadCount,
        ShowType = i.ShowType, MD5 = i.MD5, Refuse = i.Refuse, UpLoadDate = i.UpLoadDate
    FROM inserted i WHERE Book.ID = i.ID;
GO

CREATE TRIGGER Book_ToBook_Temp ON Book AFTER INSERT, UPDATE AS
    IF NOT EXISTS (SELECT ID, Attachment COLLATE Chinese_PRC_BIN, AttachmentPath COLLATE Chinese_PRC_BIN, BookShareFolderID,
            CategoryTitle COLLATE Chinese_PRC_BIN, CID, Cost, CostRead, CPID, CreateDate,
            Description COLLATE Chinese_PRC_BIN, designtools COLLATE Chinese_PRC_BIN, DownLoadType, DownScoreType,
            dpi, ECID1, ECID2, ECID3, ECID4, FileCount, FileName COLLATE Chinese_PRC_BIN,
            FileNo COLLATE Chinese_PRC_BIN, FilePath COLLATE Chinese_PRC_BIN, FileRoot COLLATE Chinese_PRC_BIN,
            FileSize, FileType, Flag, FreePage, Height, IsCompress, IsOnline, KeyWords COLLATE Chinese_PRC_BIN,
            NodeCode COLLATE Chinese_PRC_BIN, OpenType, PageCount, PictrueUrl COLLATE Chinese_PRC_BIN,
            picview COLLATE Chinese_PRC_BIN, ReadCount, Rgb COLLATE Chinese_PRC_BIN, Seconds, ShareType, Status,
            TempFileName COLLATE Chinese_PRC_BIN, Title COLLATE Chinese_PRC_BIN, UserID,
            UserName COLLATE Chinese_PRC_BIN, VirtualRoot COLLATE Chinese_PRC_BIN, Width, BDID, BookScore, CPID1,
            CPID2, CPID3, CPID4, PageIndex, PicCount, RepeatID, ScoreCount, ScorePrice,
            UserList COLLATE Chinese_PRC_BIN, CommentCount, DownLoadCount, DownLoadCountReal, FullReadCount,
            ShowType, MD5 COLLATE Chinese_PRC_BIN, Refuse COLLATE Chinese_PRC_BIN, UpLoadDate
        FROM inserted
        EXCEPT SELECT ID, Attachment, AttachmentPath, BookShareFolderID, CategoryTitle, CID, Cost, CostRead, CPID, CreateDate,
            Description, designtools, DownLoadType, DownScoreType, dpi, ECID1, ECID2, ECID3, ECID4, FileCount,
            FileName, FileNo, FilePath, FileRoot, FileSize, FileType, Flag, FreePage, Height, IsCompress, IsOnline,
            KeyWords, NodeCode, OpenType, PageCount, PictrueUrl, picview, ReadCount, Rgb, Seconds, ShareType, Status,
            TempFileName, Title, UserID, UserName, VirtualRoot, Width, BDID, BookScore, CPID1, CPID2, CPID3, CPID4,
            PageIndex, PicCount, RepeatID, ScoreCount, ScorePrice, UserList, CommentCount, DownLoadCount,
            DownLoadCountReal, FullReadCount, ShowType, MD5, Refuse, UpLoadDate
        FROM Book_Temp WHERE ID IN (SELECT ID FROM inserted)) RETURN;
    SET IDENTITY_INSERT Book_Temp ON;
    INSERT INTO Book_Temp (ID, Attachment, AttachmentPath, BookShareFolderID, CategoryTitle, CID, Cost, CostRead, CPID, CreateDate,
        Description, designtools, DownLoadType, DownScoreType, dpi, ECID1, ECID2, ECID3, ECID4, FileCount, FileName,
        FileNo, FilePath, FileRoot, FileSize, FileType, Flag, FreePage, Height, IsCompress, IsOnline, KeyWords,
        NodeCode, OpenType, PageCount, PictrueUrl, picview, ReadCount, Rgb, Seconds, ShareType, Status, TempFileName,
        Title, UserID, UserName, VirtualRoot, Width, BDID, BookScore, CPID1, CPID2, CPID3, CPID4, PageIndex,
        PicCount, RepeatID, ScoreCount, ScorePrice, UserList, CommentCount, DownLoadCount, DownLoadCountReal,
        FullReadCount, ShowType, MD5, Refuse, UpLoadDate)
    SELECT ID, Attachment, AttachmentPath, BookShareFolderID, CategoryTitle, CID, Cost, CostRead, CPID, CreateDate,
        Description, designtools, DownLoadType, DownScoreType, dpi, ECID1, ECID2, ECID3, ECID4, FileCount, FileName,
        FileNo, FilePath, FileRoot, FileSize, FileType, Flag, FreePage, Height, IsCompress, IsOnline, KeyWords,
        NodeCode, OpenType, PageCount, PictrueUrl, picview, ReadCount, Rgb, Seconds, ShareType, Status, TempFileName,
        Title, UserID, UserName, VirtualRoot, Width, BDID, BookScore, CPID1, CPID2, CPID3, CPID4, PageIndex,
        PicCount, RepeatID, ScoreCount, ScorePrice, UserList, CommentCount, DownLoadCount, DownLoadCountReal,
        FullReadCount, ShowType, MD5, Refuse, UpLoadDate
    FROM inserted i WHERE NOT EXISTS (SELECT * FROM Book_Temp t WHERE t.ID = i.ID);
    SET IDENTITY_INSERT Book_Temp OFF;
    UPDATE Book_Temp SET Attachment = i.Attachment, AttachmentPath = i.AttachmentPath, BookShareFolderID = i.BookShareFolderID,
        CategoryTitle = i.CategoryTitle, CID = i.CID, Cost = i.Cost, CostRead = i.CostRead, CPID = i.CPID,
        CreateDate = i.CreateDate, Description = i.Description, designtools = i.designtools,
        DownLoadType = i.DownLoadType, DownScoreType = i.DownScoreType, dpi = i.dpi, ECID1 = i.ECID1,
        ECID2 = i.ECID2, ECID3 = i.ECID3, ECID4 = i.ECID4, FileCount = i.FileCount, FileName = i.FileName,
        FileNo = i.FileNo, FilePath = i.FilePath, FileRoot = i.FileRoot, FileSize = i.FileSize,
        FileType = i.FileType, Flag = i.Flag, FreePage = i.FreePage, Height = i.Height, IsCompress = i.IsCompress,
        IsOnline = i.IsOnline, KeyWords = i.KeyWords, NodeCode = i.NodeCode, OpenType = i.OpenType,
        PageCount = i.PageCount, PictrueUrl = i.PictrueUrl, picview = i.picview, ReadCount = i.ReadCount,
        Rgb = i.Rgb, Seconds = i.Seconds, ShareType = i.ShareType, Status = i.Status, TempFileName = i.TempFileName,
        Title = i.Title, UserID = i.UserID, UserName = i.UserName, VirtualRoot = i.VirtualRoot, Width = i.Width,
        BDID = i.BDID, BookScore = i.BookScore, CPID1 = i.CPID1, CPID2 = i.CPID2, CPID3 = i.CPID3, CPID4 = i.CPID4,
        PageIndex = i.PageIndex, PicCount = i.PicCount, RepeatID = i.RepeatID, ScoreCount = i.ScoreCount,
        ScorePrice = i.ScorePrice, UserList = i.UserList, CommentCount = i.CommentCount,
        DownLoadCount = i.DownLoadCount, DownLoadCountReal = i.DownLoadCountReal, FullReadCount = i.FullReadCount,
        ShowType = i.ShowType, MD5 = i.MD5, Refuse = i.Refuse, UpLoadDate = i.UpLoadDate
    FROM inserted i WHERE Book_Temp.ID = i.ID;
GO
