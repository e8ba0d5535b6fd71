-- Returns of the MicroFlow engine read by the Return and UpdateIntegration methods (appSetting databasePath):
-- sqlite3 App_Data/MicroFlow.db < MicroFlowReturn.sql
-- STATUS: 0 = pending, 1 = returned. PROTOCOL: the lower-case protocol that Send gave.
CREATE TABLE IF NOT EXISTS MICROFLOWRETURN (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    PROTOCOL TEXT NOT NULL,
    DOCUMENTDATA TEXT,
    STATUS INTEGER NOT NULL DEFAULT 0,
    OWNERID INTEGER NOT NULL,
    KIND INTEGER NOT NULL
);
