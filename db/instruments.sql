-- Instrument configuration and settings: the instrument types, the instruments' audit trail, the
-- toolbar searches, and the procedures that add and change instruments, their channels and set
-- values. Requests to the instruments are queued in EquipmentMasterWrite for the instrument service.

-- What an instrument reports (PLCCode + TotalSensor) names its type; the group decides its settings.
-- ParameterLowLimit/HighLimit: the range of the temperature and humidity set values ('@'-separated).
CREATE TABLE EquipmentType (
  EquipmentTypeId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  EquipmentType varchar(20) NOT NULL UNIQUE,
  EquipmentTypeGroup varchar(5) NOT NULL,
  PLCCode varchar(20) NOT NULL,
  TotalSensor int NOT NULL,
  ParameterLowLimit varchar(100) NOT NULL DEFAULT '',
  ParameterHighLimit varchar(100) NOT NULL DEFAULT '',
  CO2HidePanel tinyint NOT NULL DEFAULT 0
);

CREATE TABLE EquipmentAuditTrail (
  EquipmentAuditTrailId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  EquipmentMasterId bigint NOT NULL,
  AuditDateTime datetime NOT NULL,
  AuditText varchar(1000) NOT NULL,
  OldValue varchar(1000) NULL,
  NewValue varchar(1000) NULL,
  Comments varchar(255) NULL,
  UserId bigint NOT NULL DEFAULT 0,
  Remarks varchar(255) NULL
);

-- The types the program names: TC thaw, HC humidity, DC dual chamber, PS / PSH photostability
-- (without / with humidity), CO2 incubator, CI cooling incubator; the digits count the sensors.
INSERT INTO EquipmentType (EquipmentType, EquipmentTypeGroup, PLCCode, TotalSensor, ParameterLowLimit, ParameterHighLimit, CO2HidePanel)
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 10)
SELECT CONCAT('TCT', i), 'TC', 'TC', i, '-40', '100', 0 FROM n WHERE i <= 4
UNION ALL SELECT CONCAT('HCT', i, 'H', i), 'HC', 'HC', 2 * i, '-10@10', '70@98', 0 FROM n
UNION ALL SELECT CONCAT('DCT', i, 'T', i), 'DC', 'DC', 2 * i, '-40@-40', '100@100', 0 FROM n
UNION ALL SELECT CONCAT('PST', i), 'PS', 'PS', i, '10', '60', 0 FROM n WHERE i <= 4
UNION ALL SELECT CONCAT('PST', i, 'H', i), 'PSH', 'PSH', 2 * i, '10@10', '60@95', 0 FROM n WHERE i <= 4
UNION ALL SELECT 'COT1', 'CO2', 'CO', 1, '20', '60', 0
UNION ALL SELECT CONCAT('COT', i, 'H', i), 'CO2', 'COH', 2 * i, '20@50', '60@98', 1 FROM n WHERE i <= 4
UNION ALL SELECT CONCAT('CIT', i), 'CI', 'CI', i, '-10', '60', 0 FROM n WHERE i <= 4;

INSERT INTO ProjectSearch (SearchCode, SearchName, SearchColumns, SearchFilter, Searchkey, SearchQuery, SearchTable) VALUES
  ('EquipmentMasterSearch', 'Instruments',
   'EquipmentMasterId@Id@N@0@L,EquipmentName@Instrument@S@40@L,EquipmentId@Address@S@20@L,EquipmentType@Type@S@20@L,StatusText@Status@S@17@L',
   'EquipmentName@Instrument@S,EquipmentId@Address@S', 'EquipmentMasterId',
   'EquipmentMaster_Search#EquipmentName@NVARCHAR@100=(txtSearch),EquipmentId@NVARCHAR@15=(txtSearch),BranchId@BIGINT@0=|BranchId|', 'EquipmentMaster'),
  ('EquipmentMasterParameterSearch', 'Instruments',
   'EquipmentMasterId@Id@N@0@L,EquipmentName@Instrument@S@40@L,EquipmentId@Address@S@20@L,EquipmentType@Type@S@20@L,StatusText@Status@S@17@L',
   'EquipmentName@Instrument@S,EquipmentId@Address@S', 'EquipmentMasterId',
   'EquipmentMaster_Search#EquipmentName@NVARCHAR@100=(txtSearch),EquipmentId@NVARCHAR@15=(txtSearch),BranchId@BIGINT@0=|BranchId|', 'EquipmentMasterParameter');

DELIMITER //

-- The instruments of the branch (0 = all) whose name / address holds the text.
CREATE PROCEDURE EquipmentMaster_Search(IN EquipmentName varchar(100), IN EquipmentId varchar(15), IN BranchId bigint)
BEGIN
  CALL EquipmentMaster_rpt(EquipmentName, EquipmentId, BranchId, '');
END //

-- The type of the given name, or the type an instrument reporting EquipmentTypeCode
-- (PLC code followed by its number of sensors) is; both empty: all types.
CREATE PROCEDURE EquipmentType_ListData(IN EquipmentType varchar(20), IN EquipmentTypeCode varchar(40))
BEGIN
  SELECT t.EquipmentType, t.EquipmentTypeGroup, t.PLCCode, t.TotalSensor
  FROM EquipmentType t
  WHERE (IFNULL(EquipmentType, '') = '' OR t.EquipmentType = EquipmentType)
    AND (IFNULL(EquipmentTypeCode, '') = '' OR CONCAT(t.PLCCode, t.TotalSensor) = EquipmentTypeCode)
  ORDER BY t.EquipmentType;
END //

CREATE PROCEDURE EquipmentAuditTrail_Manage(IN EquipmentMasterId bigint, IN AuditText varchar(1000), IN OldValue varchar(1000),
  IN NewValue varchar(1000), IN Comments varchar(255), IN UserId bigint, IN Remarks varchar(255))
BEGIN
  INSERT INTO EquipmentAuditTrail (EquipmentMasterId, AuditDateTime, AuditText, OldValue, NewValue, Comments, UserId, Remarks)
  VALUES (IFNULL(EquipmentMasterId, 0), NOW(), IFNULL(AuditText, ''), OldValue, NewValue, Comments, IFNULL(UserId, 0), Remarks);
END //

-- The instrument's own log table: one row per logged time with the value, limits and alarm type of
-- each of up to 32 channels. (DDL ends the caller's transaction: MariaDB commits before it.)
CREATE PROCEDURE EquipmentMasterLog_Create(IN EquipmentMasterId bigint)
BEGIN
  DECLARE i int DEFAULT 1;
  DECLARE v1, v2, v3, v4 text DEFAULT '';
  WHILE i <= 32 DO
    SET v1 = CONCAT(v1, ', SensorValue', i, ' varchar(10) NULL'), v2 = CONCAT(v2, ', SensorLowerValue', i, ' varchar(10) NULL'),
        v3 = CONCAT(v3, ', SensorUpperValue', i, ' varchar(10) NULL'), v4 = CONCAT(v4, ', SensorAlarmType', i, ' varchar(5) NULL');
    SET i = i + 1;
  END WHILE;
  SET @ddl = CONCAT('CREATE TABLE IF NOT EXISTS EquipmentMasterLog_', CAST(EquipmentMasterId AS UNSIGNED),
                    ' (EquipmentMasterId bigint NOT NULL, LogDateTime datetime NOT NULL', v1, v2, v3, v4,
                    ', PRIMARY KEY (EquipmentMasterId, LogDateTime))');
  PREPARE s FROM @ddl;
  EXECUTE s;
  DEALLOCATE PREPARE s;
END //

-- Channels 1..ActiveChannel of the instrument (missing ones added, those beyond removed). Their kind
-- follows the type: a type with humidity (..Hn) has temperatures then humidities, a dual chamber
-- chamber 1 then chamber 2.
CREATE PROCEDURE EquipmentMasterParameter_Create(IN EquipmentMasterId bigint)
BEGIN
  DECLARE vCount, vHalf, k int;
  DECLARE vType, vGroup varchar(20);
  DECLARE t varchar(5);
  SELECT e.ActiveChannel, IFNULL(e.EquipmentType, ''), IFNULL(e.EquipmentTypeGroup, '') INTO vCount, vType, vGroup
  FROM EquipmentMaster e WHERE e.EquipmentMasterId = EquipmentMasterId;
  DELETE FROM EquipmentMasterParameter
  WHERE EquipmentMasterParameter.EquipmentMasterId = EquipmentMasterId AND EquipmentMasterParameter.EquipmentMasterParameterNo > vCount;
  SET vHalf = CEIL(vCount / 2), k = 1;
  WHILE k <= vCount DO
    IF NOT EXISTS (SELECT 1 FROM EquipmentMasterParameter p WHERE p.EquipmentMasterId = EquipmentMasterId AND p.EquipmentMasterParameterNo = k) THEN
      SET t = CASE WHEN vGroup = 'DC' THEN IF(k <= vHalf, 'T1', 'T2') WHEN vType REGEXP 'H[0-9]+$' AND k > vHalf THEN 'H' ELSE 'T' END;
      INSERT INTO EquipmentMasterParameter (EquipmentMasterId, EquipmentMasterParameterNo, ParameterName, ParameterUnit, ParameterType,
                                            ParameterAxis, ParameterColor, ParameterColorCode)
      VALUES (EquipmentMasterId, k, CONCAT(IF(t = 'H', 'Humidity ', 'Temperature '), k), IF(t = 'H', '%RH', 'Deg C'), t, IF(t = 'H', 1, 0),
              ELT((k - 1) % 8 + 1, 'Red', 'Blue', 'Green', 'Orange', 'Purple', 'Brown', 'Magenta', 'Teal'),
              ELT((k - 1) % 8 + 1, '#FF0000', '#0000FF', '#008000', '#FFA500', '#800080', '#A52A2A', '#FF00FF', '#008080'));
    END IF;
    SET k = k + 1;
  END WHILE;
END //

-- Adds (hdnRecordKeyId 0) or changes an instrument; a new one gets its channels and its log table.
CREATE PROCEDURE EquipmentMaster_Manage(
  IN hdnRecordKeyId bigint, IN hdnUserId bigint, IN hdnBusinessUnitId bigint, IN hdnBranchId bigint, IN txtEquipmentName varchar(100),
  IN hdnEquipmentId varchar(15), IN hdnOldEquipmentId varchar(15), IN hdnEquipmentType varchar(20), IN hdnOldEquipmentType varchar(20),
  IN hdnEquipmentPLCCode varchar(20), IN hdnEquipmentPLCTotalSensor int, IN hdnEquipmentPLCVersion int, IN cmbEquipmnetLogRate int,
  IN cmbActiveChannel int, IN cmbDoorAccessType char(1), IN hdnBiometricIPAddress varchar(15), IN txtBiometricBannerText varchar(100),
  IN chkDoorAccessUserNameDisplay tinyint, IN hdnAccessUserName varchar(1000), IN hdnAccessUserCode varchar(500), IN hdnstatus tinyint,
  IN hdnLoginComments varchar(255), OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  DECLARE vOldName varchar(100);
  DECLARE vGroup varchar(5) DEFAULT (SELECT t.EquipmentTypeGroup FROM EquipmentType t WHERE t.EquipmentType = hdnEquipmentType);
  DECLARE vLow varchar(100) DEFAULT (SELECT t.ParameterLowLimit FROM EquipmentType t WHERE t.EquipmentType = hdnEquipmentType);
  DECLARE vHigh varchar(100) DEFAULT (SELECT t.ParameterHighLimit FROM EquipmentType t WHERE t.EquipmentType = hdnEquipmentType);
  DECLARE vCO2 tinyint DEFAULT (SELECT t.CO2HidePanel FROM EquipmentType t WHERE t.EquipmentType = hdnEquipmentType);
  SET ReturnId = 0;
  IF TRIM(IFNULL(txtEquipmentName, '')) = '' THEN
    SET ReturnMessage = 'Please Enter Instrument Name...';
  ELSEIF IFNULL(hdnEquipmentId, '') NOT REGEXP '^[0-9]{1,3}[.][0-9]{1,3}[.][0-9]{1,3}[.][0-9]{1,3}$' THEN
    SET ReturnMessage = 'Please Enter Instrument Address...';
  ELSE
    IF IFNULL(hdnRecordKeyId, 0) = 0 THEN
      INSERT INTO EquipmentMaster (BusinessUnitId, BranchId, EquipmentName, EquipmentStatus) VALUES
        (IFNULL(hdnBusinessUnitId, 0), IFNULL(hdnBranchId, 0), TRIM(txtEquipmentName), IFNULL(hdnstatus, 0));
      SET ReturnId = LAST_INSERT_ID(), ReturnMessage = 'Record Saved Successfully...';
    ELSE
      SET ReturnId = hdnRecordKeyId, ReturnMessage = 'Record Updated Successfully...',
          vOldName = (SELECT e.EquipmentName FROM EquipmentMaster e WHERE e.EquipmentMasterId = hdnRecordKeyId);
    END IF;
    UPDATE EquipmentMaster e SET e.EquipmentName = TRIM(txtEquipmentName), e.EquipmentId = hdnEquipmentId,
      e.EquipmentType = NULLIF(hdnEquipmentType, ''), e.EquipmentTypeGroup = vGroup, e.ParameterLowLimit = IFNULL(vLow, ''),
      e.ParameterHighLimit = IFNULL(vHigh, ''), e.CO2HidePanel = IFNULL(vCO2, 0), e.PLCCode = NULLIF(hdnEquipmentPLCCode, ''),
      e.PLCTotalSensor = IFNULL(hdnEquipmentPLCTotalSensor, 0), e.Version = IFNULL(hdnEquipmentPLCVersion, 0),
      e.EquipmnetLogRate = IFNULL(cmbEquipmnetLogRate, 1), e.ActiveChannel = IFNULL(cmbActiveChannel, 0),
      e.DoorAccessType = IFNULL(cmbDoorAccessType, 'N'), e.BiometricIPAddress = NULLIF(hdnBiometricIPAddress, '...'),
      e.BiometricBannerText = txtBiometricBannerText, e.DoorAccessUserNameDisplay = IFNULL(chkDoorAccessUserNameDisplay, 0),
      e.EquipmentAccessUserName = hdnAccessUserName, e.EquipmentAccessUserCode = hdnAccessUserCode
    WHERE e.EquipmentMasterId = ReturnId;
    CALL EquipmentAuditTrail_Manage(ReturnId, IF(vOldName IS NULL, 'Instrument Added', 'Instrument Updated'), vOldName,
                                    TRIM(txtEquipmentName), hdnLoginComments, hdnUserId, '');
    CALL EquipmentMasterParameter_Create(ReturnId);
    CALL EquipmentMasterLog_Create(ReturnId);
  END IF;
END //

CREATE PROCEDURE EquipmentMaster_Delete(IN hdnRecordKeyId bigint, OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  DELETE FROM EquipmentMasterParameter WHERE EquipmentMasterParameter.EquipmentMasterId = hdnRecordKeyId;
  DELETE FROM EquipmentMaster WHERE EquipmentMaster.EquipmentMasterId = hdnRecordKeyId;
  SET ReturnId = hdnRecordKeyId, ReturnMessage = 'Record Deleted Successfully...';
END //

-- Saves a channel's name, unit, resolution, colour, limits and axis; answers the instrument's id.
CREATE PROCEDURE EquipmentMasterParameter_Manage(
  IN hdnEquipmentMasterParameterNo tinyint, IN hdnEquipmentMasterParameterId bigint, IN hdnEquipmentMasterId bigint,
  IN hdnParameterName varchar(50), IN hdnParameterUnit varchar(20), IN hdnParameterResolution tinyint, IN hdnParameterColor varchar(30),
  IN hdnParameterColorCode varchar(10), IN hdnParameterLowerLimit double, IN hdnParameterUpperLimit double, IN hdnParameterAxis tinyint,
  IN hdnParameterAlert tinyint, IN hdnLoginComments varchar(255), IN hdnUserId bigint, OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  DECLARE vOld varchar(1000) DEFAULT (SELECT CONCAT_WS(' ', p.ParameterName, p.ParameterUnit, p.ParameterColor, p.ParameterLowerLimit, p.ParameterUpperLimit)
                                      FROM EquipmentMasterParameter p WHERE p.EquipmentMasterParameterId = hdnEquipmentMasterParameterId);
  SET ReturnId = 0;
  IF TRIM(IFNULL(hdnParameterName, '')) = '' THEN
    SET ReturnMessage = 'Please Enter Channel Name...';
  ELSE
    UPDATE EquipmentMasterParameter p SET p.ParameterName = TRIM(hdnParameterName), p.ParameterUnit = hdnParameterUnit,
      p.ParameterResolution = IFNULL(hdnParameterResolution, 1), p.ParameterColor = hdnParameterColor, p.ParameterColorCode = hdnParameterColorCode,
      p.ParameterLowerLimit = IFNULL(hdnParameterLowerLimit, 0), p.ParameterUpperLimit = IFNULL(hdnParameterUpperLimit, 0),
      p.ParameterAxis = IFNULL(hdnParameterAxis, 0), p.ParameterAlert = IFNULL(hdnParameterAlert, 0)
    WHERE p.EquipmentMasterParameterId = hdnEquipmentMasterParameterId AND p.EquipmentMasterId = hdnEquipmentMasterId;
    CALL EquipmentAuditTrail_Manage(hdnEquipmentMasterId, CONCAT('Channel ', IFNULL(hdnEquipmentMasterParameterNo, 0), ' Updated'), vOld,
      CONCAT_WS(' ', TRIM(hdnParameterName), hdnParameterUnit, hdnParameterColor, hdnParameterLowerLimit, hdnParameterUpperLimit), hdnLoginComments, hdnUserId, '');
    SET ReturnId = hdnEquipmentMasterId, ReturnMessage = 'Record Updated Successfully...';
  END IF;
END //

-- Queues a changed set value for the instrument service (nothing when it is unchanged).
CREATE PROCEDURE EquipmentMaster_SetValue_Queue(IN EquipmentMasterId bigint, IN UserId bigint, IN SettingType varchar(10),
  IN SettingLabel varchar(100), IN OldValue varchar(50), IN NewValue varchar(50))
BEGIN
  IF NOT (OldValue <=> NewValue) THEN
    INSERT INTO EquipmentMasterWrite (BusinessUnitId, BranchId, EquipmentMasterId, EquipmentMasterParameterNo, UserId, SettingParameterType,
                                      SettingParameterLabel, SettingParameterValue, Status, RequestedOn)
    SELECT e.BusinessUnitId, e.BranchId, e.EquipmentMasterId, 1, IFNULL(UserId, 0), SettingType, SettingLabel, NewValue, 'P', NOW()
    FROM EquipmentMaster e WHERE e.EquipmentMasterId = EquipmentMasterId;
  END IF;
END //

-- Stores the instrument's settings and queues each changed set value of its type group for the
-- instrument service: temperature always, the thaw steps (TC), humidity or chamber 2 (HC, DC, PSH,
-- CO2), lux and UV (PS, PSH), shaker speed and time (SHC), CO2, O2 and sterilization (CO2).
CREATE PROCEDURE EquipmentMaster_Update(
  IN hdnEquipmentMasterId bigint, IN hdnUserId bigint, IN hdnLoginComments varchar(255),
  IN txtTempratureSetValue double, IN txtTempratureLowerLimit double, IN txtTempratureUpperLimit double,
  IN txtTempLowerLowerLimit double, IN txtTempUpperUpperLimit double, IN txtTempraturePIDCycleTime double,
  IN txtTempraturePIDKP double, IN txtTempraturePIDOutputPower double, IN txtTempraturePIDTD double,
  IN txtTempraturePIDTI double, IN txtTempraturePIDTS double, IN txtTempratureSetValue2 double,
  IN txtTempratureLowerLimit2 double, IN txtTempratureUpperLimit2 double, IN txtTempratureSetValue3 double,
  IN txtTempratureLowerLimit3 double, IN txtTempratureUpperLimit3 double, IN txtTempratureSetValue4 double,
  IN txtTempratureLowerLimit4 double, IN txtTempratureUpperLimit4 double, IN txtRampTime1 int, IN txtRampTime2 int,
  IN txtRampTime3 int, IN txtRampTime4 int, IN txtLowerRange double, IN txtHigherRange double, IN txtNoOfCycles int,
  IN txtHumiditySetValue double, IN txtHumidityLowerLimit double, IN txtHumidityUpperLimit double,
  IN txtHumLowerLowerLimit double, IN txtHumUpperUpperLimit double, IN txtHumidityPIDCycleTime double,
  IN txtHumidityPIDKP double, IN txtHumidityPIDOutputPower double, IN txtHumidityPIDTD double,
  IN txtHumidityPIDTI double, IN txtHumidityPIDTS double, IN txtLUVSettingLxuValue double,
  IN txtLUVSettingUVValue double, IN txtLUVSettingLUXIntensity double, IN txtLUVSettingUVIntensity double,
  IN txtSetSpeed double, IN txtSetTime double, IN txtSetSpeedLowAlarm double, IN txtSetSpeedHighAlarm double,
  IN txtCO2SetValue double, IN txtCO2LowAlarm double, IN txtCO2HighAlarm double, IN txtO2SetValue double,
  IN txtO2LowAlarm double, IN txtO2HighAlarm double, IN txtSterilizationSV double, IN txtSterilizationTime int,
  IN cmbTempratureCooling varchar(5), IN cmbHumidityCooling varchar(5), IN hdnSoakTime1 varchar(10),
  IN hdnSoakTime2 varchar(10), IN hdnSoakTime3 varchar(10), IN hdnSoakTime4 varchar(10),
  OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  DECLARE vId bigint DEFAULT IFNULL(hdnEquipmentMasterId, 0);
  DECLARE vGroup varchar(5);
  DECLARE vTempratureSetValue, vTempratureSetValue2, vTempratureSetValue3, vTempratureSetValue4, vHumiditySetValue, vSetLuxValue, vSetUVValue, vSetSCHSpeed, vSetSCHTime, vCO2SetValue, vO2SetValue, vSterilizationSetValue double;
  SET vGroup = (SELECT IFNULL(e.EquipmentTypeGroup, '') FROM EquipmentMaster e WHERE e.EquipmentMasterId = vId), ReturnId = 0;
  IF vGroup IS NULL THEN
    SET ReturnMessage = 'Please Select An Instrument...';
  ELSE
    SELECT e.TempratureSetValue, e.TempratureSetValue2, e.TempratureSetValue3, e.TempratureSetValue4, e.HumiditySetValue, e.SetLuxValue, e.SetUVValue, e.SetSCHSpeed, e.SetSCHTime, e.CO2SetValue, e.O2SetValue, e.SterilizationSetValue
      INTO vTempratureSetValue, vTempratureSetValue2, vTempratureSetValue3, vTempratureSetValue4, vHumiditySetValue, vSetLuxValue, vSetUVValue, vSetSCHSpeed, vSetSCHTime, vCO2SetValue, vO2SetValue, vSterilizationSetValue
    FROM EquipmentMaster e WHERE e.EquipmentMasterId = vId;
    UPDATE EquipmentMaster e SET
      e.TempratureSetValue = IFNULL(txtTempratureSetValue, 0),
      e.TempratureLowerLimit = IFNULL(txtTempratureLowerLimit, 0),
      e.TempratureUpperLimit = IFNULL(txtTempratureUpperLimit, 0),
      e.TempratureLowerLowerLimit = IFNULL(txtTempLowerLowerLimit, 0),
      e.TempratureUpperUpperLimit = IFNULL(txtTempUpperUpperLimit, 0),
      e.TempraturePIDCycleTime = IFNULL(txtTempraturePIDCycleTime, 0),
      e.TempraturePIDKP = IFNULL(txtTempraturePIDKP, 0),
      e.TempraturePIDOutputPower = IFNULL(txtTempraturePIDOutputPower, 0),
      e.TempraturePIDTD = IFNULL(txtTempraturePIDTD, 0), e.TempraturePIDTI = IFNULL(txtTempraturePIDTI, 0),
      e.TempraturePIDTS = IFNULL(txtTempraturePIDTS, 0), e.TempratureSetValue2 = IFNULL(txtTempratureSetValue2, 0),
      e.TempratureLowerLimit2 = IFNULL(txtTempratureLowerLimit2, 0),
      e.TempratureUpperLimit2 = IFNULL(txtTempratureUpperLimit2, 0),
      e.TempratureSetValue3 = IFNULL(txtTempratureSetValue3, 0),
      e.TempratureLowerLimit3 = IFNULL(txtTempratureLowerLimit3, 0),
      e.TempratureUpperLimit3 = IFNULL(txtTempratureUpperLimit3, 0),
      e.TempratureSetValue4 = IFNULL(txtTempratureSetValue4, 0),
      e.TempratureLowerLimit4 = IFNULL(txtTempratureLowerLimit4, 0),
      e.TempratureUpperLimit4 = IFNULL(txtTempratureUpperLimit4, 0), e.RampTime1 = IFNULL(txtRampTime1, 0),
      e.RampTime2 = IFNULL(txtRampTime2, 0), e.RampTime3 = IFNULL(txtRampTime3, 0),
      e.RampTime4 = IFNULL(txtRampTime4, 0), e.LowerRange = IFNULL(txtLowerRange, 0),
      e.HigherRange = IFNULL(txtHigherRange, 0), e.NoOfCycles = IFNULL(txtNoOfCycles, 0),
      e.HumiditySetValue = IFNULL(txtHumiditySetValue, 0), e.HumidityLowerLimit = IFNULL(txtHumidityLowerLimit, 0),
      e.HumidityUpperLimit = IFNULL(txtHumidityUpperLimit, 0),
      e.HumidityLowerLowerLimit = IFNULL(txtHumLowerLowerLimit, 0),
      e.HumidityUpperUpperLimit = IFNULL(txtHumUpperUpperLimit, 0),
      e.HumidityPIDCycleTime = IFNULL(txtHumidityPIDCycleTime, 0), e.HumidityPIDKP = IFNULL(txtHumidityPIDKP, 0),
      e.HumidityPIDOutputPower = IFNULL(txtHumidityPIDOutputPower, 0), e.HumidityPIDTD = IFNULL(txtHumidityPIDTD, 0),
      e.HumidityPIDTI = IFNULL(txtHumidityPIDTI, 0), e.HumidityPIDTS = IFNULL(txtHumidityPIDTS, 0),
      e.SetLuxValue = IFNULL(txtLUVSettingLxuValue, 0), e.SetUVValue = IFNULL(txtLUVSettingUVValue, 0),
      e.MeasuredLUXIntensity = IFNULL(txtLUVSettingLUXIntensity, 0),
      e.MeasuredUVIntensity = IFNULL(txtLUVSettingUVIntensity, 0), e.SetSCHSpeed = IFNULL(txtSetSpeed, 0),
      e.SetSCHTime = IFNULL(txtSetTime, 0), e.SetSCHLowAlarm = IFNULL(txtSetSpeedLowAlarm, 0),
      e.SetSCHHighAlarm = IFNULL(txtSetSpeedHighAlarm, 0), e.CO2SetValue = IFNULL(txtCO2SetValue, 0),
      e.CO2LowerLimit = IFNULL(txtCO2LowAlarm, 0), e.CO2HigherLimit = IFNULL(txtCO2HighAlarm, 0),
      e.O2SetValue = IFNULL(txtO2SetValue, 0), e.O2LowerLimit = IFNULL(txtO2LowAlarm, 0),
      e.O2HigherLimit = IFNULL(txtO2HighAlarm, 0), e.SterilizationSetValue = IFNULL(txtSterilizationSV, 0),
      e.SterilizationSetTime = IFNULL(txtSterilizationTime, 0),
      e.TempratureCooling = IFNULL(cmbTempratureCooling, '0'), e.HumidityCooling = IFNULL(cmbHumidityCooling, '0'),
      e.SoakTime1 = IFNULL(hdnSoakTime1, '0:0'), e.SoakTime2 = IFNULL(hdnSoakTime2, '0:0'),
      e.SoakTime3 = IFNULL(hdnSoakTime3, '0:0'), e.SoakTime4 = IFNULL(hdnSoakTime4, '0:0')
    WHERE e.EquipmentMasterId = vId;
    CALL EquipmentMaster_SetValue_Queue(vId, hdnUserId, 'TSV', 'Temperature Set Value', vTempratureSetValue, IFNULL(txtTempratureSetValue, 0));
    IF vGroup = 'TC' THEN CALL EquipmentMaster_SetValue_Queue(vId, hdnUserId, 'TSV2', 'Step 2 Set Value', vTempratureSetValue2, IFNULL(txtTempratureSetValue2, 0)); END IF;
    IF vGroup = 'TC' THEN CALL EquipmentMaster_SetValue_Queue(vId, hdnUserId, 'TSV3', 'Step 3 Set Value', vTempratureSetValue3, IFNULL(txtTempratureSetValue3, 0)); END IF;
    IF vGroup = 'TC' THEN CALL EquipmentMaster_SetValue_Queue(vId, hdnUserId, 'TSV4', 'Step 4 Set Value', vTempratureSetValue4, IFNULL(txtTempratureSetValue4, 0)); END IF;
    IF vGroup IN ('HC', 'DC', 'PSH', 'CO2') THEN CALL EquipmentMaster_SetValue_Queue(vId, hdnUserId, 'HSV', 'Humidity Set Value', vHumiditySetValue, IFNULL(txtHumiditySetValue, 0)); END IF;
    IF vGroup LIKE 'PS%' THEN CALL EquipmentMaster_SetValue_Queue(vId, hdnUserId, 'LSV', 'Lux Set Value', vSetLuxValue, IFNULL(txtLUVSettingLxuValue, 0)); END IF;
    IF vGroup LIKE 'PS%' THEN CALL EquipmentMaster_SetValue_Queue(vId, hdnUserId, 'USV', 'UV Set Value', vSetUVValue, IFNULL(txtLUVSettingUVValue, 0)); END IF;
    IF vGroup = 'SHC' THEN CALL EquipmentMaster_SetValue_Queue(vId, hdnUserId, 'SSV', 'Shaker Speed Set Value', vSetSCHSpeed, IFNULL(txtSetSpeed, 0)); END IF;
    IF vGroup = 'SHC' THEN CALL EquipmentMaster_SetValue_Queue(vId, hdnUserId, 'STV', 'Shaker Time Set Value', vSetSCHTime, IFNULL(txtSetTime, 0)); END IF;
    IF vGroup = 'CO2' THEN CALL EquipmentMaster_SetValue_Queue(vId, hdnUserId, 'CSV', 'CO2 Set Value', vCO2SetValue, IFNULL(txtCO2SetValue, 0)); END IF;
    IF vGroup = 'CO2' THEN CALL EquipmentMaster_SetValue_Queue(vId, hdnUserId, 'OSV', 'O2 Set Value', vO2SetValue, IFNULL(txtO2SetValue, 0)); END IF;
    IF vGroup = 'CO2' THEN CALL EquipmentMaster_SetValue_Queue(vId, hdnUserId, 'STSV', 'Sterilization Set Value', vSterilizationSetValue, IFNULL(txtSterilizationSV, 0)); END IF;
    CALL EquipmentAuditTrail_Manage(vId, 'Instrument Settings Updated', NULL, NULL, hdnLoginComments, hdnUserId, '');
    SET ReturnId = vId, ReturnMessage = 'Record Updated Successfully...';
  END IF;
END //

DELIMITER ;
