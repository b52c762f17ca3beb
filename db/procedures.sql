-- Stored procedures of the iERP database (MariaDB). Parameter names are those SQL Server had,
-- without the @; columns are always qualified, because a parameter hides a column of its name.
-- Any parameter may arrive NULL: the body applies the default.

DELIMITER //

CREATE PROCEDURE CompanyMaster_ListData(IN CompanyId bigint)
BEGIN
  SELECT c.CompanyId, c.CompanyName, c.Address, c.SystemImplemented, c.ImagePath_1x1, c.ImagePath_1x8,
         c.ImagePath, c.Width, c.Height
  FROM CompanyMaster c
  WHERE c.CompanyId = IFNULL(CompanyId, c.CompanyId);
END //

-- Status '1' logged in, '2' logged in but the password is older than PasswordFrequency days,
-- '0' refused with the reason in ReturnMessage. NoOfAttemps wrong passwords block the user.
CREATE PROCEDURE UserMaster_Login(
  IN LoginName varchar(256), IN PlainLoginName varchar(100), IN UserPassword varchar(256),
  OUT Status varchar(1), OUT UserName varchar(100), OUT UserId bigint, OUT UserGroupId bigint,
  OUT BusinessUnitId bigint, OUT BranchId bigint, OUT AccBranchIds varchar(1000),
  OUT BusinessUnitName varchar(100), OUT BranchName varchar(100), OUT CompanyId bigint,
  OUT BusinessUnitCode varchar(20), OUT PasswordFrequency int, OUT CompanyName varchar(200),
  OUT UserType varchar(1), OUT AutoLogOutTime int, OUT ReturnMessage varchar(255))
BEGIN
  DECLARE vUserId bigint DEFAULT NULL;
  DECLARE vPassword varchar(256);
  DECLARE vStatus tinyint;
  DECLARE vFailed int;
  DECLARE vChanged datetime;
  DECLARE vAttempts int DEFAULT 3;
  DECLARE CONTINUE HANDLER FOR NOT FOUND BEGIN END;

  SET Status = '0', ReturnMessage = 'INVALID LOGIN NAME OR PASSWORD !';
  SELECT a.NoOfAttemps INTO vAttempts FROM ApplicationSetup a ORDER BY a.ApplicationSetupId LIMIT 1;
  SELECT u.UserId, u.UserPassword, u.UserStatus, u.FailedAttempts, u.PasswordChangedOn, u.PasswordFrequency
    INTO vUserId, vPassword, vStatus, vFailed, vChanged, PasswordFrequency
    FROM UserMaster u WHERE BINARY u.LoginName = BINARY LoginName;

  IF vUserId IS NULL THEN
    SET ReturnMessage = 'INVALID LOGIN NAME OR PASSWORD !';
  ELSEIF vStatus = 2 THEN
    SET ReturnMessage = 'USER IS BLOCKED ! PLEASE CONTACT ADMINISTRATOR';
  ELSEIF vStatus = 1 THEN
    SET ReturnMessage = 'USER IS INACTIVE ! PLEASE CONTACT ADMINISTRATOR';
  ELSEIF BINARY vPassword <> BINARY IFNULL(UserPassword, '') THEN
    SET vFailed = vFailed + 1;
    UPDATE UserMaster u SET u.FailedAttempts = vFailed, u.UserStatus = IF(vFailed >= vAttempts, 2, u.UserStatus)
    WHERE u.UserId = vUserId;
    IF vFailed >= vAttempts THEN
      SET ReturnMessage = CONCAT('USER IS BLOCKED AFTER ', vAttempts, ' WRONG PASSWORDS ! PLEASE CONTACT ADMINISTRATOR');
      INSERT INTO UserAuditTrail (UserId, AuditDateTime, AuditText, BranchId)
        SELECT u.UserId, NOW(), 'User Blocked', u.BranchId FROM UserMaster u WHERE u.UserId = vUserId;
    END IF;
  ELSE
    UPDATE UserMaster u SET u.FailedAttempts = 0 WHERE u.UserId = vUserId;
    SELECT IF(u.PasswordFrequency > 0 AND DATEDIFF(NOW(), vChanged) > u.PasswordFrequency, '2', '1'),
           u.UserName, u.UserId, u.UserGroupId, u.BusinessUnitId, u.BranchId, u.AccessibleBranchId,
           b.BusinessUnitName, br.BranchName, c.CompanyId, b.BusinessUnitCode, c.CompanyName, u.UserType, '',
           (SELECT a.AutoLogOutTime FROM ApplicationSetup a ORDER BY a.ApplicationSetupId LIMIT 1)
      INTO Status, UserName, UserId, UserGroupId, BusinessUnitId, BranchId, AccBranchIds,
           BusinessUnitName, BranchName, CompanyId, BusinessUnitCode, CompanyName, UserType, ReturnMessage,
           AutoLogOutTime
      FROM UserMaster u
      JOIN BusinessUnit b ON b.BusinessUnitId = u.BusinessUnitId
      JOIN BranchMaster br ON br.BranchId = u.BranchId
      JOIN CompanyMaster c ON c.CompanyId = b.CompanyId
      WHERE u.UserId = vUserId;
    INSERT INTO UserAuditTrail (UserId, AuditDateTime, AuditText, BranchId) VALUES (vUserId, NOW(), 'User Logged In', BranchId);
  END IF;
END //

-- Mode 'a' starts a visit (login or a page's first load), 'e' marks activity on the current one.
CREATE PROCEDURE UserLogMaster_Manage(IN UserId bigint, IN IpAddress varchar(50), IN Mode varchar(1))
BEGIN
  DECLARE vUserLogId bigint DEFAULT NULL;
  IF IFNULL(Mode, 'e') <> 'a' THEN
    SET vUserLogId = (SELECT MAX(l.UserLogId) FROM UserLogMaster l WHERE l.UserId = UserId AND l.IpAddress = IpAddress);
  END IF;
  IF vUserLogId IS NULL THEN
    INSERT INTO UserLogMaster (UserId, IpAddress, LoginDateTime, LastActivityDateTime, Status)
    VALUES (UserId, IFNULL(IpAddress, ''), NOW(), NOW(), IFNULL(Mode, 'e'));
  ELSE
    UPDATE UserLogMaster l SET l.LastActivityDateTime = NOW(), l.Status = Mode WHERE l.UserLogId = vUserLogId;
  END IF;
END //

-- DateDifference: minutes since the user's last activity from that address.
CREATE PROCEDURE UserLogMaster_Check(IN UserId bigint, IN IpAddress varchar(50))
BEGIN
  SELECT TIMESTAMPDIFF(MINUTE, l.LastActivityDateTime, NOW()) AS DateDifference
  FROM UserLogMaster l
  WHERE l.UserId = UserId AND l.IpAddress = IpAddress
  ORDER BY l.UserLogId DESC LIMIT 1;
END //

CREATE PROCEDURE UserAuditTrail_Manage(IN UserId bigint, IN AuditText varchar(1000))
BEGIN
  INSERT INTO UserAuditTrail (UserId, AuditDateTime, AuditText, BranchId)
  SELECT UserId, NOW(), AuditText, (SELECT u.BranchId FROM UserMaster u WHERE u.UserId = UserId);
END //

DELIMITER ;
