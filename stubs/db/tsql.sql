-- Stand-in for SQL Server: the T-SQL behaviour the callers rely on, emulated in PostgreSQL (run as superuser in each database; rerunnable).
CREATE EXTENSION IF NOT EXISTS unaccent;

-- ISNULL
CREATE OR REPLACE FUNCTION isnull(anycompatible, anycompatible) RETURNS anycompatible LANGUAGE sql IMMUTABLE PARALLEL SAFE AS 'SELECT COALESCE($1, $2)';
CREATE OR REPLACE FUNCTION isnull(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE PARALLEL SAFE AS 'SELECT COALESCE($1, $2 <> 0)';
CREATE OR REPLACE FUNCTION isnull(text, text) RETURNS text LANGUAGE sql IMMUTABLE PARALLEL SAFE AS 'SELECT COALESCE($1, $2)';

-- bit = int in both directions, and int assigned to bit
CREATE OR REPLACE FUNCTION bool_eq_int(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1 = ($2 <> 0)';
CREATE OR REPLACE FUNCTION bool_ne_int(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1 <> ($2 <> 0)';
CREATE OR REPLACE FUNCTION int_eq_bool(integer, boolean) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS 'SELECT ($1 <> 0) = $2';
CREATE OR REPLACE FUNCTION int_ne_bool(integer, boolean) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS 'SELECT ($1 <> 0) <> $2';
DROP OPERATOR IF EXISTS = (boolean, integer);
DROP OPERATOR IF EXISTS <> (boolean, integer);
DROP OPERATOR IF EXISTS = (integer, boolean);
DROP OPERATOR IF EXISTS <> (integer, boolean);
CREATE OPERATOR =  (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = bool_eq_int, COMMUTATOR = =,  NEGATOR = <>);
CREATE OPERATOR <> (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = bool_ne_int, COMMUTATOR = <>, NEGATOR = =);
CREATE OPERATOR =  (LEFTARG = integer, RIGHTARG = boolean, FUNCTION = int_eq_bool, COMMUTATOR = =,  NEGATOR = <>);
CREATE OPERATOR <> (LEFTARG = integer, RIGHTARG = boolean, FUNCTION = int_ne_bool, COMMUTATOR = <>, NEGATOR = =);
UPDATE pg_cast SET castcontext = 'a' WHERE castsource = 'int4'::regtype AND casttarget = 'bool'::regtype;

-- string + string
DROP OPERATOR IF EXISTS + (text, text);
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);

-- varchar = int (non-numeric text is simply unequal)
CREATE OR REPLACE FUNCTION text_eq_int(text, integer) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT
  AS $$SELECT CASE WHEN $1 ~ '^\s*[-+]?[0-9]{1,9}\s*$' THEN $1::integer = $2 ELSE false END$$;
CREATE OR REPLACE FUNCTION text_ne_int(text, integer) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$SELECT NOT text_eq_int($1, $2)$$;
CREATE OR REPLACE FUNCTION int_eq_text(integer, text) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$SELECT text_eq_int($2, $1)$$;
CREATE OR REPLACE FUNCTION int_ne_text(integer, text) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS $$SELECT NOT text_eq_int($2, $1)$$;
DROP OPERATOR IF EXISTS = (text, integer);
DROP OPERATOR IF EXISTS <> (text, integer);
DROP OPERATOR IF EXISTS = (integer, text);
DROP OPERATOR IF EXISTS <> (integer, text);
CREATE OPERATOR =  (LEFTARG = text, RIGHTARG = integer, FUNCTION = text_eq_int, COMMUTATOR = =,  NEGATOR = <>);
CREATE OPERATOR <> (LEFTARG = text, RIGHTARG = integer, FUNCTION = text_ne_int, COMMUTATOR = <>, NEGATOR = =);
CREATE OPERATOR =  (LEFTARG = integer, RIGHTARG = text, FUNCTION = int_eq_text, COMMUTATOR = =,  NEGATOR = <>);
CREATE OPERATOR <> (LEFTARG = integer, RIGHTARG = text, FUNCTION = int_ne_text, COMMUTATOR = <>, NEGATOR = =);

-- strings sent as text go into timestamp, int and numeric columns, as SQL Server converts them
DROP CAST IF EXISTS (text AS timestamp);
DROP CAST IF EXISTS (text AS int4);
DROP CAST IF EXISTS (text AS numeric);
CREATE CAST (text AS timestamp) WITH INOUT AS IMPLICIT;
CREATE CAST (text AS int4) WITH INOUT AS ASSIGNMENT;
CREATE CAST (text AS numeric) WITH INOUT AS ASSIGNMENT;

-- catalog: sys.views, sys.databases, sp_columns
CREATE SCHEMA IF NOT EXISTS sys;
CREATE OR REPLACE VIEW sys.views AS SELECT c.relname::text AS name, c.oid AS object_id FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
  WHERE c.relkind IN ('v','m') AND n.nspname NOT IN ('pg_catalog','information_schema','sys');
CREATE OR REPLACE VIEW sys.databases AS SELECT datname::text AS name, oid::int AS database_id FROM pg_database WHERE NOT datistemplate;
CREATE OR REPLACE FUNCTION sp_columns(table_name text) RETURNS TABLE ("COLUMN_NAME" text, "TYPE_NAME" text, "LENGTH" int) LANGUAGE sql STABLE AS $$
  SELECT c.column_name::text,
    CASE c.data_type WHEN 'character varying' THEN 'nvarchar' WHEN 'character' THEN 'nchar' WHEN 'text' THEN 'ntext' WHEN 'boolean' THEN 'bit'
      WHEN 'integer' THEN 'int' WHEN 'numeric' THEN 'decimal' WHEN 'double precision' THEN 'float'
      WHEN 'timestamp without time zone' THEN 'datetime' ELSE c.data_type END,
    CASE WHEN c.character_maximum_length IS NOT NULL THEN c.character_maximum_length * 2 WHEN c.data_type = 'numeric' THEN c.numeric_precision + 2
      WHEN c.data_type = 'boolean' THEN 1 WHEN c.data_type = 'integer' THEN 4 WHEN c.data_type = 'bigint' THEN 8
      WHEN c.data_type = 'timestamp without time zone' THEN 16 END
  FROM information_schema.columns c WHERE c.table_schema = 'public' AND lower(c.table_name) = lower(sp_columns.table_name)
  ORDER BY c.ordinal_position $$;
