-- Communication groups (BusinessUnit) and departments (BranchMaster) with the toolbar they stand on:
-- the search definitions of the toolbar's grid (ProjectSearch), attachments and the re-login check.
-- Loaded after the core files; the areas whose pages use the toolbar add their ProjectSearch rows.

-- One row per ?SearchCode=. SearchColumns: DataField@Header@Type@WidthPct@Align,... (first = the
-- record key, width 0 = hidden); SearchFilter: Parameter@Caption@Type,... (+ ShowDate@YES);
-- SearchQuery: Procedure#Parameter@Type@Size=Source,...; SearchTable: the table behind the page.
CREATE TABLE ProjectSearch (
  SearchCode varchar(50) NOT NULL PRIMARY KEY,
  SearchName varchar(100) NOT NULL,
  SearchType varchar(10) NOT NULL DEFAULT 'F',
  SearchColumns varchar(2000) NOT NULL,
  SearchFilter varchar(1000) NOT NULL DEFAULT '',
  SearchBound varchar(500) NOT NULL DEFAULT '',
  SearchDelete varchar(10) NOT NULL DEFAULT 'Y',
  Searchkey varchar(100) NOT NULL,
  SearchQuery varchar(2000) NOT NULL,
  SearchTable varchar(100) NOT NULL
);

-- Files of a record of TableName (DocumentId = its key), stored as UploadDocuments/FileName.
CREATE TABLE AttachDocument (
  AttachId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  TableName varchar(100) NOT NULL,
  BookType varchar(2) NOT NULL DEFAULT '',
  BookId bigint NOT NULL DEFAULT 0,
  DocumentId bigint NOT NULL,
  DocumentDetailId bigint NOT NULL DEFAULT 0,
  FileCaption varchar(100) NOT NULL,
  FileName varchar(4000) NOT NULL,
  AttachedOn datetime NOT NULL DEFAULT CURRENT_TIMESTAMP
);

INSERT INTO ProjectSearch (SearchCode, SearchName, SearchColumns, SearchFilter, Searchkey, SearchQuery, SearchTable) VALUES
  ('BusinessUnitSearch', 'CommGroups',
   'BusinessUnitId@Id@N@0@L,BusinessUnitCode@Code@S@20@L,BusinessUnitName@Comm. Group@S@77@L',
   'BusinessUnitName@Comm. Group@S,BusinessUnitCode@Code@S', 'BusinessUnitId',
   'BusinessUnit_Search#BusinessUnitName@NVARCHAR@100=(txtSearch),BusinessUnitCode@NVARCHAR@20=(txtSearch)', 'BusinessUnit'),
  ('BranchMasterSearch', 'Departments',
   'BranchId@Id@N@0@L,BranchName@Department@S@50@L,BusinessUnitName@Comm. Group@S@47@L',
   'BranchName@Department@S,BusinessUnitName@Comm. Group@S', 'BranchId',
   'BranchMaster_Search#BranchName@NVARCHAR@100=(txtSearch),BusinessUnitName@NVARCHAR@100=(txtSearch)', 'BranchMaster');

DELIMITER //

CREATE PROCEDURE ProjectSearch_ListData(IN SearchCode varchar(50))
BEGIN
  SELECT s.SearchCode, s.SearchName, s.SearchType, s.SearchColumns, s.SearchFilter, s.SearchBound, s.SearchDelete,
         s.Searchkey, s.SearchQuery, s.SearchTable
  FROM ProjectSearch s WHERE s.SearchCode = SearchCode;
END //

-- The reports of a book (table ProjectReports in reports.sql) of the given types (csv), for the
-- search code or for every one.
CREATE PROCEDURE ProjectReports_Populate(IN BookType varchar(100), IN ReportType varchar(100), IN SearchCode varchar(50))
BEGIN
  SELECT r.ReportId, r.ReportName FROM ProjectReports r
  WHERE r.BookType = BookType AND FIND_IN_SET(r.ReportType, REPLACE(IFNULL(ReportType, ''), ' ', '')) > 0
    AND (r.SearchCode = '' OR r.SearchCode = IFNULL(SearchCode, ''))
  ORDER BY r.ReportId;
END //

-- Communication groups whose name / code holds the text ('' = all).
CREATE PROCEDURE BusinessUnit_Search(IN BusinessUnitName varchar(100), IN BusinessUnitCode varchar(20))
BEGIN
  CALL BusinessUnit_rpt(BusinessUnitName, BusinessUnitCode, '');
END //

-- The group (all groups when BusinessUnitId is empty); with NotIn = 1 the departments of the other groups.
-- ActivationRemainingTime is written by the licensing service only: 0 = valid, below 0 = not registered.
CREATE PROCEDURE BusinessUnit_ListData(IN BusinessUnitId bigint, IN NotIn tinyint)
BEGIN
  IF IFNULL(NotIn, 0) = 1 THEN
    SELECT br.BranchId, br.BranchName FROM BranchMaster br
    WHERE br.BusinessUnitId <> IFNULL(BusinessUnitId, 0) ORDER BY br.BranchName;
  ELSE
    SELECT b.BusinessUnitId, b.BusinessUnitCode, b.BusinessUnitName, IFNULL(b.ActivationKey, '') AS ActivationKey,
           IFNULL(b.SoftKey, '') AS SoftKey, b.ActivationRemainingTime
    FROM BusinessUnit b
    WHERE IFNULL(BusinessUnitId, 0) = 0 OR b.BusinessUnitId = BusinessUnitId;
  END IF;
END //

CREATE PROCEDURE BusinessUnit_Populate()
BEGIN
  SELECT b.BusinessUnitId, b.BusinessUnitName FROM BusinessUnit b ORDER BY b.BusinessUnitName;
END //

-- Adds (hdnRecordKeyId 0, code BUnn from the new id) or changes a group. The activation key is stored
-- as typed; its state is left to the licensing service.
CREATE PROCEDURE BusinessUnit_Manage(
  IN hdnRecordKeyId bigint, IN sssCompanyId bigint, IN txtBusinessUnitName varchar(100), IN txtActivationKey varchar(29),
  OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  SET ReturnId = 0;
  IF TRIM(IFNULL(txtBusinessUnitName, '')) = '' THEN
    SET ReturnMessage = 'Please Enter Comm. Group...';
  ELSEIF IFNULL(hdnRecordKeyId, 0) = 0 THEN
    INSERT INTO BusinessUnit (CompanyId, BusinessUnitName, ActivationKey)
    VALUES (IFNULL(sssCompanyId, 1), TRIM(txtBusinessUnitName), NULLIF(TRIM(txtActivationKey), ''));
    SET ReturnId = LAST_INSERT_ID();
    UPDATE BusinessUnit b SET b.BusinessUnitCode = CONCAT('BU', LPAD(ReturnId, GREATEST(CHAR_LENGTH(ReturnId), 2), '0')) WHERE b.BusinessUnitId = ReturnId;
    SET ReturnMessage = 'Record Saved Successfully...';
  ELSE
    UPDATE BusinessUnit b SET b.BusinessUnitName = TRIM(txtBusinessUnitName), b.ActivationKey = NULLIF(TRIM(txtActivationKey), '')
    WHERE b.BusinessUnitId = hdnRecordKeyId;
    SET ReturnId = hdnRecordKeyId, ReturnMessage = 'Record Updated Successfully...';
  END IF;
END //

CREATE PROCEDURE BusinessUnit_Delete(IN hdnRecordKeyId bigint, OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  SET ReturnId = 0;
  IF EXISTS (SELECT 1 FROM BranchMaster br WHERE br.BusinessUnitId = hdnRecordKeyId) THEN
    SET ReturnMessage = 'Comm. Group Has Departments, Cannot Delete...';
  ELSE
    DELETE FROM BusinessUnit WHERE BusinessUnit.BusinessUnitId = hdnRecordKeyId;
    SET ReturnId = hdnRecordKeyId, ReturnMessage = 'Record Deleted Successfully...';
  END IF;
END //

-- Departments whose name / group name holds the text ('' = all).
CREATE PROCEDURE BranchMaster_Search(IN BranchName varchar(100), IN BusinessUnitName varchar(100))
BEGIN
  CALL BranchMaster_rpt(BranchName, BusinessUnitName, '');
END //

-- The department (all when BranchId is empty); with NotIn = 1 the other departments (id, name).
-- The archive reminder falls in ArchiveMonth two years on while none is stored.
CREATE PROCEDURE BranchMaster_ListData(IN BranchId bigint, IN NotIn tinyint)
BEGIN
  IF IFNULL(NotIn, 0) = 1 THEN
    SELECT br.BranchId, br.BranchName FROM BranchMaster br WHERE br.BranchId <> IFNULL(BranchId, 0) ORDER BY br.BranchName;
  ELSE
    SELECT br.BranchId, br.BusinessUnitId, br.BranchName, br.HeaderNote, br.FooterNote, br.ArchiveMonth, br.EmailSystem,
           br.EmailTime, br.EmailAlertDelay, br.EmailAddress, br.SMSSystem, br.SMSAlertDelay, br.MobileNo,
           br.MobileUserName, br.SupervisorEmailAddress,
           IFNULL(br.ArchiveEmailReminderDate,
                  MAKEDATE(YEAR(NOW()) + 2, 1) + INTERVAL (br.ArchiveMonth - 1) MONTH) AS ArchiveEmailReminderDate
    FROM BranchMaster br
    WHERE IFNULL(BranchId, 0) = 0 OR br.BranchId = BranchId;
  END IF;
END //

CREATE PROCEDURE BranchMaster_OfBusinessUnit(IN BusinessUnitId bigint)
BEGIN
  SELECT br.BranchId, br.BranchName FROM BranchMaster br
  WHERE br.BusinessUnitId = BusinessUnitId ORDER BY br.BranchName;
END //

-- hdnEmailTime 'yyyy/M/d H:m', hdnArchiveEmailReminderDate 'dd-Mon-yyyy'; the address lists are csv.
CREATE PROCEDURE BranchMaster_Manage(
  IN hdnRecordKeyId bigint, IN cmbBusinessUnitId bigint, IN txtBranchName varchar(100),
  IN txtHeaderNote varchar(500), IN txtFooterNote varchar(500), IN cmbArchiveMonth tinyint,
  IN txtEmailAlertDelay int, IN txtSMSAlertDelay int, IN hdnEmailTime varchar(30),
  IN hdnEmailAddress varchar(500), IN hdnSMSAddress varchar(200), IN hdnMobileUserName varchar(500),
  IN hdnEmailSystem tinyint, IN hdnSMSSystem tinyint, IN hdnSuperVisorEmailAddress varchar(200),
  IN hdnArchiveEmailReminderDate varchar(30), OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  DECLARE vEmailTime datetime DEFAULT IFNULL(STR_TO_DATE(hdnEmailTime, '%Y/%c/%e %k:%i'), NOW());
  DECLARE vReminder datetime DEFAULT STR_TO_DATE(hdnArchiveEmailReminderDate, '%d-%b-%Y');
  SET ReturnId = 0;
  IF IFNULL(cmbBusinessUnitId, 0) = 0 THEN
    SET ReturnMessage = 'Please Select Comm. Group...';
  ELSEIF TRIM(IFNULL(txtBranchName, '')) = '' THEN
    SET ReturnMessage = 'Please Enter Department...';
  ELSE
    IF IFNULL(hdnRecordKeyId, 0) = 0 THEN
      INSERT INTO BranchMaster (BusinessUnitId, BranchName) VALUES (cmbBusinessUnitId, TRIM(txtBranchName));
      SET ReturnId = LAST_INSERT_ID(), ReturnMessage = 'Record Saved Successfully...';
    ELSE
      SET ReturnId = hdnRecordKeyId, ReturnMessage = 'Record Updated Successfully...';
    END IF;
    UPDATE BranchMaster br
    SET br.BusinessUnitId = cmbBusinessUnitId, br.BranchName = TRIM(txtBranchName), br.HeaderNote = txtHeaderNote,
        br.FooterNote = txtFooterNote, br.ArchiveMonth = IFNULL(cmbArchiveMonth, 12), br.ArchiveEmailReminderDate = vReminder,
        br.EmailSystem = IFNULL(hdnEmailSystem, 1), br.EmailTime = vEmailTime, br.EmailAlertDelay = IFNULL(txtEmailAlertDelay, 0),
        br.EmailAddress = hdnEmailAddress, br.SMSSystem = IFNULL(hdnSMSSystem, 1), br.SMSAlertDelay = IFNULL(txtSMSAlertDelay, 0),
        br.MobileNo = hdnSMSAddress, br.MobileUserName = hdnMobileUserName, br.SupervisorEmailAddress = hdnSuperVisorEmailAddress
    WHERE br.BranchId = ReturnId;
  END IF;
END //

CREATE PROCEDURE BranchMaster_Delete(IN hdnRecordKeyId bigint, OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  SET ReturnId = 0;
  IF EXISTS (SELECT 1 FROM UserMaster u WHERE u.BranchId = hdnRecordKeyId)
     OR EXISTS (SELECT 1 FROM EquipmentMaster e WHERE e.BranchId = hdnRecordKeyId) THEN
    SET ReturnMessage = 'Department Has Users Or Instruments, Cannot Delete...';
  ELSE
    DELETE FROM BranchMaster WHERE BranchMaster.BranchId = hdnRecordKeyId;
    SET ReturnId = hdnRecordKeyId, ReturnMessage = 'Record Deleted Successfully...';
  END IF;
END //

CREATE PROCEDURE AttachDocument_Search(IN TableName varchar(100), IN DocumentId varchar(50))
BEGIN
  SELECT d.AttachId, d.FileCaption, d.FileName, d.AttachedOn
  FROM AttachDocument d WHERE d.TableName = TableName AND d.DocumentId = DocumentId
  ORDER BY d.AttachId;
END //

CREATE PROCEDURE AttachDocument_Manage(
  IN AttachId bigint, IN TableName varchar(100), IN BookType varchar(2), IN BookId bigint, IN DocumentId bigint,
  IN DocumentDetailId bigint, IN FileCaption varchar(100), IN FileName varchar(4000),
  OUT ReturnMessage varchar(100), OUT ReturnId bigint)
BEGIN
  SET ReturnId = 0;
  IF EXISTS (SELECT 1 FROM AttachDocument d WHERE d.FileName = FileName) THEN
    SET ReturnMessage = 'Document Already Attached...';
  ELSE
    INSERT INTO AttachDocument (TableName, BookType, BookId, DocumentId, DocumentDetailId, FileCaption, FileName)
    VALUES (TableName, IFNULL(BookType, ''), IFNULL(BookId, 0), DocumentId, IFNULL(DocumentDetailId, 0), FileCaption, FileName);
    SET ReturnId = LAST_INSERT_ID(), ReturnMessage = 'Document Attached...';
  END IF;
END //

CREATE PROCEDURE AttachDocument_Delete(IN hdnAttachId bigint, OUT ReturnMessage varchar(255), OUT ReturnId bigint)
BEGIN
  DELETE FROM AttachDocument WHERE AttachDocument.AttachId = hdnAttachId;
  SET ReturnId = IF(ROW_COUNT() > 0, hdnAttachId, 0), ReturnMessage = '';
END //

DELIMITER ;
