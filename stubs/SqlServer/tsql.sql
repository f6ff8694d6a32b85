-- Stands in for SQL Server: the T-SQL that the page's given SQL uses and PostgreSQL lacks.
-- Loaded into the database before the schema (db/).
CREATE OR REPLACE FUNCTION isnull(a anycompatible, b anycompatible) RETURNS anycompatible
    LANGUAGE sql IMMUTABLE AS 'SELECT coalesce(a, b)';

CREATE OR REPLACE FUNCTION getdate() RETURNS timestamp
    LANGUAGE sql STABLE AS 'SELECT localtimestamp(3)';

-- String concatenation with +; a char(n) value keeps its trailing blanks, as in SQL Server.
-- concat() prints a char(n) argument through its output function, which keeps the padding;
-- STRICT gives NULL when either side is NULL, as + does in SQL Server.
CREATE OR REPLACE FUNCTION tsql_concat(a text, b text) RETURNS text
    LANGUAGE sql IMMUTABLE STRICT AS 'SELECT a || b';
CREATE OR REPLACE FUNCTION tsql_concat_bpchar(a text, b bpchar) RETURNS text
    LANGUAGE sql IMMUTABLE STRICT AS 'SELECT concat(a, b)';

CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = tsql_concat);
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = bpchar, FUNCTION = tsql_concat_bpchar);
