-- =============================================================================
-- MITENIA_GESTION: commercial-management database (MariaDB 10.11)
--
-- Restored by CreateDatabaseIfNotExiste (copied to the output as
-- BackUp/MITENIA_GESTION.bak) into a freshly created database: plain statements,
-- no CREATE DATABASE / USE, procedures inside DELIMITER blocks.
--
-- Conventions
--   * Tables are named smg_ + the Dao name in snake_case, without "Dao"; columns
--     carry the Dao property names. Keys are INT AUTO_INCREMENT (item
--     attachments: CHAR(36) Guid chosen by the caller). No foreign keys.
--   * Procedures are named as the repositories name them. A parameter carries
--     the name Dapper sends (the Dao property, the repository's Map member or
--     the anonymous object's member); in the bodies columns are always
--     qualified with a table alias, since a bare name is the parameter.
--   * A create procedure selects the new id as its first result. A select
--     procedure called with a NULL id returns every row.
-- =============================================================================

-- =============================================================================
-- #9 Company folders, fiscal years, users and rights, numbering, audit,
-- attachments, projects and the schema version
-- =============================================================================

-- -----------------------------------------------------------------------------
-- Company folders (smg_company)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_company;
CREATE TABLE smg_company (
    Id            INT AUTO_INCREMENT PRIMARY KEY,
    Name          VARCHAR(255) NULL,
    LegalStatusId INT NULL,
    Capital       DECIMAL(18,3) NOT NULL DEFAULT 0,
    AdresseLine1  VARCHAR(255) NULL,
    AdresseLine2  VARCHAR(255) NULL,
    Zip           VARCHAR(255) NULL,
    Phone         VARCHAR(255) NULL,
    Fax           VARCHAR(255) NULL,
    Email         VARCHAR(255) NULL,
    WebSite       VARCHAR(255) NULL,
    Logo          VARCHAR(255) NULL,
    ICE           VARCHAR(255) NULL,
    TradeRegister VARCHAR(255) NULL,
    TaxIdentifier VARCHAR(255) NULL,
    CNSS          VARCHAR(255) NULL,
    BankId        INT NULL,
    Account       VARCHAR(255) NULL,
    Agency        VARCHAR(255) NULL,
    Domicile      VARCHAR(255) NULL,
    Currency      VARCHAR(255) NULL,
    Symbole       VARCHAR(255) NULL,
    Mobile        VARCHAR(255) NULL,
    PatentNumber  VARCHAR(255) NULL,
    City          VARCHAR(255) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_company_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_company_i(
    IN Name          VARCHAR(255),
    IN LegalStatusId INT,
    IN Capital       DECIMAL(18,3),
    IN AdresseLine1  VARCHAR(255),
    IN AdresseLine2  VARCHAR(255),
    IN Zip           VARCHAR(255),
    IN Phone         VARCHAR(255),
    IN Fax           VARCHAR(255),
    IN Email         VARCHAR(255),
    IN WebSite       VARCHAR(255),
    IN Logo          VARCHAR(255),
    IN ICE           VARCHAR(255),
    IN TradeRegister VARCHAR(255),
    IN TaxIdentifier VARCHAR(255),
    IN CNSS          VARCHAR(255),
    IN BankId        INT,
    IN Account       VARCHAR(255),
    IN Agency        VARCHAR(255),
    IN Domicile      VARCHAR(255),
    IN Currency      VARCHAR(255),
    IN Symbole       VARCHAR(255),
    IN Mobile        VARCHAR(255),
    IN PatentNumber  VARCHAR(255),
    IN City          VARCHAR(255)
)
BEGIN
    INSERT INTO smg_company (Name, LegalStatusId, Capital, AdresseLine1, AdresseLine2, Zip, Phone, Fax, Email,
            WebSite, Logo, ICE, TradeRegister, TaxIdentifier, CNSS, BankId, Account, Agency,
            Domicile, Currency, Symbole, Mobile, PatentNumber, City)
    VALUES (Name, LegalStatusId, Capital, AdresseLine1, AdresseLine2, Zip, Phone, Fax, Email,
            WebSite, Logo, ICE, TradeRegister, TaxIdentifier, CNSS, BankId, Account, Agency,
            Domicile, Currency, Symbole, Mobile, PatentNumber, City);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_company_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_company_u(
    IN Id            INT,
    IN Name          VARCHAR(255),
    IN LegalStatusId INT,
    IN Capital       DECIMAL(18,3),
    IN AdresseLine1  VARCHAR(255),
    IN AdresseLine2  VARCHAR(255),
    IN Zip           VARCHAR(255),
    IN Phone         VARCHAR(255),
    IN Fax           VARCHAR(255),
    IN Email         VARCHAR(255),
    IN WebSite       VARCHAR(255),
    IN Logo          VARCHAR(255),
    IN ICE           VARCHAR(255),
    IN TradeRegister VARCHAR(255),
    IN TaxIdentifier VARCHAR(255),
    IN CNSS          VARCHAR(255),
    IN BankId        INT,
    IN Account       VARCHAR(255),
    IN Agency        VARCHAR(255),
    IN Domicile      VARCHAR(255),
    IN Currency      VARCHAR(255),
    IN Symbole       VARCHAR(255),
    IN Mobile        VARCHAR(255),
    IN PatentNumber  VARCHAR(255),
    IN City          VARCHAR(255)
)
BEGIN
    UPDATE smg_company c
    SET c.Name = Name,
        c.LegalStatusId = LegalStatusId,
        c.Capital = Capital,
        c.AdresseLine1 = AdresseLine1,
        c.AdresseLine2 = AdresseLine2,
        c.Zip = Zip,
        c.Phone = Phone,
        c.Fax = Fax,
        c.Email = Email,
        c.WebSite = WebSite,
        c.Logo = Logo,
        c.ICE = ICE,
        c.TradeRegister = TradeRegister,
        c.TaxIdentifier = TaxIdentifier,
        c.CNSS = CNSS,
        c.BankId = BankId,
        c.Account = Account,
        c.Agency = Agency,
        c.Domicile = Domicile,
        c.Currency = Currency,
        c.Symbole = Symbole,
        c.Mobile = Mobile,
        c.PatentNumber = PatentNumber,
        c.City = City
    WHERE c.Id = Id;
END$$
DELIMITER ;

-- CompanyRepository.GetAllAsync splits each row on "Id": the company, its current
-- fiscal year (NULL columns when it has none) and its legal status.
DROP PROCEDURE IF EXISTS ps_smg_company_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_company_s(
    IN Id INT
)
BEGIN
    SELECT c.Id,
           c.Name,
           c.LegalStatusId,
           c.Capital,
           c.AdresseLine1,
           c.AdresseLine2,
           c.Zip,
           c.Phone,
           c.Fax,
           c.Email,
           c.WebSite,
           c.Logo,
           c.ICE,
           c.TradeRegister,
           c.TaxIdentifier,
           c.CNSS,
           c.BankId,
           c.Account,
           c.Agency,
           c.Domicile,
           c.Currency,
           c.Symbole,
           c.Mobile,
           c.PatentNumber,
           c.City,
           e.Id,
           e.CompanyId,
           e.StartDate,
           e.EndDate,
           e.Fenced,
           e.IsCurrent,
           l.Id,
           l.Name
    FROM smg_company c
    LEFT JOIN smg_company_exercice e
           ON e.Id = (SELECT x.Id
                      FROM smg_company_exercice x
                      WHERE x.CompanyId = c.Id AND x.IsCurrent = 1
                      ORDER BY x.StartDate DESC, x.Id DESC
                      LIMIT 1)
    LEFT JOIN smg_legal_status l ON l.Id = c.LegalStatusId
    WHERE Id IS NULL OR c.Id = Id
    ORDER BY c.Name, c.Id;
END$$
DELIMITER ;

-- A folder that still holds customers, suppliers or products is not deleted (the
-- program then tells the user the folder still contains data); otherwise the
-- folder goes with its fiscal years, preferences, counters and warehouses.
DROP PROCEDURE IF EXISTS ps_smg_company_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_company_d(
    IN Id INT
)
BEGIN
    IF EXISTS (SELECT 1 FROM smg_customer t WHERE t.CompanyId = Id)
       OR EXISTS (SELECT 1 FROM smg_supplier t WHERE t.CompanyId = Id)
       OR EXISTS (SELECT 1 FROM smg_product t WHERE t.CompanyId = Id) THEN
        SIGNAL SQLSTATE '45000'
            SET MESSAGE_TEXT = 'The company folder still holds customers, suppliers or products';
    END IF;

    DELETE p FROM smg_company_preferences p WHERE p.CompanyId = Id;
    DELETE e FROM smg_company_exercice e WHERE e.CompanyId = Id;
    DELETE n FROM smg_counter n WHERE n.CompanyId = Id;
    DELETE w FROM smg_warehouse w WHERE w.CompanyId = Id;
    DELETE c FROM smg_company c WHERE c.Id = Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Fiscal years (smg_company_exercice)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_company_exercice;
CREATE TABLE smg_company_exercice (
    Id        INT AUTO_INCREMENT PRIMARY KEY,
    CompanyId INT NOT NULL DEFAULT 0,
    StartDate DATETIME NULL,
    EndDate   DATETIME NULL,
    Fenced    TINYINT(1) NOT NULL DEFAULT 0,
    IsCurrent TINYINT(1) NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_company_exercice_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_company_exercice_i(
    IN CompanyId INT,
    IN StartDate DATETIME,
    IN EndDate   DATETIME,
    IN Fenced    TINYINT(1),
    IN IsCurrent TINYINT(1)
)
BEGIN
    INSERT INTO smg_company_exercice (CompanyId, StartDate, EndDate, Fenced, IsCurrent)
    VALUES (CompanyId, StartDate, EndDate, Fenced, IsCurrent);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_company_exercice_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_company_exercice_u(
    IN Id        INT,
    IN CompanyId INT,
    IN StartDate DATETIME,
    IN EndDate   DATETIME,
    IN Fenced    TINYINT(1),
    IN IsCurrent TINYINT(1)
)
BEGIN
    UPDATE smg_company_exercice e
    SET e.CompanyId = CompanyId,
        e.StartDate = StartDate,
        e.EndDate = EndDate,
        e.Fenced = Fenced,
        e.IsCurrent = IsCurrent
    WHERE e.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_company_exercice_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_company_exercice_d(
    IN Id INT
)
BEGIN
    DELETE e FROM smg_company_exercice e WHERE e.Id = Id;
END$$
DELIMITER ;

-- Two callers: GetAsync sends Id = the fiscal year's id (Current is NULL);
-- GetAllByCompanyAsync sends Id = the company's id together with Current, and gets
-- that company's current (or past) fiscal years, the latest first.
DROP PROCEDURE IF EXISTS ps_smg_company_exercice_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_company_exercice_s(
    IN Id        INT,
    IN `Current` TINYINT(1)
)
BEGIN
    SELECT e.Id,
           e.CompanyId,
           e.StartDate,
           e.EndDate,
           e.Fenced,
           e.IsCurrent
    FROM smg_company_exercice e
    WHERE (`Current` IS NULL AND (Id IS NULL OR e.Id = Id))
       OR (`Current` IS NOT NULL AND (Id IS NULL OR e.CompanyId = Id) AND e.IsCurrent = `Current`)
    ORDER BY e.StartDate DESC, e.Id DESC;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Company preferences (smg_company_preferences)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_company_preferences;
CREATE TABLE smg_company_preferences (
    Id              INT AUTO_INCREMENT PRIMARY KEY,
    Header          TINYINT(1) NOT NULL DEFAULT 0,
    Footer          TINYINT(1) NOT NULL DEFAULT 0,
    PriceItemTypeId INT NOT NULL DEFAULT 0,
    CompanyId       INT NOT NULL DEFAULT 0,
    FooterContent   TEXT NULL,
    `Precision`     INT NOT NULL DEFAULT 0,
    ShowItemDetails TINYINT(1) NOT NULL DEFAULT 0,
    ShowHeader      TINYINT(1) NOT NULL DEFAULT 0,
    OrderModel      INT NOT NULL DEFAULT 0,
    CustomModelName VARCHAR(255) NULL,
    CustomModelPath VARCHAR(1024) NULL,
    CurrencyId      INT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_company_preferences_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_company_preferences_i(
    IN Header          TINYINT(1),
    IN Footer          TINYINT(1),
    IN PriceItemTypeId INT,
    IN CompanyId       INT,
    IN FooterContent   TEXT,
    IN `Precision`     INT,
    IN ShowItemDetails TINYINT(1),
    IN ShowHeader      TINYINT(1),
    IN OrderModel      INT,
    IN CustomModelName VARCHAR(255),
    IN CustomModelPath VARCHAR(1024),
    IN CurrencyId      INT
)
BEGIN
    INSERT INTO smg_company_preferences (Header, Footer, PriceItemTypeId, CompanyId, FooterContent, `Precision`,
            ShowItemDetails, ShowHeader, OrderModel, CustomModelName, CustomModelPath,
            CurrencyId)
    VALUES (Header, Footer, PriceItemTypeId, CompanyId, FooterContent, `Precision`,
            ShowItemDetails, ShowHeader, OrderModel, CustomModelName, CustomModelPath,
            CurrencyId);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_company_preferences_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_company_preferences_u(
    IN Id              INT,
    IN Header          TINYINT(1),
    IN Footer          TINYINT(1),
    IN PriceItemTypeId INT,
    IN CompanyId       INT,
    IN FooterContent   TEXT,
    IN `Precision`     INT,
    IN ShowItemDetails TINYINT(1),
    IN ShowHeader      TINYINT(1),
    IN OrderModel      INT,
    IN CustomModelName VARCHAR(255),
    IN CustomModelPath VARCHAR(1024),
    IN CurrencyId      INT
)
BEGIN
    UPDATE smg_company_preferences p
    SET p.Header = Header,
        p.Footer = Footer,
        p.PriceItemTypeId = PriceItemTypeId,
        p.CompanyId = CompanyId,
        p.FooterContent = FooterContent,
        p.`Precision` = `Precision`,
        p.ShowItemDetails = ShowItemDetails,
        p.ShowHeader = ShowHeader,
        p.OrderModel = OrderModel,
        p.CustomModelName = CustomModelName,
        p.CustomModelPath = CustomModelPath,
        p.CurrencyId = CurrencyId
    WHERE p.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_company_preferences_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_company_preferences_d(
    IN Id INT
)
BEGIN
    DELETE p FROM smg_company_preferences p WHERE p.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_company_preferences_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_company_preferences_s(
    IN CompanyId INT
)
BEGIN
    SELECT p.Id,
           p.Header,
           p.Footer,
           p.PriceItemTypeId,
           p.CompanyId,
           p.FooterContent,
           p.`Precision`,
           p.ShowItemDetails,
           p.ShowHeader,
           p.OrderModel,
           p.CustomModelName,
           p.CustomModelPath,
           p.CurrencyId
    FROM smg_company_preferences p
    WHERE CompanyId IS NULL OR p.CompanyId = CompanyId
    ORDER BY p.Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Users (smg_user) and the folders each user may open (smg_user_company)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_user;
CREATE TABLE smg_user (
    Id         INT AUTO_INCREMENT PRIMARY KEY,
    Login      VARCHAR(255) NOT NULL,
    Name       VARCHAR(255) NULL,
    `Function` VARCHAR(255) NULL,
    Email      VARCHAR(255) NULL,
    Phone      VARCHAR(255) NULL,
    IsAdmin    TINYINT(1) NOT NULL DEFAULT 0,
    IsBlocked  TINYINT(1) NOT NULL DEFAULT 0,
    `Password` VARCHAR(255) NULL,
    Salt       VARCHAR(255) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_user_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_user_i(
    IN Login      VARCHAR(255),
    IN Name       VARCHAR(255),
    IN `Function` VARCHAR(255),
    IN Email      VARCHAR(255),
    IN Phone      VARCHAR(255),
    IN IsAdmin    TINYINT(1),
    IN IsBlocked  TINYINT(1),
    IN `Password` VARCHAR(255),
    IN Salt       VARCHAR(255)
)
BEGIN
    INSERT INTO smg_user (Login, Name, `Function`, Email, Phone, IsAdmin, IsBlocked, `Password`, Salt)
    VALUES (Login, Name, `Function`, Email, Phone, IsAdmin, IsBlocked, `Password`, Salt);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_user_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_user_u(
    IN Id         INT,
    IN Login      VARCHAR(255),
    IN Name       VARCHAR(255),
    IN `Function` VARCHAR(255),
    IN Email      VARCHAR(255),
    IN Phone      VARCHAR(255),
    IN IsAdmin    TINYINT(1),
    IN IsBlocked  TINYINT(1),
    IN `Password` VARCHAR(255),
    IN Salt       VARCHAR(255)
)
BEGIN
    UPDATE smg_user u
    SET u.Login = Login,
        u.Name = Name,
        u.`Function` = `Function`,
        u.Email = Email,
        u.Phone = Phone,
        u.IsAdmin = IsAdmin,
        u.IsBlocked = IsBlocked,
        u.`Password` = `Password`,
        u.Salt = Salt
    WHERE u.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_user_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_user_d(
    IN Id INT
)
BEGIN
    DELETE u FROM smg_user u WHERE u.Id = Id;
END$$
DELIMITER ;

-- With a login: that user, whose Password (SHA-256 of password + Salt, upper-case
-- hex) CheckLogin compares; without: every user.
DROP PROCEDURE IF EXISTS ps_smg_user_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_user_s(
    IN Login VARCHAR(255)
)
BEGIN
    SELECT u.Id,
           u.Login,
           u.Name,
           u.`Function`,
           u.Email,
           u.Phone,
           u.IsAdmin,
           u.IsBlocked,
           u.`Password`,
           u.Salt
    FROM smg_user u
    WHERE Login IS NULL OR u.Login = Login
    ORDER BY u.Login, u.Id;
END$$
DELIMITER ;

-- The first administrator, so that a new database can be opened: login "admin"
-- with the program's default password "123456", hashed as UserListViewModel does
-- for a new user (Salt = SHA-256 of Login + Email, Password = SHA-256 of the
-- password + Salt, upper-case hex).
INSERT INTO smg_user (Login, Name, IsAdmin, IsBlocked, Password, Salt)
VALUES ('admin', 'Administrateur', 1, 0,
        'BCA874636E0C53305B10BF1CE23A28BB51ADD791082AEF65F104DDC4CCC71BA4',
        '8C6976E5B5410415BDE908BD4DEE15DFB167A9C873FC4BB8A81F6F2AB448A918');

DROP TABLE IF EXISTS smg_user_company;
CREATE TABLE smg_user_company (
    Id        INT AUTO_INCREMENT PRIMARY KEY,
    UserId    INT NOT NULL DEFAULT 0,
    CompanyId INT NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Links of a user to company folders (IUserComanyDalService: GetUserCompaniesIdsAsync,
-- SaveUserCompaniesAsync one call per company, DeleteUserCompaniesAsync).
DROP PROCEDURE IF EXISTS ps_smg_user_company_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_user_company_s(
    IN UserId INT
)
BEGIN
    SELECT uc.CompanyId
    FROM smg_user_company uc
    WHERE uc.UserId = UserId
    ORDER BY uc.CompanyId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_user_company_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_user_company_i(
    IN UserId    INT,
    IN CompanyId INT
)
BEGIN
    INSERT INTO smg_user_company (UserId, CompanyId)
    VALUES (UserId, CompanyId);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_user_company_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_user_company_d(
    IN UserId INT
)
BEGIN
    DELETE uc FROM smg_user_company uc WHERE uc.UserId = UserId;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Features and user rights (smg_feature, smg_feature_right)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_feature;
CREATE TABLE smg_feature (
    Id          INT AUTO_INCREMENT PRIMARY KEY,
    Name        VARCHAR(255) NULL,
    Designation VARCHAR(255) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_feature_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_feature_i(
    IN Name        VARCHAR(255),
    IN Designation VARCHAR(255)
)
BEGIN
    INSERT INTO smg_feature (Name, Designation)
    VALUES (Name, Designation);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_feature_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_feature_u(
    IN Id          INT,
    IN Name        VARCHAR(255),
    IN Designation VARCHAR(255)
)
BEGIN
    UPDATE smg_feature f
    SET f.Name = Name,
        f.Designation = Designation
    WHERE f.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_feature_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_feature_s(
    IN Id INT
)
BEGIN
    SELECT f.Id,
           f.Name,
           f.Designation
    FROM smg_feature f
    WHERE Id IS NULL OR f.Id = Id
    ORDER BY f.Name, f.Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_feature_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_feature_d(
    IN Id INT
)
BEGIN
    DELETE f FROM smg_feature f WHERE f.Id = Id;
END$$
DELIMITER ;

DROP TABLE IF EXISTS smg_feature_right;
CREATE TABLE smg_feature_right (
    Id        INT AUTO_INCREMENT PRIMARY KEY,
    FeatureId INT NOT NULL DEFAULT 0,
    UserId    INT NOT NULL DEFAULT 0,
    `Read`    TINYINT(1) NOT NULL DEFAULT 0,
    Edit      TINYINT(1) NOT NULL DEFAULT 0,
    `Delete`  TINYINT(1) NOT NULL DEFAULT 0,
    Validate  TINYINT(1) NOT NULL DEFAULT 0,
    `Print`   TINYINT(1) NOT NULL DEFAULT 0,
    Details   TINYINT(1) NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_feature_right_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_feature_right_i(
    IN FeatureId INT,
    IN UserId    INT,
    IN `Read`    TINYINT(1),
    IN Edit      TINYINT(1),
    IN `Delete`  TINYINT(1),
    IN Validate  TINYINT(1),
    IN `Print`   TINYINT(1),
    IN Details   TINYINT(1)
)
BEGIN
    INSERT INTO smg_feature_right (FeatureId, UserId, `Read`, Edit, `Delete`, Validate, `Print`, Details)
    VALUES (FeatureId, UserId, `Read`, Edit, `Delete`, Validate, `Print`, Details);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_feature_right_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_feature_right_u(
    IN Id        INT,
    IN FeatureId INT,
    IN UserId    INT,
    IN `Read`    TINYINT(1),
    IN Edit      TINYINT(1),
    IN `Delete`  TINYINT(1),
    IN Validate  TINYINT(1),
    IN `Print`   TINYINT(1),
    IN Details   TINYINT(1)
)
BEGIN
    UPDATE smg_feature_right r
    SET r.FeatureId = FeatureId,
        r.UserId = UserId,
        r.`Read` = `Read`,
        r.Edit = Edit,
        r.`Delete` = `Delete`,
        r.Validate = Validate,
        r.`Print` = `Print`,
        r.Details = Details
    WHERE r.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_feature_right_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_feature_right_d(
    IN Id INT
)
BEGIN
    DELETE r FROM smg_feature_right r WHERE r.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_feature_right_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_feature_right_s(
    IN user_id INT
)
BEGIN
    SELECT r.Id,
           r.FeatureId,
           r.UserId,
           r.`Read`,
           r.Edit,
           r.`Delete`,
           r.Validate,
           r.`Print`,
           r.Details
    FROM smg_feature_right r
    WHERE user_id IS NULL OR r.UserId = user_id
    ORDER BY r.FeatureId, r.Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Document numbering (smg_counter)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_counter;
CREATE TABLE smg_counter (
    Id         INT AUTO_INCREMENT PRIMARY KEY,
    TypeId     INT NOT NULL DEFAULT 0,
    `Current`  INT NOT NULL DEFAULT 0,
    ExerciceId INT NULL,
    CompanyId  INT NULL,
    Prefix     VARCHAR(255) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_counter_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_counter_i(
    IN TypeId     INT,
    IN `Current`  INT,
    IN ExerciceId INT,
    IN CompanyId  INT,
    IN Prefix     VARCHAR(255)
)
BEGIN
    INSERT INTO smg_counter (TypeId, `Current`, ExerciceId, CompanyId, Prefix)
    VALUES (TypeId, `Current`, ExerciceId, CompanyId, Prefix);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_counter_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_counter_u(
    IN Id         INT,
    IN TypeId     INT,
    IN `Current`  INT,
    IN ExerciceId INT,
    IN CompanyId  INT,
    IN Prefix     VARCHAR(255)
)
BEGIN
    UPDATE smg_counter n
    SET n.TypeId = TypeId,
        n.`Current` = `Current`,
        n.ExerciceId = ExerciceId,
        n.CompanyId = CompanyId,
        n.Prefix = Prefix
    WHERE n.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_counter_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_counter_d(
    IN Id INT
)
BEGIN
    DELETE n FROM smg_counter n WHERE n.Id = Id;
END$$
DELIMITER ;

-- One counter per document kind (TypeId) and fiscal year, or per kind and company
-- for the numbers that do not depend on the year (customers, suppliers, ...).
DROP PROCEDURE IF EXISTS ps_smg_counter_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_counter_s(
    IN TypeId     INT,
    IN ExerciceId INT,
    IN CompanyId  INT
)
BEGIN
    SELECT n.Id,
           n.TypeId,
           n.`Current`,
           n.ExerciceId,
           n.CompanyId,
           n.Prefix
    FROM smg_counter n
    WHERE (TypeId IS NULL OR n.TypeId = TypeId)
      AND (ExerciceId IS NULL OR n.ExerciceId = ExerciceId)
      AND (CompanyId IS NULL OR n.CompanyId = CompanyId)
    ORDER BY n.Id;
END$$
DELIMITER ;

-- Returns a row when the number is already taken: by a document of the fiscal
-- year (ExerciceId), or by a customer, supplier, project or product reference of
-- the company (CompanyId). GetReference tries numbers until none comes back.
DROP PROCEDURE IF EXISTS ps_smg_check_number;
DELIMITER $$
CREATE PROCEDURE ps_smg_check_number(
    IN ExerciceId INT,
    IN CompanyId  INT,
    IN Number     VARCHAR(255)
)
BEGIN
    SELECT d.Number FROM smg_quotation d WHERE d.ExerciceId = ExerciceId AND d.Number = Number
    UNION ALL
    SELECT d.Number FROM smg_customer_order d WHERE d.ExerciceId = ExerciceId AND d.Number = Number
    UNION ALL
    SELECT d.Number FROM smg_good_delivery d WHERE d.ExerciceId = ExerciceId AND d.Number = Number
    UNION ALL
    SELECT d.Number FROM smg_customer_invoice d WHERE d.ExerciceId = ExerciceId AND d.Number = Number
    UNION ALL
    SELECT d.Number FROM smg_customer_have d WHERE d.ExerciceId = ExerciceId AND d.Number = Number
    UNION ALL
    SELECT d.Number FROM smg_customer_payment d WHERE d.ExerciceId = ExerciceId AND d.Number = Number
    UNION ALL
    SELECT d.Number FROM smg_customer_advance d WHERE d.ExerciceId = ExerciceId AND d.Number = Number
    UNION ALL
    SELECT d.Number FROM smg_supplier_order d WHERE d.ExerciceId = ExerciceId AND d.Number = Number
    UNION ALL
    SELECT d.Number FROM smg_good_receipt d WHERE d.ExerciceId = ExerciceId AND d.Number = Number
    UNION ALL
    SELECT d.Number FROM smg_supplier_invoice d WHERE d.ExerciceId = ExerciceId AND d.Number = Number
    UNION ALL
    SELECT d.Number FROM smg_supplier_have d WHERE d.ExerciceId = ExerciceId AND d.Number = Number
    UNION ALL
    SELECT d.Number FROM smg_supplier_payment d WHERE d.ExerciceId = ExerciceId AND d.Number = Number
    UNION ALL
    SELECT d.Number FROM smg_supplier_advance d WHERE d.ExerciceId = ExerciceId AND d.Number = Number
    UNION ALL
    SELECT d.Number FROM smg_stock_movement d WHERE d.ExerciceId = ExerciceId AND d.Number = Number
    UNION ALL
    SELECT t.Number FROM smg_customer t WHERE t.CompanyId = CompanyId AND t.Number = Number
    UNION ALL
    SELECT t.Number FROM smg_supplier t WHERE t.CompanyId = CompanyId AND t.Number = Number
    UNION ALL
    SELECT t.Number FROM smg_project t WHERE t.CompanyId = CompanyId AND t.Number = Number
    UNION ALL
    SELECT t.InternalReference FROM smg_product t WHERE t.CompanyId = CompanyId AND t.InternalReference = Number;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Audit trail (smg_audit)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_audit;
CREATE TABLE smg_audit (
    Id       INT AUTO_INCREMENT PRIMARY KEY,
    `Type`   VARCHAR(255) NULL,
    TypeId   INT NOT NULL DEFAULT 0,
    `Action` VARCHAR(255) NULL,
    Content  LONGTEXT NULL,
    `Date`   DATETIME NULL,
    UserId   INT NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_audit_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_audit_i(
    IN `Type`   VARCHAR(255),
    IN TypeId   INT,
    IN `Action` VARCHAR(255),
    IN Content  LONGTEXT,
    IN `Date`   DATETIME,
    IN UserId   INT
)
BEGIN
    INSERT INTO smg_audit (`Type`, TypeId, `Action`, Content, `Date`, UserId)
    VALUES (`Type`, TypeId, `Action`, Content, `Date`, UserId);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_audit_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_audit_u(
    IN Id       INT,
    IN `Type`   VARCHAR(255),
    IN TypeId   INT,
    IN `Action` VARCHAR(255),
    IN Content  LONGTEXT,
    IN `Date`   DATETIME,
    IN UserId   INT
)
BEGIN
    UPDATE smg_audit a
    SET a.`Type` = `Type`,
        a.TypeId = TypeId,
        a.`Action` = `Action`,
        a.Content = Content,
        a.`Date` = `Date`,
        a.UserId = UserId
    WHERE a.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_audit_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_audit_d(
    IN Id INT
)
BEGIN
    DELETE a FROM smg_audit a WHERE a.Id = Id;
END$$
DELIMITER ;

-- The audit rows of one record (Type, TypeId), the latest first, with the name of
-- the user who made each change.
DROP PROCEDURE IF EXISTS ps_smg_audit_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_audit_s(
    IN `Type` VARCHAR(255),
    IN TypeId INT
)
BEGIN
    SELECT a.Id,
           a.`Type`,
           a.TypeId,
           a.`Action`,
           a.`Date`,
           a.UserId,
           COALESCE(u.Name, u.Login) AS UserName,
           a.Content
    FROM smg_audit a
    LEFT JOIN smg_user u ON u.Id = a.UserId
    WHERE (`Type` IS NULL OR a.`Type` = `Type`)
      AND (TypeId IS NULL OR a.TypeId = TypeId)
    ORDER BY a.`Date` DESC, a.Id DESC;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Attachments of documents (smg_item_attach)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_item_attach;
CREATE TABLE smg_item_attach (
    Id         CHAR(36) NOT NULL PRIMARY KEY,
    Name       VARCHAR(255) NULL,
    Extension  VARCHAR(255) NULL,
    `Date`     DATETIME NULL,
    ItemTypeId INT NOT NULL DEFAULT 0,
    ItemId     INT NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The repository sends the Guid it made; the row's Id is selected back.
DROP PROCEDURE IF EXISTS ps_smg_item_attach_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_item_attach_i(
    IN Id         CHAR(36),
    IN Name       VARCHAR(255),
    IN Extension  VARCHAR(255),
    IN `Date`     DATETIME,
    IN ItemTypeId INT,
    IN ItemId     INT
)
BEGIN
    DECLARE v_id CHAR(36) DEFAULT COALESCE(NULLIF(Id, '00000000-0000-0000-0000-000000000000'), UUID());

    INSERT INTO smg_item_attach (Id, Name, Extension, `Date`, ItemTypeId, ItemId)
    VALUES (v_id, Name, Extension, `Date`, ItemTypeId, ItemId);
    SELECT ia.Id FROM smg_item_attach ia WHERE ia.Id = v_id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_item_attach_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_item_attach_u(
    IN Id         CHAR(36),
    IN Name       VARCHAR(255),
    IN Extension  VARCHAR(255),
    IN `Date`     DATETIME,
    IN ItemTypeId INT,
    IN ItemId     INT
)
BEGIN
    UPDATE smg_item_attach ia
    SET ia.Name = Name,
        ia.Extension = Extension,
        ia.`Date` = `Date`,
        ia.ItemTypeId = ItemTypeId,
        ia.ItemId = ItemId
    WHERE ia.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_item_attach_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_item_attach_s(
    IN itemId INT,
    IN type   INT
)
BEGIN
    SELECT ia.Id,
           ia.Name,
           ia.Extension,
           ia.`Date`,
           ia.ItemTypeId,
           ia.ItemId
    FROM smg_item_attach ia
    WHERE (itemId IS NULL OR ia.ItemId = itemId)
      AND (`type` IS NULL OR ia.ItemTypeId = `type`)
    ORDER BY ia.`Date`, ia.Name;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_item_attach_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_item_attach_d(
    IN Id CHAR(36)
)
BEGIN
    DELETE ia FROM smg_item_attach ia WHERE ia.Id = Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Projects (smg_project)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_project;
CREATE TABLE smg_project (
    Id          INT AUTO_INCREMENT PRIMARY KEY,
    Number      VARCHAR(255) NULL,
    Designation VARCHAR(255) NULL,
    Description TEXT NULL,
    `From`      DATETIME NULL,
    `To`        DATETIME NULL,
    CompanyId   INT NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_project_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_project_i(
    IN Number      VARCHAR(255),
    IN Designation VARCHAR(255),
    IN Description TEXT,
    IN `From`      DATETIME,
    IN `To`        DATETIME,
    IN CompanyId   INT
)
BEGIN
    INSERT INTO smg_project (Number, Designation, Description, `From`, `To`, CompanyId)
    VALUES (Number, Designation, Description, `From`, `To`, CompanyId);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_project_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_project_u(
    IN Id          INT,
    IN Number      VARCHAR(255),
    IN Designation VARCHAR(255),
    IN Description TEXT,
    IN `From`      DATETIME,
    IN `To`        DATETIME,
    IN CompanyId   INT
)
BEGIN
    UPDATE smg_project p
    SET p.Number = Number,
        p.Designation = Designation,
        p.Description = Description,
        p.`From` = `From`,
        p.`To` = `To`,
        p.CompanyId = CompanyId
    WHERE p.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_project_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_project_s(
    IN Id INT
)
BEGIN
    SELECT p.Id,
           p.Number,
           p.Designation,
           p.Description,
           p.`From`,
           p.`To`,
           p.CompanyId
    FROM smg_project p
    WHERE Id IS NULL OR p.Id = Id
    ORDER BY p.Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_project_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_project_d(
    IN Id INT
)
BEGIN
    DELETE p FROM smg_project p WHERE p.Id = Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Schema version (smg_database_version)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_database_version;
CREATE TABLE smg_database_version (
    Id         INT AUTO_INCREMENT PRIMARY KEY,
    Number     VARCHAR(50) NULL,
    BackupPath VARCHAR(1024) NULL,
    IsCurrent  TINYINT(1) NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- A new current version replaces the previous current one.
DROP PROCEDURE IF EXISTS ps_smg_database_version_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_database_version_i(
    IN Number     VARCHAR(50),
    IN BackupPath VARCHAR(1024),
    IN IsCurrent  TINYINT(1)
)
BEGIN
    IF IsCurrent = 1 THEN
        UPDATE smg_database_version v SET v.IsCurrent = 0 WHERE v.IsCurrent = 1;
    END IF;
    INSERT INTO smg_database_version (Number, BackupPath, IsCurrent)
    VALUES (Number, BackupPath, IsCurrent);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_database_version_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_database_version_u(
    IN Id         INT,
    IN Number     VARCHAR(50),
    IN BackupPath VARCHAR(1024),
    IN IsCurrent  TINYINT(1)
)
BEGIN
    UPDATE smg_database_version v
    SET v.Number = Number,
        v.BackupPath = BackupPath,
        v.IsCurrent = IsCurrent
    WHERE v.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_database_version_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_database_version_d(
    IN Id INT
)
BEGIN
    DELETE v FROM smg_database_version v WHERE v.Id = Id;
END$$
DELIMITER ;

-- current_version = 1: the current version (the latest one marked current).
DROP PROCEDURE IF EXISTS ps_smg_database_version_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_database_version_s(
    IN current_version TINYINT(1)
)
BEGIN
    SELECT v.Id,
           v.Number,
           v.BackupPath,
           v.IsCurrent
    FROM smg_database_version v
    WHERE current_version IS NULL OR current_version = 0 OR v.IsCurrent = 1
    ORDER BY v.IsCurrent DESC, v.Id DESC;
END$$
DELIMITER ;

-- =============================================================================
-- #10 Reference lists, warehouses, addresses and contacts
-- =============================================================================

-- -----------------------------------------------------------------------------
-- Legal statuses (smg_legal_status)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_legal_status;
CREATE TABLE smg_legal_status (
    Id   INT AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(255) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_legal_status_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_legal_status_i(
    IN Name VARCHAR(255)
)
BEGIN
    INSERT INTO smg_legal_status (Name)
    VALUES (Name);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_legal_status_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_legal_status_u(
    IN Id   INT,
    IN Name VARCHAR(255)
)
BEGIN
    UPDATE smg_legal_status l
    SET l.Name = Name
    WHERE l.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_legal_status_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_legal_status_s(
    IN Id INT
)
BEGIN
    SELECT l.Id,
           l.Name
    FROM smg_legal_status l
    WHERE Id IS NULL OR l.Id = Id
    ORDER BY l.Name, l.Id;
END$$
DELIMITER ;

-- LegalStatusRepository names no delete procedure; the DAL deletes through this one.
DROP PROCEDURE IF EXISTS ps_smg_legal_status_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_legal_status_d(
    IN Id INT
)
BEGIN
    DELETE l FROM smg_legal_status l WHERE l.Id = Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Contact titles (smg_contact_title)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_contact_title;
CREATE TABLE smg_contact_title (
    Id   INT AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(255) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_contact_title_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_contact_title_i(
    IN Name VARCHAR(255)
)
BEGIN
    INSERT INTO smg_contact_title (Name)
    VALUES (Name);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_contact_title_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_contact_title_u(
    IN Id   INT,
    IN Name VARCHAR(255)
)
BEGIN
    UPDATE smg_contact_title ct
    SET ct.Name = Name
    WHERE ct.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_contact_title_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_contact_title_s(
    IN Id INT
)
BEGIN
    SELECT ct.Id,
           ct.Name
    FROM smg_contact_title ct
    WHERE Id IS NULL OR ct.Id = Id
    ORDER BY ct.Name, ct.Id;
END$$
DELIMITER ;

-- ContactTitleRepository names no delete procedure; the DAL deletes through this one.
DROP PROCEDURE IF EXISTS ps_smg_contact_title_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_contact_title_d(
    IN Id INT
)
BEGIN
    DELETE ct FROM smg_contact_title ct WHERE ct.Id = Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Units (smg_unit)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_unit;
CREATE TABLE smg_unit (
    Id    INT AUTO_INCREMENT PRIMARY KEY,
    Name  VARCHAR(255) NULL,
    Alias VARCHAR(255) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_unit_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_unit_i(
    IN Name  VARCHAR(255),
    IN Alias VARCHAR(255)
)
BEGIN
    INSERT INTO smg_unit (Name, Alias)
    VALUES (Name, Alias);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_unit_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_unit_u(
    IN Id    INT,
    IN Name  VARCHAR(255),
    IN Alias VARCHAR(255)
)
BEGIN
    UPDATE smg_unit u
    SET u.Name = Name,
        u.Alias = Alias
    WHERE u.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_unit_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_unit_s(
    IN Id INT
)
BEGIN
    SELECT u.Id,
           u.Name,
           u.Alias
    FROM smg_unit u
    WHERE Id IS NULL OR u.Id = Id
    ORDER BY u.Name, u.Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_unit_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_unit_d(
    IN Id INT
)
BEGIN
    DELETE u FROM smg_unit u WHERE u.Id = Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Currencies (smg_currency)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_currency;
CREATE TABLE smg_currency (
    Id     INT AUTO_INCREMENT PRIMARY KEY,
    Name   VARCHAR(255) NULL,
    Code   VARCHAR(255) NULL,
    Symbol VARCHAR(255) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_currency_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_currency_i(
    IN Name   VARCHAR(255),
    IN Code   VARCHAR(255),
    IN Symbol VARCHAR(255)
)
BEGIN
    INSERT INTO smg_currency (Name, Code, Symbol)
    VALUES (Name, Code, Symbol);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_currency_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_currency_u(
    IN Id     INT,
    IN Name   VARCHAR(255),
    IN Code   VARCHAR(255),
    IN Symbol VARCHAR(255)
)
BEGIN
    UPDATE smg_currency c
    SET c.Name = Name,
        c.Code = Code,
        c.Symbol = Symbol
    WHERE c.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_currency_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_currency_s(
    IN Id INT
)
BEGIN
    SELECT c.Id,
           c.Name,
           c.Code,
           c.Symbol
    FROM smg_currency c
    WHERE Id IS NULL OR c.Id = Id
    ORDER BY c.Name, c.Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_currency_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_currency_d(
    IN Id INT
)
BEGIN
    DELETE c FROM smg_currency c WHERE c.Id = Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Banks (smg_bank)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_bank;
CREATE TABLE smg_bank (
    Id    INT AUTO_INCREMENT PRIMARY KEY,
    Name  VARCHAR(255) NULL,
    Alias VARCHAR(255) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_bank_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_bank_i(
    IN Name  VARCHAR(255),
    IN Alias VARCHAR(255)
)
BEGIN
    INSERT INTO smg_bank (Name, Alias)
    VALUES (Name, Alias);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_bank_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_bank_u(
    IN Id    INT,
    IN Name  VARCHAR(255),
    IN Alias VARCHAR(255)
)
BEGIN
    UPDATE smg_bank b
    SET b.Name = Name,
        b.Alias = Alias
    WHERE b.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_bank_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_bank_s(
    IN Id INT
)
BEGIN
    SELECT b.Id,
           b.Name,
           b.Alias
    FROM smg_bank b
    WHERE Id IS NULL OR b.Id = Id
    ORDER BY b.Name, b.Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_bank_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_bank_d(
    IN Id INT
)
BEGIN
    DELETE b FROM smg_bank b WHERE b.Id = Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Payment modes (smg_payment_mode)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_payment_mode;
CREATE TABLE smg_payment_mode (
    Id   INT AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(255) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_payment_mode_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_payment_mode_i(
    IN Name VARCHAR(255)
)
BEGIN
    INSERT INTO smg_payment_mode (Name)
    VALUES (Name);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_payment_mode_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_payment_mode_u(
    IN Id   INT,
    IN Name VARCHAR(255)
)
BEGIN
    UPDATE smg_payment_mode pm
    SET pm.Name = Name
    WHERE pm.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_payment_mode_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_payment_mode_s(
    IN Id INT
)
BEGIN
    SELECT pm.Id,
           pm.Name
    FROM smg_payment_mode pm
    WHERE Id IS NULL OR pm.Id = Id
    ORDER BY pm.Name, pm.Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_payment_mode_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_payment_mode_d(
    IN Id INT
)
BEGIN
    DELETE pm FROM smg_payment_mode pm WHERE pm.Id = Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Payment conditions and their deadlines (smg_payment_condition, smg_payment_condition_item)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_payment_condition;
CREATE TABLE smg_payment_condition (
    Id   INT AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(255) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_payment_condition_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_payment_condition_i(
    IN Name VARCHAR(255)
)
BEGIN
    INSERT INTO smg_payment_condition (Name)
    VALUES (Name);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_payment_condition_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_payment_condition_u(
    IN Id   INT,
    IN Name VARCHAR(255)
)
BEGIN
    UPDATE smg_payment_condition pc
    SET pc.Name = Name
    WHERE pc.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_payment_condition_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_payment_condition_s(
    IN Id INT
)
BEGIN
    SELECT pc.Id,
           pc.Name
    FROM smg_payment_condition pc
    WHERE Id IS NULL OR pc.Id = Id
    ORDER BY pc.Name, pc.Id;
END$$
DELIMITER ;

-- A payment condition goes with its deadlines.
DROP PROCEDURE IF EXISTS ps_smg_payment_condition_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_payment_condition_d(
    IN Id INT
)
BEGIN
    DELETE pci FROM smg_payment_condition_item pci WHERE pci.ConditionId = Id;
    DELETE pc FROM smg_payment_condition pc WHERE pc.Id = Id;
END$$
DELIMITER ;

DROP TABLE IF EXISTS smg_payment_condition_item;
CREATE TABLE smg_payment_condition_item (
    Id            INT AUTO_INCREMENT PRIMARY KEY,
    `Value`       DECIMAL(18,3) NOT NULL DEFAULT 0,
    NumberOfDays  INT NOT NULL DEFAULT 0,
    PaymentModeId INT NOT NULL DEFAULT 0,
    ConditionId   INT NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_payment_condition_item_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_payment_condition_item_i(
    IN `Value`       DECIMAL(18,3),
    IN NumberOfDays  INT,
    IN PaymentModeId INT,
    IN ConditionId   INT
)
BEGIN
    INSERT INTO smg_payment_condition_item (`Value`, NumberOfDays, PaymentModeId, ConditionId)
    VALUES (`Value`, NumberOfDays, PaymentModeId, ConditionId);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_payment_condition_item_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_payment_condition_item_u(
    IN Id            INT,
    IN `Value`       DECIMAL(18,3),
    IN NumberOfDays  INT,
    IN PaymentModeId INT,
    IN ConditionId   INT
)
BEGIN
    UPDATE smg_payment_condition_item pci
    SET pci.`Value` = `Value`,
        pci.NumberOfDays = NumberOfDays,
        pci.PaymentModeId = PaymentModeId,
        pci.ConditionId = ConditionId
    WHERE pci.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_payment_condition_item_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_payment_condition_item_d(
    IN Id INT
)
BEGIN
    DELETE pci FROM smg_payment_condition_item pci WHERE pci.Id = Id;
END$$
DELIMITER ;

-- The deadlines of a payment condition: each takes Value (a share of the amount)
-- after NumberOfDays days, paid by PaymentModeId; in the order they fall due.
DROP PROCEDURE IF EXISTS ps_smg_payment_condition_item_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_payment_condition_item_s(
    IN conditionId INT
)
BEGIN
    SELECT pci.Id,
           pci.`Value`,
           pci.NumberOfDays,
           pci.PaymentModeId,
           pci.ConditionId
    FROM smg_payment_condition_item pci
    WHERE conditionId IS NULL OR pci.ConditionId = conditionId
    ORDER BY pci.NumberOfDays, pci.Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Shipping modes (smg_shipping_mode)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_shipping_mode;
CREATE TABLE smg_shipping_mode (
    Id   INT AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(255) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_shipping_mode_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_shipping_mode_i(
    IN Name VARCHAR(255)
)
BEGIN
    INSERT INTO smg_shipping_mode (Name)
    VALUES (Name);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_shipping_mode_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_shipping_mode_u(
    IN Id   INT,
    IN Name VARCHAR(255)
)
BEGIN
    UPDATE smg_shipping_mode sm
    SET sm.Name = Name
    WHERE sm.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_shipping_mode_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_shipping_mode_s(
    IN Id INT
)
BEGIN
    SELECT sm.Id,
           sm.Name
    FROM smg_shipping_mode sm
    WHERE Id IS NULL OR sm.Id = Id
    ORDER BY sm.Name, sm.Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_shipping_mode_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_shipping_mode_d(
    IN Id INT
)
BEGIN
    DELETE sm FROM smg_shipping_mode sm WHERE sm.Id = Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Packagings (smg_packaging)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_packaging;
CREATE TABLE smg_packaging (
    Id    INT AUTO_INCREMENT PRIMARY KEY,
    Name  VARCHAR(255) NULL,
    Alias VARCHAR(255) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_packaging_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_packaging_i(
    IN Name  VARCHAR(255),
    IN Alias VARCHAR(255)
)
BEGIN
    INSERT INTO smg_packaging (Name, Alias)
    VALUES (Name, Alias);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_packaging_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_packaging_u(
    IN Id    INT,
    IN Name  VARCHAR(255),
    IN Alias VARCHAR(255)
)
BEGIN
    UPDATE smg_packaging pk
    SET pk.Name = Name,
        pk.Alias = Alias
    WHERE pk.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_packaging_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_packaging_s(
    IN Id INT
)
BEGIN
    SELECT pk.Id,
           pk.Name,
           pk.Alias
    FROM smg_packaging pk
    WHERE Id IS NULL OR pk.Id = Id
    ORDER BY pk.Name, pk.Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_packaging_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_packaging_d(
    IN Id INT
)
BEGIN
    DELETE pk FROM smg_packaging pk WHERE pk.Id = Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Other expenses (smg_other_expense)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_other_expense;
CREATE TABLE smg_other_expense (
    Id       INT AUTO_INCREMENT PRIMARY KEY,
    Name     VARCHAR(255) NULL,
    TypeId   INT NOT NULL DEFAULT 0,
    ActionId INT NOT NULL DEFAULT 0,
    TavId    INT NULL,
    `Value`  DECIMAL(18,3) NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_other_expense_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_other_expense_i(
    IN Name     VARCHAR(255),
    IN TypeId   INT,
    IN ActionId INT,
    IN TavId    INT,
    IN `Value`  DECIMAL(18,3)
)
BEGIN
    INSERT INTO smg_other_expense (Name, TypeId, ActionId, TavId, `Value`)
    VALUES (Name, TypeId, ActionId, TavId, `Value`);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_other_expense_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_other_expense_u(
    IN Id       INT,
    IN Name     VARCHAR(255),
    IN TypeId   INT,
    IN ActionId INT,
    IN TavId    INT,
    IN `Value`  DECIMAL(18,3)
)
BEGIN
    UPDATE smg_other_expense oe
    SET oe.Name = Name,
        oe.TypeId = TypeId,
        oe.ActionId = ActionId,
        oe.TavId = TavId,
        oe.`Value` = `Value`
    WHERE oe.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_other_expense_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_other_expense_s(
    IN Id INT
)
BEGIN
    SELECT oe.Id,
           oe.Name,
           oe.TypeId,
           oe.ActionId,
           oe.TavId,
           oe.`Value`
    FROM smg_other_expense oe
    WHERE Id IS NULL OR oe.Id = Id
    ORDER BY oe.Name, oe.Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_other_expense_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_other_expense_d(
    IN Id INT
)
BEGIN
    DELETE oe FROM smg_other_expense oe WHERE oe.Id = Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Other taxes (smg_other_taxe)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_other_taxe;
CREATE TABLE smg_other_taxe (
    Id      INT AUTO_INCREMENT PRIMARY KEY,
    Name    VARCHAR(255) NULL,
    TypeId  INT NOT NULL DEFAULT 0,
    `Value` DECIMAL(18,3) NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_other_taxe_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_other_taxe_i(
    IN Name    VARCHAR(255),
    IN TypeId  INT,
    IN `Value` DECIMAL(18,3)
)
BEGIN
    INSERT INTO smg_other_taxe (Name, TypeId, `Value`)
    VALUES (Name, TypeId, `Value`);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_other_taxe_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_other_taxe_u(
    IN Id      INT,
    IN Name    VARCHAR(255),
    IN TypeId  INT,
    IN `Value` DECIMAL(18,3)
)
BEGIN
    UPDATE smg_other_taxe ot
    SET ot.Name = Name,
        ot.TypeId = TypeId,
        ot.`Value` = `Value`
    WHERE ot.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_other_taxe_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_other_taxe_s(
    IN Id INT
)
BEGIN
    SELECT ot.Id,
           ot.Name,
           ot.TypeId,
           ot.`Value`
    FROM smg_other_taxe ot
    WHERE Id IS NULL OR ot.Id = Id
    ORDER BY ot.Name, ot.Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_other_taxe_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_other_taxe_d(
    IN Id INT
)
BEGIN
    DELETE ot FROM smg_other_taxe ot WHERE ot.Id = Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- VAT rates (smg_tav_tax)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_tav_tax;
CREATE TABLE smg_tav_tax (
    Id      INT AUTO_INCREMENT PRIMARY KEY,
    Name    VARCHAR(255) NULL,
    `Value` DECIMAL(18,3) NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_tav_tax_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_tav_tax_i(
    IN Name    VARCHAR(255),
    IN `Value` DECIMAL(18,3)
)
BEGIN
    INSERT INTO smg_tav_tax (Name, `Value`)
    VALUES (Name, `Value`);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_tav_tax_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_tav_tax_u(
    IN Id      INT,
    IN Name    VARCHAR(255),
    IN `Value` DECIMAL(18,3)
)
BEGIN
    UPDATE smg_tav_tax tt
    SET tt.Name = Name,
        tt.`Value` = `Value`
    WHERE tt.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_tav_tax_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_tav_tax_s(
    IN Id INT
)
BEGIN
    SELECT tt.Id,
           tt.Name,
           tt.`Value`
    FROM smg_tav_tax tt
    WHERE Id IS NULL OR tt.Id = Id
    ORDER BY tt.Value, tt.Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_tav_tax_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_tav_tax_d(
    IN Id INT
)
BEGIN
    DELETE tt FROM smg_tav_tax tt WHERE tt.Id = Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Customer and supplier families (smg_third_party_family)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_third_party_family;
CREATE TABLE smg_third_party_family (
    Id     INT AUTO_INCREMENT PRIMARY KEY,
    Name   VARCHAR(255) NULL,
    TypeId INT NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_third_party_family_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_third_party_family_i(
    IN Name   VARCHAR(255),
    IN TypeId INT
)
BEGIN
    INSERT INTO smg_third_party_family (Name, TypeId)
    VALUES (Name, TypeId);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_third_party_family_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_third_party_family_u(
    IN Id     INT,
    IN Name   VARCHAR(255),
    IN TypeId INT
)
BEGIN
    UPDATE smg_third_party_family f
    SET f.Name = Name,
        f.TypeId = TypeId
    WHERE f.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_third_party_family_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_third_party_family_d(
    IN Id INT
)
BEGIN
    DELETE f FROM smg_third_party_family f WHERE f.Id = Id;
END$$
DELIMITER ;

-- TypeId: 1 customer families, 2 supplier families, NULL all.
DROP PROCEDURE IF EXISTS ps_smg_third_party_family_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_third_party_family_s(
    IN TypeId INT
)
BEGIN
    SELECT f.Id,
           f.Name,
           f.TypeId
    FROM smg_third_party_family f
    WHERE TypeId IS NULL OR f.TypeId = TypeId
    ORDER BY f.Name, f.Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Warehouses (smg_warehouse)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_warehouse;
CREATE TABLE smg_warehouse (
    Id           INT AUTO_INCREMENT PRIMARY KEY,
    Name         VARCHAR(255) NULL,
    Responsable  VARCHAR(255) NULL,
    AddressLine1 VARCHAR(255) NULL,
    AddressLine2 VARCHAR(255) NULL,
    City         VARCHAR(255) NULL,
    Zip          VARCHAR(255) NULL,
    Country      VARCHAR(255) NULL,
    Phone        VARCHAR(255) NULL,
    Mobile       VARCHAR(255) NULL,
    Fax          VARCHAR(255) NULL,
    Email        VARCHAR(255) NULL,
    IsDefault    TINYINT(1) NOT NULL DEFAULT 0,
    CompanyId    INT NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_warehouse_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_warehouse_i(
    IN Name         VARCHAR(255),
    IN Responsable  VARCHAR(255),
    IN AddressLine1 VARCHAR(255),
    IN AddressLine2 VARCHAR(255),
    IN City         VARCHAR(255),
    IN Zip          VARCHAR(255),
    IN Country      VARCHAR(255),
    IN Phone        VARCHAR(255),
    IN Mobile       VARCHAR(255),
    IN Fax          VARCHAR(255),
    IN Email        VARCHAR(255),
    IN IsDefault    TINYINT(1),
    IN CompanyId    INT
)
BEGIN
    INSERT INTO smg_warehouse (Name, Responsable, AddressLine1, AddressLine2, City, Zip, Country, Phone, Mobile,
            Fax, Email, IsDefault, CompanyId)
    VALUES (Name, Responsable, AddressLine1, AddressLine2, City, Zip, Country, Phone, Mobile,
            Fax, Email, IsDefault, CompanyId);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_warehouse_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_warehouse_u(
    IN Id           INT,
    IN Name         VARCHAR(255),
    IN Responsable  VARCHAR(255),
    IN AddressLine1 VARCHAR(255),
    IN AddressLine2 VARCHAR(255),
    IN City         VARCHAR(255),
    IN Zip          VARCHAR(255),
    IN Country      VARCHAR(255),
    IN Phone        VARCHAR(255),
    IN Mobile       VARCHAR(255),
    IN Fax          VARCHAR(255),
    IN Email        VARCHAR(255),
    IN IsDefault    TINYINT(1),
    IN CompanyId    INT
)
BEGIN
    UPDATE smg_warehouse w
    SET w.Name = Name,
        w.Responsable = Responsable,
        w.AddressLine1 = AddressLine1,
        w.AddressLine2 = AddressLine2,
        w.City = City,
        w.Zip = Zip,
        w.Country = Country,
        w.Phone = Phone,
        w.Mobile = Mobile,
        w.Fax = Fax,
        w.Email = Email,
        w.IsDefault = IsDefault,
        w.CompanyId = CompanyId
    WHERE w.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_warehouse_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_warehouse_d(
    IN Id INT
)
BEGIN
    DELETE w FROM smg_warehouse w WHERE w.Id = Id;
END$$
DELIMITER ;

-- The warehouses of a company, the default one (IsDefault) first.
DROP PROCEDURE IF EXISTS ps_smg_warehouse_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_warehouse_s(
    IN CompanyId INT
)
BEGIN
    SELECT w.Id,
           w.Name,
           w.Responsable,
           w.AddressLine1,
           w.AddressLine2,
           w.City,
           w.Zip,
           w.Country,
           w.Phone,
           w.Mobile,
           w.Fax,
           w.Email,
           w.IsDefault,
           w.CompanyId
    FROM smg_warehouse w
    WHERE CompanyId IS NULL OR w.CompanyId = CompanyId
    ORDER BY w.IsDefault DESC, w.Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Addresses of customers and suppliers (smg_address)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_address;
CREATE TABLE smg_address (
    Id           INT AUTO_INCREMENT PRIMARY KEY,
    AdresseLine1 VARCHAR(255) NULL,
    AdresseLine2 VARCHAR(255) NULL,
    Zip          VARCHAR(255) NULL,
    City         VARCHAR(255) NULL,
    Country      VARCHAR(255) NULL,
    TypeId       INT NOT NULL DEFAULT 0,
    Phone        VARCHAR(255) NULL,
    Email        VARCHAR(255) NULL,
    CustomerId   INT NULL,
    SupplierId   INT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_address_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_address_i(
    IN AdresseLine1 VARCHAR(255),
    IN AdresseLine2 VARCHAR(255),
    IN Zip          VARCHAR(255),
    IN City         VARCHAR(255),
    IN Country      VARCHAR(255),
    IN TypeId       INT,
    IN Phone        VARCHAR(255),
    IN Email        VARCHAR(255),
    IN CustomerId   INT,
    IN SupplierId   INT
)
BEGIN
    INSERT INTO smg_address (AdresseLine1, AdresseLine2, Zip, City, Country, TypeId, Phone, Email, CustomerId,
            SupplierId)
    VALUES (AdresseLine1, AdresseLine2, Zip, City, Country, TypeId, Phone, Email, CustomerId,
            SupplierId);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_address_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_address_u(
    IN Id           INT,
    IN AdresseLine1 VARCHAR(255),
    IN AdresseLine2 VARCHAR(255),
    IN Zip          VARCHAR(255),
    IN City         VARCHAR(255),
    IN Country      VARCHAR(255),
    IN TypeId       INT,
    IN Phone        VARCHAR(255),
    IN Email        VARCHAR(255),
    IN CustomerId   INT,
    IN SupplierId   INT
)
BEGIN
    UPDATE smg_address a
    SET a.AdresseLine1 = AdresseLine1,
        a.AdresseLine2 = AdresseLine2,
        a.Zip = Zip,
        a.City = City,
        a.Country = Country,
        a.TypeId = TypeId,
        a.Phone = Phone,
        a.Email = Email,
        a.CustomerId = CustomerId,
        a.SupplierId = SupplierId
    WHERE a.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_address_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_address_d(
    IN Id INT
)
BEGIN
    DELETE a FROM smg_address a WHERE a.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_address_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_address_s(
    IN Id         INT,
    IN CustomerId INT,
    IN SupplierId INT
)
BEGIN
    SELECT a.Id,
           a.AdresseLine1,
           a.AdresseLine2,
           a.Zip,
           a.City,
           a.Country,
           a.TypeId,
           a.Phone,
           a.Email,
           a.CustomerId,
           a.SupplierId
    FROM smg_address a
    WHERE (Id IS NULL OR a.Id = Id)
      AND (CustomerId IS NULL OR a.CustomerId = CustomerId)
      AND (SupplierId IS NULL OR a.SupplierId = SupplierId)
    ORDER BY a.TypeId, a.Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Contacts of customers and suppliers (smg_contact)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_contact;
CREATE TABLE smg_contact (
    Id         INT AUTO_INCREMENT PRIMARY KEY,
    TitleId    INT NULL,
    Name       VARCHAR(255) NULL,
    `Function` VARCHAR(255) NULL,
    Mobile     VARCHAR(255) NULL,
    Email      VARCHAR(255) NULL,
    CustomerId INT NULL,
    SupplierId INT NULL,
    Fax        VARCHAR(255) NULL,
    Phone      VARCHAR(255) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_contact_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_contact_i(
    IN TitleId    INT,
    IN Name       VARCHAR(255),
    IN `Function` VARCHAR(255),
    IN Mobile     VARCHAR(255),
    IN Email      VARCHAR(255),
    IN CustomerId INT,
    IN SupplierId INT,
    IN Fax        VARCHAR(255),
    IN Phone      VARCHAR(255)
)
BEGIN
    INSERT INTO smg_contact (TitleId, Name, `Function`, Mobile, Email, CustomerId, SupplierId, Fax, Phone)
    VALUES (TitleId, Name, `Function`, Mobile, Email, CustomerId, SupplierId, Fax, Phone);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_contact_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_contact_u(
    IN Id         INT,
    IN TitleId    INT,
    IN Name       VARCHAR(255),
    IN `Function` VARCHAR(255),
    IN Mobile     VARCHAR(255),
    IN Email      VARCHAR(255),
    IN CustomerId INT,
    IN SupplierId INT,
    IN Fax        VARCHAR(255),
    IN Phone      VARCHAR(255)
)
BEGIN
    UPDATE smg_contact ct
    SET ct.TitleId = TitleId,
        ct.Name = Name,
        ct.`Function` = `Function`,
        ct.Mobile = Mobile,
        ct.Email = Email,
        ct.CustomerId = CustomerId,
        ct.SupplierId = SupplierId,
        ct.Fax = Fax,
        ct.Phone = Phone
    WHERE ct.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_contact_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_contact_d(
    IN Id INT
)
BEGIN
    DELETE ct FROM smg_contact ct WHERE ct.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_contact_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_contact_s(
    IN Id         INT,
    IN CustomerId INT,
    IN SupplierId INT
)
BEGIN
    SELECT ct.Id,
           ct.TitleId,
           ct.Name,
           ct.`Function`,
           ct.Mobile,
           ct.Email,
           ct.CustomerId,
           ct.SupplierId,
           ct.Fax,
           ct.Phone
    FROM smg_contact ct
    WHERE (Id IS NULL OR ct.Id = Id)
      AND (CustomerId IS NULL OR ct.CustomerId = CustomerId)
      AND (SupplierId IS NULL OR ct.SupplierId = SupplierId)
    ORDER BY ct.Name, ct.Id;
END$$
DELIMITER ;

-- =============================================================================
-- #11 Customers, suppliers, sales representatives and commission rules
-- =============================================================================

-- -----------------------------------------------------------------------------
-- Customers (smg_customer)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_customer;
CREATE TABLE smg_customer (
    Id                INT AUTO_INCREMENT PRIMARY KEY,
    Name              VARCHAR(255) NULL,
    Number            VARCHAR(255) NULL,
    LegalStatusId     INT NULL,
    TradeRegister     VARCHAR(255) NULL,
    TaxIdentifier     VARCHAR(255) NULL,
    CNSS              VARCHAR(255) NULL,
    Capital           DECIMAL(18,3) NOT NULL DEFAULT 0,
    BankId            INT NULL,
    Agency            VARCHAR(255) NULL,
    Account           VARCHAR(255) NULL,
    Domicile          VARCHAR(255) NULL,
    AccountingAccount VARCHAR(255) NULL,
    IsEnabled         TINYINT(1) NOT NULL DEFAULT 0,
    `Date`            DATETIME NULL,
    Phone             VARCHAR(255) NULL,
    Mobile            VARCHAR(255) NULL,
    Fax               VARCHAR(255) NULL,
    Email             VARCHAR(255) NULL,
    Observation       TEXT NULL,
    CompanyId         INT NOT NULL DEFAULT 0,
    WebSite           VARCHAR(255) NULL,
    Patent            VARCHAR(255) NULL,
    FamilyId          INT NULL,
    IsExempt          TINYINT(1) NOT NULL DEFAULT 0,
    GrantCredit       TINYINT(1) NOT NULL DEFAULT 0,
    CreditGranted     DECIMAL(18,3) NOT NULL DEFAULT 0,
    TotalDue          DECIMAL(18,3) NOT NULL DEFAULT 0,
    CreditAvailable   DECIMAL(18,3) NOT NULL DEFAULT 0,
    ICE               VARCHAR(255) NULL,
    CommercialId      INT NULL,
    `Type`            INT NULL,
    ParentId          INT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- CustomerRepository.Map sends the customer under snake_case names.
DROP PROCEDURE IF EXISTS ps_smg_customer_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_customer_i(
    IN name               VARCHAR(255),
    IN number             VARCHAR(255),
    IN legal_status_id    INT,
    IN trade_register     VARCHAR(255),
    IN taxe_identifier    VARCHAR(255),
    IN cnss               VARCHAR(255),
    IN capital            DECIMAL(18,3),
    IN bank_id            INT,
    IN agency             VARCHAR(255),
    IN account            VARCHAR(255),
    IN domicile           VARCHAR(255),
    IN accounting_account VARCHAR(255),
    IN is_enabled         TINYINT(1),
    IN `date`             DATETIME,
    IN phone              VARCHAR(255),
    IN mobile             VARCHAR(255),
    IN fax                VARCHAR(255),
    IN email              VARCHAR(255),
    IN observation        TEXT,
    IN company_id         INT,
    IN web_site           VARCHAR(255),
    IN patent             VARCHAR(255),
    IN family_id          INT,
    IN is_exempt          TINYINT(1),
    IN grant_credit       TINYINT(1),
    IN credit_granted     DECIMAL(18,3),
    IN total_due          DECIMAL(18,3),
    IN credit_available   DECIMAL(18,3),
    IN ice                VARCHAR(255),
    IN commercial_id      INT,
    IN `type`             INT,
    IN parent_id          INT
)
BEGIN
    INSERT INTO smg_customer (Name, Number, LegalStatusId, TradeRegister, TaxIdentifier, CNSS, Capital, BankId,
            Agency, Account, Domicile, AccountingAccount, IsEnabled, `Date`, Phone, Mobile,
            Fax, Email, Observation, CompanyId, WebSite, Patent, FamilyId, IsExempt,
            GrantCredit, CreditGranted, TotalDue, CreditAvailable, ICE, CommercialId, `Type`,
            ParentId)
    VALUES (name, number, legal_status_id, trade_register, taxe_identifier, cnss, capital,
            bank_id, agency, account, domicile, accounting_account, is_enabled, `date`,
            phone, mobile, fax, email, observation, company_id, web_site, patent, family_id,
            is_exempt, grant_credit, credit_granted, total_due, credit_available, ice,
            commercial_id, `type`, parent_id);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_customer_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_customer_u(
    IN id                 INT,
    IN name               VARCHAR(255),
    IN number             VARCHAR(255),
    IN legal_status_id    INT,
    IN trade_register     VARCHAR(255),
    IN taxe_identifier    VARCHAR(255),
    IN cnss               VARCHAR(255),
    IN capital            DECIMAL(18,3),
    IN bank_id            INT,
    IN agency             VARCHAR(255),
    IN account            VARCHAR(255),
    IN domicile           VARCHAR(255),
    IN accounting_account VARCHAR(255),
    IN is_enabled         TINYINT(1),
    IN `date`             DATETIME,
    IN phone              VARCHAR(255),
    IN mobile             VARCHAR(255),
    IN fax                VARCHAR(255),
    IN email              VARCHAR(255),
    IN observation        TEXT,
    IN company_id         INT,
    IN web_site           VARCHAR(255),
    IN patent             VARCHAR(255),
    IN family_id          INT,
    IN is_exempt          TINYINT(1),
    IN grant_credit       TINYINT(1),
    IN credit_granted     DECIMAL(18,3),
    IN total_due          DECIMAL(18,3),
    IN credit_available   DECIMAL(18,3),
    IN ice                VARCHAR(255),
    IN commercial_id      INT,
    IN `type`             INT,
    IN parent_id          INT
)
BEGIN
    UPDATE smg_customer c
    SET c.Name = name,
        c.Number = number,
        c.LegalStatusId = legal_status_id,
        c.TradeRegister = trade_register,
        c.TaxIdentifier = taxe_identifier,
        c.CNSS = cnss,
        c.Capital = capital,
        c.BankId = bank_id,
        c.Agency = agency,
        c.Account = account,
        c.Domicile = domicile,
        c.AccountingAccount = accounting_account,
        c.IsEnabled = is_enabled,
        c.`Date` = `date`,
        c.Phone = phone,
        c.Mobile = mobile,
        c.Fax = fax,
        c.Email = email,
        c.Observation = observation,
        c.CompanyId = company_id,
        c.WebSite = web_site,
        c.Patent = patent,
        c.FamilyId = family_id,
        c.IsExempt = is_exempt,
        c.GrantCredit = grant_credit,
        c.CreditGranted = credit_granted,
        c.TotalDue = total_due,
        c.CreditAvailable = credit_available,
        c.ICE = ice,
        c.CommercialId = commercial_id,
        c.`Type` = `type`,
        c.ParentId = parent_id
    WHERE c.Id = id;
END$$
DELIMITER ;

-- A page of customers, each row split on "id" into the customer, its legal status
-- and its parent customer; then one pagination row (Total).
-- keyword searches name, number, ICE, phones and e-mail.
DROP PROCEDURE IF EXISTS ps_smg_customer_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_customer_s(
    IN id         INT,
    IN company_id INT,
    IN keyword    VARCHAR(255),
    IN enabled    TINYINT(1),
    IN `type`     INT,
    IN parent_id  INT,
    IN `offset`   INT,
    IN size       INT
)
BEGIN
    DECLARE v_offset INT DEFAULT GREATEST(COALESCE(`offset`, 0), 0);
    DECLARE v_size INT DEFAULT COALESCE(size, 200);

    SELECT c.Id,
           c.Name,
           c.Number,
           c.LegalStatusId,
           c.TradeRegister,
           c.TaxIdentifier,
           c.CNSS,
           c.Capital,
           c.BankId,
           c.Agency,
           c.Account,
           c.Domicile,
           c.AccountingAccount,
           c.IsEnabled,
           c.`Date`,
           c.Phone,
           c.Mobile,
           c.Fax,
           c.Email,
           c.Observation,
           c.CompanyId,
           c.WebSite,
           c.Patent,
           c.FamilyId,
           c.IsExempt,
           c.GrantCredit,
           c.CreditGranted,
           c.TotalDue,
           c.CreditAvailable,
           c.ICE,
           c.CommercialId,
           c.`Type`,
           c.ParentId,
           l.Id,
           l.Name,
           pc.Id,
           pc.Name,
           pc.Number,
           pc.LegalStatusId,
           pc.TradeRegister,
           pc.TaxIdentifier,
           pc.CNSS,
           pc.Capital,
           pc.BankId,
           pc.Agency,
           pc.Account,
           pc.Domicile,
           pc.AccountingAccount,
           pc.IsEnabled,
           pc.`Date`,
           pc.Phone,
           pc.Mobile,
           pc.Fax,
           pc.Email,
           pc.Observation,
           pc.CompanyId,
           pc.WebSite,
           pc.Patent,
           pc.FamilyId,
           pc.IsExempt,
           pc.GrantCredit,
           pc.CreditGranted,
           pc.TotalDue,
           pc.CreditAvailable,
           pc.ICE,
           pc.CommercialId,
           pc.`Type`,
           pc.ParentId
    FROM smg_customer c
    LEFT JOIN smg_legal_status l ON l.Id = c.LegalStatusId
    LEFT JOIN smg_customer pc ON pc.Id = c.ParentId
    WHERE (id IS NULL OR c.Id = id)
      AND (company_id IS NULL OR c.CompanyId = company_id)
      AND (enabled IS NULL OR c.IsEnabled = enabled)
      AND (`type` IS NULL OR c.`Type` = `type`)
      AND (parent_id IS NULL OR c.ParentId = parent_id)
      AND (keyword IS NULL OR keyword = ''
           OR c.Name LIKE CONCAT('%', keyword, '%')
           OR c.Number LIKE CONCAT('%', keyword, '%')
           OR c.ICE LIKE CONCAT('%', keyword, '%')
           OR c.Phone LIKE CONCAT('%', keyword, '%')
           OR c.Mobile LIKE CONCAT('%', keyword, '%')
           OR c.Email LIKE CONCAT('%', keyword, '%'))
    ORDER BY c.Name, c.Id
    LIMIT v_size OFFSET v_offset;

    SELECT COUNT(*) AS Total
    FROM smg_customer c
    WHERE (id IS NULL OR c.Id = id)
      AND (company_id IS NULL OR c.CompanyId = company_id)
      AND (enabled IS NULL OR c.IsEnabled = enabled)
      AND (`type` IS NULL OR c.`Type` = `type`)
      AND (parent_id IS NULL OR c.ParentId = parent_id)
      AND (keyword IS NULL OR keyword = ''
           OR c.Name LIKE CONCAT('%', keyword, '%')
           OR c.Number LIKE CONCAT('%', keyword, '%')
           OR c.ICE LIKE CONCAT('%', keyword, '%')
           OR c.Phone LIKE CONCAT('%', keyword, '%')
           OR c.Mobile LIKE CONCAT('%', keyword, '%')
           OR c.Email LIKE CONCAT('%', keyword, '%'));
END$$
DELIMITER ;

-- A customer goes with its addresses and contacts.
DROP PROCEDURE IF EXISTS ps_smg_customer_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_customer_d(
    IN Id INT
)
BEGIN
    DELETE a FROM smg_address a WHERE a.CustomerId = Id;
    DELETE ct FROM smg_contact ct WHERE ct.CustomerId = Id;
    DELETE c FROM smg_customer c WHERE c.Id = Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Suppliers (smg_supplier)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_supplier;
CREATE TABLE smg_supplier (
    Id                INT AUTO_INCREMENT PRIMARY KEY,
    Number            VARCHAR(255) NULL,
    Name              VARCHAR(255) NULL,
    LegalStatusId     INT NULL,
    TradeRegister     VARCHAR(255) NULL,
    TaxIdentifier     VARCHAR(255) NULL,
    CNSS              VARCHAR(255) NULL,
    Capital           DECIMAL(18,3) NOT NULL DEFAULT 0,
    BankId            INT NULL,
    Agency            VARCHAR(255) NULL,
    Account           VARCHAR(255) NULL,
    Domicile          VARCHAR(255) NULL,
    AccountingAccount VARCHAR(255) NULL,
    IsEnabled         TINYINT(1) NOT NULL DEFAULT 0,
    `Date`            DATETIME NULL,
    Phone             VARCHAR(255) NULL,
    Mobile            VARCHAR(255) NULL,
    Fax               VARCHAR(255) NULL,
    Email             VARCHAR(255) NULL,
    Observation       TEXT NULL,
    CompanyId         INT NOT NULL DEFAULT 0,
    WebSite           VARCHAR(255) NULL,
    Patent            VARCHAR(255) NULL,
    FamilyId          INT NULL,
    ICE               VARCHAR(255) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_supplier_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_supplier_i(
    IN Number            VARCHAR(255),
    IN Name              VARCHAR(255),
    IN LegalStatusId     INT,
    IN TradeRegister     VARCHAR(255),
    IN TaxIdentifier     VARCHAR(255),
    IN CNSS              VARCHAR(255),
    IN Capital           DECIMAL(18,3),
    IN BankId            INT,
    IN Agency            VARCHAR(255),
    IN Account           VARCHAR(255),
    IN Domicile          VARCHAR(255),
    IN AccountingAccount VARCHAR(255),
    IN IsEnabled         TINYINT(1),
    IN `Date`            DATETIME,
    IN Phone             VARCHAR(255),
    IN Mobile            VARCHAR(255),
    IN Fax               VARCHAR(255),
    IN Email             VARCHAR(255),
    IN Observation       TEXT,
    IN CompanyId         INT,
    IN WebSite           VARCHAR(255),
    IN Patent            VARCHAR(255),
    IN FamilyId          INT,
    IN ICE               VARCHAR(255)
)
BEGIN
    INSERT INTO smg_supplier (Number, Name, LegalStatusId, TradeRegister, TaxIdentifier, CNSS, Capital, BankId,
            Agency, Account, Domicile, AccountingAccount, IsEnabled, `Date`, Phone, Mobile,
            Fax, Email, Observation, CompanyId, WebSite, Patent, FamilyId, ICE)
    VALUES (Number, Name, LegalStatusId, TradeRegister, TaxIdentifier, CNSS, Capital, BankId,
            Agency, Account, Domicile, AccountingAccount, IsEnabled, `Date`, Phone, Mobile,
            Fax, Email, Observation, CompanyId, WebSite, Patent, FamilyId, ICE);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_supplier_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_supplier_u(
    IN Id                INT,
    IN Number            VARCHAR(255),
    IN Name              VARCHAR(255),
    IN LegalStatusId     INT,
    IN TradeRegister     VARCHAR(255),
    IN TaxIdentifier     VARCHAR(255),
    IN CNSS              VARCHAR(255),
    IN Capital           DECIMAL(18,3),
    IN BankId            INT,
    IN Agency            VARCHAR(255),
    IN Account           VARCHAR(255),
    IN Domicile          VARCHAR(255),
    IN AccountingAccount VARCHAR(255),
    IN IsEnabled         TINYINT(1),
    IN `Date`            DATETIME,
    IN Phone             VARCHAR(255),
    IN Mobile            VARCHAR(255),
    IN Fax               VARCHAR(255),
    IN Email             VARCHAR(255),
    IN Observation       TEXT,
    IN CompanyId         INT,
    IN WebSite           VARCHAR(255),
    IN Patent            VARCHAR(255),
    IN FamilyId          INT,
    IN ICE               VARCHAR(255)
)
BEGIN
    UPDATE smg_supplier s
    SET s.Number = Number,
        s.Name = Name,
        s.LegalStatusId = LegalStatusId,
        s.TradeRegister = TradeRegister,
        s.TaxIdentifier = TaxIdentifier,
        s.CNSS = CNSS,
        s.Capital = Capital,
        s.BankId = BankId,
        s.Agency = Agency,
        s.Account = Account,
        s.Domicile = Domicile,
        s.AccountingAccount = AccountingAccount,
        s.IsEnabled = IsEnabled,
        s.`Date` = `Date`,
        s.Phone = Phone,
        s.Mobile = Mobile,
        s.Fax = Fax,
        s.Email = Email,
        s.Observation = Observation,
        s.CompanyId = CompanyId,
        s.WebSite = WebSite,
        s.Patent = Patent,
        s.FamilyId = FamilyId,
        s.ICE = ICE
    WHERE s.Id = Id;
END$$
DELIMITER ;

-- A page of suppliers, each row split on "id" into the supplier and its legal
-- status; then the total number of matching suppliers.
DROP PROCEDURE IF EXISTS ps_smg_supplier_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_supplier_s(
    IN Id        INT,
    IN CompanyId INT,
    IN Keyword   VARCHAR(255),
    IN Skip      INT,
    IN Take      INT
)
BEGIN
    DECLARE v_skip INT DEFAULT GREATEST(COALESCE(Skip, 0), 0);
    DECLARE v_take INT DEFAULT COALESCE(Take, 200);

    SELECT s.Id,
           s.Number,
           s.Name,
           s.LegalStatusId,
           s.TradeRegister,
           s.TaxIdentifier,
           s.CNSS,
           s.Capital,
           s.BankId,
           s.Agency,
           s.Account,
           s.Domicile,
           s.AccountingAccount,
           s.IsEnabled,
           s.`Date`,
           s.Phone,
           s.Mobile,
           s.Fax,
           s.Email,
           s.Observation,
           s.CompanyId,
           s.WebSite,
           s.Patent,
           s.FamilyId,
           s.ICE,
           l.Id,
           l.Name
    FROM smg_supplier s
    LEFT JOIN smg_legal_status l ON l.Id = s.LegalStatusId
    WHERE (Id IS NULL OR s.Id = Id)
      AND (CompanyId IS NULL OR s.CompanyId = CompanyId)
      AND (Keyword IS NULL OR Keyword = ''
           OR s.Name LIKE CONCAT('%', Keyword, '%')
           OR s.Number LIKE CONCAT('%', Keyword, '%')
           OR s.ICE LIKE CONCAT('%', Keyword, '%')
           OR s.Phone LIKE CONCAT('%', Keyword, '%')
           OR s.Mobile LIKE CONCAT('%', Keyword, '%')
           OR s.Email LIKE CONCAT('%', Keyword, '%'))
    ORDER BY s.Name, s.Id
    LIMIT v_take OFFSET v_skip;

    SELECT COUNT(*)
    FROM smg_supplier s
    WHERE (Id IS NULL OR s.Id = Id)
      AND (CompanyId IS NULL OR s.CompanyId = CompanyId)
      AND (Keyword IS NULL OR Keyword = ''
           OR s.Name LIKE CONCAT('%', Keyword, '%')
           OR s.Number LIKE CONCAT('%', Keyword, '%')
           OR s.ICE LIKE CONCAT('%', Keyword, '%')
           OR s.Phone LIKE CONCAT('%', Keyword, '%')
           OR s.Mobile LIKE CONCAT('%', Keyword, '%')
           OR s.Email LIKE CONCAT('%', Keyword, '%'));
END$$
DELIMITER ;

-- A supplier goes with its addresses and contacts.
DROP PROCEDURE IF EXISTS ps_smg_supplier_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_supplier_d(
    IN Id INT
)
BEGIN
    DELETE a FROM smg_address a WHERE a.SupplierId = Id;
    DELETE ct FROM smg_contact ct WHERE ct.SupplierId = Id;
    DELETE s FROM smg_supplier s WHERE s.Id = Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Sales representatives (smg_commercial)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_commercial;
CREATE TABLE smg_commercial (
    Id           INT AUTO_INCREMENT PRIMARY KEY,
    Name         VARCHAR(255) NULL,
    Phone        VARCHAR(255) NULL,
    Mobile       VARCHAR(255) NULL,
    Fax          VARCHAR(255) NULL,
    Email        VARCHAR(255) NULL,
    Observation  TEXT NULL,
    CompanyId    INT NOT NULL DEFAULT 0,
    AdresseLine1 VARCHAR(255) NULL,
    AdresseLine2 VARCHAR(255) NULL,
    Zip          VARCHAR(255) NULL,
    City         VARCHAR(255) NULL,
    Country      VARCHAR(255) NULL,
    CommissionId INT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_commercial_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_commercial_i(
    IN Name         VARCHAR(255),
    IN Phone        VARCHAR(255),
    IN Mobile       VARCHAR(255),
    IN Fax          VARCHAR(255),
    IN Email        VARCHAR(255),
    IN Observation  TEXT,
    IN CompanyId    INT,
    IN AdresseLine1 VARCHAR(255),
    IN AdresseLine2 VARCHAR(255),
    IN Zip          VARCHAR(255),
    IN City         VARCHAR(255),
    IN Country      VARCHAR(255),
    IN CommissionId INT
)
BEGIN
    INSERT INTO smg_commercial (Name, Phone, Mobile, Fax, Email, Observation, CompanyId, AdresseLine1,
            AdresseLine2, Zip, City, Country, CommissionId)
    VALUES (Name, Phone, Mobile, Fax, Email, Observation, CompanyId, AdresseLine1,
            AdresseLine2, Zip, City, Country, CommissionId);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_commercial_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_commercial_u(
    IN Id           INT,
    IN Name         VARCHAR(255),
    IN Phone        VARCHAR(255),
    IN Mobile       VARCHAR(255),
    IN Fax          VARCHAR(255),
    IN Email        VARCHAR(255),
    IN Observation  TEXT,
    IN CompanyId    INT,
    IN AdresseLine1 VARCHAR(255),
    IN AdresseLine2 VARCHAR(255),
    IN Zip          VARCHAR(255),
    IN City         VARCHAR(255),
    IN Country      VARCHAR(255),
    IN CommissionId INT
)
BEGIN
    UPDATE smg_commercial cm
    SET cm.Name = Name,
        cm.Phone = Phone,
        cm.Mobile = Mobile,
        cm.Fax = Fax,
        cm.Email = Email,
        cm.Observation = Observation,
        cm.CompanyId = CompanyId,
        cm.AdresseLine1 = AdresseLine1,
        cm.AdresseLine2 = AdresseLine2,
        cm.Zip = Zip,
        cm.City = City,
        cm.Country = Country,
        cm.CommissionId = CommissionId
    WHERE cm.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_commercial_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_commercial_d(
    IN Id INT
)
BEGIN
    DELETE cm FROM smg_commercial cm WHERE cm.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_commercial_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_commercial_s(
    IN Id        INT,
    IN CompanyId INT
)
BEGIN
    SELECT cm.Id,
           cm.Name,
           cm.Phone,
           cm.Mobile,
           cm.Fax,
           cm.Email,
           cm.Observation,
           cm.CompanyId,
           cm.AdresseLine1,
           cm.AdresseLine2,
           cm.Zip,
           cm.City,
           cm.Country,
           cm.CommissionId
    FROM smg_commercial cm
    WHERE (Id IS NULL OR cm.Id = Id)
      AND (CompanyId IS NULL OR cm.CompanyId = CompanyId)
    ORDER BY cm.Name, cm.Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Commission schemes and their tiers (smg_trade_commission, smg_trade_commission_item)
-- -----------------------------------------------------------------------------
DROP TABLE IF EXISTS smg_trade_commission;
CREATE TABLE smg_trade_commission (
    Id          INT AUTO_INCREMENT PRIMARY KEY,
    Name        VARCHAR(255) NULL,
    TypeId      INT NOT NULL DEFAULT 0,
    ItemId      INT NOT NULL DEFAULT 0,
    BaseId      INT NOT NULL DEFAULT 0,
    StartDate   DATETIME NULL,
    EndDate     DATETIME NULL,
    IsActivated TINYINT(1) NOT NULL DEFAULT 0,
    CompanyId   INT NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_trade_commission_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_trade_commission_i(
    IN Name        VARCHAR(255),
    IN TypeId      INT,
    IN ItemId      INT,
    IN BaseId      INT,
    IN StartDate   DATETIME,
    IN EndDate     DATETIME,
    IN IsActivated TINYINT(1),
    IN CompanyId   INT
)
BEGIN
    INSERT INTO smg_trade_commission (Name, TypeId, ItemId, BaseId, StartDate, EndDate, IsActivated, CompanyId)
    VALUES (Name, TypeId, ItemId, BaseId, StartDate, EndDate, IsActivated, CompanyId);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_trade_commission_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_trade_commission_u(
    IN Id          INT,
    IN Name        VARCHAR(255),
    IN TypeId      INT,
    IN ItemId      INT,
    IN BaseId      INT,
    IN StartDate   DATETIME,
    IN EndDate     DATETIME,
    IN IsActivated TINYINT(1),
    IN CompanyId   INT
)
BEGIN
    UPDATE smg_trade_commission tc
    SET tc.Name = Name,
        tc.TypeId = TypeId,
        tc.ItemId = ItemId,
        tc.BaseId = BaseId,
        tc.StartDate = StartDate,
        tc.EndDate = EndDate,
        tc.IsActivated = IsActivated,
        tc.CompanyId = CompanyId
    WHERE tc.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_trade_commission_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_trade_commission_s(
    IN CompanyId INT,
    IN Id        INT
)
BEGIN
    SELECT tc.Id,
           tc.Name,
           tc.TypeId,
           tc.ItemId,
           tc.BaseId,
           tc.StartDate,
           tc.EndDate,
           tc.IsActivated,
           tc.CompanyId
    FROM smg_trade_commission tc
    WHERE (Id IS NULL OR tc.Id = Id)
      AND (CompanyId IS NULL OR tc.CompanyId = CompanyId)
    ORDER BY tc.Name, tc.Id;
END$$
DELIMITER ;

-- A commission scheme goes with its tiers.
DROP PROCEDURE IF EXISTS ps_smg_trade_commission_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_trade_commission_d(
    IN Id INT
)
BEGIN
    DELETE tci FROM smg_trade_commission_item tci WHERE tci.CommissionId = Id;
    DELETE tc FROM smg_trade_commission tc WHERE tc.Id = Id;
END$$
DELIMITER ;

DROP TABLE IF EXISTS smg_trade_commission_item;
CREATE TABLE smg_trade_commission_item (
    Id           INT AUTO_INCREMENT PRIMARY KEY,
    `Until`      DECIMAL(18,3) NOT NULL DEFAULT 0,
    `Value`      DECIMAL(18,3) NOT NULL DEFAULT 0,
    CommissionId INT NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smg_trade_commission_item_i;
DELIMITER $$
CREATE PROCEDURE ps_smg_trade_commission_item_i(
    IN `Until`      DECIMAL(18,3),
    IN `Value`      DECIMAL(18,3),
    IN CommissionId INT
)
BEGIN
    INSERT INTO smg_trade_commission_item (`Until`, `Value`, CommissionId)
    VALUES (`Until`, `Value`, CommissionId);
    SELECT LAST_INSERT_ID();
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_trade_commission_item_u;
DELIMITER $$
CREATE PROCEDURE ps_smg_trade_commission_item_u(
    IN Id           INT,
    IN `Until`      DECIMAL(18,3),
    IN `Value`      DECIMAL(18,3),
    IN CommissionId INT
)
BEGIN
    UPDATE smg_trade_commission_item tci
    SET tci.`Until` = `Until`,
        tci.`Value` = `Value`,
        tci.CommissionId = CommissionId
    WHERE tci.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smg_trade_commission_item_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_trade_commission_item_d(
    IN Id INT
)
BEGIN
    DELETE tci FROM smg_trade_commission_item tci WHERE tci.Id = Id;
END$$
DELIMITER ;

-- The tiers of a scheme: Value percent on the part of the amount up to Until.
DROP PROCEDURE IF EXISTS ps_smg_trade_commission_item_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_trade_commission_item_s(
    IN CommissionId INT
)
BEGIN
    SELECT tci.Id,
           tci.`Until`,
           tci.`Value`,
           tci.CommissionId
    FROM smg_trade_commission_item tci
    WHERE CommissionId IS NULL OR tci.CommissionId = CommissionId
    ORDER BY tci.`Until`, tci.Id;
END$$
DELIMITER ;

-- -----------------------------------------------------------------------------
-- Commission of a sales representative (ps_calculated_commercial_commission[_details])
-- -----------------------------------------------------------------------------
-- The amounts a sales representative's commission is computed on, one row.
-- On sales (IsPayment = 0): his validated customer invoices dated in the period
-- (without tax, with tax, advances paid on them, validated credit notes on them).
-- On payments (IsPayment = 1): his validated invoices that received payments in
-- the period; a settled invoice (Status) counts in full, an invoice still open
-- counts by the amount received in the period (AdvancePayment).
DROP PROCEDURE IF EXISTS ps_calculated_commercial_commission;
DELIMITER $$
CREATE PROCEDURE ps_calculated_commercial_commission(
    IN CommercialId INT,
    IN StartDate    DATETIME,
    IN EndDate      DATETIME,
    IN IsPayment    TINYINT(1)
)
BEGIN
    SELECT COALESCE(SUM(CASE WHEN IsPayment = 1 AND x.Status = 0 THEN x.AdvancePayment
                             WHEN IsPayment = 1 THEN 0
                             ELSE x.AdvancePayment END), 0) AS AdvancePayment,
           COALESCE(SUM(CASE WHEN IsPayment = 1 AND x.Status = 0 THEN 0 ELSE x.WithoutTaxAmount END), 0) AS WithoutTaxAmount,
           COALESCE(SUM(CASE WHEN IsPayment = 1 AND x.Status = 0 THEN 0 ELSE x.TTC END), 0) AS TTC,
           COALESCE(SUM(CASE WHEN IsPayment = 1 AND x.Status = 0 THEN 0 ELSE x.HaveWithoutTaxAmount END), 0) AS HaveWithoutTaxAmount
    FROM (SELECT i.Id,
                   i.Number,
                   i.`Date`,
                   cu.Name AS Customer,
                   i.Status,
                   i.WithoutTaxAmount,
                   i.TTC,
                   CASE WHEN IsPayment = 1 THEN pay.Amount ELSE i.AdvancePayment END AS AdvancePayment,
                   COALESCE(hv.WithoutTaxAmount, 0) AS HaveWithoutTaxAmount
            FROM smg_customer_invoice i
            LEFT JOIN smg_customer cu ON cu.Id = i.CustomerId
            LEFT JOIN (SELECT h.InvoiceId, SUM(h.WithoutTaxAmount) AS WithoutTaxAmount
                       FROM smg_customer_have h
                       WHERE h.IsValidated = 1
                       GROUP BY h.InvoiceId) hv ON hv.InvoiceId = i.Id
            LEFT JOIN (SELECT pi.ItemId, SUM(pi.Amount) AS Amount
                       FROM smg_payment_item pi
                       JOIN smg_customer_payment p ON p.Id = pi.PaymentId
                       WHERE pi.ItemTypeId = 8
                         AND p.Unpaid = 0
                         AND (StartDate IS NULL OR p.`Date` >= DATE(StartDate))
                         AND (EndDate IS NULL OR p.`Date` < DATE(EndDate) + INTERVAL 1 DAY)
                       GROUP BY pi.ItemId) pay ON pay.ItemId = i.Id
            WHERE i.CommercialId = CommercialId
              AND i.IsValidated = 1
              AND ((IsPayment = 1 AND pay.ItemId IS NOT NULL)
                   OR (COALESCE(IsPayment, 0) = 0
                       AND (StartDate IS NULL OR i.`Date` >= DATE(StartDate))
                       AND (EndDate IS NULL OR i.`Date` < DATE(EndDate) + INTERVAL 1 DAY)))) x;
END$$
DELIMITER ;

-- The invoices behind ps_calculated_commercial_commission, one row each (Status:
-- the invoice is settled; AdvancePayment: advances, or on payments the amount
-- received in the period).
DROP PROCEDURE IF EXISTS ps_calculated_commercial_commission_details;
DELIMITER $$
CREATE PROCEDURE ps_calculated_commercial_commission_details(
    IN CommercialId INT,
    IN StartDate    DATETIME,
    IN EndDate      DATETIME,
    IN IsPayment    TINYINT(1)
)
BEGIN
    SELECT x.Number,
           x.`Date`,
           x.Customer,
           x.AdvancePayment,
           x.WithoutTaxAmount,
           x.TTC,
           x.HaveWithoutTaxAmount,
           x.Status
    FROM (SELECT i.Id,
                   i.Number,
                   i.`Date`,
                   cu.Name AS Customer,
                   i.Status,
                   i.WithoutTaxAmount,
                   i.TTC,
                   CASE WHEN IsPayment = 1 THEN pay.Amount ELSE i.AdvancePayment END AS AdvancePayment,
                   COALESCE(hv.WithoutTaxAmount, 0) AS HaveWithoutTaxAmount
            FROM smg_customer_invoice i
            LEFT JOIN smg_customer cu ON cu.Id = i.CustomerId
            LEFT JOIN (SELECT h.InvoiceId, SUM(h.WithoutTaxAmount) AS WithoutTaxAmount
                       FROM smg_customer_have h
                       WHERE h.IsValidated = 1
                       GROUP BY h.InvoiceId) hv ON hv.InvoiceId = i.Id
            LEFT JOIN (SELECT pi.ItemId, SUM(pi.Amount) AS Amount
                       FROM smg_payment_item pi
                       JOIN smg_customer_payment p ON p.Id = pi.PaymentId
                       WHERE pi.ItemTypeId = 8
                         AND p.Unpaid = 0
                         AND (StartDate IS NULL OR p.`Date` >= DATE(StartDate))
                         AND (EndDate IS NULL OR p.`Date` < DATE(EndDate) + INTERVAL 1 DAY)
                       GROUP BY pi.ItemId) pay ON pay.ItemId = i.Id
            WHERE i.CommercialId = CommercialId
              AND i.IsValidated = 1
              AND ((IsPayment = 1 AND pay.ItemId IS NOT NULL)
                   OR (COALESCE(IsPayment, 0) = 0
                       AND (StartDate IS NULL OR i.`Date` >= DATE(StartDate))
                       AND (EndDate IS NULL OR i.`Date` < DATE(EndDate) + INTERVAL 1 DAY)))) x
    ORDER BY x.`Date`, x.Number;
END$$
DELIMITER ;

-- =============================================================================
-- Database version
-- The schema version the program's "Version" setting expects.
-- =============================================================================
INSERT INTO smg_database_version (Number, BackupPath, IsCurrent) VALUES ('1.0.0', NULL, 1);
