-- Stand-in for the host's database: the host tables this plug-in reads, in their plainest form, with a small sample.
DROP TABLE IF EXISTS RightOrganization, Vip, PosCheck, WrapCheck, Options, UserRight, Captions;

-- Organizations; a shop is an organization, and a point of sale's ShopID is its ID.
CREATE TABLE RightOrganization (ID varchar(20) PRIMARY KEY, Organization varchar(50) NOT NULL, OrderIndex int NOT NULL);
INSERT INTO RightOrganization VALUES ('01', '总部', 1), ('S02', '淮海路店', 3), ('S01', '南京路店', 2);

-- Members with their points balance and password.
CREATE TABLE Vip (Vip varchar(20) PRIMARY KEY, Name varchar(50), Integral numeric NOT NULL, Password varchar(20));
INSERT INTO Vip VALUES ('V001', '张三', 1000, '1234'), ('V002', '李四', 300, '5678');

-- Points held by the point of sale's checks not yet settled (Dealed false), and by wrapped checks.
CREATE TABLE PosCheck (CheckID varchar(20) PRIMARY KEY, Vip varchar(20) NOT NULL, CounteractIntegral numeric NOT NULL, Dealed boolean NOT NULL);
INSERT INTO PosCheck VALUES ('C001', 'V001', 200, false), ('C002', 'V001', 80, true);
CREATE TABLE WrapCheck (CheckID varchar(20) PRIMARY KEY, Vip varchar(20) NOT NULL, CounteractIntegral numeric NOT NULL);
INSERT INTO WrapCheck VALUES ('W001', 'V001', 50);

CREATE TABLE Options (Name varchar(50) PRIMARY KEY, Value varchar(50));
INSERT INTO Options VALUES ('IntegralByPwd', '0'), ('ReduceIntegralByVipGrade', '0'), ('IsSaveToTempTable', '1'), ('ExchangeIntegralType', '0'), ('UseIntegralScale', '0');

-- Users' rights per module; a user with any right of a module may open it.
CREATE TABLE UserRight (UserID varchar(20) NOT NULL, Module varchar(50) NOT NULL, RightName varchar(50) NOT NULL);
INSERT INTO UserRight VALUES ('001', 'IntegralAmount', 'Browse'), ('001', 'IntegralAmount', 'Modify'), ('002', 'IntegralAmount', 'Browse');

-- Screen texts per form and language.
CREATE TABLE Captions (FormName varchar(50) NOT NULL, LanguageID varchar(10) NOT NULL, Name varchar(50) NOT NULL, Caption varchar(100) NOT NULL);
INSERT INTO Captions VALUES
    ('FormCustomerVipInfo', 'CN', 'FormReduceIntegral', '抵减积分'),
    ('FormCustomerVipInfo', 'CN', 'lblAmount', '对应金额：'),
    ('FormCustomerVipInfo', 'CN', 'lblMaxAmount', '可兑换最大金额：'),
    ('FormCustomerVipInfo', 'CN', 'lblNowCurrentIntegral', '当前积分：'),
    ('FormCustomerVipInfo', 'CN', 'lblCurrentIntegral', '抵减积分：'),
    ('FormCustomerVipInfo', 'CN', 'labelRegent5', '积分金额对应表'),
    ('FormCustomerVipInfo', 'CN', 'Integral', '积分'),
    ('FormCustomerVipInfo', 'CN', 'Amount', '金额'),
    ('Common', 'CN', 'OK', '确认(&O)'),
    ('Common', 'CN', 'Cancel', '取消(&C)'),
    ('Common', 'CN', 'lnkKeyboard', '屏幕键盘');

-- A sample of the plug-in's own table (src/IntegralAmount.sql).
DELETE FROM IntegralAmount;
INSERT INTO IntegralAmount VALUES (500, 30, 'S01'), (1000, 70, 'S01'), (100, 5, 'S02'), (500, 30, '01');
