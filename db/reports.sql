-- Reports: the report catalogue (ProjectReports) with the definition files in Reports/, the printers'
-- paper sizes, the audit trails the reports read and the report procedures.

-- ReportType: DC = print list of a toolbar book (BookType = its table), R / C = ReportBuilder formats
-- (BookType UAT, EAT, EATRA, AAT, EMAT, SMSAT), DL = opened by the log pages. ReportFrom: F = procedure
-- called with the values ReportValue lists (Name@Type@Size=Source), R = with the ticked keys, C = with
-- REPORTCOLUMNQUERY, P = procedure whose parameters the viewer fills from the page (@qsrX, @hdnX...).
CREATE TABLE ProjectReports (
  ReportId int NOT NULL PRIMARY KEY,
  ReportCode varchar(20) NOT NULL,
  ReportName varchar(100) NOT NULL,
  ReportTitle varchar(100) NOT NULL,
  ReportHead varchar(100) NOT NULL DEFAULT '',
  BookType varchar(100) NOT NULL,
  SearchCode varchar(50) NOT NULL DEFAULT '',
  ReportType varchar(5) NOT NULL,
  ReportProcedure varchar(100) NOT NULL,
  ReportValue varchar(1000) NOT NULL DEFAULT '',
  ReportFrom char(1) NOT NULL DEFAULT 'P',
  ReportPathname varchar(100) NOT NULL DEFAULT 'Reports',
  ReportFilename varchar(100) NOT NULL,
  ReportOutPut varchar(5) NOT NULL DEFAULT 'PDF',
  ISONo varchar(50) NOT NULL DEFAULT '',
  ReportOption varchar(100) NOT NULL DEFAULT '',
  ReportFields varchar(1000) NOT NULL DEFAULT '',
  RepeatHeader tinyint NOT NULL DEFAULT 1
);

INSERT INTO ProjectReports (ReportId, ReportCode, ReportName, ReportTitle, BookType, SearchCode, ReportType, ReportProcedure, ReportValue, ReportFrom, ReportFilename) VALUES
  (1, 'BU', 'Comm. Group List', 'Comm. Group List', 'BusinessUnit', 'BusinessUnitSearch', 'DC', 'BusinessUnit_rpt',
   'BusinessUnitName@NVARCHAR@100=(txtSearch),BusinessUnitCode@NVARCHAR@20=(txtSearch),hdnRecordKeys@NVARCHAR@4000=(hdnRecordKeys)', 'F', 'BusinessUnit_rpt.rpt'),
  (2, 'BR', 'Department List', 'Department List', 'BranchMaster', 'BranchMasterSearch', 'DC', 'BranchMaster_rpt',
   'BranchName@NVARCHAR@100=(txtSearch),BusinessUnitName@NVARCHAR@100=(txtSearch),hdnRecordKeys@NVARCHAR@4000=(hdnRecordKeys)', 'F', 'BranchMaster_rpt.rpt'),
  (37, 'UM', 'User List', 'User List', 'UserMaster', 'UserMasterSearch', 'DC', 'UserMaster_rpt',
   'UserName@NVARCHAR@100=(txtSearch),UserGroupName@NVARCHAR@100=(txtSearch),BranchName@NVARCHAR@100=(txtSearch),UserType@NVARCHAR@5=(hdnUserType),BranchId@NVARCHAR@20=(hdnBranchId),hdnRecordKeys@NVARCHAR@4000=(hdnRecordKeys)', 'F', 'UserMaster_rpt.rpt'),
  (38, 'UG', 'User Group List', 'User Group List', 'UserGroup', 'UserGroupSearch', 'DC', 'UserGroup_rpt',
   'UserGroupName@NVARCHAR@100=(txtSearch),Description@NVARCHAR@500=(txtSearch),hdnRecordKeys@NVARCHAR@4000=(hdnRecordKeys)', 'F', 'UserGroup_rpt.rpt'),
  (39, 'EM', 'Instrument List', 'Instrument List', 'EquipmentMaster', 'EquipmentMasterSearch', 'DC', 'EquipmentMaster_rpt',
   'EquipmentName@NVARCHAR@100=(txtSearch),EquipmentId@NVARCHAR@15=(txtSearch),BranchId@NVARCHAR@20=(hdnBranchId),hdnRecordKeys@NVARCHAR@4000=(hdnRecordKeys)', 'F', 'EquipmentMaster_rpt.rpt'),
  (40, 'TM', 'Task List', 'Task List', 'TaskMaster', 'TaskMasterSearch', 'DC', 'TaskMaster_rpt',
   'TaskName@NVARCHAR@100=(txtSearch),BranchId@NVARCHAR@20=(hdnBranchId),hdnRecordKeys@NVARCHAR@4000=(hdnRecordKeys)', 'F', 'TaskMaster_rpt.rpt'),
  (3, 'UAT', 'User Audit Trail', 'User Audit Trail', 'UAT', '', 'R', 'UserAuditTrail_rpt', '', 'P', 'UserAuditTrail_rpt.rpt'),
  (4, 'EAT', 'Instrument Audit Trail', 'Instrument Audit Trail', 'EAT', '', 'R', 'EquipmentAuditTrail_rpt', '', 'P', 'EquipmentAuditTrail_rpt.rpt'),
  (5, 'EATRA', 'Review and Approval Audit Trail', 'Review and Approval Audit Trail', 'EATRA', '', 'R', 'EquipmentMasterLogReviewApprove_rpt', '', 'P', 'ReviewApproveAuditTrail_rpt.rpt'),
  (6, 'AAT', 'Alarm Audit Trail', 'Alarm Audit Trail', 'AAT', '', 'R', 'AlarmAuditTrailFilter_rpt', '', 'P', 'AlarmAuditTrail_rpt.rpt'),
  (8, 'AL', 'Alarm Log', 'Alarm Audit Trail', 'AL', '', 'DL', 'AlarmAuditTrail_rpt', '', 'P', 'AlarmAuditTrail_rpt.rpt'),
  (9, 'DL9', 'Data Log', 'Temperature / Humidity Data Log', 'DL', '', 'DL', 'EquipmentMasterLog_rpt', '', 'P', 'DataLog_T_H_rpt.rpt'),
  (12, 'MKT', 'MKT', 'Mean Kinetic Temperature', 'MKT', '', 'DL', 'EquipmentMasterLog_rpt', '', 'P', 'EquipmentMasterLogMKT_rpt.rpt'),
  (19, 'DL19', 'Data Log', 'Data Log with Set Point', 'DL', '', 'DL', 'EquipmentMasterLog_rpt', '', 'P', 'DataLog_SetPoint_rpt.rpt'),
  (20, 'DL20', 'Data Log', 'Data Log with Set Point', 'DL', '', 'DL', 'EquipmentMasterLog_rpt', '', 'P', 'DataLog_SetPoint_rpt.rpt'),
  (21, 'DL21', 'Data Log', 'Incubator Data Log', 'DL', '', 'DL', 'EquipmentMasterLog_rpt', '', 'P', 'DataLog_Incubator_rpt.rpt'),
  (22, 'DL22', 'Data Log', 'Pressure Data Log', 'DL', '', 'DL', 'EquipmentMasterLog_rpt', '', 'P', 'DataLog_Pressure_rpt.rpt'),
  (23, 'DL23', 'Data Log', 'Pressure Data Log with Set Point', 'DL', '', 'DL', 'EquipmentMasterLog_rpt', '', 'P', 'DataLog_Pressure_rpt.rpt'),
  (27, 'EMAT', 'E-mail Audit Trail', 'E-mail Audit Trail', 'EMAT', '', 'R', 'EmailLog_rpt', '', 'P', 'EmailLog_rpt.rpt'),
  (28, 'SMSAT', 'SMS Audit Trail', 'SMS Audit Trail', 'SMSAT', '', 'R', 'SMSLog_rpt', '', 'P', 'SMSLog_rpt.rpt'),
  (31, 'DL31', 'Data Log', 'Temperature Data Log', 'DL', '', 'DL', 'EquipmentMasterLog_rpt', '', 'P', 'DataLog_T_H_rpt.rpt'),
  (32, 'DL32', 'Data Log', 'Data Log (Table)', 'DL', '', 'DL', 'EquipmentMasterLog_rpt', '', 'P', 'DataLog_Table_rpt.rpt'),
  (33, 'DL33', 'Data Log', 'Data Log (Table)', 'DL', '', 'DL', 'EquipmentMasterLog_rpt', '', 'P', 'DataLog_Table_rpt.rpt'),
  (34, 'DL34', 'Data Log', 'Data Log (Table)', 'DL', '', 'DL', 'EquipmentMasterLog_rpt', '', 'P', 'DataLog_Table_rpt.rpt'),
  (35, 'DL35', 'Data Log', 'Shaker Data Log', 'DL', '', 'DL', 'EquipmentMasterLog_rpt', '', 'P', 'DataLog_T_H_rpt.rpt'),
  (36, 'DL36', 'Data Log', 'CO2 Data Log', 'DL', '', 'DL', 'EquipmentMasterLog_rpt', '', 'P', 'DataLog_T_H_CO2.rpt');

-- Paper sizes of the printers of a Windows user ("DOMAIN||user"); '' = any user.
CREATE TABLE PrinterMaster (
  PrinterMasterId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  OwnerName varchar(100) NOT NULL DEFAULT '',
  PrinterName varchar(100) NOT NULL,
  PaperSizeNo int NOT NULL,
  PaperName varchar(50) NOT NULL
);

INSERT INTO PrinterMaster (PrinterName, PaperSizeNo, PaperName) VALUES
  ('PDF', 9, 'A4'), ('PDF', 8, 'A3'), ('PDF', 1, 'Letter'), ('PDF', 5, 'Legal');

DELIMITER //

CREATE PROCEDURE ProjectReports_ListData(IN ReportId int)
BEGIN
  SELECT r.ReportId, r.ReportCode, r.ReportName, r.ReportTitle, r.ReportHead, r.ReportProcedure, r.ReportValue, r.ReportFrom,
         r.ReportPathname, r.ReportFilename, r.ReportOutPut, r.ISONo, r.ReportOption, r.ReportFields, r.RepeatHeader
  FROM ProjectReports r WHERE r.ReportId = ReportId;
END //

CREATE PROCEDURE PrinterMaster_PaperSize(IN OwnerName varchar(100), IN PrinterName varchar(100))
BEGIN
  SELECT p.PaperSizeNo, p.PaperName FROM PrinterMaster p
  WHERE p.PrinterName = PrinterName AND (p.OwnerName = '' OR p.OwnerName = OwnerName)
  ORDER BY p.PrinterMasterId;
END //

-- The users of a department (all when BranchId is 0); LoginName is stored encrypted.
CREATE PROCEDURE UserMaster_Populate(IN BranchId bigint)
BEGIN
  SELECT u.UserId, u.LoginName FROM UserMaster u
  WHERE IFNULL(BranchId, 0) = 0 OR u.BranchId = BranchId ORDER BY u.UserId;
END //

-- Toolbar lists: the rows the search shows (name or code holding the text) or only the ticked keys.
-- The books' searches call them with no keys.
CREATE PROCEDURE BusinessUnit_rpt(IN BusinessUnitName varchar(100), IN BusinessUnitCode varchar(20), IN hdnRecordKeys varchar(4000))
BEGIN
  SELECT b.BusinessUnitId, b.BusinessUnitCode, b.BusinessUnitName FROM BusinessUnit b
  WHERE b.BusinessUnitName LIKE CONCAT('%', IFNULL(BusinessUnitName, ''), '%')
    AND IFNULL(b.BusinessUnitCode, '') LIKE CONCAT('%', IFNULL(BusinessUnitCode, ''), '%')
    AND (IFNULL(hdnRecordKeys, '') = '' OR FIND_IN_SET(b.BusinessUnitId, REPLACE(hdnRecordKeys, ' ', '')) > 0)
  ORDER BY b.BusinessUnitName;
END //

CREATE PROCEDURE BranchMaster_rpt(IN BranchName varchar(100), IN BusinessUnitName varchar(100), IN hdnRecordKeys varchar(4000))
BEGIN
  SELECT br.BranchId, br.BranchName, b.BusinessUnitName FROM BranchMaster br
  JOIN BusinessUnit b ON b.BusinessUnitId = br.BusinessUnitId
  WHERE br.BranchName LIKE CONCAT('%', IFNULL(BranchName, ''), '%')
    AND b.BusinessUnitName LIKE CONCAT('%', IFNULL(BusinessUnitName, ''), '%')
    AND (IFNULL(hdnRecordKeys, '') = '' OR FIND_IN_SET(br.BranchId, REPLACE(hdnRecordKeys, ' ', '')) > 0)
  ORDER BY br.BranchName;
END //

-- UserMaster lists only the page's user type.
CREATE PROCEDURE UserMaster_rpt(IN UserName varchar(100), IN UserGroupName varchar(100), IN BranchName varchar(100),
  IN UserType varchar(5), IN BranchId bigint, IN hdnRecordKeys varchar(4000))
BEGIN
  SELECT u.UserId, u.UserName, g.UserGroupName, br.BranchName, ELT(u.UserStatus + 1, 'Active', 'Inactive', 'Blocked') AS StatusName
  FROM UserMaster u
  JOIN UserGroup g ON g.UserGroupId = u.UserGroupId
  JOIN BranchMaster br ON br.BranchId = u.BranchId
  WHERE u.UserType = IFNULL(UserType, 'A') AND (IFNULL(UserType, 'A') <> 'D' OR u.BranchId = BranchId)
    AND u.UserName LIKE CONCAT('%', IFNULL(UserName, ''), '%')
    AND g.UserGroupName LIKE CONCAT('%', IFNULL(UserGroupName, ''), '%')
    AND br.BranchName LIKE CONCAT('%', IFNULL(BranchName, ''), '%')
    AND (IFNULL(hdnRecordKeys, '') = '' OR FIND_IN_SET(u.UserId, REPLACE(hdnRecordKeys, ' ', '')) > 0)
  ORDER BY u.UserName;
END //

CREATE PROCEDURE UserGroup_rpt(IN UserGroupName varchar(100), IN Description varchar(500), IN hdnRecordKeys varchar(4000))
BEGIN
  SELECT g.UserGroupId, g.UserGroupName, IFNULL(g.Description, '') AS Description FROM UserGroup g
  WHERE g.UserGroupName LIKE CONCAT('%', IFNULL(UserGroupName, ''), '%')
    AND IFNULL(g.Description, '') LIKE CONCAT('%', IFNULL(Description, ''), '%')
    AND (IFNULL(hdnRecordKeys, '') = '' OR FIND_IN_SET(g.UserGroupId, REPLACE(hdnRecordKeys, ' ', '')) > 0)
  ORDER BY g.UserGroupName;
END //

CREATE PROCEDURE EquipmentMaster_rpt(IN EquipmentName varchar(100), IN EquipmentId varchar(15), IN BranchId bigint, IN hdnRecordKeys varchar(4000))
BEGIN
  SELECT e.EquipmentMasterId, e.EquipmentName, e.EquipmentId, e.EquipmentType,
         CASE e.EquipmentStatus WHEN 0 THEN 'Active' WHEN 1 THEN 'Offline' ELSE 'Not Active' END AS StatusText
  FROM EquipmentMaster e
  WHERE e.EquipmentName LIKE CONCAT('%', IFNULL(EquipmentName, ''), '%')
    AND e.EquipmentId LIKE CONCAT('%', IFNULL(EquipmentId, ''), '%')
    AND (IFNULL(BranchId, 0) = 0 OR e.BranchId = BranchId)
    AND (IFNULL(hdnRecordKeys, '') = '' OR FIND_IN_SET(e.EquipmentMasterId, REPLACE(hdnRecordKeys, ' ', '')) > 0)
  ORDER BY e.EquipmentName, e.EquipmentMasterId;
END //

CREATE PROCEDURE TaskMaster_rpt(IN TaskName varchar(100), IN BranchId bigint, IN hdnRecordKeys varchar(4000))
BEGIN
  SELECT t.TaskMasterId, t.TaskName, DATE_FORMAT(t.TaskStartDate, '%d-%b-%Y %H:%i') AS TaskStartDate,
         DATE_FORMAT(t.TaskEndDate, '%d-%b-%Y %H:%i') AS TaskEndDate
  FROM TaskMaster t
  WHERE t.TaskName LIKE CONCAT('%', IFNULL(TaskName, ''), '%') AND (IFNULL(BranchId, 0) = 0 OR t.BranchId = BranchId)
    AND (IFNULL(hdnRecordKeys, '') = '' OR FIND_IN_SET(t.TaskMasterId, REPLACE(hdnRecordKeys, ' ', '')) > 0)
  ORDER BY t.TaskStartDate DESC;
END //

-- ReportBuilder formats. Dates come as the viewer's query string has them; UserName / EquipmentName are
-- csv lists of ids ('' or 0 = all); FilterParameter is part of the text; OrderBy D = by date, else by name.
CREATE PROCEDURE UserAuditTrail_rpt(
  IN qsrREPORTFROMDATE datetime, IN qsrREPORTTODATE datetime, IN qsrUserName varchar(4000),
  IN qsrFilterParameter varchar(1000), IN qsrOrderBy varchar(5))
BEGIN
  SELECT t.AuditDateTime, u.LoginName, u.UserName, t.AuditText FROM UserAuditTrail t
  JOIN UserMaster u ON u.UserId = t.UserId
  WHERE t.AuditDateTime BETWEEN qsrREPORTFROMDATE AND qsrREPORTTODATE
    AND (IFNULL(qsrUserName, '') IN ('', '0') OR FIND_IN_SET(t.UserId, qsrUserName) > 0)
    AND INSTR(t.AuditText, IFNULL(qsrFilterParameter, '')) > 0
  ORDER BY IF(IFNULL(qsrOrderBy, 'D') = 'D', '', u.UserName), t.AuditDateTime, t.UserAuditTrailId;
END //

CREATE PROCEDURE EquipmentAuditTrail_rpt(
  IN qsrREPORTFROMDATE datetime, IN qsrREPORTTODATE datetime, IN qsrUserName varchar(4000), IN qsrEquipmentName varchar(4000),
  IN qsrFilterParameter varchar(1000), IN qsrBranchId bigint, IN qsrOrderBy varchar(5))
BEGIN
  SELECT t.AuditDateTime, e.EquipmentName, t.AuditText, t.OldValue, t.NewValue, t.Comments, u.LoginName, u.UserName
  FROM EquipmentAuditTrail t
  JOIN EquipmentMaster e ON e.EquipmentMasterId = t.EquipmentMasterId
  LEFT JOIN UserMaster u ON u.UserId = t.UserId
  WHERE t.AuditDateTime BETWEEN qsrREPORTFROMDATE AND qsrREPORTTODATE
    AND (IFNULL(qsrUserName, '') IN ('', '0') OR FIND_IN_SET(t.UserId, qsrUserName) > 0)
    AND (IFNULL(qsrEquipmentName, '') IN ('', '0') OR FIND_IN_SET(t.EquipmentMasterId, qsrEquipmentName) > 0)
    AND (IFNULL(qsrBranchId, 0) = 0 OR e.BranchId = qsrBranchId)
    AND INSTR(t.AuditText, IFNULL(qsrFilterParameter, '')) > 0
  ORDER BY IF(IFNULL(qsrOrderBy, 'D') = 'D', '', e.EquipmentName), t.AuditDateTime, t.EquipmentAuditTrailId;
END //

-- ReviewedApproved R, A or both ("R,A").
CREATE PROCEDURE EquipmentMasterLogReviewApprove_rpt(
  IN qsrREPORTFROMDATE datetime, IN qsrREPORTTODATE datetime, IN qsrUserName varchar(4000), IN qsrEquipmentName varchar(4000),
  IN qsrLogType char(1), IN qsrReviewedApproved varchar(5), IN qsrBranchId bigint)
BEGIN
  SELECT r.ActionOn, e.EquipmentName, IF(r.ReviewedApproved = 'R', 'Reviewed', 'Approved') AS ReviewedApproved,
         r.FromDateTime, r.ToDateTime, r.Comments, u.LoginName, u.UserName
  FROM EquipmentMasterLogReviewApprove r
  JOIN EquipmentMaster e ON e.EquipmentMasterId = r.EquipmentMasterId
  LEFT JOIN UserMaster u ON u.UserId = r.UserId
  WHERE r.ActionOn BETWEEN qsrREPORTFROMDATE AND qsrREPORTTODATE
    AND (IFNULL(qsrUserName, '') IN ('', '0') OR FIND_IN_SET(r.UserId, qsrUserName) > 0)
    AND (IFNULL(qsrEquipmentName, '') IN ('', '0') OR FIND_IN_SET(r.EquipmentMasterId, qsrEquipmentName) > 0)
    AND (IFNULL(qsrBranchId, 0) = 0 OR e.BranchId = qsrBranchId)
    AND r.LogType = IFNULL(NULLIF(qsrLogType, ''), 'D')
    AND (IFNULL(qsrReviewedApproved, '') = '' OR FIND_IN_SET(r.ReviewedApproved, qsrReviewedApproved) > 0)
  ORDER BY r.ActionOn, r.EquipmentMasterLogReviewApproveId;
END //

-- Alarms of the instruments in the range; UserName = the users who acknowledged them.
CREATE PROCEDURE AlarmAuditTrailFilter_rpt(
  IN qsrREPORTFROMDATE datetime, IN qsrREPORTTODATE datetime, IN qsrUserName varchar(4000), IN qsrEquipmentName varchar(4000),
  IN qsrFilterParameter varchar(1000), IN qsrBranchId bigint)
BEGIN
  SELECT t.AlarmLogDateTime, e.EquipmentName, t.AlarmEvent, t.AcknowledgedOn, u.LoginName, u.UserName, t.Comments,
         IF(t.AcknowledgedOn IS NULL, 'Pending', 'Acknowledged') AS AlarmStatus
  FROM EquipmentMasterAlarmAuditTrail t
  JOIN EquipmentMaster e ON e.EquipmentMasterId = t.EquipmentMasterId
  LEFT JOIN UserMaster u ON u.UserId = t.AcknowledgedBy
  WHERE t.AlarmLogDateTime BETWEEN qsrREPORTFROMDATE AND qsrREPORTTODATE
    AND (IFNULL(qsrUserName, '') IN ('', '0') OR FIND_IN_SET(t.AcknowledgedBy, qsrUserName) > 0)
    AND (IFNULL(qsrEquipmentName, '') IN ('', '0') OR FIND_IN_SET(t.EquipmentMasterId, qsrEquipmentName) > 0)
    AND (IFNULL(qsrBranchId, 0) = 0 OR e.BranchId = qsrBranchId)
    AND INSTR(t.AlarmEvent, IFNULL(qsrFilterParameter, '')) > 0
  ORDER BY t.AlarmLogDateTime, t.EquipmentMasterAlarmAuditTrailId;
END //

-- Status 0 queued, 1 sent, 2 (or empty) all.
CREATE PROCEDURE EmailLog_rpt(
  IN qsrREPORTFROMDATE datetime, IN qsrREPORTTODATE datetime, IN qsrEquipmentName varchar(4000), IN qsrEmailStatus varchar(5),
  IN qsrEmailSubject varchar(100), IN qsrToAddress varchar(100), IN qsrFilterParameter varchar(1000))
BEGIN
  SELECT l.EmailDateTime, e.EquipmentName, l.EmailToAddress, l.EmailSubject, l.EmailMessage,
         IF(l.EmailStatus = 0, 'Queued', 'Sent') AS EmailStatus
  FROM EmailLog l LEFT JOIN EquipmentMaster e ON e.EquipmentMasterId = l.EquipmentMasterId
  WHERE l.EmailDateTime BETWEEN qsrREPORTFROMDATE AND qsrREPORTTODATE
    AND (IFNULL(qsrEquipmentName, '') IN ('', '0') OR FIND_IN_SET(l.EquipmentMasterId, qsrEquipmentName) > 0)
    AND (IFNULL(qsrEmailStatus, '') IN ('', '2') OR l.EmailStatus = qsrEmailStatus)
    AND INSTR(IFNULL(l.EmailSubject, ''), IFNULL(qsrEmailSubject, '')) > 0
    AND INSTR(l.EmailToAddress, IFNULL(qsrToAddress, '')) > 0
    AND INSTR(IFNULL(l.EmailMessage, ''), IFNULL(qsrFilterParameter, '')) > 0
  ORDER BY l.EmailDateTime, l.EmailLogId;
END //

CREATE PROCEDURE SMSLog_rpt(
  IN qsrREPORTFROMDATE datetime, IN qsrREPORTTODATE datetime, IN qsrEquipmentName varchar(4000), IN qsrSMSStatus varchar(5),
  IN qsrFilterParameter varchar(1000))
BEGIN
  SELECT l.SMSDateTime, e.EquipmentName, l.MobileUserName, l.MobileNo, l.SMSMessage,
         IF(l.SMSStatus = 0, 'Queued', 'Sent') AS SMSStatus
  FROM SMSLog l LEFT JOIN EquipmentMaster e ON e.EquipmentMasterId = l.EquipmentMasterId
  WHERE l.SMSDateTime BETWEEN qsrREPORTFROMDATE AND qsrREPORTTODATE
    AND (IFNULL(qsrEquipmentName, '') IN ('', '0') OR FIND_IN_SET(l.EquipmentMasterId, qsrEquipmentName) > 0)
    AND (IFNULL(qsrSMSStatus, '') IN ('', '2') OR l.SMSStatus = qsrSMSStatus)
    AND INSTR(IFNULL(l.SMSMessage, ''), IFNULL(qsrFilterParameter, '')) > 0
  ORDER BY l.SMSDateTime, l.SMSLogId;
END //

-- The log of one instrument (table EquipmentMasterLog_<id>) in the range: every row, or one every
-- Duration minutes. ReviewApproveType 0 keeps the values not reviewed, 1 those reviewed and not
-- approved, 2 all; ReviewedApproved ("A", "R,A") keeps those in such ranges. Channel (",1,3,";
-- empty = all) gives SensorValue1..32 (NULL when not chosen) and the chosen channels' values in
-- ChannelValue1, 2... With ReportType MKT the dates are whole days and Parameter (",1,2,") gives
-- MeanValue1..20 (0 when not chosen): the values of every row, or with ActionMode 1 (moving MKT)
-- the daily means.
CREATE PROCEDURE EquipmentMasterLog_rpt(
  IN qsrReportFromDate datetime, IN qsrReportToDate datetime, IN qsrEquipmentName varchar(10), IN qsrFilterParameter varchar(100),
  IN qsrDuration varchar(10), IN qsrReviewApproveType int, IN qsrChannel varchar(4000),
  IN qsrParameter varchar(4000), IN qsrActionMode varchar(5), IN qsrReportType varchar(10), IN qsrReviewedApproved varchar(10))
BEGIN
  DECLARE vId bigint DEFAULT CAST(IFNULL(NULLIF(TRIM(qsrEquipmentName), ''), '0') AS UNSIGNED);
  DECLARE vStep int DEFAULT CAST(IFNULL(NULLIF(qsrDuration, ''), '0') AS UNSIGNED);
  DECLARE vMkt tinyint DEFAULT IFNULL(qsrReportType, '') = 'MKT';
  DECLARE vList varchar(4000);
  DECLARE vCount int;
  DECLARE vCols text DEFAULT '';
  DECLARE vNo varchar(10);
  DECLARE i int DEFAULT 1;
  SET vList = TRIM(BOTH ',' FROM REPLACE(IFNULL(IF(vMkt, qsrParameter, qsrChannel), ''), ' ', ''));
  SET vCount = IF(vList = '', 0, LENGTH(vList) - LENGTH(REPLACE(vList, ',', '')) + 1);
  WHILE NOT vMkt AND i <= 32 DO
    SET vCols = CONCAT(vCols, ', ', IF(vList = '' OR FIND_IN_SET(i, vList) > 0, CONCAT('l.SensorValue', i), 'NULL'), ' AS SensorValue', i);
    SET i = i + 1;
  END WHILE;
  SET i = 1;
  WHILE i <= IF(vMkt, 20, vCount) DO
    SET vNo = CAST(CAST(SUBSTRING_INDEX(SUBSTRING_INDEX(vList, ',', i), ',', -1) AS UNSIGNED) AS CHAR);
    IF vMkt THEN
      SET vCols = CONCAT(vCols, ', ', IF(i > vCount OR vNo = '0', '0', CONCAT(IF(qsrActionMode = '1', 'AVG', ''),
        '(IFNULL(CAST(l.SensorValue', vNo, ' AS DOUBLE), 0))')), ' AS MeanValue', i);
    ELSEIF vNo <> '0' THEN
      SET vCols = CONCAT(vCols, ', l.SensorValue', vNo, ' AS ChannelValue', i);
    END IF;
    SET i = i + 1;
  END WHILE;
  EXECUTE IMMEDIATE CONCAT(
    'SELECT ', IF(vMkt AND qsrActionMode = '1', 'DATE(l.LogDateTime) AS LogDateTime', IF(vMkt, 'l.*', 'l.LogDateTime')), vCols,
    ' FROM EquipmentMasterLog_', vId, ' l WHERE ',
    IF(vMkt, 'DATE(l.LogDateTime) BETWEEN DATE(?) AND DATE(?)', 'l.LogDateTime >= ? AND l.LogDateTime < ? + INTERVAL 1 MINUTE'),
    ' AND (? = 0 OR MOD(TIMESTAMPDIFF(MINUTE, ?, l.LogDateTime), ?) = 0)',
    IF(IFNULL(qsrReviewApproveType, 2) IN (0, 1), CONCAT(' AND EquipmentMasterLog_State(', vId, ', l.LogDateTime) = ', qsrReviewApproveType), ''),
    ' AND (IFNULL(?, '''') = '''' OR EXISTS (SELECT 1 FROM EquipmentMasterLogReviewApprove r WHERE r.EquipmentMasterId = ', vId,
    ' AND FIND_IN_SET(r.ReviewedApproved, ?) > 0 AND l.LogDateTime BETWEEN r.FromDateTime AND r.ToDateTime))',
    IF(vMkt AND qsrActionMode = '1', ' GROUP BY DATE(l.LogDateTime)', ''), ' ORDER BY LogDateTime')
    USING IFNULL(qsrReportFromDate, '1000-01-01'), IFNULL(qsrReportToDate, '9999-12-31'), vStep, qsrReportFromDate, vStep,
          qsrReviewedApproved, qsrReviewedApproved;
END //

DELIMITER ;
