-- The tables the page's SQL reads and the two procedures it calls. Load order into an empty database:
--   stubs/SqlServer/tsql.sql, db/1-schema.sql, db/2-data.sql
-- Group codes are char(10) so that 'DEFAULT' equals 'DEFAULT   ', as in SQL Server.

CREATE TABLE master_chargegroup (chargegroup_code char(10) PRIMARY KEY, chargegroup_name varchar(50),
    chargegroup_type int, chargegroup_isdefault varchar(3));
CREATE TABLE config_brokeragemain (brokeragemain_id int PRIMARY KEY, brokeragemain_fromdate date);
-- chargebasis: 1 Inclusive, 2 Exclusive, 3 Not Applicable.
CREATE TABLE config_chargesetup (chargesetup_mainid int REFERENCES config_brokeragemain, chargesetup_chargetype char(2), chargesetup_chargebasis int,
    chargesetup_chargegroup char(10), chargesetup_createuser int, chargesetup_createdatetime timestamp);

CREATE TABLE tbl_master_exchange (exh_cntid int PRIMARY KEY, exh_shortname varchar(20));
CREATE TABLE tbl_master_companyexchange (exch_internalid int PRIMARY KEY, exch_compid varchar(10), exch_exchid int,
    exch_segmentid varchar(10), exch_membershiptype varchar(20));
CREATE TABLE tbl_master_segment (seg_id int PRIMARY KEY, seg_name varchar(20));

-- Rate tables: <X>_ExchangeSegmentID is tbl_master_companyexchange.exch_internalid;
-- the applicability is 'All But Selected', 'All', 'Selected' or 'None'.
CREATE TABLE config_servtax (servtax_datefrom date, servtax_dateto date, servtax_companyid varchar(10),
    servtax_exchangesegmentid varchar(10), servtax_chargegroupid char(10), servtax_chargeto varchar(20));
CREATE TABLE config_gst (gst_datefrom date, gst_dateto date, gst_companyid varchar(10),
    gst_exchangesegmentid varchar(10), gst_chargegroupid char(10), gst_chargeto varchar(20));
CREATE TABLE config_sebifee (sebifee_datefrom date, sebifee_dateto date, sebifee_companyid varchar(10),
    sebifee_exchangesegmentid varchar(10), sebifee_chargegroupid char(10), sebifee_applicablefor varchar(20));
CREATE TABLE config_dematcharges (dematcharges_datefrom date, dematcharges_dateto date, dematcharges_companyid varchar(10),
    dematcharges_exchangesegmentid varchar(10), dematcharges_chargegroupid char(10), dematcharges_applicablefor varchar(20));
CREATE TABLE config_stampduty (stampduty_datefrom date, stampduty_dateto date, stampduty_companyid varchar(10),
    stampduty_exchangesegmentid varchar(10), stampduty_chargegroupid char(10), stampduty_applicablefor varchar(20));
CREATE TABLE config_sttrates (sttrates_datefrom date, sttrates_dateto date, sttrates_companyid varchar(10),
    sttrates_exchangesegmentid varchar(10), sttrates_chargegroupid char(10), sttrates_applicablefor varchar(20));
CREATE TABLE config_trancharge (trancharge_datefrom date, trancharge_dateto date, trancharge_companyid varchar(10),
    trancharge_exchangesegmentid varchar(10), trancharge_chargegroupid char(10), trancharge_applicablefor varchar(20));
CREATE TABLE config_clearingcharge (clearingcharge_datefrom date, clearingcharge_dateto date, clearingcharge_companyid varchar(10),
    clearingcharge_exchangesegmentid varchar(10), clearingcharge_chargegroupid char(10), clearingcharge_applicablefor varchar(20));
CREATE TABLE config_cttrates (cttrates_datefrom date, cttrates_dateto date, cttrates_companyid varchar(10),
    cttrates_exchangesegmentid varchar(10), cttrates_chargegroupid char(10), cttrates_applicablefor varchar(20));
CREATE TABLE config_rmsfee (rmsfee_datefrom date, rmsfee_dateto date, rmsfee_companyid varchar(10),
    rmsfee_segmentid varchar(10), rmsfee_chargegroup char(10), rmsfee_applicablefor varchar(20));
CREATE TABLE config_ipftcharge (ipftcharge_datefrom date, ipftcharge_dateto date, ipftcharge_companyid varchar(10),
    ipftcharge_exchangesegmentid varchar(10), ipftcharge_chargegroupid char(10), ipftcharge_applicablefor varchar(20));

-- The procedures take the page's parameters as text (values arrive untyped): a basis is '1'..'3', '' or NULL;
-- a group is a code, or ' ' / NULL for none. pagesegment and segment are accepted and not read.
-- BrokerageChargeUpdate: each charge with a group gets its row updated (or inserted when it had none);
-- a charge whose group is blank loses its row.
CREATE PROCEDURE brokeragechargeupdate(chargesetup_mainid text = NULL,
    chargesetup_servtaxbasis text = NULL, chargesetup_servtaxgroup text = NULL,
    chargesetup_gstbasis text = NULL, chargesetup_gstgroup text = NULL,
    chargesetup_sttbasis text = NULL, chargesetup_sttgroup text = NULL,
    chargesetup_tranchargebasis text = NULL, chargesetup_tranchargegroup text = NULL,
    chargesetup_stampdutybasis text = NULL, chargesetup_stampdutygroup text = NULL,
    chargesetup_dematchargebasis text = NULL, chargesetup_dematchargegroup text = NULL,
    chargesetup_sebifeebasis text = NULL, chargesetup_sebifeegroup text = NULL,
    chargesetup_ipftbasis text = NULL, chargesetup_ipftgroup text = NULL,
    chargesetup_clearancechargebasis text = NULL, chargesetup_clearancechargegroup text = NULL,
    chargesetup_cttbasis text = NULL, chargesetup_cttschemegroup text = NULL,
    chargesetup_rmsbasis text = NULL, chargesetup_rmsgroup text = NULL,
    chargesetup_exchangefeebasis text = NULL, chargesetup_exchangefeegroup text = NULL,
    chargesetup_tradingfeebasis text = NULL, chargesetup_tradingfeegroup text = NULL,
    chargesetup_clearingfeebasis text = NULL, chargesetup_clearingfeegroup text = NULL,
    chargesetup_settlementfeebasis text = NULL, chargesetup_settlementfeegroup text = NULL,
    chargesetup_tradeincentivebasis text = NULL, chargesetup_tradeincentivegroup text = NULL,
    chargesetup_createuser text = NULL, chargesetup_createdatetime text = NULL,
    chargesetup_pagesegment text = NULL, chargesetup_segment text = NULL)
LANGUAGE plpgsql AS $$
DECLARE
    m int := trim(chargesetup_mainid)::int;
    u int := nullif(trim(chargesetup_createuser), '')::int;
    d timestamp := nullif(trim(chargesetup_createdatetime), '')::timestamp;
BEGIN
    WITH v AS (SELECT t, nullif(trim(b), '')::int AS b, nullif(trim(g), '')::char(10) AS g FROM (VALUES
            ('ST', chargesetup_servtaxbasis, chargesetup_servtaxgroup), ('GS', chargesetup_gstbasis, chargesetup_gstgroup),
            ('SX', chargesetup_sttbasis, chargesetup_sttgroup), ('TX', chargesetup_tranchargebasis, chargesetup_tranchargegroup),
            ('SD', chargesetup_stampdutybasis, chargesetup_stampdutygroup),
            ('DM', chargesetup_dematchargebasis, chargesetup_dematchargegroup),
            ('SF', chargesetup_sebifeebasis, chargesetup_sebifeegroup), ('IP', chargesetup_ipftbasis, chargesetup_ipftgroup),
            ('CL', chargesetup_clearancechargebasis, chargesetup_clearancechargegroup),
            ('CT', chargesetup_cttbasis, chargesetup_cttschemegroup), ('RM', chargesetup_rmsbasis, chargesetup_rmsgroup),
            ('EF', chargesetup_exchangefeebasis, chargesetup_exchangefeegroup),
            ('TF', chargesetup_tradingfeebasis, chargesetup_tradingfeegroup),
            ('XC', chargesetup_clearingfeebasis, chargesetup_clearingfeegroup),
            ('XS', chargesetup_settlementfeebasis, chargesetup_settlementfeegroup),
            ('TI', chargesetup_tradeincentivebasis, chargesetup_tradeincentivegroup)) AS x(t, b, g)),
    del AS (DELETE FROM config_chargesetup c USING v
            WHERE c.chargesetup_mainid = m AND c.chargesetup_chargetype = v.t AND v.g IS NULL),
    upd AS (UPDATE config_chargesetup c SET chargesetup_chargebasis = v.b, chargesetup_chargegroup = v.g FROM v
            WHERE c.chargesetup_mainid = m AND c.chargesetup_chargetype = v.t AND v.g IS NOT NULL)
    INSERT INTO config_chargesetup (chargesetup_mainid, chargesetup_chargetype, chargesetup_chargebasis,
            chargesetup_chargegroup, chargesetup_createuser, chargesetup_createdatetime)
    SELECT m, v.t, v.b, v.g, u, d FROM v WHERE v.g IS NOT NULL AND NOT EXISTS
        (SELECT 1 FROM config_chargesetup c WHERE c.chargesetup_mainid = m AND c.chargesetup_chargetype = v.t);
END $$;

-- BrokerageChargeInsert: one row per charge whose group is not blank, for a main id that has none yet;
-- that is what the update does for such an id.
CREATE PROCEDURE brokeragechargeinsert(chargesetup_mainid text = NULL,
    chargesetup_servtaxbasis text = NULL, chargesetup_servtaxgroup text = NULL,
    chargesetup_gstbasis text = NULL, chargesetup_gstgroup text = NULL,
    chargesetup_sttbasis text = NULL, chargesetup_sttgroup text = NULL,
    chargesetup_tranchargebasis text = NULL, chargesetup_tranchargegroup text = NULL,
    chargesetup_stampdutybasis text = NULL, chargesetup_stampdutygroup text = NULL,
    chargesetup_dematchargebasis text = NULL, chargesetup_dematchargegroup text = NULL,
    chargesetup_sebifeebasis text = NULL, chargesetup_sebifeegroup text = NULL,
    chargesetup_ipftbasis text = NULL, chargesetup_ipftgroup text = NULL,
    chargesetup_clearancechargebasis text = NULL, chargesetup_clearancechargegroup text = NULL,
    chargesetup_cttbasis text = NULL, chargesetup_cttschemegroup text = NULL,
    chargesetup_rmsbasis text = NULL, chargesetup_rmsgroup text = NULL,
    chargesetup_exchangefeebasis text = NULL, chargesetup_exchangefeegroup text = NULL,
    chargesetup_tradingfeebasis text = NULL, chargesetup_tradingfeegroup text = NULL,
    chargesetup_clearingfeebasis text = NULL, chargesetup_clearingfeegroup text = NULL,
    chargesetup_settlementfeebasis text = NULL, chargesetup_settlementfeegroup text = NULL,
    chargesetup_tradeincentivebasis text = NULL, chargesetup_tradeincentivegroup text = NULL,
    chargesetup_createuser text = NULL, chargesetup_createdatetime text = NULL,
    chargesetup_pagesegment text = NULL, chargesetup_segment text = NULL)
LANGUAGE plpgsql AS $$
BEGIN
    CALL brokeragechargeupdate(
        chargesetup_mainid, chargesetup_servtaxbasis, chargesetup_servtaxgroup, chargesetup_gstbasis,
        chargesetup_gstgroup, chargesetup_sttbasis, chargesetup_sttgroup, chargesetup_tranchargebasis,
        chargesetup_tranchargegroup, chargesetup_stampdutybasis, chargesetup_stampdutygroup,
        chargesetup_dematchargebasis, chargesetup_dematchargegroup, chargesetup_sebifeebasis, chargesetup_sebifeegroup,
        chargesetup_ipftbasis, chargesetup_ipftgroup, chargesetup_clearancechargebasis, chargesetup_clearancechargegroup,
        chargesetup_cttbasis, chargesetup_cttschemegroup, chargesetup_rmsbasis, chargesetup_rmsgroup,
        chargesetup_exchangefeebasis, chargesetup_exchangefeegroup, chargesetup_tradingfeebasis,
        chargesetup_tradingfeegroup, chargesetup_clearingfeebasis, chargesetup_clearingfeegroup,
        chargesetup_settlementfeebasis, chargesetup_settlementfeegroup, chargesetup_tradeincentivebasis,
        chargesetup_tradeincentivegroup, chargesetup_createuser, chargesetup_createdatetime, chargesetup_pagesegment,
        chargesetup_segment);
END $$;
