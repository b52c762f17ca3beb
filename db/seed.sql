-- Seed data: the company, its setup, one business unit and branch, the groups 1-3 and the
-- administrator (login admin, password Admin@123, both stored as Cryptography.Encrypt gives them).
-- The business unit carries no activation key: the program runs unregistered.

INSERT INTO CompanyMaster (CompanyId, CompanyName, Address, SystemImplemented) VALUES
  (1, 'Demo Laboratory', 'Main Road', '2024-01-01');
INSERT INTO ApplicationSetup (ApplicationSetupId, BackupLocalPath, PasswordFrequency, AutoLogOutTime, NoOfAttemps) VALUES
  (1, '/tmp/', 90, 10, 3);
INSERT INTO BusinessUnit (BusinessUnitId, CompanyId, BusinessUnitCode, BusinessUnitName) VALUES
  (1, 1, 'BU01', 'Main Unit');
INSERT INTO BranchMaster (BranchId, BusinessUnitId, BranchName, HeaderNote, FooterNote) VALUES
  (1, 1, 'Main Laboratory', 'Demo Laboratory', 'End of report');
INSERT INTO UserGroup (UserGroupId, UserGroupName, Description, UserType) VALUES
  (1, 'Administrator', 'All rights', 'A'),
  (2, 'Supervisor', 'Reviews and approves', 'A'),
  (3, 'Operator', 'Monitors instruments', 'A');
INSERT INTO UserMaster (UserId, LoginName, UserName, UserPassword, UserGroupId, BusinessUnitId, BranchId, UserType) VALUES
  (1, 'v4K7gmYpGLK0Qw98IKHVKw==', 'Administrator', 'CG/UlTVgTsgW8A6RWxvZkA==', 1, 1, 1, 'A');
