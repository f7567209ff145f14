-- The empty audit trail, created on first use.
CREATE TABLE "AuditTrailEntries" ("EntryID" INTEGER PRIMARY KEY AUTOINCREMENT, "Time" INTEGER NOT NULL, "Username" TEXT NOT NULL, "Description" TEXT NOT NULL);
