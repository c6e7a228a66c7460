-- User database UserData.DB of the customs handbook, as the app's web server ships it inside
-- CustomsReference.zip (the app keeps an existing copy when it deploys again).
-- Every table uses INTEGER PRIMARY KEY AUTOINCREMENT, so sqlite_sequence exists: the app reads it
-- to work out the next ids of a saved calculation. Dates the app's ORM writes are TEXT
-- 'yyyy-MM-ddTHH:mm:ss.fff'; rate dates are 'yyyy-MM-dd'.
-- The server adds the rates of the last days before its "today" to CurrencyRates after this
-- script (see baserates.sql for the formula the rows below follow too).

-- rate is the price in roubles of "amount" units of the currency.
CREATE TABLE CurrencyRates (
    _id INTEGER PRIMARY KEY AUTOINCREMENT,
    code TEXT,
    alphacode TEXT,
    rate REAL,
    amount INTEGER,
    begindate TEXT
);
INSERT INTO CurrencyRates (_id, code, alphacode, rate, amount, begindate) VALUES
(1, '840', 'USD', 78.5921, 1, '2026-12-01'),
(2, '978', 'EUR', 92.0007, 1, '2026-12-01'),
(3, '156', 'CNY', 109.4176, 10, '2026-12-01'),
(4, '756', 'CHF', 97.9150, 1, '2026-12-01'),
(5, '840', 'USD', 78.1234, 1, '2026-12-02'),
(6, '978', 'EUR', 91.4520, 1, '2026-12-02'),
(7, '156', 'CNY', 108.7650, 10, '2026-12-02'),
(8, '756', 'CHF', 97.3310, 1, '2026-12-02'),
(9, '840', 'USD', 78.2015, 1, '2026-12-03'),
(10, '978', 'EUR', 91.5435, 1, '2026-12-03'),
(11, '156', 'CNY', 108.8738, 10, '2026-12-03'),
(12, '756', 'CHF', 97.4283, 1, '2026-12-03'),
(13, '840', 'USD', 78.2796, 1, '2026-12-04'),
(14, '978', 'EUR', 91.6349, 1, '2026-12-04'),
(15, '156', 'CNY', 108.9825, 10, '2026-12-04'),
(16, '756', 'CHF', 97.5257, 1, '2026-12-04'),
(17, '840', 'USD', 78.3578, 1, '2026-12-05'),
(18, '978', 'EUR', 91.7264, 1, '2026-12-05'),
(19, '156', 'CNY', 109.0913, 10, '2026-12-05'),
(20, '756', 'CHF', 97.6230, 1, '2026-12-05');
-- The rates of every currency that the server publishes (the base rates of baserates.sql) up to
-- those, on the days the Bank of Russia sets rates (Tuesday to Saturday), from a year before
-- 2010-01-01, the first date the app supports: every date from then on has a rate and a year of
-- rates before it for the rate chart's ranges. A day that the rows above hold keeps their rate.
INSERT INTO CurrencyRates (code, alphacode, rate, amount, begindate)
WITH RECURSIVE days(day) AS (
    SELECT '2009-01-01'
    UNION ALL
    SELECT date(day, '+1 day') FROM days WHERE day < '2026-12-05'
),
currencies(code, alphacode, units, rate) AS (
    VALUES ('840', 'USD', 1, 78.1234), ('978', 'EUR', 1, 91.4520), ('156', 'CNY', 10, 108.7650),
        ('756', 'CHF', 1, 97.3310), ('826', 'GBP', 1, 104.2280), ('398', 'KZT', 100, 15.3020),
        ('392', 'JPY', 100, 51.8740)
)
SELECT code, alphacode, round(rate * (1 + 0.001 * (strftime('%j', day) % 7)), 4), units, day
FROM days, currencies
WHERE strftime('%w', day) NOT IN ('0', '1')
    AND NOT EXISTS (SELECT 1 FROM CurrencyRates r WHERE r.alphacode = currencies.alphacode AND r.begindate = days.day)
ORDER BY day;
-- The newest rate of each code comes first in a "group by code" (the list of user currencies).
CREATE INDEX CurrencyRatesCodeDate ON CurrencyRates (code, begindate DESC);

-- "My currencies", in the user's order.
CREATE TABLE UserCurrency (
    _id INTEGER PRIMARY KEY AUTOINCREMENT,
    alphacode TEXT,
    ordernumber INTEGER
);
INSERT INTO UserCurrency (_id, alphacode, ordernumber) VALUES
(1, 'USD', 1),
(2, 'EUR', 2),
(3, 'CNY', 3);

-- Commodity-code bookmarks (tablename 'TnvedHead'; title = the code; new bookmarks get the
-- smallest ordernumber minus one, starting at 1000000).
CREATE TABLE bookmarks (
    _id INTEGER PRIMARY KEY AUTOINCREMENT,
    tablename TEXT,
    title TEXT,
    ordernumber INTEGER,
    name TEXT,
    positionindex TEXT,
    createdate TEXT
);
INSERT INTO bookmarks (_id, tablename, title, ordernumber, name, positionindex, createdate) VALUES
(1, 'TnvedHead', '0901210000', 1000000, '-- с кофеином', printf('%30s', '0209010201'), '2026-12-01T10:00:00.000');

-- Calculation journals (contracts: PersonalUseSign 0; personal goods: 1). Shipped empty.
CREATE TABLE ContractHead (
    _id INTEGER PRIMARY KEY AUTOINCREMENT,
    OrderNumber INTEGER,
    ContractName TEXT,
    ContractDate TEXT,
    Direction TEXT,
    CustomsMode TEXT,
    TempImportPeriod INTEGER,
    TradingCountryAlpha TEXT,
    CountryAlpha TEXT,
    CurrencyAlpha TEXT,
    CurrencyRate REAL,
    CurrencyRateFactor INTEGER,
    AmountGoods INTEGER,
    CustomsPaymentsAmount REAL,
    XmlFormSign INTEGER,
    PersonalUseSign INTEGER
);

CREATE TABLE ContractGoods (
    _id INTEGER PRIMARY KEY AUTOINCREMENT,
    fk_ContractHead INTEGER REFERENCES ContractHead(_id) ON DELETE CASCADE,
    OrderNumber INTEGER,
    GoodsCode TEXT,
    AddGoodsCode TEXT,
    CheckGoodsCodeType INTEGER,
    GoodsDescription TEXT,
    Preferences TEXT,
    OriginCountryAlpha TEXT,
    OriginCertPresence INTEGER,
    GrossWeight REAL,
    NetWeight REAL,
    WeightRateSign INTEGER,
    AdditionalUnitAmount REAL,
    AdditionalUnitCode TEXT,
    AdditionalUnitRateSign INTEGER,
    DifferentUnitAmount1 REAL,
    DifferentUnitCode1 TEXT,
    DifferentUnitAmount2 REAL,
    DifferentUnitCode2 TEXT,
    CustomsCost REAL,
    OtherExpenses REAL,
    OtherExpensesCurrencyAlpha TEXT,
    OtherExpensesCurrencyDate TEXT,
    OtherExpensesCurrencyRate REAL,
    OtherExpensesCurrencyRateFactor INTEGER,
    RUROtherExpenses REAL,
    ExciseMarksSign INTEGER,
    ExportDutySign INTEGER,
    DutyPaymentCode TEXT,
    ExcisePaymentCode TEXT,
    CustomsPaymentsAmount REAL,
    PersonalUsePricesID INTEGER,
    PersonalUseCarDate TEXT
);

CREATE TABLE ContractPayPaid (
    _id INTEGER PRIMARY KEY AUTOINCREMENT,
    fk_ContractHead INTEGER REFERENCES ContractHead(_id) ON DELETE CASCADE,
    InternalCode INTEGER,
    PaymentCode TEXT,
    PaymentSum REAL,
    CurrencyCode TEXT,
    RURSum REAL
);

CREATE TABLE ContractPayCalc (
    _id INTEGER PRIMARY KEY AUTOINCREMENT,
    fk_ContractGoods INTEGER REFERENCES ContractGoods(_id) ON DELETE CASCADE,
    InternalCode INTEGER,
    OrderNumber INTEGER,
    PaymentCode TEXT,
    Base REAL,
    Rate REAL,
    RateSign TEXT,
    RateUnitCode TEXT,
    RateFactor REAL,
    PaymentSum REAL,
    PaymentWay TEXT,
    PaymentNote TEXT,
    InternalRatePos INTEGER,
    OrderName TEXT,
    OrderID INTEGER,
    RejectBase REAL,
    RejectRate REAL,
    RejectRateSign TEXT,
    RejectRateUnitCode TEXT,
    RejectRateFactor REAL,
    RejectPaymentSum REAL
);
