-- The points-to-amount table: per organization, a number of points and the amount it is worth.
CREATE TABLE IF NOT EXISTS IntegralAmount (
    Integral numeric NOT NULL,
    Amount numeric NOT NULL,
    OrganizationID varchar(20)
);
