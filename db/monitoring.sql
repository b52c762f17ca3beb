-- Live monitoring: real-time display, I/O status, component running hours, system diagnosis, and the
-- request queue to the instrument service. Live values, I/O states, running hours and service
-- states are written by the outside instrument service; the pages only read them and queue requests.

-- A live page of the branch is open (Mode 'Open'): the instrument service keeps its values fresh.
CREATE TABLE RealValueRequest (
  BranchId bigint NOT NULL PRIMARY KEY,
  Mode varchar(10) NOT NULL,
  RequestedOn datetime NOT NULL
);

-- Requests to the instrument service. Status: P pending, SP probe, SD done, F failed, C cancelled.
CREATE TABLE EquipmentMasterWrite (
  EquipmentMasterWriteId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  BusinessUnitId bigint NOT NULL DEFAULT 0,
  BranchId bigint NOT NULL DEFAULT 0,
  EquipmentMasterId bigint NOT NULL DEFAULT 0,
  EquipmentMasterParameterNo tinyint NOT NULL DEFAULT 0,
  UserId bigint NOT NULL DEFAULT 0,
  SettingParameterType varchar(10) NOT NULL,
  SettingParameterLabel varchar(1000) NOT NULL DEFAULT '',
  SettingParameterValue varchar(1000) NOT NULL DEFAULT '',
  Status varchar(10) NOT NULL DEFAULT 'P',
  Comments varchar(255) NOT NULL DEFAULT '',
  RequestedOn datetime NOT NULL,
  ProcessedOn datetime NULL
);

-- Digital inputs (IOType I) and outputs (O). Rows with EquipmentMasterId 0 name the I/O of a type
-- group; the service writes an instrument's states under its own id and the I/O number.
CREATE TABLE EquipmentIOStatus (
  EquipmentIOStatusId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  EquipmentMasterId bigint NOT NULL DEFAULT 0,
  EquipmentTypeGroup varchar(5) NOT NULL DEFAULT '',
  IOType char(1) NOT NULL,
  IONo int NOT NULL,
  IOName varchar(50) NULL,
  IOValue varchar(10) NULL,
  StatusOn datetime NULL
);

-- Components whose running hours the instruments count. Rows with EquipmentMasterId 0 are the
-- components in the order the reset requests number them; the service writes an instrument's rows.
CREATE TABLE EquipmentComponentRunningHours (
  EquipmentComponentRunningHoursId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  EquipmentMasterId bigint NOT NULL DEFAULT 0,
  ComponentCode varchar(10) NOT NULL,
  ComponentName varchar(50) NULL,
  SortOrder int NOT NULL DEFAULT 0,
  ComponentStatus varchar(5) NULL,
  RunHours decimal(12,1) NULL,
  StatusOn datetime NULL
);

-- State of the services as they report it (blank until they do).
CREATE TABLE ServiceStatus (
  ServiceStatusId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  BusinessUnitId bigint NOT NULL DEFAULT 0,
  ServiceName varchar(100) NOT NULL,
  ServiceStatus varchar(50) NOT NULL DEFAULT '',
  StatusOn datetime NULL
);

-- The instruments under the names of the old diagnosis page.
CREATE VIEW DeviceMaster AS
  SELECT e.EquipmentMasterId AS DeviceMasterId, e.EquipmentName AS DeviceName, e.EquipmentType AS DeviceType,
         e.EquipmentStatus AS DeviceStatus, e.BusinessUnitId, e.BranchId
  FROM EquipmentMaster e;

DELIMITER //

CREATE PROCEDURE EquipmentMasterParameterRealValue_Update(IN BranchId bigint, IN Mode varchar(10))
BEGIN
  INSERT INTO RealValueRequest (BranchId, Mode, RequestedOn) VALUES (IFNULL(BranchId, 0), IFNULL(Mode, 'Open'), NOW())
  ON DUPLICATE KEY UPDATE Mode = VALUES(Mode), RequestedOn = VALUES(RequestedOn);
END //

-- EquipmentStatus 0: the instruments not deactivated; any other value or NULL: all. BranchId 0 = all.
CREATE PROCEDURE EquipmentMaster_Populate(IN EquipmentStatus tinyint, IN BranchId bigint)
BEGIN
  SELECT e.EquipmentMasterId, e.EquipmentName
  FROM EquipmentMaster e
  WHERE (IFNULL(EquipmentStatus, 2) <> 0 OR e.EquipmentStatus <> 2)
    AND (IFNULL(BranchId, 0) = 0 OR e.BranchId = BranchId)
  ORDER BY e.EquipmentName, e.EquipmentMasterId;
END //

-- One instrument, or (EquipmentMasterId 0) those of a branch and business unit (0 = all); none
-- without an EquipmentMasterId; EquipmentStatus as for EquipmentMaster_Populate.
CREATE PROCEDURE EquipmentMaster_ListData(IN EquipmentMasterId bigint, IN BranchId bigint, IN BusinessUnitId bigint, IN EquipmentStatus bigint)
BEGIN
  SELECT e.*, b.BranchName,
         (SELECT MAX(p.RealValueTime) FROM EquipmentMasterParameter p WHERE p.EquipmentMasterId = e.EquipmentMasterId) AS LastValueTime
  FROM EquipmentMaster e
  LEFT JOIN BranchMaster b ON b.BranchId = e.BranchId
  WHERE (EquipmentMasterId = 0 OR e.EquipmentMasterId = EquipmentMasterId)
    AND (IFNULL(BranchId, 0) = 0 OR e.BranchId = BranchId)
    AND (IFNULL(BusinessUnitId, 0) = 0 OR e.BusinessUnitId = BusinessUnitId)
    AND (IFNULL(EquipmentStatus, 2) <> 0 OR e.EquipmentStatus <> 2)
  ORDER BY e.EquipmentName, e.EquipmentMasterId;
END //

-- The channels of an instrument; ParameterName '' = all; ParameterAxis 0 primary, 1 secondary,
-- 2 or NULL all.
CREATE PROCEDURE EquipmentMasterParameter_ListData(IN EquipmentMasterId bigint, IN ParameterName varchar(100), IN ParameterAxis tinyint)
BEGIN
  SELECT p.EquipmentMasterParameterId, p.EquipmentMasterId, p.EquipmentMasterParameterNo, p.ParameterName, p.ParameterUnit,
         p.ParameterType, p.ParameterAxis, p.ParameterColorCode, p.ParameterRealValue, p.RealValueTime,
         p.ParameterLowerLimit, p.ParameterSetValue, p.ParameterUpperLimit, p.SoakTime, p.ElaspsedSoakTime,
         p.RealLux, p.RealUV, p.RealSpeed, p.RealTime, p.SCHStatus, p.ParameterResolution, p.ParameterColor
  FROM EquipmentMasterParameter p
  WHERE p.EquipmentMasterId = EquipmentMasterId
    AND (IFNULL(ParameterName, '') = '' OR p.ParameterName = ParameterName)
    AND (IFNULL(ParameterAxis, 2) = 2 OR p.ParameterAxis = ParameterAxis)
  ORDER BY p.EquipmentMasterParameterNo, p.EquipmentMasterParameterId;
END //

-- Queues a request. A read request (no value) already pending for the same instrument, parameter,
-- user and type is not queued twice: its time is renewed and the value the service put in it stays.
CREATE PROCEDURE EquipmentMasterWrite_Manage(
  IN hdnBusinessUnitId bigint, IN hdnBranchId bigint, IN EquipmentMasterId bigint, IN EquipmentMasterParameterNo tinyint,
  IN UserId bigint, IN SettingParameterType varchar(10), IN SettingParameterLabel varchar(1000),
  IN SettingParameterValue varchar(1000), IN Status varchar(10), IN Comments varchar(255))
BEGIN
  DECLARE vId bigint DEFAULT NULL;
  IF IFNULL(SettingParameterValue, '') = '' THEN
    SET vId = (SELECT MIN(w.EquipmentMasterWriteId) FROM EquipmentMasterWrite w
               WHERE w.EquipmentMasterId = IFNULL(EquipmentMasterId, 0) AND w.EquipmentMasterParameterNo = IFNULL(EquipmentMasterParameterNo, 0)
                 AND w.UserId = IFNULL(UserId, 0) AND w.SettingParameterType = SettingParameterType AND w.Status = IFNULL(Status, 'P'));
  END IF;
  IF vId IS NULL THEN
    INSERT INTO EquipmentMasterWrite (BusinessUnitId, BranchId, EquipmentMasterId, EquipmentMasterParameterNo, UserId, SettingParameterType,
                                      SettingParameterLabel, SettingParameterValue, Status, Comments, RequestedOn)
    VALUES (IFNULL(hdnBusinessUnitId, 0), IFNULL(hdnBranchId, 0), IFNULL(EquipmentMasterId, 0), IFNULL(EquipmentMasterParameterNo, 0),
            IFNULL(UserId, 0), SettingParameterType, IFNULL(SettingParameterLabel, ''), IFNULL(SettingParameterValue, ''),
            IFNULL(Status, 'P'), IFNULL(Comments, ''), NOW());
  ELSE
    UPDATE EquipmentMasterWrite w SET w.RequestedOn = NOW() WHERE w.EquipmentMasterWriteId = vId;
  END IF;
END //

-- The requests, newest first. EquipmentMasterId and Status are lists ('' = all), the ids 0 = all.
-- StatusText is what the request grids show.
CREATE PROCEDURE EquipmentMasterWrite_ListData(IN BusinessUnitId bigint, IN BranchId bigint, IN EquipmentMasterId varchar(500),
  IN UserId bigint, IN Status varchar(50))
BEGIN
  SELECT w.EquipmentMasterWriteId, w.EquipmentMasterId, e.EquipmentName, w.RequestedOn, w.SettingParameterLabel,
         w.SettingParameterType, w.SettingParameterValue,
         CASE w.Status WHEN 'C' THEN 'CANCELED' WHEN 'F' THEN 'FAILED' WHEN 'SD' THEN 'DONE' ELSE 'PENDING' END AS StatusText,
         w.Status, w.ProcessedOn, w.EquipmentMasterParameterNo, w.UserId
  FROM EquipmentMasterWrite w
  LEFT JOIN EquipmentMaster e ON e.EquipmentMasterId = w.EquipmentMasterId
  WHERE (IFNULL(BusinessUnitId, 0) = 0 OR w.BusinessUnitId = BusinessUnitId)
    AND (IFNULL(BranchId, 0) = 0 OR w.BranchId = BranchId)
    AND (REPLACE(IFNULL(EquipmentMasterId, ''), ' ', '') = '' OR FIND_IN_SET(w.EquipmentMasterId, REPLACE(EquipmentMasterId, ' ', '')) > 0)
    AND (IFNULL(UserId, 0) = 0 OR w.UserId = UserId)
    AND (REPLACE(IFNULL(Status, ''), ' ', '') = '' OR FIND_IN_SET(w.Status, REPLACE(Status, ' ', '')) > 0)
  ORDER BY w.EquipmentMasterWriteId DESC;
END //

-- Cancels a request still waiting (Status 'C'), and writes ParameterLabel to the user's audit trail.
CREATE PROCEDURE EquipmentMasterWrite_Status_Manage(IN EquipmentMasterWriteId bigint, IN Status varchar(5), IN EquipmentMasterId bigint,
  IN ParameterLabel varchar(100), IN sssUserId bigint)
BEGIN
  UPDATE EquipmentMasterWrite w SET w.Status = IFNULL(Status, 'C'), w.ProcessedOn = NOW()
  WHERE w.EquipmentMasterWriteId = EquipmentMasterWriteId AND w.Status IN ('P', 'SP');
  IF ROW_COUNT() > 0 THEN
    CALL UserAuditTrail_Manage(sssUserId, CONCAT(IFNULL(ParameterLabel, ''), ' : ',
      IFNULL((SELECT e.EquipmentName FROM EquipmentMaster e WHERE e.EquipmentMasterId = EquipmentMasterId), '')));
  END IF;
END //

-- The inputs (IOType I) or outputs (O) of an instrument with their states, named by its type group.
CREATE PROCEDURE EquipmentIOStatus_ListData(IN IOType varchar(5), IN EquipmentTypeGroup varchar(5), IN EquipmentMasterId bigint)
BEGIN
  SELECT IFNULL(NULLIF(s.IOName, ''), t.IOName) AS IOName, IFNULL(s.IOValue, '') AS IOValue, s.IONo, s.StatusOn
  FROM EquipmentIOStatus s
  LEFT JOIN EquipmentIOStatus t ON t.EquipmentMasterId = 0 AND t.EquipmentTypeGroup = IFNULL(EquipmentTypeGroup, '')
                                AND t.IOType = s.IOType AND t.IONo = s.IONo
  WHERE s.EquipmentMasterId = EquipmentMasterId AND s.EquipmentMasterId <> 0 AND s.IOType = IOType
  ORDER BY s.IONo;
END //

-- Every component in reset order with the instrument's state and hours (blank and 0 until reported).
CREATE PROCEDURE EquipmentComponentRunningHours_ListData(IN EquipmentTypeGroup varchar(5), IN EquipmentMasterId bigint)
BEGIN
  SELECT t.ComponentCode, t.ComponentName, IFNULL(h.ComponentStatus, '') AS ComponentStatus, IFNULL(h.RunHours, 0) AS RunHours, h.StatusOn
  FROM EquipmentComponentRunningHours t
  LEFT JOIN EquipmentComponentRunningHours h ON h.EquipmentMasterId = EquipmentMasterId AND h.EquipmentMasterId <> 0
                                             AND h.ComponentCode = t.ComponentCode
  WHERE t.EquipmentMasterId = 0
  ORDER BY t.SortOrder;
END //

-- Services of a business unit (0 = all), or one service.
CREATE PROCEDURE ServiceStatus_ListData(IN BusinessUnitId bigint, IN ServiceStatusId bigint)
BEGIN
  SELECT s.ServiceStatusId, s.ServiceName, s.ServiceStatus, s.StatusOn, s.BusinessUnitId, b.BusinessUnitName
  FROM ServiceStatus s
  LEFT JOIN BusinessUnit b ON b.BusinessUnitId = s.BusinessUnitId
  WHERE (IFNULL(BusinessUnitId, 0) = 0 OR s.BusinessUnitId = BusinessUnitId)
    AND (IFNULL(ServiceStatusId, 0) = 0 OR s.ServiceStatusId = ServiceStatusId)
  ORDER BY s.BusinessUnitId, s.ServiceName;
END //

-- Reset: the states of the services of a business unit (none given = all) are cleared until the
-- services report again.
CREATE PROCEDURE ServiceStatus_Update(IN BusinessUnitId bigint)
BEGIN
  UPDATE ServiceStatus s SET s.ServiceStatus = '', s.StatusOn = NOW()
  WHERE IFNULL(BusinessUnitId, 0) = 0 OR s.BusinessUnitId = BusinessUnitId;
END //

-- Reset: clears the communication failure of the listed instruments (csv) of the branch (0 = any),
-- so that the service diagnoses them again.
CREATE PROCEDURE EquipmentMasterOnlineStatus_Update(IN EquipmentMasterId varchar(500), IN BranchId bigint)
BEGIN
  UPDATE EquipmentMaster e SET e.CommunicationFailure = 0
  WHERE FIND_IN_SET(e.EquipmentMasterId, REPLACE(IFNULL(EquipmentMasterId, ''), ' ', '')) > 0
    AND (IFNULL(BranchId, 0) = 0 OR e.BranchId = BranchId);
END //

CREATE PROCEDURE DeviceMaster_ListData(IN DeviceMasterId bigint)
BEGIN
  SELECT d.DeviceMasterId, d.DeviceName, d.DeviceType, d.DeviceStatus
  FROM DeviceMaster d
  WHERE d.DeviceStatus <> 2 AND (IFNULL(DeviceMasterId, 0) = 0 OR d.DeviceMasterId = DeviceMasterId)
  ORDER BY d.DeviceName, d.DeviceMasterId;
END //

CREATE PROCEDURE DeviceMasterOnlineStatus_Update(IN DeviceMasterId varchar(500))
BEGIN
  CALL EquipmentMasterOnlineStatus_Update(DeviceMasterId, 0);
END //

CREATE PROCEDURE DeviceMasterWrite_Manage(IN DeviceMasterId bigint, IN DeviceMasterParameterNo tinyint, IN UserId bigint,
  IN SettingParameterType varchar(10), IN SettingParameterLabel varchar(1000), IN SettingParameterValue varchar(1000),
  IN Status varchar(10), IN Comments varchar(255))
BEGIN
  INSERT INTO EquipmentMasterWrite (BusinessUnitId, BranchId, EquipmentMasterId, EquipmentMasterParameterNo, UserId, SettingParameterType,
                                    SettingParameterLabel, SettingParameterValue, Status, Comments, RequestedOn)
  SELECT d.BusinessUnitId, d.BranchId, d.DeviceMasterId, IFNULL(DeviceMasterParameterNo, 0), IFNULL(UserId, 0), IFNULL(SettingParameterType, 'SYD'),
         IFNULL(SettingParameterLabel, ''), IFNULL(SettingParameterValue, ''), IFNULL(Status, 'P'), IFNULL(Comments, ''), NOW()
  FROM DeviceMaster d WHERE d.DeviceMasterId = DeviceMasterId;
END //

DELIMITER ;

-- Names of the I/O per type group (TC thaw, HC humidity, DC dual chamber, PS photostability,
-- SHC shaker, CO2 incubator).
INSERT INTO EquipmentIOStatus (EquipmentMasterId, EquipmentTypeGroup, IOType, IONo, IOName) VALUES
  (0, 'TC', 'I', 1, 'Door'), (0, 'TC', 'I', 2, 'Power'), (0, 'TC', 'O', 1, 'Compressor'), (0, 'TC', 'O', 2, 'Heater'),
  (0, 'HC', 'I', 1, 'Door'), (0, 'HC', 'I', 2, 'Power'), (0, 'HC', 'I', 3, 'Water Level'),
  (0, 'HC', 'O', 1, 'Compressor'), (0, 'HC', 'O', 2, 'Heater'), (0, 'HC', 'O', 3, 'Humidifier'), (0, 'HC', 'O', 4, 'Dehumidifier'),
  (0, 'DC', 'I', 1, 'Door 1'), (0, 'DC', 'I', 2, 'Door 2'), (0, 'DC', 'I', 3, 'Power'),
  (0, 'DC', 'O', 1, 'Compressor 1'), (0, 'DC', 'O', 2, 'Compressor 2'), (0, 'DC', 'O', 3, 'Heater'),
  (0, 'PS', 'I', 1, 'Door'), (0, 'PS', 'I', 2, 'Power'), (0, 'PS', 'O', 1, 'Compressor'), (0, 'PS', 'O', 2, 'Lux Lamp'), (0, 'PS', 'O', 3, 'UV Lamp'),
  (0, 'SHC', 'I', 1, 'Door'), (0, 'SHC', 'I', 2, 'Power'), (0, 'SHC', 'O', 1, 'Compressor'), (0, 'SHC', 'O', 2, 'Shaker Motor'),
  (0, 'CO2', 'I', 1, 'Door'), (0, 'CO2', 'I', 2, 'Power'), (0, 'CO2', 'I', 3, 'CO2 Supply'), (0, 'CO2', 'O', 1, 'Heater'), (0, 'CO2', 'O', 2, 'CO2 Valve');

-- The components in the order of the reset requests RSRHRCOMP1, RSRHRCOMP2, RSRHRDH, RSRHRHH1, RSRHRHH2, RSRHRCM.
INSERT INTO EquipmentComponentRunningHours (EquipmentMasterId, ComponentCode, ComponentName, SortOrder) VALUES
  (0, 'COMP1', 'Compressor 1', 1), (0, 'COMP2', 'Compressor 2', 2), (0, 'DH', 'Dehumidifier', 3),
  (0, 'HH1', 'Humidifier Heater 1', 4), (0, 'HH2', 'Humidifier Heater 2', 5), (0, 'CM', 'Circulation Motor', 6);
