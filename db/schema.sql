-- LANVAFEN database schema: a table for each entity the service reads or writes, named by its
-- [Table] attribute or class name, with a column for each property.
CREATE TABLE IF NOT EXISTS `equipment_task` (
  `SerialKey` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `WaveKey` VARCHAR(32), `OriginLocalName` VARCHAR(32), `CreateTime` DATETIME, `Status` INT,
  `From` VARCHAR(32), `To` VARCHAR(32), `Target` VARCHAR(64), `Amount` DOUBLE DEFAULT 0, `Result` DOUBLE DEFAULT 0,
  `CalibrationEnable` TINYINT(1) DEFAULT 0, `RouteId` INT, `RouteStepId` INT, `RouteUpdateType` VARCHAR(16),
  `Priority` INT DEFAULT 0, `SampleConcentration` VARCHAR(16), `HgSO4Volume` DOUBLE DEFAULT 0, `RouteStep` VARCHAR(64),
  `Record` VARCHAR(255), `RouteType` VARCHAR(16), `TaskType` VARCHAR(16), `AcidBaseProp` INT DEFAULT 0,
  `TaskDetailName` VARCHAR(64), `GetSampleVolume` DOUBLE DEFAULT 0, `GetSampleMultiple` DOUBLE DEFAULT 1,
  `QuickTitration` TINYINT(1) DEFAULT 0, `Udf1` VARCHAR(64), `Udf2` VARCHAR(64), `Udf3` VARCHAR(64)
);
CREATE TABLE IF NOT EXISTS `equipment_area` (
  `SerialKey` INT NOT NULL AUTO_INCREMENT PRIMARY KEY, `AreaName` VARCHAR(32), `PointName` VARCHAR(32),
  `Status` TINYINT(1) DEFAULT 1, `LocationX` DOUBLE DEFAULT 0, `LocationY` DOUBLE DEFAULT 0, `LocationZ` DOUBLE DEFAULT 0, `LocationT` DOUBLE DEFAULT 0
);
CREATE TABLE IF NOT EXISTS `motor_move_status` (
  `SerialKey` INT NOT NULL AUTO_INCREMENT PRIMARY KEY, `EquipmentName` VARCHAR(32), `FinalPoint` DOUBLE DEFAULT 0,
  `ConvertRatio` DOUBLE DEFAULT 1, `Description` VARCHAR(64)
);
CREATE TABLE IF NOT EXISTS `statemachine` (
  `SerialKey` INT NOT NULL AUTO_INCREMENT PRIMARY KEY, `EquipmentName` VARCHAR(32), `EquipmentState` INT DEFAULT 0,
  `Udf1` VARCHAR(32), `Udf2` VARCHAR(32), `LastTryTime` DATETIME
);
CREATE TABLE IF NOT EXISTS `pid` (
  `SerialKey` INT NOT NULL AUTO_INCREMENT PRIMARY KEY, `TypeName` VARCHAR(32), `Description` VARCHAR(64),
  `Ratio` DOUBLE, `Integral` INT, `Differential` INT, `IntegralDeafult` DOUBLE
);
CREATE TABLE IF NOT EXISTS `liquid_volume` (
  `SerialKey` INT NOT NULL AUTO_INCREMENT PRIMARY KEY, `LiquidName` VARCHAR(32), `Description` VARCHAR(64),
  `WashVolume` DOUBLE, `ClearVolume` DOUBLE, `SampleVolume` DOUBLE, `Enable` TINYINT(1) DEFAULT 1
);
CREATE TABLE IF NOT EXISTS `liquid_total` (
  `SerialKey` INT NOT NULL AUTO_INCREMENT PRIMARY KEY, `LiquidName` VARCHAR(32), `Description` VARCHAR(64), `Total` DOUBLE
);
CREATE TABLE IF NOT EXISTS `task_route` (
  `SerialKey` INT NOT NULL AUTO_INCREMENT PRIMARY KEY, `OpKey` VARCHAR(16), `RouteType` VARCHAR(16), `From` VARCHAR(32),
  `To` VARCHAR(32), `IsInit` VARCHAR(1), `NextRoute` INT, `RouteId` INT, `InitStep` INT, `Description` VARCHAR(64)
);
CREATE TABLE IF NOT EXISTS `routestep` (
  `SerialKey` INT NOT NULL AUTO_INCREMENT PRIMARY KEY, `RouteId` INT, `RouteOpKey` VARCHAR(16), `RouteStepId` INT,
  `NextStep` INT, `Order` INT, `Step` VARCHAR(64), `From` VARCHAR(32), `To` VARCHAR(32), `Description` VARCHAR(64)
);
CREATE TABLE IF NOT EXISTS `step` (
  `RouteStepId` INT NOT NULL PRIMARY KEY, `RouteStepName` VARCHAR(64), `UpdateRange` VARCHAR(16)
);
CREATE TABLE IF NOT EXISTS `heating_setting` (
  `SerialKey` INT NOT NULL AUTO_INCREMENT PRIMARY KEY, `CurrentStep` VARCHAR(16), `NextStep` VARCHAR(16), `Temperature` INT, `HeatingTime` INT
);
CREATE TABLE IF NOT EXISTS `cooling_setting` (
  `SerialKey` INT NOT NULL AUTO_INCREMENT PRIMARY KEY, `TypeName` VARCHAR(32), `CoolingState` VARCHAR(16),
  `LastTryTime` DATETIME, `CoolingTime` DOUBLE
);
CREATE TABLE IF NOT EXISTS `titration_value` (
  `SerialKey` INT NOT NULL AUTO_INCREMENT PRIMARY KEY, `Description` VARCHAR(64), `TitrationType` VARCHAR(32),
  `LowValue` DOUBLE, `HighValue` DOUBLE, `BeforeWaitTime` INT, `ArriveCheckCount` INT, `AfterWaitTime` INT,
  `IntervalTime` INT, `MaxVolume` DOUBLE, `CalibrationMaxDropVolume` DOUBLE, `QuickTitrationValue` DOUBLE
);
CREATE TABLE IF NOT EXISTS `User` (
  `SerialKey` INT NOT NULL AUTO_INCREMENT PRIMARY KEY, `UserName` VARCHAR(32), `PassWord` VARCHAR(64)
);
CREATE TABLE IF NOT EXISTS `batch` (
  `SerialKey` INT NOT NULL AUTO_INCREMENT PRIMARY KEY, `CurrentValue` INT, `Createtime` DATETIME
);
CREATE TABLE IF NOT EXISTS `wavekey` (
  `SerialKey` INT NOT NULL AUTO_INCREMENT PRIMARY KEY, `WaveKey` VARCHAR(32), `FinishValue` INT, `TotalValue` INT, `State` INT
);
