-- Shell of the program: menu tree and rights, password change, header status, home page.
-- Loaded after tables.sql, procedures.sql and seed.sql.

CREATE TABLE ProjectModule (
  ModuleCode varchar(20) NOT NULL PRIMARY KEY,
  ModuleName varchar(100) NOT NULL,
  ModuleCommand varchar(500) NOT NULL DEFAULT 'AppDetail.aspx',
  ModuleImagePath varchar(260) NULL,
  SortOrder int NOT NULL DEFAULT 0
);

-- MenuGroup: parent MenuCode, '' at the top of a module. MenuType: N node, F form, R report/view,
-- U utility. A command containing AppDetail.aspx or Main.aspx is a node that opens nothing.
CREATE TABLE ProjectMenu (
  MenuCode varchar(20) NOT NULL PRIMARY KEY,
  ModuleCode varchar(20) NOT NULL,
  MenuGroup varchar(20) NOT NULL DEFAULT '',
  MenuLevel int NOT NULL DEFAULT 0,
  MenuName varchar(100) NOT NULL,
  MenuCommand varchar(500) NOT NULL,
  MenuImagePath varchar(260) NULL,
  MenuType char(1) NOT NULL DEFAULT 'F',
  MenuInformation text NULL,
  SortOrder int NOT NULL DEFAULT 0
);

CREATE TABLE ProjectAccess (
  ProjectAccessId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserGroupId bigint NOT NULL,
  MenuCode varchar(20) NOT NULL,
  MenuShowRight tinyint NOT NULL DEFAULT 0,
  MenuAddRight tinyint NOT NULL DEFAULT 0,
  MenuEditRight tinyint NOT NULL DEFAULT 0,
  MenuDeleteRight tinyint NOT NULL DEFAULT 0,
  MenuShowPrint tinyint NOT NULL DEFAULT 0,
  UNIQUE KEY (UserGroupId, MenuCode)
);

-- EquipmentStatus: 0 active and online, 1 offline, 2 not active (set by the field service and
-- the instrument status page).
CREATE TABLE EquipmentMaster (
  EquipmentMasterId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  BusinessUnitId bigint NOT NULL,
  BranchId bigint NOT NULL,
  EquipmentName varchar(100) NOT NULL,
  EquipmentType varchar(20) NULL,
  EquipmentTypeGroup varchar(5) NULL,
  Version int NOT NULL DEFAULT 0,
  TempratureLowerLowerLimit double NOT NULL DEFAULT 0,
  TempratureLowerLimit double NOT NULL DEFAULT 0,
  TempratureSetValue double NOT NULL DEFAULT 0,
  TempratureUpperLimit double NOT NULL DEFAULT 0,
  TempratureUpperUpperLimit double NOT NULL DEFAULT 0,
  HumidityLowerLowerLimit double NOT NULL DEFAULT 0,
  HumidityLowerLimit double NOT NULL DEFAULT 0,
  HumiditySetValue double NOT NULL DEFAULT 0,
  HumidityUpperLimit double NOT NULL DEFAULT 0,
  HumidityUpperUpperLimit double NOT NULL DEFAULT 0,
  SetLuxValue double NOT NULL DEFAULT 0,
  SetUVValue double NOT NULL DEFAULT 0,
  SetSCHSpeed double NOT NULL DEFAULT 0,
  SetSCHTime double NOT NULL DEFAULT 0,
  CommunicationFailure tinyint NOT NULL DEFAULT 0,
  EquipmentStatus tinyint NOT NULL DEFAULT 0,
  -- instrument configuration and settings
  EquipmentId varchar(15) NOT NULL DEFAULT '0.0.0.0', EquipmnetLogRate int NOT NULL DEFAULT 1,
  ActiveChannel int NOT NULL DEFAULT 0, PLCCode varchar(20) NULL, PLCTotalSensor int NOT NULL DEFAULT 0,
  DoorAccessType char(1) NOT NULL DEFAULT 'N', BiometricIPAddress varchar(15) NULL,
  BiometricBannerText varchar(100) NULL, DoorAccessUserNameDisplay tinyint NOT NULL DEFAULT 0,
  EquipmentAccessUserName varchar(1000) NULL, EquipmentAccessUserCode varchar(500) NULL,
  TempraturePIDCycleTime double NOT NULL DEFAULT 0, TempraturePIDKP double NOT NULL DEFAULT 0,
  TempraturePIDOutputPower double NOT NULL DEFAULT 0, TempraturePIDTD double NOT NULL DEFAULT 0,
  TempraturePIDTI double NOT NULL DEFAULT 0, TempraturePIDTS double NOT NULL DEFAULT 0,
  TempratureCooling varchar(5) NOT NULL DEFAULT '0', HumidityPIDCycleTime double NOT NULL DEFAULT 0,
  HumidityPIDKP double NOT NULL DEFAULT 0, HumidityPIDOutputPower double NOT NULL DEFAULT 0,
  HumidityPIDTD double NOT NULL DEFAULT 0, HumidityPIDTI double NOT NULL DEFAULT 0,
  HumidityPIDTS double NOT NULL DEFAULT 0, HumidityCooling varchar(5) NOT NULL DEFAULT '0',
  TempratureSetValue2 double NOT NULL DEFAULT 0, TempratureLowerLimit2 double NOT NULL DEFAULT 0,
  TempratureUpperLimit2 double NOT NULL DEFAULT 0, TempratureSetValue3 double NOT NULL DEFAULT 0,
  TempratureLowerLimit3 double NOT NULL DEFAULT 0, TempratureUpperLimit3 double NOT NULL DEFAULT 0,
  TempratureSetValue4 double NOT NULL DEFAULT 0, TempratureLowerLimit4 double NOT NULL DEFAULT 0,
  TempratureUpperLimit4 double NOT NULL DEFAULT 0, SoakTime1 varchar(10) NOT NULL DEFAULT '0:0',
  SoakTime2 varchar(10) NOT NULL DEFAULT '0:0', SoakTime3 varchar(10) NOT NULL DEFAULT '0:0',
  SoakTime4 varchar(10) NOT NULL DEFAULT '0:0', RampTime1 int NOT NULL DEFAULT 0,
  RampTime2 int NOT NULL DEFAULT 0, RampTime3 int NOT NULL DEFAULT 0, RampTime4 int NOT NULL DEFAULT 0,
  LowerRange double NOT NULL DEFAULT 0, HigherRange double NOT NULL DEFAULT 0, NoOfCycles int NOT NULL DEFAULT 0,
  MeasuredLUXIntensity double NOT NULL DEFAULT 0, MeasuredUVIntensity double NOT NULL DEFAULT 0,
  SetSCHLowAlarm double NOT NULL DEFAULT 0, SetSCHHighAlarm double NOT NULL DEFAULT 0,
  CO2SetValue double NOT NULL DEFAULT 0, CO2LowerLimit double NOT NULL DEFAULT 0,
  CO2HigherLimit double NOT NULL DEFAULT 0, O2SetValue double NOT NULL DEFAULT 0,
  O2LowerLimit double NOT NULL DEFAULT 0, O2HigherLimit double NOT NULL DEFAULT 0,
  SterilizationSetValue double NOT NULL DEFAULT 0, SterilizationSetTime int NOT NULL DEFAULT 0,
  CO2HidePanel tinyint NOT NULL DEFAULT 0, ParameterLowLimit varchar(100) NOT NULL DEFAULT '',
  ParameterHighLimit varchar(100) NOT NULL DEFAULT ''
);

-- One row per channel; ParameterRealValue is the live value the field service writes.
CREATE TABLE EquipmentMasterParameter (
  EquipmentMasterParameterId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  EquipmentMasterId bigint NOT NULL,
  EquipmentMasterParameterNo tinyint NOT NULL,
  ParameterName varchar(50) NOT NULL,
  ParameterUnit varchar(20) NULL,
  ParameterType varchar(5) NULL,
  ParameterAxis tinyint NOT NULL DEFAULT 0,
  ParameterColorCode varchar(10) NULL,
  ParameterLowerLimit double NOT NULL DEFAULT 0,
  ParameterSetValue double NOT NULL DEFAULT 0,
  ParameterUpperLimit double NOT NULL DEFAULT 0,
  SoakTime varchar(10) NULL,
  ElaspsedSoakTime varchar(10) NULL,
  RealLux varchar(20) NULL,
  RealUV varchar(20) NULL,
  RealSpeed varchar(20) NULL,
  RealTime varchar(20) NULL,
  SCHStatus varchar(20) NULL,
  ParameterRealValue varchar(20) NULL,
  RealValueTime datetime NULL,
  ParameterResolution tinyint NOT NULL DEFAULT 1, ParameterColor varchar(30) NULL, ParameterAlert tinyint NOT NULL DEFAULT 0
);

-- An alarm is pending until AcknowledgedOn is set.
CREATE TABLE EquipmentMasterAlarmAuditTrail (
  EquipmentMasterAlarmAuditTrailId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  EquipmentMasterId bigint NOT NULL,
  AlarmLogDateTime datetime NOT NULL,
  AlarmEvent varchar(1000) NOT NULL,
  AcknowledgedBy bigint NULL,
  AcknowledgedOn datetime NULL,
  Comments varchar(255) NULL
);

DELIMITER //

-- Modules in which the group may see at least one menu.
CREATE PROCEDURE ProjectModule_ListData(IN UserGroupId bigint)
BEGIN
  SELECT m.ModuleCode, m.ModuleName, m.ModuleCommand, m.ModuleImagePath, m.SortOrder
  FROM ProjectModule m
  WHERE EXISTS (SELECT 1 FROM ProjectMenu pm
                JOIN ProjectAccess a ON a.MenuCode = pm.MenuCode
                WHERE pm.ModuleCode = m.ModuleCode AND a.UserGroupId = UserGroupId AND a.MenuShowRight = 1)
  ORDER BY m.SortOrder, m.ModuleCode;
END //

-- Menus the group may see: the top of ModuleCode when MenuGroup is empty, else the children of
-- MenuGroup. MenuLevel is ignored (the callers send it inconsistently).
CREATE PROCEDURE ProjectMenu_Populate(IN UserGroupId bigint, IN MenuLevel int, IN ModuleCode varchar(50), IN MenuGroup varchar(50))
BEGIN
  SELECT pm.MenuCommand, a.MenuShowRight, a.MenuAddRight, a.MenuEditRight, a.MenuDeleteRight, a.MenuShowPrint,
         pm.ModuleCode, m.ModuleName, pm.MenuCode, pm.MenuName, pm.MenuImagePath, pm.MenuLevel
  FROM ProjectMenu pm
  JOIN ProjectModule m ON m.ModuleCode = pm.ModuleCode
  JOIN ProjectAccess a ON a.MenuCode = pm.MenuCode AND a.UserGroupId = UserGroupId
  WHERE a.MenuShowRight = 1
    AND IF(IFNULL(MenuGroup, '') = '', pm.MenuGroup = '' AND pm.ModuleCode = IFNULL(ModuleCode, ''),
           pm.MenuGroup = MenuGroup)
  ORDER BY pm.SortOrder, pm.MenuCode;
END //

-- The group's rights on the menus that open the page PageName (a file name such as UserGroup.aspx).
CREATE PROCEDURE ProjectAccess_PageAccess(IN UserGroupId bigint, IN PageName varchar(100))
BEGIN
  SELECT pm.MenuCommand, a.MenuShowRight, a.MenuAddRight, a.MenuEditRight, a.MenuDeleteRight, a.MenuShowPrint
  FROM ProjectMenu pm
  JOIN ProjectAccess a ON a.MenuCode = pm.MenuCode AND a.UserGroupId = UserGroupId
  WHERE SUBSTRING_INDEX(SUBSTRING_INDEX(pm.MenuCommand, '?', 1), '/', -1) = PageName;
END //

-- The menu row; MenuInformation is its help text (HTML).
CREATE PROCEDURE ProjectMenu_ListData(IN MenuCode varchar(50))
BEGIN
  SELECT pm.MenuCode, pm.ModuleCode, pm.MenuGroup, pm.MenuLevel, pm.MenuName, pm.MenuCommand, pm.MenuImagePath,
         pm.MenuType, pm.MenuInformation, pm.SortOrder
  FROM ProjectMenu pm
  WHERE pm.MenuCode = IFNULL(MenuCode, pm.MenuCode)
  ORDER BY pm.ModuleCode, pm.SortOrder, pm.MenuCode;
END //

-- hdnRecordKeyId is the user, hdnUserPassword the old and hdnNewUserPassword the new password, both
-- encrypted. ReturnId is the user on success, 0 when refused.
CREATE PROCEDURE UserMaster_PasswordChange(
  IN hdnRecordKeyId bigint, IN hdnUserPassword varchar(256), IN hdnNewUserPassword varchar(256),
  OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  SET ReturnId = 0;
  IF NOT EXISTS (SELECT 1 FROM UserMaster u WHERE u.UserId = hdnRecordKeyId
                 AND BINARY u.UserPassword = BINARY IFNULL(hdnUserPassword, '')) THEN
    SET ReturnMessage = 'OLD PASSWORD IS NOT CORRECT !';
  ELSEIF IFNULL(hdnNewUserPassword, '') = '' THEN
    SET ReturnMessage = 'NEW PASSWORD IS EMPTY !';
  ELSE
    UPDATE UserMaster u SET u.UserPassword = hdnNewUserPassword, u.PasswordChangedOn = NOW(), u.FailedAttempts = 0
    WHERE u.UserId = hdnRecordKeyId;
    INSERT INTO UserAuditTrail (UserId, AuditDateTime, AuditText, BranchId)
      SELECT u.UserId, NOW(), 'Password Changed', u.BranchId FROM UserMaster u WHERE u.UserId = hdnRecordKeyId;
    SET ReturnId = hdnRecordKeyId, ReturnMessage = 'Password Changed Successfully';
  END IF;
END //

-- CommError for the header; "Offline" while the field service has not set CommunicationStatus.
CREATE PROCEDURE App_CommunicationStatus()
BEGIN
  SELECT IF(IFNULL((SELECT a.CommunicationStatus FROM ApplicationSetup a ORDER BY a.ApplicationSetupId LIMIT 1), 0) = 0,
            'Communication Offline', 'Communication Online') AS CommError;
END //

-- Home page: the active instruments of a branch (0 = all) with online state, pending alarms and
-- live values. EquipmentStatus "0" = online; AlarmCount = unacknowledged alarms.
CREATE PROCEDURE EquipmentMaster_HomePage_Display(IN BranchId bigint, IN BusinessUnitId bigint)
BEGIN
  SELECT e.EquipmentMasterId, e.EquipmentName, e.EquipmentStatus,
         (SELECT COUNT(*) FROM EquipmentMasterAlarmAuditTrail t
          WHERE t.EquipmentMasterId = e.EquipmentMasterId AND t.AcknowledgedOn IS NULL) AS AlarmCount,
         IF(e.EquipmentStatus = 0, 'Online', 'Offline') AS StatusText,
         IFNULL((SELECT GROUP_CONCAT(CONCAT(p.ParameterName, ': ', IFNULL(p.ParameterRealValue, '-'),
                                            IF(IFNULL(p.ParameterUnit, '') = '', '', CONCAT(' ', p.ParameterUnit)))
                                     ORDER BY p.EquipmentMasterParameterNo SEPARATOR ', ')
                 FROM EquipmentMasterParameter p WHERE p.EquipmentMasterId = e.EquipmentMasterId), '') AS LiveValues,
         (SELECT MAX(p.RealValueTime) FROM EquipmentMasterParameter p
          WHERE p.EquipmentMasterId = e.EquipmentMasterId) AS LastValueTime,
         e.BranchId, e.BusinessUnitId
  FROM EquipmentMaster e
  WHERE e.EquipmentStatus <> 2
    AND (IFNULL(BranchId, 0) = 0 OR e.BranchId = BranchId)
    AND (IFNULL(BusinessUnitId, 0) = 0 OR e.BusinessUnitId = BusinessUnitId)
  ORDER BY e.EquipmentName, e.EquipmentMasterId;
END //

-- Alarms between FromDate and ToDate (text, year first: 'yyyy/MM/dd HH:mm:ss' or 'yyyy-MM-dd HH:mm';
-- empty = unbounded). BranchId 0 = all; EquipmentMasterId one id or a csv, ''/0 = all; EquipmentType
-- and AlarmEvent (part of the text) '' = all; ReviewApproveType 0 pending, 1 acknowledged, else all.
-- LoginName (encrypted) and UserName are of the user who acknowledged.
CREATE PROCEDURE AlarmAuditTrail_rpt(
  IN FromDate varchar(30), IN ToDate varchar(30), IN BranchId bigint, IN EquipmentType varchar(20),
  IN EquipmentMasterId varchar(1000), IN AlarmEvent varchar(1000), IN ReviewApproveType int)
BEGIN
  DECLARE vFrom datetime DEFAULT IFNULL(CAST(NULLIF(TRIM(FromDate), '') AS DATETIME), '1000-01-01 00:00:00');
  DECLARE vTo datetime DEFAULT IFNULL(CAST(NULLIF(TRIM(ToDate), '') AS DATETIME), '9999-12-31 23:59:59');
  DECLARE vIds varchar(1000) DEFAULT REPLACE(IFNULL(EquipmentMasterId, ''), ' ', '');

  SELECT t.AlarmLogDateTime, t.EquipmentMasterAlarmAuditTrailId, t.EquipmentMasterId, e.EquipmentName, e.EquipmentType,
         t.AlarmEvent, t.AcknowledgedOn, u.LoginName, u.UserName, t.Comments,
         IF(t.AcknowledgedOn IS NULL, 'Pending', 'Acknowledged') AS AlarmStatus
  FROM EquipmentMasterAlarmAuditTrail t
  JOIN EquipmentMaster e ON e.EquipmentMasterId = t.EquipmentMasterId
  LEFT JOIN UserMaster u ON u.UserId = t.AcknowledgedBy
  WHERE t.AlarmLogDateTime BETWEEN vFrom AND vTo
    AND (IFNULL(BranchId, 0) = 0 OR e.BranchId = BranchId)
    AND (IFNULL(EquipmentType, '') = '' OR e.EquipmentType = EquipmentType)
    AND (vIds IN ('', '0') OR FIND_IN_SET(t.EquipmentMasterId, vIds) > 0)
    AND (IFNULL(AlarmEvent, '') = '' OR INSTR(t.AlarmEvent, AlarmEvent) > 0)
    AND (IFNULL(ReviewApproveType, 3) NOT IN (0, 1) OR (t.AcknowledgedOn IS NULL) = (ReviewApproveType = 0))
  ORDER BY t.AlarmLogDateTime, t.EquipmentMasterAlarmAuditTrailId;
END //

DELIMITER ;

-- Menu tree. Commands are relative to /App_System/ (the left menu opens them in the Details frame);
-- the left menu adds MDC, MNC, MNN, PgAccess and BookType itself. Names carry no & # ? , or quotes
-- because they go into URLs and scripts unencoded.
INSERT INTO ProjectModule (ModuleCode, ModuleName, ModuleCommand, ModuleImagePath, SortOrder) VALUES
  ('MON', 'Monitoring', 'AppDetail.aspx', '../Images/Module.png', 2),
  ('LOG', 'Logs', 'AppDetail.aspx', '../Images/Module.png', 3),
  ('RPT', 'Reports', 'AppDetail.aspx', '../Images/Module.png', 4),
  ('INS', 'Instruments', 'AppDetail.aspx', '../Images/Module.png', 5),
  ('ADM', 'Administration', 'AppDetail.aspx', '../Images/Module.png', 6),
  ('UTL', 'Utilities', 'AppDetail.aspx', '../Images/Module.png', 7);

INSERT INTO ProjectMenu (MenuCode, ModuleCode, MenuGroup, MenuLevel, MenuName, MenuCommand, MenuType, SortOrder, MenuInformation) VALUES
  ('MON01', 'MON', '', 0, 'Real Time Display', 'RealTimeDisplay.aspx', 'F', 1,
   '<p>Shows the live values of the selected instrument as a chart and a table, refreshed while the page is open.</p><p>The limits entered on the page only change the chart; they are not sent to the instrument.</p>'),
  ('MON02', 'MON', '', 0, 'IO Status', 'IOStatus.aspx', 'F', 2,
   '<p>Shows the state of the inputs and outputs of the selected instrument as last reported by the instrument service.</p>'),
  ('MON03', 'MON', '', 0, 'Component Running Hours', 'ComponentRunningHours.aspx', 'F', 3,
   '<p>Shows how long each component of the selected instrument (compressor, heater, humidifier...) has run.</p><p>Tick a component and press Reset to queue a reset of its counter; the request list shows whether the instrument service has carried it out.</p>'),
  ('LOG01', 'LOG', '', 0, 'Alarm Log', 'ADataLog.aspx?SearchCode=AlarmLogSearch&DBType=0', 'F', 1,
   '<p>Lists the alarms of an instrument for a date and time range.</p><p>Tick alarms and press Save to acknowledge them with a comment; Print gives the alarm audit trail report.</p>'),
  ('LOG02', 'LOG', '', 0, 'Data Log', 'AppDetail.aspx', 'N', 2,
   '<p>Review, approval and viewing of the logged values of the instruments.</p>'),
  ('LOG03', 'LOG', 'LOG02', 1, 'Review Data Log', 'ManageDataLog.aspx?SearchCode=DataLogSearch&DBType=0&LogType=DL', 'F', 1,
   '<p>Shows the logged values not yet reviewed for an instrument. Check them and press Review to sign them as reviewed with your login and a comment.</p>'),
  ('LOG04', 'LOG', 'LOG02', 1, 'Approve Data Log', 'ManageDataLog.aspx?SearchCode=DataLogSearch&DBType=0&LogType=RL', 'F', 2,
   '<p>Shows the reviewed values not yet approved for an instrument. Press Approve to sign them as approved with your login and a comment.</p>'),
  ('LOG05', 'LOG', 'LOG02', 1, 'View Data Log', 'ManageDataLog.aspx?SearchCode=DataLogSearch&DBType=0&LogType=AL', 'R', 3,
   '<p>Shows the logged values of an instrument for a date and time range as a graph, and prints the data log report.</p>'),
  ('LOG06', 'LOG', 'LOG02', 1, 'Data Log Report', 'DataLog.aspx?SearchCode=DataLogSearch&DBType=0&LogType=AL', 'R', 4,
   '<p>Prints the logged values of the chosen channels of an instrument for a date and time range, as a formatted or a tabular report, or shows them as a graph.</p>'),
  ('LOG07', 'LOG', '', 0, 'MKT', 'MKT.aspx?SearchCode=MKTSearch&DBType=0', 'R', 3,
   '<p>Mean kinetic temperature of the temperature channels of an instrument over a period, or as a moving MKT.</p>'),
  ('LOG08', 'LOG', '', 0, 'Import Data Log', 'ImportDataLog.aspx?SearchCode=ImportDataLogSearch', 'F', 4,
   '<p>Imports logged values of an instrument from a .NEC file downloaded from the instrument. The file must belong to the selected instrument.</p>'),
  ('LOG09', 'LOG', '', 0, 'Import Alarm Log', 'ImportAlarmLog.aspx?SearchCode=ImportAlarmLogSearch', 'F', 5,
   '<p>Imports the alarms of an instrument from a .NEC file downloaded from the instrument.</p>'),
  ('LOG10', 'LOG', '', 0, 'Archive', 'AppDetail.aspx', 'N', 6,
   '<p>The same views on the archive database, which holds the logs moved there by Data Archive.</p>'),
  ('LOG11', 'LOG', 'LOG10', 1, 'Archived Alarm Log', 'ADataLog.aspx?SearchCode=AlarmLogSearch&DBType=1', 'R', 1,
   '<p>Lists the archived alarms of an instrument for a date and time range.</p>'),
  ('LOG12', 'LOG', 'LOG10', 1, 'Archived Data Log', 'ManageDataLog.aspx?SearchCode=DataLogSearch&DBType=1&LogType=AL', 'R', 2,
   '<p>Shows the archived logged values of an instrument as a graph and prints them.</p>'),
  ('LOG13', 'LOG', 'LOG10', 1, 'Archived Data Log Report', 'DataLog.aspx?SearchCode=DataLogSearch&DBType=1&LogType=AL', 'R', 3,
   '<p>Prints the archived logged values of the chosen channels of an instrument.</p>'),
  ('LOG14', 'LOG', 'LOG10', 1, 'Archived MKT', 'MKT.aspx?SearchCode=MKTSearch&DBType=1', 'R', 4,
   '<p>Mean kinetic temperature computed from the archived values.</p>'),
  ('RPT01', 'RPT', '', 0, 'User Audit Trail', 'ReportBuilder.aspx?SearchCode=ReportSearch&DBType=0&BookType=UAT', 'R', 1,
   '<p>Report of what users did: logins, logouts, changes and deletions, for the chosen users and period.</p>'),
  ('RPT02', 'RPT', '', 0, 'Instrument Audit Trail', 'ReportBuilder.aspx?SearchCode=ReportSearch&DBType=0&BookType=EAT', 'R', 2,
   '<p>Report of the changes made to the instruments and their settings, for the chosen instruments and period.</p>'),
  ('RPT03', 'RPT', '', 0, 'Review and Approval Audit Trail', 'ReportBuilder.aspx?SearchCode=ReportSearch&DBType=0&BookType=EATRA', 'R', 3,
   '<p>Report of the reviews and approvals of the data logs, for the chosen instruments and period.</p>'),
  ('RPT04', 'RPT', '', 0, 'Alarm Audit Trail', 'ReportBuilder.aspx?SearchCode=ReportSearch&DBType=0&BookType=AAT', 'R', 4,
   '<p>Report of the alarms of the chosen instruments and their acknowledgement.</p>'),
  ('RPT05', 'RPT', '', 0, 'E-mail Audit Trail', 'ReportBuilder.aspx?SearchCode=ReportSearch&DBType=0&BookType=EMAT', 'R', 5,
   '<p>Report of the alarm e-mails queued for sending and their status.</p>'),
  ('RPT06', 'RPT', '', 0, 'SMS Audit Trail', 'ReportBuilder.aspx?SearchCode=ReportSearch&DBType=0&BookType=SMSAT', 'R', 6,
   '<p>Report of the alarm SMS messages queued for sending and their status.</p>'),
  ('INS01', 'INS', '', 0, 'Instrument Configuration', '../App_Admin/InstrumentConfig.aspx?SearchCode=EquipmentMasterSearch', 'F', 1,
   '<p>Adds and edits the instruments: name, address (IP), type, log rate and active channels.</p>'),
  ('INS02', 'INS', '', 0, 'Instrument Settings', '../App_Admin/InstrumentSetting.aspx?SearchCode=EquipmentMasterParameterSearch', 'F', 2,
   '<p>Sets the channels of an instrument (name, unit, limits, colour) and queues new set values for the instrument service to write.</p>'),
  ('INS03', 'INS', '', 0, 'Instrument Status', '../App_Admin/InstrumentStatus.aspx?SearchCode=EquipmentStatusSearch', 'F', 3,
   '<p>Activates or deactivates instruments. A deactivated instrument is no longer monitored and leaves the home page.</p>'),
  ('INS04', 'INS', '', 0, 'Alarm E-mail and SMS Setup', '../App_Admin/EmailSMSSetup.aspx?SearchCode=EquipmentAlarmSearch', 'F', 4,
   '<p>Chooses, per instrument, which alarms send an e-mail and which send an SMS.</p>'),
  ('INS05', 'INS', '', 0, 'Biometric Date Sync', '../App_Admin/BIOMetricDateSync.aspx?SearchCode=BiometricSearch', 'F', 5,
   '<p>Queues a request to set the date and time of the chosen biometric door readers.</p>'),
  ('INS06', 'INS', '', 0, 'System Diagnosis', '../App_Admin/SystemDiagnosis.aspx', 'U', 6,
   '<p>Shows the communication state of the instruments and of the services, and resets them.</p>'),
  ('INS07', 'INS', '', 0, 'Device Diagnosis', '../App_Admin/Systemdiagnosis_old.aspx', 'U', 7,
   '<p>Shows the communication state of the devices and of the services; Reset queues a diagnosis of every device.</p>'),
  ('ADM01', 'ADM', '', 0, 'Company', '../App_Admin/CompanyMaster.aspx?SearchCode=CompanyMasterSearch', 'F', 1,
   '<p>Company name, address and the logos printed on the reports.</p>'),
  ('ADM02', 'ADM', '', 0, 'Comm. Group', '../App_Admin/BusinessUnitMaster.aspx?SearchCode=BusinessUnitSearch', 'F', 2,
   '<p>Communication groups (business units): groups of departments whose instruments are served together.</p>'),
  ('ADM03', 'ADM', '', 0, 'Department', '../App_Admin/BranchMaster.aspx?SearchCode=BranchMasterSearch', 'F', 3,
   '<p>Departments (branches): report header and footer, archive period and the e-mail and SMS recipients of their alarms.</p>'),
  ('ADM04', 'ADM', '', 0, 'Users', 'AppDetail.aspx', 'N', 4,
   '<p>Users and user groups with their rights.</p>'),
  ('ADM05', 'ADM', 'ADM04', 1, 'Administrative Users', '../App_Admin/UserMaster.aspx?SearchCode=UserMasterSearch&Type=A', 'F', 1,
   '<p>Users who may work on several departments: login, password, group, accessible departments and status (active, inactive, blocked).</p>'),
  ('ADM06', 'ADM', 'ADM04', 1, 'Application Users', '../App_Admin/UserMaster.aspx?SearchCode=UserMasterSearch&Type=D', 'F', 2,
   '<p>Users of your own department: login, password, group and status (active, inactive, blocked).</p>'),
  ('ADM07', 'ADM', 'ADM04', 1, 'User Groups', '../App_Admin/UserGroup.aspx?SearchCode=UserGroupSearch', 'F', 3,
   '<p>User groups and, for each menu, the rights of the group: show, add, edit, delete and print. The groups Administrator, Supervisor and Operator cannot be deleted.</p>'),
  ('ADM08', 'ADM', '', 0, 'Application Setup', '../App_Admin/ApplicationSetup.aspx?SearchCode=ApplicationSetupSearch', 'F', 5,
   '<p>Settings for the whole program: backup paths and time, password validity, automatic logout, wrong passwords before a user is blocked, e-mail (SMTP) and SMS modem.</p>'),
  ('ADM09', 'ADM', '', 0, 'Task Master', '../App_Admin/TaskMaster.aspx?SearchCode=TaskMasterSearch', 'F', 6,
   '<p>Tasks (calibration, maintenance...) with their start and end date and time, details and the users they are assigned to.</p>'),
  ('UTL01', 'UTL', '', 0, 'Change Password', '../App_Admin/ChangePassword.aspx', 'U', 1,
   '<p>Changes your own password. Enter the old password and the new one twice; afterwards you log in again.</p>'),
  ('UTL02', 'UTL', '', 0, 'Data Archive', '../App_Admin/DataArchive.aspx', 'U', 2,
   '<p>Moves the logs of a department up to a date into the archive database.</p>'),
  ('UTL03', 'UTL', '', 0, 'Database Backup', '../App_Admin/DBBackup.aspx', 'U', 3,
   '<p>Backs up the database to the backup path of the application setup.</p>'),
  ('UTL04', 'UTL', '', 0, 'Backup and Download', '../App_Admin/BackUpDataBase.aspx', 'U', 4,
   '<p>Backs up the database when opened and offers the backup file for download.</p>');

-- Administrator: every right on every menu. Operator: monitoring, viewing logs, own password.
INSERT INTO ProjectAccess (UserGroupId, MenuCode, MenuShowRight, MenuAddRight, MenuEditRight, MenuDeleteRight, MenuShowPrint)
  SELECT 1, pm.MenuCode, 1, 1, 1, 1, 1 FROM ProjectMenu pm ORDER BY pm.ModuleCode, pm.SortOrder;
INSERT INTO ProjectAccess (UserGroupId, MenuCode, MenuShowRight, MenuAddRight, MenuEditRight, MenuDeleteRight, MenuShowPrint) VALUES
  (3, 'MON01', 1, 0, 0, 0, 0),
  (3, 'MON02', 1, 0, 0, 0, 0),
  (3, 'MON03', 1, 0, 0, 0, 0),
  (3, 'LOG01', 1, 0, 0, 0, 1),
  (3, 'LOG02', 1, 0, 0, 0, 0),
  (3, 'LOG05', 1, 0, 0, 0, 1),
  (3, 'LOG06', 1, 0, 0, 0, 1),
  (3, 'UTL01', 1, 0, 1, 0, 0);
