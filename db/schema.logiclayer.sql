-- LogicLayer, HostControler and SendEmailList: the tables of the model classes (LogicLayer.Model, SendEmailList.Model),
-- with the columns their properties name (counts and flags default to 0, creation times to the current time), then
-- the tables, views and procedures that the DAL's SQL names.

CREATE TABLE [BlackWords] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [Flag] int NULL DEFAULT 0,
    [Name] nvarchar(500) NULL,
    [ReplaceName] nvarchar(500) NULL
);

CREATE TABLE [BookCategory] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [BookCount] int NULL DEFAULT 0,
    [Flag] int NULL DEFAULT 0,
    [Level] int NULL DEFAULT 0,
    [NodeCode] nvarchar(500) NULL,
    [ParentID] int NULL,
    [Sequence] int NULL DEFAULT 0,
    [Title] nvarchar(500) NULL
);

CREATE TABLE [BookComment] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Comment] nvarchar(max) NULL,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [DocID] int NULL,
    [Flag] int NULL DEFAULT 0,
    [IP] nvarchar(500) NULL,
    [IsRead] int NULL DEFAULT 0,
    [PicUrl] nvarchar(500) NULL,
    [UserID] int NULL,
    [UserName] nvarchar(500) NULL
);

CREATE TABLE [BookContent] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Content] nvarchar(max) NULL,
    [DocID] int NULL
);

CREATE TABLE [BookDescription] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [BID] int NULL,
    [Description] nvarchar(max) NULL
);

CREATE TABLE [BookDirectory] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [DocID] int NULL,
    [Flag] int NULL DEFAULT 0,
    [NodeCode] nvarchar(500) NULL,
    [PageNo] int NULL DEFAULT 0,
    [Title] nvarchar(500) NULL,
    [Level] int NULL DEFAULT 0
);

CREATE TABLE [BookDownLoad] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Cost] float NULL DEFAULT 0,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [DocID] int NULL,
    [Flag] int NULL DEFAULT 0,
    [ScorePrice] float NULL DEFAULT 0,
    [transaction_id] datetime NULL,
    [Type] int NULL DEFAULT 0,
    [UserID] int NULL,
    [FolderID] int NULL
);

CREATE TABLE [BookFavorites] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [DocID] int NULL,
    [Flag] int NULL DEFAULT 0,
    [FolderID] int NULL,
    [UserID] int NULL
);

CREATE TABLE [BookFolder] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [Flag] int NULL DEFAULT 0,
    [IsDefault] int NULL DEFAULT 0,
    [Name] nvarchar(500) NULL,
    [UserID] int NULL
);

CREATE TABLE [BookFolderView] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [Flag] int NULL DEFAULT 0,
    [IsDefault] int NULL DEFAULT 0,
    [Name] nvarchar(500) NULL,
    [UserID] int NULL
);

CREATE TABLE [BookGroupCategory] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [BookCount] int NULL DEFAULT 0,
    [Flag] int NULL DEFAULT 0,
    [Level] int NULL DEFAULT 0,
    [NodeCode] nvarchar(500) NULL,
    [Sequence] int NULL DEFAULT 0,
    [Title] nvarchar(500) NULL
);

CREATE TABLE [BookGroup] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [BookCount] int NULL DEFAULT 0,
    [CID] int NULL,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [Description] nvarchar(max) NULL,
    [Flag] int NULL DEFAULT 0,
    [IsTop] int NULL DEFAULT 0,
    [Name] nvarchar(500) NULL,
    [Pic] nvarchar(500) NULL,
    [ReadCount] int NULL DEFAULT 0,
    [Tag] nvarchar(500) NULL,
    [UpdateTime] datetime NULL,
    [UserID] int NULL
);

CREATE TABLE [BookGroupMuluBook] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(500) NULL,
    [Cost] float NULL DEFAULT 0,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [UserID] int NULL,
    [MuluID] int NULL,
    [DocID] int NULL,
    [Flag] int NULL DEFAULT 0,
    [Tag] nvarchar(500) NULL,
    [Description] nvarchar(max) NULL,
    [Sequence] int NULL DEFAULT 0,
    [ReadCount] int NULL DEFAULT 0
);

CREATE TABLE [BookGroupMulu] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Flag] int NULL DEFAULT 0,
    [GroupID] int NULL,
    [Name] nvarchar(500) NULL,
    [Sequence] int NULL DEFAULT 0
);

CREATE TABLE [BookGroupRead] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [GroupID] int NULL,
    [UserID] int NULL
);

CREATE TABLE [BookKeyWords] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [Flag] int NULL DEFAULT 0,
    [Name] nvarchar(500) NULL,
    [SearchCount] int NULL DEFAULT 0,
    [Sequence] int NULL DEFAULT 0,
    [Type] int NULL DEFAULT 0,
    [UserID] int NULL
);

CREATE TABLE [Bookmark] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [DocID] int NULL,
    [Flag] int NULL DEFAULT 0,
    [PageIndex] int NULL DEFAULT 0,
    [UserID] int NULL,
    [FolderID] int NULL
);

CREATE TABLE [BookRead] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Cost] int NULL DEFAULT 0,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [DocID] int NULL,
    [Flag] int NULL DEFAULT 0,
    [UserID] int NULL
);

CREATE TABLE [BookScore] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [DocID] int NULL,
    [Score] int NULL DEFAULT 0,
    [UserID] int NULL
);

CREATE TABLE [BookShareFolder] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [Description] nvarchar(max) NULL,
    [Flag] int NULL DEFAULT 0,
    [IsDefault] int NULL DEFAULT 0,
    [Name] nvarchar(500) NULL,
    [OpenType] int NULL DEFAULT 0,
    [UserID] int NULL
);

CREATE TABLE [BookShareFolderUserGroup] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [ShareFolderID] int NULL,
    [UserGroupID] int NULL
);

CREATE TABLE [BookUserGroup] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [Description] nvarchar(max) NULL,
    [Flag] int NULL DEFAULT 0,
    [IsDefault] int NULL DEFAULT 0,
    [Name] nvarchar(500) NULL,
    [PicUrl] nvarchar(500) NULL,
    [UserID] int NULL
);

CREATE TABLE [BookUserGroupUser] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [Flag] int NULL DEFAULT 0,
    [Mark] nvarchar(500) NULL,
    [UserGroupID] int NULL,
    [UserID] int NULL
);

CREATE TABLE [BookZipMulu] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [DocID] int NULL,
    [NodeCode] nvarchar(500) NULL,
    [Title] nvarchar(500) NULL
);

CREATE TABLE [P_City] (
    [CityID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CityName] nvarchar(500) NULL,
    [ProvinceID] int NULL
);

CREATE TABLE [ClientFunction] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Description] nvarchar(max) NULL,
    [Name] nvarchar(500) NULL,
    [ParentID] int NULL,
    [Url] nvarchar(500) NULL
);

CREATE TABLE [Company] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [RowNum] int NULL DEFAULT 0,
    [CityName] nvarchar(500) NULL,
    [ProvinceName] nvarchar(500) NULL,
    [CompanyName] nvarchar(500) NULL,
    [CityID] int NULL,
    [Address] nvarchar(500) NULL,
    [Phone] nvarchar(500) NULL,
    [Fax] nvarchar(500) NULL,
    [ZipCode] nvarchar(500) NULL,
    [BusinessNO] nvarchar(500) NULL,
    [BusinessTerm] nvarchar(500) NULL,
    [BusinessCapital] nvarchar(500) NULL,
    [OrganizationCode] nvarchar(500) NULL,
    [Headcount] nvarchar(500) NULL,
    [BusinessScope] nvarchar(500) NULL,
    [BusinessDuplicate] nvarchar(500) NULL,
    [OwnerName] nvarchar(500) NULL,
    [OwnerIntity] nvarchar(500) NULL,
    [OwnerPic] nvarchar(500) NULL,
    [Duty] nvarchar(500) NULL,
    [AOB] nvarchar(500) NULL,
    [UpdateDate] datetime NULL,
    [CreateDate] nvarchar(500) NULL,
    [Flag] int NULL DEFAULT 0
);

CREATE TABLE [EmailError] (
    [EmailErrorID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Email] nvarchar(500) NULL,
    [CreateDate] datetime NULL DEFAULT getdate(),
    [Flag] int NULL DEFAULT 0
);

CREATE TABLE [Emails] (
    [EmailsID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ProjectID] int NULL,
    [UserName] nvarchar(500) NULL,
    [Password] nvarchar(500) NULL,
    [SmtpHost] nvarchar(500) NULL,
    [Port] int NULL DEFAULT 0,
    [CreateDate] datetime NULL DEFAULT getdate(),
    [Flag] int NULL DEFAULT 0,
    [Emailaddr] nvarchar(500) NULL,
    [Nodes] nvarchar(500) NULL
);

CREATE TABLE [EU_AdColumn] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ADHeight] nvarchar(500) NULL,
    [ADWidth] nvarchar(500) NULL,
    [ColumnName] nvarchar(500) NULL
);

CREATE TABLE [EU_AD] (
    [ListID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [AdColumnID] int NULL,
    [AdName] nvarchar(500) NULL,
    [ADplayTime] int NULL DEFAULT 0,
    [AdTypeID] int NULL,
    [BookCategory] nvarchar(500) NULL,
    [CompanyID] int NULL,
    [Content] nvarchar(max) NULL,
    [Flag] int NULL DEFAULT 0,
    [Height] int NULL DEFAULT 0,
    [ImagePath] nvarchar(max) NULL,
    [OrderID] int NULL,
    [RegTime] datetime NULL DEFAULT getdate(),
    [Url] nvarchar(500) NULL,
    [UserType] nvarchar(500) NULL,
    [Width] int NULL DEFAULT 0
);

CREATE TABLE [EU_ADLog] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Ip] nvarchar(500) NULL,
    [ListID] int NULL,
    [RegTime] datetime NULL DEFAULT getdate(),
    [UserID] nvarchar(500) NULL
);

CREATE TABLE [EU_AdType] (
    [AdTypeID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [AdTypeName] nvarchar(500) NULL,
    [Flag] int NULL DEFAULT 0
);

CREATE TABLE [ExamQuestion] (
    [QuestionID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ExamBankID] int NULL,
    [Flag] int NULL DEFAULT 0,
    [QuestionName] nvarchar(500) NULL,
    [QuestionType] int NULL DEFAULT 0,
    [RepeatColumn] nvarchar(500) NULL,
    [QuestionOption] nvarchar(500) NULL,
    [CorrectAnswer] nvarchar(500) NULL,
    [Point] int NULL DEFAULT 0,
    [HasUserInput] int NULL DEFAULT 0,
    [ExamID] int NULL
);

CREATE TABLE [Book] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Attachment] nvarchar(500) NULL,
    [AttachmentPath] nvarchar(max) NULL,
    [BDID] int NULL,
    [BookScore] float NULL DEFAULT 0,
    [BookShareFolderID] int NULL,
    [CategoryTitle] nvarchar(500) NULL,
    [CID] int NULL,
    [Cost] int NULL DEFAULT 0,
    [CostRead] float NULL DEFAULT 0,
    [CPID] int NULL,
    [CPID1] int NULL DEFAULT 0,
    [CPID2] int NULL DEFAULT 0,
    [CPID3] int NULL DEFAULT 0,
    [CPID4] int NULL DEFAULT 0,
    [CreateDate] datetime NULL DEFAULT getdate(),
    [Description] nvarchar(max) NULL,
    [designtools] nvarchar(500) NULL,
    [DownLoadType] int NULL DEFAULT 0,
    [DownScoreType] int NULL DEFAULT 0,
    [dpi] int NULL DEFAULT 0,
    [ECID1] int NULL DEFAULT 0,
    [ECID2] int NULL DEFAULT 0,
    [ECID3] int NULL DEFAULT 0,
    [ECID4] int NULL DEFAULT 0,
    [FileCount] int NULL DEFAULT 0,
    [FileName] nvarchar(500) NULL,
    [FileNo] nvarchar(500) NULL,
    [FilePath] nvarchar(max) NULL,
    [FileRoot] nvarchar(500) NULL,
    [FileSize] int NULL DEFAULT 0,
    [FileType] int NULL DEFAULT 0,
    [Flag] int NULL DEFAULT 0,
    [FreePage] int NULL DEFAULT 0,
    [Height] int NULL DEFAULT 0,
    [IsCompress] int NULL DEFAULT 0,
    [IsOnline] int NULL DEFAULT 0,
    [KeyWords] nvarchar(max) NULL,
    [NodeCode] nvarchar(500) NULL,
    [OpenType] int NULL DEFAULT 0,
    [PageCount] int NULL DEFAULT 0,
    [PageIndex] int NULL DEFAULT 0,
    [PicCount] int NULL DEFAULT 0,
    [PictrueUrl] nvarchar(500) NULL,
    [picview] nvarchar(500) NULL,
    [ReadCount] int NULL DEFAULT 0,
    [RepeatID] int NULL,
    [Rgb] nvarchar(500) NULL,
    [ScoreCount] int NULL DEFAULT 0,
    [ScorePrice] float NULL DEFAULT 0,
    [Seconds] int NULL DEFAULT 0,
    [ShareType] int NULL DEFAULT 0,
    [Status] int NULL DEFAULT 0,
    [TempFileName] nvarchar(500) NULL,
    [Title] nvarchar(500) NULL,
    [UserID] int NULL,
    [UserList] nvarchar(max) NULL,
    [VirtualRoot] nvarchar(500) NULL,
    [Width] int NULL DEFAULT 0,
    [UserName] nvarchar(500) NULL,
    [CommentCount] int NULL DEFAULT 0,
    [DownLoadCount] int NULL DEFAULT 0,
    [DownLoadCountReal] int NULL DEFAULT 0,
    [FullReadCount] int NULL DEFAULT 0,
    [ShowType] int NULL DEFAULT 0,
    [MD5] nvarchar(500) NULL,
    [Refuse] nvarchar(500) NULL,
    [UpLoadDate] datetime NULL DEFAULT getdate()
);

CREATE TABLE [Book_Temp] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Attachment] nvarchar(500) NULL,
    [AttachmentPath] nvarchar(max) NULL,
    [BookShareFolderID] int NULL,
    [CategoryTitle] nvarchar(500) NULL,
    [CID] int NULL,
    [Cost] int NULL DEFAULT 0,
    [CostRead] float NULL DEFAULT 0,
    [CPID] int NULL,
    [CreateDate] datetime NULL DEFAULT getdate(),
    [Description] nvarchar(max) NULL,
    [designtools] nvarchar(500) NULL,
    [DownLoadType] int NULL DEFAULT 0,
    [DownScoreType] int NULL DEFAULT 0,
    [dpi] int NULL DEFAULT 0,
    [ECID1] int NULL DEFAULT 0,
    [ECID2] int NULL DEFAULT 0,
    [ECID3] int NULL DEFAULT 0,
    [ECID4] int NULL DEFAULT 0,
    [FileCount] int NULL DEFAULT 0,
    [FileName] nvarchar(500) NULL,
    [FileNo] nvarchar(500) NULL,
    [FilePath] nvarchar(max) NULL,
    [FileRoot] nvarchar(500) NULL,
    [FileSize] int NULL DEFAULT 0,
    [FileType] int NULL DEFAULT 0,
    [Flag] int NULL DEFAULT 0,
    [FreePage] int NULL DEFAULT 0,
    [Height] int NULL DEFAULT 0,
    [IsCompress] int NULL DEFAULT 0,
    [IsOnline] int NULL DEFAULT 0,
    [KeyWords] nvarchar(max) NULL,
    [NodeCode] nvarchar(500) NULL,
    [OpenType] int NULL DEFAULT 0,
    [PageCount] int NULL DEFAULT 0,
    [PictrueUrl] nvarchar(500) NULL,
    [picview] nvarchar(500) NULL,
    [ReadCount] int NULL DEFAULT 0,
    [Rgb] nvarchar(500) NULL,
    [Seconds] int NULL DEFAULT 0,
    [ShareType] int NULL DEFAULT 0,
    [Status] int NULL DEFAULT 0,
    [TempFileName] nvarchar(500) NULL,
    [Title] nvarchar(500) NULL,
    [UserID] int NULL,
    [UserName] nvarchar(500) NULL,
    [VirtualRoot] nvarchar(500) NULL,
    [Width] int NULL DEFAULT 0,
    [BDID] int NULL,
    [BookScore] float NULL DEFAULT 0,
    [CPID1] int NULL DEFAULT 0,
    [CPID2] int NULL DEFAULT 0,
    [CPID3] int NULL DEFAULT 0,
    [CPID4] int NULL DEFAULT 0,
    [PageIndex] int NULL DEFAULT 0,
    [PicCount] int NULL DEFAULT 0,
    [RepeatID] int NULL,
    [ScoreCount] int NULL DEFAULT 0,
    [ScorePrice] float NULL DEFAULT 0,
    [UserList] nvarchar(max) NULL,
    [CommentCount] int NULL DEFAULT 0,
    [DownLoadCount] int NULL DEFAULT 0,
    [DownLoadCountReal] int NULL DEFAULT 0,
    [FullReadCount] int NULL DEFAULT 0,
    [ShowType] int NULL DEFAULT 0,
    [MD5] nvarchar(500) NULL,
    [Refuse] nvarchar(500) NULL,
    [UpLoadDate] datetime NULL DEFAULT getdate()
);

CREATE TABLE [FunctionRole] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [FunctionID] int NULL,
    [RoleID] int NULL,
    [Type] int NULL DEFAULT 0,
    [UserID] int NULL
);

CREATE TABLE [Functions] (
    [FunctionID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ExpandURL] nvarchar(500) NULL,
    [FunctionName] nvarchar(500) NULL,
    [ImagePath] nvarchar(max) NULL,
    [OrderID] int NULL,
    [ParentID] int NULL,
    [URL] nvarchar(500) NULL
);

CREATE TABLE [Gift] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [Description] nvarchar(max) NULL,
    [Flag] int NULL DEFAULT 0,
    [Name] nvarchar(500) NULL,
    [Number] int NULL DEFAULT 0,
    [Point] int NULL DEFAULT 0,
    [Type] nvarchar(500) NULL
);

CREATE TABLE [IPBarred] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [Description] nvarchar(max) NULL,
    [Flag] int NULL DEFAULT 0,
    [IP] nvarchar(500) NULL
);

CREATE TABLE [LotteryAward] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [Flag] int NULL DEFAULT 0,
    [Name] nvarchar(500) NULL
);

CREATE TABLE [LotteryEvent] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [AwardIDs] nvarchar(500) NULL,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [Flag] int NULL DEFAULT 0,
    [Name] nvarchar(500) NULL
);

CREATE TABLE [LotterySetting] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EventID] int NULL,
    [Flag] int NULL DEFAULT 0,
    [SetDate] datetime NULL
);

CREATE TABLE [MeetingUser] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Attachment] nvarchar(500) NULL,
    [AttachmentName] nvarchar(500) NULL,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [DepartID] int NULL,
    [Email] nvarchar(500) NULL,
    [Flag] int NULL DEFAULT 0,
    [Mark] nvarchar(500) NULL,
    [Mobile] nvarchar(500) NULL,
    [Name] nvarchar(500) NULL,
    [QQ] nvarchar(500) NULL,
    [Sex] int NULL DEFAULT 0,
    [Status] int NULL DEFAULT 0,
    [Type] int NULL DEFAULT 0,
    [UserID] int NULL,
    [trade_no] nvarchar(500) NULL,
    [transaction_id] nvarchar(500) NULL
);

CREATE TABLE [Message] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Content] nvarchar(max) NULL,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [Flag] int NULL DEFAULT 0,
    [IsRead] int NULL DEFAULT 0,
    [OrderID] int NULL,
    [ReaderList] nvarchar(max) NULL,
    [ReplyCount] int NULL DEFAULT 0,
    [ReplyDate] datetime NULL,
    [Subject] nvarchar(500) NULL,
    [SysType] int NULL DEFAULT 0,
    [ToUserID] int NULL,
    [ToUserIsRead] int NULL DEFAULT 0,
    [Type] int NULL DEFAULT 0,
    [UserID] int NULL,
    [UserName] nvarchar(500) NULL
);

CREATE TABLE [MessageReply] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Content] nvarchar(max) NULL,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [Flag] int NULL DEFAULT 0,
    [IsRead] int NULL DEFAULT 0,
    [MsgID] int NULL,
    [OrderID] int NULL,
    [UserID] int NULL,
    [UserName] nvarchar(500) NULL
);

CREATE TABLE [NewsCategory] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [Flag] int NULL DEFAULT 0,
    [Name] nvarchar(500) NULL,
    [Sequence] int NULL DEFAULT 0,
    [Type] int NULL DEFAULT 0
);

CREATE TABLE [News] (
    [NewsID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CategoryID] int NULL,
    [CreateDate] datetime NULL DEFAULT getdate(),
    [IsDisplay] int NULL DEFAULT 0,
    [IsTop] int NULL DEFAULT 0,
    [Keywords] nvarchar(max) NULL,
    [MsgID] int NULL,
    [MsgReplyDate] datetime NULL,
    [NewsContent] nvarchar(max) NULL,
    [NewsFile] nvarchar(500) NULL,
    [NewsFlag] int NULL DEFAULT 0,
    [NewsTitle] nvarchar(500) NULL,
    [NewsType] nvarchar(500) NULL,
    [OrderID] int NULL,
    [ReadCount] int NULL DEFAULT 0,
    [Score] float NULL DEFAULT 0,
    [ScoreType] int NULL DEFAULT 0,
    [Sequence] int NULL DEFAULT 0,
    [Status] int NULL DEFAULT 0,
    [URL] nvarchar(500) NULL,
    [UserID] int NULL
);

CREATE TABLE [NoticeInfo] (
    [ObjectID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [NoticeName] nvarchar(500) NULL,
    [Mobile] nvarchar(500) NULL,
    [Accounts] nvarchar(500) NULL,
    [Password] nvarchar(500) NULL,
    [DataType] int NULL DEFAULT 0,
    [Flag] int NULL DEFAULT 0
);

CREATE TABLE [OperateLog] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ActionContent] nvarchar(max) NULL,
    [ActionType] nvarchar(500) NULL,
    [IP] nvarchar(500) NULL,
    [OperateDate] datetime NULL DEFAULT getdate(),
    [UserID] int NULL
);

CREATE TABLE [RechargeCard] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Amount] float NULL DEFAULT 0,
    [BeginDate] datetime NULL,
    [CardNo] nvarchar(500) NULL,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [CreateUserID] int NULL,
    [EndDate] datetime NULL,
    [Flag] int NULL DEFAULT 0,
    [Password] nvarchar(500) NULL,
    [Status] int NULL DEFAULT 0,
    [Type] nvarchar(500) NULL
);

CREATE TABLE [RegCode] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CardNo] nvarchar(500) NULL,
    [Amount] float NULL DEFAULT 0,
    [Password] nvarchar(500) NULL,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [Flag] int NULL DEFAULT 0,
    [UserID] int NULL,
    [transaction_id] nvarchar(500) NULL,
    [Status] int NULL DEFAULT 0,
    [UseDate] datetime NULL,
    [BeginDate] datetime NULL,
    [EndDate] datetime NULL,
    [UserName] nvarchar(500) NULL,
    [Name] nvarchar(500) NULL,
    [CreateUserName] nvarchar(500) NULL,
    [Type] nvarchar(500) NULL,
    [Score] float NULL DEFAULT 0,
    [CreateUserID] int NULL
);

CREATE TABLE [Role] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Flag] int NULL DEFAULT 0,
    [RoleName] nvarchar(500) NULL
);

CREATE TABLE [SendEmailList] (
    [SendEmailListID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ProjectID] int NULL,
    [Marking] nvarchar(500) NULL,
    [FromName] nvarchar(500) NULL,
    [Subject] nvarchar(500) NULL,
    [ToEmail] nvarchar(500) NULL,
    [ToName] nvarchar(500) NULL,
    [CcEmail] nvarchar(500) NULL,
    [BccEmail] nvarchar(500) NULL,
    [Body] nvarchar(max) NULL,
    [IsBodyHtml] bit NULL DEFAULT 0,
    [SendType] int NULL DEFAULT 0,
    [SendingTime] datetime NULL,
    [SendDate] datetime NULL,
    [SendStatus] int NULL DEFAULT 0,
    [ApplyUser] nvarchar(500) NULL,
    [Remark] nvarchar(max) NULL,
    [CreateDate] datetime NULL DEFAULT getdate()
);

CREATE TABLE [SurveyAnswer] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [SurveyID] int NULL,
    [OptionID] int NULL
);

CREATE TABLE [Survey] (
    [SurveyID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [CreateUserID] int NULL,
    [Flag] int NULL DEFAULT 0,
    [IsRadio] int NULL DEFAULT 0,
    [SurveyName] nvarchar(500) NULL
);

CREATE TABLE [SurveyOption] (
    [OptionID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Flag] int NULL DEFAULT 0,
    [OptionLetter] nvarchar(500) NULL,
    [OptionName] nvarchar(500) NULL,
    [OptionOrder] int NULL DEFAULT 0,
    [SurveyID] int NULL
);

CREATE TABLE [UserInstitutions] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Flag] int NULL DEFAULT 0,
    [Name] nvarchar(500) NULL,
    [Sequence] int NULL DEFAULT 0,
    [UserID] int NULL
);

CREATE TABLE [UserMessage] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [Flag] int NULL DEFAULT 0,
    [FromUserID] int NULL,
    [Message] nvarchar(max) NULL,
    [RelID] int NULL,
    [Type] int NULL DEFAULT 0,
    [UserID] int NULL,
    [Zan] nvarchar(500) NULL,
    [ZanList] nvarchar(500) NULL
);

CREATE TABLE [UserPoint] (
    [PointID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UserID] int NULL,
    [Point] int NULL DEFAULT 0,
    [PointType] nvarchar(500) NULL,
    [PointRemark] nvarchar(max) NULL,
    [GiftID] int NULL,
    [GiftStatus] int NULL DEFAULT 0,
    [GiftSendTime] nvarchar(500) NULL,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [Flag] int NULL DEFAULT 0
);

CREATE TABLE [UserScore] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [BankCard] nvarchar(500) NULL,
    [BankName] nvarchar(500) NULL,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [Flag] int NULL DEFAULT 0,
    [RelID] int NULL,
    [Score] float NULL DEFAULT 0,
    [trade_no] nvarchar(500) NULL,
    [transaction_id] nvarchar(500) NULL,
    [Type] int NULL DEFAULT 0,
    [UserID] int NULL,
    [UserName] nvarchar(500) NULL
);

CREATE TABLE [Users] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Address] nvarchar(500) NULL,
    [BookCategory] nvarchar(500) NULL,
    [bookCount] int NULL DEFAULT 0,
    [City] nvarchar(500) NULL,
    [Company] nvarchar(500) NULL,
    [CompanyID] int NULL,
    [Email] nvarchar(500) NULL,
    [Fax] nvarchar(500) NULL,
    [Flag] int NULL DEFAULT 0,
    [FromType] int NULL DEFAULT 0,
    [Gender] nvarchar(500) NULL,
    [giveScore] float NULL DEFAULT 0,
    [IsInstitutions] int NULL DEFAULT 0,
    [LastLoginIP] nvarchar(500) NULL,
    [LastLoginTime] datetime NULL,
    [LoginCount] int NULL DEFAULT 0,
    [Mark] nvarchar(500) NULL,
    [Mobile] nvarchar(500) NULL,
    [Modify] datetime NULL,
    [Name] nvarchar(500) NULL,
    [openid] nvarchar(500) NULL,
    [Password] nvarchar(500) NULL,
    [Phone] nvarchar(500) NULL,
    [PicUrl] nvarchar(500) NULL,
    [PostCode] nvarchar(500) NULL,
    [Province] nvarchar(500) NULL,
    [ReadCount] int NULL DEFAULT 0,
    [Regdate] datetime NULL DEFAULT getdate(),
    [RoleID] int NULL,
    [Score] float NULL DEFAULT 0,
    [SessionID] nvarchar(500) NULL,
    [ShareInfo] nvarchar(500) NULL,
    [Status] int NULL DEFAULT 0,
    [Title] nvarchar(500) NULL,
    [TuiguangUserID] int NULL,
    [UpdateDate] datetime NULL,
    [UserFocus] int NULL DEFAULT 0,
    [UserIdentityID] int NULL,
    [UserName] nvarchar(500) NULL,
    [UsersLevelBeginDate] datetime NULL,
    [UsersLevelID] int NULL,
    [UserTypeID] int NULL
);

CREATE TABLE [UsersLevel] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [BookPriceLimit] int NULL DEFAULT 0,
    [CreateTime] datetime NULL DEFAULT getdate(),
    [Description] nvarchar(max) NULL,
    [DownLoadCount] int NULL DEFAULT 0,
    [Flag] int NULL DEFAULT 0,
    [IsAllowUserApply] int NULL DEFAULT 0,
    [IsAutoPass] int NULL DEFAULT 0,
    [IsAutoPassGroup] int NULL DEFAULT 0,
    [IsFreeDownLoad] int NULL DEFAULT 0,
    [IsFreeDownLoadDays] int NULL DEFAULT 0,
    [IsFreeDownLoadTotal] bit NULL DEFAULT 0,
    [IsFreeRead] int NULL DEFAULT 0,
    [IsNoAd] int NULL DEFAULT 0,
    [Name] nvarchar(500) NULL,
    [Score] float NULL DEFAULT 0,
    [ScorePrice] float NULL DEFAULT 0,
    [Space] int NULL DEFAULT 0,
    [TotalDownLoadCount] int NULL DEFAULT 0,
    [UpLoadCount] int NULL DEFAULT 0,
    [UserGroupLimit] int NULL DEFAULT 0,
    [ValidDays] int NULL DEFAULT 0,
    [VipLevel] int NULL DEFAULT 0
);

CREATE TABLE [UserType] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(500) NULL,
    [Url] nvarchar(500) NULL,
    [Flag] int NULL DEFAULT 0,
    [Level] int NULL DEFAULT 0,
    [Type] int NULL DEFAULT 0,
    [ParentID] int NULL,
    [ScorePrice] float NULL DEFAULT 0,
    [VirtualRoot] nvarchar(500) NULL,
    [FileRoot] nvarchar(500) NULL,
    [MD5] nvarchar(500) NULL,
    [RepeatID] int NULL,
    [BookShareFolderID] int NULL,
    [CostRead] float NULL DEFAULT 0,
    [OpenType] int NULL DEFAULT 0,
    [Sequence] int NULL DEFAULT 0,
    [FromType] int NULL DEFAULT 0,
    [UserCount] int NULL DEFAULT 0,
    [UserList] nvarchar(max) NULL
);

CREATE TABLE [WorkFlowRecord] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ObjID] int NULL,
    [ObjTableName] nvarchar(500) NULL
);

CREATE TABLE [WorkStepEmail] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [RoleID] int NULL,
    [StepID] int NULL,
    [UserID] int NULL,
    [WorkID] int NULL
);

CREATE TABLE [WorkStep] (
    [WorkStepID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [WorkID] int NULL,
    [StepName] nvarchar(500) NULL,
    [ApproveRoleID] int NULL,
    [ApproveUserID] int NULL,
    [StepOrder] int NULL DEFAULT 0,
    [BackStepOrder] int NULL DEFAULT 0,
    [IsLastStep] int NULL DEFAULT 0
);
-- Tables that the code's SQL reads but no model class maps.
CREATE TABLE [Project] (
    [ProjectID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ProjectName] nvarchar(200) NULL
);

CREATE TABLE [P_Province] (
    [ProvinceID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ProvinceName] nvarchar(100) NULL
);

CREATE TABLE [EU_Users] (
    [UserID] nvarchar(50) NOT NULL PRIMARY KEY,
    [ChineseName] nvarchar(100) NULL,
    [Sex] nvarchar(10) NULL,
    [Department] nvarchar(200) NULL,
    [Title] nvarchar(200) NULL,
    [Mobile] nvarchar(50) NULL,
    [CompanyName] nvarchar(200) NULL,
    [ProvinceID] int NULL,
    [CityID] int NULL
);

GO

CREATE TABLE [BookRecommend] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [DocID] int NULL DEFAULT 0,
    [Sequence] int NULL DEFAULT 0,
    [CreateTime] datetime NULL DEFAULT getdate()
);
GO

-- Views that the DAL reads.
CREATE VIEW BookFavoritesView AS
    SELECT b.*, f.ID AS FavoritesID, f.UserID AS FavoritesUserID, f.FolderID, f.CreateTime AS FavoritesDate
    FROM BookFavorites f INNER JOIN Book b ON f.DocID = b.ID WHERE f.Flag = 0;
GO

CREATE VIEW BookMarkView AS
    SELECT b.*, m.UserID AS MarkUserID, m.FolderID, m.CreateTime AS MarkDate, m.PageIndex AS MarkPageIndex
    FROM Bookmark m INNER JOIN Book b ON m.DocID = b.ID;
GO

-- DB_FlexPaper.GetDownLoad filters this view by MarkUserID and MarkDate and orders it by DownLoadDate.
CREATE VIEW BookDownLoadView AS
    SELECT b.*, d.UserID AS DownLoadUserID, d.UserID AS MarkUserID, d.FolderID, d.CreateTime AS DownLoadDate, d.CreateTime AS MarkDate
    FROM BookDownLoad d INNER JOIN Book b ON d.DocID = b.ID;
GO

CREATE VIEW BookCommentView AS
    SELECT c.ID, c.Comment, c.CreateTime, c.DocID, c.Flag, c.IP, c.IsRead, c.UserID, u.UserName, u.PicUrl, b.UserID AS BookUserID, b.Title
    FROM BookComment c INNER JOIN Book b ON c.DocID = b.ID LEFT JOIN Users u ON c.UserID = u.ID;
GO

CREATE VIEW RechargeCardView AS
    SELECT r.*, u.UserName
    FROM RechargeCard r LEFT JOIN Users u ON r.CreateUserID = u.ID;
GO

CREATE VIEW NewsView AS
    SELECT n.*, c.Name AS CategoryName, c.Type
    FROM News n LEFT JOIN NewsCategory c ON n.CategoryID = c.ID;
GO

CREATE VIEW EU_ADView AS
    SELECT a.*, c.ColumnName, t.AdTypeName
    FROM EU_AD a LEFT JOIN EU_AdColumn c ON a.AdColumnID = c.ID LEFT JOIN EU_AdType t ON a.AdTypeID = t.AdTypeID;
GO

CREATE VIEW BookGroupView AS
    SELECT g.*, c.NodeCode, u.UserName
    FROM BookGroup g LEFT JOIN BookGroupCategory c ON g.CID = c.ID LEFT JOIN Users u ON g.UserID = u.ID;
GO

CREATE VIEW BookShareFolderUserGroupView AS
    SELECT s.*, g.Name AS UserGroupName
    FROM BookShareFolderUserGroup s LEFT JOIN BookUserGroup g ON s.UserGroupID = g.ID;
GO

CREATE VIEW BookGroupMulubookView AS
    SELECT b.*, mb.MuluID, mb.Sequence, mu.GroupID
    FROM BookGroupMuluBook mb INNER JOIN Book b ON mb.DocID = b.ID LEFT JOIN BookGroupMulu mu ON mb.MuluID = mu.ID;
GO

CREATE VIEW BookUserGroupUserView AS
    SELECT gu.*, u.UserName
    FROM BookUserGroupUser gu LEFT JOIN Users u ON gu.UserID = u.ID;
GO

CREATE VIEW BookRecommendView AS
    SELECT r.ID, r.DocID, r.Sequence, r.CreateTime, b.Title, b.NodeCode, b.UserID
    FROM BookRecommend r INNER JOIN Book b ON r.DocID = b.ID;
GO

-- Stored procedures of the mail queue (SendEmailList).
CREATE PROCEDURE GetAllEmails
AS
BEGIN
    SELECT * FROM Emails WHERE Flag = 0
END;
GO

CREATE PROCEDURE InsertSendEmailList
    @ProjectID int, @Marking nvarchar(500), @FromName nvarchar(500), @Subject nvarchar(500),
    @ToEmail nvarchar(max), @ToName nvarchar(max), @CcEmail nvarchar(max), @BccEmail nvarchar(max),
    @Body nvarchar(max), @IsBodyHtml bit, @SendType int, @SendingTime datetime, @SendDate datetime,
    @SendStatus int, @ApplyUser nvarchar(500), @Remark nvarchar(max)
AS
BEGIN
    INSERT INTO SendEmailList (ProjectID, Marking, FromName, Subject, ToEmail, ToName, CcEmail, BccEmail, Body,
        IsBodyHtml, SendType, SendingTime, SendDate, SendStatus, ApplyUser, Remark, CreateDate)
    VALUES (@ProjectID, @Marking, @FromName, @Subject, @ToEmail, @ToName, @CcEmail, @BccEmail, @Body,
        @IsBodyHtml, @SendType, @SendingTime, @SendDate, @SendStatus, @ApplyUser, @Remark, getdate());
    SELECT SCOPE_IDENTITY()
END;
GO

CREATE PROCEDURE UpdateTimedSendingEmail
    @ProjectID int, @Marking nvarchar(500), @ToEmail nvarchar(max), @Subject nvarchar(500),
    @NewProjectID int, @NewMarking nvarchar(500), @NewFromName nvarchar(500), @NewSubject nvarchar(500),
    @NewToEmail nvarchar(max), @NewToName nvarchar(max), @NewCcEmail nvarchar(max), @NewBccEmail nvarchar(max),
    @NewBody nvarchar(max), @NewIsBodyHtml bit, @NewSendingTime datetime, @NewRemark nvarchar(max)
AS
BEGIN
    UPDATE SendEmailList SET ProjectID = @NewProjectID, Marking = @NewMarking, FromName = @NewFromName,
        Subject = @NewSubject, ToEmail = @NewToEmail, ToName = @NewToName, CcEmail = @NewCcEmail,
        BccEmail = @NewBccEmail, Body = @NewBody, IsBodyHtml = @NewIsBodyHtml, SendingTime = @NewSendingTime,
        Remark = @NewRemark
    WHERE ProjectID = @ProjectID AND Marking = @Marking AND ToEmail = @ToEmail AND Subject = @Subject
        AND SendType = 1 AND SendStatus = 0
END;
GO

CREATE PROCEDURE DeleteTimedSendingEmail
    @ProjectID int, @Marking nvarchar(500), @ToEmail nvarchar(max), @Subject nvarchar(500)
AS
BEGIN
    UPDATE SendEmailList SET SendStatus = 3
    WHERE ProjectID = @ProjectID AND Marking = @Marking AND Subject = @Subject
        AND (@ToEmail IS NULL OR ToEmail = @ToEmail) AND SendType = 1 AND SendStatus = 0
END;
GO
