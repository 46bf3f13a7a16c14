-- Test rows (ids 901-999), replacing earlier ones
DELETE FROM formatsetting WHERE LangID = 9;
DELETE FROM materialgroup WHERE MaterialGroupID BETWEEN 901 AND 999;
DELETE FROM materialdept WHERE MaterialDeptID BETWEEN 901 AND 999;
DELETE FROM materials WHERE MaterialID BETWEEN 901 AND 999;
DELETE FROM unitlarge WHERE UnitLargeID BETWEEN 901 AND 999;
DELETE FROM materialunitratio WHERE MaterialID BETWEEN 901 AND 999;
DELETE FROM monthlystockmaterial WHERE MaterialID BETWEEN 901 AND 999;

INSERT INTO formatsetting (LangID, MaterialQtyFormat) VALUES (9, '0.000');
INSERT INTO materialgroup (MaterialGroupID, MaterialGroupName) VALUES (901, 'วัตถุดิบ'), (902, 'Group "B"');
INSERT INTO materialdept (MaterialDeptID, MaterialGroupID, MaterialDeptName) VALUES (901, 901, 'ผัก'), (902, 901, 'Empty'), (903, 902, 'Other');
INSERT INTO materials (MaterialID, MaterialDeptID, MaterialCode, MaterialName) VALUES
    (901, 901, 'ZQ001', 'ชา "เขียว"'), (902, 901, 'ZQ002', 'Item 2'), (903, 901, 'ZQ003', 'Item 3'),
    (904, 901, 'ZQ004', 'Item 4'), (905, 901, 'ZQ005', 'Item 5'), (906, 901, 'ZQ006', 'Item 6'),
    (907, 901, 'ZQ007', 'Item 7'), (908, 901, 'ZQ008', 'Item 8'), (909, 901, 'ZQ009', 'Item 9'),
    (910, 901, 'ZQ010', 'Item 10'), (911, 901, 'ZQ011', 'Item 11'),
    (912, 903, 'ZQ000', 'Not counted'), (913, 903, 'XZQ01', 'Other prefix');
INSERT INTO monthlystockmaterial (MaterialID) VALUES (901), (902), (903), (904), (905), (906), (907), (908), (909), (910), (911), (913);
INSERT INTO unitlarge (UnitLargeID, UnitLargeName) VALUES (901, 'Box'), (902, 'Pack');
INSERT INTO materialunitratio (MaterialID, UnitLargeID, UnitSmallRatio, IsDefault) VALUES (901, 901, 24, 1), (901, 902, 6, 0);
