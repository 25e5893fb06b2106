-- Tables of the results database that dummyReader reads and writes.
-- Load into an empty database: mysql -u root DATABASE < db/schema.sql

CREATE TABLE elc_office (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(255) NOT NULL,
  nameShort VARCHAR(255)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE elc_type (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(255) NOT NULL,
  useParties TINYINT(1) NOT NULL DEFAULT 0,
  useOffices TINYINT(1) NOT NULL DEFAULT 0,
  useAreas TINYINT(1) NOT NULL DEFAULT 0,
  usePosition TINYINT(1) NOT NULL DEFAULT 0,
  areaLabel VARCHAR(255)
) DEFAULT CHARSET=utf8mb4;

-- Where data comes from (ReaderUtils.SourceTracking).
CREATE TABLE elc_source (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(255) NOT NULL UNIQUE,
  nameShort VARCHAR(255),
  type VARCHAR(50),
  url VARCHAR(1024),
  note TEXT
) DEFAULT CHARSET=utf8mb4;

-- Content groups; an event without hubID belongs to "Global".
CREATE TABLE sr_users_hub (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  hub_name VARCHAR(255) NOT NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE elc_event (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(255) NOT NULL,
  nameShort VARCHAR(255),
  date DATETIME,
  sourceID INT,
  typeID INT,
  hubID INT NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE elc_area (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(255) NOT NULL,
  nameShort VARCHAR(255),
  datafeedChar VARCHAR(255),
  code INT
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE elc_party (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(255) NOT NULL,
  nameShort VARCHAR(255),
  altName VARCHAR(255),
  datafeedID INT,
  datafeedChar VARCHAR(255),
  color VARCHAR(50)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE elc_candidate (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  firstName VARCHAR(255) NOT NULL DEFAULT '',
  lastName VARCHAR(255) NOT NULL DEFAULT '',
  partyID INT,
  datafeedID INT,
  datafeedChar VARCHAR(255)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE elc_contest (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  pollsTotal INT,
  pollsReported INT NOT NULL DEFAULT 0,
  positions INT,
  datafeedID INT,
  datafeedChar VARCHAR(255),
  eventID INT,
  officeID INT,
  areaID INT,
  votes INT,
  votesPrevious INT,
  votesPercent DOUBLE,
  votesPercentPrevious DOUBLE,
  manual TINYINT(1) NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE elc_choice (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  contestID INT,
  candidateID INT,
  datafeedID INT,
  votes INT NOT NULL DEFAULT 0,
  votesPrevious INT,
  votes2 INT,
  votes2Previous INT,
  votesPercent DOUBLE,
  votesPercentPrevious DOUBLE,
  elected TINYINT(1) NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

-- Heartbeats (ReaderUtils.AgentStatus): one row per module and machine.
CREATE TABLE agent_status (
  moduleName VARCHAR(100) NOT NULL,
  machineName VARCHAR(100) NOT NULL,
  running TINYINT(1) NOT NULL,
  status VARCHAR(255),
  nextBeatSeconds INT,
  lastBeat DATETIME,
  PRIMARY KEY (moduleName, machineName)
) DEFAULT CHARSET=utf8mb4;
