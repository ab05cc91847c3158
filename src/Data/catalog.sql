-- ObriVan catalog: the schema of the local database and a small catalog of drivers, their cans
-- and configurable items, and field adjustable luminaires; plus the default settings rows.
-- Tables are named after the model classes and hold their properties as columns.

CREATE TABLE input_voltage (InputVoltageID integer PRIMARY KEY NOT NULL, InputVoltage varchar, HighLine integer, LowLine integer);
INSERT INTO input_voltage VALUES (1, '120-277', 277, 120);
INSERT INTO input_voltage VALUES (2, '347-480', 480, 347);
INSERT INTO input_voltage VALUES (3, '277', 277, 277);

CREATE TABLE dimmer (DimmerID integer PRIMARY KEY NOT NULL, DimmerDesc varchar);
INSERT INTO dimmer VALUES (1, '0-10V');
INSERT INTO dimmer VALUES (2, 'DALI');
INSERT INTO dimmer VALUES (3, 'Phase Cut');
INSERT INTO dimmer VALUES (4, 'Step Dimming');

CREATE TABLE driver_can (DriverCanID integer PRIMARY KEY NOT NULL, DriverCanDesc varchar, DriverCanCode varchar, DriverCanImageFileName varchar,
  DriverCanLength float, DriverCanWidth float, DriverCanHeight float, DriverCanMountingLength varchar, LeadExitID integer);
INSERT INTO driver_can VALUES (1, 'Linear', 'LN', 'linear_can.png', 9.5, 1.18, 1.0, '9.1', 1);
INSERT INTO driver_can VALUES (2, 'Square can', 'SQ', 'square_can.png', 5.2, 3.0, 1.4, '4.8', 1);
INSERT INTO driver_can VALUES (3, 'Outdoor', 'OD', 'outdoor_can.png', 7.9, 2.4, 1.6, '7.4', 2);

-- ProductDisplayStatusID: 0 hidden, 1 shown on request, 2 shown by default.
CREATE TABLE bllst_catalog_list (CatalogID integer PRIMARY KEY NOT NULL, CatalogNum varchar, MaxI_Out_mA float, MinDimLevel_Percentage integer,
  MaxW_Out integer, MinV_Out integer, MaxV_Out integer, Min_Tune_Percentage integer, DriverFloor integer, Description varchar,
  V_MaxGridline integer, I_MaxGridline integer, ProductDisplayStatusID integer, MDC_Revision integer, DriverOutputClassificationID integer,
  DimmerID integer, DriverCanID integer, InputVoltageID integer, DataSheetURL varchar, AUX_Voltage integer);
INSERT INTO bllst_catalog_list VALUES (101, 'OVL20-500-UNV', 500, 10, 20, 15, 40, 20, 6554, 'Linear 20 W, 500 mA', 40, 500, 2, 1, 1, 1, 1, 1, '', 0);
INSERT INTO bllst_catalog_list VALUES (102, 'OVL25-700-UNV', 700, 10, 25, 18, 36, 20, 6554, 'Linear 25 W, 700 mA', 36, 700, 2, 1, 1, 1, 1, 1, '', 0);
INSERT INTO bllst_catalog_list VALUES (103, 'OVL40-1050-UNV', 1050, 10, 40, 20, 38, 20, 6554, 'Linear 40 W, 1050 mA', 38, 1050, 2, 1, 1, 1, 1, 1, '', 0);
INSERT INTO bllst_catalog_list VALUES (104, 'OVS50-1400-UNV', 1400, 10, 50, 25, 36, 20, 6554, 'Square can 50 W, 1400 mA', 36, 1400, 2, 1, 1, 1, 2, 1, '', 0);
INSERT INTO bllst_catalog_list VALUES (105, 'OVS60-1400-HV', 1400, 10, 60, 25, 43, 20, 6554, 'Square can 60 W, 1400 mA, 347-480 V', 43, 1400, 2, 1, 1, 1, 2, 2, '', 0);
INSERT INTO bllst_catalog_list VALUES (106, 'OVO100-2100-UNV', 2100, 10, 100, 30, 48, 20, 6554, 'Outdoor 100 W, 2100 mA', 48, 2100, 1, 1, 1, 1, 3, 1, '', 0);
INSERT INTO bllst_catalog_list VALUES (107, 'OVL30-700-DALI', 700, 1, 30, 20, 42, 20, 655, 'Linear 30 W, 700 mA, DALI', 42, 700, 2, 1, 1, 2, 1, 1, '', 0);
INSERT INTO bllst_catalog_list VALUES (108, 'OVS75-1750-HV', 1750, 10, 75, 25, 43, 20, 6554, 'Square can 75 W, 1750 mA, 347-480 V', 43, 1750, 0, 1, 1, 1, 2, 2, '', 0);

-- Items: 3 dimming curve, 4 driver trim (output current), 5 trim floor (dimming level),
-- 6 full bright, 7 minimum dim and 8 dim to off control voltage (millivolts).
CREATE TABLE configurable_item_per_driver (ConfigurableItemPerDriverID integer PRIMARY KEY NOT NULL, CatalogID integer, ConfigurableItemID integer,
  ConfigurationConditionsID integer, ConfigurationDataSize_Bytes integer, ConfigurationExtremesValuesID integer, DefaultValue integer,
  MinBinaryValue integer, MaxBinaryValue integer);
INSERT INTO configurable_item_per_driver VALUES (1, 101, 3, 1, 1, 1, 8, 8, 16);
INSERT INTO configurable_item_per_driver VALUES (2, 101, 4, 1, 2, 1, 65535, 26214, 65535);
INSERT INTO configurable_item_per_driver VALUES (3, 101, 5, 1, 2, 1, 6554, 6554, 65535);
INSERT INTO configurable_item_per_driver VALUES (4, 101, 6, 1, 2, 1, 9000, 5000, 10000);
INSERT INTO configurable_item_per_driver VALUES (5, 101, 7, 1, 2, 1, 1000, 500, 3000);
INSERT INTO configurable_item_per_driver VALUES (6, 101, 8, 1, 2, 1, 500, 0, 1000);
INSERT INTO configurable_item_per_driver VALUES (7, 102, 3, 1, 1, 1, 8, 8, 16);
INSERT INTO configurable_item_per_driver VALUES (8, 102, 4, 1, 2, 1, 65535, 13107, 65535);
INSERT INTO configurable_item_per_driver VALUES (9, 102, 5, 1, 2, 1, 6554, 6554, 65535);
INSERT INTO configurable_item_per_driver VALUES (10, 102, 6, 1, 2, 1, 9000, 5000, 10000);
INSERT INTO configurable_item_per_driver VALUES (11, 102, 7, 1, 2, 1, 1000, 500, 3000);
INSERT INTO configurable_item_per_driver VALUES (12, 102, 8, 1, 2, 1, 500, 0, 1000);
INSERT INTO configurable_item_per_driver VALUES (13, 103, 3, 1, 1, 1, 8, 8, 16);
INSERT INTO configurable_item_per_driver VALUES (14, 103, 4, 1, 2, 1, 65535, 19661, 65535);
INSERT INTO configurable_item_per_driver VALUES (15, 103, 5, 1, 2, 1, 6554, 6554, 62259);
INSERT INTO configurable_item_per_driver VALUES (16, 103, 6, 1, 2, 1, 9500, 6000, 10000);
INSERT INTO configurable_item_per_driver VALUES (17, 103, 7, 1, 2, 1, 1000, 500, 3000);
INSERT INTO configurable_item_per_driver VALUES (18, 103, 8, 1, 2, 1, 500, 0, 1000);
INSERT INTO configurable_item_per_driver VALUES (19, 104, 3, 1, 1, 1, 8, 8, 16);
INSERT INTO configurable_item_per_driver VALUES (20, 104, 4, 1, 2, 1, 65535, 26214, 65535);
INSERT INTO configurable_item_per_driver VALUES (21, 104, 5, 1, 2, 1, 6554, 6554, 65535);
INSERT INTO configurable_item_per_driver VALUES (22, 104, 6, 1, 2, 1, 9000, 5000, 10000);
INSERT INTO configurable_item_per_driver VALUES (23, 104, 7, 1, 2, 1, 1000, 500, 3000);
INSERT INTO configurable_item_per_driver VALUES (24, 104, 8, 1, 2, 1, 500, 0, 1000);
INSERT INTO configurable_item_per_driver VALUES (25, 105, 4, 1, 2, 1, 65535, 26214, 65535);
INSERT INTO configurable_item_per_driver VALUES (26, 105, 5, 1, 2, 1, 6554, 6554, 65535);
INSERT INTO configurable_item_per_driver VALUES (27, 106, 4, 1, 2, 1, 65535, 32768, 65535);
INSERT INTO configurable_item_per_driver VALUES (28, 106, 5, 1, 2, 1, 6554, 6554, 65535);
INSERT INTO configurable_item_per_driver VALUES (29, 107, 3, 1, 1, 1, 8, 8, 16);
INSERT INTO configurable_item_per_driver VALUES (30, 107, 4, 1, 2, 1, 65535, 13107, 65535);
INSERT INTO configurable_item_per_driver VALUES (31, 107, 5, 1, 2, 1, 655, 655, 65535);
INSERT INTO configurable_item_per_driver VALUES (32, 108, 4, 1, 2, 1, 65535, 26214, 65535);
INSERT INTO configurable_item_per_driver VALUES (33, 108, 5, 1, 2, 1, 6554, 6554, 65535);

CREATE TABLE physical_interface_per_driver (PhysicalInterfacePerDriverID integer PRIMARY KEY NOT NULL, CatalogID integer, PhysicalInterfaceID integer);
INSERT INTO physical_interface_per_driver VALUES (1, 101, 1);
INSERT INTO physical_interface_per_driver VALUES (2, 102, 1);
INSERT INTO physical_interface_per_driver VALUES (3, 103, 1);
INSERT INTO physical_interface_per_driver VALUES (4, 104, 1);
INSERT INTO physical_interface_per_driver VALUES (5, 105, 1);
INSERT INTO physical_interface_per_driver VALUES (6, 106, 1);
INSERT INTO physical_interface_per_driver VALUES (7, 107, 1);
INSERT INTO physical_interface_per_driver VALUES (8, 107, 2);
INSERT INTO physical_interface_per_driver VALUES (9, 108, 1);

-- A luminaire's LED current in A is D·L³ + C·L² + B·L + A of its lumen output L.
-- LuminaireMinDimLevelExplanationID: 1 percent of the driver's maximum current, 2 of the output current.
CREATE TABLE luminaire_catalog_number_list (LuminaireCatalogNumberID integer PRIMARY KEY NOT NULL, BaseLuminaireCatalogNumber varchar NOT NULL,
  QtyLED_LightBar integer, LED_LightBarID integer, LumensOfI_LED_D float, LumensOfI_LED_C float, LumensOfI_LED_B float, LumensOfI_LED_A float,
  I_LED_OfLumens_D float, I_LED_OfLumens_C float, I_LED_OfLumens_B float, I_LED_OfLumens_A float, CatalogID integer,
  LuminaireDescriptionID integer, DriverProgOutputCurrentMax_mA integer, DriverProgOutputCurrentMin_mA integer, LuminaireMinDimLevel float,
  LuminaireMinDimLevelExplanationID integer, MaxProgrammableLumens integer, MinProgrammableLumens integer, DeltaProgrammableLumens integer);
INSERT INTO luminaire_catalog_number_list VALUES (1, 'FAL24', 2, 1, 0, 0, 0, 0, 0, 0.000000002, 0.00018, 0.05, 103, 1, 1000, 608, 20, 2, 5000, 3000, 250);
INSERT INTO luminaire_catalog_number_list VALUES (2, 'FALHB', 4, 2, 0, 0, 0, 0, 0, 0, 0.0001, 0.1, 104, 2, 1300, 900, 10, 1, 12000, 8000, 500);

CREATE TABLE luminaire_table (LuminaireOrderingCodeID integer PRIMARY KEY NOT NULL, LuminaireCatalogNumber varchar, OrderingCode varchar,
  LuminaireDescriptionID integer, NominalLumens integer, P_In integer, LumensPerWatt integer, CRI integer, CCT varchar, InputVoltageID integer,
  DriverSetCurrent_mA integer, DLC_QPL_ListingID integer, LuminaireCatalogNumberID integer);
INSERT INTO luminaire_table VALUES (1, 'FAL24-5000LM-40K', 'FAL24-5000LM-40K-UNV', 1, 5000, 38, 132, 80, '4000K', 1, 1000, 1, 1);
INSERT INTO luminaire_table VALUES (2, 'FALHB-12000LM-50K', 'FALHB-12000LM-50K-UNV', 2, 12000, 48, 150, 80, '5000K', 1, 1300, 1, 2);

CREATE TABLE SettingsClass (Id integer PRIMARY KEY AUTOINCREMENT NOT NULL, Driver_Options integer, Option_Name varchar);
INSERT INTO SettingsClass VALUES (1, 0, 'DriverList');
INSERT INTO SettingsClass VALUES (2, 0, 'Programming Option');

CREATE TABLE CustomDriverListTable (CatalogID integer PRIMARY KEY NOT NULL, CatalogNum varchar, CustomDriver_selected integer, ProductDisplayStatusID integer);
