-- Gagnagrunnar dómabókaskráningar: aðalgrunnurinn domabaekur, vefafritið domabaekurII
-- og innri og ytri skráningargrunnurinn (skraningInnra, skraningYtra).
-- Hleðst aftur án þess að eyða gögnum (IF NOT EXISTS).

CREATE DATABASE IF NOT EXISTS domabaekur CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE DATABASE IF NOT EXISTS domabaekurII CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE DATABASE IF NOT EXISTS skraningInnra CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE DATABASE IF NOT EXISTS skraningYtra CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;

USE domabaekur;

CREATE TABLE IF NOT EXISTS domabaekur (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  skjalamark VARCHAR(100) NOT NULL DEFAULT '',
  artimabil VARCHAR(100) NOT NULL DEFAULT '',
  heiti VARCHAR(255) NOT NULL DEFAULT '',
  lysing TEXT,
  hver_skradi VARCHAR(100) NOT NULL DEFAULT '',
  dags_skraning DATETIME,
  gatun INT NOT NULL DEFAULT 0,
  vefur INT NOT NULL DEFAULT 0,
  domSatt VARCHAR(100) NOT NULL DEFAULT '',
  auðkenni VARCHAR(100) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS domabaekur_syslur (
  domabok INT NOT NULL,
  sysla INT NOT NULL
);

CREATE TABLE IF NOT EXISTS domabaekur_myndir (
  faersla INT NOT NULL,
  mynd VARCHAR(255) NOT NULL
);

-- dagsetning er texti dd.MM.yyyy
CREATE TABLE IF NOT EXISTS domabokafaerslur (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  domabok INT NOT NULL DEFAULT 0,
  dagsetning VARCHAR(20) NOT NULL DEFAULT '',
  bladsidutal VARCHAR(100) NOT NULL DEFAULT '',
  thinghaldsstadur INT NOT NULL DEFAULT 0,
  tegund_things INT NOT NULL DEFAULT 0,
  tegund_mals INT NOT NULL DEFAULT 0,
  malsadilar TEXT,
  heiti_svaedis TEXT,
  inntak_mals TEXT,
  athugasemdir TEXT,
  tengd_gogn TEXT,
  dags_skraning DATETIME,
  dags_breytt DATETIME,
  skraningarstada INT NOT NULL DEFAULT 1,
  skrad_af VARCHAR(100) NOT NULL DEFAULT '',
  breytt_af VARCHAR(100) NOT NULL DEFAULT '',
  domSatt VARCHAR(100) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS domabokafaerslur_syslur (domabokafaersla INT NOT NULL, sysla INT NOT NULL);
CREATE TABLE IF NOT EXISTS domabokafaerslur_hreppir (domabokafaersla INT NOT NULL, hreppur INT NOT NULL);
CREATE TABLE IF NOT EXISTS domabokafaerslur_baeir (domabokafaersla INT NOT NULL, baer INT NOT NULL);
CREATE TABLE IF NOT EXISTS domabokafaerslur_atridisord (domabokafaersla INT NOT NULL, atridisord INT NOT NULL);

CREATE TABLE IF NOT EXISTS domsmal (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  heiti VARCHAR(255) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS mal_faerslur (
  domsmal INT NOT NULL,
  faersla INT NOT NULL,
  tegund INT NOT NULL
);

CREATE TABLE IF NOT EXISTS tegund_faerslu (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  heiti VARCHAR(255) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS tegundir_mala (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  heiti VARCHAR(255) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS atridisord (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  tegund_mals INT NOT NULL DEFAULT 0,
  heiti VARCHAR(255) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS tegundir_thinga (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  heiti VARCHAR(255) NOT NULL DEFAULT '',
  lysing TEXT,
  athugasemdir TEXT
);

CREATE TABLE IF NOT EXISTS thinghaldsstadir (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  heiti VARCHAR(255) NOT NULL DEFAULT '',
  hreppur INT DEFAULT 0,
  sysla INT DEFAULT 0,
  lysing TEXT,
  skrad_af VARCHAR(100) NOT NULL DEFAULT '',
  skraningarstada INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS syslulisti (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  heiti VARCHAR(255) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS soknalisti (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  heiti VARCHAR(255) NOT NULL DEFAULT ''
);

-- sysla, hreppur og sokn mega vera NULL, eins og leitirnar í cHreppur og cBær gera ráð fyrir
CREATE TABLE IF NOT EXISTS hreppalisti (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  heiti VARCHAR(255) NOT NULL DEFAULT '',
  sysla INT DEFAULT 0
);

CREATE TABLE IF NOT EXISTS baejaheimildir (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  heiti VARCHAR(255) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS baejalisti (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  heiti VARCHAR(255) NOT NULL DEFAULT '',
  hreppur INT DEFAULT 0,
  sysla INT DEFAULT 0,
  sokn INT DEFAULT 0,
  heimild INT NOT NULL DEFAULT 0
);

-- id er texti; virkur er 'True' eða 'False'
CREATE TABLE IF NOT EXISTS notendalisti (
  id VARCHAR(100) NOT NULL PRIMARY KEY,
  notendanafn VARCHAR(100) NOT NULL DEFAULT '',
  lykilord VARCHAR(255) COLLATE utf8mb4_bin NOT NULL DEFAULT '',
  kennitala VARCHAR(20) NOT NULL DEFAULT '',
  nafn VARCHAR(255) NOT NULL DEFAULT '',
  Simi VARCHAR(100) NOT NULL DEFAULT '',
  netfang VARCHAR(255) NOT NULL DEFAULT '',
  rettindi INT NOT NULL DEFAULT 0,
  virkur VARCHAR(5) NOT NULL DEFAULT 'False',
  sidasta_skraning INT NOT NULL DEFAULT 0,
  sidasta_leit TEXT,
  domSatt VARCHAR(100) NOT NULL DEFAULT ''
);

-- cBær.Vista skráir nýja bæi á þessa heimild
INSERT INTO baejaheimildir (heiti)
  SELECT 'Viðbótarlisti' FROM DUAL
  WHERE NOT EXISTS (SELECT 1 FROM baejaheimildir WHERE heiti = 'Viðbótarlisti');

USE domabaekurII;

CREATE TABLE IF NOT EXISTS domabaekur LIKE domabaekur.domabaekur;
CREATE TABLE IF NOT EXISTS domabaekur_syslur LIKE domabaekur.domabaekur_syslur;
CREATE TABLE IF NOT EXISTS domabokafaerslur_syslur LIKE domabaekur.domabokafaerslur_syslur;
CREATE TABLE IF NOT EXISTS domabokafaerslur_hreppir LIKE domabaekur.domabokafaerslur_hreppir;
CREATE TABLE IF NOT EXISTS domabokafaerslur_baeir LIKE domabaekur.domabokafaerslur_baeir;
CREATE TABLE IF NOT EXISTS domabokafaerslur_atridisord LIKE domabaekur.domabokafaerslur_atridisord;
CREATE TABLE IF NOT EXISTS syslulisti LIKE domabaekur.syslulisti;
CREATE TABLE IF NOT EXISTS hreppalisti LIKE domabaekur.hreppalisti;
CREATE TABLE IF NOT EXISTS tegundir_mala LIKE domabaekur.tegundir_mala;
CREATE TABLE IF NOT EXISTS atridisord LIKE domabaekur.atridisord;

-- Vefafrit færslna: dagsetning er yyyy-mm-dd, domabok er heiti bókar og id_domabok númer hennar.
-- MyISAM leitar með MATCH ... AGAINST (IN BOOLEAN MODE) án FULLTEXT lykils.
CREATE TABLE IF NOT EXISTS domabokafaerslur (
  id INT NOT NULL PRIMARY KEY,
  id_domabok INT NOT NULL DEFAULT 0,
  domabok VARCHAR(255) NOT NULL DEFAULT '',
  dagsetning VARCHAR(20) NOT NULL DEFAULT '',
  bladsidutal VARCHAR(100) NOT NULL DEFAULT '',
  thinghaldsstadur VARCHAR(255) NOT NULL DEFAULT '',
  thinghaldsstadurID INT NOT NULL DEFAULT 0,
  tegund_things VARCHAR(255) NOT NULL DEFAULT '',
  tegund_thingsID INT NOT NULL DEFAULT 0,
  tegund_mals VARCHAR(255) NOT NULL DEFAULT '',
  tegund_malsID INT NOT NULL DEFAULT 0,
  malsadilar TEXT,
  heiti_svaedis TEXT,
  inntak_mals TEXT,
  athugasemdir TEXT,
  tengd_gogn TEXT,
  syslur TEXT,
  hreppar TEXT,
  atridisord TEXT,
  baeir TEXT,
  myndir TEXT,
  skjalaskra VARCHAR(255) NOT NULL DEFAULT ''
) ENGINE=MyISAM;

-- Skráningargrunnarnir, innri og ytri
CREATE TABLE IF NOT EXISTS skraningInnra.`skráningar` (
  auðkenni VARCHAR(100) NOT NULL PRIMARY KEY,
  tilvist_afrita TEXT
);
CREATE TABLE IF NOT EXISTS skraningYtra.`skráningar` LIKE skraningInnra.`skráningar`;

-- Notandinn sem gagnalindirnar í odbc.ini tengjast með
CREATE USER IF NOT EXISTS 'domabaekur'@'localhost' IDENTIFIED BY 'domabaekur';
GRANT ALL ON domabaekur.* TO 'domabaekur'@'localhost';
GRANT ALL ON domabaekurII.* TO 'domabaekur'@'localhost';
GRANT ALL ON skraningInnra.* TO 'domabaekur'@'localhost';
GRANT ALL ON skraningYtra.* TO 'domabaekur'@'localhost';
