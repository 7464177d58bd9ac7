-- 002_MELRANEXSurveyBusinessLayer: survey forms (groups, questions, choices) and recorded surveys.

CREATE TABLE IF NOT EXISTS SurveyQuestionGroup (
  SurveyQuestionGroupID INT AUTO_INCREMENT PRIMARY KEY,
  SurveyQuestionGroupName VARCHAR(200) NOT NULL,
  Description VARCHAR(1000) NULL,
  SurveyType INT NOT NULL,
  DisplayOrderNumber INT NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS SurveyQuestion (
  SurveyQuestionID INT AUTO_INCREMENT PRIMARY KEY,
  SurveyQuestionText VARCHAR(1000) NOT NULL,
  SurveyQuestionNumber INT NOT NULL DEFAULT 0,
  SurveyQuestionFieldTypeID INT NOT NULL,
  SurveyQuestionGroupID INT NOT NULL,
  DisplayOrderNumber INT NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS SurveyQuestionChoice (
  SurveyQuestionChoiceID INT AUTO_INCREMENT PRIMARY KEY,
  SurveyQuestionChoiceText VARCHAR(500) NOT NULL,
  SurveyQuestionID INT NOT NULL,
  Point INT NOT NULL DEFAULT 0,
  DisplayOrderNumber INT NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS SurveyInstance (
  SurveyInstanceID INT AUTO_INCREMENT PRIMARY KEY,
  InstitutionID INT NOT NULL,
  ApplicationDate DATETIME NOT NULL,
  Gender INT NOT NULL,
  Age INT NOT NULL,
  Occupation VARCHAR(200) NULL,
  EducationLevel INT NOT NULL,
  SocialSecurity INT NOT NULL,
  IncomingWay INT NOT NULL,
  TotalPoint INT NOT NULL,
  SurveyType INT NOT NULL,
  RecorderID INT NOT NULL,
  RecordedDate DATETIME NOT NULL
);
CREATE TABLE IF NOT EXISTS SurveyInstanceDepartment (
  SurveyInstanceID INT NOT NULL,
  DepartmentID INT NOT NULL,
  PRIMARY KEY (SurveyInstanceID, DepartmentID)
);
CREATE TABLE IF NOT EXISTS SurveyInstanceQuestionAnswer (
  SurveyInstanceID INT NOT NULL,
  SurveyQuestionID INT NOT NULL,
  SurveyQuestionChoiceID INT NULL,
  SurveyQuestionChoiceOtherText VARCHAR(2000) NULL,
  PRIMARY KEY (SurveyInstanceID, SurveyQuestionID)
);

DELIMITER //

-- Choices
DROP PROCEDURE IF EXISTS sp_Survey_QuestionChoiceLoadByID //
CREATE PROCEDURE sp_Survey_QuestionChoiceLoadByID(pintQuestionChoiceID INT)
BEGIN
  SELECT SurveyQuestionChoiceID, SurveyQuestionChoiceText, SurveyQuestionID, Point, DisplayOrderNumber
  FROM SurveyQuestionChoice WHERE SurveyQuestionChoiceID = pintQuestionChoiceID;
END //
DROP PROCEDURE IF EXISTS sp_Survey_QuestionChoiceLoadByQuestionID //
CREATE PROCEDURE sp_Survey_QuestionChoiceLoadByQuestionID(pintQuestionID INT)
BEGIN
  SELECT SurveyQuestionChoiceID FROM SurveyQuestionChoice WHERE SurveyQuestionID = pintQuestionID
  ORDER BY DisplayOrderNumber, SurveyQuestionChoiceID;
END //
DROP PROCEDURE IF EXISTS sp_Survey_QuestionChoiceInsert //
CREATE PROCEDURE sp_Survey_QuestionChoiceInsert(pstrQuestionChoiceText VARCHAR(500), pintQuestionID INT, pintPoint INT)
BEGIN
  INSERT INTO SurveyQuestionChoice (SurveyQuestionChoiceText, SurveyQuestionID, Point, DisplayOrderNumber)
  SELECT pstrQuestionChoiceText, pintQuestionID, pintPoint, COALESCE(MAX(DisplayOrderNumber), 0) + 1
  FROM SurveyQuestionChoice WHERE SurveyQuestionID = pintQuestionID;
END //
DROP PROCEDURE IF EXISTS sp_Survey_QuestionChoiceUpdateByID //
CREATE PROCEDURE sp_Survey_QuestionChoiceUpdateByID(pintQuestionChoiceID INT, pstrQuestionChoiceText VARCHAR(500),
  pintQuestionID INT, pintPoint INT, pintDisplayOrder INT)
BEGIN
  UPDATE SurveyQuestionChoice SET SurveyQuestionChoiceText = pstrQuestionChoiceText, SurveyQuestionID = pintQuestionID,
    Point = pintPoint, DisplayOrderNumber = pintDisplayOrder
  WHERE SurveyQuestionChoiceID = pintQuestionChoiceID;
END //
DROP PROCEDURE IF EXISTS sp_Survey_QuestionChoiceDeleteByID //
CREATE PROCEDURE sp_Survey_QuestionChoiceDeleteByID(pintQuestionChoiceID INT)
BEGIN
  DELETE FROM SurveyQuestionChoice WHERE SurveyQuestionChoiceID = pintQuestionChoiceID;
END //

-- Questions
DROP PROCEDURE IF EXISTS sp_Survey_QuestionLoadByID //
CREATE PROCEDURE sp_Survey_QuestionLoadByID(pintQuestionID INT)
BEGIN
  SELECT SurveyQuestionID, SurveyQuestionText, SurveyQuestionNumber, SurveyQuestionFieldTypeID, SurveyQuestionGroupID,
    DisplayOrderNumber
  FROM SurveyQuestion WHERE SurveyQuestionID = pintQuestionID;
END //
DROP PROCEDURE IF EXISTS sp_Survey_QuestionLoadByGroupID //
CREATE PROCEDURE sp_Survey_QuestionLoadByGroupID(pintQuestionGroupID INT)
BEGIN
  SELECT SurveyQuestionID FROM SurveyQuestion WHERE SurveyQuestionGroupID = pintQuestionGroupID
  ORDER BY DisplayOrderNumber, SurveyQuestionID;
END //
DROP PROCEDURE IF EXISTS sp_Survey_QuestionInsert //
CREATE PROCEDURE sp_Survey_QuestionInsert(pstrQuestionText VARCHAR(1000), pstrQuestionNumber INT, pintQuestionTypeID INT,
  pintQuestionGroupID INT)
BEGIN
  INSERT INTO SurveyQuestion (SurveyQuestionText, SurveyQuestionNumber, SurveyQuestionFieldTypeID, SurveyQuestionGroupID,
    DisplayOrderNumber)
  SELECT pstrQuestionText, pstrQuestionNumber, pintQuestionTypeID, pintQuestionGroupID, COALESCE(MAX(DisplayOrderNumber), 0) + 1
  FROM SurveyQuestion WHERE SurveyQuestionGroupID = pintQuestionGroupID;
  SELECT LAST_INSERT_ID();
END //
DROP PROCEDURE IF EXISTS sp_Survey_QuestionUpdateByID //
CREATE PROCEDURE sp_Survey_QuestionUpdateByID(pintQuestionID INT, pstrQuestionText VARCHAR(1000), pintQuestionNumber INT,
  pintQuestionTypeID INT, pintQuestionGroupID INT, pintDisplayOrder INT)
BEGIN
  UPDATE SurveyQuestion SET SurveyQuestionText = pstrQuestionText, SurveyQuestionNumber = pintQuestionNumber,
    SurveyQuestionFieldTypeID = pintQuestionTypeID, SurveyQuestionGroupID = pintQuestionGroupID,
    DisplayOrderNumber = pintDisplayOrder
  WHERE SurveyQuestionID = pintQuestionID;
END //
DROP PROCEDURE IF EXISTS sp_Survey_QuestionDeleteByID //
CREATE PROCEDURE sp_Survey_QuestionDeleteByID(pintQuestionID INT)
BEGIN
  DELETE FROM SurveyQuestionChoice WHERE SurveyQuestionID = pintQuestionID;
  DELETE FROM SurveyQuestion WHERE SurveyQuestionID = pintQuestionID;
END //

-- Question groups
DROP PROCEDURE IF EXISTS sp_Survey_QuestionGroupLoadByID //
CREATE PROCEDURE sp_Survey_QuestionGroupLoadByID(pintQuestionGroupID INT)
BEGIN
  SELECT SurveyQuestionGroupID, SurveyQuestionGroupName, Description, SurveyType, DisplayOrderNumber
  FROM SurveyQuestionGroup WHERE SurveyQuestionGroupID = pintQuestionGroupID;
END //
DROP PROCEDURE IF EXISTS sp_Survey_QuestionGroupLoadBySurveyType //
CREATE PROCEDURE sp_Survey_QuestionGroupLoadBySurveyType(pintSurveyTypeID INT)
BEGIN
  SELECT SurveyQuestionGroupID FROM SurveyQuestionGroup WHERE SurveyType = pintSurveyTypeID
  ORDER BY DisplayOrderNumber, SurveyQuestionGroupID;
END //
DROP PROCEDURE IF EXISTS sp_Survey_QuestionGroupInsert //
CREATE PROCEDURE sp_Survey_QuestionGroupInsert(pstrQuestionGroupName VARCHAR(200), pstrDescription VARCHAR(1000),
  pintSurveyTypeID INT, pintDisplayOrder INT)
BEGIN
  INSERT INTO SurveyQuestionGroup (SurveyQuestionGroupName, Description, SurveyType, DisplayOrderNumber)
  VALUES (pstrQuestionGroupName, pstrDescription, pintSurveyTypeID, pintDisplayOrder);
  SELECT LAST_INSERT_ID();
END //
DROP PROCEDURE IF EXISTS sp_Survey_QuestionGroupUpdateByID //
CREATE PROCEDURE sp_Survey_QuestionGroupUpdateByID(pintQuestionGroupID INT, pstrQuestionGroupName VARCHAR(200),
  pstrDescription VARCHAR(1000), pintSurveyTypeID INT, pintDisplayOrder INT)
BEGIN
  UPDATE SurveyQuestionGroup SET SurveyQuestionGroupName = pstrQuestionGroupName, Description = pstrDescription,
    SurveyType = pintSurveyTypeID, DisplayOrderNumber = pintDisplayOrder
  WHERE SurveyQuestionGroupID = pintQuestionGroupID;
END //
DROP PROCEDURE IF EXISTS sp_Survey_QuestionGroupDeleteByID //
CREATE PROCEDURE sp_Survey_QuestionGroupDeleteByID(pintQuestionGroupID INT)
BEGIN
  DELETE c FROM SurveyQuestionChoice c JOIN SurveyQuestion q ON q.SurveyQuestionID = c.SurveyQuestionID
  WHERE q.SurveyQuestionGroupID = pintQuestionGroupID;
  DELETE FROM SurveyQuestion WHERE SurveyQuestionGroupID = pintQuestionGroupID;
  DELETE FROM SurveyQuestionGroup WHERE SurveyQuestionGroupID = pintQuestionGroupID;
END //

-- Recorded surveys, their departments and answers
DROP PROCEDURE IF EXISTS sp_Survey_SurveyLoadByID //
CREATE PROCEDURE sp_Survey_SurveyLoadByID(pintSurveyID INT)
BEGIN
  SELECT SurveyInstanceID, InstitutionID, ApplicationDate, Gender, Age, Occupation, EducationLevel, SocialSecurity,
    IncomingWay, TotalPoint, SurveyType, RecorderID, RecordedDate
  FROM SurveyInstance WHERE SurveyInstanceID = pintSurveyID;
END //
DROP PROCEDURE IF EXISTS sp_Survey_SurveyInsert //
CREATE PROCEDURE sp_Survey_SurveyInsert(pintInstitutionID INT, pdteApplicationDate DATETIME, pintGender INT, pintAge INT,
  pstrOccupation VARCHAR(200), pintEducationLevel INT, pintSocialSecurity INT, pintIncomingWay INT, pintTotalPoint INT,
  pintSurveyType INT, pintRecorderID INT, pdteRecordedDate DATETIME)
BEGIN
  INSERT INTO SurveyInstance (InstitutionID, ApplicationDate, Gender, Age, Occupation, EducationLevel, SocialSecurity,
    IncomingWay, TotalPoint, SurveyType, RecorderID, RecordedDate)
  VALUES (pintInstitutionID, pdteApplicationDate, pintGender, pintAge, pstrOccupation, pintEducationLevel,
    pintSocialSecurity, pintIncomingWay, pintTotalPoint, pintSurveyType, pintRecorderID, pdteRecordedDate);
  SELECT LAST_INSERT_ID();
END //
DROP PROCEDURE IF EXISTS sp_Survey_SurveyUpdateByID //
CREATE PROCEDURE sp_Survey_SurveyUpdateByID(pintSurveyID INT, pintInstitutionID INT, pdteApplicationDate DATETIME,
  pintGender INT, pintAge INT, pstrOccupation VARCHAR(200), pintEducationLevel INT, pintSocialSecurity INT,
  pintIncomingWay INT, pintTotalPoint INT, pintSurveyType INT, pintRecorderID INT, pdteRecordedDate DATETIME)
BEGIN
  UPDATE SurveyInstance SET InstitutionID = pintInstitutionID, ApplicationDate = pdteApplicationDate, Gender = pintGender,
    Age = pintAge, Occupation = pstrOccupation, EducationLevel = pintEducationLevel, SocialSecurity = pintSocialSecurity,
    IncomingWay = pintIncomingWay, TotalPoint = pintTotalPoint, SurveyType = pintSurveyType, RecorderID = pintRecorderID,
    RecordedDate = pdteRecordedDate
  WHERE SurveyInstanceID = pintSurveyID;
END //
DROP PROCEDURE IF EXISTS sp_Survey_SurveyDeleteByID //
CREATE PROCEDURE sp_Survey_SurveyDeleteByID(pintSurveyID INT)
BEGIN
  DELETE FROM SurveyInstanceQuestionAnswer WHERE SurveyInstanceID = pintSurveyID;
  DELETE FROM SurveyInstanceDepartment WHERE SurveyInstanceID = pintSurveyID;
  DELETE FROM SurveyInstance WHERE SurveyInstanceID = pintSurveyID;
END //
DROP PROCEDURE IF EXISTS sp_Survey_SurveyDepartmentLoadBySurveyID //
CREATE PROCEDURE sp_Survey_SurveyDepartmentLoadBySurveyID(pintSurveyID INT)
BEGIN
  SELECT SurveyInstanceID, DepartmentID FROM SurveyInstanceDepartment WHERE SurveyInstanceID = pintSurveyID;
END //
DROP PROCEDURE IF EXISTS sp_Survey_SurveyDepartmentInsert //
CREATE PROCEDURE sp_Survey_SurveyDepartmentInsert(pintSurveyID INT, pintDepartmentID INT)
BEGIN
  INSERT INTO SurveyInstanceDepartment (SurveyInstanceID, DepartmentID) VALUES (pintSurveyID, pintDepartmentID);
END //
DROP PROCEDURE IF EXISTS sp_Survey_SurveyDepartmentDeleteBySurveyID //
CREATE PROCEDURE sp_Survey_SurveyDepartmentDeleteBySurveyID(pintSurveyID INT)
BEGIN
  DELETE FROM SurveyInstanceDepartment WHERE SurveyInstanceID = pintSurveyID;
END //
DROP PROCEDURE IF EXISTS sp_Survey_InstanceQuestionAnswerLoadByID //
CREATE PROCEDURE sp_Survey_InstanceQuestionAnswerLoadByID(pintQuestionID INT, pintSurveyID INT)
BEGIN
  SELECT SurveyInstanceID, SurveyQuestionID, SurveyQuestionChoiceID, SurveyQuestionChoiceOtherText
  FROM SurveyInstanceQuestionAnswer WHERE SurveyInstanceID = pintSurveyID AND SurveyQuestionID = pintQuestionID;
END //
DROP PROCEDURE IF EXISTS sp_Survey_InstanceQuestionAnswerInsert //
CREATE PROCEDURE sp_Survey_InstanceQuestionAnswerInsert(pintSurveyID INT, pintQuestionChoiceID INT, pintQuestionID INT,
  pstrQuestionChoiceOtherText VARCHAR(2000))
BEGIN
  INSERT INTO SurveyInstanceQuestionAnswer (SurveyInstanceID, SurveyQuestionID, SurveyQuestionChoiceID,
    SurveyQuestionChoiceOtherText)
  VALUES (pintSurveyID, pintQuestionID, pintQuestionChoiceID, pstrQuestionChoiceOtherText);
END //
DROP PROCEDURE IF EXISTS sp_Survey_InstanceQuestionAnswerUpdateByID //
CREATE PROCEDURE sp_Survey_InstanceQuestionAnswerUpdateByID(pintSurveyID INT, pintQuestionID INT, pintQuestionChoiceID INT,
  pstrQuestionChoiceOtherText VARCHAR(2000))
BEGIN
  UPDATE SurveyInstanceQuestionAnswer SET SurveyQuestionChoiceID = NULLIF(pintQuestionChoiceID, 0),
    SurveyQuestionChoiceOtherText = pstrQuestionChoiceOtherText
  WHERE SurveyInstanceID = pintSurveyID AND SurveyQuestionID = pintQuestionID;
END //
DROP PROCEDURE IF EXISTS sp_Survey_InstanceLoadByInstitutionID //
CREATE PROCEDURE sp_Survey_InstanceLoadByInstitutionID(pintInstitutionID INT)
BEGIN
  SELECT SurveyInstanceID, ApplicationDate, SurveyType, TotalPoint, RecordedDate
  FROM SurveyInstance WHERE InstitutionID = pintInstitutionID
  ORDER BY ApplicationDate DESC, SurveyInstanceID DESC;
END //

DELIMITER ;
