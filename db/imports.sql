-- Import of an instrument's data log and alarm log from the .NEC files read out of the instrument:
-- the toolbar searches of the two pages, the sensor codes the instrument writes instead of a value,
-- and the procedures that add the imported rows. Loaded after comm_groups.sql (ProjectSearch).

-- A raw sensor reading that is a state rather than a value (LookUpValue) and the text shown for it.
CREATE TABLE LookUpMaster (
  LookUpMasterId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  LookUpName varchar(20) NOT NULL,
  LookUpValue varchar(10) NOT NULL
);

INSERT INTO LookUpMaster (LookUpName, LookUpValue) VALUES ('OPEN', '32767'), ('SHORT', '32766');

INSERT INTO ProjectSearch (SearchCode, SearchName, SearchColumns, SearchFilter, Searchkey, SearchQuery, SearchTable) VALUES
  ('ImportDataLogSearch', 'Instruments',
   'EquipmentMasterId@Id@N@0@L,EquipmentName@Instrument@S@40@L,EquipmentId@Address@S@20@L,EquipmentType@Type@S@20@L,StatusText@Status@S@17@L',
   'EquipmentName@Instrument@S,EquipmentId@Address@S', 'EquipmentMasterId',
   'EquipmentMaster_Search#EquipmentName@NVARCHAR@100=(txtSearch),EquipmentId@NVARCHAR@15=(txtSearch),BranchId@BIGINT@0=|BranchId|', 'EquipmentMaster'),
  ('ImportAlarmLogSearch', 'Instruments',
   'EquipmentMasterId@Id@N@0@L,EquipmentName@Instrument@S@40@L,EquipmentId@Address@S@20@L,EquipmentType@Type@S@20@L,StatusText@Status@S@17@L',
   'EquipmentName@Instrument@S,EquipmentId@Address@S', 'EquipmentMasterId',
   'EquipmentMaster_Search#EquipmentName@NVARCHAR@100=(txtSearch),EquipmentId@NVARCHAR@15=(txtSearch),BranchId@BIGINT@0=|BranchId|', 'EquipmentMaster');

DELIMITER //

CREATE PROCEDURE LookUpMaster_ListData()
BEGIN
  SELECT l.LookUpName, l.LookUpValue FROM LookUpMaster l ORDER BY l.LookUpMasterId;
END //

-- Adds one logged time to the instrument's log table: ReturnCode -9 when added, 0 when the table
-- already holds that time (the stored row stays).
CREATE PROCEDURE EquipmentMasterLog_Manage(IN EquipmentMasterId bigint, IN LogDateTime datetime,
  IN SensorValue1 nvarchar(10), IN SensorValue2 nvarchar(10), IN SensorValue3 nvarchar(10), IN SensorValue4 nvarchar(10), IN SensorValue5 nvarchar(10), IN SensorValue6 nvarchar(10),
  IN SensorValue7 nvarchar(10), IN SensorValue8 nvarchar(10), IN SensorValue9 nvarchar(10), IN SensorValue10 nvarchar(10), IN SensorValue11 nvarchar(10), IN SensorValue12 nvarchar(10),
  IN SensorValue13 nvarchar(10), IN SensorValue14 nvarchar(10), IN SensorValue15 nvarchar(10), IN SensorValue16 nvarchar(10), IN SensorValue17 nvarchar(10), IN SensorValue18 nvarchar(10),
  IN SensorValue19 nvarchar(10), IN SensorValue20 nvarchar(10), IN SensorValue21 nvarchar(10), IN SensorValue22 nvarchar(10), IN SensorValue23 nvarchar(10), IN SensorValue24 nvarchar(10),
  IN SensorValue25 nvarchar(10), IN SensorValue26 nvarchar(10), IN SensorValue27 nvarchar(10), IN SensorValue28 nvarchar(10), IN SensorValue29 nvarchar(10), IN SensorValue30 nvarchar(10),
  IN SensorValue31 nvarchar(10), IN SensorValue32 nvarchar(10), IN SensorLowerValue1 nvarchar(10), IN SensorLowerValue2 nvarchar(10), IN SensorLowerValue3 nvarchar(10), IN SensorLowerValue4 nvarchar(10),
  IN SensorLowerValue5 nvarchar(10), IN SensorLowerValue6 nvarchar(10), IN SensorLowerValue7 nvarchar(10), IN SensorLowerValue8 nvarchar(10), IN SensorLowerValue9 nvarchar(10), IN SensorLowerValue10 nvarchar(10),
  IN SensorLowerValue11 nvarchar(10), IN SensorLowerValue12 nvarchar(10), IN SensorLowerValue13 nvarchar(10), IN SensorLowerValue14 nvarchar(10), IN SensorLowerValue15 nvarchar(10), IN SensorLowerValue16 nvarchar(10),
  IN SensorLowerValue17 nvarchar(10), IN SensorLowerValue18 nvarchar(10), IN SensorLowerValue19 nvarchar(10), IN SensorLowerValue20 nvarchar(10), IN SensorLowerValue21 nvarchar(10), IN SensorLowerValue22 nvarchar(10),
  IN SensorLowerValue23 nvarchar(10), IN SensorLowerValue24 nvarchar(10), IN SensorLowerValue25 nvarchar(10), IN SensorLowerValue26 nvarchar(10), IN SensorLowerValue27 nvarchar(10), IN SensorLowerValue28 nvarchar(10),
  IN SensorLowerValue29 nvarchar(10), IN SensorLowerValue30 nvarchar(10), IN SensorLowerValue31 nvarchar(10), IN SensorLowerValue32 nvarchar(10), IN SensorUpperValue1 nvarchar(10), IN SensorUpperValue2 nvarchar(10),
  IN SensorUpperValue3 nvarchar(10), IN SensorUpperValue4 nvarchar(10), IN SensorUpperValue5 nvarchar(10), IN SensorUpperValue6 nvarchar(10), IN SensorUpperValue7 nvarchar(10), IN SensorUpperValue8 nvarchar(10),
  IN SensorUpperValue9 nvarchar(10), IN SensorUpperValue10 nvarchar(10), IN SensorUpperValue11 nvarchar(10), IN SensorUpperValue12 nvarchar(10), IN SensorUpperValue13 nvarchar(10), IN SensorUpperValue14 nvarchar(10),
  IN SensorUpperValue15 nvarchar(10), IN SensorUpperValue16 nvarchar(10), IN SensorUpperValue17 nvarchar(10), IN SensorUpperValue18 nvarchar(10), IN SensorUpperValue19 nvarchar(10), IN SensorUpperValue20 nvarchar(10),
  IN SensorUpperValue21 nvarchar(10), IN SensorUpperValue22 nvarchar(10), IN SensorUpperValue23 nvarchar(10), IN SensorUpperValue24 nvarchar(10), IN SensorUpperValue25 nvarchar(10), IN SensorUpperValue26 nvarchar(10),
  IN SensorUpperValue27 nvarchar(10), IN SensorUpperValue28 nvarchar(10), IN SensorUpperValue29 nvarchar(10), IN SensorUpperValue30 nvarchar(10), IN SensorUpperValue31 nvarchar(10), IN SensorUpperValue32 nvarchar(10),
  IN SensorAlarmType1 nvarchar(5), IN SensorAlarmType2 nvarchar(5), IN SensorAlarmType3 nvarchar(5), IN SensorAlarmType4 nvarchar(5), IN SensorAlarmType5 nvarchar(5), IN SensorAlarmType6 nvarchar(5),
  IN SensorAlarmType7 nvarchar(5), IN SensorAlarmType8 nvarchar(5), IN SensorAlarmType9 nvarchar(5), IN SensorAlarmType10 nvarchar(5), IN SensorAlarmType11 nvarchar(5), IN SensorAlarmType12 nvarchar(5),
  IN SensorAlarmType13 nvarchar(5), IN SensorAlarmType14 nvarchar(5), IN SensorAlarmType15 nvarchar(5), IN SensorAlarmType16 nvarchar(5), IN SensorAlarmType17 nvarchar(5), IN SensorAlarmType18 nvarchar(5),
  IN SensorAlarmType19 nvarchar(5), IN SensorAlarmType20 nvarchar(5), IN SensorAlarmType21 nvarchar(5), IN SensorAlarmType22 nvarchar(5), IN SensorAlarmType23 nvarchar(5), IN SensorAlarmType24 nvarchar(5),
  IN SensorAlarmType25 nvarchar(5), IN SensorAlarmType26 nvarchar(5), IN SensorAlarmType27 nvarchar(5), IN SensorAlarmType28 nvarchar(5), IN SensorAlarmType29 nvarchar(5), IN SensorAlarmType30 nvarchar(5),
  IN SensorAlarmType31 nvarchar(5), IN SensorAlarmType32 nvarchar(5),
  OUT ReturnMessage varchar(255), OUT ReturnCode int)
BEGIN
  DECLARE i int DEFAULT 1;
  DECLARE vCols, vMarks text DEFAULT '';
  WHILE i <= 32 DO
    SET vCols = CONCAT(vCols, ', SensorValue', i, ', SensorLowerValue', i, ', SensorUpperValue', i, ', SensorAlarmType', i),
        vMarks = CONCAT(vMarks, ', ?, ?, ?, ?'), i = i + 1;
  END WHILE;
  SET @sql = CONCAT('INSERT IGNORE INTO EquipmentMasterLog_', CAST(EquipmentMasterId AS UNSIGNED), ' (EquipmentMasterId, LogDateTime', vCols,
                    ') VALUES (?, ?', vMarks, ')');
  PREPARE s FROM @sql;
  EXECUTE s USING EquipmentMasterId, LogDateTime,
    SensorValue1, SensorLowerValue1, SensorUpperValue1, SensorAlarmType1, SensorValue2, SensorLowerValue2, SensorUpperValue2, SensorAlarmType2,
    SensorValue3, SensorLowerValue3, SensorUpperValue3, SensorAlarmType3, SensorValue4, SensorLowerValue4, SensorUpperValue4, SensorAlarmType4,
    SensorValue5, SensorLowerValue5, SensorUpperValue5, SensorAlarmType5, SensorValue6, SensorLowerValue6, SensorUpperValue6, SensorAlarmType6,
    SensorValue7, SensorLowerValue7, SensorUpperValue7, SensorAlarmType7, SensorValue8, SensorLowerValue8, SensorUpperValue8, SensorAlarmType8,
    SensorValue9, SensorLowerValue9, SensorUpperValue9, SensorAlarmType9, SensorValue10, SensorLowerValue10, SensorUpperValue10, SensorAlarmType10,
    SensorValue11, SensorLowerValue11, SensorUpperValue11, SensorAlarmType11, SensorValue12, SensorLowerValue12, SensorUpperValue12, SensorAlarmType12,
    SensorValue13, SensorLowerValue13, SensorUpperValue13, SensorAlarmType13, SensorValue14, SensorLowerValue14, SensorUpperValue14, SensorAlarmType14,
    SensorValue15, SensorLowerValue15, SensorUpperValue15, SensorAlarmType15, SensorValue16, SensorLowerValue16, SensorUpperValue16, SensorAlarmType16,
    SensorValue17, SensorLowerValue17, SensorUpperValue17, SensorAlarmType17, SensorValue18, SensorLowerValue18, SensorUpperValue18, SensorAlarmType18,
    SensorValue19, SensorLowerValue19, SensorUpperValue19, SensorAlarmType19, SensorValue20, SensorLowerValue20, SensorUpperValue20, SensorAlarmType20,
    SensorValue21, SensorLowerValue21, SensorUpperValue21, SensorAlarmType21, SensorValue22, SensorLowerValue22, SensorUpperValue22, SensorAlarmType22,
    SensorValue23, SensorLowerValue23, SensorUpperValue23, SensorAlarmType23, SensorValue24, SensorLowerValue24, SensorUpperValue24, SensorAlarmType24,
    SensorValue25, SensorLowerValue25, SensorUpperValue25, SensorAlarmType25, SensorValue26, SensorLowerValue26, SensorUpperValue26, SensorAlarmType26,
    SensorValue27, SensorLowerValue27, SensorUpperValue27, SensorAlarmType27, SensorValue28, SensorLowerValue28, SensorUpperValue28, SensorAlarmType28,
    SensorValue29, SensorLowerValue29, SensorUpperValue29, SensorAlarmType29, SensorValue30, SensorLowerValue30, SensorUpperValue30, SensorAlarmType30,
    SensorValue31, SensorLowerValue31, SensorUpperValue31, SensorAlarmType31, SensorValue32, SensorLowerValue32, SensorUpperValue32, SensorAlarmType32;
  SET ReturnCode = IF(ROW_COUNT() > 0, -9, 0), ReturnMessage = IF(ReturnCode = -9, 'Log Added', 'Log Already Exists');
  DEALLOCATE PREPARE s;
END //

-- Adds an imported alarm unless the instrument already has it at that time: ReturnCode -9 when added.
CREATE PROCEDURE EquipmentMasterAlarmAuditTrail_Manage(IN EquipmentMasterId bigint, IN LogDateTime datetime, IN AlarmEvent varchar(1000),
  OUT ReturnMessage varchar(255), OUT ReturnCode int)
BEGIN
  INSERT INTO EquipmentMasterAlarmAuditTrail (EquipmentMasterId, AlarmLogDateTime, AlarmEvent)
  SELECT EquipmentMasterId, LogDateTime, AlarmEvent FROM DUAL
  WHERE NOT EXISTS (SELECT 1 FROM EquipmentMasterAlarmAuditTrail t WHERE t.EquipmentMasterId = EquipmentMasterId
                    AND t.AlarmLogDateTime = LogDateTime AND t.AlarmEvent = AlarmEvent);
  SET ReturnCode = IF(ROW_COUNT() > 0, -9, 0), ReturnMessage = IF(ReturnCode = -9, 'Alarm Added', 'Alarm Already Exists');
END //

DELIMITER ;
