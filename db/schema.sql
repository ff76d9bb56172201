-- The tables that SettingPrepaid_Edit reads and writes, with just the columns its SQL names.
CREATE TABLE IF NOT EXISTS productlevel (
    ProductLevelID INT NOT NULL PRIMARY KEY,
    ProductLevelName VARCHAR(100) NOT NULL,
    ProductLevelOrder INT NOT NULL DEFAULT 0,
    MasterShop INT NOT NULL DEFAULT 0,
    Deleted TINYINT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS productgroup (
    ProductGroupID INT NOT NULL PRIMARY KEY,
    ProductGroupName VARCHAR(100) NOT NULL,
    ProductLevelID INT NOT NULL,
    ProductGroupOrdering INT NOT NULL DEFAULT 0,
    ProductGroupActivate TINYINT NOT NULL DEFAULT 1,
    Deleted TINYINT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS productdept (
    ProductDeptID INT NOT NULL PRIMARY KEY,
    ProductDeptName VARCHAR(100) NOT NULL,
    ProductGroupID INT NOT NULL,
    ProductDeptOrdering INT NOT NULL DEFAULT 0,
    ProductDeptActivate TINYINT NOT NULL DEFAULT 1,
    Deleted TINYINT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS products (
    ProductID INT NOT NULL PRIMARY KEY,
    ProductCode VARCHAR(50) NOT NULL,
    ProductName VARCHAR(200) NOT NULL,
    ProductDeptID INT NOT NULL,
    ProductOrdering INT NOT NULL DEFAULT 0,
    ProductActivate TINYINT NOT NULL DEFAULT 1,
    Deleted TINYINT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS productprice (
    ProductID INT NOT NULL PRIMARY KEY,
    ProductPrice DECIMAL(18,4) NOT NULL
);

-- The page inserts by position: keep this column order.
CREATE TABLE IF NOT EXISTS productprepaidsetting (
    ProductPrepaidID INT NOT NULL PRIMARY KEY,
    AddPrepaidAmount DECIMAL(18,4) NOT NULL,
    ExpireDate DATE,
    ExpireDateAfterCreate INT,
    ForMemberOnly TINYINT NOT NULL DEFAULT 0,
    Updatedate DATETIME
);
