-- Schema and stored procedures of the campaign and reward part of the webshop, in MariaDB SQL.
-- On these machines SQL Server is stood in for by stubs/SqlServer, which runs each procedure call here.
-- Inside the procedures every column is qualified by its table's alias: a bare name is the parameter.

CREATE TABLE Campaign (
    CampaignId INT AUTO_INCREMENT PRIMARY KEY,
    CampaignName VARCHAR(200) NOT NULL UNIQUE,
    CampaignDesc TEXT,
    ValidFrom DATETIME,
    ValidTo DATETIME,
    IsActive BOOLEAN NOT NULL DEFAULT TRUE,
    CreatedBy INT,
    Icon VARCHAR(200)
);

CREATE TABLE CampaignTranslation (
    CampaignId INT NOT NULL REFERENCES Campaign (CampaignId),
    LanguageCode VARCHAR(10) NOT NULL,
    Name VARCHAR(200),
    Description TEXT,
    PRIMARY KEY (CampaignId, LanguageCode)
);

-- Catalog tables of the wider webshop: a run inserts its own rows.
CREATE TABLE Brand (
    BrandId INT AUTO_INCREMENT PRIMARY KEY,
    BrandName VARCHAR(100) NOT NULL
);

CREATE TABLE Supplier (
    SupplierID INT AUTO_INCREMENT PRIMARY KEY,
    SupplierName VARCHAR(100),
    QualityLevel INT,
    TreatDeliveryWeeksAsDaysForISPs BOOLEAN NOT NULL DEFAULT FALSE
);

CREATE TABLE Country (
    CountryCode VARCHAR(2) PRIMARY KEY,
    CountryName VARCHAR(100) NOT NULL
);

CREATE TABLE Product (
    ProductID INT AUTO_INCREMENT PRIMARY KEY,
    ProductIdManual VARCHAR(50),
    ProductName VARCHAR(200) NOT NULL,
    SupplierID INT NOT NULL REFERENCES Supplier (SupplierID),
    BrandId INT REFERENCES Brand (BrandId),
    ParentProductID INT REFERENCES Product (ProductID),
    StockParentProductID INT REFERENCES Product (ProductID),
    ImageName VARCHAR(100),
    ProductCardLabel VARCHAR(100),
    ProductUnitName VARCHAR(50),
    CurrencyCode VARCHAR(3),
    DeliveryWeeksFrom INT,
    DeliveryWeeksTo INT,
    MinimumOrder INT,
    isInternalStockProduct BOOLEAN NOT NULL DEFAULT FALSE,
    isMarketingProduct BOOLEAN NOT NULL DEFAULT FALSE,
    StockBalance INT,
    OnStockFromDate DATETIME,
    DiscontinuedDate DATETIME,
    PriorityProductionLineID INT,
    TransportationOriginCountryCode VARCHAR(2) REFERENCES Country (CountryCode),
    NewEndDate DATETIME,
    DiscountEndDate DATETIME,
    DiscountPercentage INT,
    VATPercentage DOUBLE
);

CREATE TABLE ProductPrice (
    ProductPriceID INT AUTO_INCREMENT PRIMARY KEY,
    ProductID INT NOT NULL REFERENCES Product (ProductID),
    MinimumQuantity INT NOT NULL,
    MaximumQuantity INT NOT NULL,
    Price DECIMAL(18, 4) NOT NULL
);

CREATE TABLE ProductPrintPrice (
    ProductPriceID INT NOT NULL REFERENCES ProductPrice (ProductPriceID),
    LogoTypeID INT NOT NULL,
    LogoPositionID INT,
    LogoMaxAreaID INT,
    NumberOfColors INT NOT NULL,
    isFixedLogo BOOLEAN NOT NULL DEFAULT FALSE,
    Price DECIMAL(18, 4) NOT NULL
);

CREATE TABLE ProductionLine (
    ProductionLineID INT AUTO_INCREMENT PRIMARY KEY,
    ProductID INT NOT NULL REFERENCES Product (ProductID),
    ProductionDate DATETIME,
    DeliveryDate DATETIME,
    NearestDeliveryDate DATETIME,
    OrderedQuantity INT NOT NULL DEFAULT 0
);

CREATE TABLE ProductionLinePrice (
    ProductionLinePriceID INT AUTO_INCREMENT PRIMARY KEY,
    ProductionLineID INT NOT NULL REFERENCES ProductionLine (ProductionLineID),
    MinimumQuantity INT NOT NULL,
    MaximumQuantity INT NOT NULL,
    Price DECIMAL(18, 4) NOT NULL
);

CREATE TABLE ProductionLinePrintPrice (
    ProductionLinePriceID INT NOT NULL REFERENCES ProductionLinePrice (ProductionLinePriceID),
    LogoTypeID INT NOT NULL,
    LogoPositionID INT,
    LogoMaxAreaID INT,
    NumberOfColors INT NOT NULL,
    isFixedLogo BOOLEAN NOT NULL DEFAULT FALSE,
    Price DECIMAL(18, 4) NOT NULL
);

CREATE TABLE CustomerProductFixedLogo (
    CustomerID INT NOT NULL,
    ProductID INT NOT NULL REFERENCES Product (ProductID),
    LogoTypeID INT NOT NULL,
    LogoPositionID INT,
    LogoMaxAreaID INT,
    NumberOfColors INT NOT NULL
);

CREATE TABLE ProductColor (
    ProductID INT NOT NULL REFERENCES Product (ProductID),
    ColorName VARCHAR(50) NOT NULL
);

CREATE TABLE ProductFutureStock (
    ProductID INT NOT NULL REFERENCES Product (ProductID),
    Date DATETIME NOT NULL,
    Value INT NOT NULL
);

CREATE TABLE ProductDownload (
    ProductID INT NOT NULL REFERENCES Product (ProductID),
    FileName VARCHAR(200) NOT NULL
);

CREATE TABLE CampaignProduct (
    CampaignId INT NOT NULL REFERENCES Campaign (CampaignId),
    ProductID INT NOT NULL REFERENCES Product (ProductID),
    CreatedBy INT,
    PRIMARY KEY (CampaignId, ProductID)
);

CREATE TABLE UserReward (
    RewardId INT AUTO_INCREMENT PRIMARY KEY,
    UserId INT NOT NULL,
    CampaignId INT NOT NULL REFERENCES Campaign (CampaignId),
    BalancePoints INT NOT NULL,
    ExpiryDate DATETIME,
    IsActive BOOLEAN NOT NULL DEFAULT TRUE,
    Description VARCHAR(500),
    UNIQUE (UserId, CampaignId)
);

-- Master data of the banner enquiry form.
CREATE TABLE LogoPrintType (
    LogoId INT PRIMARY KEY,
    Type VARCHAR(100) NOT NULL
);
INSERT INTO LogoPrintType (LogoId, Type) VALUES (1, 'Print'), (2, 'Embroidery'), (3, 'Engraving');

CREATE TABLE TargetAudience (
    Id INT PRIMARY KEY,
    CustomerType VARCHAR(100) NOT NULL
);
INSERT INTO TargetAudience (Id, CustomerType) VALUES (1, 'Employees'), (2, 'Customers'), (3, 'Business partners');

CREATE TABLE BannerInfo (
    BannerInfoId INT AUTO_INCREMENT PRIMARY KEY,
    Salutation VARCHAR(20), FirstName VARCHAR(100), LastName VARCHAR(100), CompanyName VARCHAR(200),
    Department VARCHAR(100), CompanyEmail VARCHAR(200), Mobile VARCHAR(50),
    Product1 INT, Quantity1 INT, Product2 INT, Quantity2 INT, Product3 INT, Quantity3 INT,
    Product4 INT, Quantity4 INT, Product5 INT, Quantity5 INT,
    LogoType INT REFERENCES LogoPrintType (LogoId),
    RequiredBy VARCHAR(50), DeliveryType INT,
    DigitalProducts BOOLEAN, PhysicalProducts BOOLEAN, Merchandise_CompanyLogo BOOLEAN, WhiteLabelling_Program BOOLEAN,
    AnnualBudget DECIMAL(18, 2),
    Target_Audience INT REFERENCES TargetAudience (Id),
    BrandName VARCHAR(100), ModelNo VARCHAR(100), Quantity INT, Target_Price DECIMAL(18, 2),
    BillBoardId INT, BannerId INT, DigitalProductName VARCHAR(200), PhysicalProductName VARCHAR(200),
    CreatedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

DELIMITER //

CREATE PROCEDURE AddCampaign(IN CampaignName VARCHAR(200), IN CampaignDesc TEXT, IN validFrom DATETIME, IN validTo DATETIME,
    IN IsActive BOOLEAN, IN CreatedBy INT, IN Icon VARCHAR(200))
BEGIN
    IF EXISTS (SELECT 1 FROM Campaign c WHERE c.CampaignName = CampaignName) THEN
        SELECT 0 AS CampaignId;
    ELSE
        INSERT INTO Campaign (CampaignName, CampaignDesc, ValidFrom, ValidTo, IsActive, CreatedBy, Icon)
        VALUES (CampaignName, CampaignDesc, validFrom, validTo, IsActive, CreatedBy, Icon);
        SELECT LAST_INSERT_ID() AS CampaignId;
    END IF;
END //

CREATE PROCEDURE UpdateCampaign(IN CampaignName VARCHAR(200), IN CampaignDesc TEXT, IN validFrom DATETIME, IN validTo DATETIME,
    IN IsActive BOOLEAN, IN CampaignId INT, IN CreatedBy INT, IN Icon VARCHAR(200))
BEGIN
    UPDATE Campaign c
    SET c.CampaignName = CampaignName, c.CampaignDesc = CampaignDesc, c.ValidFrom = validFrom, c.ValidTo = validTo,
        c.IsActive = IsActive, c.Icon = Icon
    WHERE c.CampaignId = CampaignId;
    SELECT ROW_COUNT() AS Updated;
END //

CREATE PROCEDURE GetCampaigns(IN PageSize INT, IN PageIndex INT, IN IsProductMap BOOLEAN)
BEGIN
    DECLARE Skip INT DEFAULT (PageIndex - 1) * PageSize;
    SELECT c.CampaignId, c.CampaignName, c.CampaignDesc, c.ValidFrom, c.ValidTo, c.IsActive, c.Icon
    FROM Campaign c
    WHERE NOT IsProductMap OR EXISTS (SELECT 1 FROM CampaignProduct cp WHERE cp.CampaignId = c.CampaignId)
    ORDER BY c.CampaignId
    LIMIT Skip, PageSize;
END //

CREATE PROCEDURE GetCampaignId(IN CampaignId INT)
BEGIN
    SELECT c.CampaignId, c.CampaignName, c.CampaignDesc, c.ValidFrom, c.ValidTo, c.IsActive, c.Icon
    FROM Campaign c
    WHERE c.CampaignId = CampaignId;
END //

CREATE PROCEDURE AddRewards(IN UserId INT, IN RewardPoints INT, IN CampaignId INT, IN ExpairyDate DATETIME, IN Active BOOLEAN,
    IN `Desc` VARCHAR(500), IN Action INT, IN IsPointAdd BOOLEAN)
BEGIN
    IF NOT EXISTS (SELECT 1 FROM Campaign c WHERE c.CampaignId = CampaignId) THEN
        SELECT 0 AS Result;
    ELSEIF EXISTS (SELECT 1 FROM UserReward r WHERE r.UserId = UserId AND r.CampaignId = CampaignId) THEN
        SELECT 1 AS Result;
    ELSE
        INSERT INTO UserReward (UserId, CampaignId, BalancePoints, ExpiryDate, IsActive, Description)
        SELECT UserId, CampaignId, RewardPoints, COALESCE(ExpairyDate, c.ValidTo), COALESCE(Active, TRUE), `Desc`
        FROM Campaign c WHERE c.CampaignId = CampaignId;
        SELECT 2 AS Result;
    END IF;
END //

CREATE PROCEDURE AddExtraReward(IN UserId INT, IN RewardPoints INT, IN CampaignId INT, IN ExpairyDate DATETIME, IN Active BOOLEAN,
    IN `Desc` VARCHAR(500), IN Action INT, IN IsPointAdd BOOLEAN)
BEGIN
    IF NOT EXISTS (SELECT 1 FROM Campaign c WHERE c.CampaignId = CampaignId AND c.IsActive
                   AND (c.ValidFrom IS NULL OR c.ValidFrom <= NOW()) AND (c.ValidTo IS NULL OR c.ValidTo >= NOW())) THEN
        SELECT 1 AS Result;
    ELSE
        INSERT INTO UserReward (UserId, CampaignId, BalancePoints, ExpiryDate, IsActive, Description)
        SELECT UserId, CampaignId, RewardPoints, COALESCE(ExpairyDate, c.ValidTo), COALESCE(Active, TRUE), `Desc`
        FROM Campaign c WHERE c.CampaignId = CampaignId
        ON DUPLICATE KEY UPDATE BalancePoints = UserReward.BalancePoints + VALUES(BalancePoints);
        SELECT 2 AS Result;
    END IF;
END //

CREATE PROCEDURE GetMappedRewardList(IN PageSize INT, IN PageIndex INT, IN UserId INT)
BEGIN
    DECLARE Skip INT DEFAULT (PageIndex - 1) * PageSize;
    SELECT r.UserId AS UserID, r.CampaignId, r.BalancePoints, r.ExpiryDate AS RewardExpiredDate, c.CampaignName, c.CampaignDesc,
        c.ValidFrom AS CampaignExpiredFrom, c.ValidTo AS CampaignExpiredTo
    FROM UserReward r JOIN Campaign c ON c.CampaignId = r.CampaignId
    WHERE r.UserId = UserId
    ORDER BY r.RewardId
    LIMIT Skip, PageSize;
END //

CREATE PROCEDURE AddCampaignProduct(IN ProductId INT, IN CampaignId INT, IN UserId INT)
BEGIN
    IF EXISTS (SELECT 1 FROM CampaignProduct cp WHERE cp.CampaignId = CampaignId AND cp.ProductID = ProductId) THEN
        SELECT 1 AS Result;
    ELSE
        INSERT INTO CampaignProduct (CampaignId, ProductID, CreatedBy) VALUES (CampaignId, ProductId, UserId);
        SELECT 2 AS Result;
    END IF;
END //

CREATE PROCEDURE DeleteCampaignProduct(IN ProductId INT, IN CampaignId INT, IN UserId INT)
BEGIN
    DELETE cp FROM CampaignProduct cp WHERE cp.CampaignId = CampaignId AND cp.ProductID = ProductId;
    SELECT IF(ROW_COUNT() > 0, 2, 1) AS Result;
END //

CREATE PROCEDURE CampaignProductList(IN PageSize INT, IN PageIndex INT)
BEGIN
    DECLARE Skip INT DEFAULT (PageIndex - 1) * PageSize;
    SELECT c.CampaignId, c.CampaignName, c.CampaignDesc, c.ValidFrom, c.ValidTo, COUNT(cp.ProductID) AS ProductCount
    FROM Campaign c LEFT JOIN CampaignProduct cp ON cp.CampaignId = c.CampaignId
    GROUP BY c.CampaignId
    ORDER BY c.CampaignId
    LIMIT Skip, PageSize;
END //

CREATE PROCEDURE CampaignProduct(IN CampaignId INT, IN CustomerID INT)
BEGIN
    DECLARE NumberOfProducts INT;
    SELECT COUNT(*) INTO NumberOfProducts FROM CampaignProduct cp WHERE cp.CampaignId = CampaignId;
    -- Table: the campaign
    SELECT c.CampaignId, c.CampaignDesc, c.ValidFrom, c.ValidTo, c.CampaignName, NumberOfProducts
    FROM Campaign c WHERE c.CampaignId = CampaignId;
    -- Table1: its products, with the stock of their parent (a variant's parent or a stock parent)
    SELECT cp.CampaignId, p.ProductID, p.ProductIdManual, s.QualityLevel AS SupplierQualityLevel, p.ParentProductID,
        p.StockParentProductID, sp.DiscontinuedDate AS StockParentProductDiscontinuedDate, p.ProductName, p.SupplierID,
        p.ImageName, p.ProductCardLabel, p.ProductUnitName, p.CurrencyCode, p.DeliveryWeeksFrom, p.DeliveryWeeksTo,
        p.MinimumOrder, p.isInternalStockProduct, p.StockBalance, p.PriorityProductionLineID AS PriorityProductProductionLineID,
        pl.ProductionDate, pl.DeliveryDate, pl.NearestDeliveryDate, COALESCE(pl.OrderedQuantity, 0) AS OrderedQuantity,
        p.TransportationOriginCountryCode, co.CountryName AS TransportationOriginCountryName, p.isMarketingProduct,
        IFNULL(p.BrandId, 0) AS BrandId, b.BrandName, parent.StockBalance AS ParentStockBalance,
        parent.OnStockFromDate AS ParentOnStockFromDate, s.TreatDeliveryWeeksAsDaysForISPs, p.NewEndDate AS ProductNewEndDate,
        p.DiscountEndDate AS ProductDiscountEndDate, p.DiscountPercentage AS ProductDiscountPercentage, p.VATPercentage
    FROM CampaignProduct cp
    JOIN Product p ON p.ProductID = cp.ProductID
    JOIN Supplier s ON s.SupplierID = p.SupplierID
    LEFT JOIN Product sp ON sp.ProductID = p.StockParentProductID
    LEFT JOIN Product parent ON parent.ProductID = COALESCE(p.ParentProductID, p.StockParentProductID)
    LEFT JOIN ProductionLine pl ON pl.ProductionLineID = p.PriorityProductionLineID
    LEFT JOIN Country co ON co.CountryCode = p.TransportationOriginCountryCode
    LEFT JOIN Brand b ON b.BrandId = p.BrandId
    WHERE cp.CampaignId = CampaignId;
    -- Table2: block prices of the products and of their parents
    SELECT DISTINCT cp.CampaignId, pr.ProductID, pr.MinimumQuantity, pr.MaximumQuantity, pr.Price, pr.ProductPriceID
    FROM CampaignProduct cp JOIN Product p ON p.ProductID = cp.ProductID
    JOIN ProductPrice pr ON pr.ProductID IN (p.ProductID, p.ParentProductID)
    WHERE cp.CampaignId = CampaignId
    ORDER BY pr.ProductID, pr.MinimumQuantity;
    -- Table3: the customer's fixed logos on these products
    SELECT cp.CampaignId, f.ProductID, f.LogoTypeID, f.LogoPositionID, f.LogoMaxAreaID, f.NumberOfColors
    FROM CampaignProduct cp JOIN CustomerProductFixedLogo f ON f.ProductID = cp.ProductID
    WHERE cp.CampaignId = CampaignId AND f.CustomerID = CustomerID;
    -- Table4: print prices of the blocks that each product is priced by
    SELECT p.ProductID, pp.LogoTypeID, pp.LogoPositionID, pp.LogoMaxAreaID, pp.NumberOfColors, pp.isFixedLogo,
        pp.ProductPriceID, pp.Price
    FROM CampaignProduct cp JOIN Product p ON p.ProductID = cp.ProductID
    JOIN ProductPrice pr ON pr.ProductID = COALESCE(p.ParentProductID, p.ProductID)
    JOIN ProductPrintPrice pp ON pp.ProductPriceID = pr.ProductPriceID
    WHERE cp.CampaignId = CampaignId;
    -- Table5: prices of the products' production lines
    SELECT cp.CampaignId, lp.ProductionLineID, lp.MinimumQuantity, lp.MaximumQuantity, lp.Price, lp.ProductionLinePriceID
    FROM CampaignProduct cp JOIN Product p ON p.ProductID = cp.ProductID
    JOIN ProductionLinePrice lp ON lp.ProductionLineID = p.PriorityProductionLineID
    WHERE cp.CampaignId = CampaignId
    ORDER BY lp.ProductionLineID, lp.MinimumQuantity;
    -- Table6: print prices of those production line prices
    SELECT lp.ProductionLineID, lpp.LogoTypeID, lpp.LogoPositionID, lpp.LogoMaxAreaID, lpp.NumberOfColors, lpp.isFixedLogo,
        lpp.ProductionLinePriceID, lpp.Price
    FROM CampaignProduct cp JOIN Product p ON p.ProductID = cp.ProductID
    JOIN ProductionLinePrice lp ON lp.ProductionLineID = p.PriorityProductionLineID
    JOIN ProductionLinePrintPrice lpp ON lpp.ProductionLinePriceID = lp.ProductionLinePriceID
    WHERE cp.CampaignId = CampaignId;
    -- Table7: the campaign's translations
    SELECT t.CampaignId AS ObjectID, t.LanguageCode, t.Name, t.Description
    FROM CampaignTranslation t WHERE t.CampaignId = CampaignId;
    -- Table8: colours
    SELECT pc.ProductID, pc.ColorName
    FROM CampaignProduct cp JOIN ProductColor pc ON pc.ProductID = cp.ProductID
    WHERE cp.CampaignId = CampaignId;
    -- Table9: future stock of the products
    SELECT fs.ProductID, fs.Date, fs.Value
    FROM CampaignProduct cp JOIN ProductFutureStock fs ON fs.ProductID = cp.ProductID
    WHERE cp.CampaignId = CampaignId;
    -- Table10: future stock of their parents
    SELECT DISTINCT fs.ProductID, fs.Date, fs.Value
    FROM CampaignProduct cp JOIN Product p ON p.ProductID = cp.ProductID
    JOIN ProductFutureStock fs ON fs.ProductID IN (p.ParentProductID, p.StockParentProductID)
    WHERE cp.CampaignId = CampaignId;
    -- Table11: downloads
    SELECT d.ProductID, d.FileName
    FROM CampaignProduct cp JOIN ProductDownload d ON d.ProductID = cp.ProductID
    WHERE cp.CampaignId = CampaignId;
END //

CREATE PROCEDURE UserCampaign(IN UserId INT)
BEGIN
    SELECT r.RewardId, r.UserId AS UserID, r.CampaignId, r.BalancePoints, r.ExpiryDate AS RewardExpiredDate, c.CampaignName,
        c.CampaignDesc, c.ValidFrom AS CampaignExpiredFrom, c.ValidTo AS CampaignExpiredTo, c.Icon
    FROM UserReward r JOIN Campaign c ON c.CampaignId = r.CampaignId
    WHERE r.UserId = UserId
    ORDER BY r.RewardId;
END //

CREATE PROCEDURE CreateBanner(IN Salutation VARCHAR(20), IN FirstName VARCHAR(100), IN LastName VARCHAR(100),
    IN CompanyName VARCHAR(200), IN Department VARCHAR(100), IN CompanyEmail VARCHAR(200), IN Mobile VARCHAR(50),
    IN Product1 INT, IN Quantity1 INT, IN Product2 INT, IN Quantity2 INT, IN Product3 INT, IN Quantity3 INT,
    IN Product4 INT, IN Quantity4 INT, IN Product5 INT, IN Quantity5 INT, IN LogoType INT, IN RequiredBy VARCHAR(50),
    IN DeliveryType INT, IN DigitalProducts BOOLEAN, IN PhysicalProducts BOOLEAN, IN Merchandise_CompanyLogo BOOLEAN,
    IN WhiteLabelling_Program BOOLEAN, IN AnnualBudget DECIMAL(18, 2), IN Target_Audience INT, IN BrandName VARCHAR(100),
    IN ModelNo VARCHAR(100), IN Quantity INT, IN Target_Price DECIMAL(18, 2), IN BillBoardId INT, IN BannerId INT,
    IN DigitalProductName VARCHAR(200), IN PhysicalProductName VARCHAR(200))
BEGIN
    INSERT INTO BannerInfo (Salutation, FirstName, LastName, CompanyName, Department, CompanyEmail, Mobile,
        Product1, Quantity1, Product2, Quantity2, Product3, Quantity3, Product4, Quantity4, Product5, Quantity5,
        LogoType, RequiredBy, DeliveryType, DigitalProducts, PhysicalProducts, Merchandise_CompanyLogo, WhiteLabelling_Program,
        AnnualBudget, Target_Audience, BrandName, ModelNo, Quantity, Target_Price, BillBoardId, BannerId,
        DigitalProductName, PhysicalProductName)
    VALUES (Salutation, FirstName, LastName, CompanyName, Department, CompanyEmail, Mobile,
        Product1, Quantity1, Product2, Quantity2, Product3, Quantity3, Product4, Quantity4, Product5, Quantity5,
        LogoType, RequiredBy, DeliveryType, DigitalProducts, PhysicalProducts, Merchandise_CompanyLogo, WhiteLabelling_Program,
        AnnualBudget, Target_Audience, BrandName, ModelNo, Quantity, Target_Price, BillBoardId, BannerId,
        DigitalProductName, PhysicalProductName);
    SELECT LAST_INSERT_ID() AS BannerInfoId;
END //

CREATE PROCEDURE GetBannerMaster()
BEGIN
    SELECT p.ProductID AS ProductId, p.ProductName FROM Product p ORDER BY p.ProductName;
    SELECT l.LogoId, l.Type FROM LogoPrintType l ORDER BY l.LogoId;
    SELECT t.Id, t.CustomerType FROM TargetAudience t ORDER BY t.Id;
END //

CREATE PROCEDURE GetBannerList()
BEGIN
    SELECT b.* FROM BannerInfo b ORDER BY b.BannerInfoId DESC;
END //

CREATE PROCEDURE GetBanner(IN BannerInfoId INT)
BEGIN
    SELECT b.* FROM BannerInfo b WHERE b.BannerInfoId = BannerInfoId;
END //

DELIMITER ;
