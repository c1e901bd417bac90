-- Tables of SolveRio.Zenvorix_SQL (MariaDB/MySQL). Table names are upper case as the code writes
-- them (case-sensitive on Linux). The user and password are made by whoever sets up the server,
-- e.g. .ci/run.
CREATE DATABASE IF NOT EXISTS zenvorix CHARACTER SET utf8mb4;
USE zenvorix;

-- SQL_UpdateMCUIDPARM in GarleDor/GarleDor.cs
CREATE TABLE IF NOT EXISTS MCUID (
  MCUIDSN           INT UNSIGNED NOT NULL PRIMARY KEY,
  MO                VARCHAR(64)  NOT NULL DEFAULT '',
  CORESN            VARCHAR(16)  NOT NULL DEFAULT '',
  Calib_H           TINYINT UNSIGNED NOT NULL DEFAULT 0,
  Calib_V           TINYINT UNSIGNED NOT NULL DEFAULT 0,
  Calib_Cutter_Half TINYINT UNSIGNED NOT NULL DEFAULT 0,
  Calib_Cutter_Full TINYINT UNSIGNED NOT NULL DEFAULT 0,
  Calib_Darkness    TINYINT UNSIGNED NOT NULL DEFAULT 0,
  Calib_H_Tube      TINYINT UNSIGNED NOT NULL DEFAULT 0
);

-- open(), SQL_PCID_UpdateMCUIDSN
CREATE TABLE IF NOT EXISTS PCID (
  PCIDSN        INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  PCID          VARCHAR(64)  NOT NULL UNIQUE,        -- Environment.MachineName
  SW            VARCHAR(32)  NOT NULL DEFAULT '',
  OS            VARCHAR(128) NOT NULL DEFAULT '',
  CTR           INT UNSIGNED NOT NULL DEFAULT 0,     -- starts
  PCMCUCTR      INT UNSIGNED NOT NULL DEFAULT 0,
  PCMCUSN       INT UNSIGNED NOT NULL DEFAULT 0,     -- last printer (MCUIDSN)
  ZenvorixGroup TINYINT(1)   NOT NULL DEFAULT 0      -- set by the administrator
);

-- SQL_MSGLOG
CREATE TABLE IF NOT EXISTS MSGLOG (
  MSGLOGSN INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  PCIDSN   INT UNSIGNED NOT NULL,
  MCUIDSN  INT UNSIGNED NOT NULL,
  CLASS    VARCHAR(16)  NOT NULL,                    -- Log.sLogClass, "TE"
  MSG      TEXT         NOT NULL,
  TSF      TIMESTAMP    NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- SQL_CheckNewProgVer_fromPROG; a newer program is announced with e.g. ('TE', '20260401_V1.03.00R')
CREATE TABLE IF NOT EXISTS PROG (
  PROGID VARCHAR(16) NOT NULL PRIMARY KEY,           -- Log.sLogClass, "TE"
  VER    VARCHAR(32) NOT NULL                        -- e.g. 20260315_V1.02.00R
);
