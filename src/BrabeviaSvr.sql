CREATE TABLE AppSeting (AppSeting TEXT PRIMARY KEY, AppValue TEXT);
INSERT INTO AppSeting (AppSeting, AppValue) VALUES ('ConnectionString', 'Data Source=127.0.0.1,1433;Initial Catalog=PDKS;User ID=sa;Password=pdks;Encrypt=False');
INSERT INTO AppSeting (AppSeting, AppValue) VALUES ('CompanyId', '1');
