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
-- Company folders, fiscal years, users and rights, numbering, audit,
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

-- Two callers: GetAsync sends Id = the fiscal year's id;
-- GetAllByCompanyAsync sends CompanyId together with Current (NULL: every year), and gets
-- that company's current (or past) fiscal years, the latest first.
DROP PROCEDURE IF EXISTS ps_smg_company_exercice_s;
DELIMITER $$
CREATE PROCEDURE ps_smg_company_exercice_s(
    IN Id        INT,
    IN CompanyId INT,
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
    WHERE (Id IS NULL OR e.Id = Id) AND (CompanyId IS NULL OR e.CompanyId = CompanyId)
      AND (`Current` IS NULL OR e.IsCurrent = `Current`)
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

-- The screens whose rights the program checks (AppViewModel.CanOpen and the screens'
-- GetFeatureRight calls), by the names it checks them by; UserList and CompanyCard are
-- for administrators only, who hold every right.
INSERT INTO smg_feature (Name, Designation) VALUES
    ('Sales', 'Pièces clients'), ('CustomersList', 'Liste des clients'), ('Customer', 'Nouveau client'),
    ('Quotation', 'Devis'), ('CustomerOrder', 'Commande client'), ('GoodDelivery', 'Bon de livraison'),
    ('CustomerInvoice', 'Facture client'), ('CustomerHave', 'Avoir client'), ('CustomerAdvance', 'Avances clients'),
    ('CustomerPayment', 'Règlements clients'), ('Purchases', 'Pièces fournisseurs'), ('SuppliersList', 'Liste des fournisseurs'),
    ('Supplier', 'Nouveau fournisseur'), ('SupplierOrder', 'Commande fournisseur'), ('GoodReceipt', 'Bon de réception'),
    ('SupplierInvoice', 'Facture fournisseur'), ('SupplierHave', 'Avoir fournisseur'), ('SupplierAdvance', 'Avances fournisseurs'),
    ('SupplierPayment', 'Règlements fournisseurs'), ('ProductsList', 'Liste des produits'), ('Product', 'Nouveau produit'),
    ('ProductsFamiliesList', 'Familles de produits'), ('StockMovement', 'Mouvements de stock'), ('StockRegularization', 'Régularisation de stock'),
    ('Warehouses', 'Entrepôts'), ('CommercialsList', 'Commerciaux'), ('TradeCommissionList', 'Barèmes commissions'),
    ('TradeCommissionState', 'Commissions'), ('SalesState', 'État des ventes'), ('InvoiceState', 'État des factures'),
    ('OrderState', 'État des commandes'), ('PaymentState', 'État des règlements'), ('SituationState', 'Situation'),
    ('ProductMarginState', 'Marges produits'), ('ThirdPartyFamily', 'Familles de tiers'), ('UnitList', 'Unités'),
    ('TavTaxList', 'TVA'), ('OtherTaxe', 'Autres taxes'), ('OtherExpenseList', 'Autres frais'),
    ('PackagingList', 'Emballages'), ('ConditionList', 'Conditions de paiement'), ('PaymentModesList', 'Modes de paiement'),
    ('ShippingModesList', 'Modes de livraison'), ('BanksList', 'Banques'), ('LegalStatusList', 'Statuts juridiques'),
    ('NewExercice', 'Nouvel exercice'), ('OpenExercice', 'Ouvrir un exercice'), ('GlobalSetting', 'Paramètres généraux'),
    ('User', 'Nouvel utilisateur'), ('Password', 'Mot de passe'), ('BackUp', 'Sauvegarder'),
    ('Restore', 'Restaurer'), ('About', 'À propos');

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
-- Reference lists, warehouses, addresses and contacts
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
-- The legal form is used by a third party or a folder: not deleted (the list screen says it is linked).
DROP PROCEDURE IF EXISTS ps_smg_legal_status_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_legal_status_d(
    IN Id INT
)
BEGIN
    IF EXISTS (SELECT 1 FROM smg_customer t WHERE t.LegalStatusId = Id)
       OR EXISTS (SELECT 1 FROM smg_supplier t WHERE t.LegalStatusId = Id)
       OR EXISTS (SELECT 1 FROM smg_company t WHERE t.LegalStatusId = Id) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The legal form is used by a third party or a folder';
    END IF;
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

-- The unit is used by a product: not deleted (the list screen says it is linked).
DROP PROCEDURE IF EXISTS ps_smg_unit_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_unit_d(
    IN Id INT
)
BEGIN
    IF EXISTS (SELECT 1 FROM smg_product t WHERE t.UnitId = Id) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The unit is used by a product';
    END IF;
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

-- The bank is used by a third party or a folder: not deleted (the list screen says it is linked).
DROP PROCEDURE IF EXISTS ps_smg_bank_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_bank_d(
    IN Id INT
)
BEGIN
    IF EXISTS (SELECT 1 FROM smg_customer t WHERE t.BankId = Id)
       OR EXISTS (SELECT 1 FROM smg_supplier t WHERE t.BankId = Id)
       OR EXISTS (SELECT 1 FROM smg_company t WHERE t.BankId = Id) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The bank is used by a third party or a folder';
    END IF;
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

-- The payment mode is used by an advance, a payment or a payment condition: not deleted (the list screen says it is linked).
DROP PROCEDURE IF EXISTS ps_smg_payment_mode_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_payment_mode_d(
    IN Id INT
)
BEGIN
    IF EXISTS (SELECT 1 FROM smg_customer_advance t WHERE t.PaymentModeId = Id)
       OR EXISTS (SELECT 1 FROM smg_customer_payment t WHERE t.PaymentModeId = Id)
       OR EXISTS (SELECT 1 FROM smg_supplier_advance t WHERE t.PaymentModeId = Id)
       OR EXISTS (SELECT 1 FROM smg_supplier_payment t WHERE t.PaymentModeId = Id)
       OR EXISTS (SELECT 1 FROM smg_payment_condition_item t WHERE t.PaymentModeId = Id) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The payment mode is used by a document or a payment condition';
    END IF;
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

-- The shipping mode is used by a document: not deleted (the list screen says it is linked).
DROP PROCEDURE IF EXISTS ps_smg_shipping_mode_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_shipping_mode_d(
    IN Id INT
)
BEGIN
    IF EXISTS (SELECT 1 FROM smg_quotation t WHERE t.ShippingModeId = Id)
       OR EXISTS (SELECT 1 FROM smg_customer_order t WHERE t.ShippingModeId = Id)
       OR EXISTS (SELECT 1 FROM smg_good_delivery t WHERE t.ShippingModeId = Id)
       OR EXISTS (SELECT 1 FROM smg_customer_invoice t WHERE t.ShippingModeId = Id)
       OR EXISTS (SELECT 1 FROM smg_supplier_order t WHERE t.ShippingModeId = Id)
       OR EXISTS (SELECT 1 FROM smg_good_receipt t WHERE t.ShippingModeId = Id)
       OR EXISTS (SELECT 1 FROM smg_supplier_invoice t WHERE t.ShippingModeId = Id) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The shipping mode is used by a document';
    END IF;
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

-- The packaging is used by a product: not deleted (the list screen says it is linked).
DROP PROCEDURE IF EXISTS ps_smg_packaging_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_packaging_d(
    IN Id INT
)
BEGIN
    IF EXISTS (SELECT 1 FROM smg_product t WHERE t.PackagingId = Id) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The packaging is used by a product';
    END IF;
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

-- The expense is used by an invoice: not deleted (the list screen says it is linked).
DROP PROCEDURE IF EXISTS ps_smg_other_expense_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_other_expense_d(
    IN Id INT
)
BEGIN
    IF EXISTS (SELECT 1 FROM smg_customer_invoice_other_expense t WHERE t.OtherId = Id) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The expense is used by an invoice';
    END IF;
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

-- The tax is used by an invoice: not deleted (the list screen says it is linked).
DROP PROCEDURE IF EXISTS ps_smg_other_taxe_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_other_taxe_d(
    IN Id INT
)
BEGIN
    IF EXISTS (SELECT 1 FROM smg_customer_invoice_other_taxe t WHERE t.TaxeId = Id)
       OR EXISTS (SELECT 1 FROM smg_supplier_invoice_other_taxe t WHERE t.TaxeId = Id) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The tax is used by an invoice';
    END IF;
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

-- The VAT rate is used by a product: not deleted (the list screen says it is linked).
DROP PROCEDURE IF EXISTS ps_smg_tav_tax_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_tav_tax_d(
    IN Id INT
)
BEGIN
    IF EXISTS (SELECT 1 FROM smg_product t WHERE t.TavTaxId = Id) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The VAT rate is used by a product';
    END IF;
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

-- The family is used by a customer or a supplier: not deleted (the list screen says it is linked).
DROP PROCEDURE IF EXISTS ps_smg_third_party_family_d;
DELIMITER $$
CREATE PROCEDURE ps_smg_third_party_family_d(
    IN Id INT
)
BEGIN
    IF EXISTS (SELECT 1 FROM smg_customer t WHERE t.FamilyId = Id)
       OR EXISTS (SELECT 1 FROM smg_supplier t WHERE t.FamilyId = Id) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The family is used by a customer or a supplier';
    END IF;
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
-- Customers, suppliers, sales representatives and commission rules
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
    ParentId          INT NULL,
    -- The service reports a duplicate number by the word "unique" in the error, hence the key's name.
    UNIQUE KEY `unique_smg_customer_number` (CompanyId, Number)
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
-- keyword searches name, number, ICE, phones and e-mail; a name equal to it comes first.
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
    ORDER BY (c.Name = keyword) DESC, c.Name, c.Id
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
    ICE               VARCHAR(255) NULL,
    -- As for customers: the key's name carries the word the service looks for.
    UNIQUE KEY `unique_smg_supplier_number` (CompanyId, Number)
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
-- On payments (IsPayment = 1): his validated invoices that received a payment or
-- an advance in the period; a settled invoice (Status) counts in full, an invoice
-- still open counts by the advances received on it in the period (AdvancePayment).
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
                   CASE WHEN IsPayment = 1 THEN COALESCE(adv.Amount, 0) ELSE i.AdvancePayment END AS AdvancePayment,
                   COALESCE(hv.WithoutTaxAmount, 0) AS HaveWithoutTaxAmount
            FROM smg_customer_invoice i
            LEFT JOIN smg_customer cu ON cu.Id = i.CustomerId
            LEFT JOIN (SELECT h.InvoiceId, SUM(h.WithoutTaxAmount) AS WithoutTaxAmount
                       FROM smg_customer_have h
                       WHERE h.IsValidated = 1
                       GROUP BY h.InvoiceId) hv ON hv.InvoiceId = i.Id
            LEFT JOIN (SELECT pi.ItemId
                       FROM smg_payment_item pi
                       JOIN smg_customer_payment p ON p.Id = pi.PaymentId
                       WHERE pi.ItemTypeId = 8
                         AND p.Unpaid = 0
                         AND (StartDate IS NULL OR p.`Date` >= DATE(StartDate))
                         AND (EndDate IS NULL OR p.`Date` < DATE(EndDate) + INTERVAL 1 DAY)
                       GROUP BY pi.ItemId) pay ON pay.ItemId = i.Id
            LEFT JOIN (SELECT a.InvoiceId, SUM(a.`Value`) AS Amount
                       FROM smg_customer_advance a
                       WHERE (StartDate IS NULL OR a.`Date` >= DATE(StartDate))
                         AND (EndDate IS NULL OR a.`Date` < DATE(EndDate) + INTERVAL 1 DAY)
                       GROUP BY a.InvoiceId) adv ON adv.InvoiceId = i.Id
            WHERE i.CommercialId = CommercialId
              AND i.IsValidated = 1
              AND ((IsPayment = 1 AND (pay.ItemId IS NOT NULL OR adv.InvoiceId IS NOT NULL))
                   OR (COALESCE(IsPayment, 0) = 0
                       AND (StartDate IS NULL OR i.`Date` >= DATE(StartDate))
                       AND (EndDate IS NULL OR i.`Date` < DATE(EndDate) + INTERVAL 1 DAY)))) x;
END$$
DELIMITER ;

-- The invoices behind ps_calculated_commercial_commission, one row each (Status:
-- the invoice is settled; AdvancePayment: advances, or on payments the advances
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
                   CASE WHEN IsPayment = 1 THEN COALESCE(adv.Amount, 0) ELSE i.AdvancePayment END AS AdvancePayment,
                   COALESCE(hv.WithoutTaxAmount, 0) AS HaveWithoutTaxAmount
            FROM smg_customer_invoice i
            LEFT JOIN smg_customer cu ON cu.Id = i.CustomerId
            LEFT JOIN (SELECT h.InvoiceId, SUM(h.WithoutTaxAmount) AS WithoutTaxAmount
                       FROM smg_customer_have h
                       WHERE h.IsValidated = 1
                       GROUP BY h.InvoiceId) hv ON hv.InvoiceId = i.Id
            LEFT JOIN (SELECT pi.ItemId
                       FROM smg_payment_item pi
                       JOIN smg_customer_payment p ON p.Id = pi.PaymentId
                       WHERE pi.ItemTypeId = 8
                         AND p.Unpaid = 0
                         AND (StartDate IS NULL OR p.`Date` >= DATE(StartDate))
                         AND (EndDate IS NULL OR p.`Date` < DATE(EndDate) + INTERVAL 1 DAY)
                       GROUP BY pi.ItemId) pay ON pay.ItemId = i.Id
            LEFT JOIN (SELECT a.InvoiceId, SUM(a.`Value`) AS Amount
                       FROM smg_customer_advance a
                       WHERE (StartDate IS NULL OR a.`Date` >= DATE(StartDate))
                         AND (EndDate IS NULL OR a.`Date` < DATE(EndDate) + INTERVAL 1 DAY)
                       GROUP BY a.InvoiceId) adv ON adv.InvoiceId = i.Id
            WHERE i.CommercialId = CommercialId
              AND i.IsValidated = 1
              AND ((IsPayment = 1 AND (pay.ItemId IS NOT NULL OR adv.InvoiceId IS NOT NULL))
                   OR (COALESCE(IsPayment, 0) = 0
                       AND (StartDate IS NULL OR i.`Date` >= DATE(StartDate))
                       AND (EndDate IS NULL OR i.`Date` < DATE(EndDate) + INTERVAL 1 DAY)))) x
    ORDER BY x.`Date`, x.Number;
END$$
DELIMITER ;

-- ====================================================================================================
-- Products: families, products, prices, suppliers, warehouses, attachments
-- Products with their family (tree by ParentId), prices by quantity and third party, supplier references,
-- stock per warehouse and attached files. Stock and weighted average cost (Cmup) are kept by the service
-- from the stock movements; the procedures store and return them.
-- ====================================================================================================

DROP TABLE IF EXISTS `smg_product_family`;
CREATE TABLE `smg_product_family` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Name` VARCHAR(255) NULL,
    `ParentId` INT NULL,
    `CompanyId` INT NULL,
    `StockTracking` TINYINT(1) NULL,
    `Warranty` INT NULL,
    KEY `IX_smg_product_family_ParentId` (`ParentId`),
    KEY `IX_smg_product_family_CompanyId` (`CompanyId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `smg_product`;
CREATE TABLE `smg_product` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `InternalReference` VARCHAR(255) NULL,
    `FamilyId` INT NULL,
    `TavTaxId` INT NULL,
    `Designation` VARCHAR(255) NULL,
    `Type` VARCHAR(255) NULL,
    `BuyingPrice` DECIMAL(18,3) NULL,
    `WithoutTaxPrice` DECIMAL(18,3) NULL,
    `Price` DECIMAL(18,3) NULL,
    `Cmup` DECIMAL(18,3) NULL,
    `LogisticsPrice` DECIMAL(18,3) NULL,
    `Margin` DECIMAL(18,3) NULL,
    `Stock` DECIMAL(18,3) NULL,
    `Min` DECIMAL(18,3) NULL,
    `Max` DECIMAL(18,3) NULL,
    `Image` LONGTEXT NULL,
    `Observation` TEXT NULL,
    `Warranty` VARCHAR(255) NULL,
    `BarCode` VARCHAR(255) NULL,
    `Other` TEXT NULL,
    `Date` DATETIME NULL,
    `LastUpdate` DATETIME NULL,
    `UserId` INT NULL,
    `HasStockManagement` TINYINT(1) NULL,
    `IsEnabled` TINYINT(1) NULL,
    `IsPublished` TINYINT(1) NULL,
    `IsMargin` TINYINT(1) NULL,
    `IsWithoutTax` TINYINT(1) NULL,
    `IsTTC` TINYINT(1) NULL,
    `PackagingId` INT NULL,
    `QuantityPerUnit` INT NULL,
    `UnitId` INT NULL,
    `CompanyId` INT NULL,
    `Capacity` DECIMAL(18,3) NULL,
    `Volume` DECIMAL(18,3) NULL,
    `Power` DECIMAL(18,3) NULL,
    `Debit` DECIMAL(18,3) NULL,
    `Temperature` DECIMAL(18,3) NULL,
    `Speed` DECIMAL(18,3) NULL,
    `NetWeight` DECIMAL(18,3) NULL,
    `GrossWeight` DECIMAL(18,3) NULL,
    `Length` DECIMAL(18,3) NULL,
    `Width` DECIMAL(18,3) NULL,
    `Height` DECIMAL(18,3) NULL,
    `InAccount` VARCHAR(255) NULL,
    `OutAccount` VARCHAR(255) NULL,
    `CategoryId` INT NULL,
    `CustomerId` INT NULL,
    `Etag` CHAR(36) NULL,
    KEY `IX_smg_product_FamilyId` (`FamilyId`),
    KEY `IX_smg_product_CompanyId` (`CompanyId`),
    KEY `IX_smg_product_CustomerId` (`CustomerId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `smg_product_price`;
CREATE TABLE `smg_product_price` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Quantity` INT NULL,
    `Price` DECIMAL(18,3) NULL,
    `ProductId` INT NULL,
    `ThirdPartyId` INT NULL,
    KEY `IX_smg_product_price_ProductId` (`ProductId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `smg_product_supplier`;
CREATE TABLE `smg_product_supplier` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `ProductId` INT NULL,
    `SupplierId` INT NULL,
    `SupplierReference` VARCHAR(255) NULL,
    `BuyingPrice` DECIMAL(18,3) NULL,
    KEY `IX_smg_product_supplier_ProductId` (`ProductId`),
    KEY `IX_smg_product_supplier_SupplierId` (`SupplierId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `smg_product_warehouse`;
CREATE TABLE `smg_product_warehouse` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `ProductId` INT NULL,
    `WarehouseId` INT NULL,
    `Stock` DECIMAL(18,3) NULL,
    `ArticleLocation` VARCHAR(255) NULL,
    KEY `IX_smg_product_warehouse_ProductId` (`ProductId`),
    KEY `IX_smg_product_warehouse_WarehouseId` (`WarehouseId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `smg_product_attach`;
CREATE TABLE `smg_product_attach` (
    `Id` CHAR(36) NOT NULL PRIMARY KEY,
    `Name` VARCHAR(255) NULL,
    `Extension` VARCHAR(255) NULL,
    `Date` DATETIME NULL,
    `ProductId` INT NULL,
    KEY `IX_smg_product_attach_ProductId` (`ProductId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DELIMITER $$

DROP PROCEDURE IF EXISTS `ps_smg_product_family_i`$$
CREATE PROCEDURE `ps_smg_product_family_i`(
    IN `Name` VARCHAR(255),
    IN `ParentId` INT,
    IN `CompanyId` INT,
    IN `StockTracking` TINYINT(1),
    IN `Warranty` INT
)
BEGIN
    INSERT INTO `smg_product_family` (`Name`, `ParentId`, `CompanyId`, `StockTracking`, `Warranty`)
    VALUES (`Name`, `ParentId`, `CompanyId`, `StockTracking`, `Warranty`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_product_family_u`$$
CREATE PROCEDURE `ps_smg_product_family_u`(
    IN `Id` INT,
    IN `Name` VARCHAR(255),
    IN `ParentId` INT,
    IN `CompanyId` INT,
    IN `StockTracking` TINYINT(1),
    IN `Warranty` INT
)
BEGIN
    UPDATE `smg_product_family` t
    SET t.`Name` = `Name`,
        t.`ParentId` = `ParentId`,
        t.`CompanyId` = `CompanyId`,
        t.`StockTracking` = `StockTracking`,
        t.`Warranty` = `Warranty`
    WHERE t.`Id` = `Id`;
END$$

-- The family is used by a product: not deleted (the list screen says it is linked).
DROP PROCEDURE IF EXISTS `ps_smg_product_family_d`$$
CREATE PROCEDURE `ps_smg_product_family_d`(
    IN `Id` INT
)
BEGIN
    IF EXISTS (SELECT 1 FROM `smg_product` p WHERE p.`FamilyId` = `Id`) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The family is used by a product';
    END IF;
    DELETE t FROM `smg_product_family` t WHERE t.`Id` = `Id`;
END$$

-- Families of a company; the caller builds the tree from ParentId.
DROP PROCEDURE IF EXISTS `ps_smg_product_family_s`$$
CREATE PROCEDURE `ps_smg_product_family_s`(
    IN `companyId` INT
)
BEGIN
    SELECT t.*
    FROM `smg_product_family` t
    WHERE (`companyId` IS NULL OR t.`CompanyId` = `companyId`)
    ORDER BY t.`ParentId`, t.`Name`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_product_i`$$
CREATE PROCEDURE `ps_smg_product_i`(
    IN `InternalReference` VARCHAR(255),
    IN `FamilyId` INT,
    IN `TavTaxId` INT,
    IN `Designation` VARCHAR(255),
    IN `Type` VARCHAR(255),
    IN `BuyingPrice` DECIMAL(18,3),
    IN `WithoutTaxPrice` DECIMAL(18,3),
    IN `Price` DECIMAL(18,3),
    IN `LogisticsPrice` DECIMAL(18,3),
    IN `Margin` DECIMAL(18,3),
    IN `Stock` DECIMAL(18,3),
    IN `Min` DECIMAL(18,3),
    IN `Max` DECIMAL(18,3),
    IN `Image` LONGTEXT,
    IN `Observation` TEXT,
    IN `Warranty` VARCHAR(255),
    IN `BarCode` VARCHAR(255),
    IN `Other` TEXT,
    IN `Date` DATETIME,
    IN `LastUpdate` DATETIME,
    IN `UserId` INT,
    IN `HasStockManagement` TINYINT(1),
    IN `IsEnabled` TINYINT(1),
    IN `IsPublished` TINYINT(1),
    IN `IsMargin` TINYINT(1),
    IN `IsWithoutTax` TINYINT(1),
    IN `IsTTC` TINYINT(1),
    IN `PackagingId` INT,
    IN `QuantityPerUnit` INT,
    IN `UnitId` INT,
    IN `CompanyId` INT,
    IN `Capacity` DECIMAL(18,3),
    IN `Volume` DECIMAL(18,3),
    IN `Power` DECIMAL(18,3),
    IN `Debit` DECIMAL(18,3),
    IN `Temperature` DECIMAL(18,3),
    IN `Speed` DECIMAL(18,3),
    IN `NetWeight` DECIMAL(18,3),
    IN `GrossWeight` DECIMAL(18,3),
    IN `Length` DECIMAL(18,3),
    IN `Width` DECIMAL(18,3),
    IN `Height` DECIMAL(18,3),
    IN `Cmup` DECIMAL(18,3),
    IN `InAccount` VARCHAR(255),
    IN `OutAccount` VARCHAR(255),
    IN `CategoryId` INT,
    IN `CustomerId` INT,
    IN `Etag` CHAR(36)
)
BEGIN
    INSERT INTO `smg_product` (`InternalReference`, `FamilyId`, `TavTaxId`, `Designation`, `Type`, `BuyingPrice`, `WithoutTaxPrice`, `Price`, `LogisticsPrice`, `Margin`, `Stock`, `Min`, `Max`, `Image`, `Observation`, `Warranty`, `BarCode`, `Other`, `Date`, `LastUpdate`, `UserId`, `HasStockManagement`, `IsEnabled`, `IsPublished`, `IsMargin`, `IsWithoutTax`, `IsTTC`, `PackagingId`, `QuantityPerUnit`, `UnitId`, `CompanyId`, `Capacity`, `Volume`, `Power`, `Debit`, `Temperature`, `Speed`, `NetWeight`, `GrossWeight`, `Length`, `Width`, `Height`, `Cmup`, `InAccount`, `OutAccount`, `CategoryId`, `CustomerId`, `Etag`)
    VALUES (`InternalReference`, `FamilyId`, `TavTaxId`, `Designation`, `Type`, `BuyingPrice`, `WithoutTaxPrice`, `Price`, `LogisticsPrice`, `Margin`, `Stock`, `Min`, `Max`, `Image`, `Observation`, `Warranty`, `BarCode`, `Other`, `Date`, `LastUpdate`, `UserId`, `HasStockManagement`, `IsEnabled`, `IsPublished`, `IsMargin`, `IsWithoutTax`, `IsTTC`, `PackagingId`, `QuantityPerUnit`, `UnitId`, `CompanyId`, `Capacity`, `Volume`, `Power`, `Debit`, `Temperature`, `Speed`, `NetWeight`, `GrossWeight`, `Length`, `Width`, `Height`, `Cmup`, `InAccount`, `OutAccount`, `CategoryId`, `CustomerId`, `Etag`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_product_u`$$
CREATE PROCEDURE `ps_smg_product_u`(
    IN `Id` INT,
    IN `InternalReference` VARCHAR(255),
    IN `FamilyId` INT,
    IN `TavTaxId` INT,
    IN `Designation` VARCHAR(255),
    IN `Type` VARCHAR(255),
    IN `BuyingPrice` DECIMAL(18,3),
    IN `WithoutTaxPrice` DECIMAL(18,3),
    IN `Price` DECIMAL(18,3),
    IN `LogisticsPrice` DECIMAL(18,3),
    IN `Margin` DECIMAL(18,3),
    IN `Stock` DECIMAL(18,3),
    IN `Min` DECIMAL(18,3),
    IN `Max` DECIMAL(18,3),
    IN `Image` LONGTEXT,
    IN `Observation` TEXT,
    IN `Warranty` VARCHAR(255),
    IN `BarCode` VARCHAR(255),
    IN `Other` TEXT,
    IN `Date` DATETIME,
    IN `LastUpdate` DATETIME,
    IN `UserId` INT,
    IN `HasStockManagement` TINYINT(1),
    IN `IsEnabled` TINYINT(1),
    IN `IsPublished` TINYINT(1),
    IN `IsMargin` TINYINT(1),
    IN `IsWithoutTax` TINYINT(1),
    IN `IsTTC` TINYINT(1),
    IN `PackagingId` INT,
    IN `QuantityPerUnit` INT,
    IN `UnitId` INT,
    IN `CompanyId` INT,
    IN `Capacity` DECIMAL(18,3),
    IN `Volume` DECIMAL(18,3),
    IN `Power` DECIMAL(18,3),
    IN `Debit` DECIMAL(18,3),
    IN `Temperature` DECIMAL(18,3),
    IN `Speed` DECIMAL(18,3),
    IN `NetWeight` DECIMAL(18,3),
    IN `GrossWeight` DECIMAL(18,3),
    IN `Length` DECIMAL(18,3),
    IN `Width` DECIMAL(18,3),
    IN `Height` DECIMAL(18,3),
    IN `Cmup` DECIMAL(18,3),
    IN `InAccount` VARCHAR(255),
    IN `OutAccount` VARCHAR(255),
    IN `CategoryId` INT,
    IN `CustomerId` INT,
    IN `Etag` CHAR(36)
)
BEGIN
    UPDATE `smg_product` t
    SET t.`InternalReference` = `InternalReference`,
        t.`FamilyId` = `FamilyId`,
        t.`TavTaxId` = `TavTaxId`,
        t.`Designation` = `Designation`,
        t.`Type` = `Type`,
        t.`BuyingPrice` = `BuyingPrice`,
        t.`WithoutTaxPrice` = `WithoutTaxPrice`,
        t.`Price` = `Price`,
        t.`LogisticsPrice` = `LogisticsPrice`,
        t.`Margin` = `Margin`,
        t.`Stock` = `Stock`,
        t.`Min` = `Min`,
        t.`Max` = `Max`,
        t.`Image` = `Image`,
        t.`Observation` = `Observation`,
        t.`Warranty` = `Warranty`,
        t.`BarCode` = `BarCode`,
        t.`Other` = `Other`,
        t.`Date` = `Date`,
        t.`LastUpdate` = `LastUpdate`,
        t.`UserId` = `UserId`,
        t.`HasStockManagement` = `HasStockManagement`,
        t.`IsEnabled` = `IsEnabled`,
        t.`IsPublished` = `IsPublished`,
        t.`IsMargin` = `IsMargin`,
        t.`IsWithoutTax` = `IsWithoutTax`,
        t.`IsTTC` = `IsTTC`,
        t.`PackagingId` = `PackagingId`,
        t.`QuantityPerUnit` = `QuantityPerUnit`,
        t.`UnitId` = `UnitId`,
        t.`CompanyId` = `CompanyId`,
        t.`Capacity` = `Capacity`,
        t.`Volume` = `Volume`,
        t.`Power` = `Power`,
        t.`Debit` = `Debit`,
        t.`Temperature` = `Temperature`,
        t.`Speed` = `Speed`,
        t.`NetWeight` = `NetWeight`,
        t.`GrossWeight` = `GrossWeight`,
        t.`Length` = `Length`,
        t.`Width` = `Width`,
        t.`Height` = `Height`,
        t.`Cmup` = `Cmup`,
        t.`InAccount` = `InAccount`,
        t.`OutAccount` = `OutAccount`,
        t.`CategoryId` = `CategoryId`,
        t.`CustomerId` = `CustomerId`,
        t.`Etag` = `Etag`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_product_d`$$
CREATE PROCEDURE `ps_smg_product_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_product` t WHERE t.`Id` = `Id`;
END$$

-- Product search: product, family and VAT columns (each group starts with Id), then the total.
-- Stock states: 0 above the minimum, 1 at the minimum, 2 below the minimum, 3 stock not managed,
-- 4 every product whose stock is managed (the cost recalculation).
DROP PROCEDURE IF EXISTS `ps_smg_product_s`$$
CREATE PROCEDURE `ps_smg_product_s`(
    IN `id` INT,
    IN `companyId` INT,
    IN `customerId` INT,
    IN `familyId` INT,
    IN `categoryId` INT,
    IN `onlyCustomers` TINYINT(1),
    IN `keyword` VARCHAR(255),
    IN `barcode` VARCHAR(255),
    IN `stockState` INT,
    IN `skip` INT,
    IN `take` INT
)
BEGIN
    SELECT p.*, f.*, tt.*
    FROM `smg_product` p
    LEFT JOIN `smg_product_family` f ON f.`Id` = p.`FamilyId`
    LEFT JOIN `smg_tav_tax` tt ON tt.`Id` = p.`TavTaxId`
    WHERE (`id` IS NULL OR p.`Id` = `id`)
      AND (`companyId` IS NULL OR p.`CompanyId` = `companyId`)
      AND (`familyId` IS NULL OR p.`FamilyId` = `familyId`)
      AND (`categoryId` IS NULL OR p.`CategoryId` = `categoryId`)
      AND (`customerId` IS NULL OR p.`CustomerId` IS NULL OR p.`CustomerId` = `customerId`)
      AND (COALESCE(`onlyCustomers`, 0) = 0 OR p.`CustomerId` IS NOT NULL)
      AND (`barcode` IS NULL OR `barcode` = '' OR p.`BarCode` = `barcode`)
      AND (`keyword` IS NULL OR `keyword` = ''
           OR p.`Designation` LIKE CONCAT('%', `keyword`, '%')
           OR p.`InternalReference` LIKE CONCAT('%', `keyword`, '%')
           OR p.`BarCode` LIKE CONCAT('%', `keyword`, '%'))
      AND (`stockState` IS NULL
           OR (`stockState` = 0 AND p.`HasStockManagement` = 1 AND p.`Stock` > p.`Min`)
           OR (`stockState` = 1 AND p.`HasStockManagement` = 1 AND p.`Stock` = p.`Min`)
           OR (`stockState` = 2 AND p.`HasStockManagement` = 1 AND p.`Stock` < p.`Min`)
           OR (`stockState` = 3 AND COALESCE(p.`HasStockManagement`, 0) = 0)
           OR (`stockState` = 4 AND p.`HasStockManagement` = 1))
    ORDER BY p.`Designation`, p.`Id`
    LIMIT `skip`, `take`;

    SELECT COUNT(*) AS `Total`
    FROM `smg_product` p
    WHERE (`id` IS NULL OR p.`Id` = `id`)
      AND (`companyId` IS NULL OR p.`CompanyId` = `companyId`)
      AND (`familyId` IS NULL OR p.`FamilyId` = `familyId`)
      AND (`categoryId` IS NULL OR p.`CategoryId` = `categoryId`)
      AND (`customerId` IS NULL OR p.`CustomerId` IS NULL OR p.`CustomerId` = `customerId`)
      AND (COALESCE(`onlyCustomers`, 0) = 0 OR p.`CustomerId` IS NOT NULL)
      AND (`barcode` IS NULL OR `barcode` = '' OR p.`BarCode` = `barcode`)
      AND (`keyword` IS NULL OR `keyword` = ''
           OR p.`Designation` LIKE CONCAT('%', `keyword`, '%')
           OR p.`InternalReference` LIKE CONCAT('%', `keyword`, '%')
           OR p.`BarCode` LIKE CONCAT('%', `keyword`, '%'))
      AND (`stockState` IS NULL
           OR (`stockState` = 0 AND p.`HasStockManagement` = 1 AND p.`Stock` > p.`Min`)
           OR (`stockState` = 1 AND p.`HasStockManagement` = 1 AND p.`Stock` = p.`Min`)
           OR (`stockState` = 2 AND p.`HasStockManagement` = 1 AND p.`Stock` < p.`Min`)
           OR (`stockState` = 3 AND COALESCE(p.`HasStockManagement`, 0) = 0)
           OR (`stockState` = 4 AND p.`HasStockManagement` = 1));
END$$

-- First, previous, next and last product ids around a product (previous/next stay on it at either end).
DROP PROCEDURE IF EXISTS `ps_smg_product_navigation`$$
CREATE PROCEDURE `ps_smg_product_navigation`(
    IN `productId` INT
)
BEGIN
    SELECT (SELECT MIN(p.`Id`) FROM `smg_product` p) AS `First`,
           COALESCE((SELECT MAX(p.`Id`) FROM `smg_product` p WHERE p.`Id` < `productId`), `productId`) AS `Previous`,
           COALESCE((SELECT MIN(p.`Id`) FROM `smg_product` p WHERE p.`Id` > `productId`), `productId`) AS `Next`,
           (SELECT MAX(p.`Id`) FROM `smg_product` p) AS `Last`;
END$$

-- Last sales (invoice lines) of a product.
DROP PROCEDURE IF EXISTS `ps_smg_product_history`$$
CREATE PROCEDURE `ps_smg_product_history`(
    IN `productId` INT,
    IN `limit` INT
)
BEGIN
    SELECT it.`ProductId`, ci.`CustomerId`, c.`Number` AS `CustomerNumber`, c.`Name` AS `CustomerName`,
           p.`Designation`, it.`WithoutTaxUnitPrice`, it.`Quantity`, it.`UnitPrice`,
           ci.`Id` AS `OrderId`, it.`TavId`, ci.`Date`
    FROM `smg_customer_invoice_item` it
    INNER JOIN `smg_customer_invoice` ci ON ci.`Id` = it.`InvoiceId`
    INNER JOIN `smg_product` p ON p.`Id` = it.`ProductId`
    LEFT JOIN `smg_customer` c ON c.`Id` = ci.`CustomerId`
    WHERE it.`ProductId` = `productId`
    ORDER BY ci.`Date` DESC, it.`Id` DESC
    LIMIT `limit`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_product_price_i`$$
CREATE PROCEDURE `ps_smg_product_price_i`(
    IN `Quantity` INT,
    IN `Price` DECIMAL(18,3),
    IN `ProductId` INT,
    IN `ThirdPartyId` INT
)
BEGIN
    INSERT INTO `smg_product_price` (`Quantity`, `Price`, `ProductId`, `ThirdPartyId`)
    VALUES (`Quantity`, `Price`, `ProductId`, `ThirdPartyId`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_product_price_u`$$
CREATE PROCEDURE `ps_smg_product_price_u`(
    IN `Id` INT,
    IN `Quantity` INT,
    IN `Price` DECIMAL(18,3),
    IN `ProductId` INT,
    IN `ThirdPartyId` INT
)
BEGIN
    UPDATE `smg_product_price` t
    SET t.`Quantity` = `Quantity`,
        t.`Price` = `Price`,
        t.`ProductId` = `ProductId`,
        t.`ThirdPartyId` = `ThirdPartyId`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_product_price_d`$$
CREATE PROCEDURE `ps_smg_product_price_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_product_price` t WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_product_price_s`$$
CREATE PROCEDURE `ps_smg_product_price_s`(
    IN `id` INT,
    IN `productId` INT
)
BEGIN
    SELECT t.*
    FROM `smg_product_price` t
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`productId` IS NULL OR t.`ProductId` = `productId`)
    ORDER BY t.`Quantity`, t.`Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_product_supplier_i`$$
CREATE PROCEDURE `ps_smg_product_supplier_i`(
    IN `ProductId` INT,
    IN `SupplierId` INT,
    IN `BuyingPrice` DECIMAL(18,3),
    IN `SupplierReference` VARCHAR(255)
)
BEGIN
    INSERT INTO `smg_product_supplier` (`ProductId`, `SupplierId`, `BuyingPrice`, `SupplierReference`)
    VALUES (`ProductId`, `SupplierId`, `BuyingPrice`, `SupplierReference`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_product_supplier_u`$$
CREATE PROCEDURE `ps_smg_product_supplier_u`(
    IN `Id` INT,
    IN `ProductId` INT,
    IN `SupplierId` INT,
    IN `BuyingPrice` DECIMAL(18,3),
    IN `SupplierReference` VARCHAR(255)
)
BEGIN
    UPDATE `smg_product_supplier` t
    SET t.`ProductId` = `ProductId`,
        t.`SupplierId` = `SupplierId`,
        t.`BuyingPrice` = `BuyingPrice`,
        t.`SupplierReference` = `SupplierReference`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_product_supplier_d`$$
CREATE PROCEDURE `ps_smg_product_supplier_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_product_supplier` t WHERE t.`Id` = `Id`;
END$$

-- Supplier references of a product, each with its supplier (split on Id).
DROP PROCEDURE IF EXISTS `ps_smg_product_supplier_s`$$
CREATE PROCEDURE `ps_smg_product_supplier_s`(
    IN `id` INT,
    IN `productId` INT
)
BEGIN
    SELECT ps.*, s.*
    FROM `smg_product_supplier` ps
    LEFT JOIN `smg_supplier` s ON s.`Id` = ps.`SupplierId`
    WHERE (`id` IS NULL OR ps.`Id` = `id`)
      AND (`productId` IS NULL OR ps.`ProductId` = `productId`)
    ORDER BY ps.`Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_product_warehouse_i`$$
CREATE PROCEDURE `ps_smg_product_warehouse_i`(
    IN `ProductId` INT,
    IN `WarehouseId` INT,
    IN `Stock` DECIMAL(18,3),
    IN `ArticleLocation` VARCHAR(255)
)
BEGIN
    INSERT INTO `smg_product_warehouse` (`ProductId`, `WarehouseId`, `Stock`, `ArticleLocation`)
    VALUES (`ProductId`, `WarehouseId`, `Stock`, `ArticleLocation`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_product_warehouse_u`$$
CREATE PROCEDURE `ps_smg_product_warehouse_u`(
    IN `Id` INT,
    IN `ProductId` INT,
    IN `WarehouseId` INT,
    IN `Stock` DECIMAL(18,3),
    IN `ArticleLocation` VARCHAR(255)
)
BEGIN
    UPDATE `smg_product_warehouse` t
    SET t.`ProductId` = `ProductId`,
        t.`WarehouseId` = `WarehouseId`,
        t.`Stock` = `Stock`,
        t.`ArticleLocation` = `ArticleLocation`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_product_warehouse_d`$$
CREATE PROCEDURE `ps_smg_product_warehouse_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_product_warehouse` t WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_product_warehouse_s`$$
CREATE PROCEDURE `ps_smg_product_warehouse_s`(
    IN `id` INT,
    IN `productId` INT,
    IN `warehouseId` INT
)
BEGIN
    SELECT t.*
    FROM `smg_product_warehouse` t
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`productId` IS NULL OR t.`ProductId` = `productId`)
      AND (`warehouseId` IS NULL OR t.`WarehouseId` = `warehouseId`)
    ORDER BY t.`Id`;
END$$

-- Attachments have Guid keys: the caller's Id when set, else a new one.
DROP PROCEDURE IF EXISTS `ps_smg_product_attach_i`$$
CREATE PROCEDURE `ps_smg_product_attach_i`(
    IN `Id` CHAR(36),
    IN `Name` VARCHAR(255),
    IN `Extension` VARCHAR(255),
    IN `Date` DATETIME,
    IN `ProductId` INT
)
BEGIN
    DECLARE vId CHAR(36);
    SET vId = IF(`Id` IS NULL OR `Id` = '' OR `Id` = '00000000-0000-0000-0000-000000000000', UUID(), `Id`);
    INSERT INTO `smg_product_attach` (`Id`, `Name`, `Extension`, `Date`, `ProductId`)
    VALUES (vId, `Name`, `Extension`, `Date`, `ProductId`);
    SELECT t.`Id` FROM `smg_product_attach` t WHERE t.`Id` = vId;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_product_attach_u`$$
CREATE PROCEDURE `ps_smg_product_attach_u`(
    IN `Id` CHAR(36),
    IN `Name` VARCHAR(255),
    IN `Extension` VARCHAR(255),
    IN `Date` DATETIME,
    IN `ProductId` INT
)
BEGIN
    UPDATE `smg_product_attach` t
    SET t.`Name` = `Name`,
        t.`Extension` = `Extension`,
        t.`Date` = `Date`,
        t.`ProductId` = `ProductId`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_product_attach_d`$$
CREATE PROCEDURE `ps_smg_product_attach_d`(
    IN `Id` CHAR(36)
)
BEGIN
    DELETE t FROM `smg_product_attach` t WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_product_attach_s`$$
CREATE PROCEDURE `ps_smg_product_attach_s`(
    IN `productId` INT
)
BEGIN
    SELECT t.*
    FROM `smg_product_attach` t
    WHERE (`productId` IS NULL OR t.`ProductId` = `productId`)
    ORDER BY t.`Date`;
END$$

DELIMITER ;


-- ====================================================================================================
-- Stock movements
-- One row per entry (TypeId 1), exit (2) or internal transfer (3) of a product, with the quantity and
-- cost before and after. The service updates the product stock and recomputes the Cmup from these rows.
-- SourceId/TargetId are the warehouses of the movement (the repository sends TargetId as supplier_id).
-- ====================================================================================================

DROP TABLE IF EXISTS `smg_stock_movement`;
CREATE TABLE `smg_stock_movement` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Date` DATETIME NULL,
    `Number` VARCHAR(255) NULL,
    `TypeId` INT NULL,
    `ProductId` INT NULL,
    `Quantity` DECIMAL(18,3) NULL,
    `OldQuantity` DECIMAL(18,3) NULL,
    `Cmup` DECIMAL(18,3) NULL,
    `OldCmup` DECIMAL(18,3) NULL,
    `WithoutTaxUnitPrice` DECIMAL(18,3) NULL,
    `Reference` VARCHAR(255) NULL,
    `InvoiceId` INT NULL,
    `DeliveryId` INT NULL,
    `ReceiptId` INT NULL,
    `HaveId` INT NULL,
    `ExerciceId` INT NULL,
    `SourceId` INT NULL,
    `TargetId` INT NULL,
    KEY `IX_smg_stock_movement_ProductId` (`ProductId`),
    KEY `IX_smg_stock_movement_ExerciceId` (`ExerciceId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DELIMITER $$

DROP PROCEDURE IF EXISTS `ps_smg_stock_movement_i`$$
CREATE PROCEDURE `ps_smg_stock_movement_i`(
    IN `cmup` DECIMAL(18,3),
    IN `date` DATETIME,
    IN `delivery_id` INT,
    IN `invoice_id` INT,
    IN `receipt_id` INT,
    IN `have_id` INT,
    IN `number` VARCHAR(255),
    IN `old_cmup` DECIMAL(18,3),
    IN `quantity` DECIMAL(18,3),
    IN `old_quantity` DECIMAL(18,3),
    IN `product_id` INT,
    IN `reference` VARCHAR(255),
    IN `source_id` INT,
    IN `supplier_id` INT,
    IN `without_tax_unit_price` DECIMAL(18,3),
    IN `type_id` INT,
    IN `exercice_id` INT
)
BEGIN
    INSERT INTO `smg_stock_movement` (`Cmup`, `Date`, `DeliveryId`, `InvoiceId`, `ReceiptId`, `HaveId`, `Number`, `OldCmup`, `Quantity`, `OldQuantity`, `ProductId`, `Reference`, `SourceId`, `TargetId`, `WithoutTaxUnitPrice`, `TypeId`, `ExerciceId`)
    VALUES (`cmup`, `date`, `delivery_id`, `invoice_id`, `receipt_id`, `have_id`, `number`, `old_cmup`, `quantity`, `old_quantity`, `product_id`, `reference`, `source_id`, `supplier_id`, `without_tax_unit_price`, `type_id`, `exercice_id`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_stock_movement_u`$$
CREATE PROCEDURE `ps_smg_stock_movement_u`(
    IN `id` INT,
    IN `cmup` DECIMAL(18,3),
    IN `date` DATETIME,
    IN `delivery_id` INT,
    IN `invoice_id` INT,
    IN `receipt_id` INT,
    IN `have_id` INT,
    IN `number` VARCHAR(255),
    IN `old_cmup` DECIMAL(18,3),
    IN `quantity` DECIMAL(18,3),
    IN `old_quantity` DECIMAL(18,3),
    IN `product_id` INT,
    IN `reference` VARCHAR(255),
    IN `source_id` INT,
    IN `supplier_id` INT,
    IN `without_tax_unit_price` DECIMAL(18,3),
    IN `type_id` INT,
    IN `exercice_id` INT
)
BEGIN
    UPDATE `smg_stock_movement` t
    SET t.`Cmup` = `cmup`,
        t.`Date` = `date`,
        t.`DeliveryId` = `delivery_id`,
        t.`InvoiceId` = `invoice_id`,
        t.`ReceiptId` = `receipt_id`,
        t.`HaveId` = `have_id`,
        t.`Number` = `number`,
        t.`OldCmup` = `old_cmup`,
        t.`Quantity` = `quantity`,
        t.`OldQuantity` = `old_quantity`,
        t.`ProductId` = `product_id`,
        t.`Reference` = `reference`,
        t.`SourceId` = `source_id`,
        t.`TargetId` = `supplier_id`,
        t.`WithoutTaxUnitPrice` = `without_tax_unit_price`,
        t.`TypeId` = `type_id`,
        t.`ExerciceId` = `exercice_id`
    WHERE t.`Id` = `id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_stock_movement_d`$$
CREATE PROCEDURE `ps_smg_stock_movement_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_stock_movement` t WHERE t.`Id` = `Id`;
END$$

-- Movements, newest first, with the stock and cost after each one, and their product (split on id),
-- then the total count.
DROP PROCEDURE IF EXISTS `ps_smg_stock_movement_s`$$
CREATE PROCEDURE `ps_smg_stock_movement_s`(
    IN `id` INT,
    IN `exercice_id` INT,
    IN `product_id` INT,
    IN `invoice_id` INT,
    IN `delivery_id` INT,
    IN `receipt_id` INT,
    IN `have_id` INT,
    IN `type_id` INT,
    IN `warehouse_id` INT,
    IN `start_date` DATETIME,
    IN `end_date` DATETIME,
    IN `offset` INT,
    IN `size` INT
)
BEGIN
    SELECT t.*,
           CASE t.`TypeId` WHEN 1 THEN t.`OldQuantity` + t.`Quantity`
                           WHEN 2 THEN t.`OldQuantity` - t.`Quantity`
                           ELSE t.`OldQuantity` END AS `NewQuantity`,
           t.`Cmup` AS `NewCmup`,
           p.*
    FROM `smg_stock_movement` t
    LEFT JOIN `smg_product` p ON p.`Id` = t.`ProductId`
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`exercice_id` IS NULL OR t.`ExerciceId` = `exercice_id`)
      AND (`product_id` IS NULL OR t.`ProductId` = `product_id`)
      AND (`invoice_id` IS NULL OR t.`InvoiceId` = `invoice_id`)
      AND (`delivery_id` IS NULL OR t.`DeliveryId` = `delivery_id`)
      AND (`receipt_id` IS NULL OR t.`ReceiptId` = `receipt_id`)
      AND (`have_id` IS NULL OR t.`HaveId` = `have_id`)
      AND (`type_id` IS NULL OR t.`TypeId` = `type_id`)
      AND (`warehouse_id` IS NULL OR (t.`SourceId` = `warehouse_id` OR t.`TargetId` = `warehouse_id`))
      AND (`start_date` IS NULL OR t.`Date` >= `start_date`)
      AND (`end_date` IS NULL OR t.`Date` < DATE_ADD(DATE(`end_date`), INTERVAL 1 DAY))
    ORDER BY t.`Date` DESC, t.`Id` DESC
    LIMIT `offset`, `size`;

    SELECT COUNT(*) AS `Total`
    FROM `smg_stock_movement` t
    LEFT JOIN `smg_product` p ON p.`Id` = t.`ProductId`
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`exercice_id` IS NULL OR t.`ExerciceId` = `exercice_id`)
      AND (`product_id` IS NULL OR t.`ProductId` = `product_id`)
      AND (`invoice_id` IS NULL OR t.`InvoiceId` = `invoice_id`)
      AND (`delivery_id` IS NULL OR t.`DeliveryId` = `delivery_id`)
      AND (`receipt_id` IS NULL OR t.`ReceiptId` = `receipt_id`)
      AND (`have_id` IS NULL OR t.`HaveId` = `have_id`)
      AND (`type_id` IS NULL OR t.`TypeId` = `type_id`)
      AND (`warehouse_id` IS NULL OR (t.`SourceId` = `warehouse_id` OR t.`TargetId` = `warehouse_id`))
      AND (`start_date` IS NULL OR t.`Date` >= `start_date`)
      AND (`end_date` IS NULL OR t.`Date` < DATE_ADD(DATE(`end_date`), INTERVAL 1 DAY));
END$$

DELIMITER ;

-- Stock movement items: the lines a movement may hold; removed with their movement.
DROP TABLE IF EXISTS `smg_stock_movement_item`;
CREATE TABLE `smg_stock_movement_item` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `MovementId` INT NULL,
    KEY `IX_smg_stock_movement_item_MovementId` (`MovementId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DELIMITER $$

DROP PROCEDURE IF EXISTS `ps_smg_stock_movement_item_s`$$
CREATE PROCEDURE `ps_smg_stock_movement_item_s`(
    IN `Id` INT,
    IN `MovementId` INT
)
BEGIN
    SELECT t.`Id`, t.`MovementId`
    FROM `smg_stock_movement_item` t
    WHERE (`Id` IS NULL OR t.`Id` = `Id`)
      AND (`MovementId` IS NULL OR t.`MovementId` = `MovementId`);
END$$

DROP PROCEDURE IF EXISTS `ps_smg_stock_movement_item_d`$$
CREATE PROCEDURE `ps_smg_stock_movement_item_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_stock_movement_item` t WHERE t.`Id` = `Id`;
END$$

DELIMITER ;

-- Product serial numbers: registered from the customer invoice lines (one row per number).
DROP TABLE IF EXISTS `smg_product_serial_number`;
CREATE TABLE `smg_product_serial_number` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Number` VARCHAR(255) NULL,
    `NumberReference` VARCHAR(255) NULL,
    `ProductId` INT NULL,
    KEY `IX_smg_product_serial_number_Number` (`Number`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DELIMITER $$

DROP PROCEDURE IF EXISTS `ps_smg_product_serial_number_i`$$
CREATE PROCEDURE `ps_smg_product_serial_number_i`(
    IN `Number` VARCHAR(255),
    IN `NumberReference` VARCHAR(255),
    IN `ProductId` INT
)
BEGIN
    INSERT INTO `smg_product_serial_number` (`Number`, `NumberReference`, `ProductId`)
    VALUES (`Number`, `NumberReference`, `ProductId`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_product_serial_number_s`$$
CREATE PROCEDURE `ps_smg_product_serial_number_s`(
    IN `Number` VARCHAR(255)
)
BEGIN
    SELECT t.`Id`, t.`Number`, t.`NumberReference`, t.`ProductId`
    FROM `smg_product_serial_number` t
    WHERE (`Number` IS NULL OR t.`Number` = `Number`);
END$$

DELIMITER ;


-- ====================================================================================================
-- Product statistics
-- Sales history, margins, suggestions and top products, read from validated documents.
-- ====================================================================================================

DELIMITER $$

-- Sales (customer invoices) and purchases (supplier invoices) of a product over a period, one row;
-- isActivated keeps validated documents only.
DROP PROCEDURE IF EXISTS `ps_smg_product_statics`$$
CREATE PROCEDURE `ps_smg_product_statics`(
    IN `productId` INT,
    IN `exerciceId` INT,
    IN `from` DATETIME,
    IN `to` DATETIME,
    IN `isActivated` TINYINT(1)
)
BEGIN
    SELECT `productId` AS `ProductId`, NULL AS `Month`, `from` AS `From`, `to` AS `To`,
           COALESCE(s.`Quantity`, 0) AS `Sales`,
           COALESCE(b.`Quantity`, 0) AS `Purchases`,
           COALESCE(s.`WithoutTaxAmount`, 0) AS `SalesWithoutTaxAmount`,
           COALESCE(s.`Amount`, 0) AS `SalesAmount`,
           COALESCE(s.`DiscountAmount`, 0) AS `SalesDiscountAmount`,
           COALESCE(s.`TavAmount`, 0) AS `SalesTavAmount`,
           COALESCE(b.`WithoutTaxAmount`, 0) AS `PurchasesWithoutTaxAmount`,
           COALESCE(b.`Amount`, 0) AS `PurchasesAmount`,
           COALESCE(b.`DiscountAmount`, 0) AS `PurchasesDiscountAmount`,
           COALESCE(b.`TavAmount`, 0) AS `PurchasesTavAmount`
    FROM (SELECT SUM(it.`Quantity`) AS `Quantity`, SUM(it.`WithoutTaxAmount`) AS `WithoutTaxAmount`, SUM(it.`Amount`) AS `Amount`,
                 SUM(it.`DiscountAmount`) AS `DiscountAmount`, SUM(it.`TavAmount`) AS `TavAmount`
          FROM `smg_customer_invoice_item` it
          INNER JOIN `smg_customer_invoice` d ON d.`Id` = it.`InvoiceId`
          WHERE it.`ProductId` = `productId` AND d.`ExerciceId` = `exerciceId`
            AND (COALESCE(`isActivated`, 0) = 0 OR d.`IsValidated` = 1)
            AND (`from` IS NULL OR d.`Date` >= `from`)
            AND (`to` IS NULL OR d.`Date` < DATE_ADD(DATE(`to`), INTERVAL 1 DAY))) s
    CROSS JOIN
         (SELECT SUM(it.`Quantity`) AS `Quantity`, SUM(it.`WithoutTaxAmount`) AS `WithoutTaxAmount`, SUM(it.`Amount`) AS `Amount`,
                 SUM(it.`DiscountAmount`) AS `DiscountAmount`, SUM(it.`TavAmount`) AS `TavAmount`
          FROM `smg_supplier_invoice_item` it
          INNER JOIN `smg_supplier_invoice` d ON d.`Id` = it.`InvoiceId`
          WHERE it.`ProductId` = `productId` AND d.`ExerciceId` = `exerciceId`
            AND (COALESCE(`isActivated`, 0) = 0 OR d.`IsValidated` = 1)
            AND (`from` IS NULL OR d.`Date` >= `from`)
            AND (`to` IS NULL OR d.`Date` < DATE_ADD(DATE(`to`), INTERVAL 1 DAY))) b;
END$$

-- Sold quantity and amount per product with its weighted average cost, for the margin report.
DROP PROCEDURE IF EXISTS `ps_smg_product_sales_margin`$$
CREATE PROCEDURE `ps_smg_product_sales_margin`(
    IN `exerciceId` INT,
    IN `from` DATETIME,
    IN `to` DATETIME,
    IN `productId` INT
)
BEGIN
    SELECT p.`Id` AS `ProductId`, p.`InternalReference` AS `Number`, p.`Designation`,
           SUM(it.`Quantity`) AS `Quantity`, SUM(it.`WithoutTaxAmount`) AS `WithoutTaxAmount`, p.`Cmup`
    FROM `smg_customer_invoice_item` it
    INNER JOIN `smg_customer_invoice` d ON d.`Id` = it.`InvoiceId`
    INNER JOIN `smg_product` p ON p.`Id` = it.`ProductId`
    WHERE d.`ExerciceId` = `exerciceId` AND d.`IsValidated` = 1
      AND (`productId` IS NULL OR it.`ProductId` = `productId`)
      AND (`from` IS NULL OR d.`Date` >= `from`)
      AND (`to` IS NULL OR d.`Date` < DATE_ADD(DATE(`to`), INTERVAL 1 DAY))
    GROUP BY p.`Id`, p.`InternalReference`, p.`Designation`, p.`Cmup`
    ORDER BY p.`Designation`;
END$$

-- Products already invoiced to a customer, each with the last price it was sold at.
DROP PROCEDURE IF EXISTS `ps_smg_product_suggestion`$$
CREATE PROCEDURE `ps_smg_product_suggestion`(
    IN `customerId` INT
)
BEGIN
    SELECT it.`ProductId`, d.`CustomerId`, p.`Designation`, it.`WithoutTaxUnitPrice`, it.`UnitPrice`,
           d.`Id` AS `OrderId`, it.`TavId`, d.`Date`
    FROM `smg_customer_invoice_item` it
    INNER JOIN `smg_customer_invoice` d ON d.`Id` = it.`InvoiceId`
    INNER JOIN `smg_product` p ON p.`Id` = it.`ProductId`
    WHERE d.`CustomerId` = `customerId`
      AND it.`Id` = (SELECT MAX(it2.`Id`)
                     FROM `smg_customer_invoice_item` it2
                     INNER JOIN `smg_customer_invoice` d2 ON d2.`Id` = it2.`InvoiceId`
                     WHERE d2.`CustomerId` = `customerId` AND it2.`ProductId` = it.`ProductId`)
    ORDER BY d.`Date` DESC;
END$$

-- Best-selling products of an exercice by invoiced quantity.
DROP PROCEDURE IF EXISTS `ps_smg_top_product`$$
CREATE PROCEDURE `ps_smg_top_product`(
    IN `exerciceId` INT,
    IN `top` INT,
    IN `commercialId` INT
)
BEGIN
    SELECT p.`Id`, p.`Designation`, CAST(SUM(it.`Quantity`) AS SIGNED) AS `Quantity`
    FROM `smg_customer_invoice_item` it
    INNER JOIN `smg_customer_invoice` d ON d.`Id` = it.`InvoiceId`
    INNER JOIN `smg_product` p ON p.`Id` = it.`ProductId`
    WHERE d.`ExerciceId` = `exerciceId`
      AND (`commercialId` IS NULL OR d.`CommercialId` = `commercialId`)
    GROUP BY p.`Id`, p.`Designation`
    ORDER BY SUM(it.`Quantity`) DESC, p.`Id`
    LIMIT `top`;
END$$

DELIMITER ;


-- ====================================================================================================
-- Sales: quotations
-- Quotation header and lines. Transfers to order/delivery/invoice set IsTransferred on the source.
-- ====================================================================================================

DROP TABLE IF EXISTS `smg_quotation`;
CREATE TABLE `smg_quotation` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Number` VARCHAR(255) NULL,
    `Reference` VARCHAR(255) NULL,
    `Date` DATETIME NULL,
    `IsValidated` TINYINT(1) NULL,
    `Status` TINYINT(1) NULL,
    `Discount` DECIMAL(18,3) NULL,
    `AdvancePayment` DECIMAL(18,3) NULL,
    `ConditionId` INT NULL,
    `WithoutTaxAmount` DECIMAL(18,3) NULL,
    `TavAmount` DECIMAL(18,3) NULL,
    `TTC` DECIMAL(18,3) NULL,
    `Observation` TEXT NULL,
    `ExerciceId` INT NULL,
    `CommercialId` INT NULL,
    `ShippingModeId` INT NULL,
    `IsTransferred` TINYINT(1) NULL,
    `Etag` CHAR(36) NULL,
    `StatusId` INT NULL,
    `CustomerId` INT NULL,
    `DeliveryTime` DECIMAL(18,3) NULL,
    KEY `IX_smg_quotation_CustomerId` (`CustomerId`),
    UNIQUE KEY `unique_smg_quotation_number` (`ExerciceId`, `Number`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `smg_quotation_item`;
CREATE TABLE `smg_quotation_item` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Reference` VARCHAR(255) NULL,
    `ProductId` INT NULL,
    `Quantity` DECIMAL(18,3) NULL,
    `WithoutTaxUnitPrice` DECIMAL(18,3) NULL,
    `UnitPrice` DECIMAL(18,3) NULL,
    `WithoutTaxAmount` DECIMAL(18,3) NULL,
    `Amount` DECIMAL(18,3) NULL,
    `TavId` INT NULL,
    `TavAmount` DECIMAL(18,3) NULL,
    `Discount` DECIMAL(18,3) NULL,
    `DiscountAmount` DECIMAL(18,3) NULL,
    `Start` DATETIME NULL,
    `End` DATETIME NULL,
    `Description` TEXT NULL,
    `QuotationId` INT NULL,
    KEY `IX_smg_quotation_item_QuotationId` (`QuotationId`),
    KEY `IX_smg_quotation_item_ProductId` (`ProductId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DELIMITER $$

DROP PROCEDURE IF EXISTS `ps_smg_quotation_i`$$
CREATE PROCEDURE `ps_smg_quotation_i`(
    IN `Date` DATETIME,
    IN `IsValidated` TINYINT(1),
    IN `Observation` TEXT,
    IN `ConditionId` INT,
    IN `StatusId` INT,
    IN `Number` VARCHAR(255),
    IN `Reference` VARCHAR(255),
    IN `CustomerId` INT,
    IN `TavAmount` DECIMAL(18,3),
    IN `TTC` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `ExerciceId` INT,
    IN `DeliveryTime` DECIMAL(18,3),
    IN `ShippingModeId` INT,
    IN `CommercialId` INT,
    IN `IsTransferred` TINYINT(1),
    IN `Etag` CHAR(36)
)
BEGIN
    INSERT INTO `smg_quotation` (`Date`, `IsValidated`, `Observation`, `ConditionId`, `StatusId`, `Number`, `Reference`, `CustomerId`, `TavAmount`, `TTC`, `WithoutTaxAmount`, `Discount`, `ExerciceId`, `DeliveryTime`, `ShippingModeId`, `CommercialId`, `IsTransferred`, `Etag`)
    VALUES (`Date`, `IsValidated`, `Observation`, `ConditionId`, `StatusId`, `Number`, `Reference`, `CustomerId`, `TavAmount`, `TTC`, `WithoutTaxAmount`, `Discount`, `ExerciceId`, `DeliveryTime`, `ShippingModeId`, `CommercialId`, `IsTransferred`, `Etag`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_quotation_u`$$
CREATE PROCEDURE `ps_smg_quotation_u`(
    IN `Id` INT,
    IN `Date` DATETIME,
    IN `IsValidated` TINYINT(1),
    IN `Observation` TEXT,
    IN `ConditionId` INT,
    IN `StatusId` INT,
    IN `Number` VARCHAR(255),
    IN `Reference` VARCHAR(255),
    IN `CustomerId` INT,
    IN `TavAmount` DECIMAL(18,3),
    IN `TTC` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `ExerciceId` INT,
    IN `DeliveryTime` DECIMAL(18,3),
    IN `ShippingModeId` INT,
    IN `CommercialId` INT,
    IN `IsTransferred` TINYINT(1),
    IN `Etag` CHAR(36)
)
BEGIN
    UPDATE `smg_quotation` t
    SET t.`Date` = `Date`,
        t.`IsValidated` = `IsValidated`,
        t.`Observation` = `Observation`,
        t.`ConditionId` = `ConditionId`,
        t.`StatusId` = `StatusId`,
        t.`Number` = `Number`,
        t.`Reference` = `Reference`,
        t.`CustomerId` = `CustomerId`,
        t.`TavAmount` = `TavAmount`,
        t.`TTC` = `TTC`,
        t.`WithoutTaxAmount` = `WithoutTaxAmount`,
        t.`Discount` = `Discount`,
        t.`ExerciceId` = `ExerciceId`,
        t.`DeliveryTime` = `DeliveryTime`,
        t.`ShippingModeId` = `ShippingModeId`,
        t.`CommercialId` = `CommercialId`,
        t.`IsTransferred` = `IsTransferred`,
        t.`Etag` = `Etag`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_quotation_d`$$
CREATE PROCEDURE `ps_smg_quotation_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_quotation` t WHERE t.`Id` = `Id`;
END$$

-- Quotations with their customer (split on id), then one pagination row with the totals.
DROP PROCEDURE IF EXISTS `ps_smg_quotation_s`$$
CREATE PROCEDURE `ps_smg_quotation_s`(
    IN `id` INT,
    IN `keyword` VARCHAR(255),
    IN `startDate` DATETIME,
    IN `endDate` DATETIME,
    IN `customerId` INT,
    IN `commercialId` INT,
    IN `statusId` INT,
    IN `exerciceId` INT,
    IN `skip` INT,
    IN `take` INT
)
BEGIN
    SELECT t.*, c.*
    FROM `smg_quotation` t
    LEFT JOIN `smg_customer` c ON c.`Id` = t.`CustomerId`
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`keyword` IS NULL OR `keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `keyword`, '%')
           OR c.`Name` LIKE CONCAT('%', `keyword`, '%'))
      AND (`startDate` IS NULL OR t.`Date` >= `startDate`)
      AND (`endDate` IS NULL OR t.`Date` < DATE_ADD(DATE(`endDate`), INTERVAL 1 DAY))
      AND (`customerId` IS NULL OR t.`CustomerId` = `customerId`)
      AND (`commercialId` IS NULL OR t.`CommercialId` = `commercialId`)
      AND (`statusId` IS NULL OR CASE WHEN t.`IsTransferred` THEN 6 WHEN t.`IsValidated` THEN CASE t.`StatusId` WHEN 0 THEN 2 WHEN 1 THEN 4 WHEN 2 THEN 3 ELSE 1 END ELSE 0 END = `statusId`)
      AND (`exerciceId` IS NULL OR t.`ExerciceId` = `exerciceId`)
    ORDER BY t.`Date` DESC, t.`Id` DESC
    LIMIT `skip`, `take`;

    SELECT COUNT(*) AS `Total`,
           COALESCE(SUM(t.`WithoutTaxAmount`), 0) AS `TotalWithoutTaxAmount`,
           COALESCE(SUM(t.`TavAmount`), 0) AS `TotalTavAmount`,
           COALESCE(SUM(t.`TTC`), 0) AS `TotalTTC`,
           COALESCE(SUM(t.`AdvancePayment`), 0) AS `TotalAdvancePayment`,
           COALESCE(SUM(t.`Discount`), 0) AS `TotalDiscount`
    FROM `smg_quotation` t
    LEFT JOIN `smg_customer` c ON c.`Id` = t.`CustomerId`
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`keyword` IS NULL OR `keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `keyword`, '%')
           OR c.`Name` LIKE CONCAT('%', `keyword`, '%'))
      AND (`startDate` IS NULL OR t.`Date` >= `startDate`)
      AND (`endDate` IS NULL OR t.`Date` < DATE_ADD(DATE(`endDate`), INTERVAL 1 DAY))
      AND (`customerId` IS NULL OR t.`CustomerId` = `customerId`)
      AND (`commercialId` IS NULL OR t.`CommercialId` = `commercialId`)
      AND (`statusId` IS NULL OR CASE WHEN t.`IsTransferred` THEN 6 WHEN t.`IsValidated` THEN CASE t.`StatusId` WHEN 0 THEN 2 WHEN 1 THEN 4 WHEN 2 THEN 3 ELSE 1 END ELSE 0 END = `statusId`)
      AND (`exerciceId` IS NULL OR t.`ExerciceId` = `exerciceId`);
END$$

DROP PROCEDURE IF EXISTS `ps_smg_quotation_item_i`$$
CREATE PROCEDURE `ps_smg_quotation_item_i`(
    IN `Reference` VARCHAR(255),
    IN `ProductId` INT,
    IN `Quantity` DECIMAL(18,3),
    IN `WithoutTaxUnitPrice` DECIMAL(18,3),
    IN `UnitPrice` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Amount` DECIMAL(18,3),
    IN `TavId` INT,
    IN `TavAmount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `DiscountAmount` DECIMAL(18,3),
    IN `Start` DATETIME,
    IN `End` DATETIME,
    IN `Description` TEXT,
    IN `QuotationId` INT
)
BEGIN
    INSERT INTO `smg_quotation_item` (`Reference`, `ProductId`, `Quantity`, `WithoutTaxUnitPrice`, `UnitPrice`, `WithoutTaxAmount`, `Amount`, `TavId`, `TavAmount`, `Discount`, `DiscountAmount`, `Start`, `End`, `Description`, `QuotationId`)
    VALUES (`Reference`, `ProductId`, `Quantity`, `WithoutTaxUnitPrice`, `UnitPrice`, `WithoutTaxAmount`, `Amount`, `TavId`, `TavAmount`, `Discount`, `DiscountAmount`, `Start`, `End`, `Description`, `QuotationId`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_quotation_item_u`$$
CREATE PROCEDURE `ps_smg_quotation_item_u`(
    IN `Id` INT,
    IN `Reference` VARCHAR(255),
    IN `ProductId` INT,
    IN `Quantity` DECIMAL(18,3),
    IN `WithoutTaxUnitPrice` DECIMAL(18,3),
    IN `UnitPrice` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Amount` DECIMAL(18,3),
    IN `TavId` INT,
    IN `TavAmount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `DiscountAmount` DECIMAL(18,3),
    IN `Start` DATETIME,
    IN `End` DATETIME,
    IN `Description` TEXT,
    IN `QuotationId` INT
)
BEGIN
    UPDATE `smg_quotation_item` t
    SET t.`Reference` = `Reference`,
        t.`ProductId` = `ProductId`,
        t.`Quantity` = `Quantity`,
        t.`WithoutTaxUnitPrice` = `WithoutTaxUnitPrice`,
        t.`UnitPrice` = `UnitPrice`,
        t.`WithoutTaxAmount` = `WithoutTaxAmount`,
        t.`Amount` = `Amount`,
        t.`TavId` = `TavId`,
        t.`TavAmount` = `TavAmount`,
        t.`Discount` = `Discount`,
        t.`DiscountAmount` = `DiscountAmount`,
        t.`Start` = `Start`,
        t.`End` = `End`,
        t.`Description` = `Description`,
        t.`QuotationId` = `QuotationId`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_quotation_item_d`$$
CREATE PROCEDURE `ps_smg_quotation_item_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_quotation_item` t WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_quotation_item_s`$$
CREATE PROCEDURE `ps_smg_quotation_item_s`(
    IN `id` INT,
    IN `quotationId` INT
)
BEGIN
    SELECT t.*
    FROM `smg_quotation_item` t
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`quotationId` IS NULL OR t.`QuotationId` = `quotationId`)
    ORDER BY t.`Id`;
END$$

-- Transferred and not transferred quotations over a period, one row.
DROP PROCEDURE IF EXISTS `ps_smg_quotation_statics`$$
CREATE PROCEDURE `ps_smg_quotation_statics`(
    IN `exerciceId` INT,
    IN `from` DATETIME,
    IN `to` DATETIME,
    IN `isValidated` TINYINT(1),
    IN `commercialId` INT
)
BEGIN
    SELECT CAST(COALESCE(SUM(t.`IsTransferred` = 1), 0) AS SIGNED) AS `Transferred`,
           CAST(COALESCE(SUM(COALESCE(t.`IsTransferred`, 0) = 0), 0) AS SIGNED) AS `NotTransferred`,
           NULL AS `Month`, `from` AS `From`, `to` AS `To`
    FROM `smg_quotation` t
    WHERE t.`ExerciceId` = `exerciceId`
      AND (COALESCE(`isValidated`, 0) = 0 OR t.`IsValidated` = 1)
      AND (`commercialId` IS NULL OR t.`CommercialId` = `commercialId`)
      AND (`from` IS NULL OR t.`Date` >= `from`)
      AND (`to` IS NULL OR t.`Date` < DATE_ADD(DATE(`to`), INTERVAL 1 DAY));
END$$

DELIMITER ;


-- ====================================================================================================
-- Sales: customer orders
-- Customer order header and lines, and the order state (ordered against delivered quantities).
-- ====================================================================================================

DROP TABLE IF EXISTS `smg_customer_order`;
CREATE TABLE `smg_customer_order` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Number` VARCHAR(255) NULL,
    `Reference` VARCHAR(255) NULL,
    `Date` DATETIME NULL,
    `IsValidated` TINYINT(1) NULL,
    `Status` TINYINT(1) NULL,
    `Discount` DECIMAL(18,3) NULL,
    `AdvancePayment` DECIMAL(18,3) NULL,
    `ConditionId` INT NULL,
    `WithoutTaxAmount` DECIMAL(18,3) NULL,
    `TavAmount` DECIMAL(18,3) NULL,
    `TTC` DECIMAL(18,3) NULL,
    `Observation` TEXT NULL,
    `ExerciceId` INT NULL,
    `CommercialId` INT NULL,
    `ShippingModeId` INT NULL,
    `IsTransferred` TINYINT(1) NULL,
    `Etag` CHAR(36) NULL,
    `CustomerId` INT NULL,
    `DeliveryDate` DATETIME NULL,
    `QuotationId` INT NULL,
    KEY `IX_smg_customer_order_CustomerId` (`CustomerId`),
    UNIQUE KEY `unique_smg_customer_order_number` (`ExerciceId`, `Number`),
    KEY `IX_smg_customer_order_QuotationId` (`QuotationId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `smg_customer_order_item`;
CREATE TABLE `smg_customer_order_item` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Reference` VARCHAR(255) NULL,
    `ProductId` INT NULL,
    `Quantity` DECIMAL(18,3) NULL,
    `WithoutTaxUnitPrice` DECIMAL(18,3) NULL,
    `UnitPrice` DECIMAL(18,3) NULL,
    `WithoutTaxAmount` DECIMAL(18,3) NULL,
    `Amount` DECIMAL(18,3) NULL,
    `TavId` INT NULL,
    `TavAmount` DECIMAL(18,3) NULL,
    `Discount` DECIMAL(18,3) NULL,
    `DiscountAmount` DECIMAL(18,3) NULL,
    `Start` DATETIME NULL,
    `End` DATETIME NULL,
    `Description` TEXT NULL,
    `OrderId` INT NULL,
    KEY `IX_smg_customer_order_item_OrderId` (`OrderId`),
    KEY `IX_smg_customer_order_item_ProductId` (`ProductId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DELIMITER $$

DROP PROCEDURE IF EXISTS `ps_smg_customer_order_i`$$
CREATE PROCEDURE `ps_smg_customer_order_i`(
    IN `date` DATETIME,
    IN `delivery_date` DATETIME,
    IN `is_validated` TINYINT(1),
    IN `observation` TEXT,
    IN `quotation_id` INT,
    IN `number` VARCHAR(255),
    IN `reference` VARCHAR(255),
    IN `customer_id` INT,
    IN `tav_amount` DECIMAL(18,3),
    IN `ttc` DECIMAL(18,3),
    IN `without_tax_amount` DECIMAL(18,3),
    IN `discount` DECIMAL(18,3),
    IN `exercice_id` INT,
    IN `advance_payment` DECIMAL(18,3),
    IN `status` TINYINT(1),
    IN `condition_id` INT,
    IN `commercial_id` INT,
    IN `shipping_mode_id` INT,
    IN `is_transferred` TINYINT(1),
    IN `etag` CHAR(36)
)
BEGIN
    INSERT INTO `smg_customer_order` (`Date`, `DeliveryDate`, `IsValidated`, `Observation`, `QuotationId`, `Number`, `Reference`, `CustomerId`, `TavAmount`, `TTC`, `WithoutTaxAmount`, `Discount`, `ExerciceId`, `AdvancePayment`, `Status`, `ConditionId`, `CommercialId`, `ShippingModeId`, `IsTransferred`, `Etag`)
    VALUES (`date`, `delivery_date`, `is_validated`, `observation`, `quotation_id`, `number`, `reference`, `customer_id`, `tav_amount`, `ttc`, `without_tax_amount`, `discount`, `exercice_id`, `advance_payment`, `status`, `condition_id`, `commercial_id`, `shipping_mode_id`, `is_transferred`, `etag`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_order_u`$$
CREATE PROCEDURE `ps_smg_customer_order_u`(
    IN `id` INT,
    IN `date` DATETIME,
    IN `delivery_date` DATETIME,
    IN `is_validated` TINYINT(1),
    IN `observation` TEXT,
    IN `quotation_id` INT,
    IN `number` VARCHAR(255),
    IN `reference` VARCHAR(255),
    IN `customer_id` INT,
    IN `tav_amount` DECIMAL(18,3),
    IN `ttc` DECIMAL(18,3),
    IN `without_tax_amount` DECIMAL(18,3),
    IN `discount` DECIMAL(18,3),
    IN `exercice_id` INT,
    IN `advance_payment` DECIMAL(18,3),
    IN `status` TINYINT(1),
    IN `condition_id` INT,
    IN `commercial_id` INT,
    IN `shipping_mode_id` INT,
    IN `is_transferred` TINYINT(1),
    IN `etag` CHAR(36)
)
BEGIN
    UPDATE `smg_customer_order` t
    SET t.`Date` = `date`,
        t.`DeliveryDate` = `delivery_date`,
        t.`IsValidated` = `is_validated`,
        t.`Observation` = `observation`,
        t.`QuotationId` = `quotation_id`,
        t.`Number` = `number`,
        t.`Reference` = `reference`,
        t.`CustomerId` = `customer_id`,
        t.`TavAmount` = `tav_amount`,
        t.`TTC` = `ttc`,
        t.`WithoutTaxAmount` = `without_tax_amount`,
        t.`Discount` = `discount`,
        t.`ExerciceId` = `exercice_id`,
        t.`AdvancePayment` = `advance_payment`,
        t.`Status` = `status`,
        t.`ConditionId` = `condition_id`,
        t.`CommercialId` = `commercial_id`,
        t.`ShippingModeId` = `shipping_mode_id`,
        t.`IsTransferred` = `is_transferred`,
        t.`Etag` = `etag`
    WHERE t.`Id` = `id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_order_d`$$
CREATE PROCEDURE `ps_smg_customer_order_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_customer_order` t WHERE t.`Id` = `Id`;
END$$

-- Orders with their customer (split on id), then one pagination row with the totals.
DROP PROCEDURE IF EXISTS `ps_smg_customer_order_s`$$
CREATE PROCEDURE `ps_smg_customer_order_s`(
    IN `id` INT,
    IN `keyword` VARCHAR(255),
    IN `start_date` DATETIME,
    IN `end_date` DATETIME,
    IN `customer_id` INT,
    IN `commercial_id` INT,
    IN `status_id` INT,
    IN `exercice_id` INT,
    IN `quotation_id` INT,
    IN `offset` INT,
    IN `size` INT
)
BEGIN
    SELECT t.*, c.*
    FROM `smg_customer_order` t
    LEFT JOIN `smg_customer` c ON c.`Id` = t.`CustomerId`
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`keyword` IS NULL OR `keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `keyword`, '%')
           OR c.`Name` LIKE CONCAT('%', `keyword`, '%'))
      AND (`start_date` IS NULL OR t.`Date` >= `start_date`)
      AND (`end_date` IS NULL OR t.`Date` < DATE_ADD(DATE(`end_date`), INTERVAL 1 DAY))
      AND (`customer_id` IS NULL OR t.`CustomerId` = `customer_id`)
      AND (`commercial_id` IS NULL OR t.`CommercialId` = `commercial_id`)
      AND (`status_id` IS NULL OR CASE WHEN t.`IsTransferred` THEN 6 WHEN t.`IsValidated` THEN 1 ELSE 0 END = `status_id`)
      AND (`exercice_id` IS NULL OR t.`ExerciceId` = `exercice_id`)
      AND (`quotation_id` IS NULL OR t.`QuotationId` = `quotation_id`)
    ORDER BY t.`Date` DESC, t.`Id` DESC
    LIMIT `offset`, `size`;

    SELECT COUNT(*) AS `Total`,
           COALESCE(SUM(t.`WithoutTaxAmount`), 0) AS `TotalWithoutTaxAmount`,
           COALESCE(SUM(t.`TavAmount`), 0) AS `TotalTavAmount`,
           COALESCE(SUM(t.`TTC`), 0) AS `TotalTTC`,
           COALESCE(SUM(t.`AdvancePayment`), 0) AS `TotalAdvancePayment`,
           COALESCE(SUM(t.`Discount`), 0) AS `TotalDiscount`
    FROM `smg_customer_order` t
    LEFT JOIN `smg_customer` c ON c.`Id` = t.`CustomerId`
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`keyword` IS NULL OR `keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `keyword`, '%')
           OR c.`Name` LIKE CONCAT('%', `keyword`, '%'))
      AND (`start_date` IS NULL OR t.`Date` >= `start_date`)
      AND (`end_date` IS NULL OR t.`Date` < DATE_ADD(DATE(`end_date`), INTERVAL 1 DAY))
      AND (`customer_id` IS NULL OR t.`CustomerId` = `customer_id`)
      AND (`commercial_id` IS NULL OR t.`CommercialId` = `commercial_id`)
      AND (`status_id` IS NULL OR CASE WHEN t.`IsTransferred` THEN 6 WHEN t.`IsValidated` THEN 1 ELSE 0 END = `status_id`)
      AND (`exercice_id` IS NULL OR t.`ExerciceId` = `exercice_id`)
      AND (`quotation_id` IS NULL OR t.`QuotationId` = `quotation_id`);
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_order_item_i`$$
CREATE PROCEDURE `ps_smg_customer_order_item_i`(
    IN `Reference` VARCHAR(255),
    IN `ProductId` INT,
    IN `Quantity` DECIMAL(18,3),
    IN `WithoutTaxUnitPrice` DECIMAL(18,3),
    IN `UnitPrice` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Amount` DECIMAL(18,3),
    IN `TavId` INT,
    IN `TavAmount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `DiscountAmount` DECIMAL(18,3),
    IN `Start` DATETIME,
    IN `End` DATETIME,
    IN `Description` TEXT,
    IN `OrderId` INT
)
BEGIN
    INSERT INTO `smg_customer_order_item` (`Reference`, `ProductId`, `Quantity`, `WithoutTaxUnitPrice`, `UnitPrice`, `WithoutTaxAmount`, `Amount`, `TavId`, `TavAmount`, `Discount`, `DiscountAmount`, `Start`, `End`, `Description`, `OrderId`)
    VALUES (`Reference`, `ProductId`, `Quantity`, `WithoutTaxUnitPrice`, `UnitPrice`, `WithoutTaxAmount`, `Amount`, `TavId`, `TavAmount`, `Discount`, `DiscountAmount`, `Start`, `End`, `Description`, `OrderId`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_order_item_u`$$
CREATE PROCEDURE `ps_smg_customer_order_item_u`(
    IN `Id` INT,
    IN `Reference` VARCHAR(255),
    IN `ProductId` INT,
    IN `Quantity` DECIMAL(18,3),
    IN `WithoutTaxUnitPrice` DECIMAL(18,3),
    IN `UnitPrice` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Amount` DECIMAL(18,3),
    IN `TavId` INT,
    IN `TavAmount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `DiscountAmount` DECIMAL(18,3),
    IN `Start` DATETIME,
    IN `End` DATETIME,
    IN `Description` TEXT,
    IN `OrderId` INT
)
BEGIN
    UPDATE `smg_customer_order_item` t
    SET t.`Reference` = `Reference`,
        t.`ProductId` = `ProductId`,
        t.`Quantity` = `Quantity`,
        t.`WithoutTaxUnitPrice` = `WithoutTaxUnitPrice`,
        t.`UnitPrice` = `UnitPrice`,
        t.`WithoutTaxAmount` = `WithoutTaxAmount`,
        t.`Amount` = `Amount`,
        t.`TavId` = `TavId`,
        t.`TavAmount` = `TavAmount`,
        t.`Discount` = `Discount`,
        t.`DiscountAmount` = `DiscountAmount`,
        t.`Start` = `Start`,
        t.`End` = `End`,
        t.`Description` = `Description`,
        t.`OrderId` = `OrderId`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_order_item_d`$$
CREATE PROCEDURE `ps_smg_customer_order_item_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_customer_order_item` t WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_order_item_s`$$
CREATE PROCEDURE `ps_smg_customer_order_item_s`(
    IN `id` INT,
    IN `order_id` INT
)
BEGIN
    SELECT t.*
    FROM `smg_customer_order_item` t
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`order_id` IS NULL OR t.`OrderId` = `order_id`)
    ORDER BY t.`Id`;
END$$

-- Order lines with the quantity delivered so far (deliveries made from the order).
DROP PROCEDURE IF EXISTS `ps_smg_customer_order_state_s`$$
CREATE PROCEDURE `ps_smg_customer_order_state_s`(
    IN `commercial_id` INT,
    IN `customer_id` INT,
    IN `product_id` INT,
    IN `start` DATETIME,
    IN `end` DATETIME,
    IN `exercice_id` INT
)
BEGIN
    SELECT c.`Name` AS `ThirdName`, c.`Number` AS `ThirdNumber`, o.`Number`,
           p.`InternalReference` AS `ProductNumber`, p.`Designation` AS `ProductDesignation`,
           o.`Date`, o.`DeliveryDate`,
           CAST(it.`Quantity` AS SIGNED) AS `Quantity`,
           CAST(COALESCE((SELECT SUM(di.`Quantity`)
                          FROM `smg_good_delivery_item` di
                          INNER JOIN `smg_good_delivery` d ON d.`Id` = di.`DeliveryId`
                          WHERE d.`OrderId` = o.`Id` AND di.`ProductId` = it.`ProductId`), 0) AS SIGNED) AS `DeliveredQuantity`,
           it.`WithoutTaxAmount`
    FROM `smg_customer_order_item` it
    INNER JOIN `smg_customer_order` o ON o.`Id` = it.`OrderId`
    LEFT JOIN `smg_customer` c ON c.`Id` = o.`CustomerId`
    LEFT JOIN `smg_product` p ON p.`Id` = it.`ProductId`
    WHERE (`exercice_id` IS NULL OR o.`ExerciceId` = `exercice_id`)
      AND (`commercial_id` IS NULL OR o.`CommercialId` = `commercial_id`)
      AND (`customer_id` IS NULL OR o.`CustomerId` = `customer_id`)
      AND (`product_id` IS NULL OR it.`ProductId` = `product_id`)
      AND (`start` IS NULL OR o.`Date` >= `start`)
      AND (`end` IS NULL OR o.`Date` < DATE_ADD(DATE(`end`), INTERVAL 1 DAY))
    ORDER BY o.`Date`, o.`Id`, it.`Id`;
END$$

DELIMITER ;


-- ====================================================================================================
-- Sales: good deliveries
-- Delivery note header and lines. The service takes delivered quantities out of stock (stock movements).
-- ====================================================================================================

DROP TABLE IF EXISTS `smg_good_delivery`;
CREATE TABLE `smg_good_delivery` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Number` VARCHAR(255) NULL,
    `Reference` VARCHAR(255) NULL,
    `Date` DATETIME NULL,
    `IsValidated` TINYINT(1) NULL,
    `Status` TINYINT(1) NULL,
    `Discount` DECIMAL(18,3) NULL,
    `AdvancePayment` DECIMAL(18,3) NULL,
    `ConditionId` INT NULL,
    `WithoutTaxAmount` DECIMAL(18,3) NULL,
    `TavAmount` DECIMAL(18,3) NULL,
    `TTC` DECIMAL(18,3) NULL,
    `Observation` TEXT NULL,
    `ExerciceId` INT NULL,
    `CommercialId` INT NULL,
    `ShippingModeId` INT NULL,
    `IsTransferred` TINYINT(1) NULL,
    `Etag` CHAR(36) NULL,
    `CustomerId` INT NULL,
    `DeliveryDate` DATETIME NULL,
    `OrderId` INT NULL,
    `QuotationId` INT NULL,
    KEY `IX_smg_good_delivery_CustomerId` (`CustomerId`),
    UNIQUE KEY `unique_smg_good_delivery_number` (`ExerciceId`, `Number`),
    KEY `IX_smg_good_delivery_OrderId` (`OrderId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `smg_good_delivery_item`;
CREATE TABLE `smg_good_delivery_item` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Reference` VARCHAR(255) NULL,
    `ProductId` INT NULL,
    `Quantity` DECIMAL(18,3) NULL,
    `WithoutTaxUnitPrice` DECIMAL(18,3) NULL,
    `UnitPrice` DECIMAL(18,3) NULL,
    `WithoutTaxAmount` DECIMAL(18,3) NULL,
    `Amount` DECIMAL(18,3) NULL,
    `TavId` INT NULL,
    `TavAmount` DECIMAL(18,3) NULL,
    `Discount` DECIMAL(18,3) NULL,
    `DiscountAmount` DECIMAL(18,3) NULL,
    `Start` DATETIME NULL,
    `End` DATETIME NULL,
    `Description` TEXT NULL,
    `DeliveryId` INT NULL,
    KEY `IX_smg_good_delivery_item_DeliveryId` (`DeliveryId`),
    KEY `IX_smg_good_delivery_item_ProductId` (`ProductId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DELIMITER $$

DROP PROCEDURE IF EXISTS `ps_smg_good_delivery_i`$$
CREATE PROCEDURE `ps_smg_good_delivery_i`(
    IN `Date` DATETIME,
    IN `DeliveryDate` DATETIME,
    IN `IsValidated` TINYINT(1),
    IN `Observation` TEXT,
    IN `OrderId` INT,
    IN `Number` VARCHAR(255),
    IN `Reference` VARCHAR(255),
    IN `CustomerId` INT,
    IN `TavAmount` DECIMAL(18,3),
    IN `TTC` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `ExerciceId` INT,
    IN `AdvancePayment` DECIMAL(18,3),
    IN `Status` TINYINT(1),
    IN `ShippingModeId` INT,
    IN `ConditionId` INT,
    IN `QuotationId` INT,
    IN `CommercialId` INT,
    IN `IsTransferred` TINYINT(1),
    IN `Etag` CHAR(36)
)
BEGIN
    INSERT INTO `smg_good_delivery` (`Date`, `DeliveryDate`, `IsValidated`, `Observation`, `OrderId`, `Number`, `Reference`, `CustomerId`, `TavAmount`, `TTC`, `WithoutTaxAmount`, `Discount`, `ExerciceId`, `AdvancePayment`, `Status`, `ShippingModeId`, `ConditionId`, `QuotationId`, `CommercialId`, `IsTransferred`, `Etag`)
    VALUES (`Date`, `DeliveryDate`, `IsValidated`, `Observation`, `OrderId`, `Number`, `Reference`, `CustomerId`, `TavAmount`, `TTC`, `WithoutTaxAmount`, `Discount`, `ExerciceId`, `AdvancePayment`, `Status`, `ShippingModeId`, `ConditionId`, `QuotationId`, `CommercialId`, `IsTransferred`, `Etag`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_good_delivery_u`$$
CREATE PROCEDURE `ps_smg_good_delivery_u`(
    IN `Id` INT,
    IN `Date` DATETIME,
    IN `DeliveryDate` DATETIME,
    IN `IsValidated` TINYINT(1),
    IN `Observation` TEXT,
    IN `OrderId` INT,
    IN `Number` VARCHAR(255),
    IN `Reference` VARCHAR(255),
    IN `CustomerId` INT,
    IN `TavAmount` DECIMAL(18,3),
    IN `TTC` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `ExerciceId` INT,
    IN `AdvancePayment` DECIMAL(18,3),
    IN `Status` TINYINT(1),
    IN `ShippingModeId` INT,
    IN `ConditionId` INT,
    IN `QuotationId` INT,
    IN `CommercialId` INT,
    IN `IsTransferred` TINYINT(1),
    IN `Etag` CHAR(36)
)
BEGIN
    UPDATE `smg_good_delivery` t
    SET t.`Date` = `Date`,
        t.`DeliveryDate` = `DeliveryDate`,
        t.`IsValidated` = `IsValidated`,
        t.`Observation` = `Observation`,
        t.`OrderId` = `OrderId`,
        t.`Number` = `Number`,
        t.`Reference` = `Reference`,
        t.`CustomerId` = `CustomerId`,
        t.`TavAmount` = `TavAmount`,
        t.`TTC` = `TTC`,
        t.`WithoutTaxAmount` = `WithoutTaxAmount`,
        t.`Discount` = `Discount`,
        t.`ExerciceId` = `ExerciceId`,
        t.`AdvancePayment` = `AdvancePayment`,
        t.`Status` = `Status`,
        t.`ShippingModeId` = `ShippingModeId`,
        t.`ConditionId` = `ConditionId`,
        t.`QuotationId` = `QuotationId`,
        t.`CommercialId` = `CommercialId`,
        t.`IsTransferred` = `IsTransferred`,
        t.`Etag` = `Etag`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_good_delivery_d`$$
CREATE PROCEDURE `ps_smg_good_delivery_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_good_delivery` t WHERE t.`Id` = `Id`;
END$$

-- Deliveries with their customer (split on id), then one pagination row with the totals.
DROP PROCEDURE IF EXISTS `ps_smg_good_delivery_s`$$
CREATE PROCEDURE `ps_smg_good_delivery_s`(
    IN `id` INT,
    IN `keyword` VARCHAR(255),
    IN `startDate` DATETIME,
    IN `endDate` DATETIME,
    IN `customerId` INT,
    IN `commercialId` INT,
    IN `statusId` INT,
    IN `exerciceId` INT,
    IN `companyId` INT,
    IN `quotationId` INT,
    IN `orderId` INT,
    IN `offset` INT,
    IN `limit` INT
)
BEGIN
    SELECT t.*, c.*
    FROM `smg_good_delivery` t
    LEFT JOIN `smg_customer` c ON c.`Id` = t.`CustomerId`
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`keyword` IS NULL OR `keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `keyword`, '%')
           OR c.`Name` LIKE CONCAT('%', `keyword`, '%'))
      AND (`startDate` IS NULL OR t.`Date` >= `startDate`)
      AND (`endDate` IS NULL OR t.`Date` < DATE_ADD(DATE(`endDate`), INTERVAL 1 DAY))
      AND (`customerId` IS NULL OR t.`CustomerId` = `customerId`)
      AND (`commercialId` IS NULL OR t.`CommercialId` = `commercialId`)
      AND (`statusId` IS NULL OR CASE WHEN t.`IsTransferred` THEN 6 WHEN t.`IsValidated` THEN 1 ELSE 0 END = `statusId`)
      AND (`exerciceId` IS NULL OR t.`ExerciceId` = `exerciceId`)
      AND (`companyId` IS NULL OR t.`ExerciceId` IN (SELECT e.`Id` FROM `smg_company_exercice` e WHERE e.`CompanyId` = `companyId`))
      AND (`quotationId` IS NULL OR t.`QuotationId` = `quotationId`)
      AND (`orderId` IS NULL OR t.`OrderId` = `orderId`)
    ORDER BY t.`Date` DESC, t.`Id` DESC
    LIMIT `offset`, `limit`;

    SELECT COUNT(*) AS `Total`,
           COALESCE(SUM(t.`WithoutTaxAmount`), 0) AS `TotalWithoutTaxAmount`,
           COALESCE(SUM(t.`TavAmount`), 0) AS `TotalTavAmount`,
           COALESCE(SUM(t.`TTC`), 0) AS `TotalTTC`,
           COALESCE(SUM(t.`AdvancePayment`), 0) AS `TotalAdvancePayment`,
           COALESCE(SUM(t.`Discount`), 0) AS `TotalDiscount`
    FROM `smg_good_delivery` t
    LEFT JOIN `smg_customer` c ON c.`Id` = t.`CustomerId`
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`keyword` IS NULL OR `keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `keyword`, '%')
           OR c.`Name` LIKE CONCAT('%', `keyword`, '%'))
      AND (`startDate` IS NULL OR t.`Date` >= `startDate`)
      AND (`endDate` IS NULL OR t.`Date` < DATE_ADD(DATE(`endDate`), INTERVAL 1 DAY))
      AND (`customerId` IS NULL OR t.`CustomerId` = `customerId`)
      AND (`commercialId` IS NULL OR t.`CommercialId` = `commercialId`)
      AND (`statusId` IS NULL OR CASE WHEN t.`IsTransferred` THEN 6 WHEN t.`IsValidated` THEN 1 ELSE 0 END = `statusId`)
      AND (`exerciceId` IS NULL OR t.`ExerciceId` = `exerciceId`)
      AND (`companyId` IS NULL OR t.`ExerciceId` IN (SELECT e.`Id` FROM `smg_company_exercice` e WHERE e.`CompanyId` = `companyId`))
      AND (`quotationId` IS NULL OR t.`QuotationId` = `quotationId`)
      AND (`orderId` IS NULL OR t.`OrderId` = `orderId`);
END$$

DROP PROCEDURE IF EXISTS `ps_smg_good_delivery_item_i`$$
CREATE PROCEDURE `ps_smg_good_delivery_item_i`(
    IN `Reference` VARCHAR(255),
    IN `ProductId` INT,
    IN `Quantity` DECIMAL(18,3),
    IN `WithoutTaxUnitPrice` DECIMAL(18,3),
    IN `UnitPrice` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Amount` DECIMAL(18,3),
    IN `TavId` INT,
    IN `TavAmount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `DiscountAmount` DECIMAL(18,3),
    IN `Start` DATETIME,
    IN `End` DATETIME,
    IN `Description` TEXT,
    IN `DeliveryId` INT
)
BEGIN
    INSERT INTO `smg_good_delivery_item` (`Reference`, `ProductId`, `Quantity`, `WithoutTaxUnitPrice`, `UnitPrice`, `WithoutTaxAmount`, `Amount`, `TavId`, `TavAmount`, `Discount`, `DiscountAmount`, `Start`, `End`, `Description`, `DeliveryId`)
    VALUES (`Reference`, `ProductId`, `Quantity`, `WithoutTaxUnitPrice`, `UnitPrice`, `WithoutTaxAmount`, `Amount`, `TavId`, `TavAmount`, `Discount`, `DiscountAmount`, `Start`, `End`, `Description`, `DeliveryId`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_good_delivery_item_u`$$
CREATE PROCEDURE `ps_smg_good_delivery_item_u`(
    IN `Id` INT,
    IN `Reference` VARCHAR(255),
    IN `ProductId` INT,
    IN `Quantity` DECIMAL(18,3),
    IN `WithoutTaxUnitPrice` DECIMAL(18,3),
    IN `UnitPrice` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Amount` DECIMAL(18,3),
    IN `TavId` INT,
    IN `TavAmount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `DiscountAmount` DECIMAL(18,3),
    IN `Start` DATETIME,
    IN `End` DATETIME,
    IN `Description` TEXT,
    IN `DeliveryId` INT
)
BEGIN
    UPDATE `smg_good_delivery_item` t
    SET t.`Reference` = `Reference`,
        t.`ProductId` = `ProductId`,
        t.`Quantity` = `Quantity`,
        t.`WithoutTaxUnitPrice` = `WithoutTaxUnitPrice`,
        t.`UnitPrice` = `UnitPrice`,
        t.`WithoutTaxAmount` = `WithoutTaxAmount`,
        t.`Amount` = `Amount`,
        t.`TavId` = `TavId`,
        t.`TavAmount` = `TavAmount`,
        t.`Discount` = `Discount`,
        t.`DiscountAmount` = `DiscountAmount`,
        t.`Start` = `Start`,
        t.`End` = `End`,
        t.`Description` = `Description`,
        t.`DeliveryId` = `DeliveryId`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_good_delivery_item_d`$$
CREATE PROCEDURE `ps_smg_good_delivery_item_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_good_delivery_item` t WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_good_delivery_item_s`$$
CREATE PROCEDURE `ps_smg_good_delivery_item_s`(
    IN `id` INT,
    IN `delivery_id` INT
)
BEGIN
    SELECT t.*
    FROM `smg_good_delivery_item` t
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`delivery_id` IS NULL OR t.`DeliveryId` = `delivery_id`)
    ORDER BY t.`Id`;
END$$

DELIMITER ;


-- ====================================================================================================
-- Sales: customer invoices
-- Invoice header and lines, other expenses and other taxes of an invoice, and payment deadlines
-- (late payment statement data).
-- ====================================================================================================

DROP TABLE IF EXISTS `smg_customer_invoice`;
CREATE TABLE `smg_customer_invoice` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Number` VARCHAR(255) NULL,
    `Reference` VARCHAR(255) NULL,
    `Date` DATETIME NULL,
    `IsValidated` TINYINT(1) NULL,
    `Status` TINYINT(1) NULL,
    `Discount` DECIMAL(18,3) NULL,
    `AdvancePayment` DECIMAL(18,3) NULL,
    `ConditionId` INT NULL,
    `WithoutTaxAmount` DECIMAL(18,3) NULL,
    `TavAmount` DECIMAL(18,3) NULL,
    `TTC` DECIMAL(18,3) NULL,
    `Observation` TEXT NULL,
    `ExerciceId` INT NULL,
    `CommercialId` INT NULL,
    `ShippingModeId` INT NULL,
    `IsTransferred` TINYINT(1) NULL,
    `Etag` CHAR(36) NULL,
    `CustomerId` INT NULL,
    `DeliveryDate` DATETIME NULL,
    `QuotationId` INT NULL,
    `OrderId` INT NULL,
    `DeliveryId` INT NULL,
    `OtherTaxes` DECIMAL(18,3) NULL,
    `OtherExpense` DECIMAL(18,3) NULL,
    KEY `IX_smg_customer_invoice_CustomerId` (`CustomerId`),
    UNIQUE KEY `unique_smg_customer_invoice_number` (`ExerciceId`, `Number`),
    KEY `IX_smg_customer_invoice_DeliveryId` (`DeliveryId`),
    KEY `IX_smg_customer_invoice_OrderId` (`OrderId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `smg_customer_invoice_item`;
CREATE TABLE `smg_customer_invoice_item` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Reference` VARCHAR(255) NULL,
    `ProductId` INT NULL,
    `Quantity` DECIMAL(18,3) NULL,
    `WithoutTaxUnitPrice` DECIMAL(18,3) NULL,
    `UnitPrice` DECIMAL(18,3) NULL,
    `WithoutTaxAmount` DECIMAL(18,3) NULL,
    `Amount` DECIMAL(18,3) NULL,
    `TavId` INT NULL,
    `TavAmount` DECIMAL(18,3) NULL,
    `Discount` DECIMAL(18,3) NULL,
    `DiscountAmount` DECIMAL(18,3) NULL,
    `Start` DATETIME NULL,
    `End` DATETIME NULL,
    `Description` TEXT NULL,
    `InvoiceId` INT NULL,
    KEY `IX_smg_customer_invoice_item_InvoiceId` (`InvoiceId`),
    KEY `IX_smg_customer_invoice_item_ProductId` (`ProductId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `smg_customer_invoice_other_expense`;
CREATE TABLE `smg_customer_invoice_other_expense` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `InvoiceId` INT NULL,
    `OtherId` INT NULL,
    `Value` DECIMAL(18,3) NULL,
    `Amount` DECIMAL(18,3) NULL,
    `WithoutTaxAmount` DECIMAL(18,3) NULL,
    `TvaAmount` DECIMAL(18,3) NULL,
    KEY `IX_smg_customer_invoice_other_expense_InvoiceId` (`InvoiceId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `smg_customer_invoice_other_taxe`;
CREATE TABLE `smg_customer_invoice_other_taxe` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `ItemId` INT NULL,
    `InvoiceId` INT NULL,
    `TaxeId` INT NULL,
    `Value` DECIMAL(18,3) NULL,
    KEY `IX_smg_customer_invoice_other_taxe_InvoiceId` (`InvoiceId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `smg_payment_deadline`;
CREATE TABLE `smg_payment_deadline` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `InvoiceId` INT NULL,
    `DateConstatation` DATETIME NULL,
    `DateJugementDefinitif` DATETIME NULL,
    `DatePaiementHorsDelai` DATETIME NULL,
    `DateRecoursJudiciaire` DATETIME NULL,
    `MontantApresJugement` DECIMAL(18,3) NULL,
    `MontantObjetDeLitige` DECIMAL(18,3) NULL,
    `NatureMarchandise` VARCHAR(255) NULL,
    `DelaiPaiementSecteurActivite` INT NULL,
    KEY `IX_smg_payment_deadline_InvoiceId` (`InvoiceId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DELIMITER $$

DROP PROCEDURE IF EXISTS `ps_smg_customer_invoice_i`$$
CREATE PROCEDURE `ps_smg_customer_invoice_i`(
    IN `date` DATETIME,
    IN `delivery_date` DATETIME,
    IN `is_validated` TINYINT(1),
    IN `observation` TEXT,
    IN `quotation_id` INT,
    IN `number` VARCHAR(255),
    IN `reference` VARCHAR(255),
    IN `customer_id` INT,
    IN `tav_amount` DECIMAL(18,3),
    IN `ttc` DECIMAL(18,3),
    IN `without_tax_amount` DECIMAL(18,3),
    IN `discount` DECIMAL(18,3),
    IN `exercice_id` INT,
    IN `advance_payment` DECIMAL(18,3),
    IN `status` TINYINT(1),
    IN `condition_id` INT,
    IN `delivery_id` INT,
    IN `order_id` INT,
    IN `commercial_id` INT,
    IN `shipping_mode_id` INT,
    IN `other_taxes` DECIMAL(18,3),
    IN `is_transferred` TINYINT(1),
    IN `etag` CHAR(36),
    IN `other_expense` DECIMAL(18,3)
)
BEGIN
    INSERT INTO `smg_customer_invoice` (`Date`, `DeliveryDate`, `IsValidated`, `Observation`, `QuotationId`, `Number`, `Reference`, `CustomerId`, `TavAmount`, `TTC`, `WithoutTaxAmount`, `Discount`, `ExerciceId`, `AdvancePayment`, `Status`, `ConditionId`, `DeliveryId`, `OrderId`, `CommercialId`, `ShippingModeId`, `OtherTaxes`, `IsTransferred`, `Etag`, `OtherExpense`)
    VALUES (`date`, `delivery_date`, `is_validated`, `observation`, `quotation_id`, `number`, `reference`, `customer_id`, `tav_amount`, `ttc`, `without_tax_amount`, `discount`, `exercice_id`, `advance_payment`, `status`, `condition_id`, `delivery_id`, `order_id`, `commercial_id`, `shipping_mode_id`, `other_taxes`, `is_transferred`, `etag`, `other_expense`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_invoice_u`$$
CREATE PROCEDURE `ps_smg_customer_invoice_u`(
    IN `id` INT,
    IN `date` DATETIME,
    IN `delivery_date` DATETIME,
    IN `is_validated` TINYINT(1),
    IN `observation` TEXT,
    IN `quotation_id` INT,
    IN `number` VARCHAR(255),
    IN `reference` VARCHAR(255),
    IN `customer_id` INT,
    IN `tav_amount` DECIMAL(18,3),
    IN `ttc` DECIMAL(18,3),
    IN `without_tax_amount` DECIMAL(18,3),
    IN `discount` DECIMAL(18,3),
    IN `exercice_id` INT,
    IN `advance_payment` DECIMAL(18,3),
    IN `status` TINYINT(1),
    IN `condition_id` INT,
    IN `delivery_id` INT,
    IN `order_id` INT,
    IN `commercial_id` INT,
    IN `shipping_mode_id` INT,
    IN `other_taxes` DECIMAL(18,3),
    IN `is_transferred` TINYINT(1),
    IN `etag` CHAR(36),
    IN `other_expense` DECIMAL(18,3)
)
BEGIN
    UPDATE `smg_customer_invoice` t
    SET t.`Date` = `date`,
        t.`DeliveryDate` = `delivery_date`,
        t.`IsValidated` = `is_validated`,
        t.`Observation` = `observation`,
        t.`QuotationId` = `quotation_id`,
        t.`Number` = `number`,
        t.`Reference` = `reference`,
        t.`CustomerId` = `customer_id`,
        t.`TavAmount` = `tav_amount`,
        t.`TTC` = `ttc`,
        t.`WithoutTaxAmount` = `without_tax_amount`,
        t.`Discount` = `discount`,
        t.`ExerciceId` = `exercice_id`,
        t.`AdvancePayment` = `advance_payment`,
        t.`Status` = `status`,
        t.`ConditionId` = `condition_id`,
        t.`DeliveryId` = `delivery_id`,
        t.`OrderId` = `order_id`,
        t.`CommercialId` = `commercial_id`,
        t.`ShippingModeId` = `shipping_mode_id`,
        t.`OtherTaxes` = `other_taxes`,
        t.`IsTransferred` = `is_transferred`,
        t.`Etag` = `etag`,
        t.`OtherExpense` = `other_expense`
    WHERE t.`Id` = `id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_invoice_d`$$
CREATE PROCEDURE `ps_smg_customer_invoice_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_customer_invoice` t WHERE t.`Id` = `Id`;
END$$

-- Invoices with their customer (split on id), then one pagination row with the totals; fiscal year 0
-- is no filter (a payment's status update looks an invoice up by its id alone).
DROP PROCEDURE IF EXISTS `ps_smg_customer_invoice_s`$$
CREATE PROCEDURE `ps_smg_customer_invoice_s`(
    IN `id` INT,
    IN `keyword` VARCHAR(255),
    IN `start_date` DATETIME,
    IN `end_date` DATETIME,
    IN `customer_id` INT,
    IN `commercial_id` INT,
    IN `status_id` INT,
    IN `exercice_id` INT,
    IN `quotation_id` INT,
    IN `order_id` INT,
    IN `delivery_id` INT,
    IN `company_id` INT,
    IN `offset` INT,
    IN `size` INT
)
BEGIN
    SELECT t.*, c.*
    FROM `smg_customer_invoice` t
    LEFT JOIN `smg_customer` c ON c.`Id` = t.`CustomerId`
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`keyword` IS NULL OR `keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `keyword`, '%')
           OR c.`Name` LIKE CONCAT('%', `keyword`, '%'))
      AND (`start_date` IS NULL OR t.`Date` >= `start_date`)
      AND (`end_date` IS NULL OR t.`Date` < DATE_ADD(DATE(`end_date`), INTERVAL 1 DAY))
      AND (`customer_id` IS NULL OR t.`CustomerId` = `customer_id`)
      AND (`commercial_id` IS NULL OR t.`CommercialId` = `commercial_id`)
      AND (`status_id` IS NULL OR CASE WHEN t.`IsTransferred` THEN 6 WHEN t.`Status` THEN 5 WHEN t.`IsValidated` THEN 1 ELSE 0 END = `status_id`)
      AND (COALESCE(`exercice_id`, 0) = 0 OR t.`ExerciceId` = `exercice_id`)
      AND (`quotation_id` IS NULL OR t.`QuotationId` = `quotation_id`)
      AND (`order_id` IS NULL OR t.`OrderId` = `order_id`)
      AND (`delivery_id` IS NULL OR t.`DeliveryId` = `delivery_id`)
      AND (`company_id` IS NULL OR t.`ExerciceId` IN (SELECT e.`Id` FROM `smg_company_exercice` e WHERE e.`CompanyId` = `company_id`))
    ORDER BY t.`Date` DESC, t.`Id` DESC
    LIMIT `offset`, `size`;

    SELECT COUNT(*) AS `Total`,
           COALESCE(SUM(t.`WithoutTaxAmount`), 0) AS `TotalWithoutTaxAmount`,
           COALESCE(SUM(t.`TavAmount`), 0) AS `TotalTavAmount`,
           COALESCE(SUM(t.`TTC`), 0) AS `TotalTTC`,
           COALESCE(SUM(t.`AdvancePayment`), 0) AS `TotalAdvancePayment`,
           COALESCE(SUM(t.`Discount`), 0) AS `TotalDiscount`
    FROM `smg_customer_invoice` t
    LEFT JOIN `smg_customer` c ON c.`Id` = t.`CustomerId`
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`keyword` IS NULL OR `keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `keyword`, '%')
           OR c.`Name` LIKE CONCAT('%', `keyword`, '%'))
      AND (`start_date` IS NULL OR t.`Date` >= `start_date`)
      AND (`end_date` IS NULL OR t.`Date` < DATE_ADD(DATE(`end_date`), INTERVAL 1 DAY))
      AND (`customer_id` IS NULL OR t.`CustomerId` = `customer_id`)
      AND (`commercial_id` IS NULL OR t.`CommercialId` = `commercial_id`)
      AND (`status_id` IS NULL OR CASE WHEN t.`IsTransferred` THEN 6 WHEN t.`Status` THEN 5 WHEN t.`IsValidated` THEN 1 ELSE 0 END = `status_id`)
      AND (COALESCE(`exercice_id`, 0) = 0 OR t.`ExerciceId` = `exercice_id`)
      AND (`quotation_id` IS NULL OR t.`QuotationId` = `quotation_id`)
      AND (`order_id` IS NULL OR t.`OrderId` = `order_id`)
      AND (`delivery_id` IS NULL OR t.`DeliveryId` = `delivery_id`)
      AND (`company_id` IS NULL OR t.`ExerciceId` IN (SELECT e.`Id` FROM `smg_company_exercice` e WHERE e.`CompanyId` = `company_id`));
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_invoice_item_i`$$
CREATE PROCEDURE `ps_smg_customer_invoice_item_i`(
    IN `Reference` VARCHAR(255),
    IN `ProductId` INT,
    IN `Quantity` DECIMAL(18,3),
    IN `WithoutTaxUnitPrice` DECIMAL(18,3),
    IN `UnitPrice` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Amount` DECIMAL(18,3),
    IN `TavId` INT,
    IN `TavAmount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `DiscountAmount` DECIMAL(18,3),
    IN `Start` DATETIME,
    IN `End` DATETIME,
    IN `Description` TEXT,
    IN `InvoiceId` INT
)
BEGIN
    INSERT INTO `smg_customer_invoice_item` (`Reference`, `ProductId`, `Quantity`, `WithoutTaxUnitPrice`, `UnitPrice`, `WithoutTaxAmount`, `Amount`, `TavId`, `TavAmount`, `Discount`, `DiscountAmount`, `Start`, `End`, `Description`, `InvoiceId`)
    VALUES (`Reference`, `ProductId`, `Quantity`, `WithoutTaxUnitPrice`, `UnitPrice`, `WithoutTaxAmount`, `Amount`, `TavId`, `TavAmount`, `Discount`, `DiscountAmount`, `Start`, `End`, `Description`, `InvoiceId`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_invoice_item_u`$$
CREATE PROCEDURE `ps_smg_customer_invoice_item_u`(
    IN `Id` INT,
    IN `Reference` VARCHAR(255),
    IN `ProductId` INT,
    IN `Quantity` DECIMAL(18,3),
    IN `WithoutTaxUnitPrice` DECIMAL(18,3),
    IN `UnitPrice` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Amount` DECIMAL(18,3),
    IN `TavId` INT,
    IN `TavAmount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `DiscountAmount` DECIMAL(18,3),
    IN `Start` DATETIME,
    IN `End` DATETIME,
    IN `Description` TEXT,
    IN `InvoiceId` INT
)
BEGIN
    UPDATE `smg_customer_invoice_item` t
    SET t.`Reference` = `Reference`,
        t.`ProductId` = `ProductId`,
        t.`Quantity` = `Quantity`,
        t.`WithoutTaxUnitPrice` = `WithoutTaxUnitPrice`,
        t.`UnitPrice` = `UnitPrice`,
        t.`WithoutTaxAmount` = `WithoutTaxAmount`,
        t.`Amount` = `Amount`,
        t.`TavId` = `TavId`,
        t.`TavAmount` = `TavAmount`,
        t.`Discount` = `Discount`,
        t.`DiscountAmount` = `DiscountAmount`,
        t.`Start` = `Start`,
        t.`End` = `End`,
        t.`Description` = `Description`,
        t.`InvoiceId` = `InvoiceId`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_invoice_item_d`$$
CREATE PROCEDURE `ps_smg_customer_invoice_item_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_customer_invoice_item` t WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_invoice_item_s`$$
CREATE PROCEDURE `ps_smg_customer_invoice_item_s`(
    IN `Id` INT,
    IN `InvoiceId` INT
)
BEGIN
    SELECT t.*
    FROM `smg_customer_invoice_item` t
    WHERE (`Id` IS NULL OR t.`Id` = `Id`)
      AND (`InvoiceId` IS NULL OR t.`InvoiceId` = `InvoiceId`)
    ORDER BY t.`Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_invoice_other_expense_i`$$
CREATE PROCEDURE `ps_smg_customer_invoice_other_expense_i`(
    IN `InvoiceId` INT,
    IN `OtherId` INT,
    IN `Value` DECIMAL(18,3),
    IN `Amount` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `TvaAmount` DECIMAL(18,3)
)
BEGIN
    INSERT INTO `smg_customer_invoice_other_expense` (`InvoiceId`, `OtherId`, `Value`, `Amount`, `WithoutTaxAmount`, `TvaAmount`)
    VALUES (`InvoiceId`, `OtherId`, `Value`, `Amount`, `WithoutTaxAmount`, `TvaAmount`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_invoice_other_expense_u`$$
CREATE PROCEDURE `ps_smg_customer_invoice_other_expense_u`(
    IN `Id` INT,
    IN `InvoiceId` INT,
    IN `OtherId` INT,
    IN `Value` DECIMAL(18,3),
    IN `Amount` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `TvaAmount` DECIMAL(18,3)
)
BEGIN
    UPDATE `smg_customer_invoice_other_expense` t
    SET t.`InvoiceId` = `InvoiceId`,
        t.`OtherId` = `OtherId`,
        t.`Value` = `Value`,
        t.`Amount` = `Amount`,
        t.`WithoutTaxAmount` = `WithoutTaxAmount`,
        t.`TvaAmount` = `TvaAmount`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_invoice_other_expense_d`$$
CREATE PROCEDURE `ps_smg_customer_invoice_other_expense_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_customer_invoice_other_expense` t WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_invoice_other_expense_s`$$
CREATE PROCEDURE `ps_smg_customer_invoice_other_expense_s`(
    IN `id` INT,
    IN `invoice_id` INT
)
BEGIN
    SELECT t.*
    FROM `smg_customer_invoice_other_expense` t
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`invoice_id` IS NULL OR t.`InvoiceId` = `invoice_id`)
    ORDER BY t.`Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_invoice_other_taxe_i`$$
CREATE PROCEDURE `ps_smg_customer_invoice_other_taxe_i`(
    IN `ItemId` INT,
    IN `InvoiceId` INT,
    IN `TaxeId` INT,
    IN `Value` DECIMAL(18,3)
)
BEGIN
    INSERT INTO `smg_customer_invoice_other_taxe` (`ItemId`, `InvoiceId`, `TaxeId`, `Value`)
    VALUES (`ItemId`, `InvoiceId`, `TaxeId`, `Value`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_invoice_other_taxe_u`$$
CREATE PROCEDURE `ps_smg_customer_invoice_other_taxe_u`(
    IN `Id` INT,
    IN `ItemId` INT,
    IN `InvoiceId` INT,
    IN `TaxeId` INT,
    IN `Value` DECIMAL(18,3)
)
BEGIN
    UPDATE `smg_customer_invoice_other_taxe` t
    SET t.`ItemId` = `ItemId`,
        t.`InvoiceId` = `InvoiceId`,
        t.`TaxeId` = `TaxeId`,
        t.`Value` = `Value`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_invoice_other_taxe_d`$$
CREATE PROCEDURE `ps_smg_customer_invoice_other_taxe_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_customer_invoice_other_taxe` t WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_invoice_other_taxe_s`$$
CREATE PROCEDURE `ps_smg_customer_invoice_other_taxe_s`(
    IN `id` INT,
    IN `invoice_id` INT
)
BEGIN
    SELECT t.*
    FROM `smg_customer_invoice_other_taxe` t
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`invoice_id` IS NULL OR t.`InvoiceId` = `invoice_id`)
    ORDER BY t.`Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_payment_deadline_i`$$
CREATE PROCEDURE `ps_smg_payment_deadline_i`(
    IN `InvoiceId` INT,
    IN `DateConstatation` DATETIME,
    IN `DateJugementDefinitif` DATETIME,
    IN `DatePaiementHorsDelai` DATETIME,
    IN `DateRecoursJudiciaire` DATETIME,
    IN `MontantApresJugement` DECIMAL(18,3),
    IN `MontantObjetDeLitige` DECIMAL(18,3),
    IN `NatureMarchandise` VARCHAR(255),
    IN `DelaiPaiementSecteurActivite` INT
)
BEGIN
    INSERT INTO `smg_payment_deadline` (`InvoiceId`, `DateConstatation`, `DateJugementDefinitif`, `DatePaiementHorsDelai`, `DateRecoursJudiciaire`, `MontantApresJugement`, `MontantObjetDeLitige`, `NatureMarchandise`, `DelaiPaiementSecteurActivite`)
    VALUES (`InvoiceId`, `DateConstatation`, `DateJugementDefinitif`, `DatePaiementHorsDelai`, `DateRecoursJudiciaire`, `MontantApresJugement`, `MontantObjetDeLitige`, `NatureMarchandise`, `DelaiPaiementSecteurActivite`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_payment_deadline_u`$$
CREATE PROCEDURE `ps_smg_payment_deadline_u`(
    IN `Id` INT,
    IN `InvoiceId` INT,
    IN `DateConstatation` DATETIME,
    IN `DateJugementDefinitif` DATETIME,
    IN `DatePaiementHorsDelai` DATETIME,
    IN `DateRecoursJudiciaire` DATETIME,
    IN `MontantApresJugement` DECIMAL(18,3),
    IN `MontantObjetDeLitige` DECIMAL(18,3),
    IN `NatureMarchandise` VARCHAR(255),
    IN `DelaiPaiementSecteurActivite` INT
)
BEGIN
    UPDATE `smg_payment_deadline` t
    SET t.`InvoiceId` = `InvoiceId`,
        t.`DateConstatation` = `DateConstatation`,
        t.`DateJugementDefinitif` = `DateJugementDefinitif`,
        t.`DatePaiementHorsDelai` = `DatePaiementHorsDelai`,
        t.`DateRecoursJudiciaire` = `DateRecoursJudiciaire`,
        t.`MontantApresJugement` = `MontantApresJugement`,
        t.`MontantObjetDeLitige` = `MontantObjetDeLitige`,
        t.`NatureMarchandise` = `NatureMarchandise`,
        t.`DelaiPaiementSecteurActivite` = `DelaiPaiementSecteurActivite`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_payment_deadline_d`$$
CREATE PROCEDURE `ps_smg_payment_deadline_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_payment_deadline` t WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_payment_deadline_s`$$
CREATE PROCEDURE `ps_smg_payment_deadline_s`(
    IN `invoiceId` INT
)
BEGIN
    SELECT t.*
    FROM `smg_payment_deadline` t
    WHERE (`invoiceId` IS NULL OR t.`InvoiceId` = `invoiceId`)
    ORDER BY t.`Id`;
END$$

DELIMITER ;


-- ====================================================================================================
-- Sales: customer credit notes (have)
-- Credit note header and lines; the service puts returned quantities back into stock.
-- ====================================================================================================

DROP TABLE IF EXISTS `smg_customer_have`;
CREATE TABLE `smg_customer_have` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Number` VARCHAR(255) NULL,
    `Reference` VARCHAR(255) NULL,
    `Date` DATETIME NULL,
    `IsValidated` TINYINT(1) NULL,
    `Status` TINYINT(1) NULL,
    `Discount` DECIMAL(18,3) NULL,
    `AdvancePayment` DECIMAL(18,3) NULL,
    `ConditionId` INT NULL,
    `WithoutTaxAmount` DECIMAL(18,3) NULL,
    `TavAmount` DECIMAL(18,3) NULL,
    `TTC` DECIMAL(18,3) NULL,
    `Observation` TEXT NULL,
    `ExerciceId` INT NULL,
    `CommercialId` INT NULL,
    `ShippingModeId` INT NULL,
    `IsTransferred` TINYINT(1) NULL,
    `Etag` CHAR(36) NULL,
    `CustomerId` INT NULL,
    `InvoiceId` INT NULL,
    KEY `IX_smg_customer_have_CustomerId` (`CustomerId`),
    UNIQUE KEY `unique_smg_customer_have_number` (`ExerciceId`, `Number`),
    KEY `IX_smg_customer_have_InvoiceId` (`InvoiceId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `smg_customer_have_item`;
CREATE TABLE `smg_customer_have_item` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Reference` VARCHAR(255) NULL,
    `ProductId` INT NULL,
    `Quantity` DECIMAL(18,3) NULL,
    `WithoutTaxUnitPrice` DECIMAL(18,3) NULL,
    `UnitPrice` DECIMAL(18,3) NULL,
    `WithoutTaxAmount` DECIMAL(18,3) NULL,
    `Amount` DECIMAL(18,3) NULL,
    `TavId` INT NULL,
    `TavAmount` DECIMAL(18,3) NULL,
    `Discount` DECIMAL(18,3) NULL,
    `DiscountAmount` DECIMAL(18,3) NULL,
    `Start` DATETIME NULL,
    `End` DATETIME NULL,
    `Description` TEXT NULL,
    `HaveId` INT NULL,
    KEY `IX_smg_customer_have_item_HaveId` (`HaveId`),
    KEY `IX_smg_customer_have_item_ProductId` (`ProductId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DELIMITER $$

DROP PROCEDURE IF EXISTS `ps_smg_customer_have_i`$$
CREATE PROCEDURE `ps_smg_customer_have_i`(
    IN `Date` DATETIME,
    IN `IsValidated` TINYINT(1),
    IN `Observation` TEXT,
    IN `InvoiceId` INT,
    IN `Number` VARCHAR(255),
    IN `Reference` VARCHAR(255),
    IN `ConditionId` INT,
    IN `CustomerId` INT,
    IN `TavAmount` DECIMAL(18,3),
    IN `TTC` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `AdvancePayment` DECIMAL(18,3),
    IN `Status` TINYINT(1),
    IN `Etag` CHAR(36),
    IN `ExerciceId` INT,
    IN `CommercialId` INT
)
BEGIN
    INSERT INTO `smg_customer_have` (`Date`, `IsValidated`, `Observation`, `InvoiceId`, `Number`, `Reference`, `ConditionId`, `CustomerId`, `TavAmount`, `TTC`, `WithoutTaxAmount`, `Discount`, `AdvancePayment`, `Status`, `Etag`, `ExerciceId`, `CommercialId`)
    VALUES (`Date`, `IsValidated`, `Observation`, `InvoiceId`, `Number`, `Reference`, `ConditionId`, `CustomerId`, `TavAmount`, `TTC`, `WithoutTaxAmount`, `Discount`, `AdvancePayment`, `Status`, `Etag`, `ExerciceId`, `CommercialId`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_have_u`$$
CREATE PROCEDURE `ps_smg_customer_have_u`(
    IN `Id` INT,
    IN `Date` DATETIME,
    IN `IsValidated` TINYINT(1),
    IN `Observation` TEXT,
    IN `InvoiceId` INT,
    IN `Number` VARCHAR(255),
    IN `Reference` VARCHAR(255),
    IN `ConditionId` INT,
    IN `CustomerId` INT,
    IN `TavAmount` DECIMAL(18,3),
    IN `TTC` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `AdvancePayment` DECIMAL(18,3),
    IN `Status` TINYINT(1),
    IN `Etag` CHAR(36),
    IN `ExerciceId` INT,
    IN `CommercialId` INT
)
BEGIN
    UPDATE `smg_customer_have` t
    SET t.`Date` = `Date`,
        t.`IsValidated` = `IsValidated`,
        t.`Observation` = `Observation`,
        t.`InvoiceId` = `InvoiceId`,
        t.`Number` = `Number`,
        t.`Reference` = `Reference`,
        t.`ConditionId` = `ConditionId`,
        t.`CustomerId` = `CustomerId`,
        t.`TavAmount` = `TavAmount`,
        t.`TTC` = `TTC`,
        t.`WithoutTaxAmount` = `WithoutTaxAmount`,
        t.`Discount` = `Discount`,
        t.`AdvancePayment` = `AdvancePayment`,
        t.`Status` = `Status`,
        t.`Etag` = `Etag`,
        t.`ExerciceId` = `ExerciceId`,
        t.`CommercialId` = `CommercialId`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_have_d`$$
CREATE PROCEDURE `ps_smg_customer_have_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_customer_have` t WHERE t.`Id` = `Id`;
END$$

-- Credit notes with their invoice and customer (split on id), then one pagination row;
-- Page is the row offset the repository computes.
DROP PROCEDURE IF EXISTS `ps_smg_customer_have_s`$$
CREATE PROCEDURE `ps_smg_customer_have_s`(
    IN `Id` INT,
    IN `Keyword` VARCHAR(255),
    IN `StartDate` DATETIME,
    IN `EndDate` DATETIME,
    IN `CustomerId` INT,
    IN `StatusId` INT,
    IN `ExerciceId` INT,
    IN `InvoiceId` INT,
    IN `CompanyId` INT,
    IN `Page` INT,
    IN `Size` INT
)
BEGIN
    SELECT t.*, i.*, c.*
    FROM `smg_customer_have` t
    LEFT JOIN `smg_customer_invoice` i ON i.`Id` = t.`InvoiceId`
    LEFT JOIN `smg_customer` c ON c.`Id` = t.`CustomerId`
    WHERE (`Id` IS NULL OR t.`Id` = `Id`)
      AND (`Keyword` IS NULL OR `Keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `Keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `Keyword`, '%')
           OR c.`Name` LIKE CONCAT('%', `Keyword`, '%'))
      AND (`StartDate` IS NULL OR t.`Date` >= `StartDate`)
      AND (`EndDate` IS NULL OR t.`Date` < DATE_ADD(DATE(`EndDate`), INTERVAL 1 DAY))
      AND (`CustomerId` IS NULL OR t.`CustomerId` = `CustomerId`)
      AND (`StatusId` IS NULL OR CASE WHEN t.`Status` THEN 7 WHEN t.`IsValidated` THEN 1 ELSE 0 END = `StatusId`)
      AND (COALESCE(`ExerciceId`, 0) = 0 OR t.`ExerciceId` = `ExerciceId`)
      AND (`InvoiceId` IS NULL OR t.`InvoiceId` = `InvoiceId`)
      AND (`CompanyId` IS NULL OR t.`ExerciceId` IN (SELECT e.`Id` FROM `smg_company_exercice` e WHERE e.`CompanyId` = `CompanyId`))
    ORDER BY t.`Date` DESC, t.`Id` DESC
    LIMIT `Page`, `Size`;

    SELECT COUNT(*) AS `Total`,
           COALESCE(SUM(t.`WithoutTaxAmount`), 0) AS `TotalWithoutTaxAmount`,
           COALESCE(SUM(t.`TavAmount`), 0) AS `TotalTavAmount`,
           COALESCE(SUM(t.`TTC`), 0) AS `TotalTTC`,
           COALESCE(SUM(t.`AdvancePayment`), 0) AS `TotalAdvancePayment`,
           COALESCE(SUM(t.`Discount`), 0) AS `TotalDiscount`
    FROM `smg_customer_have` t
    LEFT JOIN `smg_customer_invoice` i ON i.`Id` = t.`InvoiceId`
    LEFT JOIN `smg_customer` c ON c.`Id` = t.`CustomerId`
    WHERE (`Id` IS NULL OR t.`Id` = `Id`)
      AND (`Keyword` IS NULL OR `Keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `Keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `Keyword`, '%')
           OR c.`Name` LIKE CONCAT('%', `Keyword`, '%'))
      AND (`StartDate` IS NULL OR t.`Date` >= `StartDate`)
      AND (`EndDate` IS NULL OR t.`Date` < DATE_ADD(DATE(`EndDate`), INTERVAL 1 DAY))
      AND (`CustomerId` IS NULL OR t.`CustomerId` = `CustomerId`)
      AND (`StatusId` IS NULL OR CASE WHEN t.`Status` THEN 7 WHEN t.`IsValidated` THEN 1 ELSE 0 END = `StatusId`)
      AND (COALESCE(`ExerciceId`, 0) = 0 OR t.`ExerciceId` = `ExerciceId`)
      AND (`InvoiceId` IS NULL OR t.`InvoiceId` = `InvoiceId`)
      AND (`CompanyId` IS NULL OR t.`ExerciceId` IN (SELECT e.`Id` FROM `smg_company_exercice` e WHERE e.`CompanyId` = `CompanyId`));
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_have_item_i`$$
CREATE PROCEDURE `ps_smg_customer_have_item_i`(
    IN `HaveId` INT,
    IN `ProductId` INT,
    IN `Quantity` DECIMAL(18,3),
    IN `Reference` VARCHAR(255),
    IN `TavAmount` DECIMAL(18,3),
    IN `TavId` INT,
    IN `UnitPrice` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `WithoutTaxUnitPrice` DECIMAL(18,3),
    IN `Amount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `DiscountAmount` DECIMAL(18,3),
    IN `Start` DATETIME,
    IN `End` DATETIME,
    IN `Description` TEXT
)
BEGIN
    INSERT INTO `smg_customer_have_item` (`HaveId`, `ProductId`, `Quantity`, `Reference`, `TavAmount`, `TavId`, `UnitPrice`, `WithoutTaxAmount`, `WithoutTaxUnitPrice`, `Amount`, `Discount`, `DiscountAmount`, `Start`, `End`, `Description`)
    VALUES (`HaveId`, `ProductId`, `Quantity`, `Reference`, `TavAmount`, `TavId`, `UnitPrice`, `WithoutTaxAmount`, `WithoutTaxUnitPrice`, `Amount`, `Discount`, `DiscountAmount`, `Start`, `End`, `Description`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_have_item_u`$$
CREATE PROCEDURE `ps_smg_customer_have_item_u`(
    IN `Id` INT,
    IN `HaveId` INT,
    IN `ProductId` INT,
    IN `Quantity` DECIMAL(18,3),
    IN `Reference` VARCHAR(255),
    IN `TavAmount` DECIMAL(18,3),
    IN `TavId` INT,
    IN `UnitPrice` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `WithoutTaxUnitPrice` DECIMAL(18,3),
    IN `Amount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `DiscountAmount` DECIMAL(18,3),
    IN `Start` DATETIME,
    IN `End` DATETIME,
    IN `Description` TEXT
)
BEGIN
    UPDATE `smg_customer_have_item` t
    SET t.`HaveId` = `HaveId`,
        t.`ProductId` = `ProductId`,
        t.`Quantity` = `Quantity`,
        t.`Reference` = `Reference`,
        t.`TavAmount` = `TavAmount`,
        t.`TavId` = `TavId`,
        t.`UnitPrice` = `UnitPrice`,
        t.`WithoutTaxAmount` = `WithoutTaxAmount`,
        t.`WithoutTaxUnitPrice` = `WithoutTaxUnitPrice`,
        t.`Amount` = `Amount`,
        t.`Discount` = `Discount`,
        t.`DiscountAmount` = `DiscountAmount`,
        t.`Start` = `Start`,
        t.`End` = `End`,
        t.`Description` = `Description`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_have_item_d`$$
CREATE PROCEDURE `ps_smg_customer_have_item_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_customer_have_item` t WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_have_item_s`$$
CREATE PROCEDURE `ps_smg_customer_have_item_s`(
    IN `Id` INT,
    IN `HaveId` INT
)
BEGIN
    SELECT t.*
    FROM `smg_customer_have_item` t
    WHERE (`Id` IS NULL OR t.`Id` = `Id`)
      AND (`HaveId` IS NULL OR t.`HaveId` = `HaveId`)
    ORDER BY t.`Id`;
END$$

DELIMITER ;


-- ====================================================================================================
-- Sales: customer advances and payments
-- Advances on an order, delivery or invoice; payments, each spread over one or more documents
-- through smg_payment_item (ItemTypeId as ItemsEnumDao: 8 customer invoice, 1 supplier invoice, ...).
-- ====================================================================================================

DROP TABLE IF EXISTS `smg_customer_advance`;
CREATE TABLE `smg_customer_advance` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Number` VARCHAR(255) NULL,
    `Date` DATETIME NULL,
    `PaymentModeId` INT NULL,
    `CustomerId` INT NULL,
    `OrderId` INT NULL,
    `DeliveryId` INT NULL,
    `InvoiceId` INT NULL,
    `Value` DECIMAL(18,3) NULL,
    `WithoutTaxValue` DECIMAL(18,3) NULL,
    `IsValidated` TINYINT(1) NULL,
    `Reference` VARCHAR(255) NULL,
    `ExerciceId` INT NULL,
    `PaymentId` INT NULL,
    KEY `IX_smg_customer_advance_CustomerId` (`CustomerId`),
    KEY `IX_smg_customer_advance_ExerciceId` (`ExerciceId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `smg_customer_payment`;
CREATE TABLE `smg_customer_payment` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Number` VARCHAR(255) NULL,
    `Date` DATETIME NULL,
    `DeadLineDate` DATETIME NULL,
    `PaymentModeId` INT NULL,
    `InvoiceId` INT NULL,
    `HaveId` INT NULL,
    `Reference` VARCHAR(255) NULL,
    `Amount` DECIMAL(18,3) NULL,
    `WithoutTaxAmount` DECIMAL(18,3) NULL,
    `AmountType` INT NULL,
    `Unpaid` TINYINT(1) NULL,
    `ExerciceId` INT NULL,
    `CustomerId` INT NULL,
    KEY `IX_smg_customer_payment_CustomerId` (`CustomerId`),
    KEY `IX_smg_customer_payment_ExerciceId` (`ExerciceId`),
    KEY `IX_smg_customer_payment_InvoiceId` (`InvoiceId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `smg_payment_item`;
CREATE TABLE `smg_payment_item` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `PaymentId` INT NOT NULL,
    `ItemTypeId` INT NOT NULL,
    `ItemId` INT NOT NULL,
    UNIQUE KEY `UX_smg_payment_item` (`PaymentId`, `ItemTypeId`, `ItemId`),
    KEY `IX_smg_payment_item_ItemId` (`ItemId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DELIMITER $$

DROP PROCEDURE IF EXISTS `ps_smg_customer_advance_i`$$
CREATE PROCEDURE `ps_smg_customer_advance_i`(
    IN `Number` VARCHAR(255),
    IN `Date` DATETIME,
    IN `OrderId` INT,
    IN `DeliveryId` INT,
    IN `InvoiceId` INT,
    IN `PaymentModeId` INT,
    IN `CustomerId` INT,
    IN `IsValidated` TINYINT(1),
    IN `Value` DECIMAL(18,3),
    IN `WithoutTaxValue` DECIMAL(18,3),
    IN `Reference` VARCHAR(255),
    IN `ExerciceId` INT,
    IN `PaymentId` INT
)
BEGIN
    INSERT INTO `smg_customer_advance` (`Number`, `Date`, `OrderId`, `DeliveryId`, `InvoiceId`, `PaymentModeId`, `CustomerId`, `IsValidated`, `Value`, `WithoutTaxValue`, `Reference`, `ExerciceId`, `PaymentId`)
    VALUES (`Number`, `Date`, `OrderId`, `DeliveryId`, `InvoiceId`, `PaymentModeId`, `CustomerId`, `IsValidated`, `Value`, `WithoutTaxValue`, `Reference`, `ExerciceId`, `PaymentId`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_advance_u`$$
CREATE PROCEDURE `ps_smg_customer_advance_u`(
    IN `Id` INT,
    IN `Number` VARCHAR(255),
    IN `Date` DATETIME,
    IN `OrderId` INT,
    IN `DeliveryId` INT,
    IN `InvoiceId` INT,
    IN `PaymentModeId` INT,
    IN `CustomerId` INT,
    IN `IsValidated` TINYINT(1),
    IN `Value` DECIMAL(18,3),
    IN `WithoutTaxValue` DECIMAL(18,3),
    IN `Reference` VARCHAR(255),
    IN `ExerciceId` INT,
    IN `PaymentId` INT
)
BEGIN
    UPDATE `smg_customer_advance` t
    SET t.`Number` = `Number`,
        t.`Date` = `Date`,
        t.`OrderId` = `OrderId`,
        t.`DeliveryId` = `DeliveryId`,
        t.`InvoiceId` = `InvoiceId`,
        t.`PaymentModeId` = `PaymentModeId`,
        t.`CustomerId` = `CustomerId`,
        t.`IsValidated` = `IsValidated`,
        t.`Value` = `Value`,
        t.`WithoutTaxValue` = `WithoutTaxValue`,
        t.`Reference` = `Reference`,
        t.`ExerciceId` = `ExerciceId`,
        t.`PaymentId` = `PaymentId`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_advance_d`$$
CREATE PROCEDURE `ps_smg_customer_advance_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_customer_advance` t WHERE t.`Id` = `Id`;
END$$

-- Advances with order, delivery, invoice, customer and payment mode (split on id), then one pagination row;
-- Page is the row offset the repository computes.
DROP PROCEDURE IF EXISTS `ps_smg_customer_advance_s`$$
CREATE PROCEDURE `ps_smg_customer_advance_s`(
    IN `Id` INT,
    IN `Keyword` VARCHAR(255),
    IN `StartDate` DATETIME,
    IN `EndDate` DATETIME,
    IN `ExerciceId` INT,
    IN `OrderId` INT,
    IN `DeliveryId` INT,
    IN `InvoiceId` INT,
    IN `PaymentId` INT,
    IN `CustomerId` INT,
    IN `Page` INT,
    IN `Size` INT
)
BEGIN
    SELECT t.*, o.*, d.*, i.*, c.*, pm.*
    FROM `smg_customer_advance` t
    LEFT JOIN `smg_customer_order` o ON o.`Id` = t.`OrderId`
    LEFT JOIN `smg_good_delivery` d ON d.`Id` = t.`DeliveryId`
    LEFT JOIN `smg_customer_invoice` i ON i.`Id` = t.`InvoiceId`
    LEFT JOIN `smg_customer` c ON c.`Id` = t.`CustomerId`
    LEFT JOIN `smg_payment_mode` pm ON pm.`Id` = t.`PaymentModeId`
    WHERE (`Id` IS NULL OR t.`Id` = `Id`)
      AND (`Keyword` IS NULL OR `Keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `Keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `Keyword`, '%')
           OR c.`Name` LIKE CONCAT('%', `Keyword`, '%'))
      AND (`StartDate` IS NULL OR t.`Date` >= `StartDate`)
      AND (`EndDate` IS NULL OR t.`Date` < DATE_ADD(DATE(`EndDate`), INTERVAL 1 DAY))
      AND (`ExerciceId` IS NULL OR t.`ExerciceId` = `ExerciceId`)
      AND (`OrderId` IS NULL OR t.`OrderId` = `OrderId`)
      AND (`DeliveryId` IS NULL OR t.`DeliveryId` = `DeliveryId`)
      AND (`InvoiceId` IS NULL OR t.`InvoiceId` = `InvoiceId`)
      AND (`PaymentId` IS NULL OR t.`PaymentId` = `PaymentId`)
      AND (`CustomerId` IS NULL OR t.`CustomerId` = `CustomerId`)
    ORDER BY t.`Date` DESC, t.`Id` DESC
    LIMIT `Page`, `Size`;

    SELECT COUNT(*) AS `Total`,
           COALESCE(SUM(t.`WithoutTaxValue`), 0) AS `TotalWithoutTaxAmount`,
           COALESCE(SUM(t.`Value`), 0) AS `TotalTTC`,
           COALESCE(SUM(t.`Value`), 0) AS `TotalAdvancePayment`
    FROM `smg_customer_advance` t
    LEFT JOIN `smg_customer_order` o ON o.`Id` = t.`OrderId`
    LEFT JOIN `smg_good_delivery` d ON d.`Id` = t.`DeliveryId`
    LEFT JOIN `smg_customer_invoice` i ON i.`Id` = t.`InvoiceId`
    LEFT JOIN `smg_customer` c ON c.`Id` = t.`CustomerId`
    LEFT JOIN `smg_payment_mode` pm ON pm.`Id` = t.`PaymentModeId`
    WHERE (`Id` IS NULL OR t.`Id` = `Id`)
      AND (`Keyword` IS NULL OR `Keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `Keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `Keyword`, '%')
           OR c.`Name` LIKE CONCAT('%', `Keyword`, '%'))
      AND (`StartDate` IS NULL OR t.`Date` >= `StartDate`)
      AND (`EndDate` IS NULL OR t.`Date` < DATE_ADD(DATE(`EndDate`), INTERVAL 1 DAY))
      AND (`ExerciceId` IS NULL OR t.`ExerciceId` = `ExerciceId`)
      AND (`OrderId` IS NULL OR t.`OrderId` = `OrderId`)
      AND (`DeliveryId` IS NULL OR t.`DeliveryId` = `DeliveryId`)
      AND (`InvoiceId` IS NULL OR t.`InvoiceId` = `InvoiceId`)
      AND (`PaymentId` IS NULL OR t.`PaymentId` = `PaymentId`)
      AND (`CustomerId` IS NULL OR t.`CustomerId` = `CustomerId`);
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_payment_i`$$
CREATE PROCEDURE `ps_smg_customer_payment_i`(
    IN `invoice_id` INT,
    IN `have_id` INT,
    IN `number` VARCHAR(255),
    IN `payment_mode_id` INT,
    IN `reference` VARCHAR(255),
    IN `amount` DECIMAL(18,3),
    IN `without_tax_amount` DECIMAL(18,3),
    IN `date` DATETIME,
    IN `dead_line_date` DATETIME,
    IN `customer_id` INT,
    IN `amount_type` INT,
    IN `exercice_id` INT,
    IN `unpaid` TINYINT(1)
)
BEGIN
    INSERT INTO `smg_customer_payment` (`InvoiceId`, `HaveId`, `Number`, `PaymentModeId`, `Reference`, `Amount`, `WithoutTaxAmount`, `Date`, `DeadLineDate`, `CustomerId`, `AmountType`, `ExerciceId`, `Unpaid`)
    VALUES (`invoice_id`, `have_id`, `number`, `payment_mode_id`, `reference`, `amount`, `without_tax_amount`, `date`, `dead_line_date`, `customer_id`, `amount_type`, `exercice_id`, `unpaid`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_payment_u`$$
CREATE PROCEDURE `ps_smg_customer_payment_u`(
    IN `id` INT,
    IN `invoice_id` INT,
    IN `have_id` INT,
    IN `number` VARCHAR(255),
    IN `payment_mode_id` INT,
    IN `reference` VARCHAR(255),
    IN `amount` DECIMAL(18,3),
    IN `without_tax_amount` DECIMAL(18,3),
    IN `date` DATETIME,
    IN `dead_line_date` DATETIME,
    IN `customer_id` INT,
    IN `amount_type` INT,
    IN `exercice_id` INT,
    IN `unpaid` TINYINT(1)
)
BEGIN
    UPDATE `smg_customer_payment` t
    SET t.`InvoiceId` = `invoice_id`,
        t.`HaveId` = `have_id`,
        t.`Number` = `number`,
        t.`PaymentModeId` = `payment_mode_id`,
        t.`Reference` = `reference`,
        t.`Amount` = `amount`,
        t.`WithoutTaxAmount` = `without_tax_amount`,
        t.`Date` = `date`,
        t.`DeadLineDate` = `dead_line_date`,
        t.`CustomerId` = `customer_id`,
        t.`AmountType` = `amount_type`,
        t.`ExerciceId` = `exercice_id`,
        t.`Unpaid` = `unpaid`
    WHERE t.`Id` = `id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_customer_payment_d`$$
CREATE PROCEDURE `ps_smg_customer_payment_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_customer_payment` t WHERE t.`Id` = `Id`;
END$$

-- Payments with customer and payment mode (split on id), then one pagination row. An invoice filter also
-- finds payments spread over several invoices.
DROP PROCEDURE IF EXISTS `ps_smg_customer_payment_s`$$
CREATE PROCEDURE `ps_smg_customer_payment_s`(
    IN `id` INT,
    IN `keyword` VARCHAR(255),
    IN `start_date` DATETIME,
    IN `end_date` DATETIME,
    IN `dead_line_start_date` DATETIME,
    IN `dead_line_end_date` DATETIME,
    IN `payment_mode_id` INT,
    IN `exercice_id` INT,
    IN `invoice_id` INT,
    IN `customer_id` INT,
    IN `offset` INT,
    IN `size` INT
)
BEGIN
    SELECT t.*, c.*, pm.*
    FROM `smg_customer_payment` t
    LEFT JOIN `smg_customer` c ON c.`Id` = t.`CustomerId`
    LEFT JOIN `smg_payment_mode` pm ON pm.`Id` = t.`PaymentModeId`
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`keyword` IS NULL OR `keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `keyword`, '%')
           OR c.`Name` LIKE CONCAT('%', `keyword`, '%'))
      AND (`start_date` IS NULL OR t.`Date` >= `start_date`)
      AND (`end_date` IS NULL OR t.`Date` < DATE_ADD(DATE(`end_date`), INTERVAL 1 DAY))
      AND (`dead_line_start_date` IS NULL OR t.`DeadLineDate` >= `dead_line_start_date`)
      AND (`dead_line_end_date` IS NULL OR t.`DeadLineDate` < DATE_ADD(DATE(`dead_line_end_date`), INTERVAL 1 DAY))
      AND (`payment_mode_id` IS NULL OR t.`PaymentModeId` = `payment_mode_id`)
      AND (`exercice_id` IS NULL OR t.`ExerciceId` = `exercice_id`)
      AND (`invoice_id` IS NULL OR (t.`InvoiceId` = `invoice_id` OR EXISTS (SELECT 1 FROM `smg_payment_item` pi WHERE pi.`PaymentId` = t.`Id` AND pi.`ItemTypeId` = 8 AND pi.`ItemId` = `invoice_id`)))
      AND (`customer_id` IS NULL OR t.`CustomerId` = `customer_id`)
    ORDER BY t.`Date` DESC, t.`Id` DESC
    LIMIT `offset`, `size`;

    SELECT COUNT(*) AS `Total`,
           COALESCE(SUM(t.`WithoutTaxAmount`), 0) AS `TotalWithoutTaxAmount`,
           COALESCE(SUM(t.`Amount`), 0) AS `TotalTTC`
    FROM `smg_customer_payment` t
    LEFT JOIN `smg_customer` c ON c.`Id` = t.`CustomerId`
    LEFT JOIN `smg_payment_mode` pm ON pm.`Id` = t.`PaymentModeId`
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`keyword` IS NULL OR `keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `keyword`, '%')
           OR c.`Name` LIKE CONCAT('%', `keyword`, '%'))
      AND (`start_date` IS NULL OR t.`Date` >= `start_date`)
      AND (`end_date` IS NULL OR t.`Date` < DATE_ADD(DATE(`end_date`), INTERVAL 1 DAY))
      AND (`dead_line_start_date` IS NULL OR t.`DeadLineDate` >= `dead_line_start_date`)
      AND (`dead_line_end_date` IS NULL OR t.`DeadLineDate` < DATE_ADD(DATE(`dead_line_end_date`), INTERVAL 1 DAY))
      AND (`payment_mode_id` IS NULL OR t.`PaymentModeId` = `payment_mode_id`)
      AND (`exercice_id` IS NULL OR t.`ExerciceId` = `exercice_id`)
      AND (`invoice_id` IS NULL OR (t.`InvoiceId` = `invoice_id` OR EXISTS (SELECT 1 FROM `smg_payment_item` pi WHERE pi.`PaymentId` = t.`Id` AND pi.`ItemTypeId` = 8 AND pi.`ItemId` = `invoice_id`)))
      AND (`customer_id` IS NULL OR t.`CustomerId` = `customer_id`);
END$$

-- Links a payment to a document; linking twice keeps one row.
DROP PROCEDURE IF EXISTS `ps_smg_payment_item_i`$$
CREATE PROCEDURE `ps_smg_payment_item_i`(
    IN `PaymentId` INT,
    IN `ItemTypeId` INT,
    IN `ItemId` INT
)
BEGIN
    INSERT INTO `smg_payment_item` (`PaymentId`, `ItemTypeId`, `ItemId`)
    VALUES (`PaymentId`, `ItemTypeId`, `ItemId`)
    ON DUPLICATE KEY UPDATE `Id` = LAST_INSERT_ID(`Id`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

-- A link is only its three values (the repository sends no id): updating makes sure the link exists.
DROP PROCEDURE IF EXISTS `ps_smg_payment_item_u`$$
CREATE PROCEDURE `ps_smg_payment_item_u`(
    IN `PaymentId` INT,
    IN `ItemTypeId` INT,
    IN `ItemId` INT
)
BEGIN
    INSERT IGNORE INTO `smg_payment_item` (`PaymentId`, `ItemTypeId`, `ItemId`)
    VALUES (`PaymentId`, `ItemTypeId`, `ItemId`);
END$$

-- Documents a payment is spread over, with their number, total (TTC) and amount already paid.
DROP PROCEDURE IF EXISTS `ps_smg_payment_item_s`$$
CREATE PROCEDURE `ps_smg_payment_item_s`(
    IN `paymentId` INT,
    IN `itemType` INT
)
BEGIN
    SELECT pi.`PaymentId`, pi.`ItemTypeId`, pi.`ItemId`,
           CASE pi.`ItemTypeId`
               WHEN 8 THEN (SELECT d.`Number` FROM `smg_customer_invoice` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 7 THEN (SELECT d.`Number` FROM `smg_customer_order` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 9 THEN (SELECT d.`Number` FROM `smg_good_delivery` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 10 THEN (SELECT d.`Number` FROM `smg_customer_have` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 1 THEN (SELECT d.`Number` FROM `smg_supplier_invoice` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 0 THEN (SELECT d.`Number` FROM `smg_supplier_order` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 2 THEN (SELECT d.`Number` FROM `smg_good_receipt` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 3 THEN (SELECT d.`Number` FROM `smg_supplier_have` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 6 THEN (SELECT d.`Number` FROM `smg_quotation` d WHERE d.`Id` = pi.`ItemId`)
           END AS `Number`,
           CASE pi.`ItemTypeId`
               WHEN 8 THEN (SELECT d.`TTC` FROM `smg_customer_invoice` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 7 THEN (SELECT d.`TTC` FROM `smg_customer_order` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 9 THEN (SELECT d.`TTC` FROM `smg_good_delivery` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 10 THEN (SELECT d.`TTC` FROM `smg_customer_have` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 1 THEN (SELECT d.`TTC` FROM `smg_supplier_invoice` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 0 THEN (SELECT d.`TTC` FROM `smg_supplier_order` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 2 THEN (SELECT d.`TTC` FROM `smg_good_receipt` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 3 THEN (SELECT d.`TTC` FROM `smg_supplier_have` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 6 THEN (SELECT d.`TTC` FROM `smg_quotation` d WHERE d.`Id` = pi.`ItemId`)
           END AS `Amount`,
           CASE pi.`ItemTypeId`
               WHEN 8 THEN (SELECT d.`AdvancePayment` FROM `smg_customer_invoice` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 7 THEN (SELECT d.`AdvancePayment` FROM `smg_customer_order` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 9 THEN (SELECT d.`AdvancePayment` FROM `smg_good_delivery` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 10 THEN (SELECT d.`AdvancePayment` FROM `smg_customer_have` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 1 THEN (SELECT d.`AdvancePayment` FROM `smg_supplier_invoice` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 0 THEN (SELECT d.`AdvancePayment` FROM `smg_supplier_order` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 2 THEN (SELECT d.`AdvancePayment` FROM `smg_good_receipt` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 3 THEN (SELECT d.`AdvancePayment` FROM `smg_supplier_have` d WHERE d.`Id` = pi.`ItemId`)
               WHEN 6 THEN (SELECT d.`AdvancePayment` FROM `smg_quotation` d WHERE d.`Id` = pi.`ItemId`)
           END AS `Advance`
    FROM `smg_payment_item` pi
    WHERE pi.`PaymentId` = `paymentId`
      AND (`itemType` IS NULL OR pi.`ItemTypeId` = `itemType`)
    ORDER BY pi.`Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_payment_item_d`$$
CREATE PROCEDURE `ps_smg_payment_item_d`(
    IN `paymentId` INT,
    IN `itemType` INT,
    IN `typeId` INT
)
BEGIN
    DELETE pi FROM `smg_payment_item` pi
    WHERE pi.`PaymentId` = `paymentId` AND pi.`ItemTypeId` = `itemType` AND pi.`ItemId` = `typeId`;
END$$

DELIMITER ;


-- ====================================================================================================
-- Sales: states and statistics
-- Dashboard figures, activity summaries, sales by customer and the VAT withholding statement.
-- ====================================================================================================

DELIMITER $$

-- Turnover of a period (one dashboard point): customer invoices against supplier invoices;
-- isActivated keeps validated documents only.
DROP PROCEDURE IF EXISTS `ps_smg_statics`$$
CREATE PROCEDURE `ps_smg_statics`(
    IN `exerciceId` INT,
    IN `from` DATETIME,
    IN `to` DATETIME,
    IN `isActivated` TINYINT(1),
    IN `commercialId` INT
)
BEGIN
    SELECT NULL AS `Month`, `from` AS `From`, `to` AS `To`,
           COALESCE(s.`WithoutTaxAmount`, 0) AS `Sales`,
           COALESCE(b.`WithoutTaxAmount`, 0) AS `Purchases`,
           COALESCE(s.`WithoutTaxAmount`, 0) AS `SalesWithoutTaxAmount`,
           COALESCE(s.`TTC`, 0) AS `SalesAmount`,
           COALESCE(s.`Discount`, 0) AS `SalesDiscountAmount`,
           COALESCE(s.`TavAmount`, 0) AS `SalesTavAmount`,
           COALESCE(b.`WithoutTaxAmount`, 0) AS `PurchasesWithoutTaxAmount`,
           COALESCE(b.`TTC`, 0) AS `PurchasesAmount`,
           COALESCE(b.`Discount`, 0) AS `PurchasesDiscountAmount`,
           COALESCE(b.`TavAmount`, 0) AS `PurchasesTavAmount`
    FROM (SELECT SUM(d.`WithoutTaxAmount`) AS `WithoutTaxAmount`, SUM(d.`TTC`) AS `TTC`,
                 SUM(d.`Discount`) AS `Discount`, SUM(d.`TavAmount`) AS `TavAmount`
          FROM `smg_customer_invoice` d
          WHERE d.`ExerciceId` = `exerciceId`
            AND (COALESCE(`isActivated`, 0) = 0 OR d.`IsValidated` = 1)
            AND (`commercialId` IS NULL OR d.`CommercialId` = `commercialId`)
            AND (`from` IS NULL OR d.`Date` >= `from`)
            AND (`to` IS NULL OR d.`Date` < DATE_ADD(DATE(`to`), INTERVAL 1 DAY))) s
    CROSS JOIN
         (SELECT SUM(d.`WithoutTaxAmount`) AS `WithoutTaxAmount`, SUM(d.`TTC`) AS `TTC`,
                 SUM(d.`Discount`) AS `Discount`, SUM(d.`TavAmount`) AS `TavAmount`
          FROM `smg_supplier_invoice` d
          WHERE d.`ExerciceId` = `exerciceId`
            AND (COALESCE(`isActivated`, 0) = 0 OR d.`IsValidated` = 1)
            AND (`from` IS NULL OR d.`Date` >= `from`)
            AND (`to` IS NULL OR d.`Date` < DATE_ADD(DATE(`to`), INTERVAL 1 DAY))) b;
END$$

-- Amounts without tax of the sales documents of an exercice, one row.
DROP PROCEDURE IF EXISTS `ps_smg_sales_resume`$$
CREATE PROCEDURE `ps_smg_sales_resume`(
    IN `exerciceId` INT,
    IN `commercialId` INT
)
BEGIN
    SELECT (SELECT COALESCE(SUM(d.`WithoutTaxAmount`), 0) FROM `smg_quotation` d
            WHERE d.`ExerciceId` = `exerciceId` AND (`commercialId` IS NULL OR d.`CommercialId` = `commercialId`)) AS `QutationWithoutTaxAmount`,
           (SELECT COALESCE(SUM(d.`WithoutTaxAmount`), 0) FROM `smg_customer_order` d
            WHERE d.`ExerciceId` = `exerciceId` AND (`commercialId` IS NULL OR d.`CommercialId` = `commercialId`)) AS `OrderWithoutTaxAmount`,
           (SELECT COALESCE(SUM(d.`WithoutTaxAmount`), 0) FROM `smg_good_delivery` d
            WHERE d.`ExerciceId` = `exerciceId` AND (`commercialId` IS NULL OR d.`CommercialId` = `commercialId`)) AS `DeliveryWithoutTaxAmount`,
           0 AS `ReceiptWithoutTaxAmount`,
           (SELECT COALESCE(SUM(d.`WithoutTaxAmount`), 0) FROM `smg_customer_invoice` d
            WHERE d.`ExerciceId` = `exerciceId` AND (`commercialId` IS NULL OR d.`CommercialId` = `commercialId`)) AS `InvoiceWithoutTaxAmount`,
           (SELECT COALESCE(SUM(d.`WithoutTaxAmount`), 0) FROM `smg_customer_have` d
            WHERE d.`ExerciceId` = `exerciceId` AND (`commercialId` IS NULL OR d.`CommercialId` = `commercialId`)) AS `HaveWithoutTaxAmount`;
END$$

-- Sales per customer over a period (invoices, credit notes, advances) and the amounts before it ("Old").
DROP PROCEDURE IF EXISTS `ps_smg_sales_state_s`$$
CREATE PROCEDURE `ps_smg_sales_state_s`(
    IN `companyId` INT,
    IN `start` DATETIME,
    IN `end` DATETIME
)
BEGIN
    SELECT c.`Id` AS `CustomerId`, c.`Name`, c.`TaxIdentifier`, c.`ICE`,
           COALESCE(SUM(CASE WHEN x.`Kind` = 'I' AND x.`Date` >= `start` THEN x.`WithoutTaxAmount` END), 0) AS `WithoutaxAmount`,
           COALESCE(SUM(CASE WHEN x.`Kind` = 'I' AND x.`Date` >= `start` THEN x.`TTC` END), 0) AS `Amount`,
           COALESCE(SUM(CASE WHEN x.`Kind` = 'I' AND x.`Date` < `start` THEN x.`WithoutTaxAmount` END), 0) AS `OldWithoutaxAmount`,
           COALESCE(SUM(CASE WHEN x.`Kind` = 'I' AND x.`Date` < `start` THEN x.`TTC` END), 0) AS `OldAmount`,
           COALESCE(SUM(CASE WHEN x.`Kind` = 'H' AND x.`Date` >= `start` THEN x.`WithoutTaxAmount` END), 0) AS `HaveWithoutaxAmount`,
           COALESCE(SUM(CASE WHEN x.`Kind` = 'H' AND x.`Date` >= `start` THEN x.`TTC` END), 0) AS `HaveAmount`,
           COALESCE(SUM(CASE WHEN x.`Kind` = 'H' AND x.`Date` < `start` THEN x.`WithoutTaxAmount` END), 0) AS `OldHaveWithoutaxAmount`,
           COALESCE(SUM(CASE WHEN x.`Kind` = 'H' AND x.`Date` < `start` THEN x.`TTC` END), 0) AS `OldHaveAmount`,
           COALESCE(SUM(CASE WHEN x.`Kind` = 'A' AND x.`Date` >= `start` THEN x.`WithoutTaxAmount` END), 0) AS `AdvanceWithoutaxAmount`,
           COALESCE(SUM(CASE WHEN x.`Kind` = 'A' AND x.`Date` >= `start` THEN x.`TTC` END), 0) AS `AdvanceAmount`
    FROM `smg_customer` c
    INNER JOIN (SELECT 'I' AS `Kind`, d.`CustomerId`, d.`Date`, d.`WithoutTaxAmount`, d.`TTC` FROM `smg_customer_invoice` d
                UNION ALL
                SELECT 'H', d.`CustomerId`, d.`Date`, d.`WithoutTaxAmount`, d.`TTC` FROM `smg_customer_have` d
                UNION ALL
                SELECT 'A', d.`CustomerId`, d.`Date`, d.`WithoutTaxValue`, d.`Value` FROM `smg_customer_advance` d) x
            ON x.`CustomerId` = c.`Id`
    WHERE (`companyId` IS NULL OR c.`CompanyId` = `companyId`)
      AND x.`Date` < DATE_ADD(DATE(`end`), INTERVAL 1 DAY)
    GROUP BY c.`Id`, c.`Name`, c.`TaxIdentifier`, c.`ICE`
    ORDER BY c.`Name`;
END$$

-- VAT withheld at source: invoices of customers (type 1) or suppliers (type 2) carrying a rate-type other tax,
-- with the date of their last payment; start/end bound the payment date.
DROP PROCEDURE IF EXISTS `ps_smg_tav_ras_state_s`$$
CREATE PROCEDURE `ps_smg_tav_ras_state_s`(
    IN `exerciceId` INT,
    IN `thirdId` INT,
    IN `type` INT,
    IN `start` DATETIME,
    IN `end` DATETIME
)
BEGIN
    SELECT x.`InvoiceNumber`, x.`InvoiceDate`, x.`InvoiceWithoutTaxAmount`, x.`InvoiceTavAmount`,
           x.`ThirdNumber`, x.`ThirdName`, x.`PaymentDate`, x.`TavRasRate`
    FROM (SELECT i.`Number` AS `InvoiceNumber`, i.`Date` AS `InvoiceDate`, i.`WithoutTaxAmount` AS `InvoiceWithoutTaxAmount`,
                 i.`TavAmount` AS `InvoiceTavAmount`, c.`Number` AS `ThirdNumber`, c.`Name` AS `ThirdName`,
                 (SELECT MAX(p.`Date`) FROM `smg_customer_payment` p
                  WHERE p.`InvoiceId` = i.`Id`
                     OR EXISTS (SELECT 1 FROM `smg_payment_item` pi WHERE pi.`PaymentId` = p.`Id` AND pi.`ItemTypeId` = 8 AND pi.`ItemId` = i.`Id`)) AS `PaymentDate`,
                 (SELECT SUM(ot.`Value`) FROM `smg_customer_invoice_other_taxe` it
                  INNER JOIN `smg_other_taxe` ot ON ot.`Id` = it.`TaxeId`
                  WHERE it.`InvoiceId` = i.`Id` AND ot.`TypeId` = 0) AS `TavRasRate`,
                 i.`ExerciceId`, i.`CustomerId` AS `ThirdId`, 1 AS `Type`
          FROM `smg_customer_invoice` i
          LEFT JOIN `smg_customer` c ON c.`Id` = i.`CustomerId`
          UNION ALL
          SELECT i.`Number`, i.`Date`, i.`WithoutTaxAmount`, i.`TavAmount`, s.`Number`, s.`Name`,
                 (SELECT MAX(p.`Date`) FROM `smg_supplier_payment` p
                  WHERE p.`InvoiceId` = i.`Id`
                     OR EXISTS (SELECT 1 FROM `smg_payment_item` pi WHERE pi.`PaymentId` = p.`Id` AND pi.`ItemTypeId` = 1 AND pi.`ItemId` = i.`Id`)),
                 (SELECT SUM(ot.`Value`) FROM `smg_supplier_invoice_other_taxe` it
                  INNER JOIN `smg_other_taxe` ot ON ot.`Id` = it.`TaxeId`
                  WHERE it.`InvoiceId` = i.`Id` AND ot.`TypeId` = 0),
                 i.`ExerciceId`, i.`SupplierId`, 2
          FROM `smg_supplier_invoice` i
          LEFT JOIN `smg_supplier` s ON s.`Id` = i.`SupplierId`) x
    WHERE x.`ExerciceId` = `exerciceId`
      AND x.`Type` = `type`
      AND x.`TavRasRate` IS NOT NULL
      AND (`thirdId` IS NULL OR x.`ThirdId` = `thirdId`)
      AND (`start` IS NULL OR x.`PaymentDate` >= `start`)
      AND (`end` IS NULL OR x.`PaymentDate` < DATE_ADD(DATE(`end`), INTERVAL 1 DAY))
    ORDER BY x.`PaymentDate`, x.`InvoiceNumber`;
END$$

DELIMITER ;


-- ====================================================================================================
-- Purchases: supplier orders
-- Supplier order header and lines, and the order state (ordered against received quantities).
-- ====================================================================================================

DROP TABLE IF EXISTS `smg_supplier_order`;
CREATE TABLE `smg_supplier_order` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Number` VARCHAR(255) NULL,
    `Reference` VARCHAR(255) NULL,
    `Date` DATETIME NULL,
    `IsValidated` TINYINT(1) NULL,
    `Status` TINYINT(1) NULL,
    `Discount` DECIMAL(18,3) NULL,
    `AdvancePayment` DECIMAL(18,3) NULL,
    `ConditionId` INT NULL,
    `WithoutTaxAmount` DECIMAL(18,3) NULL,
    `TavAmount` DECIMAL(18,3) NULL,
    `TTC` DECIMAL(18,3) NULL,
    `Observation` TEXT NULL,
    `ExerciceId` INT NULL,
    `CommercialId` INT NULL,
    `ShippingModeId` INT NULL,
    `IsTransferred` TINYINT(1) NULL,
    `Etag` CHAR(36) NULL,
    `SupplierId` INT NULL,
    `ReceiptDate` DATETIME NULL,
    KEY `IX_smg_supplier_order_SupplierId` (`SupplierId`),
    UNIQUE KEY `unique_smg_supplier_order_number` (`ExerciceId`, `Number`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `smg_supplier_order_item`;
CREATE TABLE `smg_supplier_order_item` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Reference` VARCHAR(255) NULL,
    `ProductId` INT NULL,
    `Quantity` DECIMAL(18,3) NULL,
    `WithoutTaxUnitPrice` DECIMAL(18,3) NULL,
    `UnitPrice` DECIMAL(18,3) NULL,
    `WithoutTaxAmount` DECIMAL(18,3) NULL,
    `Amount` DECIMAL(18,3) NULL,
    `TavId` INT NULL,
    `TavAmount` DECIMAL(18,3) NULL,
    `Discount` DECIMAL(18,3) NULL,
    `DiscountAmount` DECIMAL(18,3) NULL,
    `Start` DATETIME NULL,
    `End` DATETIME NULL,
    `Description` TEXT NULL,
    `OrderId` INT NULL,
    KEY `IX_smg_supplier_order_item_OrderId` (`OrderId`),
    KEY `IX_smg_supplier_order_item_ProductId` (`ProductId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DELIMITER $$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_order_i`$$
CREATE PROCEDURE `ps_smg_supplier_order_i`(
    IN `date` DATETIME,
    IN `receipt_date` DATETIME,
    IN `is_validated` TINYINT(1),
    IN `observation` TEXT,
    IN `condition_id` INT,
    IN `number` VARCHAR(255),
    IN `reference` VARCHAR(255),
    IN `status` TINYINT(1),
    IN `supplier_id` INT,
    IN `tav_amount` DECIMAL(18,3),
    IN `ttc` DECIMAL(18,3),
    IN `without_tax_amount` DECIMAL(18,3),
    IN `discount` DECIMAL(18,3),
    IN `exercice_id` INT,
    IN `advance_payment` DECIMAL(18,3),
    IN `shipping_mode_id` INT,
    IN `is_trransferred` TINYINT(1),
    IN `etag` CHAR(36)
)
BEGIN
    INSERT INTO `smg_supplier_order` (`Date`, `ReceiptDate`, `IsValidated`, `Observation`, `ConditionId`, `Number`, `Reference`, `Status`, `SupplierId`, `TavAmount`, `TTC`, `WithoutTaxAmount`, `Discount`, `ExerciceId`, `AdvancePayment`, `ShippingModeId`, `IsTransferred`, `Etag`)
    VALUES (`date`, `receipt_date`, `is_validated`, `observation`, `condition_id`, `number`, `reference`, `status`, `supplier_id`, `tav_amount`, `ttc`, `without_tax_amount`, `discount`, `exercice_id`, `advance_payment`, `shipping_mode_id`, `is_trransferred`, `etag`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_order_u`$$
CREATE PROCEDURE `ps_smg_supplier_order_u`(
    IN `id` INT,
    IN `date` DATETIME,
    IN `receipt_date` DATETIME,
    IN `is_validated` TINYINT(1),
    IN `observation` TEXT,
    IN `condition_id` INT,
    IN `number` VARCHAR(255),
    IN `reference` VARCHAR(255),
    IN `status` TINYINT(1),
    IN `supplier_id` INT,
    IN `tav_amount` DECIMAL(18,3),
    IN `ttc` DECIMAL(18,3),
    IN `without_tax_amount` DECIMAL(18,3),
    IN `discount` DECIMAL(18,3),
    IN `exercice_id` INT,
    IN `advance_payment` DECIMAL(18,3),
    IN `shipping_mode_id` INT,
    IN `is_trransferred` TINYINT(1),
    IN `etag` CHAR(36)
)
BEGIN
    UPDATE `smg_supplier_order` t
    SET t.`Date` = `date`,
        t.`ReceiptDate` = `receipt_date`,
        t.`IsValidated` = `is_validated`,
        t.`Observation` = `observation`,
        t.`ConditionId` = `condition_id`,
        t.`Number` = `number`,
        t.`Reference` = `reference`,
        t.`Status` = `status`,
        t.`SupplierId` = `supplier_id`,
        t.`TavAmount` = `tav_amount`,
        t.`TTC` = `ttc`,
        t.`WithoutTaxAmount` = `without_tax_amount`,
        t.`Discount` = `discount`,
        t.`ExerciceId` = `exercice_id`,
        t.`AdvancePayment` = `advance_payment`,
        t.`ShippingModeId` = `shipping_mode_id`,
        t.`IsTransferred` = `is_trransferred`,
        t.`Etag` = `etag`
    WHERE t.`Id` = `id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_order_d`$$
CREATE PROCEDURE `ps_smg_supplier_order_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_supplier_order` t WHERE t.`Id` = `Id`;
END$$

-- Supplier orders with their supplier (split on id), then one pagination row with the totals; fiscal
-- year 0 is no filter (a payment's status update looks an order up by its id alone).
DROP PROCEDURE IF EXISTS `ps_smg_supplier_order_s`$$
CREATE PROCEDURE `ps_smg_supplier_order_s`(
    IN `id` INT,
    IN `keyword` VARCHAR(255),
    IN `start_date` DATETIME,
    IN `end_date` DATETIME,
    IN `supplier_id` INT,
    IN `status_id` INT,
    IN `exercice_id` INT,
    IN `offset` INT,
    IN `size` INT
)
BEGIN
    SELECT t.*, s.*
    FROM `smg_supplier_order` t
    LEFT JOIN `smg_supplier` s ON s.`Id` = t.`SupplierId`
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`keyword` IS NULL OR `keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `keyword`, '%')
           OR s.`Name` LIKE CONCAT('%', `keyword`, '%'))
      AND (`start_date` IS NULL OR t.`Date` >= `start_date`)
      AND (`end_date` IS NULL OR t.`Date` < DATE_ADD(DATE(`end_date`), INTERVAL 1 DAY))
      AND (`supplier_id` IS NULL OR t.`SupplierId` = `supplier_id`)
      AND (`status_id` IS NULL OR CASE WHEN t.`IsTransferred` THEN 6 WHEN t.`IsValidated` THEN 1 ELSE 0 END = `status_id`)
      AND (COALESCE(`exercice_id`, 0) = 0 OR t.`ExerciceId` = `exercice_id`)
    ORDER BY t.`Date` DESC, t.`Id` DESC
    LIMIT `offset`, `size`;

    SELECT COUNT(*) AS `Total`,
           COALESCE(SUM(t.`WithoutTaxAmount`), 0) AS `TotalWithoutTaxAmount`,
           COALESCE(SUM(t.`TavAmount`), 0) AS `TotalTavAmount`,
           COALESCE(SUM(t.`TTC`), 0) AS `TotalTTC`,
           COALESCE(SUM(t.`AdvancePayment`), 0) AS `TotalAdvancePayment`,
           COALESCE(SUM(t.`Discount`), 0) AS `TotalDiscount`
    FROM `smg_supplier_order` t
    LEFT JOIN `smg_supplier` s ON s.`Id` = t.`SupplierId`
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`keyword` IS NULL OR `keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `keyword`, '%')
           OR s.`Name` LIKE CONCAT('%', `keyword`, '%'))
      AND (`start_date` IS NULL OR t.`Date` >= `start_date`)
      AND (`end_date` IS NULL OR t.`Date` < DATE_ADD(DATE(`end_date`), INTERVAL 1 DAY))
      AND (`supplier_id` IS NULL OR t.`SupplierId` = `supplier_id`)
      AND (`status_id` IS NULL OR CASE WHEN t.`IsTransferred` THEN 6 WHEN t.`IsValidated` THEN 1 ELSE 0 END = `status_id`)
      AND (COALESCE(`exercice_id`, 0) = 0 OR t.`ExerciceId` = `exercice_id`);
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_order_item_i`$$
CREATE PROCEDURE `ps_smg_supplier_order_item_i`(
    IN `Reference` VARCHAR(255),
    IN `ProductId` INT,
    IN `Quantity` DECIMAL(18,3),
    IN `WithoutTaxUnitPrice` DECIMAL(18,3),
    IN `UnitPrice` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Amount` DECIMAL(18,3),
    IN `TavId` INT,
    IN `TavAmount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `DiscountAmount` DECIMAL(18,3),
    IN `Start` DATETIME,
    IN `End` DATETIME,
    IN `Description` TEXT,
    IN `OrderId` INT
)
BEGIN
    INSERT INTO `smg_supplier_order_item` (`Reference`, `ProductId`, `Quantity`, `WithoutTaxUnitPrice`, `UnitPrice`, `WithoutTaxAmount`, `Amount`, `TavId`, `TavAmount`, `Discount`, `DiscountAmount`, `Start`, `End`, `Description`, `OrderId`)
    VALUES (`Reference`, `ProductId`, `Quantity`, `WithoutTaxUnitPrice`, `UnitPrice`, `WithoutTaxAmount`, `Amount`, `TavId`, `TavAmount`, `Discount`, `DiscountAmount`, `Start`, `End`, `Description`, `OrderId`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_order_item_u`$$
CREATE PROCEDURE `ps_smg_supplier_order_item_u`(
    IN `Id` INT,
    IN `Reference` VARCHAR(255),
    IN `ProductId` INT,
    IN `Quantity` DECIMAL(18,3),
    IN `WithoutTaxUnitPrice` DECIMAL(18,3),
    IN `UnitPrice` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Amount` DECIMAL(18,3),
    IN `TavId` INT,
    IN `TavAmount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `DiscountAmount` DECIMAL(18,3),
    IN `Start` DATETIME,
    IN `End` DATETIME,
    IN `Description` TEXT,
    IN `OrderId` INT
)
BEGIN
    UPDATE `smg_supplier_order_item` t
    SET t.`Reference` = `Reference`,
        t.`ProductId` = `ProductId`,
        t.`Quantity` = `Quantity`,
        t.`WithoutTaxUnitPrice` = `WithoutTaxUnitPrice`,
        t.`UnitPrice` = `UnitPrice`,
        t.`WithoutTaxAmount` = `WithoutTaxAmount`,
        t.`Amount` = `Amount`,
        t.`TavId` = `TavId`,
        t.`TavAmount` = `TavAmount`,
        t.`Discount` = `Discount`,
        t.`DiscountAmount` = `DiscountAmount`,
        t.`Start` = `Start`,
        t.`End` = `End`,
        t.`Description` = `Description`,
        t.`OrderId` = `OrderId`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_order_item_d`$$
CREATE PROCEDURE `ps_smg_supplier_order_item_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_supplier_order_item` t WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_order_item_s`$$
CREATE PROCEDURE `ps_smg_supplier_order_item_s`(
    IN `id` INT,
    IN `order_id` INT
)
BEGIN
    SELECT t.*
    FROM `smg_supplier_order_item` t
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`order_id` IS NULL OR t.`OrderId` = `order_id`)
    ORDER BY t.`Id`;
END$$

-- Supplier order lines with the quantity received so far (receipts made from the order).
DROP PROCEDURE IF EXISTS `ps_smg_supplier_order_state_s`$$
CREATE PROCEDURE `ps_smg_supplier_order_state_s`(
    IN `supplier_id` INT,
    IN `product_id` INT,
    IN `start_date` DATETIME,
    IN `end_date` DATETIME,
    IN `exercice_id` INT
)
BEGIN
    SELECT s.`Name` AS `ThirdName`, s.`Number` AS `ThirdNumber`, o.`Number`,
           p.`InternalReference` AS `ProductNumber`, p.`Designation` AS `ProductDesignation`,
           o.`Date`, o.`ReceiptDate` AS `DeliveryDate`,
           CAST(it.`Quantity` AS SIGNED) AS `Quantity`,
           CAST(COALESCE((SELECT SUM(ri.`Quantity`)
                          FROM `smg_good_receipt_item` ri
                          INNER JOIN `smg_good_receipt` r ON r.`Id` = ri.`ReceiptId`
                          WHERE r.`OrderId` = o.`Id` AND ri.`ProductId` = it.`ProductId`), 0) AS SIGNED) AS `DeliveredQuantity`,
           it.`WithoutTaxAmount`
    FROM `smg_supplier_order_item` it
    INNER JOIN `smg_supplier_order` o ON o.`Id` = it.`OrderId`
    LEFT JOIN `smg_supplier` s ON s.`Id` = o.`SupplierId`
    LEFT JOIN `smg_product` p ON p.`Id` = it.`ProductId`
    WHERE (`exercice_id` IS NULL OR o.`ExerciceId` = `exercice_id`)
      AND (`supplier_id` IS NULL OR o.`SupplierId` = `supplier_id`)
      AND (`product_id` IS NULL OR it.`ProductId` = `product_id`)
      AND (`start_date` IS NULL OR o.`Date` >= `start_date`)
      AND (`end_date` IS NULL OR o.`Date` < DATE_ADD(DATE(`end_date`), INTERVAL 1 DAY))
    ORDER BY o.`Date`, o.`Id`, it.`Id`;
END$$

DELIMITER ;


-- ====================================================================================================
-- Purchases: good receipts
-- Receipt header and lines. The service puts received quantities into stock (stock movements).
-- ====================================================================================================

DROP TABLE IF EXISTS `smg_good_receipt`;
CREATE TABLE `smg_good_receipt` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Number` VARCHAR(255) NULL,
    `Reference` VARCHAR(255) NULL,
    `Date` DATETIME NULL,
    `IsValidated` TINYINT(1) NULL,
    `Status` TINYINT(1) NULL,
    `Discount` DECIMAL(18,3) NULL,
    `AdvancePayment` DECIMAL(18,3) NULL,
    `ConditionId` INT NULL,
    `WithoutTaxAmount` DECIMAL(18,3) NULL,
    `TavAmount` DECIMAL(18,3) NULL,
    `TTC` DECIMAL(18,3) NULL,
    `Observation` TEXT NULL,
    `ExerciceId` INT NULL,
    `CommercialId` INT NULL,
    `ShippingModeId` INT NULL,
    `IsTransferred` TINYINT(1) NULL,
    `Etag` CHAR(36) NULL,
    `SupplierId` INT NULL,
    `ReceiptDate` DATETIME NULL,
    `OrderId` INT NULL,
    KEY `IX_smg_good_receipt_SupplierId` (`SupplierId`),
    UNIQUE KEY `unique_smg_good_receipt_number` (`ExerciceId`, `Number`),
    KEY `IX_smg_good_receipt_OrderId` (`OrderId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `smg_good_receipt_item`;
CREATE TABLE `smg_good_receipt_item` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Reference` VARCHAR(255) NULL,
    `ProductId` INT NULL,
    `Quantity` DECIMAL(18,3) NULL,
    `WithoutTaxUnitPrice` DECIMAL(18,3) NULL,
    `UnitPrice` DECIMAL(18,3) NULL,
    `WithoutTaxAmount` DECIMAL(18,3) NULL,
    `Amount` DECIMAL(18,3) NULL,
    `TavId` INT NULL,
    `TavAmount` DECIMAL(18,3) NULL,
    `Discount` DECIMAL(18,3) NULL,
    `DiscountAmount` DECIMAL(18,3) NULL,
    `Start` DATETIME NULL,
    `End` DATETIME NULL,
    `Description` TEXT NULL,
    `ReceiptId` INT NULL,
    KEY `IX_smg_good_receipt_item_ReceiptId` (`ReceiptId`),
    KEY `IX_smg_good_receipt_item_ProductId` (`ProductId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DELIMITER $$

DROP PROCEDURE IF EXISTS `ps_smg_good_receipt_i`$$
CREATE PROCEDURE `ps_smg_good_receipt_i`(
    IN `OrderId` INT,
    IN `Date` DATETIME,
    IN `ReceiptDate` DATETIME,
    IN `IsValidated` TINYINT(1),
    IN `Observation` TEXT,
    IN `ConditionId` INT,
    IN `Number` VARCHAR(255),
    IN `Reference` VARCHAR(255),
    IN `Status` TINYINT(1),
    IN `SupplierId` INT,
    IN `TavAmount` DECIMAL(18,3),
    IN `TTC` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `ExerciceId` INT,
    IN `AdvancePayment` DECIMAL(18,3),
    IN `ShippingModeId` INT,
    IN `IsTransferred` TINYINT(1),
    IN `Etag` CHAR(36)
)
BEGIN
    INSERT INTO `smg_good_receipt` (`OrderId`, `Date`, `ReceiptDate`, `IsValidated`, `Observation`, `ConditionId`, `Number`, `Reference`, `Status`, `SupplierId`, `TavAmount`, `TTC`, `WithoutTaxAmount`, `Discount`, `ExerciceId`, `AdvancePayment`, `ShippingModeId`, `IsTransferred`, `Etag`)
    VALUES (`OrderId`, `Date`, `ReceiptDate`, `IsValidated`, `Observation`, `ConditionId`, `Number`, `Reference`, `Status`, `SupplierId`, `TavAmount`, `TTC`, `WithoutTaxAmount`, `Discount`, `ExerciceId`, `AdvancePayment`, `ShippingModeId`, `IsTransferred`, `Etag`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_good_receipt_u`$$
CREATE PROCEDURE `ps_smg_good_receipt_u`(
    IN `Id` INT,
    IN `OrderId` INT,
    IN `Date` DATETIME,
    IN `ReceiptDate` DATETIME,
    IN `IsValidated` TINYINT(1),
    IN `Observation` TEXT,
    IN `ConditionId` INT,
    IN `Number` VARCHAR(255),
    IN `Reference` VARCHAR(255),
    IN `Status` TINYINT(1),
    IN `SupplierId` INT,
    IN `TavAmount` DECIMAL(18,3),
    IN `TTC` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `ExerciceId` INT,
    IN `AdvancePayment` DECIMAL(18,3),
    IN `ShippingModeId` INT,
    IN `IsTransferred` TINYINT(1),
    IN `Etag` CHAR(36)
)
BEGIN
    UPDATE `smg_good_receipt` t
    SET t.`OrderId` = `OrderId`,
        t.`Date` = `Date`,
        t.`ReceiptDate` = `ReceiptDate`,
        t.`IsValidated` = `IsValidated`,
        t.`Observation` = `Observation`,
        t.`ConditionId` = `ConditionId`,
        t.`Number` = `Number`,
        t.`Reference` = `Reference`,
        t.`Status` = `Status`,
        t.`SupplierId` = `SupplierId`,
        t.`TavAmount` = `TavAmount`,
        t.`TTC` = `TTC`,
        t.`WithoutTaxAmount` = `WithoutTaxAmount`,
        t.`Discount` = `Discount`,
        t.`ExerciceId` = `ExerciceId`,
        t.`AdvancePayment` = `AdvancePayment`,
        t.`ShippingModeId` = `ShippingModeId`,
        t.`IsTransferred` = `IsTransferred`,
        t.`Etag` = `Etag`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_good_receipt_d`$$
CREATE PROCEDURE `ps_smg_good_receipt_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_good_receipt` t WHERE t.`Id` = `Id`;
END$$

-- Receipts with their supplier (split on id), then one pagination row with the totals.
DROP PROCEDURE IF EXISTS `ps_smg_good_receipt_s`$$
CREATE PROCEDURE `ps_smg_good_receipt_s`(
    IN `id` INT,
    IN `keyword` VARCHAR(255),
    IN `startDate` DATETIME,
    IN `endDate` DATETIME,
    IN `supplierId` INT,
    IN `statusId` INT,
    IN `exerciceId` INT,
    IN `orderId` INT,
    IN `offset` INT,
    IN `limit` INT
)
BEGIN
    SELECT t.*, s.*
    FROM `smg_good_receipt` t
    LEFT JOIN `smg_supplier` s ON s.`Id` = t.`SupplierId`
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`keyword` IS NULL OR `keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `keyword`, '%')
           OR s.`Name` LIKE CONCAT('%', `keyword`, '%'))
      AND (`startDate` IS NULL OR t.`Date` >= `startDate`)
      AND (`endDate` IS NULL OR t.`Date` < DATE_ADD(DATE(`endDate`), INTERVAL 1 DAY))
      AND (`supplierId` IS NULL OR t.`SupplierId` = `supplierId`)
      AND (`statusId` IS NULL OR CASE WHEN t.`IsTransferred` THEN 6 WHEN t.`IsValidated` THEN 1 ELSE 0 END = `statusId`)
      AND (`exerciceId` IS NULL OR t.`ExerciceId` = `exerciceId`)
      AND (`orderId` IS NULL OR t.`OrderId` = `orderId`)
    ORDER BY t.`Date` DESC, t.`Id` DESC
    LIMIT `offset`, `limit`;

    SELECT COUNT(*) AS `Total`,
           COALESCE(SUM(t.`WithoutTaxAmount`), 0) AS `TotalWithoutTaxAmount`,
           COALESCE(SUM(t.`TavAmount`), 0) AS `TotalTavAmount`,
           COALESCE(SUM(t.`TTC`), 0) AS `TotalTTC`,
           COALESCE(SUM(t.`AdvancePayment`), 0) AS `TotalAdvancePayment`,
           COALESCE(SUM(t.`Discount`), 0) AS `TotalDiscount`
    FROM `smg_good_receipt` t
    LEFT JOIN `smg_supplier` s ON s.`Id` = t.`SupplierId`
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`keyword` IS NULL OR `keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `keyword`, '%')
           OR s.`Name` LIKE CONCAT('%', `keyword`, '%'))
      AND (`startDate` IS NULL OR t.`Date` >= `startDate`)
      AND (`endDate` IS NULL OR t.`Date` < DATE_ADD(DATE(`endDate`), INTERVAL 1 DAY))
      AND (`supplierId` IS NULL OR t.`SupplierId` = `supplierId`)
      AND (`statusId` IS NULL OR CASE WHEN t.`IsTransferred` THEN 6 WHEN t.`IsValidated` THEN 1 ELSE 0 END = `statusId`)
      AND (`exerciceId` IS NULL OR t.`ExerciceId` = `exerciceId`)
      AND (`orderId` IS NULL OR t.`OrderId` = `orderId`);
END$$

DROP PROCEDURE IF EXISTS `ps_smg_good_receipt_item_i`$$
CREATE PROCEDURE `ps_smg_good_receipt_item_i`(
    IN `Reference` VARCHAR(255),
    IN `ProductId` INT,
    IN `Quantity` DECIMAL(18,3),
    IN `WithoutTaxUnitPrice` DECIMAL(18,3),
    IN `UnitPrice` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Amount` DECIMAL(18,3),
    IN `TavId` INT,
    IN `TavAmount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `DiscountAmount` DECIMAL(18,3),
    IN `Start` DATETIME,
    IN `End` DATETIME,
    IN `Description` TEXT,
    IN `ReceiptId` INT
)
BEGIN
    INSERT INTO `smg_good_receipt_item` (`Reference`, `ProductId`, `Quantity`, `WithoutTaxUnitPrice`, `UnitPrice`, `WithoutTaxAmount`, `Amount`, `TavId`, `TavAmount`, `Discount`, `DiscountAmount`, `Start`, `End`, `Description`, `ReceiptId`)
    VALUES (`Reference`, `ProductId`, `Quantity`, `WithoutTaxUnitPrice`, `UnitPrice`, `WithoutTaxAmount`, `Amount`, `TavId`, `TavAmount`, `Discount`, `DiscountAmount`, `Start`, `End`, `Description`, `ReceiptId`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_good_receipt_item_u`$$
CREATE PROCEDURE `ps_smg_good_receipt_item_u`(
    IN `Id` INT,
    IN `Reference` VARCHAR(255),
    IN `ProductId` INT,
    IN `Quantity` DECIMAL(18,3),
    IN `WithoutTaxUnitPrice` DECIMAL(18,3),
    IN `UnitPrice` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Amount` DECIMAL(18,3),
    IN `TavId` INT,
    IN `TavAmount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `DiscountAmount` DECIMAL(18,3),
    IN `Start` DATETIME,
    IN `End` DATETIME,
    IN `Description` TEXT,
    IN `ReceiptId` INT
)
BEGIN
    UPDATE `smg_good_receipt_item` t
    SET t.`Reference` = `Reference`,
        t.`ProductId` = `ProductId`,
        t.`Quantity` = `Quantity`,
        t.`WithoutTaxUnitPrice` = `WithoutTaxUnitPrice`,
        t.`UnitPrice` = `UnitPrice`,
        t.`WithoutTaxAmount` = `WithoutTaxAmount`,
        t.`Amount` = `Amount`,
        t.`TavId` = `TavId`,
        t.`TavAmount` = `TavAmount`,
        t.`Discount` = `Discount`,
        t.`DiscountAmount` = `DiscountAmount`,
        t.`Start` = `Start`,
        t.`End` = `End`,
        t.`Description` = `Description`,
        t.`ReceiptId` = `ReceiptId`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_good_receipt_item_d`$$
CREATE PROCEDURE `ps_smg_good_receipt_item_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_good_receipt_item` t WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_good_receipt_item_s`$$
CREATE PROCEDURE `ps_smg_good_receipt_item_s`(
    IN `id` INT,
    IN `receiptId` INT
)
BEGIN
    SELECT t.*
    FROM `smg_good_receipt_item` t
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`receiptId` IS NULL OR t.`ReceiptId` = `receiptId`)
    ORDER BY t.`Id`;
END$$

DELIMITER ;


-- ====================================================================================================
-- Purchases: supplier invoices
-- Supplier invoice header and lines, and its other taxes.
-- ====================================================================================================

DROP TABLE IF EXISTS `smg_supplier_invoice`;
CREATE TABLE `smg_supplier_invoice` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Number` VARCHAR(255) NULL,
    `Reference` VARCHAR(255) NULL,
    `Date` DATETIME NULL,
    `IsValidated` TINYINT(1) NULL,
    `Status` TINYINT(1) NULL,
    `Discount` DECIMAL(18,3) NULL,
    `AdvancePayment` DECIMAL(18,3) NULL,
    `ConditionId` INT NULL,
    `WithoutTaxAmount` DECIMAL(18,3) NULL,
    `TavAmount` DECIMAL(18,3) NULL,
    `TTC` DECIMAL(18,3) NULL,
    `Observation` TEXT NULL,
    `ExerciceId` INT NULL,
    `CommercialId` INT NULL,
    `ShippingModeId` INT NULL,
    `IsTransferred` TINYINT(1) NULL,
    `Etag` CHAR(36) NULL,
    `SupplierId` INT NULL,
    `ReceiptDate` DATETIME NULL,
    `OrderId` INT NULL,
    `ReceiptId` INT NULL,
    `OtherTaxes` DECIMAL(18,3) NULL,
    KEY `IX_smg_supplier_invoice_SupplierId` (`SupplierId`),
    UNIQUE KEY `unique_smg_supplier_invoice_number` (`ExerciceId`, `Number`),
    KEY `IX_smg_supplier_invoice_OrderId` (`OrderId`),
    KEY `IX_smg_supplier_invoice_ReceiptId` (`ReceiptId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `smg_supplier_invoice_item`;
CREATE TABLE `smg_supplier_invoice_item` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `InvoiceId` INT NULL,
    `ProductId` INT NULL,
    `Quantity` DECIMAL(18,3) NULL,
    `WithoutTaxUnitPrice` DECIMAL(18,3) NULL,
    `UnitPrice` DECIMAL(18,3) NULL,
    `WithoutTaxAmount` DECIMAL(18,3) NULL,
    `Amount` DECIMAL(18,3) NULL,
    `TavId` INT NULL,
    `TavAmount` DECIMAL(18,3) NULL,
    `Discount` DECIMAL(18,3) NULL,
    `DiscountAmount` DECIMAL(18,3) NULL,
    `Reference` VARCHAR(255) NULL,
    `Start` DATETIME NULL,
    `End` DATETIME NULL,
    `Description` TEXT NULL,
    KEY `IX_smg_supplier_invoice_item_InvoiceId` (`InvoiceId`),
    KEY `IX_smg_supplier_invoice_item_ProductId` (`ProductId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `smg_supplier_invoice_other_taxe`;
CREATE TABLE `smg_supplier_invoice_other_taxe` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `InvoiceId` INT NULL,
    `TaxeId` INT NULL,
    `ItemId` INT NULL,
    `Value` DECIMAL(18,3) NULL,
    KEY `IX_smg_supplier_invoice_other_taxe_InvoiceId` (`InvoiceId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DELIMITER $$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_invoice_i`$$
CREATE PROCEDURE `ps_smg_supplier_invoice_i`(
    IN `supplier_order_id` INT,
    IN `supplier_receipt_id` INT,
    IN `date` DATETIME,
    IN `receipt_date` DATETIME,
    IN `is_validated` TINYINT(1),
    IN `observation` TEXT,
    IN `condition_id` INT,
    IN `number` VARCHAR(255),
    IN `reference` VARCHAR(255),
    IN `status` TINYINT(1),
    IN `supplier_id` INT,
    IN `tav_amount` DECIMAL(18,3),
    IN `ttc` DECIMAL(18,3),
    IN `without_tax_amount` DECIMAL(18,3),
    IN `discount` DECIMAL(18,3),
    IN `exercice_id` INT,
    IN `advance_payment` DECIMAL(18,3),
    IN `shipping_mode_id` INT,
    IN `other_taxes` DECIMAL(18,3),
    IN `is_trransferred` TINYINT(1),
    IN `etag` CHAR(36)
)
BEGIN
    INSERT INTO `smg_supplier_invoice` (`OrderId`, `ReceiptId`, `Date`, `ReceiptDate`, `IsValidated`, `Observation`, `ConditionId`, `Number`, `Reference`, `Status`, `SupplierId`, `TavAmount`, `TTC`, `WithoutTaxAmount`, `Discount`, `ExerciceId`, `AdvancePayment`, `ShippingModeId`, `OtherTaxes`, `IsTransferred`, `Etag`)
    VALUES (`supplier_order_id`, `supplier_receipt_id`, `date`, `receipt_date`, `is_validated`, `observation`, `condition_id`, `number`, `reference`, `status`, `supplier_id`, `tav_amount`, `ttc`, `without_tax_amount`, `discount`, `exercice_id`, `advance_payment`, `shipping_mode_id`, `other_taxes`, `is_trransferred`, `etag`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_invoice_u`$$
CREATE PROCEDURE `ps_smg_supplier_invoice_u`(
    IN `id` INT,
    IN `supplier_order_id` INT,
    IN `supplier_receipt_id` INT,
    IN `date` DATETIME,
    IN `receipt_date` DATETIME,
    IN `is_validated` TINYINT(1),
    IN `observation` TEXT,
    IN `condition_id` INT,
    IN `number` VARCHAR(255),
    IN `reference` VARCHAR(255),
    IN `status` TINYINT(1),
    IN `supplier_id` INT,
    IN `tav_amount` DECIMAL(18,3),
    IN `ttc` DECIMAL(18,3),
    IN `without_tax_amount` DECIMAL(18,3),
    IN `discount` DECIMAL(18,3),
    IN `exercice_id` INT,
    IN `advance_payment` DECIMAL(18,3),
    IN `shipping_mode_id` INT,
    IN `other_taxes` DECIMAL(18,3),
    IN `is_trransferred` TINYINT(1),
    IN `etag` CHAR(36)
)
BEGIN
    UPDATE `smg_supplier_invoice` t
    SET t.`OrderId` = `supplier_order_id`,
        t.`ReceiptId` = `supplier_receipt_id`,
        t.`Date` = `date`,
        t.`ReceiptDate` = `receipt_date`,
        t.`IsValidated` = `is_validated`,
        t.`Observation` = `observation`,
        t.`ConditionId` = `condition_id`,
        t.`Number` = `number`,
        t.`Reference` = `reference`,
        t.`Status` = `status`,
        t.`SupplierId` = `supplier_id`,
        t.`TavAmount` = `tav_amount`,
        t.`TTC` = `ttc`,
        t.`WithoutTaxAmount` = `without_tax_amount`,
        t.`Discount` = `discount`,
        t.`ExerciceId` = `exercice_id`,
        t.`AdvancePayment` = `advance_payment`,
        t.`ShippingModeId` = `shipping_mode_id`,
        t.`OtherTaxes` = `other_taxes`,
        t.`IsTransferred` = `is_trransferred`,
        t.`Etag` = `etag`
    WHERE t.`Id` = `id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_invoice_d`$$
CREATE PROCEDURE `ps_smg_supplier_invoice_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_supplier_invoice` t WHERE t.`Id` = `Id`;
END$$

-- Supplier invoices with their supplier (split on id), then one pagination row with the totals.
DROP PROCEDURE IF EXISTS `ps_smg_supplier_invoice_s`$$
CREATE PROCEDURE `ps_smg_supplier_invoice_s`(
    IN `id` INT,
    IN `keyword` VARCHAR(255),
    IN `start_date` DATETIME,
    IN `end_date` DATETIME,
    IN `supplier_id` INT,
    IN `status_id` INT,
    IN `exercice_id` INT,
    IN `order_id` INT,
    IN `receipt_id` INT,
    IN `company_id` INT,
    IN `offset` INT,
    IN `size` INT
)
BEGIN
    SELECT t.*, s.*
    FROM `smg_supplier_invoice` t
    LEFT JOIN `smg_supplier` s ON s.`Id` = t.`SupplierId`
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`keyword` IS NULL OR `keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `keyword`, '%')
           OR s.`Name` LIKE CONCAT('%', `keyword`, '%'))
      AND (`start_date` IS NULL OR t.`Date` >= `start_date`)
      AND (`end_date` IS NULL OR t.`Date` < DATE_ADD(DATE(`end_date`), INTERVAL 1 DAY))
      AND (`supplier_id` IS NULL OR t.`SupplierId` = `supplier_id`)
      AND (`status_id` IS NULL OR CASE WHEN t.`IsTransferred` THEN 6 WHEN t.`Status` THEN 5 WHEN t.`IsValidated` THEN 1 ELSE 0 END = `status_id`)
      AND (COALESCE(`exercice_id`, 0) = 0 OR t.`ExerciceId` = `exercice_id`)
      AND (`order_id` IS NULL OR t.`OrderId` = `order_id`)
      AND (`receipt_id` IS NULL OR t.`ReceiptId` = `receipt_id`)
      AND (`company_id` IS NULL OR t.`ExerciceId` IN (SELECT e.`Id` FROM `smg_company_exercice` e WHERE e.`CompanyId` = `company_id`))
    ORDER BY t.`Date` DESC, t.`Id` DESC
    LIMIT `offset`, `size`;

    SELECT COUNT(*) AS `Total`,
           COALESCE(SUM(t.`WithoutTaxAmount`), 0) AS `TotalWithoutTaxAmount`,
           COALESCE(SUM(t.`TavAmount`), 0) AS `TotalTavAmount`,
           COALESCE(SUM(t.`TTC`), 0) AS `TotalTTC`,
           COALESCE(SUM(t.`AdvancePayment`), 0) AS `TotalAdvancePayment`,
           COALESCE(SUM(t.`Discount`), 0) AS `TotalDiscount`
    FROM `smg_supplier_invoice` t
    LEFT JOIN `smg_supplier` s ON s.`Id` = t.`SupplierId`
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`keyword` IS NULL OR `keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `keyword`, '%')
           OR s.`Name` LIKE CONCAT('%', `keyword`, '%'))
      AND (`start_date` IS NULL OR t.`Date` >= `start_date`)
      AND (`end_date` IS NULL OR t.`Date` < DATE_ADD(DATE(`end_date`), INTERVAL 1 DAY))
      AND (`supplier_id` IS NULL OR t.`SupplierId` = `supplier_id`)
      AND (`status_id` IS NULL OR CASE WHEN t.`IsTransferred` THEN 6 WHEN t.`Status` THEN 5 WHEN t.`IsValidated` THEN 1 ELSE 0 END = `status_id`)
      AND (COALESCE(`exercice_id`, 0) = 0 OR t.`ExerciceId` = `exercice_id`)
      AND (`order_id` IS NULL OR t.`OrderId` = `order_id`)
      AND (`receipt_id` IS NULL OR t.`ReceiptId` = `receipt_id`)
      AND (`company_id` IS NULL OR t.`ExerciceId` IN (SELECT e.`Id` FROM `smg_company_exercice` e WHERE e.`CompanyId` = `company_id`));
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_invoice_item_i`$$
CREATE PROCEDURE `ps_smg_supplier_invoice_item_i`(
    IN `InvoiceId` INT,
    IN `ProductId` INT,
    IN `Quantity` DECIMAL(18,3),
    IN `WithoutTaxUnitPrice` DECIMAL(18,3),
    IN `UnitPrice` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Amount` DECIMAL(18,3),
    IN `TavId` INT,
    IN `TavAmount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `DiscountAmount` DECIMAL(18,3),
    IN `Reference` VARCHAR(255),
    IN `Start` DATETIME,
    IN `End` DATETIME,
    IN `Description` TEXT
)
BEGIN
    INSERT INTO `smg_supplier_invoice_item` (`InvoiceId`, `ProductId`, `Quantity`, `WithoutTaxUnitPrice`, `UnitPrice`, `WithoutTaxAmount`, `Amount`, `TavId`, `TavAmount`, `Discount`, `DiscountAmount`, `Reference`, `Start`, `End`, `Description`)
    VALUES (`InvoiceId`, `ProductId`, `Quantity`, `WithoutTaxUnitPrice`, `UnitPrice`, `WithoutTaxAmount`, `Amount`, `TavId`, `TavAmount`, `Discount`, `DiscountAmount`, `Reference`, `Start`, `End`, `Description`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_invoice_item_u`$$
CREATE PROCEDURE `ps_smg_supplier_invoice_item_u`(
    IN `Id` INT,
    IN `InvoiceId` INT,
    IN `ProductId` INT,
    IN `Quantity` DECIMAL(18,3),
    IN `WithoutTaxUnitPrice` DECIMAL(18,3),
    IN `UnitPrice` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Amount` DECIMAL(18,3),
    IN `TavId` INT,
    IN `TavAmount` DECIMAL(18,3),
    IN `Discount` DECIMAL(18,3),
    IN `DiscountAmount` DECIMAL(18,3),
    IN `Reference` VARCHAR(255),
    IN `Start` DATETIME,
    IN `End` DATETIME,
    IN `Description` TEXT
)
BEGIN
    UPDATE `smg_supplier_invoice_item` t
    SET t.`InvoiceId` = `InvoiceId`,
        t.`ProductId` = `ProductId`,
        t.`Quantity` = `Quantity`,
        t.`WithoutTaxUnitPrice` = `WithoutTaxUnitPrice`,
        t.`UnitPrice` = `UnitPrice`,
        t.`WithoutTaxAmount` = `WithoutTaxAmount`,
        t.`Amount` = `Amount`,
        t.`TavId` = `TavId`,
        t.`TavAmount` = `TavAmount`,
        t.`Discount` = `Discount`,
        t.`DiscountAmount` = `DiscountAmount`,
        t.`Reference` = `Reference`,
        t.`Start` = `Start`,
        t.`End` = `End`,
        t.`Description` = `Description`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_invoice_item_d`$$
CREATE PROCEDURE `ps_smg_supplier_invoice_item_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_supplier_invoice_item` t WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_invoice_item_s`$$
CREATE PROCEDURE `ps_smg_supplier_invoice_item_s`(
    IN `id` INT,
    IN `invoice_id` INT
)
BEGIN
    SELECT t.*
    FROM `smg_supplier_invoice_item` t
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`invoice_id` IS NULL OR t.`InvoiceId` = `invoice_id`)
    ORDER BY t.`Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_invoice_other_taxe_i`$$
CREATE PROCEDURE `ps_smg_supplier_invoice_other_taxe_i`(
    IN `InvoiceId` INT,
    IN `TaxeId` INT,
    IN `ItemId` INT,
    IN `Value` DECIMAL(18,3)
)
BEGIN
    INSERT INTO `smg_supplier_invoice_other_taxe` (`InvoiceId`, `TaxeId`, `ItemId`, `Value`)
    VALUES (`InvoiceId`, `TaxeId`, `ItemId`, `Value`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_invoice_other_taxe_u`$$
CREATE PROCEDURE `ps_smg_supplier_invoice_other_taxe_u`(
    IN `Id` INT,
    IN `InvoiceId` INT,
    IN `TaxeId` INT,
    IN `ItemId` INT,
    IN `Value` DECIMAL(18,3)
)
BEGIN
    UPDATE `smg_supplier_invoice_other_taxe` t
    SET t.`InvoiceId` = `InvoiceId`,
        t.`TaxeId` = `TaxeId`,
        t.`ItemId` = `ItemId`,
        t.`Value` = `Value`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_invoice_other_taxe_d`$$
CREATE PROCEDURE `ps_smg_supplier_invoice_other_taxe_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_supplier_invoice_other_taxe` t WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_invoice_other_taxe_s`$$
CREATE PROCEDURE `ps_smg_supplier_invoice_other_taxe_s`(
    IN `id` INT,
    IN `invoice_id` INT
)
BEGIN
    SELECT t.*
    FROM `smg_supplier_invoice_other_taxe` t
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`invoice_id` IS NULL OR t.`InvoiceId` = `invoice_id`)
    ORDER BY t.`Id`;
END$$

DELIMITER ;


-- ====================================================================================================
-- Purchases: supplier credit notes (have)
-- Credit note header and lines; the service takes returned quantities out of stock.
-- ====================================================================================================

DROP TABLE IF EXISTS `smg_supplier_have`;
CREATE TABLE `smg_supplier_have` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Number` VARCHAR(255) NULL,
    `Reference` VARCHAR(255) NULL,
    `Date` DATETIME NULL,
    `IsValidated` TINYINT(1) NULL,
    `Status` TINYINT(1) NULL,
    `Discount` DECIMAL(18,3) NULL,
    `AdvancePayment` DECIMAL(18,3) NULL,
    `ConditionId` INT NULL,
    `WithoutTaxAmount` DECIMAL(18,3) NULL,
    `TavAmount` DECIMAL(18,3) NULL,
    `TTC` DECIMAL(18,3) NULL,
    `Observation` TEXT NULL,
    `ExerciceId` INT NULL,
    `CommercialId` INT NULL,
    `ShippingModeId` INT NULL,
    `IsTransferred` TINYINT(1) NULL,
    `Etag` CHAR(36) NULL,
    `SupplierId` INT NULL,
    `InvoiceId` INT NULL,
    KEY `IX_smg_supplier_have_SupplierId` (`SupplierId`),
    UNIQUE KEY `unique_smg_supplier_have_number` (`ExerciceId`, `Number`),
    KEY `IX_smg_supplier_have_InvoiceId` (`InvoiceId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `smg_supplier_have_item`;
CREATE TABLE `smg_supplier_have_item` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Reference` VARCHAR(255) NULL,
    `ProductId` INT NULL,
    `Quantity` DECIMAL(18,3) NULL,
    `WithoutTaxUnitPrice` DECIMAL(18,3) NULL,
    `UnitPrice` DECIMAL(18,3) NULL,
    `WithoutTaxAmount` DECIMAL(18,3) NULL,
    `Amount` DECIMAL(18,3) NULL,
    `TavId` INT NULL,
    `TavAmount` DECIMAL(18,3) NULL,
    `Discount` DECIMAL(18,3) NULL,
    `DiscountAmount` DECIMAL(18,3) NULL,
    `Start` DATETIME NULL,
    `End` DATETIME NULL,
    `Description` TEXT NULL,
    `HaveId` INT NULL,
    KEY `IX_smg_supplier_have_item_HaveId` (`HaveId`),
    KEY `IX_smg_supplier_have_item_ProductId` (`ProductId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DELIMITER $$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_have_i`$$
CREATE PROCEDURE `ps_smg_supplier_have_i`(
    IN `date` DATETIME,
    IN `is_validated` TINYINT(1),
    IN `observation` TEXT,
    IN `invoice_id` INT,
    IN `number` VARCHAR(255),
    IN `reference` VARCHAR(255),
    IN `condition_id` INT,
    IN `supplier_id` INT,
    IN `tav_amount` DECIMAL(18,3),
    IN `ttc` DECIMAL(18,3),
    IN `without_tax_amount` DECIMAL(18,3),
    IN `discount` DECIMAL(18,3),
    IN `advance_payment` DECIMAL(18,3),
    IN `status` TINYINT(1),
    IN `etag` CHAR(36),
    IN `exercice_id` INT
)
BEGIN
    INSERT INTO `smg_supplier_have` (`Date`, `IsValidated`, `Observation`, `InvoiceId`, `Number`, `Reference`, `ConditionId`, `SupplierId`, `TavAmount`, `TTC`, `WithoutTaxAmount`, `Discount`, `AdvancePayment`, `Status`, `Etag`, `ExerciceId`)
    VALUES (`date`, `is_validated`, `observation`, `invoice_id`, `number`, `reference`, `condition_id`, `supplier_id`, `tav_amount`, `ttc`, `without_tax_amount`, `discount`, `advance_payment`, `status`, `etag`, `exercice_id`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_have_u`$$
CREATE PROCEDURE `ps_smg_supplier_have_u`(
    IN `id` INT,
    IN `date` DATETIME,
    IN `is_validated` TINYINT(1),
    IN `observation` TEXT,
    IN `invoice_id` INT,
    IN `number` VARCHAR(255),
    IN `reference` VARCHAR(255),
    IN `condition_id` INT,
    IN `supplier_id` INT,
    IN `tav_amount` DECIMAL(18,3),
    IN `ttc` DECIMAL(18,3),
    IN `without_tax_amount` DECIMAL(18,3),
    IN `discount` DECIMAL(18,3),
    IN `advance_payment` DECIMAL(18,3),
    IN `status` TINYINT(1),
    IN `etag` CHAR(36),
    IN `exercice_id` INT
)
BEGIN
    UPDATE `smg_supplier_have` t
    SET t.`Date` = `date`,
        t.`IsValidated` = `is_validated`,
        t.`Observation` = `observation`,
        t.`InvoiceId` = `invoice_id`,
        t.`Number` = `number`,
        t.`Reference` = `reference`,
        t.`ConditionId` = `condition_id`,
        t.`SupplierId` = `supplier_id`,
        t.`TavAmount` = `tav_amount`,
        t.`TTC` = `ttc`,
        t.`WithoutTaxAmount` = `without_tax_amount`,
        t.`Discount` = `discount`,
        t.`AdvancePayment` = `advance_payment`,
        t.`Status` = `status`,
        t.`Etag` = `etag`,
        t.`ExerciceId` = `exercice_id`
    WHERE t.`Id` = `id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_have_d`$$
CREATE PROCEDURE `ps_smg_supplier_have_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_supplier_have` t WHERE t.`Id` = `Id`;
END$$

-- Supplier credit notes with their invoice and supplier (split on id), then one pagination row.
DROP PROCEDURE IF EXISTS `ps_smg_supplier_have_s`$$
CREATE PROCEDURE `ps_smg_supplier_have_s`(
    IN `id` INT,
    IN `keyword` VARCHAR(255),
    IN `start_date` DATETIME,
    IN `end_date` DATETIME,
    IN `supplier_id` INT,
    IN `status_id` INT,
    IN `exercice_id` INT,
    IN `invoice_id` INT,
    IN `company_id` INT,
    IN `offset` INT,
    IN `size` INT
)
BEGIN
    SELECT t.*, i.*, s.*
    FROM `smg_supplier_have` t
    LEFT JOIN `smg_supplier_invoice` i ON i.`Id` = t.`InvoiceId`
    LEFT JOIN `smg_supplier` s ON s.`Id` = t.`SupplierId`
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`keyword` IS NULL OR `keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `keyword`, '%')
           OR s.`Name` LIKE CONCAT('%', `keyword`, '%'))
      AND (`start_date` IS NULL OR t.`Date` >= `start_date`)
      AND (`end_date` IS NULL OR t.`Date` < DATE_ADD(DATE(`end_date`), INTERVAL 1 DAY))
      AND (`supplier_id` IS NULL OR t.`SupplierId` = `supplier_id`)
      AND (`status_id` IS NULL OR CASE WHEN t.`Status` THEN 7 WHEN t.`IsValidated` THEN 1 ELSE 0 END = `status_id`)
      AND (COALESCE(`exercice_id`, 0) = 0 OR t.`ExerciceId` = `exercice_id`)
      AND (`invoice_id` IS NULL OR t.`InvoiceId` = `invoice_id`)
      AND (`company_id` IS NULL OR t.`ExerciceId` IN (SELECT e.`Id` FROM `smg_company_exercice` e WHERE e.`CompanyId` = `company_id`))
    ORDER BY t.`Date` DESC, t.`Id` DESC
    LIMIT `offset`, `size`;

    SELECT COUNT(*) AS `Total`,
           COALESCE(SUM(t.`WithoutTaxAmount`), 0) AS `TotalWithoutTaxAmount`,
           COALESCE(SUM(t.`TavAmount`), 0) AS `TotalTavAmount`,
           COALESCE(SUM(t.`TTC`), 0) AS `TotalTTC`,
           COALESCE(SUM(t.`AdvancePayment`), 0) AS `TotalAdvancePayment`,
           COALESCE(SUM(t.`Discount`), 0) AS `TotalDiscount`
    FROM `smg_supplier_have` t
    LEFT JOIN `smg_supplier_invoice` i ON i.`Id` = t.`InvoiceId`
    LEFT JOIN `smg_supplier` s ON s.`Id` = t.`SupplierId`
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`keyword` IS NULL OR `keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `keyword`, '%')
           OR s.`Name` LIKE CONCAT('%', `keyword`, '%'))
      AND (`start_date` IS NULL OR t.`Date` >= `start_date`)
      AND (`end_date` IS NULL OR t.`Date` < DATE_ADD(DATE(`end_date`), INTERVAL 1 DAY))
      AND (`supplier_id` IS NULL OR t.`SupplierId` = `supplier_id`)
      AND (`status_id` IS NULL OR CASE WHEN t.`Status` THEN 7 WHEN t.`IsValidated` THEN 1 ELSE 0 END = `status_id`)
      AND (COALESCE(`exercice_id`, 0) = 0 OR t.`ExerciceId` = `exercice_id`)
      AND (`invoice_id` IS NULL OR t.`InvoiceId` = `invoice_id`)
      AND (`company_id` IS NULL OR t.`ExerciceId` IN (SELECT e.`Id` FROM `smg_company_exercice` e WHERE e.`CompanyId` = `company_id`));
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_have_item_i`$$
CREATE PROCEDURE `ps_smg_supplier_have_item_i`(
    IN `supplier_have_id` INT,
    IN `product_id` INT,
    IN `quantity` DECIMAL(18,3),
    IN `reference` VARCHAR(255),
    IN `tav_amount` DECIMAL(18,3),
    IN `tav_id` INT,
    IN `unit_price` DECIMAL(18,3),
    IN `without_tax_amount` DECIMAL(18,3),
    IN `without_tax_unit_price` DECIMAL(18,3),
    IN `amount` DECIMAL(18,3),
    IN `discount` DECIMAL(18,3),
    IN `discount_amount` DECIMAL(18,3)
)
BEGIN
    INSERT INTO `smg_supplier_have_item` (`HaveId`, `ProductId`, `Quantity`, `Reference`, `TavAmount`, `TavId`, `UnitPrice`, `WithoutTaxAmount`, `WithoutTaxUnitPrice`, `Amount`, `Discount`, `DiscountAmount`)
    VALUES (`supplier_have_id`, `product_id`, `quantity`, `reference`, `tav_amount`, `tav_id`, `unit_price`, `without_tax_amount`, `without_tax_unit_price`, `amount`, `discount`, `discount_amount`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_have_item_u`$$
CREATE PROCEDURE `ps_smg_supplier_have_item_u`(
    IN `id` INT,
    IN `supplier_have_id` INT,
    IN `product_id` INT,
    IN `quantity` DECIMAL(18,3),
    IN `reference` VARCHAR(255),
    IN `tav_amount` DECIMAL(18,3),
    IN `tav_id` INT,
    IN `unit_price` DECIMAL(18,3),
    IN `without_tax_amount` DECIMAL(18,3),
    IN `without_tax_unit_price` DECIMAL(18,3),
    IN `amount` DECIMAL(18,3),
    IN `discount` DECIMAL(18,3),
    IN `discount_amount` DECIMAL(18,3)
)
BEGIN
    UPDATE `smg_supplier_have_item` t
    SET t.`HaveId` = `supplier_have_id`,
        t.`ProductId` = `product_id`,
        t.`Quantity` = `quantity`,
        t.`Reference` = `reference`,
        t.`TavAmount` = `tav_amount`,
        t.`TavId` = `tav_id`,
        t.`UnitPrice` = `unit_price`,
        t.`WithoutTaxAmount` = `without_tax_amount`,
        t.`WithoutTaxUnitPrice` = `without_tax_unit_price`,
        t.`Amount` = `amount`,
        t.`Discount` = `discount`,
        t.`DiscountAmount` = `discount_amount`
    WHERE t.`Id` = `id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_have_item_d`$$
CREATE PROCEDURE `ps_smg_supplier_have_item_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_supplier_have_item` t WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_have_item_s`$$
CREATE PROCEDURE `ps_smg_supplier_have_item_s`(
    IN `id` INT,
    IN `supplier_have_id` INT
)
BEGIN
    SELECT t.*
    FROM `smg_supplier_have_item` t
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`supplier_have_id` IS NULL OR t.`HaveId` = `supplier_have_id`)
    ORDER BY t.`Id`;
END$$

DELIMITER ;


-- ====================================================================================================
-- Purchases: supplier advances, payments and summary
-- Advances on a supplier order, receipt or invoice; supplier payments (spread over documents through
-- smg_payment_item); amounts of the purchase documents of an exercice.
-- ====================================================================================================

DROP TABLE IF EXISTS `smg_supplier_advance`;
CREATE TABLE `smg_supplier_advance` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Date` DATETIME NULL,
    `Number` VARCHAR(255) NULL,
    `PaymentModeId` INT NULL,
    `SupplierId` INT NULL,
    `OrderId` INT NULL,
    `ReceiptId` INT NULL,
    `InvoiceId` INT NULL,
    `Value` DECIMAL(18,3) NULL,
    `IsValidated` TINYINT(1) NULL,
    `Reference` VARCHAR(255) NULL,
    `ExerciceId` INT NULL,
    `PaymentId` INT NULL,
    KEY `IX_smg_supplier_advance_SupplierId` (`SupplierId`),
    KEY `IX_smg_supplier_advance_ExerciceId` (`ExerciceId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `smg_supplier_payment`;
CREATE TABLE `smg_supplier_payment` (
    `Id` INT AUTO_INCREMENT PRIMARY KEY,
    `Number` VARCHAR(255) NULL,
    `Date` DATETIME NULL,
    `DeadLineDate` DATETIME NULL,
    `PaymentModeId` INT NULL,
    `InvoiceId` INT NULL,
    `HaveId` INT NULL,
    `Reference` VARCHAR(255) NULL,
    `Amount` DECIMAL(18,3) NULL,
    `WithoutTaxAmount` DECIMAL(18,3) NULL,
    `AmountType` INT NULL,
    `Unpaid` TINYINT(1) NULL,
    `ExerciceId` INT NULL,
    `SupplierId` INT NULL,
    KEY `IX_smg_supplier_payment_SupplierId` (`SupplierId`),
    KEY `IX_smg_supplier_payment_ExerciceId` (`ExerciceId`),
    KEY `IX_smg_supplier_payment_InvoiceId` (`InvoiceId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DELIMITER $$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_advance_i`$$
CREATE PROCEDURE `ps_smg_supplier_advance_i`(
    IN `number` VARCHAR(255),
    IN `date` DATETIME,
    IN `order_id` INT,
    IN `receipt_id` INT,
    IN `invoice_id` INT,
    IN `payment_mode_id` INT,
    IN `supplier_id` INT,
    IN `is_validated` TINYINT(1),
    IN `value` DECIMAL(18,3),
    IN `reference` VARCHAR(255),
    IN `exercice_id` INT,
    IN `payment_id` INT
)
BEGIN
    INSERT INTO `smg_supplier_advance` (`Number`, `Date`, `OrderId`, `ReceiptId`, `InvoiceId`, `PaymentModeId`, `SupplierId`, `IsValidated`, `Value`, `Reference`, `ExerciceId`, `PaymentId`)
    VALUES (`number`, `date`, `order_id`, `receipt_id`, `invoice_id`, `payment_mode_id`, `supplier_id`, `is_validated`, `value`, `reference`, `exercice_id`, `payment_id`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_advance_u`$$
CREATE PROCEDURE `ps_smg_supplier_advance_u`(
    IN `id` INT,
    IN `number` VARCHAR(255),
    IN `date` DATETIME,
    IN `order_id` INT,
    IN `receipt_id` INT,
    IN `invoice_id` INT,
    IN `payment_mode_id` INT,
    IN `supplier_id` INT,
    IN `is_validated` TINYINT(1),
    IN `value` DECIMAL(18,3),
    IN `reference` VARCHAR(255),
    IN `exercice_id` INT,
    IN `payment_id` INT
)
BEGIN
    UPDATE `smg_supplier_advance` t
    SET t.`Number` = `number`,
        t.`Date` = `date`,
        t.`OrderId` = `order_id`,
        t.`ReceiptId` = `receipt_id`,
        t.`InvoiceId` = `invoice_id`,
        t.`PaymentModeId` = `payment_mode_id`,
        t.`SupplierId` = `supplier_id`,
        t.`IsValidated` = `is_validated`,
        t.`Value` = `value`,
        t.`Reference` = `reference`,
        t.`ExerciceId` = `exercice_id`,
        t.`PaymentId` = `payment_id`
    WHERE t.`Id` = `id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_advance_d`$$
CREATE PROCEDURE `ps_smg_supplier_advance_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_supplier_advance` t WHERE t.`Id` = `Id`;
END$$

-- Advances with order, receipt, invoice, supplier and payment mode (split on id), then one pagination row.
DROP PROCEDURE IF EXISTS `ps_smg_supplier_advance_s`$$
CREATE PROCEDURE `ps_smg_supplier_advance_s`(
    IN `id` INT,
    IN `keyword` VARCHAR(255),
    IN `start_date` DATETIME,
    IN `end_date` DATETIME,
    IN `supplier_id` INT,
    IN `exercice_id` INT,
    IN `invoice_id` INT,
    IN `receipt_id` INT,
    IN `payment_id` INT,
    IN `offset` INT,
    IN `size` INT
)
BEGIN
    SELECT t.*, o.*, r.*, i.*, s.*, pm.*
    FROM `smg_supplier_advance` t
    LEFT JOIN `smg_supplier_order` o ON o.`Id` = t.`OrderId`
    LEFT JOIN `smg_good_receipt` r ON r.`Id` = t.`ReceiptId`
    LEFT JOIN `smg_supplier_invoice` i ON i.`Id` = t.`InvoiceId`
    LEFT JOIN `smg_supplier` s ON s.`Id` = t.`SupplierId`
    LEFT JOIN `smg_payment_mode` pm ON pm.`Id` = t.`PaymentModeId`
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`keyword` IS NULL OR `keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `keyword`, '%')
           OR s.`Name` LIKE CONCAT('%', `keyword`, '%'))
      AND (`start_date` IS NULL OR t.`Date` >= `start_date`)
      AND (`end_date` IS NULL OR t.`Date` < DATE_ADD(DATE(`end_date`), INTERVAL 1 DAY))
      AND (`supplier_id` IS NULL OR t.`SupplierId` = `supplier_id`)
      AND (`exercice_id` IS NULL OR t.`ExerciceId` = `exercice_id`)
      AND (`invoice_id` IS NULL OR t.`InvoiceId` = `invoice_id`)
      AND (`receipt_id` IS NULL OR t.`ReceiptId` = `receipt_id`)
      AND (`payment_id` IS NULL OR t.`PaymentId` = `payment_id`)
    ORDER BY t.`Date` DESC, t.`Id` DESC
    LIMIT `offset`, `size`;

    SELECT COUNT(*) AS `Total`,
           COALESCE(SUM(t.`Value`), 0) AS `TotalTTC`,
           COALESCE(SUM(t.`Value`), 0) AS `TotalAdvancePayment`
    FROM `smg_supplier_advance` t
    LEFT JOIN `smg_supplier_order` o ON o.`Id` = t.`OrderId`
    LEFT JOIN `smg_good_receipt` r ON r.`Id` = t.`ReceiptId`
    LEFT JOIN `smg_supplier_invoice` i ON i.`Id` = t.`InvoiceId`
    LEFT JOIN `smg_supplier` s ON s.`Id` = t.`SupplierId`
    LEFT JOIN `smg_payment_mode` pm ON pm.`Id` = t.`PaymentModeId`
    WHERE (`id` IS NULL OR t.`Id` = `id`)
      AND (`keyword` IS NULL OR `keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `keyword`, '%')
           OR s.`Name` LIKE CONCAT('%', `keyword`, '%'))
      AND (`start_date` IS NULL OR t.`Date` >= `start_date`)
      AND (`end_date` IS NULL OR t.`Date` < DATE_ADD(DATE(`end_date`), INTERVAL 1 DAY))
      AND (`supplier_id` IS NULL OR t.`SupplierId` = `supplier_id`)
      AND (`exercice_id` IS NULL OR t.`ExerciceId` = `exercice_id`)
      AND (`invoice_id` IS NULL OR t.`InvoiceId` = `invoice_id`)
      AND (`receipt_id` IS NULL OR t.`ReceiptId` = `receipt_id`)
      AND (`payment_id` IS NULL OR t.`PaymentId` = `payment_id`);
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_payment_i`$$
CREATE PROCEDURE `ps_smg_supplier_payment_i`(
    IN `InvoiceId` INT,
    IN `HaveId` INT,
    IN `Number` VARCHAR(255),
    IN `PaymentModeId` INT,
    IN `Reference` VARCHAR(255),
    IN `Amount` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Date` DATETIME,
    IN `DeadLineDate` DATETIME,
    IN `SupplierId` INT,
    IN `AmountType` INT,
    IN `ExerciceId` INT,
    IN `Unpaid` TINYINT(1)
)
BEGIN
    INSERT INTO `smg_supplier_payment` (`InvoiceId`, `HaveId`, `Number`, `PaymentModeId`, `Reference`, `Amount`, `WithoutTaxAmount`, `Date`, `DeadLineDate`, `SupplierId`, `AmountType`, `ExerciceId`, `Unpaid`)
    VALUES (`InvoiceId`, `HaveId`, `Number`, `PaymentModeId`, `Reference`, `Amount`, `WithoutTaxAmount`, `Date`, `DeadLineDate`, `SupplierId`, `AmountType`, `ExerciceId`, `Unpaid`);
    SELECT LAST_INSERT_ID() AS `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_payment_u`$$
CREATE PROCEDURE `ps_smg_supplier_payment_u`(
    IN `Id` INT,
    IN `InvoiceId` INT,
    IN `HaveId` INT,
    IN `Number` VARCHAR(255),
    IN `PaymentModeId` INT,
    IN `Reference` VARCHAR(255),
    IN `Amount` DECIMAL(18,3),
    IN `WithoutTaxAmount` DECIMAL(18,3),
    IN `Date` DATETIME,
    IN `DeadLineDate` DATETIME,
    IN `SupplierId` INT,
    IN `AmountType` INT,
    IN `ExerciceId` INT,
    IN `Unpaid` TINYINT(1)
)
BEGIN
    UPDATE `smg_supplier_payment` t
    SET t.`InvoiceId` = `InvoiceId`,
        t.`HaveId` = `HaveId`,
        t.`Number` = `Number`,
        t.`PaymentModeId` = `PaymentModeId`,
        t.`Reference` = `Reference`,
        t.`Amount` = `Amount`,
        t.`WithoutTaxAmount` = `WithoutTaxAmount`,
        t.`Date` = `Date`,
        t.`DeadLineDate` = `DeadLineDate`,
        t.`SupplierId` = `SupplierId`,
        t.`AmountType` = `AmountType`,
        t.`ExerciceId` = `ExerciceId`,
        t.`Unpaid` = `Unpaid`
    WHERE t.`Id` = `Id`;
END$$

DROP PROCEDURE IF EXISTS `ps_smg_supplier_payment_d`$$
CREATE PROCEDURE `ps_smg_supplier_payment_d`(
    IN `Id` INT
)
BEGIN
    DELETE t FROM `smg_supplier_payment` t WHERE t.`Id` = `Id`;
END$$

-- Supplier payments with supplier and payment mode (split on id), then one pagination row.
DROP PROCEDURE IF EXISTS `ps_smg_supplier_payment_s`$$
CREATE PROCEDURE `ps_smg_supplier_payment_s`(
    IN `Id` INT,
    IN `Keyword` VARCHAR(255),
    IN `StartDate` DATETIME,
    IN `EndDate` DATETIME,
    IN `DeadLineStartDate` DATETIME,
    IN `DeadLineEndDate` DATETIME,
    IN `PaymentModeId` INT,
    IN `SupplierId` INT,
    IN `ExerciceId` INT,
    IN `InvoiceId` INT,
    IN `Skip` INT,
    IN `Take` INT
)
BEGIN
    SELECT t.*, s.*, pm.*
    FROM `smg_supplier_payment` t
    LEFT JOIN `smg_supplier` s ON s.`Id` = t.`SupplierId`
    LEFT JOIN `smg_payment_mode` pm ON pm.`Id` = t.`PaymentModeId`
    WHERE (`Id` IS NULL OR t.`Id` = `Id`)
      AND (`Keyword` IS NULL OR `Keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `Keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `Keyword`, '%')
           OR s.`Name` LIKE CONCAT('%', `Keyword`, '%'))
      AND (`StartDate` IS NULL OR t.`Date` >= `StartDate`)
      AND (`EndDate` IS NULL OR t.`Date` < DATE_ADD(DATE(`EndDate`), INTERVAL 1 DAY))
      AND (`DeadLineStartDate` IS NULL OR t.`DeadLineDate` >= `DeadLineStartDate`)
      AND (`DeadLineEndDate` IS NULL OR t.`DeadLineDate` < DATE_ADD(DATE(`DeadLineEndDate`), INTERVAL 1 DAY))
      AND (`PaymentModeId` IS NULL OR t.`PaymentModeId` = `PaymentModeId`)
      AND (`SupplierId` IS NULL OR t.`SupplierId` = `SupplierId`)
      AND (`ExerciceId` IS NULL OR t.`ExerciceId` = `ExerciceId`)
      AND (`InvoiceId` IS NULL OR (t.`InvoiceId` = `InvoiceId` OR EXISTS (SELECT 1 FROM `smg_payment_item` pi WHERE pi.`PaymentId` = t.`Id` AND pi.`ItemTypeId` = 1 AND pi.`ItemId` = `InvoiceId`)))
    ORDER BY t.`Date` DESC, t.`Id` DESC
    LIMIT `Skip`, `Take`;

    SELECT COUNT(*) AS `Total`,
           COALESCE(SUM(t.`WithoutTaxAmount`), 0) AS `TotalWithoutTaxAmount`,
           COALESCE(SUM(t.`Amount`), 0) AS `TotalTTC`
    FROM `smg_supplier_payment` t
    LEFT JOIN `smg_supplier` s ON s.`Id` = t.`SupplierId`
    LEFT JOIN `smg_payment_mode` pm ON pm.`Id` = t.`PaymentModeId`
    WHERE (`Id` IS NULL OR t.`Id` = `Id`)
      AND (`Keyword` IS NULL OR `Keyword` = ''
           OR t.`Number` LIKE CONCAT('%', `Keyword`, '%')
           OR t.`Reference` LIKE CONCAT('%', `Keyword`, '%')
           OR s.`Name` LIKE CONCAT('%', `Keyword`, '%'))
      AND (`StartDate` IS NULL OR t.`Date` >= `StartDate`)
      AND (`EndDate` IS NULL OR t.`Date` < DATE_ADD(DATE(`EndDate`), INTERVAL 1 DAY))
      AND (`DeadLineStartDate` IS NULL OR t.`DeadLineDate` >= `DeadLineStartDate`)
      AND (`DeadLineEndDate` IS NULL OR t.`DeadLineDate` < DATE_ADD(DATE(`DeadLineEndDate`), INTERVAL 1 DAY))
      AND (`PaymentModeId` IS NULL OR t.`PaymentModeId` = `PaymentModeId`)
      AND (`SupplierId` IS NULL OR t.`SupplierId` = `SupplierId`)
      AND (`ExerciceId` IS NULL OR t.`ExerciceId` = `ExerciceId`)
      AND (`InvoiceId` IS NULL OR (t.`InvoiceId` = `InvoiceId` OR EXISTS (SELECT 1 FROM `smg_payment_item` pi WHERE pi.`PaymentId` = t.`Id` AND pi.`ItemTypeId` = 1 AND pi.`ItemId` = `InvoiceId`)));
END$$

-- Amounts without tax of the purchase documents of an exercice, one row.
DROP PROCEDURE IF EXISTS `ps_smg_purchases_resume`$$
CREATE PROCEDURE `ps_smg_purchases_resume`(
    IN `exerciceId` INT
)
BEGIN
    SELECT 0 AS `QutationWithoutTaxAmount`,
           (SELECT COALESCE(SUM(d.`WithoutTaxAmount`), 0) FROM `smg_supplier_order` d WHERE d.`ExerciceId` = `exerciceId`) AS `OrderWithoutTaxAmount`,
           0 AS `DeliveryWithoutTaxAmount`,
           (SELECT COALESCE(SUM(d.`WithoutTaxAmount`), 0) FROM `smg_good_receipt` d WHERE d.`ExerciceId` = `exerciceId`) AS `ReceiptWithoutTaxAmount`,
           (SELECT COALESCE(SUM(d.`WithoutTaxAmount`), 0) FROM `smg_supplier_invoice` d WHERE d.`ExerciceId` = `exerciceId`) AS `InvoiceWithoutTaxAmount`,
           (SELECT COALESCE(SUM(d.`WithoutTaxAmount`), 0) FROM `smg_supplier_have` d WHERE d.`ExerciceId` = `exerciceId`) AS `HaveWithoutTaxAmount`;
END$$

DELIMITER ;

-- =============================================================================
-- Database version
-- The schema version the program's "Version" setting expects.
-- =============================================================================
INSERT INTO smg_database_version (Number, BackupPath, IsCurrent) VALUES ('1.0.0', NULL, 1);
