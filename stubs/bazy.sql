-- Stand-in for the maker's two MySQL databases (licence and versions), loaded into the MariaDB
-- server that stubs/start.sh runs on 127.0.0.1:3380. The licence stand-in holds no licence row
-- and its user may not add one, so every licence code is refused.

-- MariaDB's anonymous users shadow the named ones on localhost.
DELETE FROM mysql.global_priv WHERE User = '';
FLUSH PRIVILEGES;

-- Baza licencji (DB_Licencje, Licencje.update, Licencje.Koniec_subskrypcji).
CREATE DATABASE IF NOT EXISTS `<DATABASE>` CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;

CREATE TABLE IF NOT EXISTS `<DATABASE>`.Firma (
    Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Nazwa_firmy VARCHAR(255) NOT NULL
) CHARACTER SET utf8mb4;

CREATE TABLE IF NOT EXISTS `<DATABASE>`.Program (
    Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Nazwa_programu VARCHAR(255) NOT NULL
) CHARACTER SET utf8mb4;

CREATE TABLE IF NOT EXISTS `<DATABASE>`.Licencja (
    Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Id_firmy INT NOT NULL,
    Id_programu INT NOT NULL,
    Windows_service TINYINT(1) NOT NULL DEFAULT 0,
    Data_kupna DATETIME NOT NULL,
    Data_wygasniecia DATETIME NOT NULL,
    Koniec_subskrypcji TINYINT(1) NOT NULL DEFAULT 0,
    Kod_licencji VARCHAR(255) NOT NULL,
    Licencja_wykorzystana TINYINT(1) NOT NULL DEFAULT 0,
    Rodzaj_licencji INT NOT NULL DEFAULT 0
) CHARACTER SET utf8mb4;

CREATE USER IF NOT EXISTS '<USER_ID>'@'%' IDENTIFIED BY '<PASSWORD>';
GRANT SELECT, UPDATE ON `<DATABASE>`.* TO '<USER_ID>'@'%';

-- Baza wersji (Modules_version).
CREATE DATABASE IF NOT EXISTS database_name CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;

CREATE TABLE IF NOT EXISTS database_name.Modules (
    Id INT NOT NULL PRIMARY KEY,
    NazwaModulu VARCHAR(255) NOT NULL,
    WersjaModulu VARCHAR(32) NOT NULL
) CHARACTER SET utf8mb4;

CREATE USER IF NOT EXISTS 'DATABASE_USER'@'%' IDENTIFIED BY 'DATABASE_PASSWORD';
GRANT SELECT, INSERT, DELETE ON database_name.* TO 'DATABASE_USER'@'%';

FLUSH PRIVILEGES;
