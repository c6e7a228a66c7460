-- Update package Update.DB of the customs handbook (database version 1.216), as the app's web
-- server ships it inside Update.zip. The app attaches it and, for each table listed in
-- updaterules (in ordernumber order), runs "delete from T; insert into T select * from
-- updatedb.T", then replaces Options rows 1 and 2. Each table here therefore has exactly the
-- columns, in the same order, of the same table in reference.sql.

CREATE TABLE updaterules (
    tablename TEXT,
    ordernumber INTEGER
);
INSERT INTO updaterules (tablename, ordernumber) VALUES
('CustomsDues', 1),
('Currency', 2);

-- Fixed customs dues: the oil and wheat rates rise from 2027, and gold gets a new rate.
CREATE TABLE CustomsDues (
    _id INTEGER PRIMARY KEY,
    begincode TEXT,
    endcode TEXT,
    rate REAL,
    requirement INTEGER,
    begindate TEXT,
    enddate TEXT
);
INSERT INTO CustomsDues (_id, begincode, endcode, rate, requirement, begindate, enddate) VALUES
(1, '1001000000', '1001999999', 8530.0, 2, '2025-01-01', '2026-12-31'),
(2, '2709000000', '2709009009', 8530.0, 2, '2025-01-01', '2026-12-31'),
(3, '7108000000', '7108999999', 12000.0, 3, '2025-01-01', '2026-12-31'),
(4, '1001000000', '1001999999', 9080.0, 2, '2027-01-01', NULL),
(5, '2709000000', '2709009009', 9080.0, 2, '2027-01-01', NULL),
(6, '7108000000', '7108999999', 12800.0, 3, '2027-01-01', NULL);

-- Currencies: the yuan gets its full short name, and the UAE dirham is added.
CREATE TABLE Currency (
    _id INTEGER PRIMARY KEY,
    code TEXT,
    alphacode TEXT,
    shortname TEXT,
    name TEXT,
    begindate TEXT,
    enddate TEXT
);
INSERT INTO Currency (_id, code, alphacode, shortname, name, begindate, enddate) VALUES
(1, '643', 'RUB', 'Российский рубль', 'Российский рубль', NULL, NULL),
(2, '840', 'USD', 'Доллар США', 'Доллар США', NULL, NULL),
(3, '978', 'EUR', 'Евро', 'Евро', NULL, NULL),
(4, '156', 'CNY', 'Китайский юань', 'Китайский юань', NULL, NULL),
(5, '756', 'CHF', 'Швейцарский франк', 'Швейцарский франк', NULL, NULL),
(6, '826', 'GBP', 'Фунт стерлингов', 'Фунт стерлингов Соединенного королевства', NULL, NULL),
(7, '398', 'KZT', 'Тенге', 'Казахстанский тенге', NULL, NULL),
(8, '392', 'JPY', 'Иена', 'Японская иена', NULL, NULL),
(9, '784', 'AED', 'Дирхам ОАЭ', 'Дирхам Объединенных Арабских Эмиратов', '2026-12-10', NULL);

CREATE TABLE Options (
    _id INTEGER PRIMARY KEY,
    paratype INTEGER,
    paravalue TEXT
);
INSERT INTO Options (_id, paratype, paravalue) VALUES
(1, 0, '1.216|10.12.2026'),
(2, 1, '<p><b>Обновление базы данных 1.216 от 10.12.2026</b></p><ul><li>С 01.01.2027 изменены ставки таможенных сборов для отдельных товаров (<a href="doc:109">Постановление Правительства РФ № 1637</a>).</li><li>В классификатор валют добавлен дирхам ОАЭ.</li></ul>');
