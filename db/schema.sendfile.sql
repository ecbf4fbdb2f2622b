-- Web.SendFile and Web.ReceiveFile: organisations and users, outgoing and incoming
-- documents, their tasks, receivers, history, folders, templates and attachments.

CREATE TABLE P_Auth_ORG (
    ORG_ID varchar(36) NOT NULL PRIMARY KEY,
    ORG_Code varchar(50) NULL,
    ORG_Name nvarchar(100) NULL,
    Parent_ID varchar(36) NULL,
    LinkMan nvarchar(50) NULL
);

CREATE TABLE P_Auth_User (
    User_ID varchar(36) NOT NULL PRIMARY KEY,
    Login_ID varchar(50) NULL,
    User_Name nvarchar(50) NULL,
    ORG_ID varchar(36) NULL,
    Email varchar(100) NULL,
    EffectEmail varchar(1) NULL,
    Mobile varchar(30) NULL,
    OCS varchar(100) NULL
);

CREATE TABLE P_Auth_Role (
    Role_ID varchar(36) NOT NULL PRIMARY KEY,
    Role_Name nvarchar(50) NULL,
    Purview varchar(1000) NULL
);

CREATE TABLE P_Auth_ORG_Role (
    Role_ID varchar(36) NOT NULL,
    ORG_ID varchar(36) NOT NULL
);

CREATE TABLE P_Auth_User_Role (
    User_ID varchar(36) NOT NULL,
    Role_ID varchar(36) NOT NULL
);

CREATE TABLE P_BT_Attachments (
    AttachmentID varchar(36) NOT NULL PRIMARY KEY,
    ObjectTableName varchar(50) NULL,
    ObjectID varchar(36) NULL,
    AttachmentName nvarchar(200) NULL,
    AttachmentTitle nvarchar(200) NULL,
    UploadTime datetime NULL,
    AttachmentSize int NULL,
    DocumentType varchar(20) NULL,
    AttachmentContent image NULL,
    FunctionID varchar(10) NULL,
    FileTypeID int NULL,
    FileURL nvarchar(500) NULL,
    IsXml int NULL DEFAULT 0,
    CreateUserID varchar(36) NULL,
    Remark nvarchar(500) NULL
);

CREATE TABLE OA_SF_Docs_new (
    SFID varchar(36) NOT NULL PRIMARY KEY,
    Title nvarchar(200) NULL,
    Description nvarchar(1000) NULL,
    KeyWords nvarchar(200) NULL,
    AuthorID varchar(36) NULL,
    Author nvarchar(50) NULL,
    CreatTime datetime NULL,
    PublishMode nvarchar(50) NULL,
    Status nvarchar(20) NULL,
    Comment nvarchar(1000) NULL,
    DraftorID varchar(36) NULL,
    DraftorName nvarchar(50) NULL,
    DraftOrgID varchar(36) NULL,
    DraftOrgName nvarchar(100) NULL,
    DraftDate datetime NULL,
    TestorID varchar(36) NULL,
    TestorName nvarchar(50) NULL,
    TestSuggestion nvarchar(1000) NULL,
    TestDate datetime NULL,
    CheckorID varchar(36) NULL,
    CheckorName nvarchar(50) NULL,
    CheckSuggestion nvarchar(1000) NULL,
    CheckDate datetime NULL,
    DocFileID varchar(36) NULL,
    OrgID varchar(36) NULL,
    OrgName nvarchar(100) NULL,
    SFTempID varchar(36) NULL,
    ArchivesClassID int NULL,
    FolderID varchar(64) NULL,
    EmailRequired bit NULL,
    AttachmentRequired bit NULL,
    ImpRequired bit NULL,
    SmsRequired bit NULL,
    OCSRequired bit NULL,
    BackRequired bit NULL,
    PriorLevel bit NULL,
    SF_WenHao nvarchar(100) NULL,
    SF_Niandu int NULL,
    SF_WenHaoGuiLei nvarchar(100) NULL,
    SF_XuHao int NULL,
    SF_ZhuSong nvarchar(500) NULL,
    SF_ChaoSong nvarchar(500) NULL,
    SF_ChaoBao nvarchar(500) NULL,
    SF_DaZi nvarchar(50) NULL,
    SF_JiaoDui nvarchar(50) NULL,
    SF_YinShu int NULL,
    PrevHandlerID varchar(36) NULL,
    HandlerID varchar(36) NULL,
    RRID varchar(36) NULL,
    SFOrRR varchar(10) NULL,
    PreAction nvarchar(20) NULL,
    IsRechecked varchar(1) NULL,
    IssueScope nvarchar(100) NULL,
    Remark nvarchar(1000) NULL,
    create_time datetime NULL,
    create_user nvarchar(50) NULL,
    last_update_time datetime NULL,
    LAST_UPDATE_USER nvarchar(50) NULL
);

-- One row per step a person has to do on a document (拟稿, 核稿, 会签, 签发, 发文 ...); Status 0 is to do, 1 is done.
CREATE TABLE OA_SF_Handle (
    TID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    SFID varchar(36) NOT NULL,
    UserID varchar(36) NULL,
    UserName nvarchar(50) NULL,
    TaskType nvarchar(20) NULL,
    Status int NOT NULL DEFAULT 0,
    Num int NULL,
    ImpRequired bit NULL,
    SmsRequired bit NULL,
    EmailRequired bit NULL,
    Message nvarchar(500) NULL,
    SubmitorID varchar(36) NULL,
    RealUserID varchar(36) NULL,
    Suggestion nvarchar(1000) NULL,
    Comment nvarchar(1000) NULL,
    FileID varchar(36) NULL,
    HandleDate datetime NULL,
    create_time datetime NULL
);

CREATE TABLE OA_SF_ReceiveUser (
    ReceiveUserId varchar(36) NOT NULL PRIMARY KEY,
    SFID varchar(36) NOT NULL,
    OrgId varchar(36) NULL,
    UserId varchar(36) NULL,
    UserName nvarchar(50) NULL,
    OrgName nvarchar(100) NULL,
    ImpRequired bit NULL,
    IMPStatus int NOT NULL DEFAULT 0,
    ReceiveDate datetime NULL,
    BackContent nvarchar(1000) NULL,
    create_time datetime NULL,
    create_user nvarchar(50) NULL
);

CREATE TABLE OA_DocWF_DocHistory (
    HistoryID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    SFID varchar(36) NULL,
    FileID varchar(36) NULL,
    AttachmentID varchar(36) NULL,
    FileUrl nvarchar(500) NULL,
    Author varchar(36) NULL,
    Procession int NULL,
    PrevActionID int NULL,
    Suggestion nvarchar(1000) NULL,
    Comment text NULL,
    RealUserID varchar(36) NULL,
    CreateTime datetime NULL
);

CREATE TABLE OA_SF_Folder (
    FolderID varchar(64) NOT NULL PRIMARY KEY DEFAULT (newid()),
    ParentId varchar(64) NULL,
    FolderType int NULL,
    OrderNo int NULL,
    FolderName nvarchar(100) NULL,
    OrgId varchar(36) NULL,
    Remark nvarchar(200) NULL
);

CREATE TABLE OA_SF_Doctemplate (
    SFTempID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    OrgId varchar(36) NULL,
    Author nvarchar(50) NULL,
    CreatTime datetime NULL,
    FileID varchar(36) NULL
);

CREATE TABLE OA_SF_Template (
    SFTempID varchar(36) NOT NULL PRIMARY KEY,
    OrgID varchar(36) NULL,
    TempName nvarchar(100) NULL,
    TempType varchar(20) NULL,
    FileID varchar(36) NULL,
    Remark nvarchar(200) NULL
);

CREATE TABLE OA_File_Statistics (
    FileID varchar(36) NOT NULL,
    FileName nvarchar(200) NULL
);

-- Countersigning settings of an organisation: SetType 'Lawer' (OrgOrUser 1 = organisation) or 'Pluralist'.
CREATE TABLE OA_SF_MeetSet (
    OrgID varchar(36) NOT NULL,
    SetType varchar(20) NOT NULL,
    OrgOrUserId varchar(36) NOT NULL,
    OrgOrUser bit NOT NULL DEFAULT 0
);

-- Choices the send-file pages offer: OptionType 'DraftTitle' keyed by OptionCode, or a sign-option list.
CREATE TABLE OA_SF_Option (
    OptionType varchar(20) NOT NULL,
    OptionCode varchar(20) NULL,
    OptionText nvarchar(200) NULL,
    OrderNo int NULL
);

CREATE TABLE OA_ImpTask (
    ImpTaskID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    PriorLevel int NULL,
    Title nvarchar(200) NULL,
    Author nvarchar(50) NULL,
    AuthorId varchar(36) NULL,
    CreatTime datetime NULL,
    ImpKindId int NULL,
    HandleLink nvarchar(500) NULL,
    DetailLink nvarchar(500) NULL,
    IMPStatus int NULL
);

CREATE TABLE OA_RF_Docs_new (
    RFId varchar(36) NOT NULL PRIMARY KEY,
    OrgID varchar(36) NULL,
    OrgName nvarchar(100) NULL,
    SaveDeadlineId varchar(36) NULL,
    ArchivesClassId varchar(36) NULL,
    FolderId varchar(64) NULL,
    FileStatus int NULL,
    EmailRequired bit NULL,
    AttachmentRequired bit NULL,
    ImpRequired bit NULL,
    SmsRequired bit NULL,
    OCSRequired bit NULL,
    BackRequired bit NULL,
    PriorLevel bit NULL,
    Title nvarchar(200) NULL,
    KeyWords nvarchar(200) NULL,
    Description nvarchar(1000) NULL,
    AuthorId varchar(36) NULL,
    Author nvarchar(50) NULL,
    CreatTime datetime NULL,
    Jiguang nvarchar(100) NULL,
    ZongHao int NULL,
    ShouWenDate datetime NULL,
    Miji nvarchar(20) NULL,
    Wenhao nvarchar(100) NULL,
    AnJuanHao nvarchar(50) NULL,
    NiBanUserId varchar(36) NULL,
    NiBanName nvarchar(50) NULL,
    NiBan nvarchar(1000) NULL,
    NiBanDate datetime NULL,
    remark nvarchar(2000) NULL,
    strLeaderAdvice nvarchar(2000) NULL,
    strHandleResult nvarchar(2000) NULL,
    BackState int NULL DEFAULT 0,
    BackContent nvarchar(1000) NULL,
    SignReceiptTime datetime NULL,
    SendReceiptTime datetime NULL,
    CancelTransactUserIds varchar(2000) NULL,
    IssueScope nvarchar(100) NULL,
    IsOnceStop int NULL DEFAULT 0,
    create_time datetime NULL,
    create_user nvarchar(50) NULL,
    last_update_time datetime NULL,
    last_update_user nvarchar(50) NULL
);

CREATE TABLE OA_RF_ReceiveUser_new (
    ReceiveUserId varchar(36) NOT NULL PRIMARY KEY,
    RFId varchar(36) NOT NULL,
    UserId varchar(36) NULL,
    IMPBackDw nvarchar(100) NULL,
    IMPBackMan nvarchar(50) NULL,
    IMPStatus int NULL,
    BackStatus int NULL DEFAULT 0,
    IsOnceStop int NULL DEFAULT 0,
    WriteBackType int NULL,
    WriteBackDate datetime NULL,
    WriteBackContent nvarchar(2000) NULL,
    remark nvarchar(2000) NULL,
    create_time datetime NULL,
    create_user nvarchar(50) NULL,
    last_update_time datetime NULL,
    last_update_user nvarchar(50) NULL
);

-- Links an incoming document to the outgoing one it was registered from.
CREATE TABLE OA_RF_SFRecord (
    RFId varchar(36) NOT NULL,
    SFID varchar(36) NOT NULL,
    ViewFlag varchar(5) NULL DEFAULT 'false'
);
GO

CREATE VIEW VIEW_OA_System_ActiveUsers AS
    SELECT User_ID AS UserID, Login_ID AS loginname, EffectEmail AS effectemail, Email AS otheremail, Mobile AS MobileNumber
    FROM P_Auth_User;
GO

-- Incoming documents waiting for a proposal (FileStatus 1) and their author's login.
CREATE VIEW View_RF_NiBan AS
    SELECT d.RFId, d.Title, u.Login_ID AS Login_id, d.CreatTime, d.CancelTransactUserIds
    FROM OA_RF_Docs_new d LEFT JOIN P_Auth_User u ON d.AuthorId = u.User_ID
    WHERE d.FileStatus = 1;
GO

-- Incoming documents being passed round (FileStatus 2).
CREATE VIEW View_RFPassRoudManae AS
    SELECT d.RFId, d.Title, u.Login_ID AS Login_id, d.CreatTime
    FROM OA_RF_Docs_new d LEFT JOIN P_Auth_User u ON d.AuthorId = u.User_ID
    WHERE d.FileStatus = 2;
GO

CREATE VIEW View_RFDocsManage AS
    SELECT d.RFId, d.Title, u.Login_ID AS Login_id, d.CreatTime, d.FolderId
    FROM OA_RF_Docs_new d LEFT JOIN P_Auth_User u ON d.AuthorId = u.User_ID;
GO

-- Incoming documents a user is a reader of.
CREATE VIEW View_RFDocsView AS
    SELECT d.RFId, d.Title, u.Login_ID AS Login_id, d.CreatTime, r.UserId
    FROM OA_RF_Docs_new d JOIN OA_RF_ReceiveUser_new r ON d.RFId = r.RFId LEFT JOIN P_Auth_User u ON d.AuthorId = u.User_ID;
GO

CREATE VIEW View_RFDocsViewByFolderID AS
    SELECT d.RFId, d.Title, u.Login_ID AS Login_id, d.CreatTime, d.FolderId
    FROM OA_RF_Docs_new d LEFT JOIN P_Auth_User u ON d.AuthorId = u.User_ID;
GO

-- Saves an online-office document: a new attachment becomes the document's file, and a history
-- row marks it as the user's current step.
CREATE PROCEDURE OA_NF_AddDocHistory
    @AttachmentID varchar(36), @AttachmentName nvarchar(200), @AttachmentSize int, @DocumentType varchar(20),
    @FileUrl nvarchar(500), @SFID varchar(36), @userID varchar(36), @procession int, @outValue bigint OUTPUT
AS
BEGIN
    INSERT INTO P_BT_Attachments (AttachmentID, ObjectTableName, ObjectID, AttachmentName, AttachmentTitle, UploadTime, AttachmentSize, DocumentType, FunctionID, FileURL, IsXml, CreateUserID)
        VALUES (@AttachmentID, 'OA_SF_Docs_new', @SFID, @AttachmentName, @AttachmentName, getdate(), @AttachmentSize, @DocumentType, '1', @FileUrl, 0, @userID);
    UPDATE OA_SF_Docs_new SET DocFileID = @AttachmentID WHERE SFID = @SFID;
    INSERT INTO OA_DocWF_DocHistory (SFID, FileID, AttachmentID, FileUrl, Author, Procession, Comment, CreateTime)
        VALUES (@SFID, @AttachmentID, @AttachmentID, @FileUrl, @userID, @procession, '当前步骤', getdate());
    SET @outValue = @@ROWCOUNT;
END
GO

-- Registers an incoming document; with an SFID it is linked to the outgoing document it came from.
CREATE PROCEDURE OA_RF_AddRFDocs
    @RFId varchar(36), @OrgID nvarchar(36), @OrgName nvarchar(100), @FolderId varchar(64), @FileStatus int,
    @EmailRequired bit, @AttachmentRequired bit, @ImpRequired bit, @SmsRequired bit, @OCSRequired bit,
    @BackRequired bit, @PriorLevel bit, @Title varchar(200), @KeyWords varchar(200), @Description varchar(1000),
    @AuthorId nvarchar(36), @Author nvarchar(50), @CreatTime datetime, @Jiguan varchar(100), @ZongHao int,
    @ShouWenDate datetime, @MiJi varchar(20), @WenHao varchar(100), @AnJuanHao varchar(50), @NiBanUserId nvarchar(36),
    @NiBanName nvarchar(50), @NiBan varchar(1000), @NiBanDate datetime, @create_user nvarchar(50), @create_time datetime,
    @BackState int, @IssueScope nvarchar(100), @SFID varchar(36), @remark varchar(2000), @outValueNum bigint OUTPUT
AS
BEGIN
    INSERT INTO OA_RF_Docs_new (RFId, OrgID, OrgName, FolderId, FileStatus, EmailRequired, AttachmentRequired, ImpRequired, SmsRequired,
        OCSRequired, BackRequired, PriorLevel, Title, KeyWords, Description, AuthorId, Author, CreatTime, Jiguang, ZongHao, ShouWenDate,
        Miji, Wenhao, AnJuanHao, NiBanUserId, NiBanName, NiBan, NiBanDate, create_user, create_time, BackState, IssueScope, remark, IsOnceStop)
    VALUES (@RFId, @OrgID, @OrgName, @FolderId, @FileStatus, @EmailRequired, @AttachmentRequired, @ImpRequired, @SmsRequired,
        @OCSRequired, @BackRequired, @PriorLevel, @Title, @KeyWords, @Description, @AuthorId, @Author, @CreatTime, @Jiguan, @ZongHao, @ShouWenDate,
        @MiJi, @WenHao, @AnJuanHao, @NiBanUserId, @NiBanName, @NiBan, @NiBanDate, @create_user, @create_time, @BackState, @IssueScope, @remark, 0);
    SET @outValueNum = @@ROWCOUNT;
    IF @SFID IS NOT NULL AND @SFID <> ''
        INSERT INTO OA_RF_SFRecord (RFId, SFID, ViewFlag) VALUES (@RFId, @SFID, 'false');
END
GO

CREATE PROCEDURE OA_RF_UpdateRFDocs
    @RFId varchar(36), @FolderId varchar(64), @FileStatus int, @EmailRequired bit, @AttachmentRequired bit, @ImpRequired bit,
    @SmsRequired bit, @OCSRequired bit, @BackRequired bit, @PriorLevel bit, @Title varchar(200), @KeyWords varchar(200),
    @Description varchar(1000), @Jiguan varchar(100), @ZongHao int, @ShouWenDate datetime, @MiJi varchar(20), @WenHao varchar(100),
    @AnJuanHao varchar(50), @NiBanUserId nvarchar(36), @NiBanName nvarchar(50), @NiBan varchar(1000), @NiBanDate datetime,
    @IssueScope nvarchar(100), @remark varchar(2000), @last_update_time datetime, @last_update_user nvarchar(50), @IsOnceStop int,
    @strLeaderAdvice varchar(2000), @strHandleResult varchar(2000), @outValueNum bigint OUTPUT
AS
BEGIN
    UPDATE OA_RF_Docs_new SET FolderId = @FolderId, FileStatus = @FileStatus, EmailRequired = @EmailRequired,
        AttachmentRequired = @AttachmentRequired, ImpRequired = @ImpRequired, SmsRequired = @SmsRequired, OCSRequired = @OCSRequired,
        BackRequired = @BackRequired, PriorLevel = @PriorLevel, Title = @Title, KeyWords = @KeyWords, Description = @Description,
        Jiguang = @Jiguan, ZongHao = @ZongHao, ShouWenDate = @ShouWenDate, Miji = @MiJi, Wenhao = @WenHao, AnJuanHao = @AnJuanHao,
        NiBanUserId = @NiBanUserId, NiBanName = @NiBanName, NiBan = @NiBan, NiBanDate = @NiBanDate, IssueScope = @IssueScope,
        remark = @remark, last_update_time = @last_update_time, last_update_user = @last_update_user, IsOnceStop = @IsOnceStop,
        strLeaderAdvice = @strLeaderAdvice, strHandleResult = @strHandleResult
    WHERE RFId = @RFId;
    SET @outValueNum = @@ROWCOUNT;
END
GO

-- The incoming-document folders (FolderType 1) of an organisation.
CREATE PROCEDURE OA_SF_WF_OrgFolderTree @OrgId varchar(36)
AS
BEGIN
    SELECT * FROM OA_SF_Folder WHERE OrgId = @OrgId AND FolderType = 1 ORDER BY ParentId, OrderNo;
END
GO

-- The organisations linked to the roles of a user whose purview contains @PurveiwStr.
CREATE PROCEDURE OA_GetOrgListByUserAndPurviewStr @UserID varchar(36), @PurveiwStr varchar(100)
AS
BEGIN
    SELECT DISTINCT o.ORG_ID, o.ORG_Name
    FROM P_Auth_ORG_Role orr
        JOIN P_Auth_ORG o ON orr.ORG_ID = o.ORG_ID
        JOIN P_Auth_User_Role ur ON orr.Role_ID = ur.Role_ID
        JOIN P_Auth_Role r ON ur.Role_ID = r.Role_ID
    WHERE ur.User_ID = @UserID AND charindex(@PurveiwStr, r.Purview) > 0;
END
GO
