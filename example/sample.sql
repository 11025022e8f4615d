-- Rows of the sample, for the SQLite stand-in after stubs/intex.sql.
INSERT INTO HRSTAMM VALUES ('Li', 'Wei', 'LIWEI01');
INSERT INTO KDSTAMM VALUES ('00', '00001041');
INSERT INTO WBBEW VALUES ('00076542');
INSERT INTO SDDAT VALUES ('0022', printf('%-22s00', '00ART'), printf('%-47s%s', 'Article numbers', '000316'));
INSERT INTO ABPOS VALUES ('00', '24', '000815', '001', 'F', 'D0815', '  1', 'RED', 'STD');
INSERT INTO ABPOS VALUES ('00', '24', '000815', '002', 'F', 'D0815', '  1', 'RED', 'STD');
INSERT INTO ABAUFM VALUES ('00', '24', '000815', '001', '02');
INSERT INTO ABAUFM VALUES ('00', '24', '000815', '002', '05');
