CREATE TABLE st_car (id INTEGER PRIMARY KEY, name TEXT, enname TEXT, quality TEXT, money REAL, soul TEXT, speed INTEGER, hp INTEGER, mana INTEGER, power INTEGER, smart INTEGER, turto INTEGER, cameradistance REAL, cameraheight REAL);
INSERT INTO st_car VALUES
(1,'科迈罗','Camaro','C',1000,'car_soul1',180,300,150,200,20,10,2.8,1.2),
(2,'野马','Mustang','C',3000,'car_soul2',190,320,180,220,20,10,2.8,1.2),
(3,'奥迪R8','Audi R8','B',8000,'car_soul3',210,360,220,260,25,12,2.8,1.2),
(4,'宝马I8','BMW i8','B',150,'car_soul4',220,380,250,270,25,12,2.8,1.2),
(5,'捷豹F-TYPE','Jaguar F-Type','B',12000,'car_soul5',230,400,280,290,25,12,2.8,1.2),
(6,'保时捷911','Porsche 911','A',200,'car_soul6',250,450,320,320,30,14,2.8,1.2),
(7,'日产GT-R','Nissan GT-R','A',20000,'car_soul7',260,470,350,340,30,14,2.8,1.2),
(8,'迈凯伦P1','McLaren P1','A',300,'car_soul8',275,500,400,360,30,14,2.8,1.2),
(9,'兰博基尼G','Lamborghini G','S',400,'car_soul9',300,560,450,400,35,16,2.8,1.2),
(10,'法拉利enzo','Ferrari Enzo','S',50000,'car_soul10',320,600,500,420,35,16,2.8,1.2),
(995,'警车1','Police 1','C',0,'car_soul995',150,200,0,150,20,10,2.8,1.2),
(996,'警车2','Police 2','C',0,'car_soul996',150,200,0,150,20,10,2.8,1.2),
(997,'卡车','Truck','C',0,'car_soul997',110,400,0,300,20,8,2.8,1.2),
(998,'出租车','Taxi','C',0,'car_soul998',130,200,0,150,20,10,2.8,1.2),
(999,'公交车','Bus','C',0,'car_soul999',100,500,0,300,20,8,2.8,1.2);

CREATE TABLE st_map (id INTEGER PRIMARY KEY, st_id INTEGER, st_carid INTEGER, carlevel INTEGER, st_roleid INTEGER, cityname TEXT, cityenname TEXT, title TEXT, type TEXT, pos TEXT, vitnum INTEGER, target_cn TEXT, target_en TEXT, target1_cn TEXT, target1_en TEXT, target2_cn TEXT, target2_en TEXT, target3_cn TEXT, target3_en TEXT, laps INTEGER, timelimit REAL, rewardexperience INTEGER, rewardmoney INTEGER, rewarddiamond INTEGER, mileage INTEGER, enemy_1 TEXT, enemy_2 TEXT, enemy_3 TEXT, enemy_4 TEXT, enemy_5 TEXT, aihp INTEGER, aipower REAL, aispeed REAL, bosshp INTEGER, bosspower REAL, bossspeed REAL);
INSERT INTO st_map VALUES
(1,1,1,0,2,'上海','Shanghai','新手赛道','Racing','121.47_31.23',5,'前三名完成比赛','Finish in the top 3','00:50','00:50','00:40','00:40','00:30','00:30',1,180.0,10,350,5,3100,'N-2-2','null','null','null','null',100,1.0,0.9,120,1.1,0.95),
(2,1,1,0,3,'上海','Shanghai','上海站','Racing','121.47_31.23',5,'前三名完成比赛','Finish in the top 3','00:50','00:50','00:40','00:40','00:30','00:30',1,180.0,20,400,5,3200,'N-1-1','N-2-1','N-3-2','null','null',100,1.0,0.9,120,1.1,0.95),
(3,2,2,0,4,'北京','Beijing','北京站','Chase','116.40_39.90',5,'第一名完成比赛','Finish first','00:50','00:50','00:40','00:40','00:30','00:30',1,180.0,30,450,5,3300,'N-1-1','N-2-2','N-3-3','null','null',100,1.0,0.9,120,1.1,0.95),
(4,3,2,1,1,'东京','Tokyo','东京站','TimeLimit','139.69_35.68',6,'限时内完成比赛','Finish in time','00:50','00:50','00:40','00:40','00:30','00:30',1,60.0,40,500,5,3400,'null','null','null','null','null',100,1.0,0.9,120,1.1,0.95),
(5,4,3,1,2,'纽约','New York','纽约站','KnockOut','74.00_40.71',6,'坚持到最后','Be the last one standing','淘汰赛获胜','Win the knock-out','两轮第一','First in two rounds','三轮第一','First in three rounds',10,180.0,50,550,5,3500,'B-1-2','B-2-3','B-3-4','B-4-2','B-1-3',100,1.0,0.9,120,1.1,0.95),
(6,5,3,1,3,'伦敦','London','伦敦站','Crash','0.12_51.50',6,'先撞翻30个目标','Hit 30 targets first','00:50','00:50','00:40','00:40','00:30','00:30',1,90.0,60,600,5,3600,'N-1-2','N-2-3','N-3-4','null','null',100,1.0,0.9,120,1.1,0.95),
(7,6,4,1,4,'巴黎','Paris','巴黎站','Racing','2.35_48.85',6,'前三名完成比赛','Finish in the top 3','00:50','00:50','00:40','00:40','00:30','00:30',1,180.0,70,650,5,3700,'N-1-3','N-2-4','N-3-5','null','null',100,1.0,0.9,120,1.1,0.95),
(8,7,4,2,1,'迪拜','Dubai','迪拜站','Chase','55.27_25.20',7,'第一名完成比赛','Finish first','00:50','00:50','00:40','00:40','00:30','00:30',1,180.0,80,700,5,3800,'N-1-3','N-2-4','N-3-5','null','null',100,1.0,0.9,120,1.1,0.95),
(9,8,5,2,2,'莫斯科','Moscow','莫斯科站','TimeLimit','37.61_55.75',7,'限时内完成比赛','Finish in time','00:50','00:50','00:40','00:40','00:30','00:30',1,60.0,90,750,5,3900,'null','null','null','null','null',100,1.0,0.9,120,1.1,0.95),
(10,9,5,2,3,'悉尼','Sydney','悉尼站','KnockOut','151.20_33.86',7,'坚持到最后','Be the last one standing','淘汰赛获胜','Win the knock-out','两轮第一','First in two rounds','三轮第一','First in three rounds',10,180.0,100,800,5,4000,'B-1-4','B-2-5','B-3-6','B-4-4','B-1-5',100,1.0,0.9,120,1.1,0.95),
(11,10,6,2,4,'罗马','Rome','罗马站','Crash','12.49_41.90',7,'先撞翻30个目标','Hit 30 targets first','00:50','00:50','00:40','00:40','00:30','00:30',1,90.0,110,850,5,4100,'N-1-5','N-2-6','N-3-7','null','null',100,1.0,0.9,120,1.1,0.95),
(12,1,6,3,1,'上海','Shanghai','上海站','Racing','121.47_31.23',8,'前三名完成比赛','Finish in the top 3','00:50','00:50','00:40','00:40','00:30','00:30',1,180.0,120,900,5,4200,'N-1-5','N-2-6','N-3-7','null','null',100,1.0,0.9,120,1.1,0.95),
(13,2,7,3,2,'北京','Beijing','北京站','Chase','116.40_39.90',8,'第一名完成比赛','Finish first','00:50','00:50','00:40','00:40','00:30','00:30',1,180.0,130,950,5,4300,'N-1-6','N-2-7','N-3-8','null','null',100,1.0,0.9,120,1.1,0.95),
(14,3,7,3,3,'东京','Tokyo','东京站','TimeLimit','139.69_35.68',8,'限时内完成比赛','Finish in time','00:50','00:50','00:40','00:40','00:30','00:30',1,60.0,140,1000,5,4400,'null','null','null','null','null',100,1.0,0.9,120,1.1,0.95),
(15,4,8,3,4,'纽约','New York','纽约站','KnockOut','74.00_40.71',8,'坚持到最后','Be the last one standing','淘汰赛获胜','Win the knock-out','两轮第一','First in two rounds','三轮第一','First in three rounds',10,180.0,150,1050,5,4500,'B-1-7','B-2-8','B-3-9','B-4-7','B-1-8',100,1.0,0.9,120,1.1,0.95),
(16,5,8,4,1,'伦敦','London','伦敦站','Crash','0.12_51.50',9,'先撞翻30个目标','Hit 30 targets first','00:50','00:50','00:40','00:40','00:30','00:30',1,90.0,160,1100,5,4600,'N-1-7','N-2-8','N-3-9','null','null',100,1.0,0.9,120,1.1,0.95),
(17,6,9,4,2,'巴黎','Paris','巴黎站','Racing','2.35_48.85',9,'前三名完成比赛','Finish in the top 3','00:50','00:50','00:40','00:40','00:30','00:30',1,180.0,170,1150,5,4700,'N-1-8','N-2-9','N-3-10','null','null',100,1.0,0.9,120,1.1,0.95),
(18,7,9,4,3,'迪拜','Dubai','迪拜站','Chase','55.27_25.20',9,'第一名完成比赛','Finish first','00:50','00:50','00:40','00:40','00:30','00:30',1,180.0,180,1200,5,4800,'N-1-8','N-2-9','N-3-10','null','null',100,1.0,0.9,120,1.1,0.95),
(19,8,10,4,4,'莫斯科','Moscow','莫斯科站','TimeLimit','37.61_55.75',9,'限时内完成比赛','Finish in time','00:50','00:50','00:40','00:40','00:30','00:30',1,60.0,190,1250,5,4900,'null','null','null','null','null',100,1.0,0.9,120,1.1,0.95),
(20,9,10,5,1,'悉尼','Sydney','悉尼站','KnockOut','151.20_33.86',10,'坚持到最后','Be the last one standing','淘汰赛获胜','Win the knock-out','两轮第一','First in two rounds','三轮第一','First in three rounds',10,180.0,200,1300,5,5000,'B-1-9','B-2-10','B-3-10','B-4-9','B-1-10',100,1.0,0.9,120,1.1,0.95),
(21,10,10,5,2,'罗马','Rome','罗马站','Crash','12.49_41.90',10,'先撞翻30个目标','Hit 30 targets first','00:50','00:50','00:40','00:40','00:30','00:30',1,90.0,210,1350,5,5100,'N-1-9','N-2-10','N-3-10','null','null',100,1.0,0.9,120,1.1,0.95),
(22,1,10,5,3,'上海','Shanghai','上海站','Racing','121.47_31.23',10,'前三名完成比赛','Finish in the top 3','00:50','00:50','00:40','00:40','00:30','00:30',1,180.0,220,1400,5,5200,'N-1-9','N-2-10','N-3-10','null','null',100,1.0,0.9,120,1.1,0.95);

CREATE TABLE st_role (id INTEGER PRIMARY KEY, name_cn TEXT, name_en TEXT, ap INTEGER, at INTEGER, ash INTEGER, tpic INTEGER, pexp INTEGER, color TEXT, lic TEXT, rank TEXT, seed INTEGER, skill1 INTEGER, skill2 INTEGER, skill3 INTEGER, type TEXT, intro_cn TEXT, intro_en TEXT);
INSERT INTO st_role VALUES
(1,'阿飞','Ace',10,10,10,1,100,'255,255,255','L1','D',1,1,5,9,'driver','车手阿飞','Driver Ace'),
(2,'莉娜','Lina',10,10,10,2,100,'255,255,255','L2','D',2,2,6,9,'driver','车手莉娜','Driver Lina'),
(3,'雷克','Rex',10,10,10,3,100,'255,255,255','L3','D',3,3,7,9,'driver','车手雷克','Driver Rex'),
(4,'索菲','Sophie',10,10,10,4,100,'255,255,255','L4','D',4,4,8,9,'driver','车手索菲','Driver Sophie');

CREATE TABLE roleskillinfo (id INTEGER PRIMARY KEY, name_cn TEXT, name_en TEXT, intro_cn TEXT, intro_en TEXT);
INSERT INTO roleskillinfo VALUES
(1,'冲撞','Dash','撞毁对手','Knock rivals out'),
(2,'加速','Speed Up','短时加速','A short boost'),
(3,'冰冻','Freeze','冰冻对手','Freeze the rivals'),
(4,'护盾','Shield','免受伤害','Take no damage'),
(5,'金币加成','Coin Bonus','金币+20%','Coins +20%'),
(6,'技能延时','Long Skill','技能时间+50%','Skills last 50% longer'),
(7,'修理加成','Better Repair','修理+20%','Repair +20%'),
(8,'坚固','Sturdy','伤害-20%','Damage -20%'),
(9,'能量加成','Energy Bonus','能量+20%','Energy +20%');

CREATE TABLE sys_carhighmodelcolorsettings (id INTEGER PRIMARY KEY, color1 TEXT, btn_color1 TEXT, color2 TEXT, btn_color2 TEXT, color3 TEXT, btn_color3 TEXT, color4 TEXT, btn_color4 TEXT, color5 TEXT, btn_color5 TEXT);
INSERT INTO sys_carhighmodelcolorsettings VALUES
(1,'cheshen-0,90,255
boli-40,40,40','0,90,255','cheshen-255,255,255
boli-40,40,40','255,255,255','cheshen-20,20,20
boli-40,40,40','20,20,20','cheshen-255,200,0
boli-40,40,40','255,200,0','cheshen-255,0,0
boli-40,40,40','255,0,0'),
(2,'cheshen-255,255,255
boli-40,40,40','255,255,255','cheshen-20,20,20
boli-40,40,40','20,20,20','cheshen-255,200,0
boli-40,40,40','255,200,0','cheshen-255,0,0
boli-40,40,40','255,0,0','cheshen-0,90,255
boli-40,40,40','0,90,255'),
(3,'cheshen-20,20,20
boli-40,40,40','20,20,20','cheshen-255,200,0
boli-40,40,40','255,200,0','cheshen-255,0,0
boli-40,40,40','255,0,0','cheshen-0,90,255
boli-40,40,40','0,90,255','cheshen-255,255,255
boli-40,40,40','255,255,255'),
(4,'cheshen-255,200,0
boli-40,40,40','255,200,0','cheshen-255,0,0
boli-40,40,40','255,0,0','cheshen-0,90,255
boli-40,40,40','0,90,255','cheshen-255,255,255
boli-40,40,40','255,255,255','cheshen-20,20,20
boli-40,40,40','20,20,20'),
(5,'cheshen-255,0,0
boli-40,40,40','255,0,0','cheshen-0,90,255
boli-40,40,40','0,90,255','cheshen-255,255,255
boli-40,40,40','255,255,255','cheshen-20,20,20
boli-40,40,40','20,20,20','cheshen-255,200,0
boli-40,40,40','255,200,0'),
(6,'cheshen-0,90,255
boli-40,40,40','0,90,255','cheshen-255,255,255
boli-40,40,40','255,255,255','cheshen-20,20,20
boli-40,40,40','20,20,20','cheshen-255,200,0
boli-40,40,40','255,200,0','cheshen-255,0,0
boli-40,40,40','255,0,0'),
(7,'cheshen-255,255,255
boli-40,40,40','255,255,255','cheshen-20,20,20
boli-40,40,40','20,20,20','cheshen-255,200,0
boli-40,40,40','255,200,0','cheshen-255,0,0
boli-40,40,40','255,0,0','cheshen-0,90,255
boli-40,40,40','0,90,255'),
(8,'cheshen-20,20,20
boli-40,40,40','20,20,20','cheshen-255,200,0
boli-40,40,40','255,200,0','cheshen-255,0,0
boli-40,40,40','255,0,0','cheshen-0,90,255
boli-40,40,40','0,90,255','cheshen-255,255,255
boli-40,40,40','255,255,255'),
(9,'cheshen-255,200,0
boli-40,40,40','255,200,0','cheshen-255,0,0
boli-40,40,40','255,0,0','cheshen-0,90,255
boli-40,40,40','0,90,255','cheshen-255,255,255
boli-40,40,40','255,255,255','cheshen-20,20,20
boli-40,40,40','20,20,20'),
(10,'cheshen-255,0,0
boli-40,40,40','255,0,0','cheshen-0,90,255
boli-40,40,40','0,90,255','cheshen-255,255,255
boli-40,40,40','255,255,255','cheshen-20,20,20
boli-40,40,40','20,20,20','cheshen-255,200,0
boli-40,40,40','255,200,0'),
(995,'cheshen-255,0,0
boli-40,40,40','255,0,0','cheshen-0,90,255
boli-40,40,40','0,90,255','cheshen-255,255,255
boli-40,40,40','255,255,255','cheshen-20,20,20
boli-40,40,40','20,20,20','cheshen-255,200,0
boli-40,40,40','255,200,0'),
(996,'cheshen-0,90,255
boli-40,40,40','0,90,255','cheshen-255,255,255
boli-40,40,40','255,255,255','cheshen-20,20,20
boli-40,40,40','20,20,20','cheshen-255,200,0
boli-40,40,40','255,200,0','cheshen-255,0,0
boli-40,40,40','255,0,0'),
(997,'cheshen-255,255,255
boli-40,40,40','255,255,255','cheshen-20,20,20
boli-40,40,40','20,20,20','cheshen-255,200,0
boli-40,40,40','255,200,0','cheshen-255,0,0
boli-40,40,40','255,0,0','cheshen-0,90,255
boli-40,40,40','0,90,255'),
(998,'cheshen-20,20,20
boli-40,40,40','20,20,20','cheshen-255,200,0
boli-40,40,40','255,200,0','cheshen-255,0,0
boli-40,40,40','255,0,0','cheshen-0,90,255
boli-40,40,40','0,90,255','cheshen-255,255,255
boli-40,40,40','255,255,255'),
(999,'cheshen-255,200,0
boli-40,40,40','255,200,0','cheshen-255,0,0
boli-40,40,40','255,0,0','cheshen-0,90,255
boli-40,40,40','0,90,255','cheshen-255,255,255
boli-40,40,40','255,255,255','cheshen-20,20,20
boli-40,40,40','20,20,20');

CREATE TABLE sys_carlowmodelcolorsettings (id INTEGER PRIMARY KEY, color1 TEXT, color2 TEXT, color3 TEXT, color4 TEXT, color5 TEXT);
INSERT INTO sys_carlowmodelcolorsettings VALUES
(1,'cheshen-0,90,255','cheshen-255,255,255','cheshen-20,20,20','cheshen-255,200,0','cheshen-255,0,0'),
(2,'cheshen-255,255,255','cheshen-20,20,20','cheshen-255,200,0','cheshen-255,0,0','cheshen-0,90,255'),
(3,'cheshen-20,20,20','cheshen-255,200,0','cheshen-255,0,0','cheshen-0,90,255','cheshen-255,255,255'),
(4,'cheshen-255,200,0','cheshen-255,0,0','cheshen-0,90,255','cheshen-255,255,255','cheshen-20,20,20'),
(5,'cheshen-255,0,0','cheshen-0,90,255','cheshen-255,255,255','cheshen-20,20,20','cheshen-255,200,0'),
(6,'cheshen-0,90,255','cheshen-255,255,255','cheshen-20,20,20','cheshen-255,200,0','cheshen-255,0,0'),
(7,'cheshen-255,255,255','cheshen-20,20,20','cheshen-255,200,0','cheshen-255,0,0','cheshen-0,90,255'),
(8,'cheshen-20,20,20','cheshen-255,200,0','cheshen-255,0,0','cheshen-0,90,255','cheshen-255,255,255'),
(9,'cheshen-255,200,0','cheshen-255,0,0','cheshen-0,90,255','cheshen-255,255,255','cheshen-20,20,20'),
(10,'cheshen-255,0,0','cheshen-0,90,255','cheshen-255,255,255','cheshen-20,20,20','cheshen-255,200,0'),
(995,'cheshen-255,0,0','cheshen-0,90,255','cheshen-255,255,255','cheshen-20,20,20','cheshen-255,200,0'),
(996,'cheshen-0,90,255','cheshen-255,255,255','cheshen-20,20,20','cheshen-255,200,0','cheshen-255,0,0'),
(997,'cheshen-255,255,255','cheshen-20,20,20','cheshen-255,200,0','cheshen-255,0,0','cheshen-0,90,255'),
(998,'cheshen-20,20,20','cheshen-255,200,0','cheshen-255,0,0','cheshen-0,90,255','cheshen-255,255,255'),
(999,'cheshen-255,200,0','cheshen-255,0,0','cheshen-0,90,255','cheshen-255,255,255','cheshen-20,20,20');

CREATE TABLE sys_carlightsettings (id INTEGER PRIMARY KEY, type TEXT, intensity REAL, range REAL, color TEXT, mask TEXT, position TEXT, rotation TEXT);
INSERT INTO sys_carlightsettings VALUES
(1,'Spot',1.5,30.0,'255,240,200','Default','0,1,2','10,0,0'),
(2,'Spot',1.5,30.0,'255,240,200','Default','0,1,2','10,0,0'),
(3,'Spot',1.5,30.0,'255,240,200','Default','0,1,2','10,0,0'),
(4,'Spot',1.5,30.0,'255,240,200','Default','0,1,2','10,0,0'),
(5,'Spot',1.5,30.0,'255,240,200','Default','0,1,2','10,0,0'),
(6,'Spot',1.5,30.0,'255,240,200','Default','0,1,2','10,0,0'),
(7,'Spot',1.5,30.0,'255,240,200','Default','0,1,2','10,0,0'),
(8,'Spot',1.5,30.0,'255,240,200','Default','0,1,2','10,0,0'),
(9,'Spot',1.5,30.0,'255,240,200','Default','0,1,2','10,0,0'),
(10,'Spot',1.5,30.0,'255,240,200','Default','0,1,2','10,0,0');

CREATE TABLE sys_minimapsettings (id INTEGER PRIMARY KEY, position TEXT, rotation TEXT, scale TEXT);
INSERT INTO sys_minimapsettings VALUES
(1,'0,0,0','90,0,0','100,100,1'),
(2,'0,0,0','90,0,0','100,100,1'),
(3,'0,0,0','90,0,0','100,100,1'),
(4,'0,0,0','90,0,0','100,100,1'),
(5,'0,0,0','90,0,0','100,100,1'),
(6,'0,0,0','90,0,0','100,100,1'),
(7,'0,0,0','90,0,0','100,100,1'),
(8,'0,0,0','90,0,0','100,100,1'),
(9,'0,0,0','90,0,0','100,100,1'),
(10,'0,0,0','90,0,0','100,100,1');

CREATE TABLE sys_rendersettings (id INTEGER PRIMARY KEY, fogColor TEXT, fogDensity REAL, ambientLight TEXT, cameraFarClip INTEGER, cameraPos TEXT, cameraRot TEXT);
INSERT INTO sys_rendersettings VALUES
(1,'180,200,220,255',0.01,'120,120,120,255',800,'0,0,0','0,0,0'),
(2,'180,200,220,255',0.01,'120,120,120,255',800,'0,0,0','0,0,0'),
(3,'180,200,220,255',0.01,'120,120,120,255',800,'0,0,0','0,0,0'),
(4,'180,200,220,255',0.01,'120,120,120,255',800,'0,0,0','0,0,0'),
(5,'180,200,220,255',0.01,'120,120,120,255',800,'0,0,0','0,0,0'),
(6,'180,200,220,255',0.01,'120,120,120,255',800,'0,0,0','0,0,0'),
(7,'180,200,220,255',0.01,'120,120,120,255',800,'0,0,0','0,0,0'),
(8,'180,200,220,255',0.01,'120,120,120,255',800,'0,0,0','0,0,0'),
(9,'180,200,220,255',0.01,'120,120,120,255',800,'0,0,0','0,0,0'),
(10,'180,200,220,255',0.01,'120,120,120,255',800,'0,0,0','0,0,0');
