-- The game's database: levels (gszM_*) and the player's progress (gszP_WanJia).
-- Positions and sizes in world units (the view is about 17.8 x 10 around 0,0); the net, a screen-space UI
-- barrier, in pixels of a 1920 x 1080 screen.
CREATE TABLE gszM_GuanQia_TiaoJian(GuanQiaID INTEGER, ZanTingShiJian REAL, TiaoZhengCiShu INTEGER, BeiJing TEXT);
CREATE TABLE gszM_GuanQia_HongXin(ID INTEGER, GuanQiaID INTEGER, QiDianX REAL, QiDianY REAL, SuDu REAL, ZhongDianX REAL, ZhongDianY REAL);
CREATE TABLE gszM_GuanQia_ZhangAiWu(ID INTEGER, GuanQiaID INTEGER, LeiXing INTEGER, Kuan REAL, Gao REAL, JiaoDu REAL, X REAL, Y REAL);
CREATE TABLE gszM_GuanQia_WuQi(ID INTEGER, GuanQiaID INTEGER, LeiXing INTEGER, X REAL, Y REAL, SuDuX REAL, SuDuY REAL);
CREATE TABLE gszP_WanJia(YiXingJieSuoGuanQia INTEGER, ZuanShiShu INTEGER, JingliShu INTEGER, JingliTime TEXT);

INSERT INTO gszP_WanJia VALUES (1, 0, 30, '2020-01-01 00:00:00');

INSERT INTO gszM_GuanQia_TiaoJian VALUES
  (1, 2.0, 1, 'BeiJing1'),
  (2, 3.0, 2, 'BeiJing2'),
  (3, 2.0, 1, 'BeiJing3'),
  (4, 3.0, 3, 'BeiJing4'),
  (5, 3.0, 3, 'BeiJing5');

INSERT INTO gszM_GuanQia_HongXin VALUES
  (1, 1, -2.0, 0.0, 0.0, -2.0, 0.0),
  (2, 2, 2.0, 0.0, 0.0, 2.0, 0.0),
  (3, 3, 3.0, 0.0, 0.0, 3.0, 0.0),
  (4, 4, 0.0, 0.0, 0.0, 0.0, 0.0),
  (5, 5, 3.0, -4.0, 1.3, 3.0, 4.0);

-- LeiXing: 0 net, 1 circle, 2 cube
INSERT INTO gszM_GuanQia_ZhangAiWu VALUES
  (1, 3, 2, 0.5, 3.0, 0.0, -2.0, 0.0),
  (2, 3, 0, 300.0, 150.0, 0.0, 1500.0, 850.0);

-- LeiXing: a Weapon value (0 Caidao, 2 FuziShuang, 7 ZhaDan); SuDuX, SuDuY: the direction
INSERT INTO gszM_GuanQia_WuQi VALUES
  (1, 1, 0, 1.0, 0.0, 1.0, 0.0),
  (2, 2, 0, -6.0, 0.0, 1.0, 0.0),
  (3, 3, 0, -6.0, 0.0, 1.0, 0.0),
  (4, 4, 7, -6.0, 1.5, 1.0, 0.0),
  (5, 4, 0, 1.0, 3.5, 0.0, 0.0),
  (6, 5, 2, -6.0, 0.0, 1.0, 0.0);
