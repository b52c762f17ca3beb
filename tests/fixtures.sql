-- Test data: users for the login's branches (password Right@1) and a procedure fed by the data
-- layer from a page, Session and the query string.
INSERT INTO UserMaster (UserId, LoginName, UserName, UserPassword, UserGroupId, BusinessUnitId, BranchId, UserStatus, PasswordChangedOn) VALUES
  (101, 'GdUSkJNmHWO4NUGDXJNmfg==', 'Block Me', 'dYMAojFAqzYg4PvSTLMWSA==', 3, 1, 1, 0, NOW()),
  (102, 'ZVxkQDoIGx4g5Yu9te6gaQ==', 'Inactive', 'dYMAojFAqzYg4PvSTLMWSA==', 3, 1, 1, 1, NOW()),
  (103, '72+6cO4Rlhltzkih14sZpw==', 'Expired', 'dYMAojFAqzYg4PvSTLMWSA==', 3, 1, 1, 0, '2020-01-01');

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
