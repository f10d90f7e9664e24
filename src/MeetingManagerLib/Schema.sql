CREATE TABLE Meeting_Meeting (
    ID INTEGER IDENTITY(1,1) PRIMARY KEY,
    MeetingID INT,
    FlowID NVARCHAR(50),
    RoomID NVARCHAR(50),
    Title NVARCHAR(200),
    Persons NVARCHAR(1000),
    RecordPersons NVARCHAR(500),
    OtherPerson NVARCHAR(500),
    Schedule NVARCHAR(2000),
    BeginDate DATETIME,
    EndDate DATETIME,
    Summary NVARCHAR(4000),
    ChairID NVARCHAR(50),
    ChairName NVARCHAR(50),
    PublishUserID NVARCHAR(50),
    CreateDate DATETIME,
    FileID INT,
    MeetingStatus NVARCHAR(10),
    BusinessStatus NVARCHAR(10)
);
CREATE TABLE Meeting_Schedule (
    ID INTEGER IDENTITY(1,1) PRIMARY KEY,
    ScheduleID INT,
    MeetingID INT,
    Topic NVARCHAR(500),
    Persons NVARCHAR(1000),
    Project NVARCHAR(200),
    Customer NVARCHAR(200),
    IsPublic NVARCHAR(10)
);
CREATE TABLE Meeting_Note (
    ID INTEGER IDENTITY(1,1) PRIMARY KEY,
    DecideID INT,
    MeetingID INT,
    Topic NVARCHAR(500),
    ExecPerson NVARCHAR(200),
    DuePerson NVARCHAR(200),
    BeginDate DATETIME,
    EndDate DATETIME
);
CREATE TABLE System_Users (UserID NVARCHAR(50) PRIMARY KEY, UserName NVARCHAR(50));
CREATE TABLE System_MeetingRoom (RoomID NVARCHAR(50) PRIMARY KEY, RoomName NVARCHAR(100));
CREATE TABLE System_File (FileID INT PRIMARY KEY);
CREATE TABLE WF_FLOW (FlowID NVARCHAR(50) PRIMARY KEY, FlowName NVARCHAR(100), FlowCatalog INT);
CREATE TABLE WF_FlowUser (FlowID NVARCHAR(50), UserID NVARCHAR(50));
CREATE TABLE WF_MainProgress (ProgressID NVARCHAR(50) PRIMARY KEY, FlowID NVARCHAR(50), BusinessID INT, ProgressStatus INT);
