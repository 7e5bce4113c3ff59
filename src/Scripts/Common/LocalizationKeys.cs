/// <summary>
/// Holds string constants, each named after its value in upper case; for example, HUD_ICON_KO_TEXT
/// holds "HUD_Icon_Ko_Text". Because they are const, the compiler copies each value into the code
/// that reads it, so a changed value reaches another assembly only when that assembly is rebuilt.
/// </summary>
public static class LocalizationKeys
{
	/// <summary>
	/// Callers only ever see the quoted value. Renaming a constant leaves that text unchanged,
	/// while editing the quoted text changes what every user of the constant passes on.
	/// </summary>
	public const string STARTGAME = "StartGame";

	public const string RANKING = "Ranking";

	public const string MAIL = "Mail";

	public const string INVITEFRIEND = "InviteFriend";

	public const string SETTINGS = "Settings";

	public const string ACTIVITY = "Activity";

	public const string INVENTORY = "Inventory";

	public const string SHOP = "Shop";

	public const string LOTTERY = "Lottery";

	public const string ONLINEGAME = "OnlineGame";

	public const string OFFLINEGAME = "OfflineGame";

	public const string OPTIONS = "Options";

	public const string CREDITS = "Credits";

	/// <summary>
	/// Back and BackTip are separate keys, so their two texts can differ even though one name
	/// extends the other.
	/// </summary>
	public const string RETRY = "Retry";

	public const string QUIT = "Quit";

	public const string BACK = "Back";

	public const string BACKTIP = "BackTip";

	/// <summary>
	/// Language is followed by exactly two language-name keys, Chinese and English.
	/// </summary>
	public const string LANGUAGE = "Language";

	public const string CHINESE = "Chinese";

	public const string ENGLISH = "English";

	/// <summary>
	/// Weapon and Mount are spelled like Growth.EquipmentType members, so
	/// EquipmentType.Weapon.ToString() yields the same text as WEAPON. Character has no such
	/// member, and Ornament has no key here.
	/// </summary>
	public const string WEAPON = "Weapon";

	public const string CHARACTER = "Character";

	public const string MOUNT = "Mount";

	public const string PURCHASE = "Purchase";

	public const string SUCCESS = "Success";

	/// <summary>
	/// Success and Fail are generic result keys, distinct from the more specific BuySuccess,
	/// SignSuccess and SellingSuccess further down.
	/// </summary>
	public const string FAIL = "Fail";

	public const string FAILEDTOUPDATE = "FailedToUpdate";

	/// <summary>
	/// The three NotEnough keys end in Gold, Diamond and Stamina, the exact member names of
	/// PURCHASETYPE; for example, "NotEnough" + PURCHASETYPE.Gold gives "NotEnoughGold".
	/// </summary>
	public const string NOTENOUGHGOLD = "NotEnoughGold";

	public const string NOTENOUGHDIAMOND = "NotEnoughDiamond";

	public const string NOTENOUGHSTAMINA = "NotEnoughStamina";

	public const string NOMOREBAGS = "NoMoreBags";

	public const string UPDATINGGAME = "UpdatingGame";

	public const string SIGNFAILED = "SignFailed";

	public const string SIGNSUCCESS = "SignSuccess";

	public const string SIGNEDDAYS = "SignedDays";

	public const string GETAWARD = "GetAward";

	/// <summary>
	/// The Full keys name Stamina, Gold, Diamond and Prop. The first three reuse the currency names
	/// of the NotEnough and Price keys.
	/// </summary>
	public const string STAMINAFULL = "StaminaFull";

	public const string GOLDFULL = "GoldFull";

	public const string DIAMONDFULL = "DiamondFull";

	public const string PROPFULL = "PropFull";

	public const string PETALLGET = "PetAllGet";

	public const string CONGRATULATIONS = "Congratulations";

	/// <summary>
	/// Compose, Upgrade and Evolution each pair with a numbered tip pair further down
	/// (ComposeTips1/2, UpgradeTips1/2, EvolutionTips1/2), giving every one of the three one label
	/// and two tips.
	/// </summary>
	public const string COMPOSE = "Compose";

	public const string UPGRADE = "Upgrade";

	public const string EVOLUTION = "Evolution";

	/// <summary>
	/// The three selection prompts differ only in their suffix, and the combined one shortens
	/// Equipment to Equip.
	/// </summary>
	public const string SELECTEQUIPMENT = "SelectEquipment";

	public const string SELECTMATERIAL = "SelectMaterial";

	public const string SELECTEQUIPANDMATERIAL = "SelectEquipAndMaterial";

	/// <summary>
	/// These NotEnough keys put the subject first, unlike the currency keys above; compare
	/// LevelNotEnough with NotEnoughGold.
	/// </summary>
	public const string EVOLUTIONNOTENOUGH = "EvolutionNotEnough";

	public const string FRAGMENTNOTENOUGH = "FragmentNotEnough";

	public const string LEVELNOTENOUGH = "LevelNotEnough";

	public const string ISSUREEVOLUTION = "IsSureEvolution";

	public const string HASEQUIP = "HasEquip";

	public const string NOTEQUIP = "NotEquip";

	/// <summary>
	/// Stat labels: HP and Armor match Growth.PlayerPropertyType member names, but that enum's
	/// Attack appears here as AttackPoint, so enum names cannot stand in for every key.
	/// </summary>
	public const string LEVEL = "Level";

	public const string HP = "HP";

	public const string ARMOR = "Armor";

	public const string ATTACKPOINT = "AttackPoint";

	public const string MAXSPEED = "MaxSpeed";

	public const string ATTACKSCOPE = "AttackScope";

	public const string ADDITON = "Additon";

	/// <summary>
	/// CurExp, NextExp, FullLevelExp and MaxLevel sit together as experience and level labels.
	/// </summary>
	public const string CUREXP = "CurExp";

	public const string NEXTEXP = "NextExp";

	public const string FULLLEVELEXP = "FullLevelExp";

	public const string MAXLEVEL = "MaxLevel";

	/// <summary>
	/// The price keys list Gold, Stamina, Diamond, while PURCHASETYPE orders them Gold, Diamond,
	/// Stamina; order among constants has no effect on their values.
	/// </summary>
	public const string GOLDPRICE = "GoldPrice";

	public const string STAMINAPRICE = "StaminaPrice";

	public const string DIAMONDPRICE = "DiamondPrice";

	public const string BUYFAILED = "BuyFailed";

	/// <summary>
	/// Each Buy key for Hero, Weapon and Mount has a twin ending in Dia, giving six keys, for
	/// example BuyHero and BuyHeroDia.
	/// </summary>
	public const string BUYHERO = "BuyHero";

	public const string BUYWEAPON = "BuyWeapon";

	public const string BUYMOUNT = "BuyMount";

	public const string BUYHERODIA = "BuyHeroDia";

	public const string BUYWEAPONDIA = "BuyWeaponDia";

	public const string BUYMOUNTDIA = "BuyMountDia";

	/// <summary>
	/// BuyStamina, BuyGold, BuyDiamond and BuyVip carry no Dia twin, and RemainTime sits among
	/// them.
	/// </summary>
	public const string BUYSTAMINA = "BuyStamina";

	public const string REMAINTIME = "RemainTime";

	public const string BUYGOLD = "BuyGold";

	public const string BUYDIAMOND = "BuyDiamond";

	public const string BUYVIP = "BuyVip";

	public const string BUYSUCCESS = "BuySuccess";

	/// <summary>
	/// Market titles exist for Gold, Stamina and Diamond, but the Diamond one is declared later,
	/// after PlayerNotExist. Refresh and date keys for today and tomorrow sit in between.
	/// </summary>
	public const string MARKETTITLEGOLD = "MarketTitleGold";

	public const string MARKETTITLESTAMINA = "MarketTitleStamina";

	public const string MARKETREFRESHMISTRY = "MarketRefreshMistry";

	public const string MARKETMISTRYNEXTAUTOREFRESH = "MarketMistryNextAutoRefresh";

	public const string MARKETDATETIMEOFTODAY = "MarketDateTimeOfToday";

	public const string MARKETDATETIMEOFTOMORROW = "MarketDateTimeOfTomorrow";

	public const string PLAYERNOTEXIST = "PlayerNotExist";

	public const string MARKETTITLEDIAMOND = "MarketTitleDiamond";

	public const string CLOSESTAMINASEND = "CloseStaminaSend";

	/// <summary>
	/// Tips come in numbered pairs 1 and 2 for Upgrade, Evolution and Compose, six keys in all.
	/// </summary>
	public const string UPGRADETIPS1 = "UpgradeTips1";

	public const string UPGRADETIPS2 = "UpgradeTips2";

	public const string EVOLUTIONTIPS1 = "EvolutionTips1";

	public const string EVOLUTIONTIPS2 = "EvolutionTips2";

	public const string COMPOSETIPS1 = "ComposeTips1";

	public const string COMPOSETIPS2 = "ComposeTips2";

	public const string ITEMNOTFOUND = "ItemNotFound";

	public const string EXPNOTENOUGH = "ExpNotEnough";

	public const string GOLDCOST = "GoldCost";

	public const string PROVIDEEXP = "ProvideExp";

	/// <summary>
	/// Eight values here spell NetworkState member names exactly: NormalState, SendState,
	/// ReceivedState, DisConnectState, ConnectionRefusedState, NetworkDataError, ReconnectSuccess
	/// and CommunicateTimeOut. So NetworkState.DisConnectState.ToString() equals DISCONNECTSTATE,
	/// while ConnectedState, ReplaceRole, PassWordError and ReconnectPlayerNotExist match no
	/// member.
	/// </summary>
	public const string NORMALSTATE = "NormalState";

	public const string SENDSTATE = "SendState";

	public const string RECEIVEDSTATE = "ReceivedState";

	public const string DISCONNECTSTATE = "DisConnectState";

	public const string CONNECTIONREFUSEDSTATE = "ConnectionRefusedState";

	public const string CONNECTEDSTATE = "ConnectedState";

	public const string NETWORKDATAERROR = "NetworkDataError";

	public const string REPLACEROLE = "ReplaceRole";

	public const string PASSWORDERROR = "PassWordError";

	public const string RECONNECTSUCCESS = "ReconnectSuccess";

	public const string RECONNECTPLAYERNOTEXIST = "ReconnectPlayerNotExist";

	public const string COMMUNICATETIMEOUT = "CommunicateTimeOut";

	/// <summary>
	/// The login keys are FastLogin1 to 3, AccountErr, PwdErr1 and 2, and RoleDataError, numbered
	/// without gaps within each family.
	/// </summary>
	public const string FASTLOGIN1 = "FastLogin1";

	public const string FASTLOGIN2 = "FastLogin2";

	public const string FASTLOGIN3 = "FastLogin3";

	public const string ACCOUNTERR = "AccountErr";

	public const string PWDERR1 = "PwdErr1";

	public const string PWDERR2 = "PwdErr2";

	public const string ROLEDATAERROR = "RoleDataError";

	/// <summary>
	/// Hint keys run from here to GirlBoost. Numbered follow-ups such as GirlCombo2, GirlShoot1 and
	/// GirlShoot2 sit right after the key they extend.
	/// </summary>
	public const string JUMPANDQTE = "JumpAndQTE";

	public const string JUMPANDSHOOT = "JumpAndShoot";

	public const string GIRLTIPS1 = "GirlTips1";

	public const string GIRLHPTIPS = "GirlHPTips";

	public const string GIRLSPTIPS = "GirlSPTips";

	public const string GIRLCOINTIPS = "GirlCoinTips";

	public const string GIRLCRYSTALTIPS = "GirlCrystalTips";

	public const string GIRLJUMPTIPS = "GirlJumpTips";

	public const string GIRLJUMP2TIPS = "GirlJump2Tips";

	public const string GIRLAIRJUMP = "GirlAirJump";

	public const string GIRLAIRJUMP2 = "GirlAirJump2";

	public const string GIRLATTACKENEMY = "GirlAttackEnemy";

	public const string GIRLATTACK2 = "GirlAttack2";

	public const string CRYSTALINTRODUCTION = "CrystalIntroduction";

	public const string STARLEVEL = "StarLevel";

	public const string ATTACK2 = "Attack2";

	public const string GIRLCOMBO = "GirlCombo";

	public const string GIRLCOMBO2 = "GirlCombo2";

	public const string GIRLSHOOT = "GirlShoot";

	public const string GIRLSHOOT1 = "GirlShoot1";

	public const string GIRLSHOOT2 = "GirlShoot2";

	public const string GIRLSHOOTLOOSEN = "GirlShootLoosen";

	public const string GIRLQTE = "GirlQTE";

	public const string QTE2 = "QTE2";

	public const string QTE3 = "QTE3";

	public const string GIRLSKILL = "GirlSkill";

	public const string GIRLSKILL2 = "GirlSkill2";

	public const string GIRLPROP = "GirlProp";

	public const string GRILPROP2 = "GrilProp2";

	public const string GRILENDTUTORIAL = "GrilEndTutorial";

	public const string GIRLENDTUTORIAL2 = "GirlEndTutorial2";

	public const string GIRLBOOST = "GirlBoost";

	public const string TUTORIALSUCCESS = "TutorialSuccess";

	/// <summary>
	/// TaskSuccess and TaskFailed mirror the Success and Fail pair above but are separate keys with
	/// their own text.
	/// </summary>
	public const string TASKSUCCESS = "TaskSuccess";

	public const string TASKFAILED = "TaskFailed";

	public const string CLICK = "Click";

	public const string DATAERROR = "DataError";

	public const string STARTCHALLENGE = "StartChallenge";

	public const string OUTOFCHALLENGENUM = "OutOfChallengeNum";

	/// <summary>
	/// These values keep their exact mixed case, including the lowercase f in "EnterGameWitBagfull"
	/// and the capital F in "BagOverFlow".
	/// </summary>
	public const string SELECTSELLGOODS = "SelectSellGoods";

	public const string PUTERRORWITHBAGFULL = "PuterrorWithBagFull";

	/// <summary>
	/// The Get keys cover Hero, Weapon, Mount, Gold, Diamond, Stamina and EXP. The last is written
	/// in capitals in its value ("GetEXP"), unlike CurExp or ProvideExp above.
	/// </summary>
	public const string GETHERO = "GetHero";

	public const string GETWEAPON = "GetWeapon";

	public const string GETMOUNT = "GetMount";

	public const string GETGOLD = "GetGold";

	public const string GETDIAMOND = "GetDiamond";

	public const string GETSTAMINA = "GetStamina";

	public const string GETEXP = "GetEXP";

	public const string ENTERGAMEWITBAGFULL = "EnterGameWitBagfull";

	public const string BAGOVERFLOW = "BagOverFlow";

	public const string NOMORESTAMINA = "NoMoreStamina";

	public const string REPLACEROLETITLE = "ReplaceRoleTitle";

	public const string SELLINGSUCCESS = "SellingSuccess";

	/// <summary>
	/// HUD values keep the HUD_ prefix and underscores in mixed case, as in "HUD_Icon_Ko_Text" for
	/// HUD_ICON_KO_TEXT.
	/// </summary>
	public const string HUD_ICON_KO_TEXT = "HUD_Icon_Ko_Text";

	public const string HUD_ICON_SCORE_TEXT = "HUD_Icon_Score_Text";

	public const string HUD_PVPGAMEEND = "HUD_PVPGameEnd";

	public const string HUD_RESUMEGAME = "HUD_ResumeGame";

	public const string HUD_RESTARTGAME = "HUD_RestartGame";

	public const string HUD_RESTARTROUND = "HUD_RestartRound";

	public const string HUD_PAUSEGAME = "HUD_PauseGame";

	public const string HUD_REVIVE = "HUD_Revive";

	public const string HUD_REVIVE_TEXT = "HUD_Revive_Text";

	public const string HUD_ICON_BOSSBATTLE = "HUD_Icon_BossBattle";

	public const string HUD_ICON_WIN = "HUD_Icon_Win";

	public const string HUD_ICON_START = "HUD_Icon_Start";

	public const string HUD_SURPASSFRIEND = "HUD_SurpassFriend";

	/// <summary>
	/// Story keys come in pairs at levels 8n-1 and 8n for n = 1 to 11 (7 and 8, 15 and 16, up to 87
	/// and 88), then 95 alone. A separate StoryBegin_Level999 appears among the tutorial keys.
	/// </summary>
	public const string STORYBEGIN_LEVEL7 = "StoryBegin_Level7";

	public const string STORYBEGIN_LEVEL8 = "StoryBegin_Level8";

	public const string STORYBEGIN_LEVEL15 = "StoryBegin_Level15";

	public const string STORYBEGIN_LEVEL16 = "StoryBegin_Level16";

	public const string STORYBEGIN_LEVEL23 = "StoryBegin_Level23";

	public const string STORYBEGIN_LEVEL24 = "StoryBegin_Level24";

	public const string STORYBEGIN_LEVEL31 = "StoryBegin_Level31";

	public const string STORYBEGIN_LEVEL32 = "StoryBegin_Level32";

	public const string STORYBEGIN_LEVEL39 = "StoryBegin_Level39";

	public const string STORYBEGIN_LEVEL40 = "StoryBegin_Level40";

	public const string STORYBEGIN_LEVEL47 = "StoryBegin_Level47";

	public const string STORYBEGIN_LEVEL48 = "StoryBegin_Level48";

	public const string STORYBEGIN_LEVEL55 = "StoryBegin_Level55";

	public const string STORYBEGIN_LEVEL56 = "StoryBegin_Level56";

	public const string STORYBEGIN_LEVEL63 = "StoryBegin_Level63";

	public const string STORYBEGIN_LEVEL64 = "StoryBegin_Level64";

	public const string STORYBEGIN_LEVEL71 = "StoryBegin_Level71";

	public const string STORYBEGIN_LEVEL72 = "StoryBegin_Level72";

	public const string STORYBEGIN_LEVEL79 = "StoryBegin_Level79";

	public const string STORYBEGIN_LEVEL80 = "StoryBegin_Level80";

	public const string STORYBEGIN_LEVEL87 = "StoryBegin_Level87";

	public const string STORYBEGIN_LEVEL88 = "StoryBegin_Level88";

	public const string STORYBEGIN_LEVEL95 = "StoryBegin_Level95";

	/// <summary>
	/// There are five help entries, 00 to 04, each a HelpTitle key followed by a HelpConte key with
	/// the same two-digit number.
	/// </summary>
	public const string HELPTITLE00 = "HelpTitle00";

	public const string HELPCONTE00 = "HelpConte00";

	public const string HELPTITLE01 = "HelpTitle01";

	public const string HELPCONTE01 = "HelpConte01";

	public const string HELPTITLE02 = "HelpTitle02";

	public const string HELPCONTE02 = "HelpConte02";

	public const string HELPTITLE03 = "HelpTitle03";

	public const string HELPCONTE03 = "HelpConte03";

	public const string HELPTITLE04 = "HelpTitle04";

	public const string HELPCONTE04 = "HelpConte04";

	public const string TUTORIAFREE = "TutoriaFree";

	/// <summary>
	/// Tutorial_1 to Tutorial_55 run without gaps, 55 keys with the number after an underscore.
	/// </summary>
	public const string TUTORIAL_1 = "Tutorial_1";

	public const string TUTORIAL_2 = "Tutorial_2";

	public const string TUTORIAL_3 = "Tutorial_3";

	public const string TUTORIAL_4 = "Tutorial_4";

	public const string TUTORIAL_5 = "Tutorial_5";

	public const string TUTORIAL_6 = "Tutorial_6";

	public const string TUTORIAL_7 = "Tutorial_7";

	public const string TUTORIAL_8 = "Tutorial_8";

	public const string TUTORIAL_9 = "Tutorial_9";

	public const string TUTORIAL_10 = "Tutorial_10";

	public const string TUTORIAL_11 = "Tutorial_11";

	public const string TUTORIAL_12 = "Tutorial_12";

	public const string TUTORIAL_13 = "Tutorial_13";

	public const string TUTORIAL_14 = "Tutorial_14";

	public const string TUTORIAL_15 = "Tutorial_15";

	public const string TUTORIAL_16 = "Tutorial_16";

	public const string TUTORIAL_17 = "Tutorial_17";

	public const string TUTORIAL_18 = "Tutorial_18";

	public const string TUTORIAL_19 = "Tutorial_19";

	public const string TUTORIAL_20 = "Tutorial_20";

	public const string TUTORIAL_21 = "Tutorial_21";

	public const string TUTORIAL_22 = "Tutorial_22";

	public const string TUTORIAL_23 = "Tutorial_23";

	public const string TUTORIAL_24 = "Tutorial_24";

	public const string TUTORIAL_25 = "Tutorial_25";

	public const string TUTORIAL_26 = "Tutorial_26";

	public const string TUTORIAL_27 = "Tutorial_27";

	public const string TUTORIAL_28 = "Tutorial_28";

	public const string TUTORIAL_29 = "Tutorial_29";

	public const string TUTORIAL_30 = "Tutorial_30";

	public const string TUTORIAL_31 = "Tutorial_31";

	public const string TUTORIAL_32 = "Tutorial_32";

	public const string TUTORIAL_33 = "Tutorial_33";

	public const string TUTORIAL_34 = "Tutorial_34";

	public const string TUTORIAL_35 = "Tutorial_35";

	public const string TUTORIAL_36 = "Tutorial_36";

	public const string TUTORIAL_37 = "Tutorial_37";

	public const string TUTORIAL_38 = "Tutorial_38";

	public const string TUTORIAL_39 = "Tutorial_39";

	public const string TUTORIAL_40 = "Tutorial_40";

	public const string TUTORIAL_41 = "Tutorial_41";

	public const string TUTORIAL_42 = "Tutorial_42";

	public const string TUTORIAL_43 = "Tutorial_43";

	public const string TUTORIAL_44 = "Tutorial_44";

	public const string TUTORIAL_45 = "Tutorial_45";

	public const string TUTORIAL_46 = "Tutorial_46";

	public const string TUTORIAL_47 = "Tutorial_47";

	public const string TUTORIAL_48 = "Tutorial_48";

	public const string TUTORIAL_49 = "Tutorial_49";

	public const string TUTORIAL_50 = "Tutorial_50";

	public const string TUTORIAL_51 = "Tutorial_51";

	public const string TUTORIAL_52 = "Tutorial_52";

	public const string TUTORIAL_53 = "Tutorial_53";

	public const string TUTORIAL_54 = "Tutorial_54";

	public const string TUTORIAL_55 = "Tutorial_55";

	/// <summary>
	/// The add series runs from 1 to 10, with lowercase add in the value ("Tutorial_add_1") though
	/// the constant name is upper case. StoryBegin_Level999 sits between 6 and 7, which changes
	/// nothing because constants have no order.
	/// </summary>
	public const string TUTORIAL_ADD_1 = "Tutorial_add_1";

	public const string TUTORIAL_ADD_2 = "Tutorial_add_2";

	public const string TUTORIAL_ADD_3 = "Tutorial_add_3";

	public const string TUTORIAL_ADD_4 = "Tutorial_add_4";

	public const string TUTORIAL_ADD_5 = "Tutorial_add_5";

	public const string TUTORIAL_ADD_6 = "Tutorial_add_6";

	public const string STORYBEGIN_LEVEL999 = "StoryBegin_Level999";

	public const string TUTORIAL_ADD_7 = "Tutorial_add_7";

	public const string TUTORIAL_ADD_8 = "Tutorial_add_8";

	public const string TUTORIAL_ADD_9 = "Tutorial_add_9";

	public const string TUTORIAL_ADD_10 = "Tutorial_add_10";

	/// <summary>
	/// NewTutorial_1 to NewTutorial_25 form a third numbered run without gaps, sharing no value
	/// with the Tutorial_ or Tutorial_add_ keys.
	/// </summary>
	public const string NEWTUTORIAL_1 = "NewTutorial_1";

	public const string NEWTUTORIAL_2 = "NewTutorial_2";

	public const string NEWTUTORIAL_3 = "NewTutorial_3";

	public const string NEWTUTORIAL_4 = "NewTutorial_4";

	public const string NEWTUTORIAL_5 = "NewTutorial_5";

	public const string NEWTUTORIAL_6 = "NewTutorial_6";

	public const string NEWTUTORIAL_7 = "NewTutorial_7";

	public const string NEWTUTORIAL_8 = "NewTutorial_8";

	public const string NEWTUTORIAL_9 = "NewTutorial_9";

	public const string NEWTUTORIAL_10 = "NewTutorial_10";

	public const string NEWTUTORIAL_11 = "NewTutorial_11";

	public const string NEWTUTORIAL_12 = "NewTutorial_12";

	public const string NEWTUTORIAL_13 = "NewTutorial_13";

	public const string NEWTUTORIAL_14 = "NewTutorial_14";

	public const string NEWTUTORIAL_15 = "NewTutorial_15";

	public const string NEWTUTORIAL_16 = "NewTutorial_16";

	public const string NEWTUTORIAL_17 = "NewTutorial_17";

	public const string NEWTUTORIAL_18 = "NewTutorial_18";

	public const string NEWTUTORIAL_19 = "NewTutorial_19";

	public const string NEWTUTORIAL_20 = "NewTutorial_20";

	public const string NEWTUTORIAL_21 = "NewTutorial_21";

	public const string NEWTUTORIAL_22 = "NewTutorial_22";

	public const string NEWTUTORIAL_23 = "NewTutorial_23";

	public const string NEWTUTORIAL_24 = "NewTutorial_24";

	public const string NEWTUTORIAL_25 = "NewTutorial_25";
}
