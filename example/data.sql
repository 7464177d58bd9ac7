-- Demo rows for the example site: the page Pages/Dashboard.aspx in a role, the user demo (password
-- demo) in that role with two KPIs, and the user guest (password guest) without it.
INSERT INTO Pages (PageName, PageLink) VALUES ('Dashboard', 'Pages/Dashboard.aspx');
SET @page = LAST_INSERT_ID();
INSERT INTO Roles (RoleName, RoleDescription) VALUES ('Viewer', 'Sees the dashboard');
SET @role = LAST_INSERT_ID();
INSERT INTO RolePages (RoleID, PageID) VALUES (@role, @page);
INSERT INTO Users (Username, Password, Name, Surname, InstitutionID) VALUES ('demo', 'demo', 'Demo', 'User', NULL);
SET @demo = LAST_INSERT_ID();
INSERT INTO UserRoles (UserID, RoleID) VALUES (@demo, @role);
INSERT INTO UserKpi (UserID, KpiID) VALUES (@demo, 1), (@demo, 8);
INSERT INTO Users (Username, Password, Name, Surname, InstitutionID) VALUES ('guest', 'guest', 'Guest', 'Visitor', NULL);
