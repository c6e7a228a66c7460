-- Base currency rates of the app's web server (the stand-in of the Bank of Russia rate feed).
-- The rate letter, the daily rate page and the seeded CurrencyRates rows all compute the rate of a
-- currency on a date D as round(rate * (1 + 0.001 * (day-of-year of D mod 7)), 4), for "units"
-- units of the currency. Rows are listed in the order the letter and the page show them.
CREATE TABLE BaseRates (
    _id INTEGER PRIMARY KEY,
    code TEXT,
    alphacode TEXT,
    units INTEGER,
    name TEXT,
    rate TEXT
);
INSERT INTO BaseRates (_id, code, alphacode, units, name, rate) VALUES
(1, '840', 'USD', 1, 'Доллар США', '78.1234'),
(2, '978', 'EUR', 1, 'Евро', '91.4520'),
(3, '156', 'CNY', 10, 'Китайский юань', '108.7650'),
(4, '756', 'CHF', 1, 'Швейцарский франк', '97.3310'),
(5, '826', 'GBP', 1, 'Фунт стерлингов Соединенного королевства', '104.2280'),
(6, '398', 'KZT', 100, 'Казахстанский тенге', '15.3020'),
(7, '392', 'JPY', 100, 'Японская иена', '51.8740');
