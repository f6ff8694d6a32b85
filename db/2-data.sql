-- A small data set (load after 1-schema.sql). Sign-in session values:
--   cash:      userid 1, LastCompany COR0000001, userlastsegment 1,  SegmentName NSE-CM,   ExchangeSegmentID 1
--   commodity: userid 1, LastCompany COR0000001, userlastsegment 15, SegmentName MCX-COMM, ExchangeSegmentID 10
--   KeyVal1 1 or 2. Plan 1 has saved charges (?id=1 shows them, Save updates); plan 2 has none
--   (?id=ADD/2 writes the defaults; ?id=2 then Save inserts).
INSERT INTO tbl_master_exchange VALUES (1, 'NSE'), (2, 'MCX');
-- exch_internalid is the company segment id the rate rows use.
INSERT INTO tbl_master_companyexchange VALUES (1, 'COR0000001', 1, 'CM', 'TM'), (10, 'COR0000001', 2, 'COMM', 'TM');
INSERT INTO tbl_master_segment VALUES (1, 'NSE-CM'), (15, 'MCX-COMM');
INSERT INTO master_chargegroup VALUES ('DEFAULT', 'Default Rates', 2, 'yes'), ('SPECIAL', 'Special Rates', 2, 'no');
INSERT INTO config_brokeragemain VALUES (1, '2026-04-01'), (2, '2026-04-01');
INSERT INTO config_chargesetup VALUES (1, 'ST', 1, 'SPECIAL', 1, '2026-04-01 10:00'), (1, 'GS', 2, 'DEFAULT', 1, '2026-04-01 10:00'),
    (1, 'SX', 2, 'DEFAULT', 1, '2026-04-01 10:00'), (1, 'TX', 1, 'DEFAULT', 1, '2026-04-01 10:00'),
    (1, 'SD', 2, 'DEFAULT', 1, '2026-04-01 10:00'), (1, 'DM', 1, 'DEFAULT', 1, '2026-04-01 10:00'),
    (1, 'SF', 1, 'DEFAULT', 1, '2026-04-01 10:00'), (1, 'IP', 2, 'DEFAULT', 1, '2026-04-01 10:00'),
    (1, 'CL', 1, 'DEFAULT', 1, '2026-04-01 10:00'), (1, 'CT', 2, 'DEFAULT', 1, '2026-04-01 10:00'),
    (1, 'RM', 2, 'DEFAULT', 1, '2026-04-01 10:00');

-- Rates in force from 2026-01-01 (open-ended) for segment 1 (NSE-CM) and 10 (MCX-COMM).
INSERT INTO config_servtax VALUES ('2026-01-01', NULL, 'COR0000001', 1, 'DEFAULT', 'All But Selected'),
    ('2026-01-01', NULL, 'COR0000001', 10, 'DEFAULT', 'All'), ('2026-01-01', NULL, 'COR0000001', 1, 'SPECIAL', 'None'),
    ('2025-01-01', '2025-12-31', 'COR0000001', 1, 'DEFAULT', 'None');
INSERT INTO config_gst VALUES ('2026-01-01', NULL, 'COR0000001', 1, 'DEFAULT', 'All'),
    ('2026-01-01', NULL, 'COR0000001', 10, 'DEFAULT', 'All But Selected'), ('2026-01-01', NULL, 'COR0000001', 1, 'SPECIAL', 'Selected');
INSERT INTO config_sebifee VALUES ('2026-01-01', NULL, 'COR0000001', 1, 'DEFAULT', 'Selected'),
    ('2026-01-01', NULL, 'COR0000001', 10, 'DEFAULT', 'None');
INSERT INTO config_dematcharges VALUES ('2026-01-01', NULL, 'COR0000001', 1, 'DEFAULT', 'None'),
    ('2026-01-01', NULL, 'COR0000001', 10, 'DEFAULT', 'Selected');
INSERT INTO config_stampduty VALUES ('2026-01-01', NULL, 'COR0000001', 1, 'DEFAULT', 'All But Selected'),
    ('2026-01-01', NULL, 'COR0000001', 10, 'DEFAULT', 'All');
INSERT INTO config_sttrates VALUES ('2026-01-01', NULL, 'COR0000001', 1, 'DEFAULT', 'All');
INSERT INTO config_trancharge VALUES ('2026-01-01', NULL, 'COR0000001', 1, 'DEFAULT', 'Selected'),
    ('2026-01-01', NULL, 'COR0000001', 10, 'DEFAULT', 'All But Selected');
INSERT INTO config_clearingcharge VALUES ('2026-01-01', NULL, 'COR0000001', 1, 'DEFAULT', 'None'),
    ('2026-01-01', NULL, 'COR0000001', 10, 'DEFAULT', 'Selected');
INSERT INTO config_cttrates VALUES ('2026-01-01', NULL, 'COR0000001', 10, 'DEFAULT', 'None');
INSERT INTO config_rmsfee VALUES ('2026-01-01', NULL, 'COR0000001', 10, 'DEFAULT', 'All But Selected');
INSERT INTO config_ipftcharge VALUES ('2026-01-01', NULL, 'COR0000001', 1, 'DEFAULT', 'All But Selected'),
    ('2026-01-01', NULL, 'COR0000001', 10, 'DEFAULT', 'All');
