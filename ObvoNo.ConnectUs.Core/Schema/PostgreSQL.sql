-- ConnectUs tables for the PostgreSQL provider. The DAOs of 014 use the Map4Connect tables
-- (run ObvoNo.Map4Connect.DAO/Schema/PostgreSQL.sql first) and these two.
CREATE TABLE IF NOT EXISTS public."tbMapConnector" (
    "Id" serial PRIMARY KEY,
    "MapConnectorGuid" text NOT NULL,
    "MapControlGuid" text,
    "Name" text,
    "Description" text,
    "ConnectorType" integer NOT NULL DEFAULT 0,
    "ProjectId" bigint,
    "LastUpdateDate" timestamp,
    "ValueContent" text
);

CREATE TABLE IF NOT EXISTS public."tbMapControl" (
    "Id" serial PRIMARY KEY,
    "MapControlGuid" text NOT NULL,
    "Name" text,
    "Description" text,
    "ProjectId" bigint,
    "LastUpdateDate" timestamp,
    "ValueContent" text
);
