-- Tables of the iERP database (MariaDB). Loaded into iERP and, for the archive, iERP_Archive.

CREATE TABLE CompanyMaster (
  CompanyId bigint NOT NULL PRIMARY KEY,
  CompanyName varchar(200) NOT NULL,
  Address varchar(500) NULL,
  SystemImplemented datetime NULL,
  ImagePath_1x1 varchar(260) NULL,
  ImagePath_1x8 varchar(260) NULL,
  ImagePath varchar(260) NULL,
  Width int NOT NULL DEFAULT 300,
  Height int NOT NULL DEFAULT 100
);

CREATE TABLE ApplicationSetup (
  ApplicationSetupId int NOT NULL PRIMARY KEY,
  BackupLocalPath varchar(260) NULL,
  BackupRemotePath varchar(260) NULL,
  BackupTime datetime NULL,
  MKTTime datetime NULL,
  MovingMKTTime datetime NULL,
  TestEmailTime datetime NULL,
  TestSMSTime datetime NULL,
  ReportDisplayDateTime char(1) NOT NULL DEFAULT 'Y',
  PasswordFrequency int NOT NULL DEFAULT 90,
  AutoLogOutTime int NOT NULL DEFAULT 10,
  NoOfAttemps int NOT NULL DEFAULT 3,
  EmailSystem tinyint NOT NULL DEFAULT 1,
  SMSSystem tinyint NOT NULL DEFAULT 1,
  SMTPAuthentication varchar(10) NOT NULL DEFAULT '0',
  SMTPEmail varchar(100) NULL,
  SMTPAddress varchar(100) NULL,
  SMTPUserName varchar(100) NULL,
  SMTPPassword varchar(256) NULL,
  SMTPEmailPort int NULL,
  SMTPEmailSSL tinyint NOT NULL DEFAULT 0,
  EmailSignature varchar(500) NULL,
  TestEmailAddress varchar(500) NULL,
  TestSMSMobileNo varchar(200) NULL,
  CommunicationPort varchar(10) NULL,
  Parity varchar(10) NOT NULL DEFAULT 'None',
  BaudRate varchar(10) NOT NULL DEFAULT '9600',
  DataBits varchar(10) NOT NULL DEFAULT '8',
  StopBits varchar(10) NOT NULL DEFAULT '1',
  ActivationKeyType char(1) NOT NULL DEFAULT 'H',
  ServiceRestart tinyint NOT NULL DEFAULT 0,
  RestartServerService tinyint NOT NULL DEFAULT 0,
  CommunicationStatus tinyint NOT NULL DEFAULT 0
);

CREATE TABLE BusinessUnit (
  BusinessUnitId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  CompanyId bigint NOT NULL DEFAULT 1,
  BusinessUnitCode varchar(20) NULL,
  BusinessUnitName varchar(100) NOT NULL,
  ActivationKey varchar(29) NULL,
  SoftKey varchar(50) NULL,
  ActivationRemainingTime int NOT NULL DEFAULT -1,
  ServiceRestart tinyint NOT NULL DEFAULT 0
);

CREATE TABLE BranchMaster (
  BranchId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  BusinessUnitId bigint NOT NULL,
  BranchName varchar(100) NOT NULL,
  HeaderNote varchar(500) NULL,
  FooterNote varchar(500) NULL,
  ArchiveMonth tinyint NOT NULL DEFAULT 12,
  ArchiveEmailReminderDate datetime NULL,
  EmailSystem tinyint NOT NULL DEFAULT 1,
  EmailTime datetime NOT NULL DEFAULT '2000-01-01 09:00:00',
  EmailAlertDelay int NOT NULL DEFAULT 0,
  EmailAddress varchar(500) NULL,
  SMSSystem tinyint NOT NULL DEFAULT 1,
  SMSAlertDelay int NOT NULL DEFAULT 0,
  MobileNo varchar(200) NULL,
  MobileUserName varchar(500) NULL,
  SupervisorEmailAddress varchar(200) NULL
);

CREATE TABLE UserGroup (
  UserGroupId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserGroupName varchar(100) NOT NULL,
  Description varchar(500) NULL,
  UserType varchar(5) NOT NULL DEFAULT 'A',
  BusinessUnitId bigint NULL,
  BranchId bigint NULL
);

CREATE TABLE UserMaster (
  UserId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  LoginName varchar(256) NOT NULL UNIQUE,
  UserName varchar(100) NOT NULL,
  UserPassword varchar(256) NOT NULL,
  UserGroupId bigint NOT NULL,
  BusinessUnitId bigint NOT NULL,
  BranchId bigint NOT NULL,
  AccessibleBranchId varchar(1000) NOT NULL DEFAULT '',
  PasswordFrequency int NOT NULL DEFAULT 90,
  UserStatus tinyint NOT NULL DEFAULT 0,
  BlockStatus tinyint NOT NULL DEFAULT 0,
  UserType char(1) NOT NULL DEFAULT 'A',
  PasswordChangedOn datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  FailedAttempts int NOT NULL DEFAULT 0
);

CREATE TABLE UserLogMaster (
  UserLogId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserId bigint NOT NULL,
  IpAddress varchar(50) NOT NULL,
  LoginDateTime datetime NOT NULL,
  LastActivityDateTime datetime NOT NULL,
  Status char(1) NOT NULL
);

CREATE TABLE UserAuditTrail (
  UserAuditTrailId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserId bigint NOT NULL,
  AuditDateTime datetime NOT NULL,
  AuditText varchar(1000) NOT NULL,
  BranchId bigint NULL
);
