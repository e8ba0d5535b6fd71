-- ConnectUs/Map4Connect tables for the MySQL/MariaDB provider. The 014 DAOs lower-case table and
-- column names for MySQL, so the tables are created in lower case.
CREATE TABLE IF NOT EXISTS tbuser (
    id int AUTO_INCREMENT PRIMARY KEY,
    username longtext,
    password longtext,
    email longtext,
    typeuser int,
    createddate datetime,
    expirationdate datetime
);

CREATE TABLE IF NOT EXISTS tbproject (
    id int AUTO_INCREMENT PRIMARY KEY,
    identifierguid longtext,
    name longtext,
    description longtext,
    workspacedirectory longtext,
    createddate datetime,
    lastupdatedate datetime
);

CREATE TABLE IF NOT EXISTS tbdatatype (
    id int AUTO_INCREMENT PRIMARY KEY,
    datatypeguid longtext,
    name longtext,
    description longtext,
    typevalue int,
    lastupdatedate datetime,
    minimumlength int,
    maximumlength int,
    minimumvalue bigint,
    maximumvalue bigint,
    regexvalidate longtext,
    delimiter longtext,
    delimitedvalue longtext,
    iscasesensitivevalue tinyint(1),
    booleanresulttype longtext,
    numericcharacter longtext,
    decimalfirstcount int,
    decimalsecondcount int,
    istousedecimalcharacterinmapping tinyint(1),
    datetimeformat longtext,
    projectid bigint
);

CREATE TABLE IF NOT EXISTS tblayout (
    id int AUTO_INCREMENT PRIMARY KEY,
    layoutguid longtext,
    name longtext,
    description longtext,
    layouttype int,
    packageguid longtext,
    projectid bigint,
    lastupdatedate datetime,
    valuecontent longtext,
    xmlshemavalidatorpath longtext
);

CREATE TABLE IF NOT EXISTS tbmapper (
    id int AUTO_INCREMENT PRIMARY KEY,
    mapperguid longtext,
    name longtext,
    description longtext,
    isxpathmapper tinyint(1),
    inputlayoutguid longtext,
    targetlayoutguid longtext,
    packageguid longtext,
    projectid bigint,
    lastupdatedate datetime,
    valuecontent longtext
);

CREATE TABLE IF NOT EXISTS tbfolder (
    id int AUTO_INCREMENT PRIMARY KEY,
    folderguid longtext,
    name longtext,
    description longtext,
    sequence int,
    projectid bigint,
    createddate datetime
);

CREATE TABLE IF NOT EXISTS tbpackage (
    id int AUTO_INCREMENT PRIMARY KEY,
    packageguid longtext,
    folderguid longtext,
    name longtext,
    description longtext,
    sequence int,
    projectid bigint,
    createddate datetime
);

CREATE TABLE IF NOT EXISTS tbemail (
    id int AUTO_INCREMENT PRIMARY KEY,
    emailguid longtext,
    name longtext,
    valuecontent longtext,
    lastupdatedate datetime
);

CREATE TABLE IF NOT EXISTS tbhistory (
    id int AUTO_INCREMENT PRIMARY KEY,
    projectid bigint,
    userid int,
    elementguid longtext,
    elementname longtext,
    typechange int,
    description longtext,
    changedcontent longtext,
    createddate datetime
);

CREATE TABLE IF NOT EXISTS tbprojectcheckoutitem (
    id int AUTO_INCREMENT PRIMARY KEY,
    projectid bigint,
    userid int,
    elementguid longtext,
    elementname longtext,
    elementitemtype int,
    createddate datetime
);

CREATE TABLE IF NOT EXISTS tbmapconnector (
    id int AUTO_INCREMENT PRIMARY KEY,
    mapconnectorguid longtext,
    mapcontrolguid longtext,
    name longtext,
    description longtext,
    connectortype int,
    projectid bigint,
    lastupdatedate datetime,
    valuecontent longtext
);

CREATE TABLE IF NOT EXISTS tbmapcontrol (
    id int AUTO_INCREMENT PRIMARY KEY,
    mapcontrolguid longtext,
    name longtext,
    description longtext,
    projectid bigint,
    lastupdatedate datetime,
    valuecontent longtext
);
