-- The game's SQLite databases: schema and rows. make_db.py builds Resources/Database/master.bytes, user.bytes and device.bytes from it.
-- mst_*: master data (ORMAccessMst). tbl_*: the player's data (ORMAccess, ORMAccessDeviceId), empty at first.
-- Columns follow the row classes (Mst_* in SimpleSQL/ORMAccessMst.cs, Tbl_* in Tbl_User.cs, tbl_device_id in ORMAccessDeviceId.cs)
-- and the order the game's INSERT ... VALUES statements use.

-- ===== master =====

-- hamsters (id = image id; purchase 0: can visit as a guest; stage_no -3: born by pairing, condition_patterns1 = per mille)
CREATE TABLE mst_cat (id INTEGER PRIMARY KEY, name TEXT, image_id INTEGER, need_star INTEGER, like_recipe_id INTEGER, eating_exp INTEGER, purchase INTEGER, name_en TEXT, pattern_id INTEGER, need_stroke INTEGER, need_eat INTEGER, skill_id INTEGER, skill_score_id INTEGER, skill_value INTEGER, stage_no INTEGER, condition_patterns1 INTEGER, condition_patterns1_value INTEGER, condition_patterns2 INTEGER, condition_patterns2_value INTEGER, condition_patterns3 INTEGER, condition_patterns3_value INTEGER, description TEXT);
INSERT INTO mst_cat VALUES (1, 'ハム', 1, 0, 3, 10, 0, 'Ham', 1, 10, 5, 1, 2, 10, 0, 0, 0, 0, 0, 0, 0, 'Ham');
INSERT INTO mst_cat VALUES (2, 'チョコ', 2, 0, 4, 10, 0, 'Choco', 1, 20, 10, 2, 3, 10, 0, 0, 0, 0, 0, 0, 0, 'Choco');
INSERT INTO mst_cat VALUES (3, 'ミルク', 3, 5, 8, 10, 0, 'Milk', 1, 30, 15, 3, 1, 10, 0, 0, 0, 0, 0, 0, 0, 'Milk');
INSERT INTO mst_cat VALUES (4, 'クルミ', 4, 10, 12, 10, 0, 'Walnut', 1, 40, 20, 1, 2, 10, 0, 0, 0, 0, 0, 0, 0, 'Walnut');
INSERT INTO mst_cat VALUES (5, 'ゴマ', 5, 15, 16, 10, 0, 'Sesame', 1, 50, 25, 2, 3, 10, 0, 0, 0, 0, 0, 0, 0, 'Sesame');
INSERT INTO mst_cat VALUES (6, 'モモ', 6, 20, 17, 10, 0, 'Momo', 1, 60, 30, 3, 1, 10, 0, 0, 0, 0, 0, 0, 0, 'Momo');
INSERT INTO mst_cat VALUES (7, 'キング', 7, 0, 5, 10, 1, 'King', 1, 70, 35, 1, 2, 10, 0, 0, 0, 0, 0, 0, 0, 'King');
INSERT INTO mst_cat VALUES (8, 'ベビーハム', 8, 0, 6, 10, 0, 'Baby Ham', 1, 80, 40, 2, 3, 10, -3, 300, 0, 0, 0, 0, 0, 'Baby Ham');
-- the hamsters that only a present or a badge gives (stage_no -1: not shown until owned; CollectionManager names 25, 26, 27, 51, 52)
INSERT INTO mst_cat VALUES (9, 'ハムスター9', 9, 0, 3, 10, 1, 'Hamster 9', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 9');
INSERT INTO mst_cat VALUES (10, 'ハムスター10', 10, 0, 3, 10, 1, 'Hamster 10', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 10');
INSERT INTO mst_cat VALUES (11, 'ハムスター11', 11, 0, 3, 10, 1, 'Hamster 11', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 11');
INSERT INTO mst_cat VALUES (12, 'ハムスター12', 12, 0, 3, 10, 1, 'Hamster 12', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 12');
INSERT INTO mst_cat VALUES (13, 'ハムスター13', 13, 0, 3, 10, 1, 'Hamster 13', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 13');
INSERT INTO mst_cat VALUES (14, 'ハムスター14', 14, 0, 3, 10, 1, 'Hamster 14', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 14');
INSERT INTO mst_cat VALUES (15, 'ハムスター15', 15, 0, 3, 10, 1, 'Hamster 15', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 15');
INSERT INTO mst_cat VALUES (16, 'ハムスター16', 16, 0, 3, 10, 1, 'Hamster 16', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 16');
INSERT INTO mst_cat VALUES (17, 'ハムスター17', 17, 0, 3, 10, 1, 'Hamster 17', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 17');
INSERT INTO mst_cat VALUES (18, 'ハムスター18', 18, 0, 3, 10, 1, 'Hamster 18', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 18');
INSERT INTO mst_cat VALUES (19, 'ハムスター19', 19, 0, 3, 10, 1, 'Hamster 19', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 19');
INSERT INTO mst_cat VALUES (20, 'ハムスター20', 20, 0, 3, 10, 1, 'Hamster 20', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 20');
INSERT INTO mst_cat VALUES (21, 'ハムスター21', 21, 0, 3, 10, 1, 'Hamster 21', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 21');
INSERT INTO mst_cat VALUES (22, 'ハムスター22', 22, 0, 3, 10, 1, 'Hamster 22', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 22');
INSERT INTO mst_cat VALUES (23, 'ハムスター23', 23, 0, 3, 10, 1, 'Hamster 23', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 23');
INSERT INTO mst_cat VALUES (24, 'ハムスター24', 24, 0, 3, 10, 1, 'Hamster 24', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 24');
INSERT INTO mst_cat VALUES (25, 'ハムスター25', 25, 0, 3, 10, 1, 'Hamster 25', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 25');
INSERT INTO mst_cat VALUES (26, 'ハムスター26', 26, 0, 3, 10, 1, 'Hamster 26', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 26');
INSERT INTO mst_cat VALUES (27, 'ハムスター27', 27, 0, 3, 10, 1, 'Hamster 27', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 27');
INSERT INTO mst_cat VALUES (28, 'ハムスター28', 28, 0, 3, 10, 1, 'Hamster 28', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 28');
INSERT INTO mst_cat VALUES (29, 'ハムスター29', 29, 0, 3, 10, 1, 'Hamster 29', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 29');
INSERT INTO mst_cat VALUES (30, 'ハムスター30', 30, 0, 3, 10, 1, 'Hamster 30', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 30');
INSERT INTO mst_cat VALUES (31, 'ハムスター31', 31, 0, 3, 10, 1, 'Hamster 31', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 31');
INSERT INTO mst_cat VALUES (32, 'ハムスター32', 32, 0, 3, 10, 1, 'Hamster 32', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 32');
INSERT INTO mst_cat VALUES (33, 'ハムスター33', 33, 0, 3, 10, 1, 'Hamster 33', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 33');
INSERT INTO mst_cat VALUES (34, 'ハムスター34', 34, 0, 3, 10, 1, 'Hamster 34', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 34');
INSERT INTO mst_cat VALUES (35, 'ハムスター35', 35, 0, 3, 10, 1, 'Hamster 35', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 35');
INSERT INTO mst_cat VALUES (36, 'ハムスター36', 36, 0, 3, 10, 1, 'Hamster 36', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 36');
INSERT INTO mst_cat VALUES (37, 'ハムスター37', 37, 0, 3, 10, 1, 'Hamster 37', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 37');
INSERT INTO mst_cat VALUES (38, 'ハムスター38', 38, 0, 3, 10, 1, 'Hamster 38', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 38');
INSERT INTO mst_cat VALUES (39, 'ハムスター39', 39, 0, 3, 10, 1, 'Hamster 39', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 39');
INSERT INTO mst_cat VALUES (40, 'ハムスター40', 40, 0, 3, 10, 1, 'Hamster 40', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 40');
INSERT INTO mst_cat VALUES (41, 'ハムスター41', 41, 0, 3, 10, 1, 'Hamster 41', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 41');
INSERT INTO mst_cat VALUES (42, 'ハムスター42', 42, 0, 3, 10, 1, 'Hamster 42', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 42');
INSERT INTO mst_cat VALUES (43, 'ハムスター43', 43, 0, 3, 10, 1, 'Hamster 43', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 43');
INSERT INTO mst_cat VALUES (44, 'ハムスター44', 44, 0, 3, 10, 1, 'Hamster 44', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 44');
INSERT INTO mst_cat VALUES (45, 'ハムスター45', 45, 0, 3, 10, 1, 'Hamster 45', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 45');
INSERT INTO mst_cat VALUES (46, 'ハムスター46', 46, 0, 3, 10, 1, 'Hamster 46', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 46');
INSERT INTO mst_cat VALUES (47, 'ハムスター47', 47, 0, 3, 10, 1, 'Hamster 47', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 47');
INSERT INTO mst_cat VALUES (48, 'ハムスター48', 48, 0, 3, 10, 1, 'Hamster 48', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 48');
INSERT INTO mst_cat VALUES (49, 'ハムスター49', 49, 0, 3, 10, 1, 'Hamster 49', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 49');
INSERT INTO mst_cat VALUES (50, 'ハムスター50', 50, 0, 3, 10, 1, 'Hamster 50', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 50');
INSERT INTO mst_cat VALUES (51, 'ハムスター51', 51, 0, 3, 10, 1, 'Hamster 51', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 51');
INSERT INTO mst_cat VALUES (52, 'ハムスター52', 52, 0, 3, 10, 1, 'Hamster 52', 1, 10, 5, 1, 2, 10, -1, 0, 0, 0, 0, 0, 0, 'Hamster 52');

-- levels by stage stars (item_type 1: diamonds, 2: coins)
CREATE TABLE mst_level (id INTEGER PRIMARY KEY, star INTEGER, item_type INTEGER, item_num INTEGER);
INSERT INTO mst_level VALUES (1, 0, 2, 500);
INSERT INTO mst_level VALUES (2, 3, 1, 5);
INSERT INTO mst_level VALUES (3, 6, 2, 500);
INSERT INTO mst_level VALUES (4, 10, 1, 5);
INSERT INTO mst_level VALUES (5, 15, 2, 500);
INSERT INTO mst_level VALUES (6, 21, 1, 5);
INSERT INTO mst_level VALUES (7, 28, 2, 500);
INSERT INTO mst_level VALUES (8, 36, 1, 5);
INSERT INTO mst_level VALUES (9, 45, 2, 500);
INSERT INTO mst_level VALUES (10, 55, 1, 5);

-- puzzle skills of the hamsters (mst_cat.skill_id, skill_score_id)
CREATE TABLE mst_skill (id INTEGER PRIMARY KEY, type INTEGER, change INTEGER, block INTEGER, power INTEGER, time INTEGER, description TEXT, description_en TEXT);
INSERT INTO mst_skill VALUES (1, 1, 0, 1, 3, 3600, 'ランダムにブロックを3つ消す', 'Clears 3 random blocks');
INSERT INTO mst_skill VALUES (2, 2, 0, 3, 1, 7200, '選んだ縦の列を消す', 'Clears a chosen column');
INSERT INTO mst_skill VALUES (3, 3, 0, 5, 100, 10800, 'スコアが増える', 'Adds to the score');

-- pairing: chance (per mille) and the hamster born
CREATE TABLE mst_mix (id INTEGER PRIMARY KEY, probability1 INTEGER, probability2 INTEGER, probability3 INTEGER, probability4 INTEGER, probability5 INTEGER, born_id1 INTEGER, born_id2 INTEGER, born_id3 INTEGER, born_id4 INTEGER, born_id5 INTEGER);
-- each hamster that pairs has its row (id = its id, CatSelectWindow.BornBaby); from the others a baby of their own kind
INSERT INTO mst_mix VALUES (1, 500, 300, 200, 0, 0, 1, 2, 8, 0, 0);
INSERT INTO mst_mix VALUES (2, 1000, 0, 0, 0, 0, 2, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (3, 1000, 0, 0, 0, 0, 3, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (4, 1000, 0, 0, 0, 0, 4, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (5, 1000, 0, 0, 0, 0, 5, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (6, 1000, 0, 0, 0, 0, 6, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (7, 1000, 0, 0, 0, 0, 7, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (8, 1000, 0, 0, 0, 0, 8, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (9, 1000, 0, 0, 0, 0, 9, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (10, 1000, 0, 0, 0, 0, 10, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (11, 1000, 0, 0, 0, 0, 11, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (12, 1000, 0, 0, 0, 0, 12, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (13, 1000, 0, 0, 0, 0, 13, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (14, 1000, 0, 0, 0, 0, 14, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (15, 1000, 0, 0, 0, 0, 15, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (16, 1000, 0, 0, 0, 0, 16, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (17, 1000, 0, 0, 0, 0, 17, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (18, 1000, 0, 0, 0, 0, 18, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (19, 1000, 0, 0, 0, 0, 19, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (20, 1000, 0, 0, 0, 0, 20, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (21, 1000, 0, 0, 0, 0, 21, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (22, 1000, 0, 0, 0, 0, 22, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (23, 1000, 0, 0, 0, 0, 23, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (24, 1000, 0, 0, 0, 0, 24, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (25, 1000, 0, 0, 0, 0, 25, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (26, 1000, 0, 0, 0, 0, 26, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (27, 1000, 0, 0, 0, 0, 27, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (28, 1000, 0, 0, 0, 0, 28, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (29, 1000, 0, 0, 0, 0, 29, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (30, 1000, 0, 0, 0, 0, 30, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (31, 1000, 0, 0, 0, 0, 31, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (32, 1000, 0, 0, 0, 0, 32, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (33, 1000, 0, 0, 0, 0, 33, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (34, 1000, 0, 0, 0, 0, 34, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (35, 1000, 0, 0, 0, 0, 35, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (36, 1000, 0, 0, 0, 0, 36, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (37, 1000, 0, 0, 0, 0, 37, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (38, 1000, 0, 0, 0, 0, 38, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (39, 1000, 0, 0, 0, 0, 39, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (40, 1000, 0, 0, 0, 0, 40, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (41, 1000, 0, 0, 0, 0, 41, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (42, 1000, 0, 0, 0, 0, 42, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (43, 1000, 0, 0, 0, 0, 43, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (44, 1000, 0, 0, 0, 0, 44, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (45, 1000, 0, 0, 0, 0, 45, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (46, 1000, 0, 0, 0, 0, 46, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (47, 1000, 0, 0, 0, 0, 47, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (48, 1000, 0, 0, 0, 0, 48, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (49, 1000, 0, 0, 0, 0, 49, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (50, 1000, 0, 0, 0, 0, 50, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (51, 1000, 0, 0, 0, 0, 51, 0, 0, 0, 0);
INSERT INTO mst_mix VALUES (52, 1000, 0, 0, 0, 0, 52, 0, 0, 0, 0);

-- coins for a stage cleared with 1, 2, 3 stars
CREATE TABLE mst_stage_coin (id INTEGER PRIMARY KEY, star1 INTEGER, star2 INTEGER, star3 INTEGER);
INSERT INTO mst_stage_coin VALUES (1, 10, 20, 30);
INSERT INTO mst_stage_coin VALUES (2, 20, 40, 60);
INSERT INTO mst_stage_coin VALUES (3, 30, 60, 90);
INSERT INTO mst_stage_coin VALUES (4, 40, 80, 120);
INSERT INTO mst_stage_coin VALUES (5, 50, 100, 150);

-- training menu
CREATE TABLE mst_training (id INTEGER PRIMARY KEY, exp INTEGER, stamina INTEGER, item_type INTEGER, item_num INTEGER);
INSERT INTO mst_training VALUES (1, 10, 1, 2, 100);
INSERT INTO mst_training VALUES (2, 20, 2, 2, 200);
INSERT INTO mst_training VALUES (3, 30, 3, 2, 300);

-- badges of the old collection (condition: CollectionManager.Condition; condition_value -1: not in the game yet);
-- 44 of them, CollectionManager.Collection_Type_Num, the 11 rows of 4 that CollectionWindow shows
CREATE TABLE mst_collection (id INTEGER PRIMARY KEY, condition INTEGER, condition_value INTEGER, description TEXT);
INSERT INTO mst_collection VALUES (1, 1, 10, 'Collection 1');
INSERT INTO mst_collection VALUES (2, 2, 20, 'Collection 2');
INSERT INTO mst_collection VALUES (3, 3, 30, 'Collection 3');
INSERT INTO mst_collection VALUES (4, 1, 40, 'Collection 4');
INSERT INTO mst_collection VALUES (5, 2, 50, 'Collection 5');
INSERT INTO mst_collection VALUES (6, 3, 60, 'Collection 6');
INSERT INTO mst_collection VALUES (7, 1, 70, 'Collection 7');
INSERT INTO mst_collection VALUES (8, 2, 80, 'Collection 8');
INSERT INTO mst_collection VALUES (9, 3, 90, 'Collection 9');
INSERT INTO mst_collection VALUES (10, 1, 100, 'Collection 10');
INSERT INTO mst_collection VALUES (11, 2, 110, 'Collection 11');
INSERT INTO mst_collection VALUES (12, 3, 120, 'Collection 12');
INSERT INTO mst_collection VALUES (13, 1, 130, 'Collection 13');
INSERT INTO mst_collection VALUES (14, 2, 140, 'Collection 14');
INSERT INTO mst_collection VALUES (15, 3, 150, 'Collection 15');
INSERT INTO mst_collection VALUES (16, 1, 160, 'Collection 16');
INSERT INTO mst_collection VALUES (17, 2, 170, 'Collection 17');
INSERT INTO mst_collection VALUES (18, 3, 180, 'Collection 18');
INSERT INTO mst_collection VALUES (19, 1, 190, 'Collection 19');
INSERT INTO mst_collection VALUES (20, 2, 200, 'Collection 20');
INSERT INTO mst_collection VALUES (21, 3, 210, 'Collection 21');
INSERT INTO mst_collection VALUES (22, 1, 220, 'Collection 22');
INSERT INTO mst_collection VALUES (23, 2, 230, 'Collection 23');
INSERT INTO mst_collection VALUES (24, 3, 240, 'Collection 24');
INSERT INTO mst_collection VALUES (25, 1, 250, 'Collection 25');
INSERT INTO mst_collection VALUES (26, 2, 260, 'Collection 26');
INSERT INTO mst_collection VALUES (27, 3, 270, 'Collection 27');
INSERT INTO mst_collection VALUES (28, 1, 280, 'Collection 28');
INSERT INTO mst_collection VALUES (29, 2, 290, 'Collection 29');
INSERT INTO mst_collection VALUES (30, 3, 300, 'Collection 30');
INSERT INTO mst_collection VALUES (31, 1, 310, 'Collection 31');
INSERT INTO mst_collection VALUES (32, 2, 320, 'Collection 32');
INSERT INTO mst_collection VALUES (33, 3, 330, 'Collection 33');
INSERT INTO mst_collection VALUES (34, 1, 340, 'Collection 34');
INSERT INTO mst_collection VALUES (35, 2, 350, 'Collection 35');
INSERT INTO mst_collection VALUES (36, 3, 360, 'Collection 36');
INSERT INTO mst_collection VALUES (37, 1, 370, 'Collection 37');
INSERT INTO mst_collection VALUES (38, 2, 380, 'Collection 38');
INSERT INTO mst_collection VALUES (39, 3, 390, 'Collection 39');
INSERT INTO mst_collection VALUES (40, 1, 400, 'Collection 40');
INSERT INTO mst_collection VALUES (41, 2, 410, 'Collection 41');
INSERT INTO mst_collection VALUES (42, 3, 420, 'Collection 42');
INSERT INTO mst_collection VALUES (43, 1, 430, 'Collection 43');
INSERT INTO mst_collection VALUES (44, 2, 440, 'Collection 44');

-- race rivals (three of each difficulty) and accessories (type 15 head, 16 clothes, 17 face)
CREATE TABLE mst_race_rival (id INTEGER PRIMARY KEY, difficult INTEGER, cpu_level INTEGER, head_item INTEGER, clothes_item INTEGER, face_item INTEGER, speed INTEGER, gluttonous INTEGER, stamina INTEGER, guts INTEGER);
INSERT INTO mst_race_rival VALUES (1, 1, 5, 1, 1, 1, 10, 10, 10, 10);
INSERT INTO mst_race_rival VALUES (2, 1, 6, 1, 1, 1, 11, 10, 11, 10);
INSERT INTO mst_race_rival VALUES (3, 1, 7, 1, 1, 1, 12, 10, 12, 10);
INSERT INTO mst_race_rival VALUES (4, 2, 10, 1, 1, 1, 20, 20, 20, 20);
INSERT INTO mst_race_rival VALUES (5, 2, 11, 1, 1, 1, 21, 20, 21, 20);
INSERT INTO mst_race_rival VALUES (6, 2, 12, 1, 1, 1, 22, 20, 22, 20);
CREATE TABLE mst_accessory (type INTEGER, id INTEGER, level INTEGER, speed INTEGER, gluttonous INTEGER, stamina INTEGER, guts INTEGER);
INSERT INTO mst_accessory VALUES (15, 1, 1, 1, 1, 1, 1);
INSERT INTO mst_accessory VALUES (15, 1, 2, 2, 2, 2, 2);
INSERT INTO mst_accessory VALUES (16, 1, 1, 1, 1, 1, 1);
INSERT INTO mst_accessory VALUES (16, 1, 2, 2, 2, 2, 2);
INSERT INTO mst_accessory VALUES (17, 1, 1, 1, 1, 1, 1);
INSERT INTO mst_accessory VALUES (17, 1, 2, 2, 2, 2, 2);

-- recipes: category = cooking type = the kitchen's recipe_category; item_id = the dish in mst_item;
-- need_level 'type_level' (a list 'type_level,...' opens the recipe); reward_exp 'type_exp,...'; times in seconds
CREATE TABLE mst_recipe (id INTEGER PRIMARY KEY, category INTEGER, name TEXT, item_id INTEGER, money INTEGER, time INTEGER, need_level TEXT, reward_exp TEXT, eat_time INTEGER, cool_time INTEGER, cource_order INTEGER, reward_coin INTEGER, reward_user_exp INTEGER);
INSERT INTO mst_recipe VALUES (1, 1, 'Salad', 3, 20, 120, '1_1', '1_6', 40, 120, 1, 40, 6);
INSERT INTO mst_recipe VALUES (2, 1, 'Toast', 4, 40, 180, '1_2', '1_7', 50, 120, 2, 50, 7);
INSERT INTO mst_recipe VALUES (3, 2, 'Corn Soup', 5, 60, 240, '2_1', '2_6', 40, 120, 1, 60, 8);
INSERT INTO mst_recipe VALUES (4, 2, 'Omelette', 6, 80, 360, '2_2', '2_7', 50, 120, 2, 70, 9);
INSERT INTO mst_recipe VALUES (5, 2, 'Pancake', 7, 100, 480, '2_3', '2_8', 60, 120, 3, 80, 10);
INSERT INTO mst_recipe VALUES (6, 2, 'Pudding', 8, 120, 600, '2_4', '2_9', 70, 120, 1, 90, 11);
INSERT INTO mst_recipe VALUES (7, 2, 'Curry', 9, 140, 720, '2_5', '2_10', 80, 120, 2, 100, 12);
INSERT INTO mst_recipe VALUES (8, 3, 'Pizza', 10, 160, 360, '3_1', '3_6', 40, 120, 1, 110, 13);
INSERT INTO mst_recipe VALUES (9, 3, 'Spaghetti', 11, 180, 540, '3_2', '3_7', 50, 120, 2, 120, 14);
INSERT INTO mst_recipe VALUES (10, 3, 'Gratin', 12, 200, 720, '3_3', '3_8', 60, 120, 3, 130, 15);
INSERT INTO mst_recipe VALUES (11, 3, 'Hamburger', 13, 220, 900, '3_4', '3_9', 70, 120, 1, 140, 16);
INSERT INTO mst_recipe VALUES (12, 4, 'Sushi', 14, 240, 480, '4_1', '4_6', 40, 120, 1, 150, 17);
INSERT INTO mst_recipe VALUES (13, 4, 'Tempura', 15, 260, 720, '4_2', '4_7', 50, 120, 2, 160, 18);
INSERT INTO mst_recipe VALUES (14, 4, 'Udon', 16, 280, 960, '4_3', '4_8', 60, 120, 3, 170, 19);
INSERT INTO mst_recipe VALUES (15, 4, 'Ramen', 17, 300, 1200, '4_4', '4_9', 70, 120, 1, 180, 20);
INSERT INTO mst_recipe VALUES (16, 5, 'Cake', 18, 320, 600, '5_1', '5_6', 40, 120, 1, 190, 21);
INSERT INTO mst_recipe VALUES (17, 6, 'Parfait', 19, 340, 720, '6_1', '6_6', 40, 120, 1, 200, 22);
INSERT INTO mst_recipe VALUES (18, 6, 'Shaved Ice', 20, 360, 1080, '6_2', '6_7', 50, 120, 2, 210, 23);
-- the cooking collection (CollectionListWindow.OpenCookingList): six of each cooking type at cooking levels 13-18
INSERT INTO mst_recipe VALUES (19, 1, 'Salad 13', 21, 1300, 780, '1_13', '1_18', 60, 120, 1, 650, 23);
INSERT INTO mst_recipe VALUES (20, 1, 'Salad 14', 22, 1400, 840, '1_14', '1_19', 60, 120, 2, 700, 24);
INSERT INTO mst_recipe VALUES (21, 1, 'Salad 15', 23, 1500, 900, '1_15', '1_20', 60, 120, 3, 750, 25);
INSERT INTO mst_recipe VALUES (22, 1, 'Salad 16', 24, 1600, 960, '1_16', '1_21', 60, 120, 1, 800, 26);
INSERT INTO mst_recipe VALUES (23, 1, 'Salad 17', 25, 1700, 1020, '1_17', '1_22', 60, 120, 2, 850, 27);
INSERT INTO mst_recipe VALUES (24, 1, 'Salad 18', 26, 1800, 1080, '1_18', '1_23', 60, 120, 3, 900, 28);
INSERT INTO mst_recipe VALUES (25, 2, 'Soup 13', 27, 1300, 780, '2_13', '2_18', 60, 120, 1, 650, 23);
INSERT INTO mst_recipe VALUES (26, 2, 'Soup 14', 28, 1400, 840, '2_14', '2_19', 60, 120, 2, 700, 24);
INSERT INTO mst_recipe VALUES (27, 2, 'Soup 15', 29, 1500, 900, '2_15', '2_20', 60, 120, 3, 750, 25);
INSERT INTO mst_recipe VALUES (28, 2, 'Soup 16', 30, 1600, 960, '2_16', '2_21', 60, 120, 1, 800, 26);
INSERT INTO mst_recipe VALUES (29, 2, 'Soup 17', 31, 1700, 1020, '2_17', '2_22', 60, 120, 2, 850, 27);
INSERT INTO mst_recipe VALUES (30, 2, 'Soup 18', 32, 1800, 1080, '2_18', '2_23', 60, 120, 3, 900, 28);
INSERT INTO mst_recipe VALUES (31, 3, 'Pizza 13', 33, 1300, 780, '3_13', '3_18', 60, 120, 1, 650, 23);
INSERT INTO mst_recipe VALUES (32, 3, 'Pizza 14', 34, 1400, 840, '3_14', '3_19', 60, 120, 2, 700, 24);
INSERT INTO mst_recipe VALUES (33, 3, 'Pizza 15', 35, 1500, 900, '3_15', '3_20', 60, 120, 3, 750, 25);
INSERT INTO mst_recipe VALUES (34, 3, 'Pizza 16', 36, 1600, 960, '3_16', '3_21', 60, 120, 1, 800, 26);
INSERT INTO mst_recipe VALUES (35, 3, 'Pizza 17', 37, 1700, 1020, '3_17', '3_22', 60, 120, 2, 850, 27);
INSERT INTO mst_recipe VALUES (36, 3, 'Pizza 18', 38, 1800, 1080, '3_18', '3_23', 60, 120, 3, 900, 28);
INSERT INTO mst_recipe VALUES (37, 4, 'Sushi 13', 39, 1300, 780, '4_13', '4_18', 60, 120, 1, 650, 23);
INSERT INTO mst_recipe VALUES (38, 4, 'Sushi 14', 40, 1400, 840, '4_14', '4_19', 60, 120, 2, 700, 24);
INSERT INTO mst_recipe VALUES (39, 4, 'Sushi 15', 41, 1500, 900, '4_15', '4_20', 60, 120, 3, 750, 25);
INSERT INTO mst_recipe VALUES (40, 4, 'Sushi 16', 42, 1600, 960, '4_16', '4_21', 60, 120, 1, 800, 26);
INSERT INTO mst_recipe VALUES (41, 4, 'Sushi 17', 43, 1700, 1020, '4_17', '4_22', 60, 120, 2, 850, 27);
INSERT INTO mst_recipe VALUES (42, 4, 'Sushi 18', 44, 1800, 1080, '4_18', '4_23', 60, 120, 3, 900, 28);
INSERT INTO mst_recipe VALUES (43, 5, 'Cake 13', 45, 1300, 780, '5_13', '5_18', 60, 120, 1, 650, 23);
INSERT INTO mst_recipe VALUES (44, 5, 'Cake 14', 46, 1400, 840, '5_14', '5_19', 60, 120, 2, 700, 24);
INSERT INTO mst_recipe VALUES (45, 5, 'Cake 15', 47, 1500, 900, '5_15', '5_20', 60, 120, 3, 750, 25);
INSERT INTO mst_recipe VALUES (46, 5, 'Cake 16', 48, 1600, 960, '5_16', '5_21', 60, 120, 1, 800, 26);
INSERT INTO mst_recipe VALUES (47, 5, 'Cake 17', 49, 1700, 1020, '5_17', '5_22', 60, 120, 2, 850, 27);
INSERT INTO mst_recipe VALUES (48, 5, 'Cake 18', 50, 1800, 1080, '5_18', '5_23', 60, 120, 3, 900, 28);
INSERT INTO mst_recipe VALUES (49, 6, 'Parfait 13', 51, 1300, 780, '6_13', '6_18', 60, 120, 1, 650, 23);
INSERT INTO mst_recipe VALUES (50, 6, 'Parfait 14', 52, 1400, 840, '6_14', '6_19', 60, 120, 2, 700, 24);
INSERT INTO mst_recipe VALUES (51, 6, 'Parfait 15', 53, 1500, 900, '6_15', '6_20', 60, 120, 3, 750, 25);
INSERT INTO mst_recipe VALUES (52, 6, 'Parfait 16', 54, 1600, 960, '6_16', '6_21', 60, 120, 1, 800, 26);
INSERT INTO mst_recipe VALUES (53, 6, 'Parfait 17', 55, 1700, 1020, '6_17', '6_22', 60, 120, 2, 850, 27);
INSERT INTO mst_recipe VALUES (54, 6, 'Parfait 18', 56, 1800, 1080, '6_18', '6_23', 60, 120, 3, 900, 28);

-- items: category 1 = expand (tools for obstacles, crops), 2 = food (the dishes of the recipes); ids run 1, 2, 3 … without gaps;
-- the planter (a table, building category 2) grows the expand item whose id is its category (SelectVegetables.Open), item 2,
-- which ObstacleRemovalWindow.NeedExpandItem also spends on trees and rocks
CREATE TABLE mst_item (id INTEGER PRIMARY KEY, category INTEGER, name TEXT);
INSERT INTO mst_item VALUES (1, 1, 'Shovel');
INSERT INTO mst_item VALUES (2, 1, 'Carrot');
INSERT INTO mst_item VALUES (3, 2, 'Salad');
INSERT INTO mst_item VALUES (4, 2, 'Toast');
INSERT INTO mst_item VALUES (5, 2, 'Corn Soup');
INSERT INTO mst_item VALUES (6, 2, 'Omelette');
INSERT INTO mst_item VALUES (7, 2, 'Pancake');
INSERT INTO mst_item VALUES (8, 2, 'Pudding');
INSERT INTO mst_item VALUES (9, 2, 'Curry');
INSERT INTO mst_item VALUES (10, 2, 'Pizza');
INSERT INTO mst_item VALUES (11, 2, 'Spaghetti');
INSERT INTO mst_item VALUES (12, 2, 'Gratin');
INSERT INTO mst_item VALUES (13, 2, 'Hamburger');
INSERT INTO mst_item VALUES (14, 2, 'Sushi');
INSERT INTO mst_item VALUES (15, 2, 'Tempura');
INSERT INTO mst_item VALUES (16, 2, 'Udon');
INSERT INTO mst_item VALUES (17, 2, 'Ramen');
INSERT INTO mst_item VALUES (18, 2, 'Cake');
INSERT INTO mst_item VALUES (19, 2, 'Parfait');
INSERT INTO mst_item VALUES (20, 2, 'Shaved Ice');
INSERT INTO mst_item VALUES (21, 2, 'Salad 13');
INSERT INTO mst_item VALUES (22, 2, 'Salad 14');
INSERT INTO mst_item VALUES (23, 2, 'Salad 15');
INSERT INTO mst_item VALUES (24, 2, 'Salad 16');
INSERT INTO mst_item VALUES (25, 2, 'Salad 17');
INSERT INTO mst_item VALUES (26, 2, 'Salad 18');
INSERT INTO mst_item VALUES (27, 2, 'Soup 13');
INSERT INTO mst_item VALUES (28, 2, 'Soup 14');
INSERT INTO mst_item VALUES (29, 2, 'Soup 15');
INSERT INTO mst_item VALUES (30, 2, 'Soup 16');
INSERT INTO mst_item VALUES (31, 2, 'Soup 17');
INSERT INTO mst_item VALUES (32, 2, 'Soup 18');
INSERT INTO mst_item VALUES (33, 2, 'Pizza 13');
INSERT INTO mst_item VALUES (34, 2, 'Pizza 14');
INSERT INTO mst_item VALUES (35, 2, 'Pizza 15');
INSERT INTO mst_item VALUES (36, 2, 'Pizza 16');
INSERT INTO mst_item VALUES (37, 2, 'Pizza 17');
INSERT INTO mst_item VALUES (38, 2, 'Pizza 18');
INSERT INTO mst_item VALUES (39, 2, 'Sushi 13');
INSERT INTO mst_item VALUES (40, 2, 'Sushi 14');
INSERT INTO mst_item VALUES (41, 2, 'Sushi 15');
INSERT INTO mst_item VALUES (42, 2, 'Sushi 16');
INSERT INTO mst_item VALUES (43, 2, 'Sushi 17');
INSERT INTO mst_item VALUES (44, 2, 'Sushi 18');
INSERT INTO mst_item VALUES (45, 2, 'Cake 13');
INSERT INTO mst_item VALUES (46, 2, 'Cake 14');
INSERT INTO mst_item VALUES (47, 2, 'Cake 15');
INSERT INTO mst_item VALUES (48, 2, 'Cake 16');
INSERT INTO mst_item VALUES (49, 2, 'Cake 17');
INSERT INTO mst_item VALUES (50, 2, 'Cake 18');
INSERT INTO mst_item VALUES (51, 2, 'Parfait 13');
INSERT INTO mst_item VALUES (52, 2, 'Parfait 14');
INSERT INTO mst_item VALUES (53, 2, 'Parfait 15');
INSERT INTO mst_item VALUES (54, 2, 'Parfait 16');
INSERT INTO mst_item VALUES (55, 2, 'Parfait 17');
INSERT INTO mst_item VALUES (56, 2, 'Parfait 18');

-- stage rewards: recipes given by stages
CREATE TABLE mst_stage_item (id INTEGER PRIMARY KEY, stage INTEGER, recipe INTEGER, recipe_id INTEGER);
INSERT INTO mst_stage_item VALUES (1, 5, 1, 2);
INSERT INTO mst_stage_item VALUES (2, 10, 1, 4);
INSERT INTO mst_stage_item VALUES (3, 15, 1, 9);

-- buildings: category 1 kitchen, 2 table, 3 obstacle (ids 21-24: SaveData.ObstacleDataList), 4 decoration;
-- obstacles: money_type indexes ObstacleRemovalWindow.NeedExpandItem, money = tools needed
CREATE TABLE mst_building (id INTEGER PRIMARY KEY, category INTEGER, name TEXT, money INTEGER, recipe_category INTEGER, money_type INTEGER, size1 INTEGER, size2 INTEGER, release_lv INTEGER, anim_type INTEGER, new_flag INTEGER, entry INTEGER, bottom INTEGER, reverce INTEGER, sound_id INTEGER, acquired INTEGER);
INSERT INTO mst_building VALUES (1, 1, 'Salad Counter', 500, 1, 0, 2, 2, 1, 1, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (2, 1, 'Soup Kitchen', 1000, 2, 0, 2, 2, 3, 1, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (3, 1, 'Oven', 1500, 3, 0, 2, 2, 5, 1, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (4, 1, 'Stove', 2000, 4, 0, 2, 2, 7, 1, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (5, 1, 'Cake Stand', 2500, 5, 0, 2, 2, 9, 1, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (6, 1, 'Ice Machine', 3000, 6, 0, 2, 2, 11, 1, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (7, 2, 'Wooden Table', 300, 0, 0, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (8, 2, 'Round Table', 600, 0, 0, 1, 1, 4, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (9, 2, 'Terrace Table', 900, 0, 0, 1, 1, 7, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (21, 3, 'Grass', 1, 0, 2, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (22, 3, 'Stone', 1, 0, 2, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (23, 3, 'Tree', 1, 0, 3, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (24, 3, 'Rock', 1, 0, 3, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (31, 4, 'Flower Pot', 100, 0, 0, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (32, 4, 'Lamp', 200, 0, 0, 1, 1, 3, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (33, 4, 'Bench', 300, 0, 0, 1, 1, 5, 0, 0, 0, 0, 0, 0, 0);
-- decorations that grow from the furniture seed (ShopItem.DecorationSeedList; release_lv -1: not sold in the shop)
INSERT INTO mst_building VALUES (35, 4, 'Decoration 35', 0, 0, 0, 1, 1, -1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (36, 4, 'Decoration 36', 0, 0, 0, 1, 1, -1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (37, 4, 'Decoration 37', 0, 0, 0, 1, 1, -1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (38, 4, 'Decoration 38', 0, 0, 0, 1, 1, -1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (39, 4, 'Decoration 39', 0, 0, 0, 1, 1, -1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (40, 4, 'Decoration 40', 0, 0, 0, 1, 1, -1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (41, 4, 'Decoration 41', 0, 0, 0, 1, 1, -1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (42, 4, 'Decoration 42', 0, 0, 0, 1, 1, -1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (43, 4, 'Decoration 43', 0, 0, 0, 1, 1, -1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (44, 4, 'Decoration 44', 0, 0, 0, 1, 1, -1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (59, 4, 'Flower Bed', 0, 0, 0, 1, 1, -1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (113, 4, 'Swivel Chair', 0, 0, 0, 1, 1, -1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (117, 4, 'Fountain Flower Bed', 0, 0, 0, 1, 1, -1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (228, 4, 'Mini Fountain', 0, 0, 0, 1, 1, -1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (267, 4, 'Decoration 267', 0, 0, 0, 1, 1, -1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (268, 4, 'Decoration 268', 0, 0, 0, 1, 1, -1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (269, 4, 'Decoration 269', 0, 0, 0, 1, 1, -1, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO mst_building VALUES (270, 4, 'Decoration 270', 0, 0, 0, 1, 1, -1, 0, 0, 0, 0, 0, 0, 0);

-- the player's levels by EXP (trainingExp): floors that may be opened, cooking levels (cook_exp), menu slots,
-- dishes per order 'count_weight,...', kitchens and tables allowed (the tutorial's first order, 6 EXP, reaches level 2
-- and its second table)
CREATE TABLE mst_user_level (id INTEGER PRIMARY KEY, exp INTEGER, extended_lv INTEGER, cook_exp INTEGER, menu_num INTEGER, order_num_rate TEXT, kitchen_num INTEGER, table_num INTEGER);
INSERT INTO mst_user_level VALUES (1, 0, 1, 0, 1, '1_100', 1, 1);
INSERT INTO mst_user_level VALUES (2, 5, 1, 10, 1, '1_100', 1, 2);
INSERT INTO mst_user_level VALUES (3, 120, 2, 30, 1, '1_100', 1, 2);
INSERT INTO mst_user_level VALUES (4, 210, 2, 60, 2, '1_70,2_30', 2, 2);
INSERT INTO mst_user_level VALUES (5, 320, 2, 100, 2, '1_70,2_30', 2, 2);
INSERT INTO mst_user_level VALUES (6, 450, 3, 150, 2, '1_70,2_30', 2, 2);
INSERT INTO mst_user_level VALUES (7, 600, 3, 210, 3, '1_70,2_30', 3, 2);
INSERT INTO mst_user_level VALUES (8, 780, 3, 280, 3, '1_70,2_30', 3, 2);
INSERT INTO mst_user_level VALUES (9, 980, 3, 360, 3, '1_70,2_30', 3, 3);
INSERT INTO mst_user_level VALUES (10, 1200, 4, 450, 4, '1_40,2_40,3_20', 4, 3);
INSERT INTO mst_user_level VALUES (11, 1450, 4, 550, 4, '1_40,2_40,3_20', 4, 3);
INSERT INTO mst_user_level VALUES (12, 1730, 4, 660, 4, '1_40,2_40,3_20', 4, 3);
INSERT INTO mst_user_level VALUES (13, 2040, 4, 780, 5, '1_40,2_40,3_20', 5, 4);
INSERT INTO mst_user_level VALUES (14, 2380, 5, 910, 5, '1_40,2_40,3_20', 5, 4);
INSERT INTO mst_user_level VALUES (15, 2750, 5, 1050, 5, '1_40,2_40,3_20', 5, 4);
INSERT INTO mst_user_level VALUES (16, 3150, 5, 1200, 6, '1_40,2_40,3_20', 6, 4);
INSERT INTO mst_user_level VALUES (17, 3600, 5, 1360, 6, '1_40,2_40,3_20', 6, 5);
INSERT INTO mst_user_level VALUES (18, 4100, 6, 1530, 6, '1_40,2_40,3_20', 6, 5);
INSERT INTO mst_user_level VALUES (19, 4650, 6, 1710, 6, '1_40,2_40,3_20', 6, 5);
INSERT INTO mst_user_level VALUES (20, 5250, 6, 1900, 6, '1_40,2_40,3_20', 6, 5);

-- ===== the player's data (empty) =====

CREATE TABLE Tbl_Data_Int (Id INTEGER PRIMARY KEY, Data INTEGER);
CREATE TABLE Tbl_Data_Str (Id INTEGER PRIMARY KEY, Data TEXT);
CREATE TABLE Tbl_Stage (Game_Mode INTEGER, Stage_Id INTEGER, Stage_Data INTEGER);
CREATE TABLE Tbl_Score (Score INTEGER, Name TEXT, Country TEXT, Date TEXT);
CREATE TABLE Tbl_User_Item (category_id INTEGER, item_id INTEGER, use_flag INTEGER, name TEXT, state01 INTEGER, state02 INTEGER, state03 INTEGER, state04 INTEGER, state05 INTEGER, state06 INTEGER, state07 INTEGER, state08 INTEGER, state09 INTEGER, state10 INTEGER);

-- ===== the device id =====

CREATE TABLE tbl_device_id (id INTEGER PRIMARY KEY, device_id TEXT);
