-- Map4Connect tables for the PostgreSQL provider (DbProviderType PostgreSQL), as the 043 DAOs read and write them.
-- IsCheckoutItem and UserIdCheckout of layouts and mappers are computed from tbProjectCheckoutItem by the DAOs.
CREATE TABLE IF NOT EXISTS public."tbUser" (
    "Id" serial PRIMARY KEY,
    "UserName" text NOT NULL,
    "Password" text,
    "Email" text,
    "TypeUser" integer NOT NULL DEFAULT 0,
    "CreatedDate" timestamp,
    "ExpirationDate" timestamp
);

CREATE TABLE IF NOT EXISTS public."tbProject" (
    "Id" serial PRIMARY KEY,
    "IdentifierGuid" text NOT NULL,
    "Name" text,
    "Description" text,
    "WorkspaceDirectory" text,
    "CreatedDate" timestamp,
    "LastUpdateDate" timestamp
);

CREATE TABLE IF NOT EXISTS public."tbDataType" (
    "Id" serial PRIMARY KEY,
    "DataTypeGuid" text NOT NULL,
    "Name" text,
    "Description" text,
    "TypeValue" integer NOT NULL DEFAULT 0,
    "LastUpdateDate" timestamp,
    "MinimumLength" integer,
    "MaximumLength" integer,
    "MinimumValue" bigint,
    "MaximumValue" bigint,
    "RegexValidate" text,
    "Delimiter" text,
    "DelimitedValue" text,
    "IsCaseSensitiveValue" boolean,
    "BooleanResultType" text,
    "NumericCharacter" text,
    "DecimalFirstCount" integer,
    "DecimalSecondCount" integer,
    "IsToUseDecimalCharacterInMapping" boolean,
    "DateTimeFormat" text,
    "ProjectId" bigint
);

CREATE TABLE IF NOT EXISTS public."tbLayout" (
    "Id" serial PRIMARY KEY,
    "LayoutGuid" text NOT NULL,
    "Name" text,
    "Description" text,
    "LayoutType" integer NOT NULL DEFAULT 0,
    "PackageGuid" text,
    "ProjectId" bigint,
    "LastUpdateDate" timestamp,
    "ValueContent" text,
    "XmlShemaValidatorPath" text
);

CREATE TABLE IF NOT EXISTS public."tbMapper" (
    "Id" serial PRIMARY KEY,
    "MapperGuid" text NOT NULL,
    "Name" text,
    "Description" text,
    "IsXPathMapper" boolean NOT NULL DEFAULT false,
    "InputLayoutGuid" text,
    "TargetLayoutGuid" text,
    "PackageGuid" text,
    "ProjectId" bigint,
    "LastUpdateDate" timestamp,
    "ValueContent" text
);

CREATE TABLE IF NOT EXISTS public."tbFolder" (
    "Id" serial PRIMARY KEY,
    "FolderGuid" text NOT NULL,
    "Name" text,
    "Description" text,
    "Sequence" integer,
    "ProjectId" bigint,
    "CreatedDate" timestamp
);

CREATE TABLE IF NOT EXISTS public."tbPackage" (
    "Id" serial PRIMARY KEY,
    "PackageGuid" text NOT NULL,
    "FolderGuid" text,
    "Name" text,
    "Description" text,
    "Sequence" integer,
    "ProjectId" bigint,
    "CreatedDate" timestamp
);

CREATE TABLE IF NOT EXISTS public."tbEmail" (
    "Id" serial PRIMARY KEY,
    "EmailGuid" text NOT NULL,
    "Name" text,
    "ValueContent" text,
    "LastUpdateDate" timestamp
);

CREATE TABLE IF NOT EXISTS public."tbHistory" (
    "Id" serial PRIMARY KEY,
    "ProjectId" bigint,
    "UserId" integer,
    "ElementGuid" text,
    "ElementName" text,
    "TypeChange" integer,
    "Description" text,
    "ChangedContent" text,
    "CreatedDate" timestamp
);

CREATE TABLE IF NOT EXISTS public."tbProjectCheckoutItem" (
    "Id" serial PRIMARY KEY,
    "ProjectId" bigint,
    "UserId" integer,
    "ElementGuid" text,
    "ElementName" text,
    "ElementItemType" integer,
    "CreatedDate" timestamp
);
