-- Forum database schema for SQL Server (DBType=2 in web.config).
-- Run once on an empty database, as one batch (no GO lines needed).
-- Column names and types follow what the Dal classes in DotBBS.Data read and write:
-- keys are int identity; flags bit; times datetime; text compared with '=' is
-- nvarchar, free-length text is ntext. Columns that the Dal parses without
-- checking for empty are NOT NULL with a default; so are all int, bit and
-- nvarchar columns, so that 'Score+1', 'IsDeleting=0' and string handling in
-- the Bll never meet NULL.

-- Ads (AdDal)
CREATE TABLE DotAd (
    ID int identity(1,1) primary key,
    AdName nvarchar(100) NOT NULL DEFAULT (''),
    AdType nvarchar(50) NOT NULL DEFAULT (''),
    AdText nvarchar(500) NOT NULL DEFAULT (''),
    AdPic nvarchar(255) NOT NULL DEFAULT (''),
    AdUrl nvarchar(255) NOT NULL DEFAULT (''),
    UpdateTime datetime NULL
);

-- Announcements (AnnounceDal)
CREATE TABLE DotAnnounce (
    ID int identity(1,1) primary key,
    Title nvarchar(255) NOT NULL DEFAULT (''),
    Writer nvarchar(50) NOT NULL DEFAULT (''),
    Content ntext NULL,
    UpdateTime datetime NULL
);

-- Board groups (BigClassDal); BoardMasters is a comma separated UserID list
CREATE TABLE DotBigClass (
    BigClassID int identity(1,1) primary key,
    BigClassName nvarchar(100) NOT NULL DEFAULT (''),
    BigClassPos int NOT NULL DEFAULT (0),
    Info ntext NULL,
    IsShow bit NOT NULL DEFAULT (0),
    BoardMasters nvarchar(500) NOT NULL DEFAULT ('')
);

-- Topics a user has collected (ColTopicsDal)
CREATE TABLE DotColTopics (
    ID int identity(1,1) primary key,
    UserID nvarchar(50) NOT NULL DEFAULT (''),
    TID int NOT NULL DEFAULT (0),
    AddTime datetime NULL
);

-- Site settings, one row (ConfigDal); OnlineSep is in minutes (OnlineBll.DeleteOnline)
CREATE TABLE DotConfig (
    ID int identity(1,1) primary key,
    SiteName nvarchar(100) NOT NULL DEFAULT (''),
    Logo nvarchar(255) NOT NULL DEFAULT (''),
    DisallowIP ntext NULL,
    IsCloseReg bit NOT NULL DEFAULT (0),
    IsCloseBBS bit NOT NULL DEFAULT (0),
    PostPay int NOT NULL DEFAULT (0),
    ReplyPay int NOT NULL DEFAULT (0),
    GoodPay int NOT NULL DEFAULT (0),
    DelPost int NOT NULL DEFAULT (0),
    DelReply int NOT NULL DEFAULT (0),
    CancelGood int NOT NULL DEFAULT (0),
    SiteUrl nvarchar(255) NOT NULL DEFAULT (''),
    SiteDescript nvarchar(500) NOT NULL DEFAULT (''),
    SiteKeyWords nvarchar(500) NOT NULL DEFAULT (''),
    FileType nvarchar(255) NOT NULL DEFAULT (''),
    FileSize int NOT NULL DEFAULT (0),
    Filters ntext NULL,
    FilterEvent nvarchar(50) NOT NULL DEFAULT (''),
    BadWords ntext NULL,
    OnlineSep int NOT NULL DEFAULT (0),
    RegPayScore int NOT NULL DEFAULT (0),
    RegPayMoney int NOT NULL DEFAULT (0),
    LoginPayScore int NOT NULL DEFAULT (0),
    LoginPayMoney int NOT NULL DEFAULT (0),
    IsCloseTopic bit NOT NULL DEFAULT (0),
    IsClosePost bit NOT NULL DEFAULT (0),
    IsUrlTrans bit NOT NULL DEFAULT (0),
    UrlTransExt nvarchar(20) NOT NULL DEFAULT (''),
    SkinName nvarchar(50) NOT NULL DEFAULT (''),
    TitleExt nvarchar(255) NOT NULL DEFAULT (''),
    TopicNumBase int NOT NULL DEFAULT (0),
    ReplyNumBase int NOT NULL DEFAULT (0),
    UserNumBase int NOT NULL DEFAULT (0),
    IsShowRecentCount bit NOT NULL DEFAULT (0)
);

-- Friends (FriendDal)
CREATE TABLE DotFriend (
    ID int identity(1,1) primary key,
    UserID nvarchar(50) NOT NULL DEFAULT (''),
    FriendUser nvarchar(50) NOT NULL DEFAULT (''),
    AddTime datetime NULL
);

-- Level images (LevelImgDal); ScoreArea is 'min-max'
CREATE TABLE DotLevelImg (
    ID int identity(1,1) primary key,
    LevelName nvarchar(50) NOT NULL DEFAULT (''),
    ScoreArea nvarchar(50) NOT NULL DEFAULT (''),
    Img nvarchar(255) NOT NULL DEFAULT ('')
);

-- Links (LinkDal)
CREATE TABLE DotLink (
    ID int identity(1,1) primary key,
    Type nvarchar(50) NOT NULL DEFAULT (''),
    LText nvarchar(100) NOT NULL DEFAULT (''),
    Pic nvarchar(255) NOT NULL DEFAULT (''),
    Url nvarchar(255) NOT NULL DEFAULT (''),
    UpdateTime datetime NULL,
    WebInfo ntext NULL,
    IsPass bit NOT NULL DEFAULT (0),
    IsIndex bit NOT NULL DEFAULT (0)
);

-- Messages (MailDal); ToUser is a comma separated UserID list
CREATE TABLE DotMail (
    MailID int identity(1,1) primary key,
    ToUser nvarchar(1000) NOT NULL DEFAULT (''),
    FromUser nvarchar(50) NOT NULL DEFAULT (''),
    Title nvarchar(255) NOT NULL DEFAULT (''),
    Content ntext NULL,
    AddTime datetime NULL,
    IsRead bit NOT NULL DEFAULT (0),
    IsDelete bit NOT NULL DEFAULT (0)
);

-- Most users ever online, one row (MaxOnlineDal)
CREATE TABLE DotMaxOnline (
    ID int identity(1,1) primary key,
    MaxNum int NOT NULL DEFAULT (0),
    AddTime datetime NOT NULL DEFAULT (getdate())
);

-- Users online now (OnlineDal)
CREATE TABLE DotOnline (
    ID int identity(1,1) primary key,
    UserID nvarchar(50) NOT NULL DEFAULT (''),
    LastActiveTime datetime NOT NULL DEFAULT (getdate()),
    IP nvarchar(50) NOT NULL DEFAULT (''),
    LocateType nvarchar(50) NOT NULL DEFAULT (''),
    BigClassID int NOT NULL DEFAULT (0),
    SmallClassID int NOT NULL DEFAULT (0),
    LocateUrl nvarchar(1000) NOT NULL DEFAULT ('')
);

-- Install-time random values, one row (PreRndDal, PreRndBll.ExePreUpdate)
CREATE TABLE DotPreRnd (
    ID int identity(1,1) primary key,
    IsFirst bit NOT NULL DEFAULT (0),
    CookiePre nvarchar(20) NOT NULL DEFAULT (''),
    SafeStart int NOT NULL DEFAULT (0)
);

-- Replies (ReplyDal)
CREATE TABLE DotReply (
    ID int identity(1,1) primary key,
    TID int NOT NULL DEFAULT (0),
    UserID nvarchar(50) NOT NULL DEFAULT (''),
    Content ntext NULL,
    AddTime datetime NULL,
    AddOn ntext NULL,
    IsGuest bit NOT NULL DEFAULT (0),
    IsHideAddOn bit NOT NULL DEFAULT (0),
    IsScoreRank bit NOT NULL DEFAULT (0),
    ScoreRank int NOT NULL DEFAULT (0),
    IsMoneyRank bit NOT NULL DEFAULT (0),
    MoneyRank int NOT NULL DEFAULT (0),
    UpdateTime datetime NULL
);

-- Boards (SmallClassDal); BoardMasters is a comma separated UserID list
CREATE TABLE DotSmallClass (
    SmallClassID int identity(1,1) primary key,
    BigClassID int NOT NULL DEFAULT (0),
    SmallClassName nvarchar(100) NOT NULL DEFAULT (''),
    SmallClassPos int NOT NULL DEFAULT (0),
    Info ntext NULL,
    IsShow bit NOT NULL DEFAULT (0),
    IsLock bit NOT NULL DEFAULT (0),
    BoardMasters nvarchar(500) NOT NULL DEFAULT ('')
);

-- Topics (TopicDal)
CREATE TABLE DotTopic (
    ID int identity(1,1) primary key,
    TopType int NOT NULL DEFAULT (0),
    IsBest bit NOT NULL DEFAULT (0),
    AddTime datetime NULL,
    ViewCount int NOT NULL DEFAULT (0),
    IsBesting bit NOT NULL DEFAULT (0),
    IsDeleting bit NOT NULL DEFAULT (0),
    IsWorse bit NOT NULL DEFAULT (0),
    UserID nvarchar(50) NOT NULL DEFAULT (''),
    BigClassID int NOT NULL DEFAULT (0),
    SmallClassID int NOT NULL DEFAULT (0),
    Title nvarchar(255) NOT NULL DEFAULT (''),
    Content ntext NULL,
    IsLocked bit NOT NULL DEFAULT (0),
    IsGuest bit NOT NULL DEFAULT (0),
    IsHide bit NOT NULL DEFAULT (0),
    IsHideAddon bit NOT NULL DEFAULT (0),
    IsReplyInMail bit NOT NULL DEFAULT (0),
    IsScoreRank bit NOT NULL DEFAULT (0),
    ScoreRank int NOT NULL DEFAULT (0),
    IsMoneyRank bit NOT NULL DEFAULT (0),
    MoneyRank int NOT NULL DEFAULT (0),
    LastReplyID int NOT NULL DEFAULT (0),
    LastReplyTime datetime NULL,
    LastReplyUserID nvarchar(50) NOT NULL DEFAULT (''),
    LastReplyContent ntext NULL,
    UpdateTime datetime NULL
);

-- Users (UserDal); UserPass holds 16 characters of an MD5 hex string
CREATE TABLE DotUser (
    UID int identity(1,1) primary key,
    UserID nvarchar(50) NOT NULL DEFAULT (''),
    UserPass nvarchar(50) NOT NULL DEFAULT (''),
    UserType nvarchar(20) NOT NULL DEFAULT (''),
    EMail nvarchar(100) NOT NULL DEFAULT (''),
    NickName nvarchar(50) NOT NULL DEFAULT (''),
    RealName nvarchar(50) NOT NULL DEFAULT (''),
    Sex nvarchar(10) NOT NULL DEFAULT (''),
    PostCode int NOT NULL DEFAULT (0),
    School nvarchar(100) NOT NULL DEFAULT (''),
    Pic nvarchar(255) NOT NULL DEFAULT (''),
    Birthday datetime NULL,
    HomePage nvarchar(255) NOT NULL DEFAULT (''),
    Info ntext NULL,
    Signater ntext NULL,
    Address nvarchar(255) NOT NULL DEFAULT (''),
    Tel nvarchar(50) NOT NULL DEFAULT (''),
    QQ nvarchar(50) NOT NULL DEFAULT (''),
    MSN nvarchar(100) NOT NULL DEFAULT (''),
    Question nvarchar(100) NOT NULL DEFAULT (''),
    Answer nvarchar(100) NOT NULL DEFAULT (''),
    IsPassed bit NOT NULL DEFAULT (0),
    IsLocked bit NOT NULL DEFAULT (0),
    RegDate datetime NULL,
    LastDate datetime NULL,
    LastIP nvarchar(50) NOT NULL DEFAULT (''),
    Logtimes int NOT NULL DEFAULT (0),
    BigClassIDS nvarchar(500) NOT NULL DEFAULT (''),
    SmallClassIDS nvarchar(500) NOT NULL DEFAULT (''),
    Score int NOT NULL DEFAULT (0),
    DotMoney int NOT NULL DEFAULT (0),
    SysDotPass nvarchar(50) NOT NULL DEFAULT ('')
);

-- User rank groups (UserClassDal)
CREATE TABLE DotUserClass (
    ucID int identity(1,1) primary key,
    ucName nvarchar(50) NOT NULL DEFAULT (''),
    IsDefault bit NOT NULL DEFAULT (0)
);

-- User ranks (UserClassItemDal); uiArea is 'min-max' score
CREATE TABLE DotUserClassItem (
    uiID int identity(1,1) primary key,
    ucID int NOT NULL DEFAULT (0),
    uiName nvarchar(50) NOT NULL DEFAULT (''),
    uiArea nvarchar(50) NOT NULL DEFAULT ('')
);

-- Rows that must exist before the site runs

INSERT INTO DotConfig (SiteName, Logo, DisallowIP, IsCloseReg, IsCloseBBS, PostPay, ReplyPay, GoodPay, DelPost, DelReply, CancelGood, SiteUrl, SiteDescript, SiteKeyWords, FileType, FileSize, Filters, FilterEvent, BadWords, OnlineSep, RegPayScore, RegPayMoney, LoginPayScore, LoginPayMoney, IsCloseTopic, IsClosePost, IsUrlTrans, UrlTransExt, SkinName, TitleExt, TopicNumBase, ReplyNumBase, UserNumBase, IsShowRecentCount)
VALUES ('Forum', 'images/logo.gif', '', 0, 0, 2, 1, 5, 2, 1, 5, 'http://localhost/', '', '', 'jpg,gif,png,zip,rar', 1024, '', '', '', 20, 10, 10, 1, 1, 0, 0, 0, '.aspx', 'default', '', 0, 0, 0, 0);

-- IsFirst=1: PreRndBll.ExePreUpdate replaces CookiePre and SafeStart on first run
INSERT INTO DotPreRnd (IsFirst, CookiePre, SafeStart) VALUES (1, 'a1b2c3', 1);

INSERT INTO DotMaxOnline (MaxNum) VALUES (0);
