-- Tables read by /Inventory/DataXML/MaterialListDataXML.aspx; safe to run again
CREATE TABLE IF NOT EXISTS formatsetting (
    LangID INT NOT NULL PRIMARY KEY,
    MaterialQtyFormat VARCHAR(50) NOT NULL
) DEFAULT CHARSET=utf8mb4;

INSERT IGNORE INTO formatsetting (LangID, MaterialQtyFormat) VALUES (1, '#,##0.00'), (2, '#,##0.00');

CREATE TABLE IF NOT EXISTS materialgroup (
    MaterialGroupID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    MaterialGroupName VARCHAR(100) NOT NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS materialdept (
    MaterialDeptID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    MaterialGroupID INT NOT NULL,
    MaterialDeptName VARCHAR(100) NOT NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS materials (
    MaterialID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    MaterialDeptID INT NOT NULL,
    MaterialCode VARCHAR(50) NOT NULL,
    MaterialName VARCHAR(200) NOT NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS unitlarge (
    UnitLargeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UnitLargeName VARCHAR(100) NOT NULL
) DEFAULT CHARSET=utf8mb4;

-- Large units a material is counted in: UnitSmallRatio small units make one large unit
CREATE TABLE IF NOT EXISTS materialunitratio (
    MaterialID INT NOT NULL,
    UnitLargeID INT NOT NULL,
    UnitSmallRatio DECIMAL(18,4) NOT NULL,
    IsDefault TINYINT(1) NOT NULL DEFAULT 0,
    PRIMARY KEY (MaterialID, UnitLargeID)
) DEFAULT CHARSET=utf8mb4;

-- Stock-count configuration: the materials counted monthly
CREATE TABLE IF NOT EXISTS monthlystockmaterial (
    MaterialID INT NOT NULL PRIMARY KEY
) DEFAULT CHARSET=utf8mb4;
