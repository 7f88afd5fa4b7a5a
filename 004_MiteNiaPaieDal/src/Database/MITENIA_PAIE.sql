-- ==================================================================================================
-- MITENIA_PAIE: the payroll database (MariaDB 10.11)
--
-- Restored by the program itself (CreateDatabaseIfNotExiste) into a freshly created database, so
-- this file holds plain statements only: no CREATE DATABASE, no USE. Every table and stored
-- procedure the payroll repositories (004_MiteNiaPaieDal/src/Repository) name.
--
-- Conventions
--   * Keys are Guids stored as CHAR(36). A create procedure (ps_smp_<entity>_i) keeps the Id it is
--     given, or makes one with UUID() when the Id is empty, and selects it as its first result.
--   * Parameters are named as Dapper sends them (the Dao's properties, or the repository's Map /
--     anonymous object). Inside a procedure a bare name is the parameter: columns are always
--     qualified with a table alias.
--   * A select procedure given NULL for a filter ignores that filter. Multi-mapped selects return
--     their objects in the repository's order, each starting at its Id column.
--   * Tables written by bulk copies carry the repository's TableName and one column per scalar
--     property of the Dao.
--   * No foreign keys: deletes that must take children with them do so explicitly.
-- ==================================================================================================

-- ====================================================================================================
-- Users and rights on company folders
-- Users log in with a salted hash: Password = SHA-256 of (password + Salt), upper-case hex, checked by
-- the service (CheckLogin). A right gives a user an access level on one company folder.
-- ====================================================================================================

-- ----------------------------------------------------------------------------------------------------
-- smp_user
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_user;
CREATE TABLE smp_user (
    Id         CHAR(36) NOT NULL,
    Name       VARCHAR(255) NULL,
    `Function` VARCHAR(255) NULL,
    Phone      VARCHAR(255) NULL,
    Email      VARCHAR(255) NULL,
    Login      VARCHAR(255) NULL,
    IsAdmin    TINYINT(1) NOT NULL DEFAULT 0,
    IsBlocked  TINYINT(1) NOT NULL DEFAULT 0,
    Password   VARCHAR(255) NULL,
    Salt       VARCHAR(255) NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_user_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_user_i (
    IN Id         CHAR(36),
    IN Name       VARCHAR(255),
    IN `Function` VARCHAR(255),
    IN Phone      VARCHAR(255),
    IN Email      VARCHAR(255),
    IN Login      VARCHAR(255),
    IN IsAdmin    TINYINT(1),
    IN IsBlocked  TINYINT(1),
    IN Password   VARCHAR(255),
    IN Salt       VARCHAR(255)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_user (Id, Name, `Function`, Phone, Email, Login, IsAdmin, IsBlocked, Password, Salt)
    VALUES (vId, Name, `Function`, Phone, Email, Login, IsAdmin, IsBlocked, Password, Salt);
    SELECT t.Id FROM smp_user t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_user_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_user_u (
    IN Id         CHAR(36),
    IN Name       VARCHAR(255),
    IN `Function` VARCHAR(255),
    IN Phone      VARCHAR(255),
    IN Email      VARCHAR(255),
    IN Login      VARCHAR(255),
    IN IsAdmin    TINYINT(1),
    IN IsBlocked  TINYINT(1),
    IN Password   VARCHAR(255),
    IN Salt       VARCHAR(255)
)
BEGIN
    UPDATE smp_user t SET
        t.Name = Name,
        t.`Function` = `Function`,
        t.Phone = Phone,
        t.Email = Email,
        t.Login = Login,
        t.IsAdmin = IsAdmin,
        t.IsBlocked = IsBlocked,
        t.Password = Password,
        t.Salt = Salt
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_user_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_user_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_user t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_user_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_user_s (
    IN login VARCHAR(255)
)
BEGIN
    -- A null login lists every user; otherwise the account with that login (log in).
    SELECT u.Id, u.Name, u.`Function`, u.Phone, u.Email, u.Login, u.IsAdmin, u.IsBlocked, u.Password, u.Salt
    FROM smp_user u
    WHERE login IS NULL OR u.Login = login
    ORDER BY u.Name;
END$$
DELIMITER ;

-- ---------------------------------------------------------------------------------------------------
-- First user
-- ---------------------------------------------------------------------------------------------------

-- The first administrator: login "admin", password "123456" (to be changed after the first log in);
-- Salt = SHA-256 of the login, as the user form makes it.
INSERT INTO smp_user (Id, Name, `Function`, Phone, Email, Login, IsAdmin, IsBlocked, Password, Salt)
VALUES ('00000000-0000-0000-0000-000000000001', 'Administrateur', NULL, NULL, NULL, 'admin', 1, 0,
        'BCA874636E0C53305B10BF1CE23A28BB51ADD791082AEF65F104DDC4CCC71BA4',
        '8C6976E5B5410415BDE908BD4DEE15DFB167A9C873FC4BB8A81F6F2AB448A918');

-- ----------------------------------------------------------------------------------------------------
-- smp_company_right
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_company_right;
CREATE TABLE smp_company_right (
    Id        CHAR(36) NOT NULL,
    CompanyId CHAR(36) NOT NULL,
    UserId    CHAR(36) NOT NULL,
    Access    INT NOT NULL DEFAULT 0,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_company_right_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_company_right_i (
    IN Id        CHAR(36),
    IN CompanyId CHAR(36),
    IN UserId    CHAR(36),
    IN Access    INT
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_company_right (Id, CompanyId, UserId, Access)
    VALUES (vId, CompanyId, UserId, Access);
    SELECT t.Id FROM smp_company_right t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_company_right_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_company_right_u (
    IN Id        CHAR(36),
    IN CompanyId CHAR(36),
    IN UserId    CHAR(36),
    IN Access    INT
)
BEGIN
    UPDATE smp_company_right t SET
        t.CompanyId = CompanyId,
        t.UserId = UserId,
        t.Access = Access
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_company_right_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_company_right_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_company_right t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_company_right_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_company_right_s (
    IN CompanyId CHAR(36),
    IN UserId    CHAR(36)
)
BEGIN
    -- Split on Id: right, user, company.
    SELECT r.Id, r.CompanyId, r.UserId, r.Access,
        u.Id, u.Name, u.`Function`, u.Phone, u.Email, u.Login, u.IsAdmin, u.IsBlocked, u.Password, u.Salt,
        c.Id, c.LegalForm, c.Name, c.LegalStatusId, c.AdresseLine1, c.AdresseLine2, c.MunicipalityId, c.Zip, c.Phone,
        c.Mobile, c.Fax, c.Email, c.WebSite, c.CNSS, c.TradeRegister, c.ICE, c.TaxIdentifier, c.Patent, c.CIN,
        c.Profession, c.BankId, c.AccountNumber, c.Agency, c.LogoUrl
    FROM smp_company_right r
    LEFT JOIN smp_user u ON u.Id = r.UserId
    LEFT JOIN smp_company c ON c.Id = r.CompanyId
    WHERE (CompanyId IS NULL OR r.CompanyId = CompanyId)
      AND (UserId IS NULL OR r.UserId = UserId)
    ORDER BY c.Name, u.Name;
END$$
DELIMITER ;


-- ====================================================================================================
-- Company folders and banks
-- Deleting a company removes the whole folder (see ps_smp_company_d).
-- ====================================================================================================

-- ----------------------------------------------------------------------------------------------------
-- smp_ban
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_ban;
CREATE TABLE smp_ban (
    Id    CHAR(36) NOT NULL,
    Alias VARCHAR(255) NULL,
    Name  VARCHAR(255) NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_bank_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_bank_i (
    IN Id    CHAR(36),
    IN Alias VARCHAR(255),
    IN Name  VARCHAR(255)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_ban (Id, Alias, Name)
    VALUES (vId, Alias, Name);
    SELECT t.Id FROM smp_ban t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_bank_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_bank_u (
    IN Id    CHAR(36),
    IN Alias VARCHAR(255),
    IN Name  VARCHAR(255)
)
BEGIN
    UPDATE smp_ban t SET
        t.Alias = Alias,
        t.Name = Name
    WHERE t.Id = Id;
END$$
DELIMITER ;

-- Refused while used by companies, company banks, employees or payslip payments (the screens say it is linked).
DROP PROCEDURE IF EXISTS ps_smp_bank_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_bank_d (
    IN Id CHAR(36)
)
BEGIN
    IF EXISTS (SELECT 1 FROM smp_company c WHERE c.BankId = Id)
       OR EXISTS (SELECT 1 FROM smp_company_bank b WHERE b.BankId = Id)
       OR EXISTS (SELECT 1 FROM smp_employee e WHERE e.BankId = Id)
       OR EXISTS (SELECT 1 FROM smp_bulletin_payment p WHERE p.BankId = Id) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The bank is still in use';
    END IF;
    DELETE t FROM smp_ban t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_bank_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_bank_s (
    IN Id CHAR(36)
)
BEGIN
    SELECT t.Id, t.Alias, t.Name
    FROM smp_ban t
    WHERE Id IS NULL OR t.Id = Id
    ORDER BY t.Name;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_company
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_company;
CREATE TABLE smp_company (
    Id             CHAR(36) NOT NULL,
    LegalForm      INT NULL,
    Name           VARCHAR(255) NULL,
    LegalStatusId  INT NULL,
    AdresseLine1   VARCHAR(255) NULL,
    AdresseLine2   VARCHAR(255) NULL,
    MunicipalityId CHAR(36) NULL,
    Zip            VARCHAR(255) NULL,
    Phone          VARCHAR(255) NULL,
    Mobile         VARCHAR(255) NULL,
    Fax            VARCHAR(255) NULL,
    Email          VARCHAR(255) NULL,
    WebSite        VARCHAR(255) NULL,
    CNSS           VARCHAR(255) NULL,
    TradeRegister  VARCHAR(255) NULL,
    ICE            VARCHAR(255) NULL,
    TaxIdentifier  VARCHAR(255) NULL,
    Patent         VARCHAR(255) NULL,
    CIN            VARCHAR(255) NULL,
    Profession     VARCHAR(255) NULL,
    BankId         CHAR(36) NULL,
    AccountNumber  VARCHAR(255) NULL,
    Agency         VARCHAR(255) NULL,
    LogoUrl        MEDIUMTEXT NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_company_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_company_i (
    IN Id             CHAR(36),
    IN LegalForm      INT,
    IN Name           VARCHAR(255),
    IN LegalStatusId  INT,
    IN AdresseLine1   VARCHAR(255),
    IN AdresseLine2   VARCHAR(255),
    IN MunicipalityId CHAR(36),
    IN Zip            VARCHAR(255),
    IN Phone          VARCHAR(255),
    IN Mobile         VARCHAR(255),
    IN Fax            VARCHAR(255),
    IN Email          VARCHAR(255),
    IN WebSite        VARCHAR(255),
    IN CNSS           VARCHAR(255),
    IN TradeRegister  VARCHAR(255),
    IN ICE            VARCHAR(255),
    IN TaxIdentifier  VARCHAR(255),
    IN Patent         VARCHAR(255),
    IN CIN            VARCHAR(255),
    IN Profession     VARCHAR(255),
    IN BankId         CHAR(36),
    IN AccountNumber  VARCHAR(255),
    IN Agency         VARCHAR(255),
    IN LogoUrl        MEDIUMTEXT
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_company (Id, LegalForm, Name, LegalStatusId, AdresseLine1, AdresseLine2, MunicipalityId, Zip, Phone, Mobile, Fax, Email, WebSite, CNSS, TradeRegister, ICE, TaxIdentifier, Patent, CIN, Profession, BankId, AccountNumber, Agency, LogoUrl)
    VALUES (vId, LegalForm, Name, LegalStatusId, AdresseLine1, AdresseLine2, MunicipalityId, Zip, Phone, Mobile, Fax, Email, WebSite, CNSS, TradeRegister, ICE, TaxIdentifier, Patent, CIN, Profession, BankId, AccountNumber, Agency, LogoUrl);
    SELECT t.Id FROM smp_company t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_company_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_company_u (
    IN Id             CHAR(36),
    IN LegalForm      INT,
    IN Name           VARCHAR(255),
    IN LegalStatusId  INT,
    IN AdresseLine1   VARCHAR(255),
    IN AdresseLine2   VARCHAR(255),
    IN MunicipalityId CHAR(36),
    IN Zip            VARCHAR(255),
    IN Phone          VARCHAR(255),
    IN Mobile         VARCHAR(255),
    IN Fax            VARCHAR(255),
    IN Email          VARCHAR(255),
    IN WebSite        VARCHAR(255),
    IN CNSS           VARCHAR(255),
    IN TradeRegister  VARCHAR(255),
    IN ICE            VARCHAR(255),
    IN TaxIdentifier  VARCHAR(255),
    IN Patent         VARCHAR(255),
    IN CIN            VARCHAR(255),
    IN Profession     VARCHAR(255),
    IN BankId         CHAR(36),
    IN AccountNumber  VARCHAR(255),
    IN Agency         VARCHAR(255),
    IN LogoUrl        MEDIUMTEXT
)
BEGIN
    UPDATE smp_company t SET
        t.LegalForm = LegalForm,
        t.Name = Name,
        t.LegalStatusId = LegalStatusId,
        t.AdresseLine1 = AdresseLine1,
        t.AdresseLine2 = AdresseLine2,
        t.MunicipalityId = MunicipalityId,
        t.Zip = Zip,
        t.Phone = Phone,
        t.Mobile = Mobile,
        t.Fax = Fax,
        t.Email = Email,
        t.WebSite = WebSite,
        t.CNSS = CNSS,
        t.TradeRegister = TradeRegister,
        t.ICE = ICE,
        t.TaxIdentifier = TaxIdentifier,
        t.Patent = Patent,
        t.CIN = CIN,
        t.Profession = Profession,
        t.BankId = BankId,
        t.AccountNumber = AccountNumber,
        t.Agency = Agency,
        t.LogoUrl = LogoUrl
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_company_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_company_d (
    IN Id CHAR(36)
)
BEGIN
    -- Deleting a company folder removes everything it holds (also used before a restore, which
    -- writes the folder back with the same ids). Payslip rows first, then employees, fiscal years,
    -- settings profiles, lists and the company itself.
    DELETE x FROM smp_bulletin_cnss x
        JOIN smp_employee_bulletin b ON b.Id = x.BulletinId JOIN smp_employee e ON e.Id = b.EmployeeId
        WHERE e.CompanyId = Id;
    DELETE x FROM smp_bulletin_payment x
        JOIN smp_employee_bulletin b ON b.Id = x.BulletinId JOIN smp_employee e ON e.Id = b.EmployeeId
        WHERE e.CompanyId = Id;
    DELETE x FROM smp_additional_hours x
        JOIN smp_employee_bulletin b ON b.Id = x.BulletinId JOIN smp_employee e ON e.Id = b.EmployeeId
        WHERE e.CompanyId = Id;
    DELETE x FROM smp_account_balance x
        JOIN smp_employee_bulletin b ON b.Id = x.BulletinId JOIN smp_employee e ON e.Id = b.EmployeeId
        WHERE e.CompanyId = Id;
    DELETE x FROM smp_employee_bulletin_holiday x
        JOIN smp_employee_bulletin b ON b.Id = x.BulletinId JOIN smp_employee e ON e.Id = b.EmployeeId
        WHERE e.CompanyId = Id;
    DELETE x FROM smp_setting_indemnity_bonus_employee x
        JOIN smp_employee_bulletin b ON b.Id = x.BulletinId JOIN smp_employee e ON e.Id = b.EmployeeId
        WHERE e.CompanyId = Id;
    DELETE x FROM smp_setting_social_organization_employee x
        JOIN smp_employee_bulletin b ON b.Id = x.BulletinId JOIN smp_employee e ON e.Id = b.EmployeeId
        WHERE e.CompanyId = Id;
    DELETE b FROM smp_employee_bulletin b JOIN smp_employee e ON e.Id = b.EmployeeId WHERE e.CompanyId = Id;

    DELETE x FROM smp_loan_refund x
        JOIN smp_loan l ON l.Id = x.LoanId JOIN smp_employee e ON e.Id = l.EmployeeId
        WHERE e.CompanyId = Id;
    DELETE x FROM smp_loan x JOIN smp_employee e ON e.Id = x.EmployeeId WHERE e.CompanyId = Id;
    DELETE x FROM smp_employee_home_loan_item x
        JOIN smp_employee_home_loan l ON l.Id = x.HomeLoanId JOIN smp_employee e ON e.Id = l.EmployeeId
        WHERE e.CompanyId = Id;
    DELETE x FROM smp_employee_home_loan x JOIN smp_employee e ON e.Id = x.EmployeeId WHERE e.CompanyId = Id;
    DELETE x FROM smp_employee_work_stoping x JOIN smp_employee e ON e.Id = x.EmployeeId WHERE e.CompanyId = Id;
    DELETE x FROM smp_employee_holiday x JOIN smp_employee e ON e.Id = x.EmployeeId WHERE e.CompanyId = Id;
    DELETE x FROM smp_employee_exercice_holiday x JOIN smp_employee e ON e.Id = x.EmployeeId WHERE e.CompanyId = Id;
    DELETE x FROM smp_employee_sel_tag x JOIN smp_employee e ON e.Id = x.EmployeeId WHERE e.CompanyId = Id;
    DELETE e FROM smp_employee e WHERE e.CompanyId = Id;

    DELETE x FROM smp_company_exercice_period x
        JOIN smp_company_exercice y ON y.Id = x.ExerciceId WHERE y.CompanyId = Id;
    DELETE x FROM smp_setting_basis_holidays x
        JOIN smp_company_exercice y ON y.Id = x.ExerciceId WHERE y.CompanyId = Id;
    DELETE x FROM smp_exercice_receipt x
        JOIN smp_company_exercice y ON y.Id = x.ExerciceId WHERE y.CompanyId = Id;
    DELETE x FROM smp_exercice_saving x
        JOIN smp_company_exercice y ON y.Id = x.ExerciceId WHERE y.CompanyId = Id;
    DELETE x FROM smp_exercice_stock_option x
        JOIN smp_company_exercice y ON y.Id = x.ExerciceId WHERE y.CompanyId = Id;
    DELETE y FROM smp_company_exercice y WHERE y.CompanyId = Id;

    DELETE x FROM smp_setting_options x JOIN smp_setting_profile p ON p.Id = x.ProfileId WHERE p.CompanyId = Id;
    DELETE x FROM smp_setting_basis x JOIN smp_setting_profile p ON p.Id = x.ProfileId WHERE p.CompanyId = Id;
    DELETE x FROM smp_setting_cnss x JOIN smp_setting_profile p ON p.Id = x.ProfileId WHERE p.CompanyId = Id;
    DELETE x FROM smp_setting_income_tax_params x JOIN smp_setting_profile p ON p.Id = x.ProfileId WHERE p.CompanyId = Id;
    DELETE x FROM smp_setting_income_tax_rate_band x JOIN smp_setting_profile p ON p.Id = x.ProfileId WHERE p.CompanyId = Id;
    DELETE x FROM smp_setting_pro_rate_band x JOIN smp_setting_profile p ON p.Id = x.ProfileId WHERE p.CompanyId = Id;
    DELETE x FROM smp_setting_indemnity_bonus x JOIN smp_setting_profile p ON p.Id = x.ProfileId WHERE p.CompanyId = Id;
    DELETE x FROM smp_setting_social_organization x JOIN smp_setting_profile p ON p.Id = x.ProfileId WHERE p.CompanyId = Id;
    DELETE p FROM smp_setting_profile p WHERE p.CompanyId = Id;

    DELETE x FROM smp_departement x WHERE x.CompanyId = Id;
    DELETE x FROM smp_function x WHERE x.CompanyId = Id;
    DELETE x FROM smp_counter x WHERE x.CompanyId = Id;
    DELETE x FROM smp_company_bank x WHERE x.CompanyId = Id;
    DELETE x FROM smp_company_right x WHERE x.CompanyId = Id;
    DELETE c FROM smp_company c WHERE c.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_company_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_company_s (
    IN Id CHAR(36)
)
BEGIN
    -- Split on Id: company, municipality, city, bank, current fiscal year (one row per company).
    SELECT c.Id, c.LegalForm, c.Name, c.LegalStatusId, c.AdresseLine1, c.AdresseLine2, c.MunicipalityId, c.Zip, c.Phone,
        c.Mobile, c.Fax, c.Email, c.WebSite, c.CNSS, c.TradeRegister, c.ICE, c.TaxIdentifier, c.Patent, c.CIN,
        c.Profession, c.BankId, c.AccountNumber, c.Agency, c.LogoUrl,
        m.Id, m.Code, m.Name, m.CityId,
        ci.Id, ci.Name,
        b.Id, b.Alias, b.Name,
        e.Id, e.CompanyId, e.StartDate, e.EndDate, e.Fenced, e.IsCurrent
    FROM smp_company c
    LEFT JOIN smp_municipality m ON m.Id = c.MunicipalityId
    LEFT JOIN smp_city ci ON ci.Id = m.CityId
    LEFT JOIN smp_ban b ON b.Id = c.BankId
    LEFT JOIN smp_company_exercice e ON e.Id = (
        SELECT x.Id FROM smp_company_exercice x
        WHERE x.CompanyId = c.Id AND x.IsCurrent = 1
        ORDER BY x.StartDate DESC
        LIMIT 1)
    WHERE Id IS NULL OR c.Id = Id
    ORDER BY c.Name;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_company_bank
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_company_bank;
CREATE TABLE smp_company_bank (
    Id            CHAR(36) NOT NULL,
    CompanyId     CHAR(36) NOT NULL,
    BankId        CHAR(36) NOT NULL,
    AccountNumber VARCHAR(255) NULL,
    Agency        VARCHAR(255) NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_company_bank_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_company_bank_i (
    IN Id            CHAR(36),
    IN CompanyId     CHAR(36),
    IN BankId        CHAR(36),
    IN AccountNumber VARCHAR(255),
    IN Agency        VARCHAR(255)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_company_bank (Id, CompanyId, BankId, AccountNumber, Agency)
    VALUES (vId, CompanyId, BankId, AccountNumber, Agency);
    SELECT t.Id FROM smp_company_bank t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_company_bank_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_company_bank_u (
    IN Id            CHAR(36),
    IN CompanyId     CHAR(36),
    IN BankId        CHAR(36),
    IN AccountNumber VARCHAR(255),
    IN Agency        VARCHAR(255)
)
BEGIN
    UPDATE smp_company_bank t SET
        t.CompanyId = CompanyId,
        t.BankId = BankId,
        t.AccountNumber = AccountNumber,
        t.Agency = Agency
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_company_bank_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_company_bank_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_company_bank t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_company_bank_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_company_bank_s (
    IN CompanyId CHAR(36)
)
BEGIN
    SELECT t.Id, t.CompanyId, t.BankId, t.AccountNumber, t.Agency
    FROM smp_company_bank t
    WHERE t.CompanyId = CompanyId;
END$$
DELIMITER ;


-- ====================================================================================================
-- Fiscal years, periods, counters and public holidays
-- A fiscal year is saved with its twelve periods (Months 1..12) and its public holidays.
-- ====================================================================================================

-- ----------------------------------------------------------------------------------------------------
-- smp_company_exercice
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_company_exercice;
CREATE TABLE smp_company_exercice (
    Id        CHAR(36) NOT NULL,
    CompanyId CHAR(36) NOT NULL,
    StartDate DATETIME NULL,
    EndDate   DATETIME NULL,
    Fenced    TINYINT(1) NOT NULL DEFAULT 0,
    IsCurrent TINYINT(1) NOT NULL DEFAULT 0,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_company_exercice_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_company_exercice_i (
    IN Id        CHAR(36),
    IN CompanyId CHAR(36),
    IN StartDate DATETIME,
    IN EndDate   DATETIME,
    IN Fenced    TINYINT(1),
    IN IsCurrent TINYINT(1)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_company_exercice (Id, CompanyId, StartDate, EndDate, Fenced, IsCurrent)
    VALUES (vId, CompanyId, StartDate, EndDate, Fenced, IsCurrent);
    -- A company has one current fiscal year: a new current one clears the flag on the others.
    UPDATE smp_company_exercice t SET t.IsCurrent = 0 WHERE IsCurrent AND t.CompanyId = CompanyId AND t.Id <> vId;
    SELECT t.Id FROM smp_company_exercice t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_company_exercice_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_company_exercice_u (
    IN Id        CHAR(36),
    IN CompanyId CHAR(36),
    IN StartDate DATETIME,
    IN EndDate   DATETIME,
    IN Fenced    TINYINT(1),
    IN IsCurrent TINYINT(1)
)
BEGIN
    UPDATE smp_company_exercice t SET
        t.CompanyId = CompanyId,
        t.StartDate = StartDate,
        t.EndDate = EndDate,
        t.Fenced = Fenced,
        t.IsCurrent = IsCurrent
    WHERE t.Id = Id;
    UPDATE smp_company_exercice t SET t.IsCurrent = 0 WHERE IsCurrent AND t.CompanyId = CompanyId AND t.Id <> Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_company_exercice_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_company_exercice_d (
    IN Id CHAR(36)
)
BEGIN
    -- The fiscal year goes with the twelve periods and the public holidays made with it.
    DELETE p FROM smp_company_exercice_period p WHERE p.ExerciceId = Id;
    DELETE h FROM smp_setting_basis_holidays h WHERE h.ExerciceId = Id;
    DELETE t FROM smp_company_exercice t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_company_exercice_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_company_exercice_s (
    IN companyId CHAR(36),
    IN `current` TINYINT(1)
)
BEGIN
    SELECT t.Id, t.CompanyId, t.StartDate, t.EndDate, t.Fenced, t.IsCurrent
    FROM smp_company_exercice t
    WHERE (companyId IS NULL OR t.CompanyId = companyId)
      AND (`current` IS NULL OR t.IsCurrent = `current`)
    ORDER BY t.StartDate DESC;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_company_exercice_period
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_company_exercice_period;
CREATE TABLE smp_company_exercice_period (
    Id         CHAR(36) NOT NULL,
    ExerciceId CHAR(36) NOT NULL,
    Months     INT NOT NULL DEFAULT 0,
    IsCurrent  TINYINT(1) NOT NULL DEFAULT 0,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_company_exercice_period_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_company_exercice_period_i (
    IN Id         CHAR(36),
    IN ExerciceId CHAR(36),
    IN Months     INT,
    IN IsCurrent  TINYINT(1)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_company_exercice_period (Id, ExerciceId, Months, IsCurrent)
    VALUES (vId, ExerciceId, Months, IsCurrent);
    SELECT t.Id FROM smp_company_exercice_period t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_company_exercice_period_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_company_exercice_period_u (
    IN Id         CHAR(36),
    IN ExerciceId CHAR(36),
    IN Months     INT,
    IN IsCurrent  TINYINT(1)
)
BEGIN
    UPDATE smp_company_exercice_period t SET
        t.ExerciceId = ExerciceId,
        t.Months = Months,
        t.IsCurrent = IsCurrent
    WHERE t.Id = Id;
    -- A fiscal year has one current period: saving one as current clears the flag on the year's others.
    UPDATE smp_company_exercice_period t SET t.IsCurrent = 0 WHERE IsCurrent AND t.Id <> Id AND t.ExerciceId = ExerciceId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_company_exercice_period_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_company_exercice_period_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_company_exercice_period t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_company_exercice_period_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_company_exercice_period_s (
    IN ExerciceId CHAR(36),
    IN IsCurrent  TINYINT(1)
)
BEGIN
    -- BulletinNumber: how many payslips the period holds.
    SELECT t.Id, t.ExerciceId,
        (SELECT COUNT(*) FROM smp_employee_bulletin b WHERE b.PeriodId = t.Id) AS BulletinNumber,
        t.Months, t.IsCurrent
    FROM smp_company_exercice_period t
    WHERE (ExerciceId IS NULL OR t.ExerciceId = ExerciceId)
      AND (IsCurrent IS NULL OR t.IsCurrent = IsCurrent)
    ORDER BY t.Months;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_setting_basis_holidays
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_setting_basis_holidays;
CREATE TABLE smp_setting_basis_holidays (
    Id         CHAR(36) NOT NULL,
    ExerciceId CHAR(36) NOT NULL,
    StartDate  DATETIME NOT NULL,
    EndDate    DATETIME NULL,
    Label      VARCHAR(255) NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_setting_basis_holidays_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_basis_holidays_i (
    IN Id         CHAR(36),
    IN ExerciceId CHAR(36),
    IN StartDate  DATETIME,
    IN EndDate    DATETIME,
    IN Label      VARCHAR(255)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_setting_basis_holidays (Id, ExerciceId, StartDate, EndDate, Label)
    VALUES (vId, ExerciceId, StartDate, EndDate, Label);
    SELECT t.Id FROM smp_setting_basis_holidays t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_basis_holidays_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_basis_holidays_u (
    IN Id         CHAR(36),
    IN ExerciceId CHAR(36),
    IN StartDate  DATETIME,
    IN EndDate    DATETIME,
    IN Label      VARCHAR(255)
)
BEGIN
    UPDATE smp_setting_basis_holidays t SET
        t.ExerciceId = ExerciceId,
        t.StartDate = StartDate,
        t.EndDate = EndDate,
        t.Label = Label
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_basis_holidays_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_basis_holidays_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_setting_basis_holidays t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_basis_holidays_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_basis_holidays_s (
    IN ExerciceId CHAR(36)
)
BEGIN
    SELECT t.Id, t.ExerciceId, t.StartDate, t.EndDate, t.Label
    FROM smp_setting_basis_holidays t
    WHERE ExerciceId IS NULL OR t.ExerciceId = ExerciceId
    ORDER BY t.StartDate;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_counter
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_counter;
CREATE TABLE smp_counter (
    Id         CHAR(36) NOT NULL,
    TypeId     INT NOT NULL DEFAULT 0,
    `Current`  INT NOT NULL DEFAULT 0,
    ExerciceId CHAR(36) NULL,
    CompanyId  CHAR(36) NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_counter_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_counter_i (
    IN Id         CHAR(36),
    IN TypeId     INT,
    IN `Current`  INT,
    IN ExerciceId CHAR(36),
    IN CompanyId  CHAR(36)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_counter (Id, TypeId, `Current`, ExerciceId, CompanyId)
    VALUES (vId, TypeId, `Current`, ExerciceId, CompanyId);
    SELECT t.Id FROM smp_counter t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_counter_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_counter_u (
    IN Id         CHAR(36),
    IN TypeId     INT,
    IN `Current`  INT,
    IN ExerciceId CHAR(36),
    IN CompanyId  CHAR(36)
)
BEGIN
    UPDATE smp_counter t SET
        t.TypeId = TypeId,
        t.`Current` = `Current`,
        t.ExerciceId = ExerciceId,
        t.CompanyId = CompanyId
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_counter_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_counter_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_counter t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_counter_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_counter_s (
    IN typeId     INT,
    IN exerciceId CHAR(36),
    IN companyId  CHAR(36)
)
BEGIN
    SELECT t.Id, t.TypeId, t.`Current`, t.ExerciceId, t.CompanyId
    FROM smp_counter t
    WHERE (typeId IS NULL OR t.TypeId = typeId)
      AND (exerciceId IS NULL OR t.ExerciceId = exerciceId)
      AND (companyId IS NULL OR t.CompanyId = companyId);
END$$
DELIMITER ;


-- ====================================================================================================
-- Reference lists
-- ====================================================================================================

-- ----------------------------------------------------------------------------------------------------
-- smp_city
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_city;
CREATE TABLE smp_city (
    Id   CHAR(36) NOT NULL,
    Name VARCHAR(255) NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_city_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_city_i (
    IN Id   CHAR(36),
    IN Name VARCHAR(255)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_city (Id, Name)
    VALUES (vId, Name);
    SELECT t.Id FROM smp_city t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_city_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_city_u (
    IN Id   CHAR(36),
    IN Name VARCHAR(255)
)
BEGIN
    UPDATE smp_city t SET
        t.Name = Name
    WHERE t.Id = Id;
END$$
DELIMITER ;

-- Refused while used by a municipality (the screens say it is linked).
DROP PROCEDURE IF EXISTS ps_smp_city_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_city_d (
    IN Id CHAR(36)
)
BEGIN
    IF EXISTS (SELECT 1 FROM smp_municipality m WHERE m.CityId = Id) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The city is still in use';
    END IF;
    DELETE t FROM smp_city t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_city_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_city_s (
    IN Id CHAR(36)
)
BEGIN
    SELECT t.Id, t.Name
    FROM smp_city t
    WHERE Id IS NULL OR t.Id = Id
    ORDER BY t.Name;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_municipality
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_municipality;
CREATE TABLE smp_municipality (
    Id     CHAR(36) NOT NULL,
    Code   VARCHAR(255) NULL,
    Name   VARCHAR(255) NULL,
    CityId CHAR(36) NOT NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_municipality_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_municipality_i (
    IN Id     CHAR(36),
    IN Code   VARCHAR(255),
    IN Name   VARCHAR(255),
    IN CityId CHAR(36)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_municipality (Id, Code, Name, CityId)
    VALUES (vId, Code, Name, CityId);
    SELECT t.Id FROM smp_municipality t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_municipality_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_municipality_u (
    IN Id     CHAR(36),
    IN Code   VARCHAR(255),
    IN Name   VARCHAR(255),
    IN CityId CHAR(36)
)
BEGIN
    UPDATE smp_municipality t SET
        t.Code = Code,
        t.Name = Name,
        t.CityId = CityId
    WHERE t.Id = Id;
END$$
DELIMITER ;

-- Refused while used by a company or an employee (the screens say it is linked).
DROP PROCEDURE IF EXISTS ps_smp_municipality_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_municipality_d (
    IN Id CHAR(36)
)
BEGIN
    IF EXISTS (SELECT 1 FROM smp_company c WHERE c.MunicipalityId = Id)
       OR EXISTS (SELECT 1 FROM smp_employee e WHERE e.MunicipalityId = Id) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The municipality is still in use';
    END IF;
    DELETE t FROM smp_municipality t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_municipality_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_municipality_s (
    IN cityId CHAR(36)
)
BEGIN
    SELECT t.Id, t.Code, t.Name, t.CityId
    FROM smp_municipality t
    WHERE cityId IS NULL OR t.CityId = cityId
    ORDER BY t.Name;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_departement
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_departement;
CREATE TABLE smp_departement (
    Id          CHAR(36) NOT NULL,
    Name        VARCHAR(255) NULL,
    Description TEXT NULL,
    CompanyId   CHAR(36) NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_departement_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_departement_i (
    IN Id          CHAR(36),
    IN Name        VARCHAR(255),
    IN Description TEXT,
    IN CompanyId   CHAR(36)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_departement (Id, Name, Description, CompanyId)
    VALUES (vId, Name, Description, CompanyId);
    SELECT t.Id FROM smp_departement t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_departement_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_departement_u (
    IN Id          CHAR(36),
    IN Name        VARCHAR(255),
    IN Description TEXT,
    IN CompanyId   CHAR(36)
)
BEGIN
    UPDATE smp_departement t SET
        t.Name = Name,
        t.Description = Description,
        t.CompanyId = CompanyId
    WHERE t.Id = Id;
END$$
DELIMITER ;

-- Refused while used by an employee (the screens say it is linked).
DROP PROCEDURE IF EXISTS ps_smp_departement_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_departement_d (
    IN Id CHAR(36)
)
BEGIN
    IF EXISTS (SELECT 1 FROM smp_employee e WHERE e.DepartementId = Id) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The department is still in use';
    END IF;
    DELETE t FROM smp_departement t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_departement_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_departement_s (
    IN companyId CHAR(36)
)
BEGIN
    SELECT t.Id, t.Name, t.Description, t.CompanyId
    FROM smp_departement t
    WHERE companyId IS NULL OR t.CompanyId = companyId
    ORDER BY t.Name;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_function
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_function;
CREATE TABLE smp_function (
    Id          CHAR(36) NOT NULL,
    Name        VARCHAR(255) NULL,
    Description TEXT NULL,
    CompanyId   CHAR(36) NOT NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_function_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_function_i (
    IN Id          CHAR(36),
    IN Name        VARCHAR(255),
    IN Description TEXT,
    IN CompanyId   CHAR(36)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_function (Id, Name, Description, CompanyId)
    VALUES (vId, Name, Description, CompanyId);
    SELECT t.Id FROM smp_function t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_function_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_function_u (
    IN Id          CHAR(36),
    IN Name        VARCHAR(255),
    IN Description TEXT,
    IN CompanyId   CHAR(36)
)
BEGIN
    UPDATE smp_function t SET
        t.Name = Name,
        t.Description = Description,
        t.CompanyId = CompanyId
    WHERE t.Id = Id;
END$$
DELIMITER ;

-- Refused while used by an employee (the screens say it is linked).
DROP PROCEDURE IF EXISTS ps_smp_function_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_function_d (
    IN Id CHAR(36)
)
BEGIN
    IF EXISTS (SELECT 1 FROM smp_employee e WHERE e.FunctionId = Id) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The function is still in use';
    END IF;
    DELETE t FROM smp_function t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_function_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_function_s (
    IN companyId CHAR(36)
)
BEGIN
    SELECT t.Id, t.Name, t.Description, t.CompanyId
    FROM smp_function t
    WHERE companyId IS NULL OR t.CompanyId = companyId
    ORDER BY t.Name;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_employee_category
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_employee_category;
CREATE TABLE smp_employee_category (
    Id       CHAR(36) NOT NULL,
    Name     VARCHAR(255) NULL,
    TaxValue DECIMAL(18,3) NOT NULL DEFAULT 0,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_employee_category_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_category_i (
    IN Id       CHAR(36),
    IN Name     VARCHAR(255),
    IN TaxValue DECIMAL(18,3)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_employee_category (Id, Name, TaxValue)
    VALUES (vId, Name, TaxValue);
    SELECT t.Id FROM smp_employee_category t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_category_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_category_u (
    IN Id       CHAR(36),
    IN Name     VARCHAR(255),
    IN TaxValue DECIMAL(18,3)
)
BEGIN
    UPDATE smp_employee_category t SET
        t.Name = Name,
        t.TaxValue = TaxValue
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_category_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_category_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_employee_category t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_category_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_category_s (
    IN Id CHAR(36)
)
BEGIN
    SELECT t.Id, t.Name, t.TaxValue
    FROM smp_employee_category t
    WHERE Id IS NULL OR t.Id = Id
    ORDER BY t.Name;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_employee_regime
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_employee_regime;
CREATE TABLE smp_employee_regime (
    Id   CHAR(36) NOT NULL,
    Name VARCHAR(255) NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_employee_regime_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_regime_i (
    IN Id   CHAR(36),
    IN Name VARCHAR(255)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_employee_regime (Id, Name)
    VALUES (vId, Name);
    SELECT t.Id FROM smp_employee_regime t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_regime_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_regime_u (
    IN Id   CHAR(36),
    IN Name VARCHAR(255)
)
BEGIN
    UPDATE smp_employee_regime t SET
        t.Name = Name
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_regime_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_regime_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_employee_regime t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_regime_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_regime_s (
    IN Id CHAR(36)
)
BEGIN
    SELECT t.Id, t.Name
    FROM smp_employee_regime t
    WHERE Id IS NULL OR t.Id = Id
    ORDER BY t.Name;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_employee_tag
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_employee_tag;
CREATE TABLE smp_employee_tag (
    Id   CHAR(36) NOT NULL,
    Name VARCHAR(255) NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_employee_tag_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_tag_i (
    IN Id   CHAR(36),
    IN Name VARCHAR(255)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_employee_tag (Id, Name)
    VALUES (vId, Name);
    SELECT t.Id FROM smp_employee_tag t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_tag_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_tag_u (
    IN Id   CHAR(36),
    IN Name VARCHAR(255)
)
BEGIN
    UPDATE smp_employee_tag t SET
        t.Name = Name
    WHERE t.Id = Id;
END$$
DELIMITER ;

-- Refused while used by an employee (the screens say it is linked).
DROP PROCEDURE IF EXISTS ps_smp_employee_tag_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_tag_d (
    IN Id CHAR(36)
)
BEGIN
    IF EXISTS (SELECT 1 FROM smp_employee_sel_tag x WHERE x.TagId = Id) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The tag is still in use';
    END IF;
    DELETE t FROM smp_employee_tag t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_tag_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_tag_s (
    IN Id CHAR(36)
)
BEGIN
    SELECT t.Id, t.Name
    FROM smp_employee_tag t
    WHERE Id IS NULL OR t.Id = Id
    ORDER BY t.Name;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_payment_method
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_payment_method;
CREATE TABLE smp_payment_method (
    Id   CHAR(36) NOT NULL,
    Name VARCHAR(255) NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_payment_method_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_payment_method_i (
    IN Id   CHAR(36),
    IN Name VARCHAR(255)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_payment_method (Id, Name)
    VALUES (vId, Name);
    SELECT t.Id FROM smp_payment_method t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_payment_method_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_payment_method_u (
    IN Id   CHAR(36),
    IN Name VARCHAR(255)
)
BEGIN
    UPDATE smp_payment_method t SET
        t.Name = Name
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_payment_method_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_payment_method_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_payment_method t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_payment_method_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_payment_method_s (
    IN Id CHAR(36)
)
BEGIN
    SELECT t.Id, t.Name
    FROM smp_payment_method t
    WHERE Id IS NULL OR t.Id = Id
    ORDER BY t.Name;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_additional_hours_type
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_additional_hours_type;
CREATE TABLE smp_additional_hours_type (
    Id          CHAR(36) NOT NULL,
    Designation VARCHAR(255) NULL,
    Rate        DECIMAL(18,3) NOT NULL DEFAULT 0,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_additional_hours_type_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_additional_hours_type_i (
    IN Id          CHAR(36),
    IN Designation VARCHAR(255),
    IN Rate        DECIMAL(18,3)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_additional_hours_type (Id, Designation, Rate)
    VALUES (vId, Designation, Rate);
    SELECT t.Id FROM smp_additional_hours_type t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_additional_hours_type_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_additional_hours_type_u (
    IN Id          CHAR(36),
    IN Designation VARCHAR(255),
    IN Rate        DECIMAL(18,3)
)
BEGIN
    UPDATE smp_additional_hours_type t SET
        t.Designation = Designation,
        t.Rate = Rate
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_additional_hours_type_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_additional_hours_type_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_additional_hours_type t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_additional_hours_type_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_additional_hours_type_s (
    IN Id CHAR(36)
)
BEGIN
    SELECT t.Id, t.Designation, t.Rate
    FROM smp_additional_hours_type t
    WHERE Id IS NULL OR t.Id = Id
    ORDER BY t.Rate;
END$$
DELIMITER ;


-- ====================================================================================================
-- Payroll settings profiles
-- A company has settings profiles; each part below belongs to one profile (ProfileId). A new profile
-- copies the parts of the company's profile flagged IsDefault (the service's DefaultProfileId).
-- ====================================================================================================

-- ----------------------------------------------------------------------------------------------------
-- smp_setting_profile
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_setting_profile;
CREATE TABLE smp_setting_profile (
    Id          CHAR(36) NOT NULL,
    CompanyId   CHAR(36) NOT NULL,
    Designation VARCHAR(255) NULL,
    Description TEXT NULL,
    `Date`      DATETIME NOT NULL,
    IsDefault   TINYINT(1) NOT NULL DEFAULT 0,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_setting_profile_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_profile_i (
    IN Id          CHAR(36),
    IN CompanyId   CHAR(36),
    IN Designation VARCHAR(255),
    IN Description TEXT,
    IN `Date`      DATETIME,
    IN IsDefault   TINYINT(1)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_setting_profile (Id, CompanyId, Designation, Description, `Date`, IsDefault)
    VALUES (vId, CompanyId, Designation, Description, `Date`, IsDefault);
    SELECT t.Id FROM smp_setting_profile t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_profile_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_profile_u (
    IN Id          CHAR(36),
    IN CompanyId   CHAR(36),
    IN Designation VARCHAR(255),
    IN Description TEXT,
    IN `Date`      DATETIME,
    IN IsDefault   TINYINT(1)
)
BEGIN
    UPDATE smp_setting_profile t SET
        t.CompanyId = CompanyId,
        t.Designation = Designation,
        t.Description = Description,
        t.`Date` = `Date`,
        t.IsDefault = IsDefault
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_profile_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_profile_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_setting_profile t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_profile_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_profile_s (
    IN companyId CHAR(36)
)
BEGIN
    SELECT t.Id, t.CompanyId, t.Designation, t.Description, t.Date, t.IsDefault
    FROM smp_setting_profile t
    WHERE companyId IS NULL OR t.CompanyId = companyId
    ORDER BY t.IsDefault DESC, t.Date;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_setting_options
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_setting_options;
CREATE TABLE smp_setting_options (
    Id                   CHAR(36) NOT NULL,
    ProfileId            CHAR(36) NOT NULL,
    SeniorityAuto        TINYINT(1) NOT NULL DEFAULT 0,
    RoundId              INT NOT NULL DEFAULT 0,
    HoursSupAuto         TINYINT(1) NOT NULL DEFAULT 0,
    InitHolidays         TINYINT(1) NOT NULL DEFAULT 0,
    ShowHolidays         TINYINT(1) NOT NULL DEFAULT 0,
    RegularizationTypeId INT NOT NULL DEFAULT 0,
    BulletinModelId      INT NOT NULL DEFAULT 0,
    SmtpConfiguration    TEXT NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_setting_options_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_options_i (
    IN Id                   CHAR(36),
    IN ProfileId            CHAR(36),
    IN SeniorityAuto        TINYINT(1),
    IN RoundId              INT,
    IN HoursSupAuto         TINYINT(1),
    IN InitHolidays         TINYINT(1),
    IN ShowHolidays         TINYINT(1),
    IN RegularizationTypeId INT,
    IN BulletinModelId      INT,
    IN SmtpConfiguration    TEXT
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_setting_options (Id, ProfileId, SeniorityAuto, RoundId, HoursSupAuto, InitHolidays, ShowHolidays, RegularizationTypeId, BulletinModelId, SmtpConfiguration)
    VALUES (vId, ProfileId, SeniorityAuto, RoundId, HoursSupAuto, InitHolidays, ShowHolidays, RegularizationTypeId, BulletinModelId, SmtpConfiguration);
    SELECT t.Id FROM smp_setting_options t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_options_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_options_u (
    IN Id                   CHAR(36),
    IN ProfileId            CHAR(36),
    IN SeniorityAuto        TINYINT(1),
    IN RoundId              INT,
    IN HoursSupAuto         TINYINT(1),
    IN InitHolidays         TINYINT(1),
    IN ShowHolidays         TINYINT(1),
    IN RegularizationTypeId INT,
    IN BulletinModelId      INT,
    IN SmtpConfiguration    TEXT
)
BEGIN
    UPDATE smp_setting_options t SET
        t.ProfileId = ProfileId,
        t.SeniorityAuto = SeniorityAuto,
        t.RoundId = RoundId,
        t.HoursSupAuto = HoursSupAuto,
        t.InitHolidays = InitHolidays,
        t.ShowHolidays = ShowHolidays,
        t.RegularizationTypeId = RegularizationTypeId,
        t.BulletinModelId = BulletinModelId,
        t.SmtpConfiguration = SmtpConfiguration
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_options_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_options_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_setting_options t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_options_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_options_s (
    IN profileId CHAR(36)
)
BEGIN
    SELECT t.Id, t.ProfileId, t.SeniorityAuto, t.RoundId, t.HoursSupAuto, t.InitHolidays, t.ShowHolidays,
        t.RegularizationTypeId, t.BulletinModelId, t.SmtpConfiguration
    FROM smp_setting_options t
    WHERE profileId IS NULL OR t.ProfileId = profileId;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_setting_basis
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_setting_basis;
CREATE TABLE smp_setting_basis (
    Id                         CHAR(36) NOT NULL,
    ProfileId                  CHAR(36) NOT NULL,
    HoursPerDay                DECIMAL(18,3) NOT NULL DEFAULT 0,
    DaysPerWeek                DECIMAL(18,3) NOT NULL DEFAULT 0,
    DaysPerMonths              DECIMAL(18,3) NOT NULL DEFAULT 0,
    MondayHours                DECIMAL(18,3) NOT NULL DEFAULT 0,
    TuesdayHours               DECIMAL(18,3) NOT NULL DEFAULT 0,
    WednesdayHours             DECIMAL(18,3) NOT NULL DEFAULT 0,
    ThursdayHours              DECIMAL(18,3) NOT NULL DEFAULT 0,
    FridayHours                DECIMAL(18,3) NOT NULL DEFAULT 0,
    SaturdayHours              DECIMAL(18,3) NOT NULL DEFAULT 0,
    SundayHours                INT NOT NULL DEFAULT 0,
    NumberOfHolidayPeerMounths DECIMAL(18,3) NOT NULL DEFAULT 0,
    IcreaseActivated           TINYINT(1) NOT NULL DEFAULT 0,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_setting_basis_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_basis_i (
    IN Id                         CHAR(36),
    IN ProfileId                  CHAR(36),
    IN HoursPerDay                DECIMAL(18,3),
    IN DaysPerWeek                DECIMAL(18,3),
    IN DaysPerMonths              DECIMAL(18,3),
    IN MondayHours                DECIMAL(18,3),
    IN TuesdayHours               DECIMAL(18,3),
    IN WednesdayHours             DECIMAL(18,3),
    IN ThursdayHours              DECIMAL(18,3),
    IN FridayHours                DECIMAL(18,3),
    IN SaturdayHours              DECIMAL(18,3),
    IN SundayHours                INT,
    IN NumberOfHolidayPeerMounths DECIMAL(18,3),
    IN IcreaseActivated           TINYINT(1)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_setting_basis (Id, ProfileId, HoursPerDay, DaysPerWeek, DaysPerMonths, MondayHours, TuesdayHours, WednesdayHours, ThursdayHours, FridayHours, SaturdayHours, SundayHours, NumberOfHolidayPeerMounths, IcreaseActivated)
    VALUES (vId, ProfileId, HoursPerDay, DaysPerWeek, DaysPerMonths, MondayHours, TuesdayHours, WednesdayHours, ThursdayHours, FridayHours, SaturdayHours, SundayHours, NumberOfHolidayPeerMounths, IcreaseActivated);
    SELECT t.Id FROM smp_setting_basis t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_basis_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_basis_u (
    IN Id                         CHAR(36),
    IN ProfileId                  CHAR(36),
    IN HoursPerDay                DECIMAL(18,3),
    IN DaysPerWeek                DECIMAL(18,3),
    IN DaysPerMonths              DECIMAL(18,3),
    IN MondayHours                DECIMAL(18,3),
    IN TuesdayHours               DECIMAL(18,3),
    IN WednesdayHours             DECIMAL(18,3),
    IN ThursdayHours              DECIMAL(18,3),
    IN FridayHours                DECIMAL(18,3),
    IN SaturdayHours              DECIMAL(18,3),
    IN SundayHours                INT,
    IN NumberOfHolidayPeerMounths DECIMAL(18,3),
    IN IcreaseActivated           TINYINT(1)
)
BEGIN
    UPDATE smp_setting_basis t SET
        t.ProfileId = ProfileId,
        t.HoursPerDay = HoursPerDay,
        t.DaysPerWeek = DaysPerWeek,
        t.DaysPerMonths = DaysPerMonths,
        t.MondayHours = MondayHours,
        t.TuesdayHours = TuesdayHours,
        t.WednesdayHours = WednesdayHours,
        t.ThursdayHours = ThursdayHours,
        t.FridayHours = FridayHours,
        t.SaturdayHours = SaturdayHours,
        t.SundayHours = SundayHours,
        t.NumberOfHolidayPeerMounths = NumberOfHolidayPeerMounths,
        t.IcreaseActivated = IcreaseActivated
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_basis_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_basis_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_setting_basis t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_basis_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_basis_s (
    IN profileId CHAR(36)
)
BEGIN
    SELECT t.Id, t.ProfileId, t.HoursPerDay, t.DaysPerWeek, t.DaysPerMonths, t.MondayHours, t.TuesdayHours,
        t.WednesdayHours, t.ThursdayHours, t.FridayHours, t.SaturdayHours, t.SundayHours, t.NumberOfHolidayPeerMounths,
        t.IcreaseActivated
    FROM smp_setting_basis t
    WHERE profileId IS NULL OR t.ProfileId = profileId;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_setting_cnss
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_setting_cnss;
CREATE TABLE smp_setting_cnss (
    Id                       CHAR(36) NOT NULL,
    ProfileId                CHAR(36) NOT NULL,
    AffiliateNumber          VARCHAR(255) NULL,
    Agency                   VARCHAR(255) NULL,
    DepositionDay            INT NOT NULL DEFAULT 0,
    ShortTermSalaryBenefit   DECIMAL(18,3) NOT NULL DEFAULT 0,
    LongTermSalaryBenefit    DECIMAL(18,3) NOT NULL DEFAULT 0,
    ShortTermEmployeeBenefit DECIMAL(18,3) NOT NULL DEFAULT 0,
    LongTermEmployeeBenefit  DECIMAL(18,3) NOT NULL DEFAULT 0,
    FamilyAllowances         DECIMAL(18,3) NOT NULL DEFAULT 0,
    ProfessionalTraining     DECIMAL(18,3) NOT NULL DEFAULT 0,
    AnnualCeiling            DECIMAL(18,3) NOT NULL DEFAULT 0,
    JobLostSalaryTax         DECIMAL(18,3) NOT NULL DEFAULT 0,
    JobLostEmployerTax       DECIMAL(18,3) NOT NULL DEFAULT 0,
    HasAmo                   TINYINT(1) NOT NULL DEFAULT 0,
    AmoSolidarity            DECIMAL(18,3) NOT NULL DEFAULT 0,
    AmoWage                  DECIMAL(18,3) NOT NULL DEFAULT 0,
    AmoEmployer              DECIMAL(18,3) NOT NULL DEFAULT 0,
    HasAllocationsManagement TINYINT(1) NOT NULL DEFAULT 0,
    SalaryAccount            VARCHAR(255) NULL,
    EmployerAccount          VARCHAR(255) NULL,
    LoadAccount              VARCHAR(255) NULL,
    LostJobSalaryAccount     VARCHAR(255) NULL,
    LostJobEmployerAccount   VARCHAR(255) NULL,
    LostJobLoadAccount       VARCHAR(255) NULL,
    AmoSalaryAccount         VARCHAR(255) NULL,
    AmoEmployerAccount       VARCHAR(255) NULL,
    AmoLoadAccount           VARCHAR(255) NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_setting_cnss_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_cnss_i (
    IN Id                       CHAR(36),
    IN ProfileId                CHAR(36),
    IN AffiliateNumber          VARCHAR(255),
    IN Agency                   VARCHAR(255),
    IN DepositionDay            INT,
    IN ShortTermSalaryBenefit   DECIMAL(18,3),
    IN LongTermSalaryBenefit    DECIMAL(18,3),
    IN ShortTermEmployeeBenefit DECIMAL(18,3),
    IN LongTermEmployeeBenefit  DECIMAL(18,3),
    IN FamilyAllowances         DECIMAL(18,3),
    IN ProfessionalTraining     DECIMAL(18,3),
    IN AnnualCeiling            DECIMAL(18,3),
    IN JobLostSalaryTax         DECIMAL(18,3),
    IN JobLostEmployerTax       DECIMAL(18,3),
    IN HasAmo                   TINYINT(1),
    IN AmoSolidarity            DECIMAL(18,3),
    IN AmoWage                  DECIMAL(18,3),
    IN AmoEmployer              DECIMAL(18,3),
    IN HasAllocationsManagement TINYINT(1),
    IN SalaryAccount            VARCHAR(255),
    IN EmployerAccount          VARCHAR(255),
    IN LoadAccount              VARCHAR(255),
    IN LostJobSalaryAccount     VARCHAR(255),
    IN LostJobEmployerAccount   VARCHAR(255),
    IN LostJobLoadAccount       VARCHAR(255),
    IN AmoSalaryAccount         VARCHAR(255),
    IN AmoEmployerAccount       VARCHAR(255),
    IN AmoLoadAccount           VARCHAR(255)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_setting_cnss (Id, ProfileId, AffiliateNumber, Agency, DepositionDay, ShortTermSalaryBenefit, LongTermSalaryBenefit, ShortTermEmployeeBenefit, LongTermEmployeeBenefit, FamilyAllowances, ProfessionalTraining, AnnualCeiling, JobLostSalaryTax, JobLostEmployerTax, HasAmo, AmoSolidarity, AmoWage, AmoEmployer, HasAllocationsManagement, SalaryAccount, EmployerAccount, LoadAccount, LostJobSalaryAccount, LostJobEmployerAccount, LostJobLoadAccount, AmoSalaryAccount, AmoEmployerAccount, AmoLoadAccount)
    VALUES (vId, ProfileId, AffiliateNumber, Agency, DepositionDay, ShortTermSalaryBenefit, LongTermSalaryBenefit, ShortTermEmployeeBenefit, LongTermEmployeeBenefit, FamilyAllowances, ProfessionalTraining, AnnualCeiling, JobLostSalaryTax, JobLostEmployerTax, HasAmo, AmoSolidarity, AmoWage, AmoEmployer, HasAllocationsManagement, SalaryAccount, EmployerAccount, LoadAccount, LostJobSalaryAccount, LostJobEmployerAccount, LostJobLoadAccount, AmoSalaryAccount, AmoEmployerAccount, AmoLoadAccount);
    SELECT t.Id FROM smp_setting_cnss t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_cnss_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_cnss_u (
    IN Id                       CHAR(36),
    IN ProfileId                CHAR(36),
    IN AffiliateNumber          VARCHAR(255),
    IN Agency                   VARCHAR(255),
    IN DepositionDay            INT,
    IN ShortTermSalaryBenefit   DECIMAL(18,3),
    IN LongTermSalaryBenefit    DECIMAL(18,3),
    IN ShortTermEmployeeBenefit DECIMAL(18,3),
    IN LongTermEmployeeBenefit  DECIMAL(18,3),
    IN FamilyAllowances         DECIMAL(18,3),
    IN ProfessionalTraining     DECIMAL(18,3),
    IN AnnualCeiling            DECIMAL(18,3),
    IN JobLostSalaryTax         DECIMAL(18,3),
    IN JobLostEmployerTax       DECIMAL(18,3),
    IN HasAmo                   TINYINT(1),
    IN AmoSolidarity            DECIMAL(18,3),
    IN AmoWage                  DECIMAL(18,3),
    IN AmoEmployer              DECIMAL(18,3),
    IN HasAllocationsManagement TINYINT(1),
    IN SalaryAccount            VARCHAR(255),
    IN EmployerAccount          VARCHAR(255),
    IN LoadAccount              VARCHAR(255),
    IN LostJobSalaryAccount     VARCHAR(255),
    IN LostJobEmployerAccount   VARCHAR(255),
    IN LostJobLoadAccount       VARCHAR(255),
    IN AmoSalaryAccount         VARCHAR(255),
    IN AmoEmployerAccount       VARCHAR(255),
    IN AmoLoadAccount           VARCHAR(255)
)
BEGIN
    UPDATE smp_setting_cnss t SET
        t.ProfileId = ProfileId,
        t.AffiliateNumber = AffiliateNumber,
        t.Agency = Agency,
        t.DepositionDay = DepositionDay,
        t.ShortTermSalaryBenefit = ShortTermSalaryBenefit,
        t.LongTermSalaryBenefit = LongTermSalaryBenefit,
        t.ShortTermEmployeeBenefit = ShortTermEmployeeBenefit,
        t.LongTermEmployeeBenefit = LongTermEmployeeBenefit,
        t.FamilyAllowances = FamilyAllowances,
        t.ProfessionalTraining = ProfessionalTraining,
        t.AnnualCeiling = AnnualCeiling,
        t.JobLostSalaryTax = JobLostSalaryTax,
        t.JobLostEmployerTax = JobLostEmployerTax,
        t.HasAmo = HasAmo,
        t.AmoSolidarity = AmoSolidarity,
        t.AmoWage = AmoWage,
        t.AmoEmployer = AmoEmployer,
        t.HasAllocationsManagement = HasAllocationsManagement,
        t.SalaryAccount = SalaryAccount,
        t.EmployerAccount = EmployerAccount,
        t.LoadAccount = LoadAccount,
        t.LostJobSalaryAccount = LostJobSalaryAccount,
        t.LostJobEmployerAccount = LostJobEmployerAccount,
        t.LostJobLoadAccount = LostJobLoadAccount,
        t.AmoSalaryAccount = AmoSalaryAccount,
        t.AmoEmployerAccount = AmoEmployerAccount,
        t.AmoLoadAccount = AmoLoadAccount
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_cnss_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_cnss_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_setting_cnss t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_cnss_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_cnss_s (
    IN profileId CHAR(36)
)
BEGIN
    SELECT t.Id, t.ProfileId, t.AffiliateNumber, t.Agency, t.DepositionDay, t.ShortTermSalaryBenefit,
        t.LongTermSalaryBenefit, t.ShortTermEmployeeBenefit, t.LongTermEmployeeBenefit, t.FamilyAllowances,
        t.ProfessionalTraining, t.AnnualCeiling, t.JobLostSalaryTax, t.JobLostEmployerTax, t.HasAmo, t.AmoSolidarity,
        t.AmoWage, t.AmoEmployer, t.HasAllocationsManagement, t.SalaryAccount, t.EmployerAccount, t.LoadAccount,
        t.LostJobSalaryAccount, t.LostJobEmployerAccount, t.LostJobLoadAccount, t.AmoSalaryAccount,
        t.AmoEmployerAccount, t.AmoLoadAccount
    FROM smp_setting_cnss t
    WHERE profileId IS NULL OR t.ProfileId = profileId;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_setting_income_tax_params
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_setting_income_tax_params;
CREATE TABLE smp_setting_income_tax_params (
    Id                       CHAR(36) NOT NULL,
    ProfileId                CHAR(36) NOT NULL,
    Fine                     DECIMAL(18,3) NOT NULL DEFAULT 0,
    FirstDelay               DECIMAL(18,3) NOT NULL DEFAULT 0,
    SecondDelay              DECIMAL(18,3) NOT NULL DEFAULT 0,
    DepositDay               INT NOT NULL DEFAULT 0,
    CeilingFreshDeduction    DECIMAL(18,3) NOT NULL DEFAULT 0,
    FamilyAllowanceDeduction DECIMAL(18,3) NOT NULL DEFAULT 0,
    IncomeTaxAccount         VARCHAR(255) NULL,
    CssAccount               VARCHAR(255) NULL,
    GrossSalaryAccount       VARCHAR(255) NULL,
    RoundedOffAccount        VARCHAR(255) NULL,
    RoundedGainAccount       VARCHAR(255) NULL,
    NetSalaryAccount         VARCHAR(255) NULL,
    AdditionalHoursAccount   VARCHAR(255) NULL,
    IndemnityAccount         VARCHAR(255) NULL,
    DomageAccount            VARCHAR(255) NULL,
    HolidayAccount           VARCHAR(255) NULL,
    AdvanceAccount           VARCHAR(255) NULL,
    NoticeAccount            VARCHAR(255) NULL,
    SeniorityAccount         VARCHAR(255) NULL,
    CssStart                 DECIMAL(18,3) NOT NULL DEFAULT 0,
    CssRate                  DECIMAL(18,3) NOT NULL DEFAULT 0,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_setting_income_tax_params_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_income_tax_params_i (
    IN Id                       CHAR(36),
    IN ProfileId                CHAR(36),
    IN Fine                     DECIMAL(18,3),
    IN FirstDelay               DECIMAL(18,3),
    IN SecondDelay              DECIMAL(18,3),
    IN DepositDay               INT,
    IN CeilingFreshDeduction    DECIMAL(18,3),
    IN FamilyAllowanceDeduction DECIMAL(18,3),
    IN IncomeTaxAccount         VARCHAR(255),
    IN CssAccount               VARCHAR(255),
    IN GrossSalaryAccount       VARCHAR(255),
    IN RoundedOffAccount        VARCHAR(255),
    IN RoundedGainAccount       VARCHAR(255),
    IN NetSalaryAccount         VARCHAR(255),
    IN AdditionalHoursAccount   VARCHAR(255),
    IN IndemnityAccount         VARCHAR(255),
    IN DomageAccount            VARCHAR(255),
    IN HolidayAccount           VARCHAR(255),
    IN AdvanceAccount           VARCHAR(255),
    IN NoticeAccount            VARCHAR(255),
    IN SeniorityAccount         VARCHAR(255),
    IN CssStart                 DECIMAL(18,3),
    IN CssRate                  DECIMAL(18,3)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_setting_income_tax_params (Id, ProfileId, Fine, FirstDelay, SecondDelay, DepositDay, CeilingFreshDeduction, FamilyAllowanceDeduction, IncomeTaxAccount, CssAccount, GrossSalaryAccount, RoundedOffAccount, RoundedGainAccount, NetSalaryAccount, AdditionalHoursAccount, IndemnityAccount, DomageAccount, HolidayAccount, AdvanceAccount, NoticeAccount, SeniorityAccount, CssStart, CssRate)
    VALUES (vId, ProfileId, Fine, FirstDelay, SecondDelay, DepositDay, CeilingFreshDeduction, FamilyAllowanceDeduction, IncomeTaxAccount, CssAccount, GrossSalaryAccount, RoundedOffAccount, RoundedGainAccount, NetSalaryAccount, AdditionalHoursAccount, IndemnityAccount, DomageAccount, HolidayAccount, AdvanceAccount, NoticeAccount, SeniorityAccount, CssStart, CssRate);
    SELECT t.Id FROM smp_setting_income_tax_params t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_income_tax_params_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_income_tax_params_u (
    IN Id                       CHAR(36),
    IN ProfileId                CHAR(36),
    IN Fine                     DECIMAL(18,3),
    IN FirstDelay               DECIMAL(18,3),
    IN SecondDelay              DECIMAL(18,3),
    IN DepositDay               INT,
    IN CeilingFreshDeduction    DECIMAL(18,3),
    IN FamilyAllowanceDeduction DECIMAL(18,3),
    IN IncomeTaxAccount         VARCHAR(255),
    IN CssAccount               VARCHAR(255),
    IN GrossSalaryAccount       VARCHAR(255),
    IN RoundedOffAccount        VARCHAR(255),
    IN RoundedGainAccount       VARCHAR(255),
    IN NetSalaryAccount         VARCHAR(255),
    IN AdditionalHoursAccount   VARCHAR(255),
    IN IndemnityAccount         VARCHAR(255),
    IN DomageAccount            VARCHAR(255),
    IN HolidayAccount           VARCHAR(255),
    IN AdvanceAccount           VARCHAR(255),
    IN NoticeAccount            VARCHAR(255),
    IN SeniorityAccount         VARCHAR(255),
    IN CssStart                 DECIMAL(18,3),
    IN CssRate                  DECIMAL(18,3)
)
BEGIN
    UPDATE smp_setting_income_tax_params t SET
        t.ProfileId = ProfileId,
        t.Fine = Fine,
        t.FirstDelay = FirstDelay,
        t.SecondDelay = SecondDelay,
        t.DepositDay = DepositDay,
        t.CeilingFreshDeduction = CeilingFreshDeduction,
        t.FamilyAllowanceDeduction = FamilyAllowanceDeduction,
        t.IncomeTaxAccount = IncomeTaxAccount,
        t.CssAccount = CssAccount,
        t.GrossSalaryAccount = GrossSalaryAccount,
        t.RoundedOffAccount = RoundedOffAccount,
        t.RoundedGainAccount = RoundedGainAccount,
        t.NetSalaryAccount = NetSalaryAccount,
        t.AdditionalHoursAccount = AdditionalHoursAccount,
        t.IndemnityAccount = IndemnityAccount,
        t.DomageAccount = DomageAccount,
        t.HolidayAccount = HolidayAccount,
        t.AdvanceAccount = AdvanceAccount,
        t.NoticeAccount = NoticeAccount,
        t.SeniorityAccount = SeniorityAccount,
        t.CssStart = CssStart,
        t.CssRate = CssRate
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_income_tax_params_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_income_tax_params_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_setting_income_tax_params t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_income_tax_params_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_income_tax_params_s (
    IN profileId CHAR(36)
)
BEGIN
    SELECT t.Id, t.ProfileId, t.Fine, t.FirstDelay, t.SecondDelay, t.DepositDay, t.CeilingFreshDeduction,
        t.FamilyAllowanceDeduction, t.IncomeTaxAccount, t.CssAccount, t.GrossSalaryAccount, t.RoundedOffAccount,
        t.RoundedGainAccount, t.NetSalaryAccount, t.AdditionalHoursAccount, t.IndemnityAccount, t.DomageAccount,
        t.HolidayAccount, t.AdvanceAccount, t.NoticeAccount, t.SeniorityAccount, t.CssStart, t.CssRate
    FROM smp_setting_income_tax_params t
    WHERE profileId IS NULL OR t.ProfileId = profileId;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_setting_income_tax_rate_band
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_setting_income_tax_rate_band;
CREATE TABLE smp_setting_income_tax_rate_band (
    Id           CHAR(36) NOT NULL,
    ProfileId    CHAR(36) NOT NULL,
    `Start`      DECIMAL(18,3) NOT NULL DEFAULT 0,
    `End`        DECIMAL(18,3) NOT NULL DEFAULT 0,
    Rate         DECIMAL(18,3) NOT NULL DEFAULT 0,
    DeductAmount DECIMAL(18,3) NOT NULL DEFAULT 0,
    `From`       DATETIME NOT NULL,
    `To`         DATETIME NOT NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_setting_income_tax_rate_band_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_income_tax_rate_band_i (
    IN Id           CHAR(36),
    IN ProfileId    CHAR(36),
    IN `Start`      DECIMAL(18,3),
    IN `End`        DECIMAL(18,3),
    IN Rate         DECIMAL(18,3),
    IN DeductAmount DECIMAL(18,3),
    IN `From`       DATETIME,
    IN `To`         DATETIME
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_setting_income_tax_rate_band (Id, ProfileId, `Start`, `End`, Rate, DeductAmount, `From`, `To`)
    VALUES (vId, ProfileId, `Start`, `End`, Rate, DeductAmount, `From`, `To`);
    SELECT t.Id FROM smp_setting_income_tax_rate_band t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_income_tax_rate_band_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_income_tax_rate_band_u (
    IN Id           CHAR(36),
    IN ProfileId    CHAR(36),
    IN `Start`      DECIMAL(18,3),
    IN `End`        DECIMAL(18,3),
    IN Rate         DECIMAL(18,3),
    IN DeductAmount DECIMAL(18,3),
    IN `From`       DATETIME,
    IN `To`         DATETIME
)
BEGIN
    UPDATE smp_setting_income_tax_rate_band t SET
        t.ProfileId = ProfileId,
        t.`Start` = `Start`,
        t.`End` = `End`,
        t.Rate = Rate,
        t.DeductAmount = DeductAmount,
        t.`From` = `From`,
        t.`To` = `To`
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_income_tax_rate_band_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_income_tax_rate_band_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_setting_income_tax_rate_band t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_income_tax_rate_band_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_income_tax_rate_band_s (
    IN profileId CHAR(36)
)
BEGIN
    SELECT t.Id, t.ProfileId, t.`Start`, t.`End`, t.Rate, t.DeductAmount, t.`From`, t.`To`
    FROM smp_setting_income_tax_rate_band t
    WHERE profileId IS NULL OR t.ProfileId = profileId
    ORDER BY t.`From`, t.Start;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_setting_pro_rate_band
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_setting_pro_rate_band;
CREATE TABLE smp_setting_pro_rate_band (
    Id        CHAR(36) NOT NULL,
    `Max`     DECIMAL(18,3) NOT NULL DEFAULT 0,
    Rate      DECIMAL(18,3) NOT NULL DEFAULT 0,
    ProfileId CHAR(36) NOT NULL,
    RegimeId  CHAR(36) NOT NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_setting_pro_rate_band_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_pro_rate_band_i (
    IN Id        CHAR(36),
    IN `Max`     DECIMAL(18,3),
    IN Rate      DECIMAL(18,3),
    IN ProfileId CHAR(36),
    IN RegimeId  CHAR(36)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_setting_pro_rate_band (Id, `Max`, Rate, ProfileId, RegimeId)
    VALUES (vId, `Max`, Rate, ProfileId, RegimeId);
    SELECT t.Id FROM smp_setting_pro_rate_band t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_pro_rate_band_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_pro_rate_band_u (
    IN Id        CHAR(36),
    IN `Max`     DECIMAL(18,3),
    IN Rate      DECIMAL(18,3),
    IN ProfileId CHAR(36),
    IN RegimeId  CHAR(36)
)
BEGIN
    UPDATE smp_setting_pro_rate_band t SET
        t.`Max` = `Max`,
        t.Rate = Rate,
        t.ProfileId = ProfileId,
        t.RegimeId = RegimeId
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_pro_rate_band_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_pro_rate_band_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_setting_pro_rate_band t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_pro_rate_band_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_pro_rate_band_s (
    IN profileId CHAR(36)
)
BEGIN
    SELECT t.Id, t.`Max`, t.Rate, t.ProfileId, t.RegimeId
    FROM smp_setting_pro_rate_band t
    WHERE profileId IS NULL OR t.ProfileId = profileId
    ORDER BY t.RegimeId, t.`Max`;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_setting_indemnity_bonus
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_setting_indemnity_bonus;
CREATE TABLE smp_setting_indemnity_bonus (
    Id                         CHAR(36) NOT NULL,
    ProfileId                  CHAR(36) NOT NULL,
    `Type`                     INT NULL,
    Designation                VARCHAR(255) NULL,
    PercentageBaseSalary       DECIMAL(18,3) NOT NULL DEFAULT 0,
    IsIrTaxable                TINYINT(1) NOT NULL DEFAULT 0,
    IsCnssTaxable              TINYINT(1) NOT NULL DEFAULT 0,
    IsSeniorityBase            TINYINT(1) NOT NULL DEFAULT 0,
    IsProportion               TINYINT(1) NOT NULL DEFAULT 0,
    IsCnssExcluded             TINYINT(1) NOT NULL DEFAULT 0,
    IskindBenefit              TINYINT(1) NOT NULL DEFAULT 0,
    NotInProfessionalEexpenses TINYINT(1) NOT NULL DEFAULT 0,
    TaxableStartAmout          DECIMAL(18,3) NOT NULL DEFAULT 0,
    TaxableStartPercentage     DECIMAL(18,3) NOT NULL DEFAULT 0,
    AccountingAccount          VARCHAR(255) NULL,
    CodeEdi                    VARCHAR(255) NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_setting_indemnity_bonus_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_indemnity_bonus_i (
    IN Id                         CHAR(36),
    IN ProfileId                  CHAR(36),
    IN `Type`                     INT,
    IN Designation                VARCHAR(255),
    IN PercentageBaseSalary       DECIMAL(18,3),
    IN IsIrTaxable                TINYINT(1),
    IN IsCnssTaxable              TINYINT(1),
    IN IsSeniorityBase            TINYINT(1),
    IN IsProportion               TINYINT(1),
    IN IsCnssExcluded             TINYINT(1),
    IN IskindBenefit              TINYINT(1),
    IN NotInProfessionalEexpenses TINYINT(1),
    IN TaxableStartAmout          DECIMAL(18,3),
    IN TaxableStartPercentage     DECIMAL(18,3),
    IN AccountingAccount          VARCHAR(255),
    IN CodeEdi                    VARCHAR(255)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_setting_indemnity_bonus (Id, ProfileId, `Type`, Designation, PercentageBaseSalary, IsIrTaxable, IsCnssTaxable, IsSeniorityBase, IsProportion, IsCnssExcluded, IskindBenefit, NotInProfessionalEexpenses, TaxableStartAmout, TaxableStartPercentage, AccountingAccount, CodeEdi)
    VALUES (vId, ProfileId, `Type`, Designation, PercentageBaseSalary, IsIrTaxable, IsCnssTaxable, IsSeniorityBase, IsProportion, IsCnssExcluded, IskindBenefit, NotInProfessionalEexpenses, TaxableStartAmout, TaxableStartPercentage, AccountingAccount, CodeEdi);
    SELECT t.Id FROM smp_setting_indemnity_bonus t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_indemnity_bonus_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_indemnity_bonus_u (
    IN Id                         CHAR(36),
    IN ProfileId                  CHAR(36),
    IN `Type`                     INT,
    IN Designation                VARCHAR(255),
    IN PercentageBaseSalary       DECIMAL(18,3),
    IN IsIrTaxable                TINYINT(1),
    IN IsCnssTaxable              TINYINT(1),
    IN IsSeniorityBase            TINYINT(1),
    IN IsProportion               TINYINT(1),
    IN IsCnssExcluded             TINYINT(1),
    IN IskindBenefit              TINYINT(1),
    IN NotInProfessionalEexpenses TINYINT(1),
    IN TaxableStartAmout          DECIMAL(18,3),
    IN TaxableStartPercentage     DECIMAL(18,3),
    IN AccountingAccount          VARCHAR(255),
    IN CodeEdi                    VARCHAR(255)
)
BEGIN
    UPDATE smp_setting_indemnity_bonus t SET
        t.ProfileId = ProfileId,
        t.`Type` = `Type`,
        t.Designation = Designation,
        t.PercentageBaseSalary = PercentageBaseSalary,
        t.IsIrTaxable = IsIrTaxable,
        t.IsCnssTaxable = IsCnssTaxable,
        t.IsSeniorityBase = IsSeniorityBase,
        t.IsProportion = IsProportion,
        t.IsCnssExcluded = IsCnssExcluded,
        t.IskindBenefit = IskindBenefit,
        t.NotInProfessionalEexpenses = NotInProfessionalEexpenses,
        t.TaxableStartAmout = TaxableStartAmout,
        t.TaxableStartPercentage = TaxableStartPercentage,
        t.AccountingAccount = AccountingAccount,
        t.CodeEdi = CodeEdi
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_indemnity_bonus_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_indemnity_bonus_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_setting_indemnity_bonus t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_indemnity_bonus_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_indemnity_bonus_s (
    IN profileId CHAR(36)
)
BEGIN
    SELECT t.Id, t.ProfileId, t.`Type`, t.Designation, t.PercentageBaseSalary, t.IsIrTaxable, t.IsCnssTaxable,
        t.IsSeniorityBase, t.IsProportion, t.IsCnssExcluded, t.IskindBenefit, t.NotInProfessionalEexpenses,
        t.TaxableStartAmout, t.TaxableStartPercentage, t.AccountingAccount, t.CodeEdi
    FROM smp_setting_indemnity_bonus t
    WHERE profileId IS NULL OR t.ProfileId = profileId
    ORDER BY t.Designation;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_setting_social_organization
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_setting_social_organization;
CREATE TABLE smp_setting_social_organization (
    Id                         CHAR(36) NOT NULL,
    ProfileId                  CHAR(36) NOT NULL,
    Designation                VARCHAR(255) NULL,
    IsBasedSalary              TINYINT(1) NOT NULL DEFAULT 0,
    CalculerFrom               DECIMAL(18,3) NOT NULL DEFAULT 0,
    WageShare                  DECIMAL(18,3) NOT NULL DEFAULT 0,
    EmployerContribution       DECIMAL(18,3) NOT NULL DEFAULT 0,
    IsDeductTaxable            TINYINT(1) NOT NULL DEFAULT 0,
    IsDeductNetSalary          TINYINT(1) NOT NULL DEFAULT 0,
    SalaryAccount              VARCHAR(255) NULL,
    EmployerAccount            VARCHAR(255) NULL,
    LoadAccount                VARCHAR(255) NULL,
    IsRetirement               TINYINT(1) NOT NULL DEFAULT 0,
    `Limit`                    DECIMAL(18,3) NULL,
    WageShareAmount            DECIMAL(18,3) NOT NULL DEFAULT 0,
    EmployerContributionAmount DECIMAL(18,3) NOT NULL DEFAULT 0,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_setting_social_organization_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_social_organization_i (
    IN Id                         CHAR(36),
    IN ProfileId                  CHAR(36),
    IN Designation                VARCHAR(255),
    IN IsBasedSalary              TINYINT(1),
    IN CalculerFrom               DECIMAL(18,3),
    IN WageShare                  DECIMAL(18,3),
    IN EmployerContribution       DECIMAL(18,3),
    IN IsDeductTaxable            TINYINT(1),
    IN IsDeductNetSalary          TINYINT(1),
    IN SalaryAccount              VARCHAR(255),
    IN EmployerAccount            VARCHAR(255),
    IN LoadAccount                VARCHAR(255),
    IN IsRetirement               TINYINT(1),
    IN `Limit`                    DECIMAL(18,3),
    IN WageShareAmount            DECIMAL(18,3),
    IN EmployerContributionAmount DECIMAL(18,3)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_setting_social_organization (Id, ProfileId, Designation, IsBasedSalary, CalculerFrom, WageShare, EmployerContribution, IsDeductTaxable, IsDeductNetSalary, SalaryAccount, EmployerAccount, LoadAccount, IsRetirement, `Limit`, WageShareAmount, EmployerContributionAmount)
    VALUES (vId, ProfileId, Designation, IsBasedSalary, CalculerFrom, WageShare, EmployerContribution, IsDeductTaxable, IsDeductNetSalary, SalaryAccount, EmployerAccount, LoadAccount, IsRetirement, `Limit`, WageShareAmount, EmployerContributionAmount);
    SELECT t.Id FROM smp_setting_social_organization t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_social_organization_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_social_organization_u (
    IN Id                         CHAR(36),
    IN ProfileId                  CHAR(36),
    IN Designation                VARCHAR(255),
    IN IsBasedSalary              TINYINT(1),
    IN CalculerFrom               DECIMAL(18,3),
    IN WageShare                  DECIMAL(18,3),
    IN EmployerContribution       DECIMAL(18,3),
    IN IsDeductTaxable            TINYINT(1),
    IN IsDeductNetSalary          TINYINT(1),
    IN SalaryAccount              VARCHAR(255),
    IN EmployerAccount            VARCHAR(255),
    IN LoadAccount                VARCHAR(255),
    IN IsRetirement               TINYINT(1),
    IN `Limit`                    DECIMAL(18,3),
    IN WageShareAmount            DECIMAL(18,3),
    IN EmployerContributionAmount DECIMAL(18,3)
)
BEGIN
    UPDATE smp_setting_social_organization t SET
        t.ProfileId = ProfileId,
        t.Designation = Designation,
        t.IsBasedSalary = IsBasedSalary,
        t.CalculerFrom = CalculerFrom,
        t.WageShare = WageShare,
        t.EmployerContribution = EmployerContribution,
        t.IsDeductTaxable = IsDeductTaxable,
        t.IsDeductNetSalary = IsDeductNetSalary,
        t.SalaryAccount = SalaryAccount,
        t.EmployerAccount = EmployerAccount,
        t.LoadAccount = LoadAccount,
        t.IsRetirement = IsRetirement,
        t.`Limit` = `Limit`,
        t.WageShareAmount = WageShareAmount,
        t.EmployerContributionAmount = EmployerContributionAmount
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_social_organization_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_social_organization_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_setting_social_organization t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_social_organization_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_social_organization_s (
    IN profileId CHAR(36)
)
BEGIN
    SELECT t.Id, t.ProfileId, t.Designation, t.IsBasedSalary, t.CalculerFrom, t.WageShare, t.EmployerContribution,
        t.IsDeductTaxable, t.IsDeductNetSalary, t.SalaryAccount, t.EmployerAccount, t.LoadAccount, t.IsRetirement,
        t.`Limit`, t.WageShareAmount, t.EmployerContributionAmount
    FROM smp_setting_social_organization t
    WHERE profileId IS NULL OR t.ProfileId = profileId
    ORDER BY t.Designation;
END$$
DELIMITER ;


-- ====================================================================================================
-- Database version
-- The version row itself is written in the last section of this file.
-- ====================================================================================================

-- ----------------------------------------------------------------------------------------------------
-- smp_database_version
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_database_version;
CREATE TABLE smp_database_version (
    Id         CHAR(36) NOT NULL,
    Number     VARCHAR(255) NULL,
    BackupPath VARCHAR(255) NULL,
    IsCurrent  TINYINT(1) NOT NULL DEFAULT 0,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_database_version_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_database_version_i (
    IN Id         CHAR(36),
    IN Number     VARCHAR(255),
    IN BackupPath VARCHAR(255),
    IN IsCurrent  TINYINT(1)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    -- A new current version replaces the previous one.
    IF IsCurrent = 1 THEN
        UPDATE smp_database_version t SET t.IsCurrent = 0 WHERE t.IsCurrent = 1;
    END IF;
    INSERT INTO smp_database_version (Id, Number, BackupPath, IsCurrent)
    VALUES (vId, Number, BackupPath, IsCurrent);
    SELECT t.Id FROM smp_database_version t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_database_version_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_database_version_u (
    IN Id         CHAR(36),
    IN Number     VARCHAR(255),
    IN BackupPath VARCHAR(255),
    IN IsCurrent  TINYINT(1)
)
BEGIN
    UPDATE smp_database_version t SET
        t.Number = Number,
        t.BackupPath = BackupPath,
        t.IsCurrent = IsCurrent
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_database_version_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_database_version_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_database_version t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_database_version_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_database_version_s (
    IN `current` TINYINT(1)
)
BEGIN
    SELECT t.Id, t.Number, t.BackupPath, t.IsCurrent
    FROM smp_database_version t
    WHERE `current` IS NULL OR t.IsCurrent = `current`;
END$$
DELIMITER ;


-- ====================================================================================================
-- Employees
-- Employee numbers ("EMP-0001", ...) are unique per company; the service takes the next one from
-- smp_counter. smp_employee and smp_employee_sel_tag are also written by bulk copies (import, restore).
-- ====================================================================================================

-- ----------------------------------------------------------------------------------------------------
-- smp_employee
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_employee;
CREATE TABLE smp_employee (
    Id                         CHAR(36) NOT NULL,
    Number                     VARCHAR(255) NULL,
    FirstName                  VARCHAR(255) NULL,
    LastName                   VARCHAR(255) NULL,
    AdresseLine1               VARCHAR(255) NULL,
    AdresseLine2               VARCHAR(255) NULL,
    MunicipalityId             CHAR(36) NULL,
    Zip                        VARCHAR(255) NULL,
    Phone                      VARCHAR(255) NULL,
    FunctionId                 CHAR(36) NULL,
    BirthDate                  DATETIME NULL,
    EntryDate                  DATETIME NULL,
    IssuedDate                 DATETIME NULL,
    ContratTypeId              INT NULL,
    Nationality                VARCHAR(255) NULL,
    CIN                        VARCHAR(255) NULL,
    CNSS                       VARCHAR(255) NULL,
    PoliceNumber               VARCHAR(255) NULL,
    CENumber                   VARCHAR(255) NULL,
    PPRNumber                  VARCHAR(255) NULL,
    SexeId                     INT NULL,
    FamilySituationId          INT NULL,
    ChildrenNumber             INT NOT NULL DEFAULT 0,
    DeductionsNumber           INT NOT NULL DEFAULT 0,
    PaymentTypeId              INT NULL,
    IsTimetable                TINYINT(1) NOT NULL DEFAULT 0,
    Seniority                  DECIMAL(18,3) NOT NULL DEFAULT 0,
    Allowances                 DECIMAL(18,3) NOT NULL DEFAULT 0,
    Email                      VARCHAR(255) NULL,
    Mobile                     VARCHAR(255) NULL,
    Fax                        VARCHAR(255) NULL,
    ProfessionalAbatementFee   DECIMAL(18,3) NOT NULL DEFAULT 0,
    DepartementId              CHAR(36) NULL,
    CompanyId                  CHAR(36) NOT NULL,
    TaxIdentifier              VARCHAR(255) NULL,
    SettingProfileId           CHAR(36) NOT NULL,
    NetSalary                  DECIMAL(18,3) NOT NULL DEFAULT 0,
    GrossSalary                DECIMAL(18,3) NOT NULL DEFAULT 0,
    BaseSalary                 DECIMAL(18,3) NOT NULL DEFAULT 0,
    BankId                     CHAR(36) NULL,
    Agency                     VARCHAR(255) NULL,
    Account                    VARCHAR(255) NULL,
    Domicile                   VARCHAR(255) NULL,
    PaymentMethodId            CHAR(36) NULL,
    PaymentDay                 INT NULL,
    SituationId                INT NULL,
    PhotoUrl                   MEDIUMTEXT NULL,
    ReleaseDate                DATETIME NULL,
    Etag                       CHAR(36) NOT NULL,
    NumberOfHolidayPeerMounths DECIMAL(18,3) NOT NULL DEFAULT 0,
    RegimeId                   CHAR(36) NULL,
    PRIMARY KEY (Id),
    UNIQUE KEY CK_smp_employee_number_unique (CompanyId, Number)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_employee_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_i (
    IN Id                         CHAR(36),
    IN Number                     VARCHAR(255),
    IN FirstName                  VARCHAR(255),
    IN LastName                   VARCHAR(255),
    IN AdresseLine1               VARCHAR(255),
    IN AdresseLine2               VARCHAR(255),
    IN MunicipalityId             CHAR(36),
    IN Zip                        VARCHAR(255),
    IN Phone                      VARCHAR(255),
    IN FunctionId                 CHAR(36),
    IN BirthDate                  DATETIME,
    IN EntryDate                  DATETIME,
    IN IssuedDate                 DATETIME,
    IN ContratTypeId              INT,
    IN Nationality                VARCHAR(255),
    IN CIN                        VARCHAR(255),
    IN CNSS                       VARCHAR(255),
    IN PoliceNumber               VARCHAR(255),
    IN CENumber                   VARCHAR(255),
    IN PPRNumber                  VARCHAR(255),
    IN SexeId                     INT,
    IN FamilySituationId          INT,
    IN ChildrenNumber             INT,
    IN DeductionsNumber           INT,
    IN PaymentTypeId              INT,
    IN IsTimetable                TINYINT(1),
    IN Seniority                  DECIMAL(18,3),
    IN Allowances                 DECIMAL(18,3),
    IN Email                      VARCHAR(255),
    IN Mobile                     VARCHAR(255),
    IN Fax                        VARCHAR(255),
    IN ProfessionalAbatementFee   DECIMAL(18,3),
    IN DepartementId              CHAR(36),
    IN CompanyId                  CHAR(36),
    IN TaxIdentifier              VARCHAR(255),
    IN SettingProfileId           CHAR(36),
    IN NetSalary                  DECIMAL(18,3),
    IN GrossSalary                DECIMAL(18,3),
    IN BaseSalary                 DECIMAL(18,3),
    IN BankId                     CHAR(36),
    IN Agency                     VARCHAR(255),
    IN Account                    VARCHAR(255),
    IN Domicile                   VARCHAR(255),
    IN PaymentMethodId            CHAR(36),
    IN PaymentDay                 INT,
    IN SituationId                INT,
    IN PhotoUrl                   MEDIUMTEXT,
    IN ReleaseDate                DATETIME,
    IN Etag                       CHAR(36),
    IN NumberOfHolidayPeerMounths DECIMAL(18,3),
    IN RegimeId                   CHAR(36)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_employee (Id, Number, FirstName, LastName, AdresseLine1, AdresseLine2, MunicipalityId, Zip, Phone, FunctionId, BirthDate, EntryDate, IssuedDate, ContratTypeId, Nationality, CIN, CNSS, PoliceNumber, CENumber, PPRNumber, SexeId, FamilySituationId, ChildrenNumber, DeductionsNumber, PaymentTypeId, IsTimetable, Seniority, Allowances, Email, Mobile, Fax, ProfessionalAbatementFee, DepartementId, CompanyId, TaxIdentifier, SettingProfileId, NetSalary, GrossSalary, BaseSalary, BankId, Agency, Account, Domicile, PaymentMethodId, PaymentDay, SituationId, PhotoUrl, ReleaseDate, Etag, NumberOfHolidayPeerMounths, RegimeId)
    VALUES (vId, Number, FirstName, LastName, AdresseLine1, AdresseLine2, MunicipalityId, Zip, Phone, FunctionId, BirthDate, EntryDate, IssuedDate, ContratTypeId, Nationality, CIN, CNSS, PoliceNumber, CENumber, PPRNumber, SexeId, FamilySituationId, ChildrenNumber, DeductionsNumber, PaymentTypeId, IsTimetable, Seniority, Allowances, Email, Mobile, Fax, ProfessionalAbatementFee, DepartementId, CompanyId, TaxIdentifier, SettingProfileId, NetSalary, GrossSalary, BaseSalary, BankId, Agency, Account, Domicile, PaymentMethodId, PaymentDay, SituationId, PhotoUrl, ReleaseDate, Etag, NumberOfHolidayPeerMounths, RegimeId);
    SELECT t.Id FROM smp_employee t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_u (
    IN Id                         CHAR(36),
    IN Number                     VARCHAR(255),
    IN FirstName                  VARCHAR(255),
    IN LastName                   VARCHAR(255),
    IN AdresseLine1               VARCHAR(255),
    IN AdresseLine2               VARCHAR(255),
    IN MunicipalityId             CHAR(36),
    IN Zip                        VARCHAR(255),
    IN Phone                      VARCHAR(255),
    IN FunctionId                 CHAR(36),
    IN BirthDate                  DATETIME,
    IN EntryDate                  DATETIME,
    IN IssuedDate                 DATETIME,
    IN ContratTypeId              INT,
    IN Nationality                VARCHAR(255),
    IN CIN                        VARCHAR(255),
    IN CNSS                       VARCHAR(255),
    IN PoliceNumber               VARCHAR(255),
    IN CENumber                   VARCHAR(255),
    IN PPRNumber                  VARCHAR(255),
    IN SexeId                     INT,
    IN FamilySituationId          INT,
    IN ChildrenNumber             INT,
    IN DeductionsNumber           INT,
    IN PaymentTypeId              INT,
    IN IsTimetable                TINYINT(1),
    IN Seniority                  DECIMAL(18,3),
    IN Allowances                 DECIMAL(18,3),
    IN Email                      VARCHAR(255),
    IN Mobile                     VARCHAR(255),
    IN Fax                        VARCHAR(255),
    IN ProfessionalAbatementFee   DECIMAL(18,3),
    IN DepartementId              CHAR(36),
    IN CompanyId                  CHAR(36),
    IN TaxIdentifier              VARCHAR(255),
    IN SettingProfileId           CHAR(36),
    IN NetSalary                  DECIMAL(18,3),
    IN GrossSalary                DECIMAL(18,3),
    IN BaseSalary                 DECIMAL(18,3),
    IN BankId                     CHAR(36),
    IN Agency                     VARCHAR(255),
    IN Account                    VARCHAR(255),
    IN Domicile                   VARCHAR(255),
    IN PaymentMethodId            CHAR(36),
    IN PaymentDay                 INT,
    IN SituationId                INT,
    IN PhotoUrl                   MEDIUMTEXT,
    IN ReleaseDate                DATETIME,
    IN Etag                       CHAR(36),
    IN NumberOfHolidayPeerMounths DECIMAL(18,3),
    IN RegimeId                   CHAR(36)
)
BEGIN
    UPDATE smp_employee t SET
        t.Number = Number,
        t.FirstName = FirstName,
        t.LastName = LastName,
        t.AdresseLine1 = AdresseLine1,
        t.AdresseLine2 = AdresseLine2,
        t.MunicipalityId = MunicipalityId,
        t.Zip = Zip,
        t.Phone = Phone,
        t.FunctionId = FunctionId,
        t.BirthDate = BirthDate,
        t.EntryDate = EntryDate,
        t.IssuedDate = IssuedDate,
        t.ContratTypeId = ContratTypeId,
        t.Nationality = Nationality,
        t.CIN = CIN,
        t.CNSS = CNSS,
        t.PoliceNumber = PoliceNumber,
        t.CENumber = CENumber,
        t.PPRNumber = PPRNumber,
        t.SexeId = SexeId,
        t.FamilySituationId = FamilySituationId,
        t.ChildrenNumber = ChildrenNumber,
        t.DeductionsNumber = DeductionsNumber,
        t.PaymentTypeId = PaymentTypeId,
        t.IsTimetable = IsTimetable,
        t.Seniority = Seniority,
        t.Allowances = Allowances,
        t.Email = Email,
        t.Mobile = Mobile,
        t.Fax = Fax,
        t.ProfessionalAbatementFee = ProfessionalAbatementFee,
        t.DepartementId = DepartementId,
        t.CompanyId = CompanyId,
        t.TaxIdentifier = TaxIdentifier,
        t.SettingProfileId = SettingProfileId,
        t.NetSalary = NetSalary,
        t.GrossSalary = GrossSalary,
        t.BaseSalary = BaseSalary,
        t.BankId = BankId,
        t.Agency = Agency,
        t.Account = Account,
        t.Domicile = Domicile,
        t.PaymentMethodId = PaymentMethodId,
        t.PaymentDay = PaymentDay,
        t.SituationId = SituationId,
        t.PhotoUrl = PhotoUrl,
        t.ReleaseDate = ReleaseDate,
        t.Etag = Etag,
        t.NumberOfHolidayPeerMounths = NumberOfHolidayPeerMounths,
        t.RegimeId = RegimeId
    WHERE t.Id = Id;
END$$
DELIMITER ;

-- Refused while used by a payslip (the screens say it is linked).
DROP PROCEDURE IF EXISTS ps_smp_employee_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_d (
    IN Id CHAR(36)
)
BEGIN
    IF EXISTS (SELECT 1 FROM smp_employee_bulletin b WHERE b.EmployeeId = Id) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The employee is still in use';
    END IF;
    DELETE x FROM smp_employee_sel_tag x WHERE x.EmployeeId = Id;
    DELETE e FROM smp_employee e WHERE e.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_s (
    IN KeyWords      VARCHAR(255),
    IN CompanyId     CHAR(36),
    IN EmployeeId    CHAR(36),
    IN ContractId    INT,
    IN DepartementId CHAR(36),
    IN FunctionId    CHAR(36),
    IN SituationId   INT
)
BEGIN
    -- Split on Id: employee, function, departement, payment method, municipality, city.
    -- KeyWords matches the number, names, CIN or CNSS; an exact number comes first (the service
    -- looks an employee up by number this way).
    SELECT e.Id, e.Number, e.FirstName, e.LastName, e.AdresseLine1, e.AdresseLine2, e.MunicipalityId, e.Zip, e.Phone,
        e.FunctionId, e.BirthDate, e.EntryDate, e.IssuedDate, e.ContratTypeId, e.Nationality, e.CIN, e.CNSS,
        e.PoliceNumber, e.CENumber, e.PPRNumber, e.SexeId, e.FamilySituationId, e.ChildrenNumber, e.DeductionsNumber,
        e.PaymentTypeId, e.IsTimetable, e.Seniority, e.Allowances, e.Email, e.Mobile, e.Fax,
        e.ProfessionalAbatementFee, e.DepartementId, e.CompanyId, e.TaxIdentifier, e.SettingProfileId, e.NetSalary,
        e.GrossSalary, e.BaseSalary, e.BankId, e.Agency, e.Account, e.Domicile, e.PaymentMethodId, e.PaymentDay,
        e.SituationId, e.PhotoUrl, e.ReleaseDate, e.Etag, e.NumberOfHolidayPeerMounths, e.RegimeId,
        f.Id, f.Name, f.Description, f.CompanyId,
        d.Id, d.Name, d.Description, d.CompanyId,
        pm.Id, pm.Name,
        m.Id, m.Code, m.Name, m.CityId,
        ci.Id, ci.Name
    FROM smp_employee e
    LEFT JOIN smp_function f ON f.Id = e.FunctionId
    LEFT JOIN smp_departement d ON d.Id = e.DepartementId
    LEFT JOIN smp_payment_method pm ON pm.Id = e.PaymentMethodId
    LEFT JOIN smp_municipality m ON m.Id = e.MunicipalityId
    LEFT JOIN smp_city ci ON ci.Id = m.CityId
    WHERE (KeyWords IS NULL OR KeyWords = ''
            OR e.Number LIKE CONCAT('%', KeyWords, '%')
            OR CONCAT_WS(' ', e.FirstName, e.LastName) LIKE CONCAT('%', KeyWords, '%')
            OR CONCAT_WS(' ', e.LastName, e.FirstName) LIKE CONCAT('%', KeyWords, '%')
            OR e.CIN LIKE CONCAT('%', KeyWords, '%')
            OR e.CNSS LIKE CONCAT('%', KeyWords, '%'))
      AND (CompanyId IS NULL OR e.CompanyId = CompanyId)
      AND (EmployeeId IS NULL OR e.Id = EmployeeId)
      AND (ContractId IS NULL OR e.ContratTypeId = ContractId)
      AND (DepartementId IS NULL OR e.DepartementId = DepartementId)
      AND (FunctionId IS NULL OR e.FunctionId = FunctionId)
      AND (SituationId IS NULL OR e.SituationId = SituationId)
    ORDER BY (e.Number = KeyWords) DESC, e.Number;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_wtihout_bulletin_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_wtihout_bulletin_s (
    IN PeriodId  CHAR(36),
    IN `Type`    INT,
    IN `Order`   INT,
    IN CompanyId CHAR(36)
)
BEGIN
    -- Employees of the company (paid the given way; an unset payment type reads as monthly, 3) that
    -- have no payslip of that order in the period yet.
    SELECT e.Id, e.Number, e.FirstName, e.LastName, e.AdresseLine1, e.AdresseLine2, e.MunicipalityId, e.Zip, e.Phone,
        e.FunctionId, e.BirthDate, e.EntryDate, e.IssuedDate, e.ContratTypeId, e.Nationality, e.CIN, e.CNSS,
        e.PoliceNumber, e.CENumber, e.PPRNumber, e.SexeId, e.FamilySituationId, e.ChildrenNumber, e.DeductionsNumber,
        e.PaymentTypeId, e.IsTimetable, e.Seniority, e.Allowances, e.Email, e.Mobile, e.Fax,
        e.ProfessionalAbatementFee, e.DepartementId, e.CompanyId, e.TaxIdentifier, e.SettingProfileId, e.NetSalary,
        e.GrossSalary, e.BaseSalary, e.BankId, e.Agency, e.Account, e.Domicile, e.PaymentMethodId, e.PaymentDay,
        e.SituationId, e.PhotoUrl, e.ReleaseDate, e.Etag, e.NumberOfHolidayPeerMounths, e.RegimeId
    FROM smp_employee e
    WHERE (CompanyId IS NULL OR e.CompanyId = CompanyId)
      AND (`Type` IS NULL OR COALESCE(e.PaymentTypeId, 3) = `Type`)
      AND NOT EXISTS (
            SELECT 1 FROM smp_employee_bulletin b
            WHERE b.EmployeeId = e.Id
              AND b.PeriodId = PeriodId
              AND (`Order` IS NULL OR b.`Order` = `Order`))
    ORDER BY e.Number;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_navigation;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_navigation (
    IN EmployeeId CHAR(36)
)
BEGIN
    -- First, previous, next and last employee of the same company, by number; none gives NULL.
    DECLARE vCompanyId CHAR(36);
    DECLARE vNumber VARCHAR(255);
    SELECT e.CompanyId, e.Number INTO vCompanyId, vNumber FROM smp_employee e WHERE e.Id = EmployeeId;
    SELECT
        (SELECT x.Id FROM smp_employee x WHERE x.CompanyId = vCompanyId
            ORDER BY x.Number, x.Id LIMIT 1) AS First,
        (SELECT x.Id FROM smp_employee x WHERE x.CompanyId = vCompanyId
            AND (x.Number < vNumber OR (x.Number = vNumber AND x.Id < EmployeeId))
            ORDER BY x.Number DESC, x.Id DESC LIMIT 1) AS Previous,
        (SELECT x.Id FROM smp_employee x WHERE x.CompanyId = vCompanyId
            AND (x.Number > vNumber OR (x.Number = vNumber AND x.Id > EmployeeId))
            ORDER BY x.Number, x.Id LIMIT 1) AS Next,
        (SELECT x.Id FROM smp_employee x WHERE x.CompanyId = vCompanyId
            ORDER BY x.Number DESC, x.Id DESC LIMIT 1) AS Last;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_employee_sel_tag (an employee's tags)
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_employee_sel_tag;
CREATE TABLE smp_employee_sel_tag (
    TagId      CHAR(36) NOT NULL,
    EmployeeId CHAR(36) NOT NULL,
    PRIMARY KEY (EmployeeId, TagId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_employee_sel_tag_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_sel_tag_i (
    IN EmployeeId CHAR(36),
    IN TagId      CHAR(36)
)
BEGIN
    INSERT IGNORE INTO smp_employee_sel_tag (TagId, EmployeeId) VALUES (TagId, EmployeeId);
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_sel_tag_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_sel_tag_d (
    IN EmployeeId CHAR(36)
)
BEGIN
    DELETE t FROM smp_employee_sel_tag t WHERE t.EmployeeId = EmployeeId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_sel_tag_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_sel_tag_s (
    IN EmployeeId CHAR(36)
)
BEGIN
    SELECT t.TagId FROM smp_employee_sel_tag t WHERE t.EmployeeId = EmployeeId;
END$$
DELIMITER ;


-- ====================================================================================================
-- Leave: entitlement per fiscal year and leave taken
-- ====================================================================================================

-- ----------------------------------------------------------------------------------------------------
-- smp_employee_exercice_holiday
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_employee_exercice_holiday;
CREATE TABLE smp_employee_exercice_holiday (
    Id                    CHAR(36) NOT NULL,
    ExerciceId            CHAR(36) NOT NULL,
    EmployeeId            CHAR(36) NOT NULL,
    LastYearHave          DECIMAL(18,3) NOT NULL DEFAULT 0,
    Taken                 DECIMAL(18,3) NOT NULL DEFAULT 0,
    Acquired              DECIMAL(18,3) NOT NULL DEFAULT 0,
    LastExerciceHolidayId CHAR(36) NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_employee_exercice_holiday_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_exercice_holiday_i (
    IN Id                    CHAR(36),
    IN ExerciceId            CHAR(36),
    IN EmployeeId            CHAR(36),
    IN LastYearHave          DECIMAL(18,3),
    IN Taken                 DECIMAL(18,3),
    IN Acquired              DECIMAL(18,3),
    IN LastExerciceHolidayId CHAR(36)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_employee_exercice_holiday (Id, ExerciceId, EmployeeId, LastYearHave, Taken, Acquired, LastExerciceHolidayId)
    VALUES (vId, ExerciceId, EmployeeId, LastYearHave, Taken, Acquired, LastExerciceHolidayId);
    SELECT t.Id FROM smp_employee_exercice_holiday t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_exercice_holiday_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_exercice_holiday_u (
    IN Id                    CHAR(36),
    IN ExerciceId            CHAR(36),
    IN EmployeeId            CHAR(36),
    IN LastYearHave          DECIMAL(18,3),
    IN Taken                 DECIMAL(18,3),
    IN Acquired              DECIMAL(18,3),
    IN LastExerciceHolidayId CHAR(36)
)
BEGIN
    UPDATE smp_employee_exercice_holiday t SET
        t.ExerciceId = ExerciceId,
        t.EmployeeId = EmployeeId,
        t.LastYearHave = LastYearHave,
        t.Taken = Taken,
        t.Acquired = Acquired,
        t.LastExerciceHolidayId = LastExerciceHolidayId
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_exercice_holiday_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_exercice_holiday_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_employee_exercice_holiday t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_exercice_holiday_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_exercice_holiday_s (
    IN employeeId CHAR(36),
    IN exerciceId CHAR(36)
)
BEGIN
    -- Split on Id: leave entitlement of the fiscal year, employee.
    SELECT t.Id, t.ExerciceId, t.EmployeeId, t.LastYearHave, t.Taken, t.Acquired, t.LastExerciceHolidayId,
        e.Id, e.Number, e.FirstName, e.LastName, e.AdresseLine1, e.AdresseLine2, e.MunicipalityId, e.Zip, e.Phone,
        e.FunctionId, e.BirthDate, e.EntryDate, e.IssuedDate, e.ContratTypeId, e.Nationality, e.CIN, e.CNSS,
        e.PoliceNumber, e.CENumber, e.PPRNumber, e.SexeId, e.FamilySituationId, e.ChildrenNumber, e.DeductionsNumber,
        e.PaymentTypeId, e.IsTimetable, e.Seniority, e.Allowances, e.Email, e.Mobile, e.Fax,
        e.ProfessionalAbatementFee, e.DepartementId, e.CompanyId, e.TaxIdentifier, e.SettingProfileId, e.NetSalary,
        e.GrossSalary, e.BaseSalary, e.BankId, e.Agency, e.Account, e.Domicile, e.PaymentMethodId, e.PaymentDay,
        e.SituationId, e.PhotoUrl, e.ReleaseDate, e.Etag, e.NumberOfHolidayPeerMounths, e.RegimeId
    FROM smp_employee_exercice_holiday t
    JOIN smp_employee e ON e.Id = t.EmployeeId
    WHERE (exerciceId IS NULL OR t.ExerciceId = exerciceId)
      AND (employeeId IS NULL OR t.EmployeeId = employeeId)
    ORDER BY e.Number;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_employee_holiday
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_employee_holiday;
CREATE TABLE smp_employee_holiday (
    Id          CHAR(36) NOT NULL,
    EmployeeId  CHAR(36) NOT NULL,
    StartDate   DATETIME NOT NULL,
    EndDate     DATETIME NOT NULL,
    RaisonId    INT NULL,
    TypeId      INT NULL,
    ExerciceId  CHAR(36) NOT NULL,
    Observation TEXT NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_employee_holiday_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_holiday_i (
    IN Id          CHAR(36),
    IN EmployeeId  CHAR(36),
    IN StartDate   DATETIME,
    IN EndDate     DATETIME,
    IN RaisonId    INT,
    IN TypeId      INT,
    IN ExerciceId  CHAR(36),
    IN Observation TEXT
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_employee_holiday (Id, EmployeeId, StartDate, EndDate, RaisonId, TypeId, ExerciceId, Observation)
    VALUES (vId, EmployeeId, StartDate, EndDate, RaisonId, TypeId, ExerciceId, Observation);
    SELECT t.Id FROM smp_employee_holiday t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_holiday_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_holiday_u (
    IN Id          CHAR(36),
    IN EmployeeId  CHAR(36),
    IN StartDate   DATETIME,
    IN EndDate     DATETIME,
    IN RaisonId    INT,
    IN TypeId      INT,
    IN ExerciceId  CHAR(36),
    IN Observation TEXT
)
BEGIN
    UPDATE smp_employee_holiday t SET
        t.EmployeeId = EmployeeId,
        t.StartDate = StartDate,
        t.EndDate = EndDate,
        t.RaisonId = RaisonId,
        t.TypeId = TypeId,
        t.ExerciceId = ExerciceId,
        t.Observation = Observation
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_holiday_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_holiday_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_employee_holiday t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_holiday_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_holiday_s (
    IN exerciceId CHAR(36),
    IN employeeId CHAR(36),
    IN raisonId   INT
)
BEGIN
    -- Split on Id: leave, employee.
    SELECT t.Id, t.EmployeeId, t.StartDate, t.EndDate, t.RaisonId, t.TypeId, t.ExerciceId, t.Observation,
        e.Id, e.Number, e.FirstName, e.LastName, e.AdresseLine1, e.AdresseLine2, e.MunicipalityId, e.Zip, e.Phone,
        e.FunctionId, e.BirthDate, e.EntryDate, e.IssuedDate, e.ContratTypeId, e.Nationality, e.CIN, e.CNSS,
        e.PoliceNumber, e.CENumber, e.PPRNumber, e.SexeId, e.FamilySituationId, e.ChildrenNumber, e.DeductionsNumber,
        e.PaymentTypeId, e.IsTimetable, e.Seniority, e.Allowances, e.Email, e.Mobile, e.Fax,
        e.ProfessionalAbatementFee, e.DepartementId, e.CompanyId, e.TaxIdentifier, e.SettingProfileId, e.NetSalary,
        e.GrossSalary, e.BaseSalary, e.BankId, e.Agency, e.Account, e.Domicile, e.PaymentMethodId, e.PaymentDay,
        e.SituationId, e.PhotoUrl, e.ReleaseDate, e.Etag, e.NumberOfHolidayPeerMounths, e.RegimeId
    FROM smp_employee_holiday t
    JOIN smp_employee e ON e.Id = t.EmployeeId
    WHERE (exerciceId IS NULL OR t.ExerciceId = exerciceId)
      AND (employeeId IS NULL OR t.EmployeeId = employeeId)
      AND (raisonId IS NULL OR t.RaisonId = raisonId)
    ORDER BY t.StartDate;
END$$
DELIMITER ;


-- ====================================================================================================
-- Work stoppages
-- ====================================================================================================

-- ----------------------------------------------------------------------------------------------------
-- smp_employee_work_stoping
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_employee_work_stoping;
CREATE TABLE smp_employee_work_stoping (
    Id              CHAR(36) NOT NULL,
    EmployeeId      CHAR(36) NOT NULL,
    StartDate       DATETIME NULL,
    DeclarationDate DATETIME NULL,
    EndDate         DATETIME NULL,
    ExpectedDate    DATETIME NULL,
    SituationId     INT NOT NULL DEFAULT 0,
    OldSituationId  INT NULL,
    Observation     TEXT NULL,
    BulletinId      CHAR(36) NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_employee_work_stoping_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_work_stoping_i (
    IN Id              CHAR(36),
    IN EmployeeId      CHAR(36),
    IN SituationId     INT,
    IN StartDate       DATETIME,
    IN ExpectedDate    DATETIME,
    IN DeclarationDate DATETIME,
    IN EndDate         DATETIME,
    IN Observation     TEXT,
    IN BulletinId      CHAR(36)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    DECLARE vOldSituationId INT;
    -- The stoppage keeps the employee's situation before it and puts the employee in its own.
    SELECT e.SituationId INTO vOldSituationId FROM smp_employee e WHERE e.Id = EmployeeId;
    INSERT INTO smp_employee_work_stoping (Id, EmployeeId, SituationId, OldSituationId, StartDate, ExpectedDate, DeclarationDate, EndDate, Observation, BulletinId)
    VALUES (vId, EmployeeId, SituationId, vOldSituationId, StartDate, ExpectedDate, DeclarationDate, EndDate, Observation, BulletinId);
    UPDATE smp_employee e SET e.SituationId = SituationId, e.ReleaseDate = StartDate WHERE e.Id = EmployeeId;
    SELECT t.Id FROM smp_employee_work_stoping t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_work_stoping_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_work_stoping_u (
    IN Id              CHAR(36),
    IN EmployeeId      CHAR(36),
    IN SituationId     INT,
    IN StartDate       DATETIME,
    IN ExpectedDate    DATETIME,
    IN DeclarationDate DATETIME,
    IN EndDate         DATETIME,
    IN Observation     TEXT,
    IN BulletinId      CHAR(36)
)
BEGIN
    UPDATE smp_employee_work_stoping t SET
        t.EmployeeId = EmployeeId,
        t.SituationId = SituationId,
        t.StartDate = StartDate,
        t.ExpectedDate = ExpectedDate,
        t.DeclarationDate = DeclarationDate,
        t.EndDate = EndDate,
        t.Observation = Observation,
        t.BulletinId = BulletinId
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_work_stoping_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_work_stoping_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_employee_work_stoping t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_work_stoping_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_work_stoping_s (
    IN CompanyId   CHAR(36),
    IN EmployeeId  CHAR(36),
    IN BulletinId  CHAR(36),
    IN SituationId INT
)
BEGIN
    -- Split on Id: work stoppage, employee.
    SELECT t.Id, t.EmployeeId, t.StartDate, t.DeclarationDate, t.EndDate, t.ExpectedDate, t.SituationId, t.OldSituationId,
        t.Observation, t.BulletinId,
        e.Id, e.Number, e.FirstName, e.LastName, e.AdresseLine1, e.AdresseLine2, e.MunicipalityId, e.Zip, e.Phone,
        e.FunctionId, e.BirthDate, e.EntryDate, e.IssuedDate, e.ContratTypeId, e.Nationality, e.CIN, e.CNSS,
        e.PoliceNumber, e.CENumber, e.PPRNumber, e.SexeId, e.FamilySituationId, e.ChildrenNumber, e.DeductionsNumber,
        e.PaymentTypeId, e.IsTimetable, e.Seniority, e.Allowances, e.Email, e.Mobile, e.Fax,
        e.ProfessionalAbatementFee, e.DepartementId, e.CompanyId, e.TaxIdentifier, e.SettingProfileId, e.NetSalary,
        e.GrossSalary, e.BaseSalary, e.BankId, e.Agency, e.Account, e.Domicile, e.PaymentMethodId, e.PaymentDay,
        e.SituationId, e.PhotoUrl, e.ReleaseDate, e.Etag, e.NumberOfHolidayPeerMounths, e.RegimeId
    FROM smp_employee_work_stoping t
    JOIN smp_employee e ON e.Id = t.EmployeeId
    WHERE (CompanyId IS NULL OR e.CompanyId = CompanyId)
      AND (EmployeeId IS NULL OR t.EmployeeId = EmployeeId)
      AND (BulletinId IS NULL OR t.BulletinId = BulletinId)
      AND (SituationId IS NULL OR t.SituationId = SituationId)
    ORDER BY t.StartDate DESC;
END$$
DELIMITER ;


-- ====================================================================================================
-- Loans and refunds
-- ====================================================================================================

-- ----------------------------------------------------------------------------------------------------
-- smp_loan
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_loan;
CREATE TABLE smp_loan (
    Id                CHAR(36) NOT NULL,
    EmployeeId        CHAR(36) NOT NULL,
    `Date`            DATETIME NOT NULL,
    Amount            DECIMAL(18,3) NOT NULL DEFAULT 0,
    Rest              DECIMAL(18,3) NOT NULL DEFAULT 0,
    IsRefunded        TINYINT(1) NOT NULL DEFAULT 0,
    TypeId            INT NOT NULL DEFAULT 0,
    NumberOfMonths    INT NULL,
    Monthly           DECIMAL(18,3) NULL,
    StartDate         DATETIME NULL,
    IsAutomatic       TINYINT(1) NOT NULL DEFAULT 0,
    ExcludeThisMonths TINYINT(1) NOT NULL DEFAULT 0,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_loan_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_loan_i (
    IN Id                CHAR(36),
    IN EmployeeId        CHAR(36),
    IN `Date`            DATETIME,
    IN Amount            DECIMAL(18,3),
    IN Rest              DECIMAL(18,3),
    IN IsRefunded        TINYINT(1),
    IN TypeId            INT,
    IN NumberOfMonths    INT,
    IN Monthly           DECIMAL(18,3),
    IN StartDate         DATETIME,
    IN IsAutomatic       TINYINT(1),
    IN ExcludeThisMonths TINYINT(1)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_loan (Id, EmployeeId, `Date`, Amount, Rest, IsRefunded, TypeId, NumberOfMonths, Monthly, StartDate, IsAutomatic, ExcludeThisMonths)
    VALUES (vId, EmployeeId, `Date`, Amount, Rest, IsRefunded, TypeId, NumberOfMonths, Monthly, StartDate, IsAutomatic, ExcludeThisMonths);
    SELECT t.Id FROM smp_loan t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_loan_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_loan_u (
    IN Id                CHAR(36),
    IN EmployeeId        CHAR(36),
    IN `Date`            DATETIME,
    IN Amount            DECIMAL(18,3),
    IN Rest              DECIMAL(18,3),
    IN IsRefunded        TINYINT(1),
    IN TypeId            INT,
    IN NumberOfMonths    INT,
    IN Monthly           DECIMAL(18,3),
    IN StartDate         DATETIME,
    IN IsAutomatic       TINYINT(1),
    IN ExcludeThisMonths TINYINT(1)
)
BEGIN
    UPDATE smp_loan t SET
        t.EmployeeId = EmployeeId,
        t.`Date` = `Date`,
        t.Amount = Amount,
        t.Rest = Rest,
        t.IsRefunded = IsRefunded,
        t.TypeId = TypeId,
        t.NumberOfMonths = NumberOfMonths,
        t.Monthly = Monthly,
        t.StartDate = StartDate,
        t.IsAutomatic = IsAutomatic,
        t.ExcludeThisMonths = ExcludeThisMonths
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_loan_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_loan_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE r FROM smp_loan_refund r WHERE r.LoanId = Id;
    DELETE t FROM smp_loan t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_loan_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_loan_s (
    IN id          CHAR(36),
    IN employeeId  CHAR(36),
    IN notRefunded TINYINT(1),
    IN bulletinId  CHAR(36)
)
BEGIN
    -- notRefunded = 1 keeps the loans still running; bulletinId keeps those refunded on that payslip.
    SELECT t.Id, t.EmployeeId, t.`Date`, t.Amount, t.Rest, t.IsRefunded, t.TypeId, t.NumberOfMonths, t.Monthly,
        t.StartDate, t.IsAutomatic, t.ExcludeThisMonths
    FROM smp_loan t
    WHERE (id IS NULL OR t.Id = id)
      AND (employeeId IS NULL OR t.EmployeeId = employeeId)
      AND (notRefunded IS NULL OR notRefunded = 0 OR t.IsRefunded = 0)
      AND (bulletinId IS NULL OR EXISTS (
            SELECT 1 FROM smp_loan_refund r WHERE r.LoanId = t.Id AND r.BulletinId = bulletinId))
    ORDER BY t.Date;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_loan_refund
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_loan_refund;
CREATE TABLE smp_loan_refund (
    Id          CHAR(36) NOT NULL,
    LoanId      CHAR(36) NOT NULL,
    BulletinId  CHAR(36) NULL,
    Amount      DECIMAL(18,3) NOT NULL DEFAULT 0,
    `Date`      DATETIME NOT NULL,
    Observation TEXT NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_loan_refund_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_loan_refund_i (
    IN Id          CHAR(36),
    IN LoanId      CHAR(36),
    IN BulletinId  CHAR(36),
    IN Amount      DECIMAL(18,3),
    IN `Date`      DATETIME,
    IN Observation TEXT
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_loan_refund (Id, LoanId, BulletinId, Amount, `Date`, Observation)
    VALUES (vId, LoanId, BulletinId, Amount, `Date`, Observation);
    SELECT t.Id FROM smp_loan_refund t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_loan_refund_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_loan_refund_u (
    IN Id          CHAR(36),
    IN LoanId      CHAR(36),
    IN BulletinId  CHAR(36),
    IN Amount      DECIMAL(18,3),
    IN `Date`      DATETIME,
    IN Observation TEXT
)
BEGIN
    UPDATE smp_loan_refund t SET
        t.LoanId = LoanId,
        t.BulletinId = BulletinId,
        t.Amount = Amount,
        t.`Date` = `Date`,
        t.Observation = Observation
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_loan_refund_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_loan_refund_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_loan_refund t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_loan_refund_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_loan_refund_s (
    IN LoanId     CHAR(36),
    IN BulletinId CHAR(36)
)
BEGIN
    SELECT t.Id, t.LoanId, t.BulletinId, t.Amount, t.`Date`, t.Observation
    FROM smp_loan_refund t
    WHERE (LoanId IS NULL OR t.LoanId = LoanId)
      AND (BulletinId IS NULL OR t.BulletinId = BulletinId)
    ORDER BY t.Date;
END$$
DELIMITER ;


-- ====================================================================================================
-- Home loans
-- ====================================================================================================

-- ----------------------------------------------------------------------------------------------------
-- smp_employee_home_loan
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_employee_home_loan;
CREATE TABLE smp_employee_home_loan (
    Id               CHAR(36) NOT NULL,
    EmployeeId       CHAR(36) NOT NULL,
    TypeId           INT NOT NULL DEFAULT 0,
    `Date`           DATETIME NOT NULL,
    Amount           DECIMAL(18,3) NOT NULL DEFAULT 0,
    Monthly          DECIMAL(18,3) NOT NULL DEFAULT 0,
    Rate             DECIMAL(18,3) NOT NULL DEFAULT 0,
    AutorisationDate DATETIME NULL,
    ResidenceDate    DATETIME NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_employee_home_loan_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_home_loan_i (
    IN Id               CHAR(36),
    IN EmployeeId       CHAR(36),
    IN TypeId           INT,
    IN `Date`           DATETIME,
    IN Amount           DECIMAL(18,3),
    IN Monthly          DECIMAL(18,3),
    IN Rate             DECIMAL(18,3),
    IN AutorisationDate DATETIME,
    IN ResidenceDate    DATETIME
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_employee_home_loan (Id, EmployeeId, TypeId, `Date`, Amount, Monthly, Rate, AutorisationDate, ResidenceDate)
    VALUES (vId, EmployeeId, TypeId, `Date`, Amount, Monthly, Rate, AutorisationDate, ResidenceDate);
    SELECT t.Id FROM smp_employee_home_loan t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_home_loan_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_home_loan_u (
    IN Id               CHAR(36),
    IN EmployeeId       CHAR(36),
    IN TypeId           INT,
    IN `Date`           DATETIME,
    IN Amount           DECIMAL(18,3),
    IN Monthly          DECIMAL(18,3),
    IN Rate             DECIMAL(18,3),
    IN AutorisationDate DATETIME,
    IN ResidenceDate    DATETIME
)
BEGIN
    UPDATE smp_employee_home_loan t SET
        t.EmployeeId = EmployeeId,
        t.TypeId = TypeId,
        t.`Date` = `Date`,
        t.Amount = Amount,
        t.Monthly = Monthly,
        t.Rate = Rate,
        t.AutorisationDate = AutorisationDate,
        t.ResidenceDate = ResidenceDate
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_home_loan_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_home_loan_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE i FROM smp_employee_home_loan_item i WHERE i.HomeLoanId = Id;
    DELETE t FROM smp_employee_home_loan t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_home_loan_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_home_loan_s (
    IN employeeId CHAR(36)
)
BEGIN
    SELECT t.Id, t.EmployeeId, t.TypeId, t.`Date`, t.Amount, t.Monthly, t.Rate, t.AutorisationDate, t.ResidenceDate
    FROM smp_employee_home_loan t
    WHERE employeeId IS NULL OR t.EmployeeId = employeeId
    ORDER BY t.Date;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_employee_home_loan_item
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_employee_home_loan_item;
CREATE TABLE smp_employee_home_loan_item (
    Id         CHAR(36) NOT NULL,
    `Order`    INT NOT NULL DEFAULT 0,
    HomeLoanId CHAR(36) NOT NULL,
    `Date`     DATETIME NOT NULL,
    Benefit    DECIMAL(18,3) NOT NULL DEFAULT 0,
    Principal  DECIMAL(18,3) NOT NULL DEFAULT 0,
    Balance    DECIMAL(18,3) NOT NULL DEFAULT 0,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_employee_home_loan_item_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_home_loan_item_i (
    IN Id         CHAR(36),
    IN `Order`    INT,
    IN HomeLoanId CHAR(36),
    IN `Date`     DATETIME,
    IN Benefit    DECIMAL(18,3),
    IN Principal  DECIMAL(18,3),
    IN Balance    DECIMAL(18,3)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_employee_home_loan_item (Id, `Order`, HomeLoanId, `Date`, Benefit, Principal, Balance)
    VALUES (vId, `Order`, HomeLoanId, `Date`, Benefit, Principal, Balance);
    SELECT t.Id FROM smp_employee_home_loan_item t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_home_loan_item_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_home_loan_item_u (
    IN Id         CHAR(36),
    IN `Order`    INT,
    IN HomeLoanId CHAR(36),
    IN `Date`     DATETIME,
    IN Benefit    DECIMAL(18,3),
    IN Principal  DECIMAL(18,3),
    IN Balance    DECIMAL(18,3)
)
BEGIN
    UPDATE smp_employee_home_loan_item t SET
        t.`Order` = `Order`,
        t.HomeLoanId = HomeLoanId,
        t.`Date` = `Date`,
        t.Benefit = Benefit,
        t.Principal = Principal,
        t.Balance = Balance
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_home_loan_item_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_home_loan_item_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_employee_home_loan_item t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_employee_home_loan_item_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_employee_home_loan_item_s (
    IN loanId     CHAR(36),
    IN employeeId CHAR(36),
    IN startDate  DATETIME,
    IN endDate    DATETIME
)
BEGIN
    SELECT t.Id, t.`Order`, t.HomeLoanId, t.`Date`, t.Benefit, t.Principal, t.Balance
    FROM smp_employee_home_loan_item t
    JOIN smp_employee_home_loan l ON l.Id = t.HomeLoanId
    WHERE (loanId IS NULL OR t.HomeLoanId = loanId)
      AND (employeeId IS NULL OR l.EmployeeId = employeeId)
      AND (startDate IS NULL OR t.Date >= startDate)
      AND (endDate IS NULL OR t.Date <= endDate)
    ORDER BY t.HomeLoanId, t.`Order`;
END$$
DELIMITER ;


-- ====================================================================================================
-- Yearly receipts, savings plans and stock options (per fiscal year)
-- ====================================================================================================

-- ----------------------------------------------------------------------------------------------------
-- smp_exercice_receipt
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_exercice_receipt;
CREATE TABLE smp_exercice_receipt (
    Id              CHAR(36) NOT NULL,
    ExerciceId      CHAR(36) NOT NULL,
    MonthsId        INT NULL,
    `Date`          DATETIME NULL,
    Main            DECIMAL(18,3) NOT NULL DEFAULT 0,
    Penalty         DECIMAL(18,3) NOT NULL DEFAULT 0,
    Surcharge       DECIMAL(18,3) NOT NULL DEFAULT 0,
    TotalMonths     DECIMAL(18,3) NOT NULL DEFAULT 0,
    PaymentMethodId CHAR(36) NULL,
    Number          VARCHAR(255) NULL,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_exercice_receipt_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_exercice_receipt_i (
    IN Id              CHAR(36),
    IN ExerciceId      CHAR(36),
    IN MonthsId        INT,
    IN `Date`          DATETIME,
    IN Main            DECIMAL(18,3),
    IN Penalty         DECIMAL(18,3),
    IN Surcharge       DECIMAL(18,3),
    IN TotalMonths     DECIMAL(18,3),
    IN PaymentMethodId CHAR(36),
    IN Number          VARCHAR(255)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_exercice_receipt (Id, ExerciceId, MonthsId, `Date`, Main, Penalty, Surcharge, TotalMonths, PaymentMethodId, Number)
    VALUES (vId, ExerciceId, MonthsId, `Date`, Main, Penalty, Surcharge, TotalMonths, PaymentMethodId, Number);
    SELECT t.Id FROM smp_exercice_receipt t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_exercice_receipt_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_exercice_receipt_u (
    IN Id              CHAR(36),
    IN ExerciceId      CHAR(36),
    IN MonthsId        INT,
    IN `Date`          DATETIME,
    IN Main            DECIMAL(18,3),
    IN Penalty         DECIMAL(18,3),
    IN Surcharge       DECIMAL(18,3),
    IN TotalMonths     DECIMAL(18,3),
    IN PaymentMethodId CHAR(36),
    IN Number          VARCHAR(255)
)
BEGIN
    UPDATE smp_exercice_receipt t SET
        t.ExerciceId = ExerciceId,
        t.MonthsId = MonthsId,
        t.`Date` = `Date`,
        t.Main = Main,
        t.Penalty = Penalty,
        t.Surcharge = Surcharge,
        t.TotalMonths = TotalMonths,
        t.PaymentMethodId = PaymentMethodId,
        t.Number = Number
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_exercice_receipt_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_exercice_receipt_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_exercice_receipt t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_exercice_receipt_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_exercice_receipt_s (
    IN ExerciceId CHAR(36)
)
BEGIN
    SELECT t.Id, t.ExerciceId, t.MonthsId, t.`Date`, t.Main, t.Penalty, t.Surcharge, t.TotalMonths, t.PaymentMethodId,
        t.Number
    FROM smp_exercice_receipt t
    WHERE ExerciceId IS NULL OR t.ExerciceId = ExerciceId
    ORDER BY t.MonthsId, t.Date;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_exercice_saving
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_exercice_saving;
CREATE TABLE smp_exercice_saving (
    Id                     CHAR(36) NOT NULL,
    ExerciceId             CHAR(36) NOT NULL,
    FirstName              VARCHAR(255) NULL,
    LastName               VARCHAR(255) NULL,
    Adresse                VARCHAR(255) NULL,
    City                   VARCHAR(255) NULL,
    CIN                    VARCHAR(255) NULL,
    ResidenceCardNumber    VARCHAR(255) NULL,
    PlanNumber             VARCHAR(255) NULL,
    Duration               VARCHAR(255) NULL,
    OpeningDate            DATETIME NULL,
    PaidContributionAmount DECIMAL(18,3) NOT NULL DEFAULT 0,
    IncomeTax              DECIMAL(18,3) NOT NULL DEFAULT 0,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_exercice_saving_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_exercice_saving_i (
    IN Id                     CHAR(36),
    IN ExerciceId             CHAR(36),
    IN FirstName              VARCHAR(255),
    IN LastName               VARCHAR(255),
    IN Adresse                VARCHAR(255),
    IN City                   VARCHAR(255),
    IN CIN                    VARCHAR(255),
    IN ResidenceCardNumber    VARCHAR(255),
    IN PlanNumber             VARCHAR(255),
    IN Duration               VARCHAR(255),
    IN OpeningDate            DATETIME,
    IN PaidContributionAmount DECIMAL(18,3),
    IN IncomeTax              DECIMAL(18,3)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_exercice_saving (Id, ExerciceId, FirstName, LastName, Adresse, City, CIN, ResidenceCardNumber, PlanNumber, Duration, OpeningDate, PaidContributionAmount, IncomeTax)
    VALUES (vId, ExerciceId, FirstName, LastName, Adresse, City, CIN, ResidenceCardNumber, PlanNumber, Duration, OpeningDate, PaidContributionAmount, IncomeTax);
    SELECT t.Id FROM smp_exercice_saving t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_exercice_saving_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_exercice_saving_u (
    IN Id                     CHAR(36),
    IN ExerciceId             CHAR(36),
    IN FirstName              VARCHAR(255),
    IN LastName               VARCHAR(255),
    IN Adresse                VARCHAR(255),
    IN City                   VARCHAR(255),
    IN CIN                    VARCHAR(255),
    IN ResidenceCardNumber    VARCHAR(255),
    IN PlanNumber             VARCHAR(255),
    IN Duration               VARCHAR(255),
    IN OpeningDate            DATETIME,
    IN PaidContributionAmount DECIMAL(18,3),
    IN IncomeTax              DECIMAL(18,3)
)
BEGIN
    UPDATE smp_exercice_saving t SET
        t.ExerciceId = ExerciceId,
        t.FirstName = FirstName,
        t.LastName = LastName,
        t.Adresse = Adresse,
        t.City = City,
        t.CIN = CIN,
        t.ResidenceCardNumber = ResidenceCardNumber,
        t.PlanNumber = PlanNumber,
        t.Duration = Duration,
        t.OpeningDate = OpeningDate,
        t.PaidContributionAmount = PaidContributionAmount,
        t.IncomeTax = IncomeTax
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_exercice_saving_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_exercice_saving_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_exercice_saving t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_exercice_saving_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_exercice_saving_s (
    IN ExerciceId CHAR(36)
)
BEGIN
    SELECT t.Id, t.ExerciceId, t.FirstName, t.LastName, t.Adresse, t.City, t.CIN, t.ResidenceCardNumber, t.PlanNumber,
        t.Duration, t.OpeningDate, t.PaidContributionAmount, t.IncomeTax
    FROM smp_exercice_saving t
    WHERE ExerciceId IS NULL OR t.ExerciceId = ExerciceId
    ORDER BY t.LastName, t.FirstName;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_exercice_stock_option
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_exercice_stock_option;
CREATE TABLE smp_exercice_stock_option (
    Id                      CHAR(36) NOT NULL,
    ExerciceId              CHAR(36) NOT NULL,
    FirstName               VARCHAR(255) NULL,
    LastName                VARCHAR(255) NULL,
    Adresse                 VARCHAR(255) NULL,
    CIN                     VARCHAR(255) NULL,
    CNSS                    VARCHAR(255) NULL,
    ResidenceCardNumber     VARCHAR(255) NULL,
    TaxIdentifier           VARCHAR(255) NULL,
    Organisme               VARCHAR(255) NULL,
    AcquiredSharesNumber    INT NOT NULL DEFAULT 0,
    DistributedSharesNumber INT NOT NULL DEFAULT 0,
    BuyingPrice             DECIMAL(18,3) NOT NULL DEFAULT 0,
    GrantDate               DATETIME NULL,
    GrantedSharesValue      DECIMAL(18,3) NOT NULL DEFAULT 0,
    ExerciseOptionDate      DATETIME NULL,
    ExercisedOptionValue    DECIMAL(18,3) NOT NULL DEFAULT 0,
    ContributionAmount      DECIMAL(18,3) NOT NULL DEFAULT 0,
    TransferDate            DATETIME NULL,
    SoldedSharesNumber      INT NOT NULL DEFAULT 0,
    SalarySupplement        DECIMAL(18,3) NOT NULL DEFAULT 0,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_exercice_stock_option_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_exercice_stock_option_i (
    IN Id                      CHAR(36),
    IN ExerciceId              CHAR(36),
    IN FirstName               VARCHAR(255),
    IN LastName                VARCHAR(255),
    IN Adresse                 VARCHAR(255),
    IN CIN                     VARCHAR(255),
    IN CNSS                    VARCHAR(255),
    IN ResidenceCardNumber     VARCHAR(255),
    IN TaxIdentifier           VARCHAR(255),
    IN Organisme               VARCHAR(255),
    IN AcquiredSharesNumber    INT,
    IN DistributedSharesNumber INT,
    IN BuyingPrice             DECIMAL(18,3),
    IN GrantDate               DATETIME,
    IN GrantedSharesValue      DECIMAL(18,3),
    IN ExerciseOptionDate      DATETIME,
    IN ExercisedOptionValue    DECIMAL(18,3),
    IN ContributionAmount      DECIMAL(18,3),
    IN TransferDate            DATETIME,
    IN SoldedSharesNumber      INT,
    IN SalarySupplement        DECIMAL(18,3)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_exercice_stock_option (Id, ExerciceId, FirstName, LastName, Adresse, CIN, CNSS, ResidenceCardNumber, TaxIdentifier, Organisme, AcquiredSharesNumber, DistributedSharesNumber, BuyingPrice, GrantDate, GrantedSharesValue, ExerciseOptionDate, ExercisedOptionValue, ContributionAmount, TransferDate, SoldedSharesNumber, SalarySupplement)
    VALUES (vId, ExerciceId, FirstName, LastName, Adresse, CIN, CNSS, ResidenceCardNumber, TaxIdentifier, Organisme, AcquiredSharesNumber, DistributedSharesNumber, BuyingPrice, GrantDate, GrantedSharesValue, ExerciseOptionDate, ExercisedOptionValue, ContributionAmount, TransferDate, SoldedSharesNumber, SalarySupplement);
    SELECT t.Id FROM smp_exercice_stock_option t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_exercice_stock_option_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_exercice_stock_option_u (
    IN Id                      CHAR(36),
    IN ExerciceId              CHAR(36),
    IN FirstName               VARCHAR(255),
    IN LastName                VARCHAR(255),
    IN Adresse                 VARCHAR(255),
    IN CIN                     VARCHAR(255),
    IN CNSS                    VARCHAR(255),
    IN ResidenceCardNumber     VARCHAR(255),
    IN TaxIdentifier           VARCHAR(255),
    IN Organisme               VARCHAR(255),
    IN AcquiredSharesNumber    INT,
    IN DistributedSharesNumber INT,
    IN BuyingPrice             DECIMAL(18,3),
    IN GrantDate               DATETIME,
    IN GrantedSharesValue      DECIMAL(18,3),
    IN ExerciseOptionDate      DATETIME,
    IN ExercisedOptionValue    DECIMAL(18,3),
    IN ContributionAmount      DECIMAL(18,3),
    IN TransferDate            DATETIME,
    IN SoldedSharesNumber      INT,
    IN SalarySupplement        DECIMAL(18,3)
)
BEGIN
    UPDATE smp_exercice_stock_option t SET
        t.ExerciceId = ExerciceId,
        t.FirstName = FirstName,
        t.LastName = LastName,
        t.Adresse = Adresse,
        t.CIN = CIN,
        t.CNSS = CNSS,
        t.ResidenceCardNumber = ResidenceCardNumber,
        t.TaxIdentifier = TaxIdentifier,
        t.Organisme = Organisme,
        t.AcquiredSharesNumber = AcquiredSharesNumber,
        t.DistributedSharesNumber = DistributedSharesNumber,
        t.BuyingPrice = BuyingPrice,
        t.GrantDate = GrantDate,
        t.GrantedSharesValue = GrantedSharesValue,
        t.ExerciseOptionDate = ExerciseOptionDate,
        t.ExercisedOptionValue = ExercisedOptionValue,
        t.ContributionAmount = ContributionAmount,
        t.TransferDate = TransferDate,
        t.SoldedSharesNumber = SoldedSharesNumber,
        t.SalarySupplement = SalarySupplement
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_exercice_stock_option_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_exercice_stock_option_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_exercice_stock_option t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_exercice_stock_option_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_exercice_stock_option_s (
    IN ExerciceId CHAR(36)
)
BEGIN
    SELECT t.Id, t.ExerciceId, t.FirstName, t.LastName, t.Adresse, t.CIN, t.CNSS, t.ResidenceCardNumber, t.TaxIdentifier,
        t.Organisme, t.AcquiredSharesNumber, t.DistributedSharesNumber, t.BuyingPrice, t.GrantDate,
        t.GrantedSharesValue, t.ExerciseOptionDate, t.ExercisedOptionValue, t.ContributionAmount, t.TransferDate,
        t.SoldedSharesNumber, t.SalarySupplement
    FROM smp_exercice_stock_option t
    WHERE ExerciceId IS NULL OR t.ExerciceId = ExerciceId
    ORDER BY t.LastName, t.FirstName;
END$$
DELIMITER ;


-- ====================================================================================================
-- An employee's own indemnities/bonuses and social organisations (per payslip)
-- ====================================================================================================

-- ----------------------------------------------------------------------------------------------------
-- smp_setting_indemnity_bonus_employee
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_setting_indemnity_bonus_employee;
CREATE TABLE smp_setting_indemnity_bonus_employee (
    Id               CHAR(36) NOT NULL,
    IndemnityBonusId CHAR(36) NOT NULL,
    BulletinId       CHAR(36) NOT NULL,
    `Value`          DECIMAL(18,3) NOT NULL DEFAULT 0,
    IsActivated      TINYINT(1) NOT NULL DEFAULT 0,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_setting_indemnity_bonus_employee_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_indemnity_bonus_employee_i (
    IN Id               CHAR(36),
    IN IndemnityBonusId CHAR(36),
    IN BulletinId       CHAR(36),
    IN `Value`          DECIMAL(18,3),
    IN IsActivated      TINYINT(1)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_setting_indemnity_bonus_employee (Id, IndemnityBonusId, BulletinId, `Value`, IsActivated)
    VALUES (vId, IndemnityBonusId, BulletinId, `Value`, IsActivated);
    SELECT t.Id FROM smp_setting_indemnity_bonus_employee t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_indemnity_bonus_employee_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_indemnity_bonus_employee_u (
    IN Id               CHAR(36),
    IN IndemnityBonusId CHAR(36),
    IN BulletinId       CHAR(36),
    IN `Value`          DECIMAL(18,3),
    IN IsActivated      TINYINT(1)
)
BEGIN
    UPDATE smp_setting_indemnity_bonus_employee t SET
        t.IndemnityBonusId = IndemnityBonusId,
        t.BulletinId = BulletinId,
        t.`Value` = `Value`,
        t.IsActivated = IsActivated
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_indemnity_bonus_employee_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_indemnity_bonus_employee_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_setting_indemnity_bonus_employee t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_indemnity_bonus_employee_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_indemnity_bonus_employee_s (
    IN bulletinId CHAR(36),
    IN employeeId CHAR(36),
    IN periodId   CHAR(36)
)
BEGIN
    -- Split on Id: the payslip's indemnity or bonus, its setting.
    SELECT t.Id, t.IndemnityBonusId, t.BulletinId, t.`Value`, t.IsActivated,
        s.Id, s.ProfileId, s.`Type`, s.Designation, s.PercentageBaseSalary, s.IsIrTaxable, s.IsCnssTaxable,
        s.IsSeniorityBase, s.IsProportion, s.IsCnssExcluded, s.IskindBenefit, s.NotInProfessionalEexpenses,
        s.TaxableStartAmout, s.TaxableStartPercentage, s.AccountingAccount, s.CodeEdi
    FROM smp_setting_indemnity_bonus_employee t
    JOIN smp_setting_indemnity_bonus s ON s.Id = t.IndemnityBonusId
    LEFT JOIN smp_employee_bulletin b ON b.Id = t.BulletinId
    WHERE (bulletinId IS NULL OR t.BulletinId = bulletinId)
      AND (employeeId IS NULL OR b.EmployeeId = employeeId)
      AND (periodId IS NULL OR b.PeriodId = periodId)
    ORDER BY s.Designation;
END$$
DELIMITER ;

-- ----------------------------------------------------------------------------------------------------
-- smp_setting_social_organization_employee
-- ----------------------------------------------------------------------------------------------------

DROP TABLE IF EXISTS smp_setting_social_organization_employee;
CREATE TABLE smp_setting_social_organization_employee (
    Id                   CHAR(36) NOT NULL,
    SocialOrganizationId CHAR(36) NOT NULL,
    BulletinId           CHAR(36) NOT NULL,
    SalaryShare          DECIMAL(18,3) NOT NULL DEFAULT 0,
    EmployerContribution DECIMAL(18,3) NOT NULL DEFAULT 0,
    IsActivated          TINYINT(1) NOT NULL DEFAULT 0,
    PRIMARY KEY (Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS ps_smp_setting_social_organization_employee_i;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_social_organization_employee_i (
    IN Id                   CHAR(36),
    IN SocialOrganizationId CHAR(36),
    IN BulletinId           CHAR(36),
    IN SalaryShare          DECIMAL(18,3),
    IN EmployerContribution DECIMAL(18,3),
    IN IsActivated          TINYINT(1)
)
BEGIN
    DECLARE vId CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_setting_social_organization_employee (Id, SocialOrganizationId, BulletinId, SalaryShare, EmployerContribution, IsActivated)
    VALUES (vId, SocialOrganizationId, BulletinId, SalaryShare, EmployerContribution, IsActivated);
    SELECT t.Id FROM smp_setting_social_organization_employee t WHERE t.Id = vId;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_social_organization_employee_u;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_social_organization_employee_u (
    IN Id                   CHAR(36),
    IN SocialOrganizationId CHAR(36),
    IN BulletinId           CHAR(36),
    IN SalaryShare          DECIMAL(18,3),
    IN EmployerContribution DECIMAL(18,3),
    IN IsActivated          TINYINT(1)
)
BEGIN
    UPDATE smp_setting_social_organization_employee t SET
        t.SocialOrganizationId = SocialOrganizationId,
        t.BulletinId = BulletinId,
        t.SalaryShare = SalaryShare,
        t.EmployerContribution = EmployerContribution,
        t.IsActivated = IsActivated
    WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_social_organization_employee_d;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_social_organization_employee_d (
    IN Id CHAR(36)
)
BEGIN
    DELETE t FROM smp_setting_social_organization_employee t WHERE t.Id = Id;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS ps_smp_setting_social_organization_employee_s;
DELIMITER $$
CREATE PROCEDURE ps_smp_setting_social_organization_employee_s (
    IN bulletinId CHAR(36)
)
BEGIN
    -- Split on Id: the payslip's social organisation, its setting.
    SELECT t.Id, t.SocialOrganizationId, t.BulletinId, t.SalaryShare, t.EmployerContribution, t.IsActivated,
        s.Id, s.ProfileId, s.Designation, s.IsBasedSalary, s.CalculerFrom, s.WageShare, s.EmployerContribution,
        s.IsDeductTaxable, s.IsDeductNetSalary, s.SalaryAccount, s.EmployerAccount, s.LoadAccount, s.IsRetirement,
        s.`Limit`, s.WageShareAmount, s.EmployerContributionAmount
    FROM smp_setting_social_organization_employee t
    JOIN smp_setting_social_organization s ON s.Id = t.SocialOrganizationId
    WHERE bulletinId IS NULL OR t.BulletinId = bulletinId
    ORDER BY s.Designation;
END$$
DELIMITER ;


-- =============================================================================================
-- MITENIA_PAIE, part 3: payslips and statements
--   payslips (smp_employee_bulletin) and their lines: leave days, overtime, CNSS contributions,
--   end-of-contract balance, payment; validation and edit flags; navigation;
--   statements over a period or a year: CNSS, income tax, social organisations, payroll and
--   accounting journals, payment state, dashboard statistics.
-- Reads the tables of the other parts: smp_employee, smp_employee_sel_tag, smp_function,
-- smp_municipality, smp_city, smp_ban (BankRepository's TableName), smp_payment_method,
-- smp_company_exercice(_period), smp_setting_indemnity_bonus(_employee),
-- smp_setting_social_organization(_employee); a payslip's delete also clears its lines in the
-- last two *_employee tables.
-- Guid columns of a result are plain CHAR(36) columns or variables (MySqlConnector reads only
-- those as Guid; an expression such as COALESCE comes back as text).
-- =============================================================================================

-- ---------------------------------------------------------------------------------------------
-- Payslips: smp_employee_bulletin (EmployeeBulletinRepository, bulk copy target)
-- ---------------------------------------------------------------------------------------------
DROP TABLE IF EXISTS smp_employee_bulletin;
CREATE TABLE smp_employee_bulletin (
    Id                          CHAR(36) NOT NULL,
    PeriodId                    CHAR(36) NOT NULL,
    EmployeeId                  CHAR(36) NOT NULL,
    StartDate                   DATETIME NOT NULL,
    EndDate                     DATETIME NOT NULL,
    IsValidated                 TINYINT(1) NOT NULL DEFAULT 0,
    IsEdited                    TINYINT(1) NOT NULL DEFAULT 0,
    GrossSalary                 DECIMAL(18,3) NOT NULL DEFAULT 0,
    TaxableGrossSalary          DECIMAL(18,3) NOT NULL DEFAULT 0,
    FixSalary                   DECIMAL(18,3) NOT NULL DEFAULT 0,
    BaseSalary                  DECIMAL(18,3) NOT NULL DEFAULT 0,
    NetSalary                   DECIMAL(18,3) NOT NULL DEFAULT 0,
    IncomeTax                   DECIMAL(18,3) NOT NULL DEFAULT 0,
    TaxableNetSalary            DECIMAL(18,3) NOT NULL DEFAULT 0,
    TotalDeductions             DECIMAL(18,3) NOT NULL DEFAULT 0,
    SeniorityAmount             DECIMAL(18,3) NOT NULL DEFAULT 0,
    TotalWageShare              DECIMAL(18,3) NOT NULL DEFAULT 0,
    TotalEmployerContribution   DECIMAL(18,3) NOT NULL DEFAULT 0,
    NumberOfDays                DECIMAL(18,3) NOT NULL DEFAULT 0,
    ProfessionalAbatementFee    DECIMAL(18,3) NOT NULL DEFAULT 0,
    Bonus                       DECIMAL(18,3) NOT NULL DEFAULT 0,
    Indemnity                   DECIMAL(18,3) NOT NULL DEFAULT 0,
    SocialOrganization          DECIMAL(18,3) NOT NULL DEFAULT 0,
    HomeLoan                    DECIMAL(18,3) NOT NULL DEFAULT 0,
    Advance                     DECIMAL(18,3) NOT NULL DEFAULT 0,
    NumberOfHoursPerDay         DECIMAL(18,3) NOT NULL DEFAULT 0,
    AdditionalHoursAmount       DECIMAL(18,3) NOT NULL DEFAULT 0,
    AdditionalHoursNumber       DECIMAL(18,3) NOT NULL DEFAULT 0,
    PaymentType                 INT NOT NULL,
    `Order`                     INT NULL,
    Round                       DECIMAL(18,3) NOT NULL DEFAULT 0,
    NumberOfHolidayPeerMounths  DECIMAL(18,3) NOT NULL DEFAULT 0,
    Css                         DECIMAL(18,3) NOT NULL DEFAULT 0,
    Etag                        CHAR(36) NOT NULL,
    UnkownHolidays              DECIMAL(18,3) NOT NULL DEFAULT 0,
    ContratTypeId               INT NULL,
    CeilingFreshDeduction       DECIMAL(18,3) NOT NULL DEFAULT 0,
    HolidaysNumber              DECIMAL(18,3) NOT NULL DEFAULT 0,
    UnknownAbsence              DECIMAL(18,3) NOT NULL DEFAULT 0,
    WorkedHolidays              DECIMAL(18,3) NOT NULL DEFAULT 0,
    FamilyAllowanceDeduction    DECIMAL(18,3) NOT NULL DEFAULT 0,
    PRIMARY KEY (Id),
    KEY ix_employee_bulletin_periodid (PeriodId),
    KEY ix_employee_bulletin_employeeid (EmployeeId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DELIMITER $$

DROP PROCEDURE IF EXISTS ps_smp_employee_bulletin_i$$
CREATE PROCEDURE ps_smp_employee_bulletin_i(
    IN Id                          CHAR(36),
    IN PeriodId                    CHAR(36),
    IN EmployeeId                  CHAR(36),
    IN StartDate                   DATETIME,
    IN EndDate                     DATETIME,
    IN IsValidated                 TINYINT(1),
    IN IsEdited                    TINYINT(1),
    IN GrossSalary                 DECIMAL(18,3),
    IN TaxableGrossSalary          DECIMAL(18,3),
    IN FixSalary                   DECIMAL(18,3),
    IN BaseSalary                  DECIMAL(18,3),
    IN NetSalary                   DECIMAL(18,3),
    IN IncomeTax                   DECIMAL(18,3),
    IN TaxableNetSalary            DECIMAL(18,3),
    IN TotalDeductions             DECIMAL(18,3),
    IN SeniorityAmount             DECIMAL(18,3),
    IN TotalWageShare              DECIMAL(18,3),
    IN TotalEmployerContribution   DECIMAL(18,3),
    IN NumberOfDays                DECIMAL(18,3),
    IN ProfessionalAbatementFee    DECIMAL(18,3),
    IN Bonus                       DECIMAL(18,3),
    IN Indemnity                   DECIMAL(18,3),
    IN SocialOrganization          DECIMAL(18,3),
    IN HomeLoan                    DECIMAL(18,3),
    IN Advance                     DECIMAL(18,3),
    IN NumberOfHoursPerDay         DECIMAL(18,3),
    IN AdditionalHoursAmount       DECIMAL(18,3),
    IN AdditionalHoursNumber       DECIMAL(18,3),
    IN PaymentType                 INT,
    IN `Order`                     INT,
    IN Round                       DECIMAL(18,3),
    IN NumberOfHolidayPeerMounths  DECIMAL(18,3),
    IN Css                         DECIMAL(18,3),
    IN Etag                        CHAR(36),
    IN UnkownHolidays              DECIMAL(18,3),
    IN ContratTypeId               INT,
    IN CeilingFreshDeduction       DECIMAL(18,3),
    IN HolidaysNumber              DECIMAL(18,3),
    IN UnknownAbsence              DECIMAL(18,3),
    IN WorkedHolidays              DECIMAL(18,3),
    IN FamilyAllowanceDeduction    DECIMAL(18,3)
)
BEGIN
    DECLARE v_Id CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_employee_bulletin (Id, PeriodId, EmployeeId, StartDate, EndDate, IsValidated, IsEdited, GrossSalary, TaxableGrossSalary, FixSalary, BaseSalary, NetSalary, IncomeTax, TaxableNetSalary, TotalDeductions, SeniorityAmount, TotalWageShare, TotalEmployerContribution, NumberOfDays, ProfessionalAbatementFee, Bonus, Indemnity, SocialOrganization, HomeLoan, Advance, NumberOfHoursPerDay, AdditionalHoursAmount, AdditionalHoursNumber, PaymentType, `Order`, Round, NumberOfHolidayPeerMounths, Css, Etag, UnkownHolidays, ContratTypeId, CeilingFreshDeduction, HolidaysNumber, UnknownAbsence, WorkedHolidays, FamilyAllowanceDeduction)
    VALUES (v_Id, PeriodId, EmployeeId, StartDate, EndDate, IsValidated, IsEdited, GrossSalary, TaxableGrossSalary, FixSalary, BaseSalary, NetSalary, IncomeTax, TaxableNetSalary, TotalDeductions, SeniorityAmount, TotalWageShare, TotalEmployerContribution, NumberOfDays, ProfessionalAbatementFee, Bonus, Indemnity, SocialOrganization, HomeLoan, Advance, NumberOfHoursPerDay, AdditionalHoursAmount, AdditionalHoursNumber, PaymentType, `Order`, Round, NumberOfHolidayPeerMounths, Css, Etag, UnkownHolidays, ContratTypeId, CeilingFreshDeduction, HolidaysNumber, UnknownAbsence, WorkedHolidays, FamilyAllowanceDeduction);
    SELECT v_Id AS Id;
END$$

DROP PROCEDURE IF EXISTS ps_smp_employee_bulletin_u$$
CREATE PROCEDURE ps_smp_employee_bulletin_u(
    IN Id                          CHAR(36),
    IN PeriodId                    CHAR(36),
    IN EmployeeId                  CHAR(36),
    IN StartDate                   DATETIME,
    IN EndDate                     DATETIME,
    IN IsValidated                 TINYINT(1),
    IN IsEdited                    TINYINT(1),
    IN GrossSalary                 DECIMAL(18,3),
    IN TaxableGrossSalary          DECIMAL(18,3),
    IN FixSalary                   DECIMAL(18,3),
    IN BaseSalary                  DECIMAL(18,3),
    IN NetSalary                   DECIMAL(18,3),
    IN IncomeTax                   DECIMAL(18,3),
    IN TaxableNetSalary            DECIMAL(18,3),
    IN TotalDeductions             DECIMAL(18,3),
    IN SeniorityAmount             DECIMAL(18,3),
    IN TotalWageShare              DECIMAL(18,3),
    IN TotalEmployerContribution   DECIMAL(18,3),
    IN NumberOfDays                DECIMAL(18,3),
    IN ProfessionalAbatementFee    DECIMAL(18,3),
    IN Bonus                       DECIMAL(18,3),
    IN Indemnity                   DECIMAL(18,3),
    IN SocialOrganization          DECIMAL(18,3),
    IN HomeLoan                    DECIMAL(18,3),
    IN Advance                     DECIMAL(18,3),
    IN NumberOfHoursPerDay         DECIMAL(18,3),
    IN AdditionalHoursAmount       DECIMAL(18,3),
    IN AdditionalHoursNumber       DECIMAL(18,3),
    IN PaymentType                 INT,
    IN `Order`                     INT,
    IN Round                       DECIMAL(18,3),
    IN NumberOfHolidayPeerMounths  DECIMAL(18,3),
    IN Css                         DECIMAL(18,3),
    IN Etag                        CHAR(36),
    IN UnkownHolidays              DECIMAL(18,3),
    IN ContratTypeId               INT,
    IN CeilingFreshDeduction       DECIMAL(18,3),
    IN HolidaysNumber              DECIMAL(18,3),
    IN UnknownAbsence              DECIMAL(18,3),
    IN WorkedHolidays              DECIMAL(18,3),
    IN FamilyAllowanceDeduction    DECIMAL(18,3)
)
BEGIN
    UPDATE smp_employee_bulletin t SET
        t.PeriodId = PeriodId,
        t.EmployeeId = EmployeeId,
        t.StartDate = StartDate,
        t.EndDate = EndDate,
        t.IsValidated = IsValidated,
        t.IsEdited = IsEdited,
        t.GrossSalary = GrossSalary,
        t.TaxableGrossSalary = TaxableGrossSalary,
        t.FixSalary = FixSalary,
        t.BaseSalary = BaseSalary,
        t.NetSalary = NetSalary,
        t.IncomeTax = IncomeTax,
        t.TaxableNetSalary = TaxableNetSalary,
        t.TotalDeductions = TotalDeductions,
        t.SeniorityAmount = SeniorityAmount,
        t.TotalWageShare = TotalWageShare,
        t.TotalEmployerContribution = TotalEmployerContribution,
        t.NumberOfDays = NumberOfDays,
        t.ProfessionalAbatementFee = ProfessionalAbatementFee,
        t.Bonus = Bonus,
        t.Indemnity = Indemnity,
        t.SocialOrganization = SocialOrganization,
        t.HomeLoan = HomeLoan,
        t.Advance = Advance,
        t.NumberOfHoursPerDay = NumberOfHoursPerDay,
        t.AdditionalHoursAmount = AdditionalHoursAmount,
        t.AdditionalHoursNumber = AdditionalHoursNumber,
        t.PaymentType = PaymentType,
        t.`Order` = `Order`,
        t.Round = Round,
        t.NumberOfHolidayPeerMounths = NumberOfHolidayPeerMounths,
        t.Css = Css,
        t.Etag = Etag,
        t.UnkownHolidays = UnkownHolidays,
        t.ContratTypeId = ContratTypeId,
        t.CeilingFreshDeduction = CeilingFreshDeduction,
        t.HolidaysNumber = HolidaysNumber,
        t.UnknownAbsence = UnknownAbsence,
        t.WorkedHolidays = WorkedHolidays,
        t.FamilyAllowanceDeduction = FamilyAllowanceDeduction
    WHERE t.Id = Id;
END$$

-- Deletes a payslip with its own lines (leave days, overtime, CNSS, balance, payment, allowances,
-- social organisations): no foreign key cascades here. Loan refunds stay with their loans.
DROP PROCEDURE IF EXISTS ps_smp_employee_bulletin_d$$
CREATE PROCEDURE ps_smp_employee_bulletin_d(
    IN Id CHAR(36)
)
BEGIN
    DELETE h FROM smp_employee_bulletin_holiday h WHERE h.BulletinId = Id;
    DELETE a FROM smp_additional_hours a WHERE a.BulletinId = Id;
    DELETE c FROM smp_bulletin_cnss c WHERE c.BulletinId = Id;
    DELETE ab FROM smp_account_balance ab WHERE ab.BulletinId = Id;
    DELETE bp FROM smp_bulletin_payment bp WHERE bp.BulletinId = Id;
    DELETE ie FROM smp_setting_indemnity_bonus_employee ie WHERE ie.BulletinId = Id;
    DELETE se FROM smp_setting_social_organization_employee se WHERE se.BulletinId = Id;
    DELETE b FROM smp_employee_bulletin b WHERE b.Id = Id;
END$$

-- Payslips with employee, CNSS line, period, function, municipality and city, in the order
-- EmployeeBulletinRepository.GetAllAsync splits them (at each Id). `order` is the fortnight
-- number of fortnightly payslips (1 or 2), `type` the payment type.
DROP PROCEDURE IF EXISTS ps_smp_employee_bulletin_s$$
CREATE PROCEDURE ps_smp_employee_bulletin_s(
    IN bulletinId CHAR(36),
    IN exerciceId CHAR(36),
    IN periodId   CHAR(36),
    IN employeeId CHAR(36),
    IN `type`     INT,
    IN `order`    INT,
    IN validation TINYINT(1),
    IN tagId      CHAR(36)
)
BEGIN
    SELECT
        b.Id, b.PeriodId, b.EmployeeId, b.StartDate, b.EndDate, b.IsValidated, b.IsEdited, b.GrossSalary,
        b.TaxableGrossSalary, b.FixSalary, b.BaseSalary, b.NetSalary, b.IncomeTax, b.TaxableNetSalary,
        b.TotalDeductions, b.SeniorityAmount, b.TotalWageShare, b.TotalEmployerContribution, b.NumberOfDays,
        b.ProfessionalAbatementFee, b.Bonus, b.Indemnity, b.SocialOrganization, b.HomeLoan, b.Advance,
        b.NumberOfHoursPerDay, b.AdditionalHoursAmount, b.AdditionalHoursNumber, b.PaymentType, b.`Order`,
        b.Round, b.NumberOfHolidayPeerMounths, b.Css, b.Etag, b.UnkownHolidays, b.ContratTypeId,
        b.CeilingFreshDeduction, b.HolidaysNumber, b.UnknownAbsence, b.WorkedHolidays,
        b.FamilyAllowanceDeduction,
        e.Id, e.Number, e.FirstName, e.LastName, e.AdresseLine1, e.AdresseLine2, e.MunicipalityId, e.Zip,
        e.Phone, e.FunctionId, e.BirthDate, e.EntryDate, e.IssuedDate, e.ContratTypeId, e.Nationality, e.CIN,
        e.CNSS, e.PoliceNumber, e.CENumber, e.PPRNumber, e.SexeId, e.FamilySituationId, e.ChildrenNumber,
        e.DeductionsNumber, e.PaymentTypeId, e.IsTimetable, e.Seniority, e.Allowances, e.Email, e.Mobile, e.Fax,
        e.ProfessionalAbatementFee, e.DepartementId, e.CompanyId, e.TaxIdentifier, e.SettingProfileId,
        e.NetSalary, e.GrossSalary, e.BaseSalary, e.BankId, e.Agency, e.Account, e.Domicile, e.PaymentMethodId,
        e.PaymentDay, e.SituationId, e.PhotoUrl, e.ReleaseDate, e.Etag, e.NumberOfHolidayPeerMounths,
        e.RegimeId,
        c.Id, c.BulletinId, c.ShortTermSalaryBenefit, c.LongTermSalaryBenefit, c.ShortTermEmployeeBenefit,
        c.LongTermEmployeeBenefit, c.FamilyAllowances, c.ProfessionalTraining, c.SalaryWithOutCeiling, c.Ceiling,
        c.JobLostSalaryTax, c.JobLostEmployerTax, c.AmoSolidarity, c.AmoWage, c.AmoEmployer, c.NumberOfDays,
        b.IsValidated,
        p.Id, p.ExerciceId, p.Months, p.IsCurrent,
        (SELECT COUNT(*) FROM smp_employee_bulletin pb WHERE pb.PeriodId = p.Id) AS BulletinNumber,
        f.Id, f.Name, f.Description, f.CompanyId,
        m.Id, m.Code, m.Name, m.CityId,
        ci.Id, ci.Name
    FROM smp_employee_bulletin b
    INNER JOIN smp_employee e ON e.Id = b.EmployeeId
    LEFT JOIN smp_bulletin_cnss c ON c.BulletinId = b.Id
    LEFT JOIN smp_company_exercice_period p ON p.Id = b.PeriodId
    LEFT JOIN smp_company_exercice x ON x.Id = p.ExerciceId
    LEFT JOIN smp_function f ON f.Id = e.FunctionId
    LEFT JOIN smp_municipality m ON m.Id = e.MunicipalityId
    LEFT JOIN smp_city ci ON ci.Id = m.CityId
    WHERE (bulletinId IS NULL OR b.Id = bulletinId)
      AND (exerciceId IS NULL OR p.ExerciceId = exerciceId)
      AND (periodId IS NULL OR b.PeriodId = periodId)
      AND (employeeId IS NULL OR b.EmployeeId = employeeId)
      AND (`type` IS NULL OR b.PaymentType = `type`)
      AND (`order` IS NULL OR b.`Order` = `order`)
      AND (validation IS NULL OR b.IsValidated = validation)
      AND (tagId IS NULL OR EXISTS (SELECT 1 FROM smp_employee_sel_tag st
                                    WHERE st.EmployeeId = b.EmployeeId AND st.TagId = tagId))
    ORDER BY x.StartDate, p.Months, b.PaymentType, b.`Order`, e.LastName, e.FirstName, b.StartDate;
END$$

-- First, previous, next and last payslip of the same period, in the list's order (payment type,
-- fortnight, employee name); always one row, NULL (the empty Guid) where there is none.
DROP PROCEDURE IF EXISTS ps_smp_employee_bulletin_navigation$$
CREATE PROCEDURE ps_smp_employee_bulletin_navigation(
    IN bulletinId CHAR(36)
)
BEGIN
    WITH slips AS (
        SELECT b.Id,
               ROW_NUMBER() OVER (ORDER BY b.PaymentType, b.`Order`, e.LastName, e.FirstName, b.StartDate, b.Id) AS Pos
        FROM smp_employee_bulletin b
        INNER JOIN smp_employee e ON e.Id = b.EmployeeId
        WHERE b.PeriodId = (SELECT cur.PeriodId FROM smp_employee_bulletin cur WHERE cur.Id = bulletinId)
    ),
    current_slip AS (
        SELECT s.Pos FROM slips s WHERE s.Id = bulletinId
    )
    SELECT
        (SELECT s.Id FROM slips s ORDER BY s.Pos LIMIT 1) AS First,
        (SELECT s.Id FROM slips s, current_slip cs WHERE s.Pos = cs.Pos - 1) AS Previous,
        (SELECT s.Id FROM slips s, current_slip cs WHERE s.Pos = cs.Pos + 1) AS Next,
        (SELECT s.Id FROM slips s ORDER BY s.Pos DESC LIMIT 1) AS Last;
END$$

-- Validates (validate = 1) or reopens (validate = 0) one payslip.
DROP PROCEDURE IF EXISTS ps_smp_employee_bulletin_validate$$
CREATE PROCEDURE ps_smp_employee_bulletin_validate(
    IN bulletinId CHAR(36),
    IN validate   TINYINT(1)
)
BEGIN
    UPDATE smp_employee_bulletin b
    SET b.IsValidated = COALESCE(validate, 1)
    WHERE b.Id = bulletinId;
END$$

-- Marks payslips to be edited again. BulletinIds is the table-valued parameter GuidArray as the
-- SQL Server stand-in sends it: a JSON array of rows, [{"Id":"<guid>"}, ...].
DROP PROCEDURE IF EXISTS ps_smp_employee_bulletin_edit$$
CREATE PROCEDURE ps_smp_employee_bulletin_edit(
    IN BulletinIds LONGTEXT,
    IN Edit        TINYINT(1)
)
BEGIN
    UPDATE smp_employee_bulletin b
    SET b.IsEdited = COALESCE(Edit, 1)
    WHERE b.Id IN (SELECT j.Id
                   FROM JSON_TABLE(BulletinIds, '$[*]' COLUMNS (Id CHAR(36) PATH '$.Id')) AS j);
END$$

DELIMITER ;

-- ---------------------------------------------------------------------------------------------
-- Leave days of a payslip: smp_employee_bulletin_holiday (EmployeeBulletinHolidayRepository)
-- ---------------------------------------------------------------------------------------------
DROP TABLE IF EXISTS smp_employee_bulletin_holiday;
CREATE TABLE smp_employee_bulletin_holiday (
    Id          CHAR(36) NOT NULL,
    BulletinId  CHAR(36) NOT NULL,
    `Start`     DATETIME NOT NULL,
    `End`       DATETIME NOT NULL,
    TypeId      INT NULL,
    HolidayId   CHAR(36) NULL,
    RaisonId    INT NULL,
    PRIMARY KEY (Id),
    KEY ix_employee_bulletin_holiday_bulletinid (BulletinId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DELIMITER $$

DROP PROCEDURE IF EXISTS ps_smp_employee_bulletin_holiday_i$$
CREATE PROCEDURE ps_smp_employee_bulletin_holiday_i(
    IN Id          CHAR(36),
    IN BulletinId  CHAR(36),
    IN `Start`     DATETIME,
    IN `End`       DATETIME,
    IN TypeId      INT,
    IN HolidayId   CHAR(36),
    IN RaisonId    INT
)
BEGIN
    DECLARE v_Id CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_employee_bulletin_holiday (Id, BulletinId, `Start`, `End`, TypeId, HolidayId, RaisonId)
    VALUES (v_Id, BulletinId, `Start`, `End`, TypeId, HolidayId, RaisonId);
    SELECT v_Id AS Id;
END$$

DROP PROCEDURE IF EXISTS ps_smp_employee_bulletin_holiday_u$$
CREATE PROCEDURE ps_smp_employee_bulletin_holiday_u(
    IN Id          CHAR(36),
    IN BulletinId  CHAR(36),
    IN `Start`     DATETIME,
    IN `End`       DATETIME,
    IN TypeId      INT,
    IN HolidayId   CHAR(36),
    IN RaisonId    INT
)
BEGIN
    UPDATE smp_employee_bulletin_holiday t SET
        t.BulletinId = BulletinId,
        t.`Start` = `Start`,
        t.`End` = `End`,
        t.TypeId = TypeId,
        t.HolidayId = HolidayId,
        t.RaisonId = RaisonId
    WHERE t.Id = Id;
END$$

DROP PROCEDURE IF EXISTS ps_smp_employee_bulletin_holiday_d$$
CREATE PROCEDURE ps_smp_employee_bulletin_holiday_d(
    IN Id CHAR(36)
)
BEGIN
    DELETE FROM smp_employee_bulletin_holiday WHERE smp_employee_bulletin_holiday.Id = Id;
END$$

DROP PROCEDURE IF EXISTS ps_smp_employee_bulletin_holiday_s$$
CREATE PROCEDURE ps_smp_employee_bulletin_holiday_s(
    IN employeeId CHAR(36),
    IN bulletinId CHAR(36),
    IN exerciceId CHAR(36)
)
BEGIN
    SELECT h.Id, h.BulletinId, h.`Start`, h.`End`, h.TypeId, h.HolidayId, h.RaisonId
    FROM smp_employee_bulletin_holiday h
    INNER JOIN smp_employee_bulletin b ON b.Id = h.BulletinId
    LEFT JOIN smp_company_exercice_period p ON p.Id = b.PeriodId
    WHERE (employeeId IS NULL OR b.EmployeeId = employeeId)
      AND (bulletinId IS NULL OR h.BulletinId = bulletinId)
      AND (exerciceId IS NULL OR p.ExerciceId = exerciceId)
    ORDER BY h.`Start`;
END$$

DELIMITER ;

-- ---------------------------------------------------------------------------------------------
-- Overtime of a payslip: smp_additional_hours (AdditionalHoursRepository)
-- ---------------------------------------------------------------------------------------------
DROP TABLE IF EXISTS smp_additional_hours;
CREATE TABLE smp_additional_hours (
    Id          CHAR(36) NOT NULL,
    TypeId      CHAR(36) NOT NULL,
    `Date`      DATETIME NOT NULL,
    `Number`    DECIMAL(18,3) NOT NULL DEFAULT 0,
    BulletinId  CHAR(36) NOT NULL,
    PRIMARY KEY (Id),
    KEY ix_additional_hours_bulletinid (BulletinId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DELIMITER $$

DROP PROCEDURE IF EXISTS ps_smp_additional_hours_i$$
CREATE PROCEDURE ps_smp_additional_hours_i(
    IN Id          CHAR(36),
    IN TypeId      CHAR(36),
    IN `Date`      DATETIME,
    IN `Number`    DECIMAL(18,3),
    IN BulletinId  CHAR(36)
)
BEGIN
    DECLARE v_Id CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_additional_hours (Id, TypeId, `Date`, `Number`, BulletinId)
    VALUES (v_Id, TypeId, `Date`, `Number`, BulletinId);
    SELECT v_Id AS Id;
END$$

DROP PROCEDURE IF EXISTS ps_smp_additional_hours_u$$
CREATE PROCEDURE ps_smp_additional_hours_u(
    IN Id          CHAR(36),
    IN TypeId      CHAR(36),
    IN `Date`      DATETIME,
    IN `Number`    DECIMAL(18,3),
    IN BulletinId  CHAR(36)
)
BEGIN
    UPDATE smp_additional_hours t SET
        t.TypeId = TypeId,
        t.`Date` = `Date`,
        t.`Number` = `Number`,
        t.BulletinId = BulletinId
    WHERE t.Id = Id;
END$$

DROP PROCEDURE IF EXISTS ps_smp_additional_hours_d$$
CREATE PROCEDURE ps_smp_additional_hours_d(
    IN Id CHAR(36)
)
BEGIN
    DELETE FROM smp_additional_hours WHERE smp_additional_hours.Id = Id;
END$$

DROP PROCEDURE IF EXISTS ps_smp_additional_hours_s$$
CREATE PROCEDURE ps_smp_additional_hours_s(
    IN BulletinId CHAR(36),
    IN ExerciceId CHAR(36),
    IN EmployeeId CHAR(36)
)
BEGIN
    SELECT a.Id, a.TypeId, a.`Date`, a.`Number`, a.BulletinId
    FROM smp_additional_hours a
    INNER JOIN smp_employee_bulletin b ON b.Id = a.BulletinId
    LEFT JOIN smp_company_exercice_period p ON p.Id = b.PeriodId
    WHERE (BulletinId IS NULL OR a.BulletinId = BulletinId)
      AND (ExerciceId IS NULL OR p.ExerciceId = ExerciceId)
      AND (EmployeeId IS NULL OR b.EmployeeId = EmployeeId)
    ORDER BY a.`Date`;
END$$

DELIMITER ;

-- ---------------------------------------------------------------------------------------------
-- CNSS contributions of a payslip: smp_bulletin_cnss (BulletinCnssRepository)
-- ---------------------------------------------------------------------------------------------
DROP TABLE IF EXISTS smp_bulletin_cnss;
CREATE TABLE smp_bulletin_cnss (
    Id                        CHAR(36) NOT NULL,
    BulletinId                CHAR(36) NOT NULL,
    ShortTermSalaryBenefit    DECIMAL(18,3) NOT NULL DEFAULT 0,
    LongTermSalaryBenefit     DECIMAL(18,3) NOT NULL DEFAULT 0,
    ShortTermEmployeeBenefit  DECIMAL(18,3) NOT NULL DEFAULT 0,
    LongTermEmployeeBenefit   DECIMAL(18,3) NOT NULL DEFAULT 0,
    FamilyAllowances          DECIMAL(18,3) NOT NULL DEFAULT 0,
    ProfessionalTraining      DECIMAL(18,3) NOT NULL DEFAULT 0,
    SalaryWithOutCeiling      DECIMAL(18,3) NOT NULL DEFAULT 0,
    Ceiling                   DECIMAL(18,3) NOT NULL DEFAULT 0,
    JobLostSalaryTax          DECIMAL(18,3) NOT NULL DEFAULT 0,
    JobLostEmployerTax        DECIMAL(18,3) NOT NULL DEFAULT 0,
    AmoSolidarity             DECIMAL(18,3) NOT NULL DEFAULT 0,
    AmoWage                   DECIMAL(18,3) NOT NULL DEFAULT 0,
    AmoEmployer               DECIMAL(18,3) NOT NULL DEFAULT 0,
    NumberOfDays              DECIMAL(18,3) NOT NULL DEFAULT 0,
    PRIMARY KEY (Id),
    KEY ix_bulletin_cnss_bulletinid (BulletinId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DELIMITER $$

DROP PROCEDURE IF EXISTS ps_smp_bulletin_cnss_i$$
CREATE PROCEDURE ps_smp_bulletin_cnss_i(
    IN Id                        CHAR(36),
    IN BulletinId                CHAR(36),
    IN ShortTermSalaryBenefit    DECIMAL(18,3),
    IN LongTermSalaryBenefit     DECIMAL(18,3),
    IN ShortTermEmployeeBenefit  DECIMAL(18,3),
    IN LongTermEmployeeBenefit   DECIMAL(18,3),
    IN FamilyAllowances          DECIMAL(18,3),
    IN ProfessionalTraining      DECIMAL(18,3),
    IN SalaryWithOutCeiling      DECIMAL(18,3),
    IN Ceiling                   DECIMAL(18,3),
    IN JobLostSalaryTax          DECIMAL(18,3),
    IN JobLostEmployerTax        DECIMAL(18,3),
    IN AmoSolidarity             DECIMAL(18,3),
    IN AmoWage                   DECIMAL(18,3),
    IN AmoEmployer               DECIMAL(18,3),
    IN NumberOfDays              DECIMAL(18,3)
)
BEGIN
    DECLARE v_Id CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_bulletin_cnss (Id, BulletinId, ShortTermSalaryBenefit, LongTermSalaryBenefit, ShortTermEmployeeBenefit, LongTermEmployeeBenefit, FamilyAllowances, ProfessionalTraining, SalaryWithOutCeiling, Ceiling, JobLostSalaryTax, JobLostEmployerTax, AmoSolidarity, AmoWage, AmoEmployer, NumberOfDays)
    VALUES (v_Id, BulletinId, ShortTermSalaryBenefit, LongTermSalaryBenefit, ShortTermEmployeeBenefit, LongTermEmployeeBenefit, FamilyAllowances, ProfessionalTraining, SalaryWithOutCeiling, Ceiling, JobLostSalaryTax, JobLostEmployerTax, AmoSolidarity, AmoWage, AmoEmployer, NumberOfDays);
    SELECT v_Id AS Id;
END$$

DROP PROCEDURE IF EXISTS ps_smp_bulletin_cnss_u$$
CREATE PROCEDURE ps_smp_bulletin_cnss_u(
    IN Id                        CHAR(36),
    IN BulletinId                CHAR(36),
    IN ShortTermSalaryBenefit    DECIMAL(18,3),
    IN LongTermSalaryBenefit     DECIMAL(18,3),
    IN ShortTermEmployeeBenefit  DECIMAL(18,3),
    IN LongTermEmployeeBenefit   DECIMAL(18,3),
    IN FamilyAllowances          DECIMAL(18,3),
    IN ProfessionalTraining      DECIMAL(18,3),
    IN SalaryWithOutCeiling      DECIMAL(18,3),
    IN Ceiling                   DECIMAL(18,3),
    IN JobLostSalaryTax          DECIMAL(18,3),
    IN JobLostEmployerTax        DECIMAL(18,3),
    IN AmoSolidarity             DECIMAL(18,3),
    IN AmoWage                   DECIMAL(18,3),
    IN AmoEmployer               DECIMAL(18,3),
    IN NumberOfDays              DECIMAL(18,3)
)
BEGIN
    UPDATE smp_bulletin_cnss t SET
        t.BulletinId = BulletinId,
        t.ShortTermSalaryBenefit = ShortTermSalaryBenefit,
        t.LongTermSalaryBenefit = LongTermSalaryBenefit,
        t.ShortTermEmployeeBenefit = ShortTermEmployeeBenefit,
        t.LongTermEmployeeBenefit = LongTermEmployeeBenefit,
        t.FamilyAllowances = FamilyAllowances,
        t.ProfessionalTraining = ProfessionalTraining,
        t.SalaryWithOutCeiling = SalaryWithOutCeiling,
        t.Ceiling = Ceiling,
        t.JobLostSalaryTax = JobLostSalaryTax,
        t.JobLostEmployerTax = JobLostEmployerTax,
        t.AmoSolidarity = AmoSolidarity,
        t.AmoWage = AmoWage,
        t.AmoEmployer = AmoEmployer,
        t.NumberOfDays = NumberOfDays
    WHERE t.Id = Id;
END$$

DROP PROCEDURE IF EXISTS ps_smp_bulletin_cnss_d$$
CREATE PROCEDURE ps_smp_bulletin_cnss_d(
    IN Id CHAR(36)
)
BEGIN
    DELETE FROM smp_bulletin_cnss WHERE smp_bulletin_cnss.Id = Id;
END$$

-- Monthly CNSS state: one line per payslip of the period, then its employee.
DROP PROCEDURE IF EXISTS ps_smp_bulletin_cnss_s$$
CREATE PROCEDURE ps_smp_bulletin_cnss_s(
    IN PeriodId CHAR(36)
)
BEGIN
    SELECT
        c.Id, c.BulletinId, c.ShortTermSalaryBenefit, c.LongTermSalaryBenefit, c.ShortTermEmployeeBenefit,
        c.LongTermEmployeeBenefit, c.FamilyAllowances, c.ProfessionalTraining, c.SalaryWithOutCeiling, c.Ceiling,
        c.JobLostSalaryTax, c.JobLostEmployerTax, c.AmoSolidarity, c.AmoWage, c.AmoEmployer, c.NumberOfDays,
        b.IsValidated,
        e.Id, e.Number, e.FirstName, e.LastName, e.AdresseLine1, e.AdresseLine2, e.MunicipalityId, e.Zip,
        e.Phone, e.FunctionId, e.BirthDate, e.EntryDate, e.IssuedDate, e.ContratTypeId, e.Nationality, e.CIN,
        e.CNSS, e.PoliceNumber, e.CENumber, e.PPRNumber, e.SexeId, e.FamilySituationId, e.ChildrenNumber,
        e.DeductionsNumber, e.PaymentTypeId, e.IsTimetable, e.Seniority, e.Allowances, e.Email, e.Mobile, e.Fax,
        e.ProfessionalAbatementFee, e.DepartementId, e.CompanyId, e.TaxIdentifier, e.SettingProfileId,
        e.NetSalary, e.GrossSalary, e.BaseSalary, e.BankId, e.Agency, e.Account, e.Domicile, e.PaymentMethodId,
        e.PaymentDay, e.SituationId, e.PhotoUrl, e.ReleaseDate, e.Etag, e.NumberOfHolidayPeerMounths, e.RegimeId
    FROM smp_bulletin_cnss c
    INNER JOIN smp_employee_bulletin b ON b.Id = c.BulletinId
    INNER JOIN smp_employee e ON e.Id = b.EmployeeId
    WHERE PeriodId IS NULL OR b.PeriodId = PeriodId
    ORDER BY e.LastName, e.FirstName, b.StartDate;
END$$

-- Annual CNSS state: the same lines for every period of the exercise.
DROP PROCEDURE IF EXISTS ps_smp_annual_bulletin_cnss_s$$
CREATE PROCEDURE ps_smp_annual_bulletin_cnss_s(
    IN ExerciceId CHAR(36)
)
BEGIN
    SELECT
        c.Id, c.BulletinId, c.ShortTermSalaryBenefit, c.LongTermSalaryBenefit, c.ShortTermEmployeeBenefit,
        c.LongTermEmployeeBenefit, c.FamilyAllowances, c.ProfessionalTraining, c.SalaryWithOutCeiling, c.Ceiling,
        c.JobLostSalaryTax, c.JobLostEmployerTax, c.AmoSolidarity, c.AmoWage, c.AmoEmployer, c.NumberOfDays,
        b.IsValidated,
        e.Id, e.Number, e.FirstName, e.LastName, e.AdresseLine1, e.AdresseLine2, e.MunicipalityId, e.Zip,
        e.Phone, e.FunctionId, e.BirthDate, e.EntryDate, e.IssuedDate, e.ContratTypeId, e.Nationality, e.CIN,
        e.CNSS, e.PoliceNumber, e.CENumber, e.PPRNumber, e.SexeId, e.FamilySituationId, e.ChildrenNumber,
        e.DeductionsNumber, e.PaymentTypeId, e.IsTimetable, e.Seniority, e.Allowances, e.Email, e.Mobile, e.Fax,
        e.ProfessionalAbatementFee, e.DepartementId, e.CompanyId, e.TaxIdentifier, e.SettingProfileId,
        e.NetSalary, e.GrossSalary, e.BaseSalary, e.BankId, e.Agency, e.Account, e.Domicile, e.PaymentMethodId,
        e.PaymentDay, e.SituationId, e.PhotoUrl, e.ReleaseDate, e.Etag, e.NumberOfHolidayPeerMounths, e.RegimeId
    FROM smp_bulletin_cnss c
    INNER JOIN smp_employee_bulletin b ON b.Id = c.BulletinId
    INNER JOIN smp_company_exercice_period p ON p.Id = b.PeriodId
    INNER JOIN smp_employee e ON e.Id = b.EmployeeId
    WHERE ExerciceId IS NULL OR p.ExerciceId = ExerciceId
    ORDER BY p.Months, e.LastName, e.FirstName, b.StartDate;
END$$

DELIMITER ;

-- ---------------------------------------------------------------------------------------------
-- End-of-contract balance of a payslip: smp_account_balance (AccountBalanceRepository)
-- ---------------------------------------------------------------------------------------------
DROP TABLE IF EXISTS smp_account_balance;
CREATE TABLE smp_account_balance (
    Id               CHAR(36) NOT NULL,
    BulletinId       CHAR(36) NOT NULL,
    EndDate          DATETIME NOT NULL,
    IsFired          TINYINT(1) NOT NULL DEFAULT 0,
    IsHard           TINYINT(1) NOT NULL DEFAULT 0,
    IsAmicably       TINYINT(1) NOT NULL DEFAULT 0,
    NoticeMounths    DECIMAL(18,3) NOT NULL DEFAULT 0,
    NoticeDays       DECIMAL(18,3) NOT NULL DEFAULT 0,
    IndemnityAmount  DECIMAL(18,3) NOT NULL DEFAULT 0,
    DamageAmount     DECIMAL(18,3) NOT NULL DEFAULT 0,
    HolidaysAmount   DECIMAL(18,3) NOT NULL DEFAULT 0,
    NoticeAmount     DECIMAL(18,3) NOT NULL DEFAULT 0,
    Salary           DECIMAL(18,3) NOT NULL DEFAULT 0,
    PRIMARY KEY (Id),
    KEY ix_account_balance_bulletinid (BulletinId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DELIMITER $$

DROP PROCEDURE IF EXISTS ps_smp_account_balance_i$$
CREATE PROCEDURE ps_smp_account_balance_i(
    IN Id               CHAR(36),
    IN BulletinId       CHAR(36),
    IN EndDate          DATETIME,
    IN IsFired          TINYINT(1),
    IN IsHard           TINYINT(1),
    IN IsAmicably       TINYINT(1),
    IN NoticeMounths    DECIMAL(18,3),
    IN NoticeDays       DECIMAL(18,3),
    IN IndemnityAmount  DECIMAL(18,3),
    IN DamageAmount     DECIMAL(18,3),
    IN HolidaysAmount   DECIMAL(18,3),
    IN NoticeAmount     DECIMAL(18,3),
    IN Salary           DECIMAL(18,3)
)
BEGIN
    DECLARE v_Id CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_account_balance (Id, BulletinId, EndDate, IsFired, IsHard, IsAmicably, NoticeMounths, NoticeDays, IndemnityAmount, DamageAmount, HolidaysAmount, NoticeAmount, Salary)
    VALUES (v_Id, BulletinId, EndDate, IsFired, IsHard, IsAmicably, NoticeMounths, NoticeDays, IndemnityAmount, DamageAmount, HolidaysAmount, NoticeAmount, Salary);
    SELECT v_Id AS Id;
END$$

DROP PROCEDURE IF EXISTS ps_smp_account_balance_u$$
CREATE PROCEDURE ps_smp_account_balance_u(
    IN Id               CHAR(36),
    IN BulletinId       CHAR(36),
    IN EndDate          DATETIME,
    IN IsFired          TINYINT(1),
    IN IsHard           TINYINT(1),
    IN IsAmicably       TINYINT(1),
    IN NoticeMounths    DECIMAL(18,3),
    IN NoticeDays       DECIMAL(18,3),
    IN IndemnityAmount  DECIMAL(18,3),
    IN DamageAmount     DECIMAL(18,3),
    IN HolidaysAmount   DECIMAL(18,3),
    IN NoticeAmount     DECIMAL(18,3),
    IN Salary           DECIMAL(18,3)
)
BEGIN
    UPDATE smp_account_balance t SET
        t.BulletinId = BulletinId,
        t.EndDate = EndDate,
        t.IsFired = IsFired,
        t.IsHard = IsHard,
        t.IsAmicably = IsAmicably,
        t.NoticeMounths = NoticeMounths,
        t.NoticeDays = NoticeDays,
        t.IndemnityAmount = IndemnityAmount,
        t.DamageAmount = DamageAmount,
        t.HolidaysAmount = HolidaysAmount,
        t.NoticeAmount = NoticeAmount,
        t.Salary = Salary
    WHERE t.Id = Id;
END$$

DROP PROCEDURE IF EXISTS ps_smp_account_balance_d$$
CREATE PROCEDURE ps_smp_account_balance_d(
    IN Id CHAR(36)
)
BEGIN
    DELETE FROM smp_account_balance WHERE smp_account_balance.Id = Id;
END$$

DROP PROCEDURE IF EXISTS ps_smp_account_balance_s$$
CREATE PROCEDURE ps_smp_account_balance_s(
    IN BulletinId CHAR(36)
)
BEGIN
    SELECT ab.Id, ab.BulletinId, ab.EndDate, ab.IsFired, ab.IsHard, ab.IsAmicably, ab.NoticeMounths, ab.NoticeDays,
           ab.IndemnityAmount, ab.DamageAmount, ab.HolidaysAmount, ab.NoticeAmount, ab.Salary
    FROM smp_account_balance ab
    WHERE BulletinId IS NULL OR ab.BulletinId = BulletinId;
END$$

DELIMITER ;

-- ---------------------------------------------------------------------------------------------
-- Payment of a payslip: smp_bulletin_payment (BulletinPaymentRepository)
-- ---------------------------------------------------------------------------------------------
DROP TABLE IF EXISTS smp_bulletin_payment;
CREATE TABLE smp_bulletin_payment (
    Id               CHAR(36) NOT NULL,
    BulletinId       CHAR(36) NOT NULL,
    BankId           CHAR(36) NOT NULL,
    PaymentMethodId  CHAR(36) NOT NULL,
    Agency           VARCHAR(255) NULL,
    Account          VARCHAR(255) NULL,
    Amount           DECIMAL(18,3) NOT NULL DEFAULT 0,
    `Date`           DATETIME NOT NULL,
    PRIMARY KEY (Id),
    KEY ix_bulletin_payment_bulletinid (BulletinId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DELIMITER $$

DROP PROCEDURE IF EXISTS ps_smp_bulletin_payment_i$$
CREATE PROCEDURE ps_smp_bulletin_payment_i(
    IN Id               CHAR(36),
    IN BulletinId       CHAR(36),
    IN BankId           CHAR(36),
    IN PaymentMethodId  CHAR(36),
    IN Agency           VARCHAR(255),
    IN Account          VARCHAR(255),
    IN Amount           DECIMAL(18,3),
    IN `Date`           DATETIME
)
BEGIN
    DECLARE v_Id CHAR(36) DEFAULT IF(Id IS NULL OR Id = '00000000-0000-0000-0000-000000000000', UUID(), Id);
    INSERT INTO smp_bulletin_payment (Id, BulletinId, BankId, PaymentMethodId, Agency, Account, Amount, `Date`)
    VALUES (v_Id, BulletinId, BankId, PaymentMethodId, Agency, Account, Amount, `Date`);
    SELECT v_Id AS Id;
END$$

DROP PROCEDURE IF EXISTS ps_smp_bulletin_payment_u$$
CREATE PROCEDURE ps_smp_bulletin_payment_u(
    IN Id               CHAR(36),
    IN BulletinId       CHAR(36),
    IN BankId           CHAR(36),
    IN PaymentMethodId  CHAR(36),
    IN Agency           VARCHAR(255),
    IN Account          VARCHAR(255),
    IN Amount           DECIMAL(18,3),
    IN `Date`           DATETIME
)
BEGIN
    UPDATE smp_bulletin_payment t SET
        t.BulletinId = BulletinId,
        t.BankId = BankId,
        t.PaymentMethodId = PaymentMethodId,
        t.Agency = Agency,
        t.Account = Account,
        t.Amount = Amount,
        t.`Date` = `Date`
    WHERE t.Id = Id;
END$$

DROP PROCEDURE IF EXISTS ps_smp_bulletin_payment_d$$
CREATE PROCEDURE ps_smp_bulletin_payment_d(
    IN Id CHAR(36)
)
BEGIN
    DELETE FROM smp_bulletin_payment WHERE smp_bulletin_payment.Id = Id;
END$$

-- Payment state: one line per payslip, then its employee, bank and payment method. A payslip
-- with no saved payment is paid its net salary by the employee's own method and bank account;
-- its line has the empty Guid as Id. MethodId filters on the payment method, PaymentTypeId on
-- the payslip's payment type, Order on its fortnight. The lines go through a temporary table so
-- that their ids stay CHAR(36) columns (read back as Guid) whichever way the rows are sorted.
DROP PROCEDURE IF EXISTS ps_smp_bulletin_payment_s$$
CREATE PROCEDURE ps_smp_bulletin_payment_s(
    IN PeriodId      CHAR(36),
    IN MethodId      CHAR(36),
    IN PaymentTypeId INT,
    IN `Order`       INT
)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS tmp_bulletin_payment;
    CREATE TEMPORARY TABLE tmp_bulletin_payment (
        Id              CHAR(36) NOT NULL,
        BulletinId      CHAR(36) NOT NULL,
        BankId          CHAR(36) NULL,
        PaymentMethodId CHAR(36) NULL,
        Agency          VARCHAR(255) NULL,
        Account         VARCHAR(255) NULL,
        Amount          DECIMAL(18,3) NOT NULL,
        `Date`          DATETIME NULL,
        EmployeeId      CHAR(36) NOT NULL,
        StartDate       DATETIME NULL
    ) DEFAULT CHARSET=utf8mb4;

    INSERT INTO tmp_bulletin_payment
        (Id, BulletinId, BankId, PaymentMethodId, Agency, Account, Amount, `Date`, EmployeeId, StartDate)
    SELECT
        COALESCE(bp.Id, '00000000-0000-0000-0000-000000000000'),
        b.Id,
        COALESCE(bp.BankId, e.BankId),
        COALESCE(bp.PaymentMethodId, e.PaymentMethodId),
        COALESCE(bp.Agency, e.Agency),
        COALESCE(bp.Account, e.Account),
        COALESCE(bp.Amount, b.NetSalary),
        COALESCE(bp.`Date`, b.EndDate),
        b.EmployeeId,
        b.StartDate
    FROM smp_employee_bulletin b
    INNER JOIN smp_employee e ON e.Id = b.EmployeeId
    LEFT JOIN smp_bulletin_payment bp ON bp.BulletinId = b.Id
    WHERE (PeriodId IS NULL OR b.PeriodId = PeriodId)
      AND (MethodId IS NULL OR COALESCE(bp.PaymentMethodId, e.PaymentMethodId) = MethodId)
      AND (PaymentTypeId IS NULL OR b.PaymentType = PaymentTypeId)
      AND (`Order` IS NULL OR b.`Order` = `Order`);

    SELECT
        t.Id, t.BulletinId, t.BankId, t.PaymentMethodId, t.Agency, t.Account, t.Amount, t.`Date`,
        e.Id, e.Number, e.FirstName, e.LastName, e.AdresseLine1, e.AdresseLine2, e.MunicipalityId, e.Zip,
        e.Phone, e.FunctionId, e.BirthDate, e.EntryDate, e.IssuedDate, e.ContratTypeId, e.Nationality, e.CIN,
        e.CNSS, e.PoliceNumber, e.CENumber, e.PPRNumber, e.SexeId, e.FamilySituationId, e.ChildrenNumber,
        e.DeductionsNumber, e.PaymentTypeId, e.IsTimetable, e.Seniority, e.Allowances, e.Email, e.Mobile, e.Fax,
        e.ProfessionalAbatementFee, e.DepartementId, e.CompanyId, e.TaxIdentifier, e.SettingProfileId,
        e.NetSalary, e.GrossSalary, e.BaseSalary, e.BankId, e.Agency, e.Account, e.Domicile, e.PaymentMethodId,
        e.PaymentDay, e.SituationId, e.PhotoUrl, e.ReleaseDate, e.Etag, e.NumberOfHolidayPeerMounths,
        e.RegimeId,
        bk.Id, bk.Alias, bk.Name,
        pm.Id, pm.Name
    FROM tmp_bulletin_payment t
    INNER JOIN smp_employee e ON e.Id = t.EmployeeId
    LEFT JOIN smp_ban bk ON bk.Id = t.BankId
    LEFT JOIN smp_payment_method pm ON pm.Id = t.PaymentMethodId
    ORDER BY e.LastName, e.FirstName, t.StartDate;

    DROP TEMPORARY TABLE IF EXISTS tmp_bulletin_payment;
END$$

DELIMITER ;


-- ---------------------------------------------------------------------------------------------
-- Annual statements (EmployeeBulletinRepository, SettingIndemnityBonusEmployeeRepository,
-- SettingSocialOrganizationEmployeeRepository)
-- Filters: exercise, period, employee; `months` keeps the months before that month (the
-- payslip screen adds the current month itself); a null filter is no filter.
-- ---------------------------------------------------------------------------------------------

DELIMITER $$

-- One cumulated payslip per employee, then its cumulated CNSS line, the employee and the
-- municipality (GetAnnualByEmployeeAsync splits them in that order). Id, PeriodId and Etag
-- are those of the employee's last payslip, the CNSS Id that of its last CNSS line.
DROP PROCEDURE IF EXISTS ps_smp_annual_employee_bulletin_s$$
CREATE PROCEDURE ps_smp_annual_employee_bulletin_s(
    IN employeeId    CHAR(36),
    IN months        INT,
    IN exerciceId    CHAR(36),
    IN contractId    INT,
    IN periodId      CHAR(36),
    IN departementId CHAR(36),
    IN tagId         CHAR(36)
)
BEGIN
    SELECT
        lb.Id, lb.PeriodId, a.EmployeeId, a.StartDate, a.EndDate, a.IsValidated, a.IsEdited,
        a.GrossSalary, a.TaxableGrossSalary, a.FixSalary, a.BaseSalary, a.NetSalary, a.IncomeTax, a.TaxableNetSalary,
        a.TotalDeductions, a.SeniorityAmount, a.TotalWageShare, a.TotalEmployerContribution, a.NumberOfDays,
        a.ProfessionalAbatementFee, a.Bonus, a.Indemnity, a.SocialOrganization, a.HomeLoan, a.Advance,
        a.NumberOfHoursPerDay, a.AdditionalHoursAmount, a.AdditionalHoursNumber, a.PaymentType, a.`Order`, a.Round,
        a.NumberOfHolidayPeerMounths, a.Css, lb.Etag, a.UnkownHolidays, a.ContratTypeId, a.CeilingFreshDeduction,
        a.HolidaysNumber, a.UnknownAbsence, a.WorkedHolidays, a.FamilyAllowanceDeduction,
        lc.Id, lc.BulletinId, a.ShortTermSalaryBenefit, a.LongTermSalaryBenefit,
        a.ShortTermEmployeeBenefit, a.LongTermEmployeeBenefit, a.FamilyAllowances, a.ProfessionalTraining,
        a.SalaryWithOutCeiling, a.Ceiling, a.JobLostSalaryTax, a.JobLostEmployerTax, a.AmoSolidarity, a.AmoWage,
        a.AmoEmployer, a.CnssNumberOfDays AS NumberOfDays, a.IsValidated,
        e.Id, e.Number, e.FirstName, e.LastName, e.AdresseLine1, e.AdresseLine2, e.MunicipalityId, e.Zip,
        e.Phone, e.FunctionId, e.BirthDate, e.EntryDate, e.IssuedDate, e.ContratTypeId, e.Nationality, e.CIN,
        e.CNSS, e.PoliceNumber, e.CENumber, e.PPRNumber, e.SexeId, e.FamilySituationId, e.ChildrenNumber,
        e.DeductionsNumber, e.PaymentTypeId, e.IsTimetable, e.Seniority, e.Allowances, e.Email, e.Mobile, e.Fax,
        e.ProfessionalAbatementFee, e.DepartementId, e.CompanyId, e.TaxIdentifier, e.SettingProfileId,
        e.NetSalary, e.GrossSalary, e.BaseSalary, e.BankId, e.Agency, e.Account, e.Domicile, e.PaymentMethodId,
        e.PaymentDay, e.SituationId, e.PhotoUrl, e.ReleaseDate, e.Etag, e.NumberOfHolidayPeerMounths,
        e.RegimeId,
        m.Id, m.Code, m.Name, m.CityId
    FROM (
        SELECT
            b.EmployeeId,
            SUBSTRING_INDEX(GROUP_CONCAT(b.Id ORDER BY p.Months DESC, b.StartDate DESC), ',', 1) AS LastBulletinId,
            SUBSTRING_INDEX(GROUP_CONCAT(c.Id ORDER BY p.Months DESC, b.StartDate DESC), ',', 1) AS LastCnssId,
            MIN(b.StartDate) AS StartDate, MAX(b.EndDate) AS EndDate,
            MIN(b.IsValidated) AS IsValidated, MAX(b.IsEdited) AS IsEdited,
            SUM(b.GrossSalary) AS GrossSalary, SUM(b.TaxableGrossSalary) AS TaxableGrossSalary,
            MAX(b.FixSalary) AS FixSalary, SUM(b.BaseSalary) AS BaseSalary, SUM(b.NetSalary) AS NetSalary,
            SUM(b.IncomeTax) AS IncomeTax, SUM(b.TaxableNetSalary) AS TaxableNetSalary,
            SUM(b.TotalDeductions) AS TotalDeductions, SUM(b.SeniorityAmount) AS SeniorityAmount,
            SUM(b.TotalWageShare) AS TotalWageShare, SUM(b.TotalEmployerContribution) AS TotalEmployerContribution,
            SUM(b.NumberOfDays) AS NumberOfDays, SUM(b.ProfessionalAbatementFee) AS ProfessionalAbatementFee,
            SUM(b.Bonus) AS Bonus, SUM(b.Indemnity) AS Indemnity, SUM(b.SocialOrganization) AS SocialOrganization,
            SUM(b.HomeLoan) AS HomeLoan, SUM(b.Advance) AS Advance, MAX(b.NumberOfHoursPerDay) AS NumberOfHoursPerDay,
            SUM(b.AdditionalHoursAmount) AS AdditionalHoursAmount, SUM(b.AdditionalHoursNumber) AS AdditionalHoursNumber,
            MAX(b.PaymentType) AS PaymentType, MAX(b.`Order`) AS `Order`, SUM(b.Round) AS Round,
            SUM(b.NumberOfHolidayPeerMounths) AS NumberOfHolidayPeerMounths, SUM(b.Css) AS Css,
            SUM(b.UnkownHolidays) AS UnkownHolidays, MAX(b.ContratTypeId) AS ContratTypeId,
            SUM(b.CeilingFreshDeduction) AS CeilingFreshDeduction, SUM(b.HolidaysNumber) AS HolidaysNumber,
            SUM(b.UnknownAbsence) AS UnknownAbsence, SUM(b.WorkedHolidays) AS WorkedHolidays,
            SUM(b.FamilyAllowanceDeduction) AS FamilyAllowanceDeduction,
            COALESCE(SUM(c.ShortTermSalaryBenefit), 0) AS ShortTermSalaryBenefit,
            COALESCE(SUM(c.LongTermSalaryBenefit), 0) AS LongTermSalaryBenefit,
            COALESCE(SUM(c.ShortTermEmployeeBenefit), 0) AS ShortTermEmployeeBenefit,
            COALESCE(SUM(c.LongTermEmployeeBenefit), 0) AS LongTermEmployeeBenefit,
            COALESCE(SUM(c.FamilyAllowances), 0) AS FamilyAllowances,
            COALESCE(SUM(c.ProfessionalTraining), 0) AS ProfessionalTraining,
            COALESCE(SUM(c.SalaryWithOutCeiling), 0) AS SalaryWithOutCeiling,
            COALESCE(SUM(c.Ceiling), 0) AS Ceiling,
            COALESCE(SUM(c.JobLostSalaryTax), 0) AS JobLostSalaryTax,
            COALESCE(SUM(c.JobLostEmployerTax), 0) AS JobLostEmployerTax,
            COALESCE(SUM(c.AmoSolidarity), 0) AS AmoSolidarity,
            COALESCE(SUM(c.AmoWage), 0) AS AmoWage,
            COALESCE(SUM(c.AmoEmployer), 0) AS AmoEmployer,
            COALESCE(SUM(c.NumberOfDays), 0) AS CnssNumberOfDays
        FROM smp_employee_bulletin b
        INNER JOIN smp_company_exercice_period p ON p.Id = b.PeriodId
        LEFT JOIN smp_bulletin_cnss c ON c.BulletinId = b.Id
        WHERE (employeeId IS NULL OR b.EmployeeId = employeeId)
          AND (exerciceId IS NULL OR p.ExerciceId = exerciceId)
          AND (periodId IS NULL OR b.PeriodId = periodId)
          AND (months IS NULL OR p.Months < months)
        GROUP BY b.EmployeeId
    ) a
    INNER JOIN smp_employee_bulletin lb ON lb.Id = a.LastBulletinId
    LEFT JOIN smp_bulletin_cnss lc ON lc.Id = a.LastCnssId
    INNER JOIN smp_employee e ON e.Id = a.EmployeeId
    LEFT JOIN smp_municipality m ON m.Id = e.MunicipalityId
    WHERE (contractId IS NULL OR e.ContratTypeId = contractId)
      AND (departementId IS NULL OR e.DepartementId = departementId)
      AND (tagId IS NULL OR EXISTS (SELECT 1 FROM smp_employee_sel_tag st
                                    WHERE st.EmployeeId = e.Id AND st.TagId = tagId))
    ORDER BY e.LastName, e.FirstName;
END$$

-- Income tax state: one line per employee with the identity the declaration needs and the
-- year's (or the period's) payslip totals.
DROP PROCEDURE IF EXISTS ps_income_tax_state_s$$
CREATE PROCEDURE ps_income_tax_state_s(
    IN employeeId CHAR(36),
    IN exerciceId CHAR(36),
    IN contractId INT,
    IN periodId   CHAR(36)
)
BEGIN
    SELECT
        e.Number, e.FirstName, e.LastName, e.EntryDate, e.BirthDate, e.AdresseLine1, e.AdresseLine2,
        e.MunicipalityId, e.ContratTypeId, e.CIN, e.CNSS, e.CENumber, e.PPRNumber, e.TaxIdentifier,
        e.FamilySituationId, e.ProfessionalAbatementFee AS ProfessionalAbatementFeeRate,
        a.ProfessionalAbatementFee, e.DeductionsNumber, e.Seniority, e.ReleaseDate, e.RegimeId,
        m.Code AS MunicipalityCode, lb.Id AS BulletinId, a.EmployeeId,
        a.NetSalary, a.GrossSalary, a.IncomeTax, a.TaxableNetSalary, a.TotalWageShare, a.Indemnity, a.Bonus,
        a.NumberOfDays, a.HomeLoan, a.SocialOrganization, a.AdditionalHoursNumber, a.AdditionalHoursAmount,
        a.BaseSalary, a.NumberOfHoursPerDay, a.TaxableGrossSalary, a.Round, a.Css, a.CnssNumberOfDays,
        f.Name AS FunctionName
    FROM (
        SELECT
            b.EmployeeId,
            SUBSTRING_INDEX(GROUP_CONCAT(b.Id ORDER BY p.Months DESC, b.StartDate DESC), ',', 1) AS LastBulletinId,
            SUM(b.ProfessionalAbatementFee) AS ProfessionalAbatementFee,
            SUM(b.NetSalary) AS NetSalary, SUM(b.GrossSalary) AS GrossSalary, SUM(b.IncomeTax) AS IncomeTax,
            SUM(b.TaxableNetSalary) AS TaxableNetSalary, SUM(b.TotalWageShare) AS TotalWageShare,
            SUM(b.Indemnity) AS Indemnity, SUM(b.Bonus) AS Bonus, SUM(b.NumberOfDays) AS NumberOfDays,
            SUM(b.HomeLoan) AS HomeLoan, SUM(b.SocialOrganization) AS SocialOrganization,
            SUM(b.AdditionalHoursNumber) AS AdditionalHoursNumber, SUM(b.AdditionalHoursAmount) AS AdditionalHoursAmount,
            SUM(b.BaseSalary) AS BaseSalary, MAX(b.NumberOfHoursPerDay) AS NumberOfHoursPerDay,
            SUM(b.TaxableGrossSalary) AS TaxableGrossSalary, SUM(b.Round) AS Round, SUM(b.Css) AS Css,
            COALESCE(SUM(c.NumberOfDays), 0) AS CnssNumberOfDays
        FROM smp_employee_bulletin b
        INNER JOIN smp_company_exercice_period p ON p.Id = b.PeriodId
        LEFT JOIN smp_bulletin_cnss c ON c.BulletinId = b.Id
        WHERE (employeeId IS NULL OR b.EmployeeId = employeeId)
          AND (exerciceId IS NULL OR p.ExerciceId = exerciceId)
          AND (periodId IS NULL OR b.PeriodId = periodId)
        GROUP BY b.EmployeeId
    ) a
    INNER JOIN smp_employee_bulletin lb ON lb.Id = a.LastBulletinId
    INNER JOIN smp_employee e ON e.Id = a.EmployeeId
    LEFT JOIN smp_municipality m ON m.Id = e.MunicipalityId
    LEFT JOIN smp_function f ON f.Id = e.FunctionId
    WHERE contractId IS NULL OR e.ContratTypeId = contractId
    ORDER BY e.LastName, e.FirstName;
END$$

-- Exempt allowances of the year: the allowances not subject to income tax, per employee and
-- allowance, with the allowance's EDI code.
DROP PROCEDURE IF EXISTS ps_smp_annual_employee_exempt_s$$
CREATE PROCEDURE ps_smp_annual_employee_exempt_s(
    IN employeeId CHAR(36),
    IN exerciceId CHAR(36)
)
BEGIN
    SELECT b.EmployeeId, ie.IndemnityBonusId, ib.CodeEdi, SUM(ie.`Value`) AS Amount
    FROM smp_setting_indemnity_bonus_employee ie
    INNER JOIN smp_setting_indemnity_bonus ib ON ib.Id = ie.IndemnityBonusId
    INNER JOIN smp_employee_bulletin b ON b.Id = ie.BulletinId
    INNER JOIN smp_company_exercice_period p ON p.Id = b.PeriodId
    WHERE ib.IsIrTaxable = 0
      AND (employeeId IS NULL OR b.EmployeeId = employeeId)
      AND (exerciceId IS NULL OR p.ExerciceId = exerciceId)
    GROUP BY b.EmployeeId, ie.IndemnityBonusId, ib.CodeEdi
    ORDER BY b.EmployeeId, ib.CodeEdi;
END$$

-- Allowances of the year: one cumulated line per allowance (Id and BulletinId of its last line),
-- then the allowance's settings.
DROP PROCEDURE IF EXISTS ps_smp_annual_indemnity_bonus_employee_s$$
CREATE PROCEDURE ps_smp_annual_indemnity_bonus_employee_s(
    IN exerciceId CHAR(36),
    IN employeeId CHAR(36),
    IN periodId   CHAR(36)
)
BEGIN
    SELECT
        li.Id, a.IndemnityBonusId, li.BulletinId, a.`Value`, a.IsActivated,
        ib.Id, ib.ProfileId, ib.`Type`, ib.Designation, ib.PercentageBaseSalary, ib.IsIrTaxable, ib.IsCnssTaxable,
        ib.IsSeniorityBase, ib.IsProportion, ib.IsCnssExcluded, ib.IskindBenefit, ib.NotInProfessionalEexpenses,
        ib.TaxableStartAmout, ib.TaxableStartPercentage, ib.AccountingAccount, ib.CodeEdi
    FROM (
        SELECT
            SUBSTRING_INDEX(GROUP_CONCAT(ie.Id ORDER BY p.Months DESC, b.StartDate DESC), ',', 1) AS LastLineId,
            ie.IndemnityBonusId,
            SUM(ie.`Value`) AS `Value`,
            MAX(ie.IsActivated) AS IsActivated
        FROM smp_setting_indemnity_bonus_employee ie
        INNER JOIN smp_employee_bulletin b ON b.Id = ie.BulletinId
        INNER JOIN smp_company_exercice_period p ON p.Id = b.PeriodId
        WHERE (exerciceId IS NULL OR p.ExerciceId = exerciceId)
          AND (employeeId IS NULL OR b.EmployeeId = employeeId)
          AND (periodId IS NULL OR b.PeriodId = periodId)
        GROUP BY ie.IndemnityBonusId
    ) a
    INNER JOIN smp_setting_indemnity_bonus_employee li ON li.Id = a.LastLineId
    INNER JOIN smp_setting_indemnity_bonus ib ON ib.Id = a.IndemnityBonusId
    ORDER BY ib.Designation;
END$$

-- Social organisations of the year: one cumulated line per organisation (Id and BulletinId of
-- its last line), then its settings.
DROP PROCEDURE IF EXISTS ps_smp_annual_social_organization_employee_s$$
CREATE PROCEDURE ps_smp_annual_social_organization_employee_s(
    IN exerciceId CHAR(36),
    IN employeeId CHAR(36),
    IN periodId   CHAR(36)
)
BEGIN
    SELECT
        ls.Id, a.SocialOrganizationId, ls.BulletinId, a.SalaryShare, a.EmployerContribution, a.IsActivated,
        so.Id, so.ProfileId, so.Designation, so.IsBasedSalary, so.CalculerFrom, so.WageShare, so.EmployerContribution,
        so.IsDeductTaxable, so.IsDeductNetSalary, so.SalaryAccount, so.EmployerAccount, so.LoadAccount,
        so.IsRetirement, so.`Limit`, so.WageShareAmount, so.EmployerContributionAmount
    FROM (
        SELECT
            SUBSTRING_INDEX(GROUP_CONCAT(se.Id ORDER BY p.Months DESC, b.StartDate DESC), ',', 1) AS LastLineId,
            se.SocialOrganizationId,
            SUM(se.SalaryShare) AS SalaryShare,
            SUM(se.EmployerContribution) AS EmployerContribution,
            MAX(se.IsActivated) AS IsActivated
        FROM smp_setting_social_organization_employee se
        INNER JOIN smp_employee_bulletin b ON b.Id = se.BulletinId
        INNER JOIN smp_company_exercice_period p ON p.Id = b.PeriodId
        WHERE (exerciceId IS NULL OR p.ExerciceId = exerciceId)
          AND (employeeId IS NULL OR b.EmployeeId = employeeId)
          AND (periodId IS NULL OR b.PeriodId = periodId)
        GROUP BY se.SocialOrganizationId
    ) a
    INNER JOIN smp_setting_social_organization_employee ls ON ls.Id = a.LastLineId
    INNER JOIN smp_setting_social_organization so ON so.Id = a.SocialOrganizationId
    ORDER BY so.Designation;
END$$

DELIMITER ;

-- ---------------------------------------------------------------------------------------------
-- Journals (AccountBalanceRepository, SettingIndemnityBonusEmployeeRepository,
-- SettingSocialOrganizationEmployeeRepository): totals of the payslips of an exercise, a period,
-- an employee or a payslip, optionally of the employees holding a tag.
-- ---------------------------------------------------------------------------------------------

DELIMITER $$

-- End-of-contract amounts: always one line of totals.
DROP PROCEDURE IF EXISTS ps_smp_journal_account_balance$$
CREATE PROCEDURE ps_smp_journal_account_balance(
    IN ExerciceId CHAR(36),
    IN PeriodId   CHAR(36),
    IN EmployeeId CHAR(36),
    IN TagId      CHAR(36)
)
BEGIN
    SELECT
        MAX(ab.Id) AS Id,
        MAX(ab.BulletinId) AS BulletinId,
        MAX(ab.EndDate) AS EndDate,
        COALESCE(MAX(ab.IsFired), 0) AS IsFired,
        COALESCE(MAX(ab.IsHard), 0) AS IsHard,
        COALESCE(MAX(ab.IsAmicably), 0) AS IsAmicably,
        COALESCE(SUM(ab.NoticeMounths), 0) AS NoticeMounths,
        COALESCE(SUM(ab.NoticeDays), 0) AS NoticeDays,
        COALESCE(SUM(ab.IndemnityAmount), 0) AS IndemnityAmount,
        COALESCE(SUM(ab.DamageAmount), 0) AS DamageAmount,
        COALESCE(SUM(ab.HolidaysAmount), 0) AS HolidaysAmount,
        COALESCE(SUM(ab.NoticeAmount), 0) AS NoticeAmount,
        COALESCE(SUM(ab.Salary), 0) AS Salary
    FROM smp_account_balance ab
    INNER JOIN smp_employee_bulletin b ON b.Id = ab.BulletinId
    INNER JOIN smp_company_exercice_period p ON p.Id = b.PeriodId
    WHERE (ExerciceId IS NULL OR p.ExerciceId = ExerciceId)
      AND (PeriodId IS NULL OR b.PeriodId = PeriodId)
      AND (EmployeeId IS NULL OR b.EmployeeId = EmployeeId)
      AND (TagId IS NULL OR EXISTS (SELECT 1 FROM smp_employee_sel_tag st
                                    WHERE st.EmployeeId = b.EmployeeId AND st.TagId = TagId));
END$$

-- Allowances journal: one line per allowance with its accounting account.
DROP PROCEDURE IF EXISTS ps_smp_journal_indemnities$$
CREATE PROCEDURE ps_smp_journal_indemnities(
    IN exerciceId CHAR(36),
    IN bulletinId CHAR(36),
    IN periodId   CHAR(36),
    IN tagId      CHAR(36)
)
BEGIN
    SELECT ib.Id, ib.AccountingAccount, ib.Designation, a.`Value`, ib.IskindBenefit
    FROM (
        SELECT ie.IndemnityBonusId, SUM(ie.`Value`) AS `Value`
        FROM smp_setting_indemnity_bonus_employee ie
        INNER JOIN smp_employee_bulletin b ON b.Id = ie.BulletinId
        INNER JOIN smp_company_exercice_period p ON p.Id = b.PeriodId
        WHERE (exerciceId IS NULL OR p.ExerciceId = exerciceId)
          AND (bulletinId IS NULL OR b.Id = bulletinId)
          AND (periodId IS NULL OR b.PeriodId = periodId)
          AND (tagId IS NULL OR EXISTS (SELECT 1 FROM smp_employee_sel_tag st
                                        WHERE st.EmployeeId = b.EmployeeId AND st.TagId = tagId))
        GROUP BY ie.IndemnityBonusId
    ) a
    INNER JOIN smp_setting_indemnity_bonus ib ON ib.Id = a.IndemnityBonusId
    ORDER BY ib.AccountingAccount, ib.Designation;
END$$

-- Social contributions journal: one line per social organisation with its accounts.
DROP PROCEDURE IF EXISTS ps_smp_journal_socials$$
CREATE PROCEDURE ps_smp_journal_socials(
    IN exerciceId CHAR(36),
    IN bulletinId CHAR(36),
    IN periodId   CHAR(36),
    IN tagId      CHAR(36)
)
BEGIN
    SELECT so.Id, so.SalaryAccount, so.EmployerAccount, so.Designation, a.SalaryShare, a.EmployerContribution,
           so.LoadAccount
    FROM (
        SELECT se.SocialOrganizationId, SUM(se.SalaryShare) AS SalaryShare,
               SUM(se.EmployerContribution) AS EmployerContribution
        FROM smp_setting_social_organization_employee se
        INNER JOIN smp_employee_bulletin b ON b.Id = se.BulletinId
        INNER JOIN smp_company_exercice_period p ON p.Id = b.PeriodId
        WHERE (exerciceId IS NULL OR p.ExerciceId = exerciceId)
          AND (bulletinId IS NULL OR b.Id = bulletinId)
          AND (periodId IS NULL OR b.PeriodId = periodId)
          AND (tagId IS NULL OR EXISTS (SELECT 1 FROM smp_employee_sel_tag st
                                        WHERE st.EmployeeId = b.EmployeeId AND st.TagId = tagId))
        GROUP BY se.SocialOrganizationId
    ) a
    INNER JOIN smp_setting_social_organization so ON so.Id = a.SocialOrganizationId
    ORDER BY so.Designation;
END$$

DELIMITER ;

-- ---------------------------------------------------------------------------------------------
-- Social organisations state (SettingSocialOrganizationRepository.GetOrganisationsStatesAsync):
-- per organisation and employee of the company, the shares of the payslips starting between
-- `from` and `to`. organizmeId picks one organisation (by its designation, since every profile
-- has its own copy of it).
-- ---------------------------------------------------------------------------------------------

DELIMITER $$

DROP PROCEDURE IF EXISTS ps_smp_organization_states_s$$
CREATE PROCEDURE ps_smp_organization_states_s(
    IN companyId   CHAR(36),
    IN `from`      DATETIME,
    IN `to`        DATETIME,
    IN organizmeId CHAR(36),
    IN employeeId  CHAR(36)
)
BEGIN
    SELECT so.Designation, e.Number, e.FirstName, e.LastName, e.CIN,
           SUM(se.SalaryShare) AS SalaryShare, SUM(se.EmployerContribution) AS EmployerContribution
    FROM smp_setting_social_organization_employee se
    INNER JOIN smp_setting_social_organization so ON so.Id = se.SocialOrganizationId
    INNER JOIN smp_employee_bulletin b ON b.Id = se.BulletinId
    INNER JOIN smp_employee e ON e.Id = b.EmployeeId
    WHERE e.CompanyId = companyId
      AND (`from` IS NULL OR b.StartDate >= `from`)
      AND (`to` IS NULL OR b.StartDate <= `to`)
      AND (employeeId IS NULL OR b.EmployeeId = employeeId)
      AND (organizmeId IS NULL OR so.Designation = (SELECT o.Designation FROM smp_setting_social_organization o
                                                    WHERE o.Id = organizmeId))
    GROUP BY so.Designation, e.Id, e.Number, e.FirstName, e.LastName, e.CIN
    ORDER BY so.Designation, e.LastName, e.FirstName;
END$$

DELIMITER ;

-- ---------------------------------------------------------------------------------------------
-- Dashboard (StaticsRepository). Social charges are the CNSS and AMO contributions of both
-- sides plus the social organisations' shares of both sides.
-- ---------------------------------------------------------------------------------------------

DELIMITER $$

-- Per month of the exercise: gross salaries, social charges, days and income tax of its
-- payslips (the validated ones when isValidated = 1, the others when 0, all when null).
DROP PROCEDURE IF EXISTS ps_smp_statics$$
CREATE PROCEDURE ps_smp_statics(
    IN exerciceId  CHAR(36),
    IN isValidated TINYINT(1)
)
BEGIN
    SELECT
        p.Months AS `Month`,
        COALESCE(SUM(b.GrossSalary), 0) AS GrossSalary,
        COALESCE(SUM(COALESCE(cn.Amount, 0) + COALESCE(so.Amount, 0)), 0) AS SocialCharges,
        COALESCE(SUM(b.NumberOfDays), 0) AS NumberOfDays,
        COALESCE(SUM(b.IncomeTax), 0) AS IncomeTax
    FROM smp_company_exercice_period p
    LEFT JOIN smp_employee_bulletin b
           ON b.PeriodId = p.Id AND (isValidated IS NULL OR b.IsValidated = isValidated)
    LEFT JOIN (
        SELECT c.BulletinId,
               SUM(c.ShortTermSalaryBenefit + c.LongTermSalaryBenefit + c.JobLostSalaryTax
                   + c.ShortTermEmployeeBenefit + c.LongTermEmployeeBenefit + c.JobLostEmployerTax
                   + c.FamilyAllowances + c.ProfessionalTraining
                   + c.AmoWage + c.AmoEmployer + c.AmoSolidarity) AS Amount
        FROM smp_bulletin_cnss c
        GROUP BY c.BulletinId
    ) cn ON cn.BulletinId = b.Id
    LEFT JOIN (
        SELECT se.BulletinId, SUM(se.SalaryShare + se.EmployerContribution) AS Amount
        FROM smp_setting_social_organization_employee se
        GROUP BY se.BulletinId
    ) so ON so.BulletinId = b.Id
    WHERE p.ExerciceId = exerciceId
    GROUP BY p.Months
    ORDER BY p.Months;
END$$

-- Dashboard figures of an exercise, or of one of its periods, as (Type, Designation, Value):
--   Social  - social charges by body: CNSS, AMO, then each social organisation;
--   Sexe    - employees paid, by sex;
--   Working - employees who came in, left, or took leave.
DROP PROCEDURE IF EXISTS ps_smp_all_stats$$
CREATE PROCEDURE ps_smp_all_stats(
    IN exerciceId CHAR(36),
    IN periodId   CHAR(36)
)
BEGIN
    DECLARE v_ExerciceId CHAR(36) DEFAULT COALESCE(exerciceId,
        (SELECT pp.ExerciceId FROM smp_company_exercice_period pp WHERE pp.Id = periodId));
    DECLARE v_From DATETIME;
    DECLARE v_To DATETIME;

    -- The dates covered: the exercise's, or the calendar month of the period in the exercise's year.
    SELECT
        CASE WHEN p.Id IS NULL THEN x.StartDate
             ELSE MAKEDATE(YEAR(x.StartDate), 1) + INTERVAL (p.Months - 1) MONTH END,
        CASE WHEN p.Id IS NULL THEN x.EndDate
             ELSE MAKEDATE(YEAR(x.StartDate), 1) + INTERVAL p.Months MONTH - INTERVAL 1 SECOND END
    INTO v_From, v_To
    FROM smp_company_exercice x
    LEFT JOIN smp_company_exercice_period p ON p.Id = periodId AND p.ExerciceId = x.Id
    WHERE x.Id = v_ExerciceId;

    DROP TEMPORARY TABLE IF EXISTS tmp_stats_bulletin;
    CREATE TEMPORARY TABLE tmp_stats_bulletin (Id CHAR(36) PRIMARY KEY, EmployeeId CHAR(36));
    INSERT INTO tmp_stats_bulletin (Id, EmployeeId)
    SELECT b.Id, b.EmployeeId
    FROM smp_employee_bulletin b
    INNER JOIN smp_company_exercice_period p ON p.Id = b.PeriodId
    WHERE (v_ExerciceId IS NULL OR p.ExerciceId = v_ExerciceId)
      AND (periodId IS NULL OR b.PeriodId = periodId);

    SELECT s.`Type`, s.Designation, s.`Value`
    FROM (
        SELECT 'Social' AS `Type`, 'CNSS' AS Designation, 1 AS Rank1, '' AS Rank2,
               COALESCE(SUM(c.ShortTermSalaryBenefit + c.LongTermSalaryBenefit + c.JobLostSalaryTax
                            + c.ShortTermEmployeeBenefit + c.LongTermEmployeeBenefit + c.JobLostEmployerTax
                            + c.FamilyAllowances + c.ProfessionalTraining), 0) AS `Value`
        FROM smp_bulletin_cnss c
        INNER JOIN tmp_stats_bulletin t ON t.Id = c.BulletinId
        UNION ALL
        SELECT 'Social', 'AMO', 2, '', COALESCE(SUM(c.AmoWage + c.AmoEmployer + c.AmoSolidarity), 0)
        FROM smp_bulletin_cnss c
        INNER JOIN tmp_stats_bulletin t ON t.Id = c.BulletinId
        UNION ALL
        SELECT 'Social', so.Designation, 3, so.Designation, SUM(se.SalaryShare + se.EmployerContribution)
        FROM smp_setting_social_organization_employee se
        INNER JOIN tmp_stats_bulletin t ON t.Id = se.BulletinId
        INNER JOIN smp_setting_social_organization so ON so.Id = se.SocialOrganizationId
        GROUP BY so.Designation
        UNION ALL
        SELECT 'Sexe',
               CASE e.SexeId WHEN 1 THEN 'Hommes' WHEN 2 THEN 'Femmes' ELSE 'Non renseigné' END,
               4, COALESCE(e.SexeId, 9), COUNT(*)
        FROM smp_employee e
        WHERE e.Id IN (SELECT t.EmployeeId FROM tmp_stats_bulletin t)
        GROUP BY e.SexeId
        UNION ALL
        SELECT 'Working', 'Entrées', 5, '', COUNT(*)
        FROM smp_employee e
        INNER JOIN smp_company_exercice x ON x.Id = v_ExerciceId AND e.CompanyId = x.CompanyId
        WHERE e.EntryDate BETWEEN v_From AND v_To
        UNION ALL
        SELECT 'Working', 'Sorties', 6, '', COUNT(*)
        FROM smp_employee e
        INNER JOIN smp_company_exercice x ON x.Id = v_ExerciceId AND e.CompanyId = x.CompanyId
        WHERE e.ReleaseDate BETWEEN v_From AND v_To
        UNION ALL
        SELECT 'Working', 'Congés', 7, '', COUNT(DISTINCT t.EmployeeId)
        FROM smp_employee_bulletin_holiday h
        INNER JOIN tmp_stats_bulletin t ON t.Id = h.BulletinId
    ) s
    ORDER BY s.Rank1, s.Rank2;

    DROP TEMPORARY TABLE IF EXISTS tmp_stats_bulletin;
END$$

DELIMITER ;

-- ====================================================================================================
-- Database version
-- Last statement of the file: the version the program expects (appSettings "Version").
-- ====================================================================================================

INSERT INTO smp_database_version (Id, Number, BackupPath, IsCurrent)
VALUES ('00000000-0000-0000-0000-000000000100', '1.0.0', NULL, 1);
