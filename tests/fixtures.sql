-- Test data: users for the login's branches and the other jobs (password Right@1) and a procedure fed by the data
-- layer from a page, Session and the query string.
INSERT INTO UserMaster (UserId, LoginName, UserName, UserPassword, UserGroupId, BusinessUnitId, BranchId, UserStatus, PasswordChangedOn) VALUES
  (101, 'GdUSkJNmHWO4NUGDXJNmfg==', 'Block Me', 'dYMAojFAqzYg4PvSTLMWSA==', 3, 1, 1, 0, NOW()),
  (102, 'ZVxkQDoIGx4g5Yu9te6gaQ==', 'Inactive', 'dYMAojFAqzYg4PvSTLMWSA==', 3, 1, 1, 1, NOW()),
  (103, '72+6cO4Rlhltzkih14sZpw==', 'Expired', 'dYMAojFAqzYg4PvSTLMWSA==', 3, 1, 1, 0, '2020-01-01'),
  (104, 'ZduOFkWVjthTggdb+TJAdA==', 'Operator', 'dYMAojFAqzYg4PvSTLMWSA==', 3, 1, 1, 0, NOW()),
  (105, 'QRLeEJe8bUXxW21CWPG3lg==', 'Changer', 'dYMAojFAqzYg4PvSTLMWSA==', 3, 1, 1, 0, NOW());

-- Instruments of the home page: two online, one offline; alarms pending on two of them.
INSERT INTO EquipmentMaster (EquipmentMasterId, BusinessUnitId, BranchId, EquipmentName, EquipmentType, EquipmentStatus) VALUES
  (1, 1, 1, 'Cold Room 1', 'TCT1', 0), (2, 1, 1, 'Incubator 2', 'HCT1H1', 1), (3, 1, 1, 'Freezer 3', 'TCT1', 0);
INSERT INTO EquipmentMasterAlarmAuditTrail (EquipmentMasterId, AlarmLogDateTime, AlarmEvent) VALUES
  (1, '2026-12-01 10:00', 'Temperature High'), (1, '2026-12-02 11:30', 'Door Open'), (2, '2026-12-03 09:00', 'Power Failure');

CREATE TABLE DataLayerTest (
  Id bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Name varchar(50), Amount int, Active tinyint, Kind varchar(10), UserId bigint, SearchCode varchar(50), PageMode varchar(1)
);

DELIMITER //
CREATE PROCEDURE DataLayerTest_Manage(IN hdnName varchar(50), IN txtAmount int, IN chkActive tinyint,
  IN cmbKind varchar(10), IN sssUserId bigint, IN qsrSearchCode varchar(50), IN PageMode varchar(1),
  OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  IF hdnName = 'fail' THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Name is refused';
  END IF;
  INSERT INTO DataLayerTest (Name, Amount, Active, Kind, UserId, SearchCode, PageMode)
  VALUES (hdnName, txtAmount, chkActive, cmbKind, sssUserId, qsrSearchCode, PageMode);
  SET ReturnId = LAST_INSERT_ID(), ReturnMessage = 'Record Saved';
END //
DELIMITER ;

-- Company and application setup: a user that the changed wrong-password count blocks.
INSERT INTO UserMaster (UserId, LoginName, UserName, UserPassword, UserGroupId, BusinessUnitId, BranchId, UserStatus, PasswordChangedOn) VALUES
  (106, 'YkcimMZ321OuzWcSvwXEyw==', 'Locker', 'dYMAojFAqzYg4PvSTLMWSA==', 3, 1, 1, 0, NOW());

-- Live monitoring: a humidity chamber with its channel values (temperature above its upper limit),
-- I/O states and running hours, a thaw unit whose diagnosis failed, and two services.
INSERT INTO EquipmentMaster (EquipmentMasterId, BusinessUnitId, BranchId, EquipmentName, EquipmentType, EquipmentStatus, EquipmentTypeGroup, Version,
  TempratureLowerLowerLimit, TempratureLowerLimit, TempratureSetValue, TempratureUpperLimit, TempratureUpperUpperLimit,
  HumidityLowerLowerLimit, HumidityLowerLimit, HumiditySetValue, HumidityUpperLimit, HumidityUpperUpperLimit, CommunicationFailure) VALUES
  (701, 1, 1, 'Stability Chamber', 'HCT1H1', 0, 'HC', 500, 15, 20, 25, 30, 35, 40, 50, 60, 70, 80, 0),
  (702, 1, 1, 'Thaw Unit', 'TCT1', 0, 'TC', 300, 0, 2, 4, 8, 0, 0, 0, 0, 0, 0, 1);
INSERT INTO EquipmentMasterParameter (EquipmentMasterId, EquipmentMasterParameterNo, ParameterName, ParameterUnit, ParameterType, ParameterAxis,
  ParameterColorCode, ParameterRealValue, RealValueTime, SoakTime, ElaspsedSoakTime) VALUES
  (701, 1, 'Chamber Temp', 'Deg C', 'T', 0, 'FF0000', '32.5', NOW(), NULL, NULL),
  (701, 2, 'Chamber RH', '%RH', 'H', 1, '0000FF', '61.2', NOW(), NULL, NULL),
  (702, 1, 'Thaw Temp', 'Deg C', 'T', 0, '00AA00', '3.5', NOW(), '02:00', '00:45');
INSERT INTO EquipmentIOStatus (EquipmentMasterId, EquipmentTypeGroup, IOType, IONo, IOName, IOValue, StatusOn) VALUES
  (701, '', 'I', 1, NULL, 'OPEN', NOW()), (701, '', 'I', 2, NULL, 'ON', NOW()),
  (701, '', 'O', 1, NULL, 'ON', NOW()), (701, '', 'O', 3, NULL, 'OFF', NOW());
INSERT INTO EquipmentComponentRunningHours (EquipmentMasterId, ComponentCode, ComponentStatus, RunHours, StatusOn) VALUES
  (701, 'COMP1', 'ON', 1234.5, NOW()), (701, 'COMP2', 'OFF', 87, NOW()), (701, 'HH1', 'ON', 456.7, NOW());
INSERT INTO ServiceStatus (BusinessUnitId, ServiceName, ServiceStatus, StatusOn) VALUES
  (1, 'DONGLE SERVICE', 'FAILED', NOW()), (1, 'COMMUNICATION SERVICE', 'RUNNING', NOW());

-- Data archive: a department of its own with an instrument whose logged values and alarms lie on
-- both sides of 01-Mar-2024.
INSERT INTO BranchMaster (BranchId, BusinessUnitId, BranchName, ArchiveMonth) VALUES (150, 1, 'Archive Lab', 3);
INSERT INTO UserMaster (UserId, LoginName, UserName, UserPassword, UserGroupId, BusinessUnitId, BranchId, UserStatus, PasswordChangedOn) VALUES
  (150, 'PAKRN593TAg94ROWQZfG1A==', 'Archivist', 'dYMAojFAqzYg4PvSTLMWSA==', 1, 1, 150, 0, NOW());
INSERT INTO EquipmentMaster (EquipmentMasterId, BusinessUnitId, BranchId, EquipmentName, EquipmentType, EquipmentStatus) VALUES
  (150, 1, 150, 'Archive Freezer', 'TCT1', 0);
CALL EquipmentMasterLog_Create(150);
INSERT INTO EquipmentMasterParameter (EquipmentMasterId, EquipmentMasterParameterNo, ParameterName, ParameterUnit, ParameterType) VALUES
  (150, 1, 'Freezer Temp', 'Deg C', 'T');
INSERT INTO EquipmentMasterLog_150 (EquipmentMasterId, LogDateTime, SensorValue1) VALUES
  (150, '2024-02-10 10:00', '-20.5'), (150, '2024-06-10 10:00', '-19.5');
INSERT INTO EquipmentMasterAlarmAuditTrail (EquipmentMasterId, AlarmLogDateTime, AlarmEvent) VALUES
  (150, '2024-02-11 10:00', 'Early Alarm'), (150, '2024-06-11 10:00', 'Late Alarm');

-- The example page of the user controls: a lift group of two lifts, one with parameters.
INSERT INTO ProductCategory (ProductCategoryId, ProductCategoryName, GroupState) VALUES (160, 'Tower Lifts', 'Running');
INSERT INTO ProductMaster (ProductId, ProductCategoryId, ProductName, BookType, BusinessUnitId, BranchId, FontColorName, BGColorName) VALUES
  (160, 160, 'Lift A', 'LFT', 1, 1, 'White', 'Red'), (161, 160, 'Lift B', 'LFT', 1, 1, 'Black', 'LightGreen');
INSERT INTO ProductParameter (ProductId, ParameterName, ParameterUnit, ParameterValue, FontColorName, BGColorName) VALUES
  (160, 'Load', 'kg', '640', 'White', 'Red'), (160, 'Floor', '', '7', '', '');

-- Logs: an instrument with four channels, its log table (the columns the instrument configuration
-- gives it) with six values in the morning of 1 June 2025, and three alarms, one of them later.
INSERT INTO EquipmentMaster (EquipmentMasterId, BusinessUnitId, BranchId, EquipmentName, EquipmentType, EquipmentStatus) VALUES
  (600, 1, 1, 'Log Chamber', 'HCT1H1', 0);
INSERT INTO EquipmentMasterParameter (EquipmentMasterId, EquipmentMasterParameterNo, ParameterName, ParameterUnit, ParameterType, ParameterAxis, ParameterColorCode) VALUES
  (600, 1, 'Shelf Temp', 'Deg C', 'T', 0, '#FF0000'), (600, 2, 'Shelf RH', '%RH', 'H', 1, '#0000FF'),
  (600, 3, 'Door Temp', 'Deg C', 'T', 0, '#00AA00'), (600, 4, 'Door RH', '%RH', 'H', 1, '#AA00AA');
CALL EquipmentMasterLog_Create(600);
INSERT INTO EquipmentMasterLog_600 (EquipmentMasterId, LogDateTime, SensorValue1, SensorValue2, SensorValue3, SensorValue4) VALUES
  (600, '2025-06-01 10:00:10', '25.1', '60.1', '24.1', '55.1'), (600, '2025-06-01 10:10:10', '25.2', '60.2', '24.2', '55.2'),
  (600, '2025-06-01 10:20:10', '25.3', '60.3', '24.3', '55.3'), (600, '2025-06-01 10:30:10', '25.4', '60.4', '24.4', '55.4'),
  (600, '2025-06-01 10:40:10', '25.5', '60.5', '24.5', '55.5'), (600, '2025-06-01 10:50:10', '25.6', '60.6', '24.6', '55.6');
INSERT INTO EquipmentMasterAlarmAuditTrail (EquipmentMasterId, AlarmLogDateTime, AlarmEvent) VALUES
  (600, '2025-06-01 10:15', 'Shelf Temp High Alarm'), (600, '2025-06-01 10:35', 'Shelf RH Low Alarm'), (600, '2025-06-03 08:00', 'Door Open Alarm');

-- Instrument configuration and settings: a humidity chamber with its two channels.
INSERT INTO EquipmentMaster (EquipmentMasterId, BusinessUnitId, BranchId, EquipmentName, EquipmentType, EquipmentTypeGroup, Version, EquipmentStatus,
  EquipmentId, EquipmnetLogRate, ActiveChannel, TempratureSetValue, HumiditySetValue) VALUES
  (900, 1, 1, 'Settings Chamber', 'HCT1H1', 'HC', 300, 0, '10.0.0.90', 5, 2, 25, 60);
INSERT INTO EquipmentMasterParameter (EquipmentMasterId, EquipmentMasterParameterNo, ParameterName, ParameterUnit, ParameterType, ParameterAxis,
  ParameterColor, ParameterColorCode, ParameterLowerLimit, ParameterUpperLimit) VALUES
  (900, 1, 'Temperature 1', 'Deg C', 'T', 0, 'Red', '#FF0000', 20, 30),
  (900, 2, 'Humidity 2', '%RH', 'H', 1, 'Blue', '#0000FF', 50, 70);

-- Instrument status, alarm e-mail/SMS setup, biometric date sync: two instruments to (de)activate,
-- two shakers (a type no other instrument has) and two biometric door readers beside one without.
INSERT INTO EquipmentMaster (EquipmentMasterId, BusinessUnitId, BranchId, EquipmentName, EquipmentType, EquipmentStatus, EquipmentId,
  DoorAccessType, BiometricIPAddress) VALUES
  (951, 1, 1, 'Status Fridge A', 'TCT1', 0, '10.0.9.51', 'N', NULL), (952, 1, 1, 'Status Fridge B', 'TCT1', 1, '10.0.9.52', 'N', NULL),
  (957, 1, 1, 'Shaker One', 'SH1', 0, '10.0.9.57', 'N', NULL), (958, 1, 1, 'Shaker Two', 'SH1', 0, '10.0.9.58', 'N', NULL),
  (961, 1, 1, 'Door Reader One', 'TCT1', 0, '10.0.9.61', 'B', '10.0.19.61'),
  (962, 1, 1, 'Door Reader Two', 'TCT1', 0, '10.0.9.62', 'B', '10.0.19.62'),
  (963, 1, 1, 'Keypad Room', 'TCT1', 0, '10.0.9.63', 'P', NULL);

-- Users and user groups: a department of its own, administrative and application users there and in the
-- login's department, and an application user (groupviewer / Right@1) whose group the rights test sets.
INSERT INTO BranchMaster (BranchId, BusinessUnitId, BranchName) VALUES (800, 1, 'Far Laboratory');
INSERT INTO UserMaster (UserId, LoginName, UserName, UserPassword, UserGroupId, BusinessUnitId, BranchId, UserType, PasswordChangedOn) VALUES
  (800, 'x800', 'Far Admin', 'x', 2, 1, 800, 'A', NOW()),
  (801, 'x801', 'Near App', 'x', 3, 1, 1, 'D', NOW()),
  (802, 'x802', 'Far App', 'x', 3, 1, 800, 'D', NOW()),
  (803, 'mKEK3ORmoI3307JF/SdqWQ==', 'Group Viewer', 'dYMAojFAqzYg4PvSTLMWSA==', 3, 1, 1, 'D', NOW());

-- Reports: an instrument with three channels, its log, alarms, an audit change, mails, a review and an
-- approval; tasks of two departments.
INSERT INTO EquipmentMaster (EquipmentMasterId, BusinessUnitId, BranchId, EquipmentName, EquipmentType, EquipmentStatus) VALUES
  (300, 1, 1, 'Walk-in Chamber', 'HCT1H1', 0);
INSERT INTO EquipmentMasterParameter (EquipmentMasterId, EquipmentMasterParameterNo, ParameterName, ParameterUnit, ParameterType, ParameterAxis) VALUES
  (300, 1, 'Chamber Temp', 'º C', 'T', 0), (300, 2, 'Chamber RH', '%RH', 'H', 1), (300, 3, 'Probe Temp', 'º C', 'T1', 0);
CALL EquipmentMasterLog_Create(300);
INSERT INTO EquipmentMasterLog_300 (EquipmentMasterId, LogDateTime, SensorValue1, SensorValue2, SensorValue3) VALUES
  (300, '2026-11-10 10:00', '20', '55.5', '21.5'), (300, '2026-11-10 10:30', '25', '56.5', '22.5'),
  (300, '2026-11-10 11:00', '30', '57.5', '23.5'), (300, '2026-11-12 10:00', '99', '99.9', '99.5');
INSERT INTO EquipmentMasterAlarmAuditTrail (EquipmentMasterId, AlarmLogDateTime, AlarmEvent) VALUES
  (300, '2026-11-10 10:15', 'Chamber Temp HIGH ALARM'), (300, '2026-11-12 08:00', 'Door Open Alarm');
INSERT INTO EmailLog (EquipmentMasterId, EmailDateTime, EmailToAddress, EmailSubject, EmailMessage, EmailStatus) VALUES
  (300, '2026-11-10 09:00', 'qa@lab.test', 'Queued Report Mail', 'Test mail', 0),
  (300, '2026-11-10 09:05', 'qa@lab.test', 'Sent Report Mail', 'Test mail', 1);
INSERT INTO EquipmentMasterLogReviewApprove (EquipmentMasterId, LogType, ReviewedApproved, FromDateTime, ToDateTime, UserId, Comments, ActionOn) VALUES
  (300, 'D', 'A', '2026-11-10 10:00', '2026-11-10 10:30', 1, 'Approved for reports', '2026-11-11 09:00'),
  (300, 'D', 'R', '2026-11-09 08:00', '2026-11-09 09:00', 104, 'Reviewed for reports', '2026-11-10 18:00');
INSERT INTO TaskMaster (TaskMasterId, TaskName, TaskStartDate, TaskEndDate, BusinessUnitId, BranchId, UserId) VALUES
  (170, 'Weekly check', '2026-11-02 08:00', '2026-11-02 09:00', 1, 1, 1), (171, 'Monthly audit', '2026-11-30 08:00', '2026-11-30 12:00', 1, 1, 1),
  (172, 'Archive sweep', '2026-11-03 08:00', '2026-11-03 09:00', 1, 150, 150);

-- Import of data and alarm logs: an instrument with four channels (the third one without decimals)
-- and its log table, and another instrument whose address a mismatching file carries.
INSERT INTO EquipmentMaster (EquipmentMasterId, BusinessUnitId, BranchId, EquipmentName, EquipmentType, EquipmentTypeGroup, EquipmentStatus,
  EquipmentId, EquipmnetLogRate, ActiveChannel) VALUES
  (501, 1, 1, 'Import Chamber', 'HCT2H2', 'HC', 0, '10.0.5.1', 10, 4), (502, 1, 1, 'Import Other', 'TCT1', 'TC', 0, '10.0.5.2', 5, 1);
INSERT INTO EquipmentMasterParameter (EquipmentMasterId, EquipmentMasterParameterNo, ParameterName, ParameterUnit, ParameterType,
  ParameterResolution, ParameterLowerLimit, ParameterUpperLimit) VALUES
  (501, 1, 'Temperature 1', 'Deg C', 'T', 1, 20, 30), (501, 2, 'Temperature 2', 'Deg C', 'T', 1, 20, 30),
  (501, 3, 'Humidity 3', '%RH', 'H', 0, 50, 70), (501, 4, 'Humidity 4', '%RH', 'H', 1, 50, 70),
  (502, 1, 'Temperature 1', 'Deg C', 'T', 1, 2, 8);
CALL EquipmentMasterLog_Create(501);
