-- What the user controls that no page hosts read (App_System/ControlsExample.aspx shows them): lift
-- groups with their lifts and the lifts' parameters in the colours of their state, an instrument's
-- live readings, and a menu's sub-menus.

CREATE TABLE ProductCategory (
  ProductCategoryId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ProductCategoryName varchar(100) NOT NULL,
  GroupState varchar(100) NOT NULL DEFAULT ''
);

CREATE TABLE ProductMaster (
  ProductId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ProductCategoryId bigint NOT NULL,
  ProductName varchar(100) NOT NULL,
  BookType varchar(20) NOT NULL DEFAULT '',
  BusinessUnitId bigint NOT NULL,
  BranchId bigint NOT NULL,
  FontColorName varchar(20) NOT NULL DEFAULT 'Black',
  BGColorName varchar(20) NOT NULL DEFAULT 'White'
);

CREATE TABLE ProductParameter (
  ProductParameterId bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ProductId bigint NOT NULL,
  ParameterName varchar(50) NOT NULL,
  ParameterUnit varchar(20) NULL,
  ParameterValue varchar(20) NULL,
  FontColorName varchar(20) NOT NULL DEFAULT '',
  BGColorName varchar(20) NOT NULL DEFAULT ''
);

DELIMITER //

-- The lifts of a group (GroupName holds its id) in a unit and department, with the group's name and state.
CREATE PROCEDURE ProductMaster_LiftGroup_List(IN BookType varchar(20), IN BusinessUnitId bigint, IN BranchId bigint, IN GroupName varchar(50))
BEGIN
  SELECT p.ProductId, p.ProductName, c.ProductCategoryName, c.GroupState AS GroupSate, p.FontColorName, p.BGColorName
  FROM ProductMaster p JOIN ProductCategory c ON c.ProductCategoryId = p.ProductCategoryId
  WHERE p.ProductCategoryId = GroupName AND p.BookType = IFNULL(BookType, '')
    AND p.BusinessUnitId = BusinessUnitId AND p.BranchId = BranchId
  ORDER BY p.ProductId;
END //

CREATE PROCEDURE ProductMaster_LiftParameter_List(IN BookType varchar(20), IN BuId bigint, IN BId bigint, IN GId bigint, IN LiftId bigint)
BEGIN
  SELECT r.ParameterName, r.ParameterUnit, r.ParameterValue, r.FontColorName, r.BGColorName
  FROM ProductParameter r JOIN ProductMaster p ON p.ProductId = r.ProductId
  WHERE r.ProductId = LiftId AND p.ProductCategoryId = GId AND p.BookType = IFNULL(BookType, '')
    AND p.BusinessUnitId = BuId AND p.BranchId = BId
  ORDER BY r.ProductParameterId;
END //

CREATE PROCEDURE EquipmentMasterParameter_ListData_Realtime(IN EquipmentMasterId bigint)
BEGIN
  SELECT p.EquipmentMasterParameterNo, p.ParameterName, p.ParameterRealValue, p.ParameterUnit, p.ParameterLowerLimit,
         p.ParameterUpperLimit, p.RealValueTime
  FROM EquipmentMasterParameter p WHERE p.EquipmentMasterId = EquipmentMasterId
  ORDER BY p.EquipmentMasterParameterNo;
END //

CREATE PROCEDURE DisplaySubMenuName(IN MenuCode varchar(50))
BEGIN
  SELECT m.MenuCode, m.MenuName, m.MenuCommand FROM ProjectMenu m
  WHERE m.MenuGroup = MenuCode AND IFNULL(MenuCode, '') <> '' ORDER BY m.SortOrder;
END //

DELIMITER ;
