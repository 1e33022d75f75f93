-- Sample data of the local stand-in SQL Server (login sa, default database POS), run by start.sh.
CREATE TABLE RestoreHistory (CUID varchar(50), RestoredOn datetime, BackupDateTime datetime, LastDXSendIDLocal int, LastDXReceiveIDLocal int);
CREATE TABLE WebDBConfiguration (hostname varchar(100), Port int, Username varchar(50), [Password] varchar(50), [Database] varchar(50), EffectiveDate datetime);
INSERT INTO WebDBConfiguration VALUES ('127.0.0.1,14332', 14332, 'webuser', 'WebPass1', 'WebDX', '2026-01-01');
-- The row the POS application writes once the backup is restored into database STORE01.
INSERT INTO RestoreHistory VALUES ('STORE01', GETDATE(), '2026-12-01 18:30:00', 100, 50);
GO
-- The store's own database, and the full and differential backups of it that start.sh zips into Backup.
CREATE DATABASE STORE01_LIVE
GO
USE STORE01_LIVE;
CREATE TABLE SYSINFO (FORCERESTORE int);
CREATE TABLE Sales (ID int, Amount float);
INSERT INTO SYSINFO VALUES (1);
INSERT INTO Sales VALUES (1, 12.5);
BACKUP DATABASE [STORE01_LIVE] TO DISK = N'POSFullBackup.bak';
INSERT INTO Sales VALUES (2, 7.25);
BACKUP DATABASE [STORE01_LIVE] TO DISK = N'POSDiffBackup.bak' WITH DIFFERENTIAL;
