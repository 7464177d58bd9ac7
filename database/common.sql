-- 001_MELRANEXCommon: pages, roles, users and the location and institution lookups.

CREATE TABLE IF NOT EXISTS Pages (
  PageID INT AUTO_INCREMENT PRIMARY KEY,
  PageName VARCHAR(100) NOT NULL,
  PageLink VARCHAR(255) NOT NULL
);
CREATE TABLE IF NOT EXISTS Roles (
  RoleID INT AUTO_INCREMENT PRIMARY KEY,
  RoleName VARCHAR(100) NOT NULL,
  RoleDescription VARCHAR(255) NULL
);
CREATE TABLE IF NOT EXISTS RolePages (
  RoleID INT NOT NULL,
  PageID INT NOT NULL,
  PRIMARY KEY (RoleID, PageID)
);
CREATE TABLE IF NOT EXISTS Users (
  UserID INT AUTO_INCREMENT PRIMARY KEY,
  Username VARCHAR(50) NOT NULL UNIQUE,
  Password VARCHAR(100) NOT NULL,
  Name VARCHAR(100) NULL,
  Surname VARCHAR(100) NULL,
  LoginDate DATETIME NULL,
  LastLoginDate DATETIME NULL,
  InstitutionID INT NULL,
  IsLocked BOOLEAN NOT NULL DEFAULT FALSE,
  FalseAttemptsCount INT NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS UserRoles (
  UserID INT NOT NULL,
  RoleID INT NOT NULL,
  PRIMARY KEY (UserID, RoleID)
);
CREATE TABLE IF NOT EXISTS City (
  CityID INT AUTO_INCREMENT PRIMARY KEY,
  CityName VARCHAR(100) NOT NULL
);
CREATE TABLE IF NOT EXISTS Province (
  ProvinceID INT AUTO_INCREMENT PRIMARY KEY,
  ProvinceName VARCHAR(100) NOT NULL,
  CityID INT NOT NULL
);
CREATE TABLE IF NOT EXISTS District (
  DistrictID INT AUTO_INCREMENT PRIMARY KEY,
  DistrictName VARCHAR(100) NOT NULL,
  ProvinceID INT NOT NULL
);
CREATE TABLE IF NOT EXISTS InstitutionType (
  InstitutionTypeID INT AUTO_INCREMENT PRIMARY KEY,
  InstitutionTypeName VARCHAR(100) NOT NULL
);
CREATE TABLE IF NOT EXISTS Institution (
  InstitutionID INT AUTO_INCREMENT PRIMARY KEY,
  InstitutionName VARCHAR(200) NOT NULL,
  DistrictID INT NOT NULL,
  InstitutionTypeID INT NOT NULL
);
CREATE TABLE IF NOT EXISTS Department (
  DepartmentID INT AUTO_INCREMENT PRIMARY KEY,
  DepartmentName VARCHAR(100) NOT NULL
);

DELIMITER //

-- Pages
DROP PROCEDURE IF EXISTS sp_Common_PageLoadByID //
CREATE PROCEDURE sp_Common_PageLoadByID(pintPageID INT)
BEGIN
  SELECT PageID, PageName, PageLink FROM Pages WHERE PageID = pintPageID;
END //
DROP PROCEDURE IF EXISTS sp_Common_PageInsert //
CREATE PROCEDURE sp_Common_PageInsert(pstrPageName VARCHAR(100), pstrPageLink VARCHAR(255))
BEGIN
  INSERT INTO Pages (PageName, PageLink) VALUES (pstrPageName, pstrPageLink);
END //
DROP PROCEDURE IF EXISTS sp_Common_PageUpdateByID //
CREATE PROCEDURE sp_Common_PageUpdateByID(pintPageID INT, pstrPageName VARCHAR(100), pstrPageLink VARCHAR(255))
BEGIN
  UPDATE Pages SET PageName = pstrPageName, PageLink = pstrPageLink WHERE PageID = pintPageID;
END //
DROP PROCEDURE IF EXISTS sp_Common_PageDeleteByID //
CREATE PROCEDURE sp_Common_PageDeleteByID(pintPageID INT)
BEGIN
  DELETE FROM RolePages WHERE PageID = pintPageID;
  DELETE FROM Pages WHERE PageID = pintPageID;
END //

-- Roles and their pages
DROP PROCEDURE IF EXISTS sp_Common_RoleLoadByID //
CREATE PROCEDURE sp_Common_RoleLoadByID(pintRoleID INT)
BEGIN
  SELECT RoleID, RoleName, RoleDescription FROM Roles WHERE RoleID = pintRoleID;
END //
DROP PROCEDURE IF EXISTS sp_Common_RoleInsert //
CREATE PROCEDURE sp_Common_RoleInsert(pstrRoleName VARCHAR(100), pstrRoleDescription VARCHAR(255))
BEGIN
  INSERT INTO Roles (RoleName, RoleDescription) VALUES (pstrRoleName, pstrRoleDescription);
  SELECT LAST_INSERT_ID();
END //
DROP PROCEDURE IF EXISTS sp_Common_RoleUpdateByID //
CREATE PROCEDURE sp_Common_RoleUpdateByID(pintRoleID INT, pstrRoleName VARCHAR(100), pstrRoleDescription VARCHAR(255))
BEGIN
  UPDATE Roles SET RoleName = pstrRoleName, RoleDescription = pstrRoleDescription WHERE RoleID = pintRoleID;
END //
DROP PROCEDURE IF EXISTS sp_Common_RoleDeleteByID //
CREATE PROCEDURE sp_Common_RoleDeleteByID(pintRoleID INT)
BEGIN
  DELETE FROM RolePages WHERE RoleID = pintRoleID;
  DELETE FROM UserRoles WHERE RoleID = pintRoleID;
  DELETE FROM Roles WHERE RoleID = pintRoleID;
END //
DROP PROCEDURE IF EXISTS sp_Common_RolePagesLoadByID //
CREATE PROCEDURE sp_Common_RolePagesLoadByID(pintRoleID INT)
BEGIN
  SELECT PageID FROM RolePages WHERE RoleID = pintRoleID;
END //
DROP PROCEDURE IF EXISTS sp_Common_RolePagesInsert //
CREATE PROCEDURE sp_Common_RolePagesInsert(intRoleID INT, intPageID INT)
BEGIN
  INSERT INTO RolePages (RoleID, PageID) VALUES (intRoleID, intPageID);
END //
DROP PROCEDURE IF EXISTS sp_Common_RolePagesDeleteByRoleID //
CREATE PROCEDURE sp_Common_RolePagesDeleteByRoleID(pintRoleID INT)
BEGIN
  DELETE FROM RolePages WHERE RoleID = pintRoleID;
END //

-- Users, their roles and their login
DROP PROCEDURE IF EXISTS sp_Common_UsersLoadByID //
CREATE PROCEDURE sp_Common_UsersLoadByID(pintUserID INT)
BEGIN
  SELECT UserID, Username, Password, Name, Surname, LoginDate, LastLoginDate, InstitutionID, IsLocked, FalseAttemptsCount
  FROM Users WHERE UserID = pintUserID;
END //
DROP PROCEDURE IF EXISTS sp_Common_UsersInsert //
CREATE PROCEDURE sp_Common_UsersInsert(pstrUsername VARCHAR(50), pstrPassword VARCHAR(100), pstrName VARCHAR(100),
  pstrSurname VARCHAR(100), pdteLoginDate DATETIME, pdteLastLoginDate DATETIME, pintInstitutionID INT,
  pbitIsLocked BOOLEAN, pintFalseAttemptsCount INT)
BEGIN
  INSERT INTO Users (Username, Password, Name, Surname, LoginDate, LastLoginDate, InstitutionID, IsLocked, FalseAttemptsCount)
  VALUES (pstrUsername, pstrPassword, pstrName, pstrSurname, pdteLoginDate, pdteLastLoginDate, pintInstitutionID,
    pbitIsLocked, pintFalseAttemptsCount);
  SELECT LAST_INSERT_ID();
END //
DROP PROCEDURE IF EXISTS sp_Common_UsersUpdateByID //
CREATE PROCEDURE sp_Common_UsersUpdateByID(pintUserID INT, pstrUsername VARCHAR(50), pstrPassword VARCHAR(100),
  pstrName VARCHAR(100), pstrSurname VARCHAR(100), pdteLoginDate DATETIME, pdteLastLoginDate DATETIME,
  pintInstitutionID INT, pbitIsLocked BOOLEAN, pintFalseAttemptsCount INT)
BEGIN
  UPDATE Users SET Username = pstrUsername, Password = pstrPassword, Name = pstrName, Surname = pstrSurname,
    LoginDate = pdteLoginDate, LastLoginDate = pdteLastLoginDate, InstitutionID = pintInstitutionID,
    IsLocked = pbitIsLocked, FalseAttemptsCount = pintFalseAttemptsCount
  WHERE UserID = pintUserID;
END //
DROP PROCEDURE IF EXISTS sp_Common_UsersDeleteByID //
CREATE PROCEDURE sp_Common_UsersDeleteByID(pintUserID INT)
BEGIN
  DELETE FROM UserRoles WHERE UserID = pintUserID;
  DELETE FROM Users WHERE UserID = pintUserID;
END //
DROP PROCEDURE IF EXISTS sp_Common_UsersRolesLoadByID //
CREATE PROCEDURE sp_Common_UsersRolesLoadByID(pintUserID INT)
BEGIN
  SELECT RoleID FROM UserRoles WHERE UserID = pintUserID;
END //
DROP PROCEDURE IF EXISTS sp_Common_UsersPagesLoadByID //
CREATE PROCEDURE sp_Common_UsersPagesLoadByID(pintUserID INT)
BEGIN
  SELECT DISTINCT rp.PageID FROM UserRoles ur JOIN RolePages rp ON rp.RoleID = ur.RoleID WHERE ur.UserID = pintUserID;
END //
DROP PROCEDURE IF EXISTS sp_Common_UserRolesInsert //
CREATE PROCEDURE sp_Common_UserRolesInsert(intUserID INT, intRoleID INT)
BEGIN
  INSERT INTO UserRoles (UserID, RoleID) VALUES (intUserID, intRoleID);
END //
DROP PROCEDURE IF EXISTS sp_Common_UserRolesDeleteByUserID //
CREATE PROCEDURE sp_Common_UserRolesDeleteByUserID(pintUserID INT)
BEGIN
  DELETE FROM UserRoles WHERE UserID = pintUserID;
END //
DROP PROCEDURE IF EXISTS sp_Common_UsersLoadByUsernamePassword //
CREATE PROCEDURE sp_Common_UsersLoadByUsernamePassword(pstrUsername VARCHAR(50), pstrPassword VARCHAR(100))
BEGIN
  DECLARE vUserID INT DEFAULT NULL;
  SELECT UserID INTO vUserID FROM Users
  WHERE Username = pstrUsername AND Password = pstrPassword AND NOT IsLocked;
  IF vUserID IS NULL THEN
    UPDATE Users SET FalseAttemptsCount = FalseAttemptsCount + 1 WHERE Username = pstrUsername;
  ELSE
    UPDATE Users SET FalseAttemptsCount = 0 WHERE UserID = vUserID;
  END IF;
  SELECT vUserID AS UserID FROM DUAL WHERE vUserID IS NOT NULL;
END //
DROP PROCEDURE IF EXISTS sp_Common_UsersSetLockedByUsername //
CREATE PROCEDURE sp_Common_UsersSetLockedByUsername(pstrUsername VARCHAR(50))
BEGIN
  UPDATE Users SET IsLocked = TRUE WHERE Username = pstrUsername AND FalseAttemptsCount >= 3;
  SELECT (SELECT FalseAttemptsCount FROM Users WHERE Username = pstrUsername) AS FalseAttemptsCount;
END //
DROP PROCEDURE IF EXISTS sp_Common_UserLoginDateUpdateByID //
CREATE PROCEDURE sp_Common_UserLoginDateUpdateByID(pintUserID INT, pdteLoginDate DATETIME)
BEGIN
  UPDATE Users SET LastLoginDate = LoginDate, LoginDate = pdteLoginDate WHERE UserID = pintUserID;
END //

-- Location and institution lookups
DROP PROCEDURE IF EXISTS sp_Common_CityLoadAll //
CREATE PROCEDURE sp_Common_CityLoadAll()
BEGIN
  SELECT CityID, CityName FROM City ORDER BY CityName;
END //
DROP PROCEDURE IF EXISTS sp_Common_ProvinceLoadAll //
CREATE PROCEDURE sp_Common_ProvinceLoadAll()
BEGIN
  SELECT ProvinceID, ProvinceName, CityID FROM Province ORDER BY ProvinceName;
END //
DROP PROCEDURE IF EXISTS sp_Common_ProvinceLoadByCityID //
CREATE PROCEDURE sp_Common_ProvinceLoadByCityID(pintCityID INT)
BEGIN
  SELECT ProvinceID, ProvinceName, CityID FROM Province WHERE CityID = pintCityID ORDER BY ProvinceName;
END //
DROP PROCEDURE IF EXISTS sp_Common_DistrictLoadAll //
CREATE PROCEDURE sp_Common_DistrictLoadAll()
BEGIN
  SELECT DistrictID, DistrictName, ProvinceID FROM District ORDER BY DistrictName;
END //
DROP PROCEDURE IF EXISTS sp_Common_DistrictLoadByProvinceID //
CREATE PROCEDURE sp_Common_DistrictLoadByProvinceID(pintProvinceID INT)
BEGIN
  SELECT DistrictID, DistrictName, ProvinceID FROM District WHERE ProvinceID = pintProvinceID ORDER BY DistrictName;
END //
DROP PROCEDURE IF EXISTS sp_Common_InstitutionLoadAll //
CREATE PROCEDURE sp_Common_InstitutionLoadAll()
BEGIN
  SELECT InstitutionID, InstitutionName, DistrictID, InstitutionTypeID FROM Institution ORDER BY InstitutionName;
END //
DROP PROCEDURE IF EXISTS sp_Common_InstitutionLoadByDistrictID //
CREATE PROCEDURE sp_Common_InstitutionLoadByDistrictID(pintDistrictID INT)
BEGIN
  SELECT InstitutionID, InstitutionName, DistrictID, InstitutionTypeID FROM Institution
  WHERE DistrictID = pintDistrictID ORDER BY InstitutionName;
END //
DROP PROCEDURE IF EXISTS sp_Common_InstitutionTypeLoadAll //
CREATE PROCEDURE sp_Common_InstitutionTypeLoadAll()
BEGIN
  SELECT InstitutionTypeID, InstitutionTypeName FROM InstitutionType ORDER BY InstitutionTypeName;
END //
DROP PROCEDURE IF EXISTS sp_Common_DepartmentLoadAll //
CREATE PROCEDURE sp_Common_DepartmentLoadAll()
BEGIN
  SELECT DepartmentID, DepartmentName FROM Department ORDER BY DepartmentName;
END //
DROP PROCEDURE IF EXISTS sp_Common_InstitutionDetailLoadAll //
CREATE PROCEDURE sp_Common_InstitutionDetailLoadAll()
BEGIN
  SELECT i.InstitutionID, i.InstitutionName, t.InstitutionTypeID, t.InstitutionTypeName, d.DistrictID, d.DistrictName,
    p.ProvinceID, p.ProvinceName, c.CityID, c.CityName
  FROM Institution i
  JOIN InstitutionType t ON t.InstitutionTypeID = i.InstitutionTypeID
  JOIN District d ON d.DistrictID = i.DistrictID
  JOIN Province p ON p.ProvinceID = d.ProvinceID
  JOIN City c ON c.CityID = p.CityID
  ORDER BY i.InstitutionName;
END //
DROP PROCEDURE IF EXISTS sp_Common_InstitutionHierarchyDetailLoadByID //
CREATE PROCEDURE sp_Common_InstitutionHierarchyDetailLoadByID(pintInstitutionID INT)
BEGIN
  SELECT i.InstitutionID, i.InstitutionName, d.DistrictID, d.DistrictName, p.ProvinceID, p.ProvinceName, c.CityID, c.CityName
  FROM Institution i
  JOIN District d ON d.DistrictID = i.DistrictID
  JOIN Province p ON p.ProvinceID = d.ProvinceID
  JOIN City c ON c.CityID = p.CityID
  WHERE i.InstitutionID = pintInstitutionID;
END //

DELIMITER ;
