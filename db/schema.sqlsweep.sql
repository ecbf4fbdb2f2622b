-- The project's SQL on the SQL Server stand-in: columns that the data code's SQL names and
-- no other schema file gives.

-- DB_FlexPaper.GetBookGroupCategory(pid, isCount) reads the group categories under a parent (parentid=@id).
ALTER TABLE [BookGroupCategory] ADD [ParentID] int NULL;
GO
