-- ConnectUs/Map4Connect tables for the SQLite provider, as the 014 DAOs read and write them.
CREATE TABLE IF NOT EXISTS tbUser (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    UserName TEXT,
    Password TEXT,
    Email TEXT,
    TypeUser INTEGER,
    CreatedDate DATETIME,
    ExpirationDate DATETIME
);

CREATE TABLE IF NOT EXISTS tbProject (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    IdentifierGuid TEXT,
    Name TEXT,
    Description TEXT,
    WorkspaceDirectory TEXT,
    CreatedDate DATETIME,
    LastUpdateDate DATETIME
);

CREATE TABLE IF NOT EXISTS tbDataType (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    DataTypeGuid TEXT,
    Name TEXT,
    Description TEXT,
    TypeValue INTEGER,
    LastUpdateDate DATETIME,
    MinimumLength INTEGER,
    MaximumLength INTEGER,
    MinimumValue INTEGER,
    MaximumValue INTEGER,
    RegexValidate TEXT,
    Delimiter TEXT,
    DelimitedValue TEXT,
    IsCaseSensitiveValue INTEGER,
    BooleanResultType TEXT,
    NumericCharacter TEXT,
    DecimalFirstCount INTEGER,
    DecimalSecondCount INTEGER,
    IsToUseDecimalCharacterInMapping INTEGER,
    DateTimeFormat TEXT,
    ProjectId INTEGER
);

CREATE TABLE IF NOT EXISTS tbLayout (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    LayoutGuid TEXT,
    Name TEXT,
    Description TEXT,
    LayoutType INTEGER,
    PackageGuid TEXT,
    ProjectId INTEGER,
    LastUpdateDate DATETIME,
    ValueContent TEXT,
    XmlShemaValidatorPath TEXT
);

CREATE TABLE IF NOT EXISTS tbMapper (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    MapperGuid TEXT,
    Name TEXT,
    Description TEXT,
    IsXPathMapper INTEGER,
    InputLayoutGuid TEXT,
    TargetLayoutGuid TEXT,
    PackageGuid TEXT,
    ProjectId INTEGER,
    LastUpdateDate DATETIME,
    ValueContent TEXT
);

CREATE TABLE IF NOT EXISTS tbFolder (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    FolderGuid TEXT,
    Name TEXT,
    Description TEXT,
    Sequence INTEGER,
    ProjectId INTEGER,
    CreatedDate DATETIME
);

CREATE TABLE IF NOT EXISTS tbPackage (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    PackageGuid TEXT,
    FolderGuid TEXT,
    Name TEXT,
    Description TEXT,
    Sequence INTEGER,
    ProjectId INTEGER,
    CreatedDate DATETIME
);

CREATE TABLE IF NOT EXISTS tbEmail (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    EmailGuid TEXT,
    Name TEXT,
    ValueContent TEXT,
    LastUpdateDate DATETIME
);

CREATE TABLE IF NOT EXISTS tbHistory (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    ProjectId INTEGER,
    UserId INTEGER,
    ElementGuid TEXT,
    ElementName TEXT,
    TypeChange INTEGER,
    Description TEXT,
    ChangedContent TEXT,
    CreatedDate DATETIME
);

CREATE TABLE IF NOT EXISTS tbProjectCheckoutItem (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    ProjectId INTEGER,
    UserId INTEGER,
    ElementGuid TEXT,
    ElementName TEXT,
    ElementItemType INTEGER,
    CreatedDate DATETIME
);

CREATE TABLE IF NOT EXISTS tbMapConnector (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    MapConnectorGuid TEXT,
    MapControlGuid TEXT,
    Name TEXT,
    Description TEXT,
    ConnectorType INTEGER,
    ProjectId INTEGER,
    LastUpdateDate DATETIME,
    ValueContent TEXT
);

CREATE TABLE IF NOT EXISTS tbMapControl (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    MapControlGuid TEXT,
    Name TEXT,
    Description TEXT,
    ProjectId INTEGER,
    LastUpdateDate DATETIME,
    ValueContent TEXT
);
