-- 003_MELRANEXDashboardBusinessLayer: KPI types, KPIs, the KPIs of each user, and the service
-- layer's satisfaction reports, computed from SurveyInstance (survey.sql) and the lookups (common.sql).

CREATE TABLE IF NOT EXISTS KpiType (
  KpiTypeID INT AUTO_INCREMENT PRIMARY KEY,
  KpiTypeName VARCHAR(100) NOT NULL
);
CREATE TABLE IF NOT EXISTS Kpi (
  KpiID INT PRIMARY KEY,
  KpiName VARCHAR(100) NOT NULL,
  KpiTypeID INT NOT NULL
);
CREATE TABLE IF NOT EXISTS UserKpi (
  UserID INT NOT NULL,
  KpiID INT NOT NULL,
  PRIMARY KEY (UserID, KpiID)
);

-- One KpiType for each shape of result; the Kpi rows carry the numbers and names of the Kpis enum.
INSERT INTO KpiType (KpiTypeID, KpiTypeName) VALUES (1, 'Value'), (2, 'List'), (3, 'Monthly list');
INSERT INTO Kpi (KpiID, KpiName, KpiTypeID) VALUES
  (1, 'GetInstitutionBasedSatisfactionRate', 1),
  (2, 'GetCityBasedSatisfactionRate', 1),
  (3, 'GetProvinceBasedSatisfactionRate', 1),
  (4, 'GetCityBasedSatisfactionRateList', 2),
  (5, 'GetProvinceBasedSatisfactionRateList', 2),
  (6, 'GetInstitutionListBasedSatisfactionRateList', 2),
  (7, 'GetCityListBasedSatisfactionRateList', 2),
  (8, 'GetInstitutionBasedSatisfactionRateMonthlyList', 3),
  (9, 'GetInstitutionDepartmentBasedSatisfactionRateList', 2);

-- Each survey with its institution's type and the province and city that the institution lies in.
CREATE OR REPLACE VIEW SurveyInstancePlace AS
SELECT s.SurveyInstanceID, s.InstitutionID, s.ApplicationDate, s.SurveyType, s.TotalPoint, i.InstitutionName,
  i.InstitutionTypeID, p.ProvinceID, p.ProvinceName, c.CityID, c.CityName
FROM SurveyInstance s
  JOIN Institution i ON i.InstitutionID = s.InstitutionID
  JOIN District d ON d.DistrictID = i.DistrictID
  JOIN Province p ON p.ProvinceID = d.ProvinceID
  JOIN City c ON c.CityID = p.CityID;

DELIMITER //

DROP PROCEDURE IF EXISTS sp_Dashboard_KpiTypesLoadByID //
CREATE PROCEDURE sp_Dashboard_KpiTypesLoadByID(pintKpiTypeID INT)
BEGIN
  SELECT KpiTypeID, KpiTypeName FROM KpiType WHERE KpiTypeID = pintKpiTypeID;
END //
DROP PROCEDURE IF EXISTS sp_Dashboard_KpiTypeInsert //
CREATE PROCEDURE sp_Dashboard_KpiTypeInsert(pstrKpiTypeName VARCHAR(100))
BEGIN
  INSERT INTO KpiType (KpiTypeName) VALUES (pstrKpiTypeName);
END //
DROP PROCEDURE IF EXISTS sp_Dashboard_KpiTypeUpdateByID //
CREATE PROCEDURE sp_Dashboard_KpiTypeUpdateByID(pintKpiTypeID INT, pstrKpiTypeName VARCHAR(100))
BEGIN
  UPDATE KpiType SET KpiTypeName = pstrKpiTypeName WHERE KpiTypeID = pintKpiTypeID;
END //
DROP PROCEDURE IF EXISTS sp_Dashboard_KpiTypeDeleteByID //
CREATE PROCEDURE sp_Dashboard_KpiTypeDeleteByID(pintKpiTypeID INT)
BEGIN
  DELETE FROM KpiType WHERE KpiTypeID = pintKpiTypeID;
END //
DROP PROCEDURE IF EXISTS sp_Dashboard_KpiLoadByID //
CREATE PROCEDURE sp_Dashboard_KpiLoadByID(pintKpiID INT)
BEGIN
  SELECT KpiID, KpiName, KpiTypeID FROM Kpi WHERE KpiID = pintKpiID;
END //
DROP PROCEDURE IF EXISTS sp_Dashboard_UserKpiLoadByUserID //
CREATE PROCEDURE sp_Dashboard_UserKpiLoadByUserID(pintUserID INT)
BEGIN
  SELECT KpiID FROM UserKpi WHERE UserID = pintUserID;
END //

-- Satisfaction reports: Rate is the average TotalPoint of the matching surveys, rounded to 2 places,
-- and NumberOfSurvey their count.
DROP PROCEDURE IF EXISTS sp_ServiceLayer_GetInstitutionBasedSatisfactionRate //
CREATE PROCEDURE sp_ServiceLayer_GetInstitutionBasedSatisfactionRate(pintInstitutionID INT, pintSurveyType INT, pintYear INT, pintStartMonth INT, pintEndMonth INT)
BEGIN
  SELECT COALESCE(ROUND(AVG(s.TotalPoint), 2), 0) AS Rate, COUNT(*) AS NumberOfSurvey
  FROM SurveyInstance s
  WHERE s.InstitutionID = pintInstitutionID AND s.SurveyType = pintSurveyType AND YEAR(s.ApplicationDate) = pintYear
    AND MONTH(s.ApplicationDate) BETWEEN pintStartMonth AND pintEndMonth;
END //
DROP PROCEDURE IF EXISTS sp_ServiceLayer_GetCityBasedSatisfactionRate //
CREATE PROCEDURE sp_ServiceLayer_GetCityBasedSatisfactionRate(pintCityID INT, pintSurveyType INT, pintYear INT, pintStartMonth INT, pintEndMonth INT)
BEGIN
  SELECT COALESCE(ROUND(AVG(s.TotalPoint), 2), 0) AS Rate, COUNT(*) AS NumberOfSurvey
  FROM SurveyInstancePlace s
  WHERE s.CityID = pintCityID AND s.SurveyType = pintSurveyType AND YEAR(s.ApplicationDate) = pintYear
    AND MONTH(s.ApplicationDate) BETWEEN pintStartMonth AND pintEndMonth;
END //
DROP PROCEDURE IF EXISTS sp_ServiceLayer_GetProvinceBasedSatisfactionRate //
CREATE PROCEDURE sp_ServiceLayer_GetProvinceBasedSatisfactionRate(pintProvinceID INT, pintSurveyType INT, pintYear INT, pintStartMonth INT, pintEndMonth INT)
BEGIN
  SELECT COALESCE(ROUND(AVG(s.TotalPoint), 2), 0) AS Rate, COUNT(*) AS NumberOfSurvey
  FROM SurveyInstancePlace s
  WHERE s.ProvinceID = pintProvinceID AND s.SurveyType = pintSurveyType AND YEAR(s.ApplicationDate) = pintYear
    AND MONTH(s.ApplicationDate) BETWEEN pintStartMonth AND pintEndMonth;
END //
DROP PROCEDURE IF EXISTS sp_ServiceLayer_GetCityBasedSatisfactionRateList //
CREATE PROCEDURE sp_ServiceLayer_GetCityBasedSatisfactionRateList(pintCityID INT, pintInstitutionTypeID INT, pintSurveyType INT, pintYear INT, pintStartMonth INT, pintEndMonth INT)
BEGIN
  SELECT s.ProvinceID, s.ProvinceName, ROUND(AVG(s.TotalPoint), 2) AS Rate, COUNT(*) AS NumberOfSurvey
  FROM SurveyInstancePlace s
  WHERE s.CityID = pintCityID AND s.InstitutionTypeID = pintInstitutionTypeID AND s.SurveyType = pintSurveyType AND YEAR(s.ApplicationDate) = pintYear
    AND MONTH(s.ApplicationDate) BETWEEN pintStartMonth AND pintEndMonth
  GROUP BY s.ProvinceID, s.ProvinceName ORDER BY s.ProvinceName;
END //
DROP PROCEDURE IF EXISTS sp_ServiceLayer_GetProvinceBasedSatisfactionRateList //
CREATE PROCEDURE sp_ServiceLayer_GetProvinceBasedSatisfactionRateList(pintProvinceID INT, pintInstitutionTypeID INT, pintSurveyType INT, pintYear INT, pintStartMonth INT, pintEndMonth INT)
BEGIN
  SELECT s.InstitutionID, s.InstitutionName, ROUND(AVG(s.TotalPoint), 2) AS Rate, COUNT(*) AS NumberOfSurvey
  FROM SurveyInstancePlace s
  WHERE s.ProvinceID = pintProvinceID AND s.InstitutionTypeID = pintInstitutionTypeID AND s.SurveyType = pintSurveyType AND YEAR(s.ApplicationDate) = pintYear
    AND MONTH(s.ApplicationDate) BETWEEN pintStartMonth AND pintEndMonth
  GROUP BY s.InstitutionID, s.InstitutionName ORDER BY s.InstitutionName;
END //
DROP PROCEDURE IF EXISTS sp_ServiceLayer_GetInstitutionListBasedSatisfactionRateList //
CREATE PROCEDURE sp_ServiceLayer_GetInstitutionListBasedSatisfactionRateList(pintSurveyType INT, pintYear INT, pstrInstitutionIDList VARCHAR(4000), pintStartMonth INT, pintEndMonth INT)
BEGIN
  SELECT i.InstitutionID, i.InstitutionName, ROUND(AVG(s.TotalPoint), 2) AS Rate, COUNT(*) AS NumberOfSurvey
  FROM SurveyInstance s
  JOIN Institution i ON i.InstitutionID = s.InstitutionID
  WHERE FIND_IN_SET(i.InstitutionID, pstrInstitutionIDList) > 0 AND s.SurveyType = pintSurveyType AND YEAR(s.ApplicationDate) = pintYear
    AND MONTH(s.ApplicationDate) BETWEEN pintStartMonth AND pintEndMonth
  GROUP BY i.InstitutionID, i.InstitutionName ORDER BY i.InstitutionName;
END //
DROP PROCEDURE IF EXISTS sp_ServiceLayer_GetCityListBasedSatisfactionRateList //
CREATE PROCEDURE sp_ServiceLayer_GetCityListBasedSatisfactionRateList(pintInstitutionTypeID INT, pintSurveyType INT, pstrCityIDList VARCHAR(4000), pintYear INT, pintStartMonth INT, pintEndMonth INT)
BEGIN
  SELECT s.CityID, s.CityName, ROUND(AVG(s.TotalPoint), 2) AS Rate, COUNT(*) AS NumberOfSurvey
  FROM SurveyInstancePlace s
  WHERE FIND_IN_SET(s.CityID, pstrCityIDList) > 0 AND s.InstitutionTypeID = pintInstitutionTypeID AND s.SurveyType = pintSurveyType AND YEAR(s.ApplicationDate) = pintYear
    AND MONTH(s.ApplicationDate) BETWEEN pintStartMonth AND pintEndMonth
  GROUP BY s.CityID, s.CityName ORDER BY s.CityName;
END //
DROP PROCEDURE IF EXISTS sp_ServiceLayer_GetInstitutionBasedSatisfactionRateMonthlyList //
CREATE PROCEDURE sp_ServiceLayer_GetInstitutionBasedSatisfactionRateMonthlyList(pintInstitutionID INT, pintSurveyType INT, pintStartYear INT, pintEndYear INT)
BEGIN
  SELECT YEAR(s.ApplicationDate) AS Year, MONTH(s.ApplicationDate) AS Month, ROUND(AVG(s.TotalPoint), 2) AS Rate, COUNT(*) AS NumberOfSurvey
  FROM SurveyInstance s
  WHERE s.InstitutionID = pintInstitutionID AND s.SurveyType = pintSurveyType AND YEAR(s.ApplicationDate) BETWEEN pintStartYear AND pintEndYear
  GROUP BY YEAR(s.ApplicationDate), MONTH(s.ApplicationDate) ORDER BY Year, Month;
END //
DROP PROCEDURE IF EXISTS sp_ServiceLayer_GetInstitutionDeptBasedSatisfactionRateList //
CREATE PROCEDURE sp_ServiceLayer_GetInstitutionDeptBasedSatisfactionRateList(pintInstitutionID INT, pintSurveyType INT, pintStartYear INT, pintEndYear INT)
BEGIN
  SELECT dp.DepartmentID, dp.DepartmentName, ROUND(AVG(s.TotalPoint), 2) AS Rate, COUNT(*) AS NumberOfSurvey
  FROM SurveyInstance s
  JOIN SurveyInstanceDepartment sd ON sd.SurveyInstanceID = s.SurveyInstanceID
  JOIN Department dp ON dp.DepartmentID = sd.DepartmentID
  WHERE s.InstitutionID = pintInstitutionID AND s.SurveyType = pintSurveyType AND YEAR(s.ApplicationDate) BETWEEN pintStartYear AND pintEndYear
  GROUP BY dp.DepartmentID, dp.DepartmentName ORDER BY dp.DepartmentName;
END //

DELIMITER ;
