-- Alarm log and data logs: acknowledgement, follow-up, review and approval of the logged values,
-- and what the log pages and the chart read. The logged values are in one table per instrument,
-- EquipmentMasterLog_<EquipmentMasterId> (made with the instrument); the outside instrument
-- service writes them and the alarms.

-- An alarm ticked again for follow-up after its acknowledgement.
CREATE TABLE FollowUp (
  FollowUpId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  EquipmentMasterAlarmAuditTrailId bigint NOT NULL,
  EquipmentMasterId bigint NOT NULL,
  Comments varchar(255) NULL,
  UserId bigint NOT NULL,
  BranchId bigint NULL,
  FollowUpOn datetime NOT NULL
);

-- A review (R) or an approval (A) of the values logged from FromDateTime to ToDateTime (whole
-- minutes, both included). A value is reviewed when a review covers it, approved when it is
-- reviewed and an approval covers it.
CREATE TABLE EquipmentMasterLogReviewApprove (
  EquipmentMasterLogReviewApproveId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  EquipmentMasterId bigint NOT NULL,
  LogType char(1) NOT NULL,
  ReviewedApproved char(1) NOT NULL,
  FromDateTime datetime NOT NULL,
  ToDateTime datetime NOT NULL,
  UserId bigint NOT NULL,
  Comments varchar(255) NULL,
  ActionOn datetime NOT NULL,
  KEY (EquipmentMasterId, ReviewedApproved)
);

DELIMITER //

-- 0 not reviewed, 1 reviewed and not approved, 2 approved.
CREATE FUNCTION EquipmentMasterLog_State(EquipmentMasterId bigint, LogDateTime datetime) RETURNS int
READS SQL DATA
BEGIN
  IF NOT EXISTS (SELECT 1 FROM EquipmentMasterLogReviewApprove r WHERE r.EquipmentMasterId = EquipmentMasterId
                 AND r.ReviewedApproved = 'R' AND LogDateTime >= r.FromDateTime AND LogDateTime < r.ToDateTime + INTERVAL 1 MINUTE) THEN
    RETURN 0;
  END IF;
  RETURN IF(EXISTS (SELECT 1 FROM EquipmentMasterLogReviewApprove r WHERE r.EquipmentMasterId = EquipmentMasterId
                    AND r.ReviewedApproved = 'A' AND LogDateTime >= r.FromDateTime AND LogDateTime < r.ToDateTime + INTERVAL 1 MINUTE), 2, 1);
END //

-- Acknowledges the pending alarms of the csv hdnRecordIds for the user, with the comment.
CREATE PROCEDURE EquipmentMasterAlarmAuditTrail_Update(
  IN hdnRecordIds varchar(4000), IN hdnLoginComments varchar(255), IN hdnUserId bigint, IN PageMode varchar(1),
  OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  UPDATE EquipmentMasterAlarmAuditTrail t
  SET t.AcknowledgedBy = hdnUserId, t.AcknowledgedOn = NOW(), t.Comments = hdnLoginComments
  WHERE FIND_IN_SET(t.EquipmentMasterAlarmAuditTrailId, REPLACE(IFNULL(hdnRecordIds, ''), ' ', '')) > 0
    AND t.AcknowledgedOn IS NULL;
  SET ReturnId = ROW_COUNT();
  SET ReturnMessage = IF(ReturnId > 0, CONCAT(ReturnId, ' Alarm(s) Acknowledged'), 'Selected Alarm(s) Already Acknowledged');
END //

-- Records the alarms of the csv hdnRecordIds (the last ones saved) for follow-up.
CREATE PROCEDURE FollowUp_Manage(
  IN hdnRecordIds varchar(4000), IN hdnLoginComments varchar(255), IN hdnUserId bigint, IN hdnBranchId bigint,
  IN PageMode varchar(1), OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  INSERT INTO FollowUp (EquipmentMasterAlarmAuditTrailId, EquipmentMasterId, Comments, UserId, BranchId, FollowUpOn)
  SELECT t.EquipmentMasterAlarmAuditTrailId, t.EquipmentMasterId, hdnLoginComments, hdnUserId, hdnBranchId, NOW()
  FROM EquipmentMasterAlarmAuditTrail t
  WHERE FIND_IN_SET(t.EquipmentMasterAlarmAuditTrailId, REPLACE(IFNULL(hdnRecordIds, ''), ' ', '')) > 0;
  SET ReturnId = IF(ROW_COUNT() > 0, LAST_INSERT_ID(), 0);
  SET ReturnMessage = IF(ReturnId > 0, 'Follow Up Saved', 'Please Select Record...');
END //

-- The first and last log time of the values not reviewed (Mode 0) or reviewed and not approved (1).
CREATE PROCEDURE EquipmentMasterLog_LogDateTime_Populate(IN EquipmentMasterId bigint, IN Mode int)
BEGIN
  SET @sql = CONCAT('SELECT MIN(l.LogDateTime) AS MINLogDateTime, MAX(l.LogDateTime) AS MAXLogDateTime FROM EquipmentMasterLog_',
                    IFNULL(EquipmentMasterId, 0), ' l WHERE EquipmentMasterLog_State(', IFNULL(EquipmentMasterId, 0), ', l.LogDateTime) = ', IFNULL(Mode, 0));
  PREPARE s FROM @sql;
  EXECUTE s;
  DEALLOCATE PREPARE s;
END //

-- Review (hdnReviewedApproved R) of the values not reviewed, or approval (A) of the reviewed ones,
-- of instrument cmbInstrument from hdnFromDateTime to hdnToDateTime ('dd/MM/yyyy HH:mm').
CREATE PROCEDURE EquipmentMasterLogReviewApprove_Manage(
  IN hdnLogType varchar(1), IN hdnReviewedApproved varchar(1), IN hdnFromDateTime varchar(20), IN hdnToDateTime varchar(20),
  IN hdnLoginComments varchar(255), IN cmbInstrument bigint, IN hdnUserId bigint, IN PageMode varchar(1),
  OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  DECLARE vFrom datetime DEFAULT STR_TO_DATE(hdnFromDateTime, '%d/%m/%Y %H:%i');
  DECLARE vTo datetime DEFAULT STR_TO_DATE(hdnToDateTime, '%d/%m/%Y %H:%i');
  DECLARE vAction varchar(10) DEFAULT IF(hdnReviewedApproved = 'A', 'Approved', 'Reviewed');
  SET ReturnId = 0, ReturnMessage = 'Invalid Date Range...';
  IF vFrom IS NOT NULL AND vTo IS NOT NULL AND vFrom <= vTo AND IFNULL(hdnReviewedApproved, '') IN ('R', 'A') THEN
    SET @vFrom = vFrom, @vTo = vTo, @vCount = 0;
    SET @sql = CONCAT('SELECT COUNT(*) INTO @vCount FROM EquipmentMasterLog_', IFNULL(cmbInstrument, 0), ' l',
                      ' WHERE l.LogDateTime >= @vFrom AND l.LogDateTime < @vTo + INTERVAL 1 MINUTE',
                      ' AND EquipmentMasterLog_State(', IFNULL(cmbInstrument, 0), ', l.LogDateTime) = ', IF(hdnReviewedApproved = 'A', 1, 0));
    PREPARE s FROM @sql;
    EXECUTE s;
    DEALLOCATE PREPARE s;
    IF @vCount = 0 THEN
      SET ReturnMessage = IF(hdnReviewedApproved = 'A', 'No Reviewed Data Log To Approve', 'No Data Log To Review');
    ELSE
      INSERT INTO EquipmentMasterLogReviewApprove (EquipmentMasterId, LogType, ReviewedApproved, FromDateTime, ToDateTime, UserId, Comments, ActionOn)
      VALUES (cmbInstrument, IFNULL(hdnLogType, 'D'), hdnReviewedApproved, vFrom, vTo, hdnUserId, hdnLoginComments, NOW());
      SET ReturnId = LAST_INSERT_ID();
      SET ReturnMessage = CONCAT('Data Log of ', (SELECT e.EquipmentName FROM EquipmentMaster e WHERE e.EquipmentMasterId = cmbInstrument),
                                 ' ', vAction, ' From ', hdnFromDateTime, ' To ', hdnToDateTime);
    END IF;
  END IF;
END //

-- Re-login of the reviewer or approver. Outputs in the order of UserMaster_Login's, so that the
-- page finds the status first and the message fifteenth: Status '1' valid, '0' refused.
CREATE PROCEDURE UserMaster_ReviewedApprovedLogin(
  IN LoginName varchar(256), IN PlainLoginName varchar(100), IN UserPassword varchar(256),
  OUT Status varchar(1), OUT UserName varchar(100), OUT UserId bigint, OUT UserGroupId bigint,
  OUT BusinessUnitId bigint, OUT BranchId bigint, OUT AccBranchIds varchar(1000),
  OUT BusinessUnitName varchar(100), OUT BranchName varchar(100), OUT CompanyId bigint,
  OUT BusinessUnitCode varchar(20), OUT PasswordFrequency int, OUT CompanyName varchar(200),
  OUT UserType varchar(1), OUT ReturnMessage varchar(255))
BEGIN
  DECLARE CONTINUE HANDLER FOR NOT FOUND BEGIN END;
  SELECT u.UserId, u.UserName, u.UserGroupId, u.BusinessUnitId, u.BranchId, u.UserType
    INTO UserId, UserName, UserGroupId, BusinessUnitId, BranchId, UserType
    FROM UserMaster u
    WHERE BINARY u.LoginName = BINARY IFNULL(LoginName, '') AND BINARY u.UserPassword = BINARY IFNULL(UserPassword, '')
      AND u.UserStatus = 0
    LIMIT 1;
  SET Status = IF(UserId IS NULL, '0', '1');
  SET ReturnMessage = IF(UserId IS NULL, 'INVALID LOGIN NAME OR PASSWORD !', '');
END //

DELIMITER ;
