-- Users and user groups with their rights: the toolbar's search rows, the pages' procedures and the audit
-- of the changes. Loaded after comm_groups.sql (ProjectSearch).

-- Users of a kind (Type=A administrative users of every department, Type=D application users of the
-- own department); groups.
INSERT INTO ProjectSearch (SearchCode, SearchName, SearchColumns, SearchFilter, Searchkey, SearchQuery, SearchTable) VALUES
  ('UserMasterSearch', 'Users',
   'UserId@Id@N@0@L,UserName@User Name@S@30@L,UserGroupName@Group@S@20@L,BranchName@Department@S@30@L,StatusName@Status@S@17@L',
   'UserName@User Name@S,UserGroupName@Group@S,BranchName@Department@S', 'UserId',
   'UserMaster_Search#UserName@NVARCHAR@100=(txtSearch),UserGroupName@NVARCHAR@100=(txtSearch),BranchName@NVARCHAR@100=(txtSearch),UserType@NVARCHAR@5=[Type],BranchId@BIGINT@0=|BranchId|',
   'UserMaster'),
  ('UserGroupSearch', 'UserGroups',
   'UserGroupId@Id@N@0@L,UserGroupName@Group@S@40@L,Description@Description@S@57@L',
   'UserGroupName@Group@S,Description@Description@S', 'UserGroupId',
   'UserGroup_Search#UserGroupName@NVARCHAR@100=(txtSearch),Description@NVARCHAR@500=(txtSearch)', 'UserGroup');

DELIMITER //

-- Users of the kind UserType whose name / group / department holds the text; type D only of BranchId.
CREATE PROCEDURE UserMaster_Search(IN UserName varchar(100), IN UserGroupName varchar(100), IN BranchName varchar(100),
  IN UserType varchar(5), IN BranchId bigint)
BEGIN
  CALL UserMaster_rpt(UserName, UserGroupName, BranchName, UserType, BranchId, '');
END //

CREATE PROCEDURE UserMaster_ListData(IN UserId bigint)
BEGIN
  SELECT u.UserId, u.LoginName, u.UserName, u.UserPassword, u.UserGroupId, u.BusinessUnitId, u.BranchId,
         u.AccessibleBranchId, u.PasswordFrequency, u.UserStatus, u.BlockStatus, u.UserType
  FROM UserMaster u WHERE u.UserId = UserId;
END //

-- Adds (hdnRecordKeyId 0) or changes a user; login and password arrive encrypted (hdnLoginName,
-- hdnUserPassword), hdnstatus 0 active / 1 inactive / 2 blocked. hdnUserId made the change. A change
-- with no password typed keeps the stored one.
CREATE PROCEDURE UserMaster_Manage(
  IN hdnRecordKeyId bigint, IN hdnUserId bigint, IN txtUserName varchar(100), IN hdnLoginName varchar(256),
  IN hdntxtLoginName varchar(100), IN hdnUserPassword varchar(256), IN txtUserPassword varchar(100),
  IN cmbBusinessUnitId bigint, IN cmbBranchId bigint, IN hdnAccessibleBranchId varchar(1000), IN cmbUserGroupId bigint,
  IN txtPwdFrequency int, IN hdnstatus tinyint, IN hdnBlockStatus tinyint, IN hdnUserType varchar(1),
  OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  DECLARE vKey bigint DEFAULT IFNULL(hdnRecordKeyId, 0);
  SET ReturnId = 0;
  IF TRIM(IFNULL(txtUserName, '')) = '' THEN
    SET ReturnMessage = 'Please Enter User Name...';
  ELSEIF TRIM(IFNULL(hdntxtLoginName, '')) = '' THEN
    SET ReturnMessage = 'Please Enter Login Name...';
  ELSEIF vKey = 0 AND IFNULL(txtUserPassword, '') = '' THEN
    SET ReturnMessage = 'Please Enter Password...';
  ELSEIF IFNULL(cmbBranchId, 0) = 0 THEN
    SET ReturnMessage = 'Please Select Department...';
  ELSEIF IFNULL(cmbUserGroupId, 0) = 0 THEN
    SET ReturnMessage = 'Please Select User Group...';
  ELSEIF EXISTS (SELECT 1 FROM UserMaster u WHERE BINARY u.LoginName = BINARY hdnLoginName AND u.UserId <> vKey) THEN
    SET ReturnMessage = 'Login Name Already Exists...';
  ELSE
    IF vKey = 0 THEN
      INSERT INTO UserMaster (LoginName, UserName, UserPassword, UserGroupId, BusinessUnitId, BranchId, UserType)
      VALUES (hdnLoginName, TRIM(txtUserName), hdnUserPassword, cmbUserGroupId, cmbBusinessUnitId, cmbBranchId, IFNULL(hdnUserType, 'A'));
      SET ReturnId = LAST_INSERT_ID(), ReturnMessage = 'Record Saved Successfully...';
    ELSE
      UPDATE UserMaster u SET u.PasswordChangedOn = NOW()
      WHERE u.UserId = vKey AND IFNULL(txtUserPassword, '') <> '' AND BINARY u.UserPassword <> BINARY hdnUserPassword;
      SET ReturnId = vKey, ReturnMessage = 'Record Updated Successfully...';
    END IF;
    UPDATE UserMaster u
    SET u.LoginName = hdnLoginName, u.UserName = TRIM(txtUserName),
        u.UserPassword = IF(IFNULL(txtUserPassword, '') = '', u.UserPassword, hdnUserPassword),
        u.UserGroupId = cmbUserGroupId, u.BusinessUnitId = cmbBusinessUnitId, u.BranchId = cmbBranchId,
        u.AccessibleBranchId = IFNULL(hdnAccessibleBranchId, ''), u.PasswordFrequency = IFNULL(txtPwdFrequency, 0),
        u.UserStatus = IFNULL(hdnstatus, 0), u.BlockStatus = IFNULL(hdnBlockStatus, 0),
        u.FailedAttempts = IF(IFNULL(hdnstatus, 0) = 0, 0, u.FailedAttempts)
    WHERE u.UserId = ReturnId;
    CALL UserAuditTrail_Manage(hdnUserId, CONCAT('User Login ', TRIM(hdntxtLoginName), IF(vKey = 0, ' Created', ' Modified'),
      ' (', ELT(IFNULL(hdnstatus, 0) + 1, 'Active', 'Inactive', 'Blocked'), ')'));
  END IF;
END //

CREATE PROCEDURE UserMaster_Delete(IN hdnRecordKeyId bigint, OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  DELETE FROM UserMaster WHERE UserMaster.UserId = hdnRecordKeyId;
  SET ReturnId = IF(ROW_COUNT() > 0, hdnRecordKeyId, 0), ReturnMessage = IF(ReturnId = 0, 'Record Not Found...', 'Record Deleted Successfully...');
END //

-- The groups a user may be given (every group; the callers' filters are optional).
CREATE PROCEDURE UserGroup_Populate(IN UserType varchar(5), IN BusinessUnitId bigint, IN BranchId bigint)
BEGIN
  SELECT g.UserGroupId, g.UserGroupName FROM UserGroup g ORDER BY g.UserGroupId;
END //

CREATE PROCEDURE UserGroup_Search(IN UserGroupName varchar(100), IN Description varchar(500))
BEGIN
  CALL UserGroup_rpt(UserGroupName, Description, '');
END //

CREATE PROCEDURE UserGroup_ListData(IN UserGroupId bigint)
BEGIN
  SELECT g.UserGroupId, g.UserGroupName, IFNULL(g.Description, '') AS Description
  FROM UserGroup g WHERE g.UserGroupId = UserGroupId;
END //

CREATE PROCEDURE UserGroup_Manage(IN hdnRecordKeyId bigint, IN hdnUserId bigint, IN txtGroupName varchar(100),
  IN txtDescription varchar(500), OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  SET ReturnId = 0;
  IF TRIM(IFNULL(txtGroupName, '')) = '' THEN
    SET ReturnMessage = 'Please Enter Group Name...';
  ELSEIF EXISTS (SELECT 1 FROM UserGroup g WHERE g.UserGroupName = TRIM(txtGroupName) AND g.UserGroupId <> IFNULL(hdnRecordKeyId, 0)) THEN
    SET ReturnMessage = 'Group Name Already Exists...';
  ELSEIF IFNULL(hdnRecordKeyId, 0) = 0 THEN
    INSERT INTO UserGroup (UserGroupName, Description) VALUES (TRIM(txtGroupName), txtDescription);
    SET ReturnId = LAST_INSERT_ID(), ReturnMessage = 'Record Saved Successfully...';
    CALL UserAuditTrail_Manage(hdnUserId, CONCAT('User Group ', TRIM(txtGroupName), ' Created'));
  ELSE
    UPDATE UserGroup g SET g.UserGroupName = TRIM(txtGroupName), g.Description = txtDescription
    WHERE g.UserGroupId = hdnRecordKeyId;
    SET ReturnId = hdnRecordKeyId, ReturnMessage = 'Record Updated Successfully...';
  END IF;
END //

CREATE PROCEDURE UserGroup_Delete(IN hdnRecordKeyId bigint, IN hdnUserId bigint, OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  SET ReturnId = 0;
  IF EXISTS (SELECT 1 FROM UserMaster u WHERE u.UserGroupId = hdnRecordKeyId) THEN
    SET ReturnMessage = 'Group Has Users, Cannot Delete...';
  ELSE
    CALL UserAuditTrail_Manage(hdnUserId, CONCAT('User Group ', (SELECT g.UserGroupName FROM UserGroup g WHERE g.UserGroupId = hdnRecordKeyId), ' Deleted'));
    DELETE FROM ProjectAccess WHERE ProjectAccess.UserGroupId = hdnRecordKeyId;
    DELETE FROM UserGroup WHERE UserGroup.UserGroupId = hdnRecordKeyId;
    SET ReturnId = hdnRecordKeyId, ReturnMessage = 'Record Deleted Successfully...';
  END IF;
END //

-- The rights grid: per module a header row (MenuType ''), then its menus in tree order with the group's
-- rights. ModuleGroup is the module, so that no menu takes its rights from another row.
CREATE PROCEDURE ProjectAccess_ListData(IN UserGroupId bigint)
BEGIN
  SELECT CAST(IFNULL(UserGroupId, 0) AS SIGNED) AS UserGroupId, t.MenuCode, t.ModuleGroup, t.MenuLevel, t.MenuType,
         t.MenuName, IFNULL(a.MenuShowRight, 0) AS MenuShowRight, IFNULL(a.MenuAddRight, 0) AS MenuAddRight,
         IFNULL(a.MenuEditRight, 0) AS MenuEditRight, IFNULL(a.MenuDeleteRight, 0) AS MenuDeleteRight,
         IFNULL(a.MenuShowPrint, 0) AS MenuShowPrint, CAST(IFNULL(a.ProjectAccessId, 0) AS SIGNED) AS ProjectAccessId
  FROM (SELECT m.ModuleCode AS MenuCode, m.ModuleCode AS ModuleGroup, -1 AS MenuLevel, '' AS MenuType, m.ModuleName AS MenuName,
               m.SortOrder AS s1, -1 AS s2, -1 AS s3
        FROM ProjectModule m
        UNION ALL
        SELECT pm.MenuCode, pm.ModuleCode, pm.MenuLevel, pm.MenuType, CONCAT(REPEAT('- ', pm.MenuLevel + 1), pm.MenuName),
               m.SortOrder, IFNULL(p.SortOrder, pm.SortOrder), IF(p.MenuCode IS NULL, -1, pm.SortOrder)
        FROM ProjectMenu pm JOIN ProjectModule m ON m.ModuleCode = pm.ModuleCode
        LEFT JOIN ProjectMenu p ON p.MenuCode = pm.MenuGroup) t
  LEFT JOIN ProjectAccess a ON a.MenuCode = t.MenuCode AND a.UserGroupId = UserGroupId
  ORDER BY t.s1, t.ModuleGroup, t.s2, t.s3, t.MenuCode;
END //

-- The group's rights on the menus under MenuCode (a module or a menu node).
CREATE PROCEDURE ProjectAccess_Populate(IN UserGroupId bigint, IN MenuCode varchar(50), IN MenuLevel int)
BEGIN
  SELECT a.MenuShowRight, a.MenuAddRight, a.MenuEditRight, a.MenuDeleteRight, a.MenuShowPrint
  FROM ProjectAccess a JOIN ProjectMenu pm ON pm.MenuCode = a.MenuCode
  WHERE a.UserGroupId = UserGroupId AND (pm.MenuGroup = MenuCode OR pm.ModuleCode = MenuCode);
END //

-- One row of the rights grid, kept by (group, menu).
CREATE PROCEDURE ProjectAccess_Manage(IN UserGroupId bigint, IN MenuCode varchar(20), IN MenuShowRight tinyint,
  IN MenuAddRight tinyint, IN MenuEditRight tinyint, IN MenuDeleteRight tinyint, IN MenuShowPrint tinyint,
  IN ProjectAccessId bigint, OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  IF EXISTS (SELECT 1 FROM ProjectAccess a WHERE a.UserGroupId = UserGroupId AND a.MenuCode = MenuCode) THEN
    UPDATE ProjectAccess a
    SET a.MenuShowRight = IFNULL(MenuShowRight, 0), a.MenuAddRight = IFNULL(MenuAddRight, 0), a.MenuEditRight = IFNULL(MenuEditRight, 0),
        a.MenuDeleteRight = IFNULL(MenuDeleteRight, 0), a.MenuShowPrint = IFNULL(MenuShowPrint, 0)
    WHERE a.UserGroupId = UserGroupId AND a.MenuCode = MenuCode;
  ELSE
    INSERT INTO ProjectAccess (UserGroupId, MenuCode, MenuShowRight, MenuAddRight, MenuEditRight, MenuDeleteRight, MenuShowPrint)
    VALUES (UserGroupId, MenuCode, IFNULL(MenuShowRight, 0), IFNULL(MenuAddRight, 0), IFNULL(MenuEditRight, 0),
            IFNULL(MenuDeleteRight, 0), IFNULL(MenuShowPrint, 0));
  END IF;
  SET ReturnId = UserGroupId, ReturnMessage = '';
END //

-- The group's rights before a change, one list per right of MenuCode:value items.
CREATE PROCEDURE ProjectAccess_UpdateTrial(IN UserGroupId bigint)
BEGIN
  SELECT IFNULL(GROUP_CONCAT(CONCAT(a.MenuCode, ':', a.MenuShowRight)), '') AS MenuShowRight,
         IFNULL(GROUP_CONCAT(CONCAT(a.MenuCode, ':', a.MenuAddRight)), '') AS MenuAddRight,
         IFNULL(GROUP_CONCAT(CONCAT(a.MenuCode, ':', a.MenuEditRight)), '') AS MenuEditRight,
         IFNULL(GROUP_CONCAT(CONCAT(a.MenuCode, ':', a.MenuDeleteRight)), '') AS MenuDeleteRight,
         IFNULL(GROUP_CONCAT(CONCAT(a.MenuCode, ':', a.MenuShowPrint)), '') AS MenuShowPrint
  FROM ProjectAccess a WHERE a.UserGroupId = UserGroupId;
END //

-- Writes to UserId's audit trail each menu whose rights differ from the lists ProjectAccess_UpdateTrial gave
-- (a menu missing there had none).
CREATE PROCEDURE ProjectAccess_UserAuditTrail(IN UserGroupId bigint, IN UserGroupName varchar(100), IN UserId bigint,
  IN MenuShowRight text, IN MenuAddRight text, IN MenuEditRight text, IN MenuDeleteRight text, IN MenuShowPrint text)
BEGIN
  INSERT INTO UserAuditTrail (UserId, AuditDateTime, AuditText, BranchId)
  SELECT UserId, NOW(), CONCAT('User Group ', UserGroupName, ' Rights On ', pm.MenuName, ' Changed To Show ', a.MenuShowRight,
         ' Add ', a.MenuAddRight, ' Edit ', a.MenuEditRight, ' Delete ', a.MenuDeleteRight, ' Print ', a.MenuShowPrint),
         (SELECT u.BranchId FROM UserMaster u WHERE u.UserId = UserId)
  FROM ProjectAccess a JOIN ProjectMenu pm ON pm.MenuCode = a.MenuCode
  WHERE a.UserGroupId = UserGroupId
    AND ((FIND_IN_SET(CONCAT(a.MenuCode, ':1'), IFNULL(MenuShowRight, '')) > 0) <> (a.MenuShowRight = 1)
      OR (FIND_IN_SET(CONCAT(a.MenuCode, ':1'), IFNULL(MenuAddRight, '')) > 0) <> (a.MenuAddRight = 1)
      OR (FIND_IN_SET(CONCAT(a.MenuCode, ':1'), IFNULL(MenuEditRight, '')) > 0) <> (a.MenuEditRight = 1)
      OR (FIND_IN_SET(CONCAT(a.MenuCode, ':1'), IFNULL(MenuDeleteRight, '')) > 0) <> (a.MenuDeleteRight = 1)
      OR (FIND_IN_SET(CONCAT(a.MenuCode, ':1'), IFNULL(MenuShowPrint, '')) > 0) <> (a.MenuShowPrint = 1))
  ORDER BY pm.ModuleCode, pm.SortOrder;
END //

DELIMITER ;
