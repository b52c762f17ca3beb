-- Tasks and their users, the department's users, and the move of logged data into the archive
-- database (the live database's name with "_Archive").

CREATE TABLE TaskMaster (
  TaskMasterId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  TaskName varchar(100) NOT NULL,
  TaskStartDate datetime NOT NULL,
  TaskEndDate datetime NOT NULL,
  TaskDetails text NULL,
  BusinessUnitId bigint NOT NULL,
  BranchId bigint NOT NULL,
  UserId bigint NOT NULL
);

CREATE TABLE TaskMasterDetails (
  TaskMasterDetailsId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  TaskMasterId bigint NOT NULL,
  TaskUserId bigint NOT NULL
);

INSERT INTO ProjectSearch (SearchCode, SearchName, SearchColumns, SearchFilter, Searchkey, SearchQuery, SearchTable) VALUES
  ('TaskMasterSearch', 'Tasks',
   'TaskMasterId@Id@N@0@L,TaskName@Task@S@50@L,TaskStartDate@Start@D@23@L,TaskEndDate@End@D@24@L',
   'TaskName@Task@S', 'TaskMasterId',
   'TaskMaster_Search#TaskName@NVARCHAR@100=(txtSearch),BranchId@BIGINT@0=|BranchId|', 'TaskMaster');

DELIMITER //

CREATE PROCEDURE TaskMaster_Search(IN TaskName varchar(100), IN BranchId bigint)
BEGIN
  CALL TaskMaster_rpt(TaskName, BranchId, '');
END //

CREATE PROCEDURE TaskMaster_ListData(IN TaskMasterId bigint)
BEGIN
  SELECT t.TaskMasterId, t.TaskName, t.TaskStartDate, t.TaskEndDate, t.TaskDetails
  FROM TaskMaster t WHERE t.TaskMasterId = TaskMasterId;
END //

-- Dates come as dd/MM/yyyy HH:mm. A changed task loses its users: the page saves the ticked ones again.
CREATE PROCEDURE TaskMaster_Manage(
  IN hdnRecordKeyId bigint, IN hdnUserId bigint, IN hdnBusinessUnitId bigint, IN hdnBranchId bigint,
  IN txtTaskName varchar(100), IN txtTaskStartDate varchar(20), IN txtTaskEndDate varchar(20), IN txtTaskDetails text,
  OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  IF IFNULL(hdnRecordKeyId, 0) = 0 THEN
    INSERT INTO TaskMaster (TaskName, TaskStartDate, TaskEndDate, TaskDetails, BusinessUnitId, BranchId, UserId)
    VALUES (IFNULL(txtTaskName, ''), STR_TO_DATE(txtTaskStartDate, '%d/%m/%Y %H:%i'), STR_TO_DATE(txtTaskEndDate, '%d/%m/%Y %H:%i'),
            txtTaskDetails, hdnBusinessUnitId, hdnBranchId, hdnUserId);
    SET ReturnId = LAST_INSERT_ID();
  ELSE
    UPDATE TaskMaster t SET t.TaskName = IFNULL(txtTaskName, ''), t.TaskStartDate = STR_TO_DATE(txtTaskStartDate, '%d/%m/%Y %H:%i'),
      t.TaskEndDate = STR_TO_DATE(txtTaskEndDate, '%d/%m/%Y %H:%i'), t.TaskDetails = txtTaskDetails, t.UserId = hdnUserId
    WHERE t.TaskMasterId = hdnRecordKeyId;
    DELETE FROM TaskMasterDetails WHERE TaskMasterDetails.TaskMasterId = hdnRecordKeyId;
    SET ReturnId = hdnRecordKeyId;
  END IF;
  SET ReturnMessage = 'Task Saved Successfully';
END //

CREATE PROCEDURE TaskMasterDetails_Manage(IN hdnRecordKeyId bigint, IN hdnTaskUserId bigint, OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  INSERT INTO TaskMasterDetails (TaskMasterId, TaskUserId) VALUES (hdnRecordKeyId, hdnTaskUserId);
  SET ReturnId = LAST_INSERT_ID(), ReturnMessage = 'Task Saved Successfully';
END //

CREATE PROCEDURE TaskMasterDetails_ListData(IN TaskMasterId bigint)
BEGIN
  SELECT d.TaskUserId FROM TaskMasterDetails d WHERE d.TaskMasterId = TaskMasterId;
END //

CREATE PROCEDURE TaskMaster_Delete(IN hdnRecordKeyId bigint, OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  DELETE FROM TaskMasterDetails WHERE TaskMasterDetails.TaskMasterId = hdnRecordKeyId;
  DELETE FROM TaskMaster WHERE TaskMaster.TaskMasterId = hdnRecordKeyId;
  SET ReturnId = IF(ROW_COUNT() > 0, hdnRecordKeyId, 0), ReturnMessage = IF(ROW_COUNT() > 0, 'Task Deleted Successfully', 'Task Not Found');
END //

-- The active users of a department, login names encrypted.
CREATE PROCEDURE UserMaster_Details_Populate(IN BusinessUnitId tinyint, IN BranchId varchar(50))
BEGIN
  SELECT u.UserId, u.UserName, u.LoginName FROM UserMaster u
  WHERE u.BusinessUnitId = BusinessUnitId AND u.BranchId = BranchId AND u.UserStatus = 0
  ORDER BY u.UserName;
END //

-- Moves the department's logged values and alarms up to LogDateTime into the archive database, with
-- the instruments they belong to.
CREATE PROCEDURE Database_Sync(IN BranchId bigint, IN LogDateTime datetime)
BEGIN
  DECLARE vArchive varchar(100) DEFAULT CONCAT('`', DATABASE(), '_Archive`');
  DECLARE vId bigint;
  DECLARE vDone int DEFAULT 0;
  DECLARE cInstruments CURSOR FOR SELECT e.EquipmentMasterId FROM EquipmentMaster e WHERE e.BranchId = BranchId;
  DECLARE CONTINUE HANDLER FOR NOT FOUND SET vDone = 1;
  EXECUTE IMMEDIATE CONCAT('REPLACE INTO ', vArchive, '.EquipmentMaster SELECT * FROM EquipmentMaster WHERE BranchId = ?') USING BranchId;
  EXECUTE IMMEDIATE CONCAT('REPLACE INTO ', vArchive, '.EquipmentMasterParameter SELECT p.* FROM EquipmentMasterParameter p ',
                           'JOIN EquipmentMaster e ON e.EquipmentMasterId = p.EquipmentMasterId WHERE e.BranchId = ?') USING BranchId;
  OPEN cInstruments;
  moving: LOOP
    FETCH cInstruments INTO vId;
    IF vDone = 1 THEN LEAVE moving; END IF;
    IF EXISTS (SELECT 1 FROM information_schema.TABLES t WHERE t.TABLE_SCHEMA = DATABASE() AND t.TABLE_NAME = CONCAT('EquipmentMasterLog_', vId)) THEN
      EXECUTE IMMEDIATE CONCAT('CREATE TABLE IF NOT EXISTS ', vArchive, '.EquipmentMasterLog_', vId, ' LIKE EquipmentMasterLog_', vId);
      EXECUTE IMMEDIATE CONCAT('INSERT INTO ', vArchive, '.EquipmentMasterLog_', vId, ' SELECT * FROM EquipmentMasterLog_', vId, ' WHERE LogDateTime <= ?') USING LogDateTime;
      EXECUTE IMMEDIATE CONCAT('DELETE FROM EquipmentMasterLog_', vId, ' WHERE LogDateTime <= ?') USING LogDateTime;
    END IF;
    EXECUTE IMMEDIATE CONCAT('INSERT INTO ', vArchive, '.EquipmentMasterAlarmAuditTrail SELECT * FROM EquipmentMasterAlarmAuditTrail ',
                             'WHERE EquipmentMasterId = ? AND AlarmLogDateTime <= ?') USING vId, LogDateTime;
    DELETE FROM EquipmentMasterAlarmAuditTrail WHERE EquipmentMasterAlarmAuditTrail.EquipmentMasterId = vId AND AlarmLogDateTime <= LogDateTime;
  END LOOP;
  CLOSE cInstruments;
END //

DELIMITER ;
