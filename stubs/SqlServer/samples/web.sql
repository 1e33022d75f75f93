-- Sample data of the web stand-in SQL Server (login webuser, default database WebDX), run by start.sh.
CREATE TABLE DataExchange (ID INTEGER PRIMARY KEY, DataExchangeId int, SenderCUID varchar(50), ReceiverCUID varchar(50), DXSendId int, DXReceiveId int, Status int);
INSERT INTO DataExchange (DataExchangeId, SenderCUID, ReceiverCUID, DXSendId, DXReceiveId, Status) VALUES (1, 'STORE01', 'WEB', 100, NULL, 20);
INSERT INTO DataExchange (DataExchangeId, SenderCUID, ReceiverCUID, DXSendId, DXReceiveId, Status) VALUES (2, 'WEB', 'STORE01', NULL, 50, 40);
