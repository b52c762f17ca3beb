-- Company details, application setup, the e-mail and SMS queues that the outside service sends
-- from, and the bars' re-login check.

CREATE TABLE EmailLog (
  EmailLogId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  EquipmentMasterId bigint NOT NULL DEFAULT 0,
  EmailDateTime datetime NOT NULL,
  EmailFromAddress varchar(100) NULL,
  EmailToAddress varchar(100) NOT NULL,
  EmailSubject varchar(100) NULL,
  EmailMessage varchar(1000) NULL,
  EmailStatus tinyint NOT NULL DEFAULT 0
);

CREATE TABLE SMSLog (
  SMSLogId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  EquipmentMasterId bigint NOT NULL DEFAULT 0,
  SMSDateTime datetime NOT NULL,
  MobileUserName varchar(100) NULL,
  MobileNo varchar(100) NOT NULL,
  SMSMessage varchar(1000) NULL,
  SMSStatus tinyint NOT NULL DEFAULT 0
);

DELIMITER //

-- The company is record 1; the date comes as dd-MMM-yyyy.
CREATE PROCEDURE CompanyMaster_Manage(
  IN hdnRecordKeyId bigint, IN txtCompanyName varchar(200), IN txtAddress varchar(500), IN txtDate varchar(20),
  IN hdnImagePath_1x1 varchar(260), OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  SET ReturnId = 0, ReturnMessage = 'Company Details Not Found';
  IF EXISTS (SELECT 1 FROM CompanyMaster c WHERE c.CompanyId = hdnRecordKeyId) THEN
    UPDATE CompanyMaster c SET c.CompanyName = IFNULL(txtCompanyName, ''), c.Address = txtAddress,
      c.SystemImplemented = STR_TO_DATE(txtDate, '%d-%b-%Y'), c.ImagePath_1x1 = hdnImagePath_1x1
    WHERE c.CompanyId = hdnRecordKeyId;
    SET ReturnId = hdnRecordKeyId, ReturnMessage = 'Company Details Saved Successfully';
  END IF;
END //

-- The setup row (ApplicationSetupId NULL or 0 = the first) with the company's name.
CREATE PROCEDURE ApplicationSetup_ListData(IN ApplicationSetupId int)
BEGIN
  SELECT a.*, (SELECT c.CompanyName FROM CompanyMaster c ORDER BY c.CompanyId LIMIT 1) AS CompanyName
  FROM ApplicationSetup a
  WHERE IFNULL(ApplicationSetupId, 0) = 0 OR a.ApplicationSetupId = ApplicationSetupId
  ORDER BY a.ApplicationSetupId LIMIT 1;
END //

-- Times come as yyyy/MM/d H:m; the SMTP password comes encrypted.
CREATE PROCEDURE ApplicationSetup_Manage(
  IN hdnRecordKeyId int, IN txtBackupLocalPath varchar(260), IN txtBackupRemotePath varchar(260),
  IN hdnBackupTime varchar(20), IN hdnTestEmailTime varchar(20), IN hdnTestSMSTime varchar(20),
  IN hdnMKTTime varchar(20), IN hdnMovingMKTTime varchar(20), IN cmbReportDisplayDateTime varchar(1),
  IN cmbSMTPAuthentication varchar(10), IN txtPasswordFrequency int, IN cmbAutoLogOutTime int,
  IN cmbUserLockCount int, IN hdnEmailSystem tinyint, IN hdnSMSSystem tinyint, IN txtSMTPEmail varchar(100),
  IN txtSMTPAddress varchar(100), IN txtSMTPUserName varchar(100), IN hdnSMTPPassword varchar(256),
  IN txtEmailSMTPPort int, IN chkEmailSMTPSSL tinyint, IN txtEmailSignature varchar(500),
  IN txtTestEmail varchar(500), IN TxtTestSMS varchar(200), IN txtCommunicationPort varchar(10),
  IN cmbParity varchar(10), IN cmbBaudRate varchar(10), IN cmbDataBits varchar(10), IN cmbStopBits varchar(10),
  IN cmbRestartServerService tinyint, OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  UPDATE ApplicationSetup a SET
    a.BackupLocalPath = txtBackupLocalPath, a.BackupRemotePath = txtBackupRemotePath,
    a.BackupTime = STR_TO_DATE(hdnBackupTime, '%Y/%m/%d %H:%i'),
    a.TestEmailTime = STR_TO_DATE(hdnTestEmailTime, '%Y/%m/%d %H:%i'),
    a.TestSMSTime = STR_TO_DATE(hdnTestSMSTime, '%Y/%m/%d %H:%i'),
    a.MKTTime = STR_TO_DATE(hdnMKTTime, '%Y/%m/%d %H:%i'),
    a.MovingMKTTime = STR_TO_DATE(hdnMovingMKTTime, '%Y/%m/%d %H:%i'),
    a.ReportDisplayDateTime = IFNULL(cmbReportDisplayDateTime, 'Y'), a.SMTPAuthentication = IFNULL(cmbSMTPAuthentication, '0'),
    a.PasswordFrequency = IFNULL(txtPasswordFrequency, 0), a.AutoLogOutTime = IFNULL(cmbAutoLogOutTime, 10),
    a.NoOfAttemps = IFNULL(cmbUserLockCount, 3), a.EmailSystem = IFNULL(hdnEmailSystem, 1),
    a.SMSSystem = IFNULL(hdnSMSSystem, 1), a.SMTPEmail = txtSMTPEmail, a.SMTPAddress = txtSMTPAddress,
    a.SMTPUserName = txtSMTPUserName, a.SMTPPassword = hdnSMTPPassword, a.SMTPEmailPort = txtEmailSMTPPort,
    a.SMTPEmailSSL = IFNULL(chkEmailSMTPSSL, 0), a.EmailSignature = txtEmailSignature,
    a.TestEmailAddress = txtTestEmail, a.TestSMSMobileNo = TxtTestSMS, a.CommunicationPort = txtCommunicationPort,
    a.Parity = IFNULL(cmbParity, 'None'), a.BaudRate = IFNULL(cmbBaudRate, '9600'), a.DataBits = IFNULL(cmbDataBits, '8'),
    a.StopBits = IFNULL(cmbStopBits, '1'), a.RestartServerService = IFNULL(cmbRestartServerService, 0)
  WHERE a.ApplicationSetupId = hdnRecordKeyId;
  SET ReturnId = hdnRecordKeyId, ReturnMessage = 'Application Setup Saved Successfully';
END //

-- One queued test mail; an empty address queues nothing.
CREATE PROCEDURE EmailLog_ManageTestMail(
  IN EquipmentMasterId bigint, IN EmailDateTime datetime, IN EmailFromAddress varchar(100),
  IN EmailToAddress varchar(100), IN EmailMessage varchar(1000), IN EmailStatus tinyint, IN EmailSubject varchar(100))
BEGIN
  IF TRIM(IFNULL(EmailToAddress, '')) <> '' THEN
    INSERT INTO EmailLog (EquipmentMasterId, EmailDateTime, EmailFromAddress, EmailToAddress, EmailSubject, EmailMessage, EmailStatus)
    VALUES (IFNULL(EquipmentMasterId, 0), IFNULL(EmailDateTime, NOW()), EmailFromAddress, TRIM(EmailToAddress),
            EmailSubject, EmailMessage, IFNULL(EmailStatus, 0));
  END IF;
END //

CREATE PROCEDURE SMSLog_ManageTestSMS(
  IN EquipmentMasterId bigint, IN SMSDateTime datetime, IN MobileUserName varchar(100), IN MobileNo varchar(100),
  IN SMSMessage varchar(1000), IN SMSStatus tinyint)
BEGIN
  IF TRIM(IFNULL(MobileNo, '')) <> '' THEN
    INSERT INTO SMSLog (EquipmentMasterId, SMSDateTime, MobileUserName, MobileNo, SMSMessage, SMSStatus)
    VALUES (IFNULL(EquipmentMasterId, 0), IFNULL(SMSDateTime, NOW()), MobileUserName, TRIM(MobileNo), SMSMessage, IFNULL(SMSStatus, 0));
  END IF;
END //

-- The bars' re-login: the user's id for an active user's encrypted login and password, else -1.
CREATE PROCEDURE UserMaster_LoginValidation(
  IN hdnValidateLoginName varchar(256), IN hdnLoginPassword varchar(256), OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  SET ReturnId = IFNULL((SELECT u.UserId FROM UserMaster u WHERE BINARY u.LoginName = BINARY hdnValidateLoginName
                         AND BINARY u.UserPassword = BINARY hdnLoginPassword AND u.UserStatus = 0), -1);
  SET ReturnMessage = IF(ReturnId = -1, 'INVALID LOGIN NAME OR PASSWORD !', '');
END //

DELIMITER ;
