-- Base des cellules GSM de Calderio : cell_id, identifiant de la cellule, et c_com, le code INSEE
-- de sa commune. La cellule 9999 pointe sur un code qu'aucune commune de calderio ne porte.
CREATE TABLE cell (cell_id INTEGER PRIMARY KEY, c_com INTEGER);
INSERT INTO cell VALUES (1234, 75056);
INSERT INTO cell VALUES (5678, 69123);
INSERT INTO cell VALUES (4321, 35238);
INSERT INTO cell VALUES (8765, 13055);
INSERT INTO cell VALUES (9999, 99999);
