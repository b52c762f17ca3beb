-- Instrument status (activate / deactivate), alarm e-mail and SMS setup per instrument, and the
-- biometric date sync requests: their tables, procedures and search definitions.

-- The alarms an instrument type raises; EquipmentAlarmConfig: those that send an e-mail (E) or SMS (S).
CREATE TABLE AlarmCodeLookUp (
  AlarmCodeLookUpId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  EquipmentType varchar(20) NOT NULL,
  AlarmCode int NOT NULL,
  AlarmName varchar(100) NOT NULL
);

CREATE TABLE EquipmentAlarmConfig (
  EquipmentAlarmConfigId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  EquipmentMasterId bigint NOT NULL,
  AlarmCodeLookUpId bigint NOT NULL,
  AlarmType varchar(5) NOT NULL,
  UserId bigint NOT NULL DEFAULT 0,
  Comments varchar(255) NOT NULL DEFAULT ''
);

-- Every type has the common alarms; humidity (H), light (PS) and gas (CO) types have their own too.
INSERT INTO AlarmCodeLookUp (EquipmentType, AlarmCode, AlarmName)
SELECT t.EquipmentType, a.AlarmCode, a.AlarmName
FROM (SELECT 'TCT1' AS EquipmentType UNION ALL SELECT 'DCT1T1' UNION ALL SELECT 'HCT1H1' UNION ALL SELECT 'CIT1'
      UNION ALL SELECT 'PST1' UNION ALL SELECT 'PST1H1' UNION ALL SELECT 'SH1' UNION ALL SELECT 'COT1' UNION ALL SELECT 'COT1H1') t
JOIN (SELECT 1 AS AlarmCode, 'Temperature High' AS AlarmName, '' AS Kind UNION ALL SELECT 2, 'Temperature Low', ''
      UNION ALL SELECT 3, 'Power Failure', '' UNION ALL SELECT 4, 'Door Open', '' UNION ALL SELECT 5, 'Communication Failure', ''
      UNION ALL SELECT 6, 'Humidity High', 'H' UNION ALL SELECT 7, 'Humidity Low', 'H'
      UNION ALL SELECT 8, 'Lux Low', 'PS' UNION ALL SELECT 9, 'UV Low', 'PS'
      UNION ALL SELECT 10, 'CO2 High', 'CO' UNION ALL SELECT 11, 'CO2 Low', 'CO') a
  ON a.Kind = '' OR (a.Kind = 'H' AND t.EquipmentType LIKE '%T1H1') OR t.EquipmentType LIKE CONCAT(a.Kind, '%')
ORDER BY t.EquipmentType, a.AlarmCode;

INSERT INTO ProjectSearch (SearchCode, SearchName, SearchColumns, SearchFilter, Searchkey, SearchQuery, SearchTable) VALUES
  ('EquipmentStatusSearch', 'InstrumentStatus',
   'EquipmentMasterId@Id@N@0@L,EquipmentName@Instrument@S@50@L,EquipmentType@Type@S@20@L,StatusText@Status@S@27@L',
   'EquipmentName@Instrument@S', 'EquipmentMasterId',
   'EquipmentStatus_Search#EquipmentName@NVARCHAR@100=(txtSearch),EquipmentStatus@TINYINT@0=(hdnCurrentStatus),BranchId@BIGINT@0=|BranchId|', 'EquipmentMaster'),
  ('EquipmentAlarmSearch', 'InstrumentAlarms',
   'EquipmentMasterId@Id@N@0@L,EquipmentName@Instrument@S@60@L,EquipmentType@Type@S@37@L',
   'EquipmentName@Instrument@S,EquipmentType@Type@S', 'EquipmentMasterId',
   'EquipmentAlarm_Search#EquipmentName@NVARCHAR@100=(txtSearch),EquipmentType@NVARCHAR@20=(txtSearch),BranchId@BIGINT@0=|BranchId|', 'EquipmentMaster'),
  ('BiometricSearch', 'BiometricInstruments',
   'EquipmentMasterId@Id@N@0@L,EquipmentName@Instrument@S@45@L,EquipmentId@Address@S@25@L,BiometricIPAddress@Biometric Address@S@27@L',
   'EquipmentName@Instrument@S', 'EquipmentMasterId',
   'Biometric_Search#EquipmentName@NVARCHAR@100=(txtSearch),BranchId@BIGINT@0=|BranchId|', 'EquipmentMaster');

DELIMITER //

-- Instruments of the department (0 = all) in a state: 2 not active, 1 offline, else active
-- (online or offline); name holds the text ('' = all).
CREATE PROCEDURE EquipmentStatus_Search(IN EquipmentName varchar(100), IN EquipmentStatus tinyint, IN BranchId bigint)
BEGIN
  SELECT e.EquipmentMasterId, e.EquipmentName, e.EquipmentType,
         CASE e.EquipmentStatus WHEN 2 THEN 'Not Active' WHEN 1 THEN 'Offline' ELSE 'Online' END AS StatusText
  FROM EquipmentMaster e
  WHERE e.EquipmentName LIKE CONCAT('%', IFNULL(EquipmentName, ''), '%')
    AND (IFNULL(BranchId, 0) = 0 OR e.BranchId = BranchId)
    AND CASE IFNULL(EquipmentStatus, 0) WHEN 2 THEN e.EquipmentStatus = 2 WHEN 1 THEN e.EquipmentStatus = 1 ELSE e.EquipmentStatus <> 2 END
  ORDER BY e.EquipmentName, e.EquipmentMasterId;
END //

-- Sets the state of instrument hdnRecordIds (0 active, 2 not active) and writes it with the
-- comment into the instrument's audit trail.
CREATE PROCEDURE EquipmentMaster_Status_Manage(IN hdnRecordIds bigint, IN hdnActionStatus tinyint, IN hdnLoginComments varchar(255),
  IN hdnUserId bigint, OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  DECLARE vOld tinyint DEFAULT (SELECT e.EquipmentStatus FROM EquipmentMaster e WHERE e.EquipmentMasterId = hdnRecordIds);
  SET ReturnId = 0;
  IF vOld IS NULL OR IFNULL(hdnActionStatus, 9) NOT IN (0, 2) THEN
    SET ReturnMessage = 'Please Select Record...';
  ELSE
    UPDATE EquipmentMaster e SET e.EquipmentStatus = hdnActionStatus WHERE e.EquipmentMasterId = hdnRecordIds;
    CALL EquipmentAuditTrail_Manage(hdnRecordIds, 'Instrument Status Changed', IF(vOld = 2, 'Not Active', 'Active'),
                                    IF(hdnActionStatus = 2, 'Not Active', 'Active'), hdnLoginComments, hdnUserId, '');
    SET ReturnId = hdnRecordIds, ReturnMessage = 'Status Changed Successfully...';
  END IF;
END //

-- Instruments of the department (0 = all) whose name / type holds the text ('' = all).
CREATE PROCEDURE EquipmentAlarm_Search(IN EquipmentName varchar(100), IN EquipmentType varchar(20), IN BranchId bigint)
BEGIN
  SELECT e.EquipmentMasterId, e.EquipmentName, e.EquipmentType
  FROM EquipmentMaster e
  WHERE e.EquipmentName LIKE CONCAT('%', IFNULL(EquipmentName, ''), '%')
    AND IFNULL(e.EquipmentType, '') LIKE CONCAT('%', IFNULL(EquipmentType, ''), '%')
    AND (IFNULL(BranchId, 0) = 0 OR e.BranchId = BranchId)
  ORDER BY e.EquipmentName, e.EquipmentMasterId;
END //

-- Active instruments of the department (0 = all) with biometric door access (type B).
CREATE PROCEDURE Biometric_Search(IN EquipmentName varchar(100), IN BranchId bigint)
BEGIN
  SELECT e.EquipmentMasterId, e.EquipmentName, IFNULL(e.EquipmentId, '') AS EquipmentId, e.BiometricIPAddress
  FROM EquipmentMaster e
  WHERE e.DoorAccessType = 'B' AND e.EquipmentStatus <> 2
    AND e.EquipmentName LIKE CONCAT('%', IFNULL(EquipmentName, ''), '%')
    AND (IFNULL(BranchId, 0) = 0 OR e.BranchId = BranchId)
  ORDER BY e.EquipmentName, e.EquipmentMasterId;
END //

CREATE PROCEDURE AlarmCodeLookUp_Populate(IN Equipmenttype varchar(20))
BEGIN
  SELECT a.AlarmCodeLookUpId, a.AlarmName FROM AlarmCodeLookUp a
  WHERE a.EquipmentType = Equipmenttype ORDER BY a.AlarmCode;
END //

CREATE PROCEDURE EquipmentAlarmConfig_ListData(IN EquipmentMasterId bigint)
BEGIN
  SELECT c.EquipmentAlarmConfigId, c.AlarmType, c.AlarmCodeLookUpId FROM EquipmentAlarmConfig c
  WHERE c.EquipmentMasterId = EquipmentMasterId ORDER BY c.AlarmType, c.AlarmCodeLookUpId;
END //

CREATE PROCEDURE EquipmentMaster_GetEquipmentId(IN EquipmentType varchar(20))
BEGIN
  SELECT e.EquipmentMasterId FROM EquipmentMaster e WHERE e.EquipmentType = EquipmentType ORDER BY e.EquipmentMasterId;
END //

CREATE PROCEDURE EquipmentAlarmConfig_Delete(IN hdnRecordKeyId bigint, OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  DELETE FROM EquipmentAlarmConfig WHERE EquipmentAlarmConfig.EquipmentMasterId = hdnRecordKeyId;
  SET ReturnId = IFNULL(hdnRecordKeyId, 0), ReturnMessage = '';
END //

-- Adds one alarm of an instrument that sends an e-mail (AlarmType E) or SMS (S).
CREATE PROCEDURE AlarmCodeLookUp_Manage(IN EquipmentAlarmConfigId bigint, IN EquipmentMasterId bigint, IN AlarmCodeLookUpId bigint,
  IN AlarmType varchar(5), IN sssUserId bigint, IN hdnLoginComments varchar(255), OUT ReturnMessage varchar(100), OUT ReturnId bigint)
BEGIN
  INSERT INTO EquipmentAlarmConfig (EquipmentMasterId, AlarmCodeLookUpId, AlarmType, UserId, Comments)
  VALUES (EquipmentMasterId, AlarmCodeLookUpId, AlarmType, IFNULL(sssUserId, 0), IFNULL(hdnLoginComments, ''));
  SET ReturnId = LAST_INSERT_ID(), ReturnMessage = 'Record Saved Successfully...';
END //

DELIMITER ;
