/*
 * String constants that serve as localization lookup keys for menus, settings, difficulty, quests,
 * stages, characters, in-game labels, cinematics, dialogue, tips, achievements and credits. The
 * class holds no state and no methods; wherever a member is used, only its string value is
 * compiled in. Every member is const, so the compiler copies the value into each referencing
 * assembly, and changing a string means rebuilding those callers too. Many values differ from
 * their member names, so any text data must be keyed by the string, not the identifier.
 */
using System;
namespace LocalizationConsts
{
    /// <summary>
    /// A static class of constants cannot be instantiated; each new key needs a distinct string,
    /// because two members with the same value would look up the same entry.
    /// </summary>
    public static class Keys
    {
        #region Menu
        /// <summary>
        /// The Menu region encloses the nested Settings region and also Back, Confirm and Next,
        /// which follow Settings before Menu closes.
        /// </summary>
        public const string Play = "keyPlay";
        public const string Options = "keyOptions";
        public const string Credits = "keyCredits";
        public const string Exit = "keyExit";

        #region Settings
        /// <summary>
        /// GameSettings resolves through keySettings, not keyGameSettings, so renaming the member
        /// leaves lookups unchanged while editing the string changes them.
        /// </summary>
        public const string GameSettings = "keySettings";
        public const string Or = "keyOr";
        public const string Controllers = "keyControllers";
        public const string Default = "keyDefault";
        /// <summary>
        /// The value ends in B (keySplitB); data searched by the member name alone would miss it.
        /// </summary>
        public const string Split = "keySplitB";
        public const string Jump = "keyJump";	
        public const string Action = "keyAction";
        public const string Items = "keyItems";
        public const string Pause = "keyPause";
        public const string Movement = "keyMovement";
        public const string Swap = "keySwap";
        public const string Controller = "keyController";
        public const string SplitController = "keySplitController";
        /// <summary>
        /// ControllerObservation is stored as keySwapObs, a value that shares no word with the
        /// member name.
        /// </summary>
        public const string ControllerObservation = "keySwapObs";
        public const string Music = "keyMusic";
        public const string SFX = "keySfx";
        public const string DisplayMode = "keyDisplayMode";
        public const string Fullscreen = "keyFullscreen";
        public const string Windowed = "keyWindowed";
        public const string ScreenResolution = "keyScreenResolution";
        public const string Language = "keyLanguage";
        /// <summary>
        /// These members use accented Portuguese identifiers, legal in C#, while their values are
        /// English words: Keys.Português yields keyPortuguese.
        /// </summary>
        public const string Português = "keyPortuguese";
        public const string Inglês = "keyEnglish";
        public const string Espanhol = "keySpanish";
        #endregion

        /// <summary>
        /// Back, Confirm and Next lie outside Settings but inside Menu; moving them only changes
        /// editor folding, since regions have no effect on compiled code.
        /// </summary>
        public const string Back = "keyBack";
        public const string Confirm = "keyConfirm";
        public const string Next = "keyNext";
        #endregion

        /// <summary>
        /// The three level names follow the Difficulty enum order, Easy 0, Normal 1, Hard 2; their
        /// descriptions use the shorter Descr suffix in the value.
        /// </summary>
        public const string Difficulty = "keyDifficulty";
        public const string Easy = "keyEasy";
        public const string Normal = "keyNormal";
        public const string Hard = "keyHard";
        public const string EasyDescription = "keyEasyDescr";
        public const string NormalDescription = "keyNormalDescr";
        public const string HardDescription = "keyHardDescr";

        public const string Quest = "keyQuest";
        public const string Quests = "keyQuests";

        /// <summary>
        /// Arc is the plain label; Arc1 to Arc4 match the four ArcId names, where ArcId.Arc1 has
        /// value 0, so index 0 pairs with keyArc1.
        /// </summary>
        public const string Arc = "keyArc";
        public const string Arc1 = "keyArc1";
        public const string Arc2 = "keyArc2";
        public const string Arc3 = "keyArc3";
        public const string Arc4 = "keyArc4";

        //Stages
        public const string StageName1 = "keyStage1";
        /// <summary>
        /// Stage keys are keyStage plus an unpadded number from 1 to 20, so stage 7 is keyStage7,
        /// unlike the zero-padded cinematic keys such as keyIntroCinematic07.
        /// </summary>
        public const string StageName2 = "keyStage2";
        public const string StageName3 = "keyStage3";
        public const string StageName4 = "keyStage4";
        public const string StageName5 = "keyStage5";
        public const string StageName6 = "keyStage6";
        public const string StageName7 = "keyStage7";
        public const string StageName8 = "keyStage8";
        public const string StageName9 = "keyStage9";
        public const string StageName10 = "keyStage10";
        public const string StageName11 = "keyStage11";
        public const string StageName12 = "keyStage12";
        public const string StageName13 = "keyStage13";
        public const string StageName14 = "keyStage14";
        public const string StageName15 = "keyStage15";
        public const string StageName16 = "keyStage16";
        public const string StageName17 = "keyStage17";
        public const string StageName18 = "keyStage18";
        public const string StageName19 = "keyStage19";
        public const string StageName20 = "keyStage20";

        //Quests
        public const string QuestLevelCompleteShort = "keyQuestLevelCompleteShort";
        /// <summary>
        /// Quest keys come in pairs of a Short title and a Descr text; the 18 pairs each match one
        /// Localization_QuestKey member other than Undefined, but in a different order, so no
        /// position maps between the two lists.
        /// </summary>
        public const string QuestLevelCompleteDescr = "keyQuestLevelCompleteDescr";

        public const string QuestNoStunShort = "keyQuestNoStunShort";
        /// <summary>
        /// Member names end in Description while values end in Descr, as in keyQuestNoStunDescr;
        /// only the first pair above uses Descr in the member name too.
        /// </summary>
        public const string QuestNoStunDescription = "keyQuestNoStunDescr";

        public const string QuestNoDalilaShort = "keyQuestNoDalilaShort";
        public const string QuestNoDalilaDescription = "keyQuestNoDalilaDescr";

        public const string QuestSansaoOnlyShort = "keyQuestSansaoOnlyShort";
        public const string QuestSansaoOnlyDescription = "keyQuestSansaoOnlyDescr";

        public const string QuestSansaoLimitedShort = "keyQuestSansaoLimitedShort";
        public const string QuestSansaoLimitedDescription = "keyQuestSansaoLimitedDescr";

        /// <summary>
        /// The member spells Adv but the value spells Ad (keyQuestNoAdMeleeDmgShort); the ranged
        /// pair below does the same, and Localization_QuestKey also uses NoAdMelee.
        /// </summary>
        public const string QuestNoAdvMeleeDmgShort = "keyQuestNoAdMeleeDmgShort";
        public const string QuestNoAdvMeleeDmgDescription = "keyQuestNoAdMeleeDmgDescr";

        public const string QuestNoAdvRangedDmgShort = "keyQuestNoAdRangedDmgShort";
        public const string QuestNoAdvRangedDmgDescription = "keyQuestNoAdRangedDmgDescr";

        public const string QuestNoBasicMeleeDmgShort = "keyQuestNoBasicMeleeDmgShort";
        public const string QuestNoBasicMeleeDmgDescription = "keyQuestNoBasicMeleeDmgDescr";

        public const string QuestNoBasicRangedDmgShort = "keyQuestNoBasicRangedDmgShort";
        public const string QuestNoBasicRangedDmgDescription = "keyQuestNoBasicRangedDmgDescr";

        public const string QuestPerfectShort = "keyQuestPerfectShort";
        public const string QuestPerfectDescription = "keyQuestPerfectDescr";

        public const string QuestCleanCastleShort = "keyQuestCleanCastleShort";
        public const string QuestCleanCastleDescription = "keyQuestCleanCastleDescr";

        public const string QuestNoTransmutingShort = "keyQuestNoTransmutingShort";
        public const string QuestNoTransmutingDescription = "keyQuestNoTransmutingDescr";

        public const string QuestNoMeleeDmgShort = "keyQuestNoMeleeDmgShort";
        public const string QuestNoMeleeDmgDescription = "keyQuestNoMeleeDmgDescr";

        public const string QuestNoRangedDmgShort = "keyQuestNoRangedDmgShort";
        public const string QuestNoRangedDmgDescription = "keyQuestNoRangedDmgDescr";

        public const string QuestNoSpellsHereShort = "keyQuestNoSpellsHereShort";
        /// <summary>
        /// The member is singular, SpellHere, but both values and the Short member use SpellsHere,
        /// so only this Description member agrees with the singular
        /// Localization_QuestKey.Completion_NoSpellHere.
        /// </summary>
        public const string QuestNoSpellHereDescription = "keyQuestNoSpellsHereDescr";

        public const string QuestKillScoreShort = "keyQuestKillScoreShort";
        public const string QuestKillScoreDescription = "keyQuestKillScoreDescr";

        public const string QuestGatheringTimingShort = "keyQuestGatheringTimingShort";
        public const string QuestGatheringTimingDescription = "keyQuestGatheringTimingDescr";


        /// <summary>
        /// DivideConquer drops the And found in Localization_QuestKey.Bounty_DivideAndConquer, so
        /// matching quest names across the two needs this exception.
        /// </summary>
        public const string QuestDivideConquerShort = "keyQuestDivideConquerShort";
        public const string QuestDivideConquerDescription = "keyQuestDivideConquerDescr";

        //CHARACTERS
        public const string CharMonica = "keyMonica";
        /// <summary>
        /// Character keys, 16 with the one above, run in the same order as CharacterId, whose first
        /// member is value 0; reordering one list without the other breaks any pairing by position.
        /// </summary>
        public const string CharCebolinha = "keyCebolinha";
        public const string CharCascao = "keyCascao";
        public const string CharMagali = "keyMagali";
        public const string CharChicoBento = "keyChicoBento";
        public const string CharBidu = "keyBidu";
        public const string CharFranjinha = "keyFranjinha";
        public const string CharFloquinho = "keyFloquinho";
        public const string CharDoContra = "keyDoContra";
        public const string CharNimbus = "keyNimbus";
        public const string CharJeremias = "keyJeremias";
        public const string CharMarina = "keyMarina";
        public const string CharPiteco = "keyPiteco";
        public const string CharAstronauta = "keyAstronauta";
        public const string CharJotalhao = "keyJotalhao";
        public const string CharFennotro = "keyFennotro";
        /// <summary>
        /// Keys from Choosing to HoldToUnlock share this block but have no CharacterId member, so
        /// they are not counted among the 16.
        /// </summary>
        public const string Choosing = "keyChoosing";
        public const string Ready = "keyReady";
        public const string Press = "keyPress";
        public const string ToPlay = "keyToPlay";
        public const string ToStart = "keyToStart";
        public const string Hold = "keyHold";
        /// <summary>
        /// The value is shortened to keyToUnlockNext; HoldToUnlock below is a separate entry with
        /// its own text.
        /// </summary>
        public const string ToUnlockNextCharacter = "keyToUnlockNext";
        public const string HoldToUnlock = "keyHoldToUnlock";

        //GAME
        #region Game
        public const string StartGame = "keyStartGame";
        /// <summary>
        /// The Game region starts above StartGame and closes after WaveMap, so the enemy, ammo and
        /// environment keys also fall inside it.
        /// </summary>
        public const string Restart = "keyRestart";
        public const string Quit = "keyQuit";
        public const string Victory = "keyVictory";
        public const string Continue = "keyContinue";
        public const string Defeat = "keyDefeat";
        public const string CannonReady = "keyCannonReady";
        public const string Dirty = "keyDirty";
        public const string WaveIncoming = "keyWaveIncoming";
        public const string FinalWave = "keyFinalWave";

        //ENEMIES
        public const string EnemyBasicMelee = "keyEnemyBasicMelee";
        /// <summary>
        /// The seven enemy keys run in EnemyType order, BasicMelee at 0 through SpecialistDisabler
        /// at 6, with Adv and Sp shortening Advanced and Specialist.
        /// </summary>
        public const string EnemyBasicRanged = "keyEnemyBasicRanged";
        public const string EnemyAdvMelee = "keyEnemyAdvMelee";
        public const string EnemyAdvRanged = "keyEnemyAdvRanged";
        public const string EnemySpBuffer = "keyEnemySpBuffer";
        public const string EnemySpTransmuter = "keyEnemySpTransmuter";
        public const string EnemySpDisabler = "keyEnemySpDisabler";

        //AMMO
        public const string AmmoSansao = "keyAmmoSansao";
        public const string AmmoAnciao = "keyAmmoAnciao";
        public const string AmmoDalila = "keyAmmoDalila";
        /// <summary>
        /// Effect members drop the Effect suffix in their values: DamageEffect is keyDamage, and
        /// likewise keySlow and keyStun.
        /// </summary>
        public const string DamageEffect = "keyDamage";
        public const string SlowEffect = "keySlow";
        public const string StunEffect = "keyStun";

        //Environment

        public const string Workshop = "keyWorkshop";
        public const string BlueAltar = "keyBlueAltar";
        public const string YellowAltar = "keyYellowAltar";
        public const string PinkAltar = "keyPinkAltar";
        public const string StoneStorage = "keyStoneStorage";
        public const string CharcoalStorage = "keyCharcoalStorage";
        public const string BasicAmmo = "keyBasicAmmo";
        public const string Gunpowder = "keyGunpowder";
        public const string Stone = "keyStone";
        public const string Charcoal = "keyCharcoal";
        public const string Cannon = "keyCannon";
        public const string Portal = "keyPortal";
        /// <summary>
        /// ConveyorBelt is stored as keyTreadmill, so text data and searches must use that string
        /// rather than the member name.
        /// </summary>
        public const string ConveyorBelt = "keyTreadmill";
        public const string CannonLever = "keyCannonLever";
        public const string BlockSwitch = "keyBlockSwitch";

        /// <summary>
        /// EnemyPreview and WaveMap are the last keys in the Game region.
        /// </summary>
        public const string EnemyPreview = "keyEnemyPreview";
        public const string WaveMap = "keyWaveMap";
        #endregion

        //TUTORIAL
        public const string IntroCinematic01 = "keyIntroCinematic01";
        /// <summary>
        /// Intro cinematic keys are zero-padded to two digits, 01 to 21, in both member name and
        /// value.
        /// </summary>
        public const string IntroCinematic02 = "keyIntroCinematic02";
        public const string IntroCinematic03 = "keyIntroCinematic03";
        public const string IntroCinematic04 = "keyIntroCinematic04";
        public const string IntroCinematic05 = "keyIntroCinematic05";
        public const string IntroCinematic06 = "keyIntroCinematic06";
        public const string IntroCinematic07 = "keyIntroCinematic07";
        public const string IntroCinematic08 = "keyIntroCinematic08";
        public const string IntroCinematic09 = "keyIntroCinematic09";
        public const string IntroCinematic10 = "keyIntroCinematic10";
        public const string IntroCinematic11 = "keyIntroCinematic11";
        public const string IntroCinematic12 = "keyIntroCinematic12";
        public const string IntroCinematic13 = "keyIntroCinematic13";
        public const string IntroCinematic14 = "keyIntroCinematic14";
        public const string IntroCinematic15 = "keyIntroCinematic15";
        public const string IntroCinematic16 = "keyIntroCinematic16";
        public const string IntroCinematic17 = "keyIntroCinematic17";
        public const string IntroCinematic18 = "keyIntroCinematic18";
        public const string IntroCinematic19 = "keyIntroCinematic19";
        public const string IntroCinematic20 = "keyIntroCinematic20";
        public const string IntroCinematic21 = "keyIntroCinematic21";

        /// <summary>
        /// CharSelectDialogue members are padded (01) but their values are not, so
        /// CharSelectDialogue01 resolves through keyCharSelectDialogue1; TutorialDialogue keys
        /// below follow the same pattern.
        /// </summary>
        public const string CharSelectDialogue01 = "keyCharSelectDialogue1";
        public const string CharSelectDialogue02 = "keyCharSelectDialogue2";
        public const string CharSelectDialogue03 = "keyCharSelectDialogue3";
        public const string CharSelectDialogue04 = "keyCharSelectDialogue4";
        public const string CharSelectDialogue05 = "keyCharSelectDialogue5";
        public const string CharSelectDialogue06 = "keyCharSelectDialogue6";
        public const string CharSelectDialogue07 = "keyCharSelectDialogue7";
        

        public const string TutorialDialogue01 = "keyTutorialDialogue1";
        public const string TutorialDialogue02 = "keyTutorialDialogue2";
        public const string TutorialDialogue03 = "keyTutorialDialogue3";
        public const string TutorialDialogue04 = "keyTutorialDialogue4";
        public const string TutorialDialogue05 = "keyTutorialDialogue5";
        public const string TutorialDialogue06 = "keyTutorialDialogue6";
        public const string Bunnies = "keyBunnies";
        /// <summary>
        /// LevelSelectDialogue values keep the zero padding, keyLevelSelectDialogue01, unlike the
        /// tutorial and character-select lines above.
        /// </summary>
        public const string LevelSelectDialogue01 = "keyLevelSelectDialogue01";
        public const string LevelSelectDialogue02 = "keyLevelSelectDialogue02";

        /// <summary>
        /// Arcs carry different numbers of dialogue lines: one for Arc1, with no number suffix, two
        /// for Arc2 and three each for Arc3 and Arc4.
        /// </summary>
        public const string Arc1Dialogue = "keyArc1Dialogue";
        public const string Arc2Dialogue01 = "keyArc2Dialogue01";
        public const string Arc2Dialogue02 = "keyArc2Dialogue02";
        public const string Arc3Dialogue01 = "keyArc3Dialogue01";
        public const string Arc3Dialogue02 = "keyArc3Dialogue02";
        public const string Arc3Dialogue03 = "keyArc3Dialogue03";
        public const string Arc4Dialogue01 = "keyArc4Dialogue01";
        public const string Arc4Dialogue02 = "keyArc4Dialogue02";
        public const string Arc4Dialogue03 = "keyArc4Dialogue03";

        public const string EndDialogue01 = "keyEndDialogue01";
        public const string EndDialogue02 = "keyEndDialogue02";
        public const string EndDialogue03 = "keyEndDialogue03";

        /// <summary>
        /// True-end cinematic keys run from 01 to 11, zero-padded the same way as the intro
        /// cinematic keys.
        /// </summary>
        public const string TrueEndCinematic01 = "keyTrueEndCinematic01";
        public const string TrueEndCinematic02 = "keyTrueEndCinematic02";
        public const string TrueEndCinematic03 = "keyTrueEndCinematic03";
        public const string TrueEndCinematic04 = "keyTrueEndCinematic04";
        public const string TrueEndCinematic05 = "keyTrueEndCinematic05";
        public const string TrueEndCinematic06 = "keyTrueEndCinematic06";
        public const string TrueEndCinematic07 = "keyTrueEndCinematic07";
        public const string TrueEndCinematic08 = "keyTrueEndCinematic08";
        public const string TrueEndCinematic09 = "keyTrueEndCinematic09";
        public const string TrueEndCinematic10 = "keyTrueEndCinematic10";
        public const string TrueEndCinematic11 = "keyTrueEndCinematic11";

        //TIPS

        public const string TipDalila = "keyTip01";
        /// <summary>
        /// Tip values are only numbered, keyTip01 to keyTip14, so the member name is the sole clue
        /// to a tip's subject, and renaming or reordering members leaves every key unchanged.
        /// </summary>
        public const string TipHercules = "keyTip02";
        public const string TipSoldados = "keyTip03";
        public const string TipMegaSoldados = "keyTip04";
        public const string TipArqueiros = "keyTip05";
        public const string TipMegaArqueiros = "keyTip06";
        public const string TipMagoSujeira = "keyTip07";
        public const string TipComandanteSujeira = "keyTip08";
        public const string TipSujeiraAtomica = "keyTip09";
        public const string TipPortal = "keyTip10";
        public const string TipEsteira = "keyTip11";
        public const string TipAlavancaDeCanhao = "keyTip12";
        public const string TipAlavancaDePlataformas = "keyTip13";
        public const string TipPreparacao = "keyTip14";

        public const string LoadingScreen = "keyLoading";

        //Achievements

        public const string AchievBeatEasy = "keyAchievBeatEasy";
        /// <summary>
        /// Achievement keys pair a title with a Des text; several values hold a literal percent
        /// sign, as in keyAchievEasy100%, which must be matched exactly.
        /// </summary>
        public const string BeatEasyDes = "keyBeatEasyDes";
        public const string AchievEasy100Pct = "keyAchievEasy100%";
        public const string Easy100PctDes = "keyEasy100%Des";

        public const string AchievBeatNormal = "keyAchievBeatNormal";
        public const string BeatNormalDes = "keyBeatNormalDes";
        public const string AchievNormal100Pct = "keyAchievNormal100%";
        public const string Normal100PctDes = "keyNormal100%Des";

        public const string AchievBeatHard = "keyAchievBeatHard";
        public const string BeatHardDes = "keyBeatHardDes";
        public const string AchievHard100Pct = "keyAchievHard100%";
        public const string Hard100PctDes = "keyHard100%Des";

        public const string AchievBeat3Modes = "keyAchievBeat3Modes";
        public const string Beat3ModesDes = "keyBeat3ModesDes";
        public const string Achiev100PctGame = "keyAchiev100%Game";
        /// <summary>
        /// The value key100%GameDes drops the Achiev prefix that the member name carries.
        /// </summary>
        public const string Achiev100PctGameDes = "key100%GameDes";
        /// <summary>
        /// UnlockFennotroWarning is stored as keyFennotroUnlock and has no description partner.
        /// </summary>
        public const string UnlockFennotroWarning = "keyFennotroUnlock";

        #region Credits

        /// <summary>
        /// The Credits region opens here; SpeedCreditsUp resolves through the shorter keySpeedUp.
        /// </summary>
        public const string SpeedCreditsUp = "keySpeedUp";
		
		public const string GeneralSupervision = "keyGeneralSupervision";
		public const string CommercialDirection = "keyCommercialDirection";
		public const string GeneralDirection = "keyGeneralDirection";
		public const string ExecutiveProduction = "keyExecutiveProduction";
		public const string ContentSupervision = "keyContentSupervision";
		public const string CreativeDirection = "keyCreativeDirection";
		public const string MarketingManagement = "keyMarketingManagement";
		public const string ProjectCoordination = "keyProjectCoordination";
		public const string CreditsScript = "keyCreditsScript";
		public const string BannerArtCover = "keyBannerArtCover";
		public const string ArtSupervisor = "keyArtSupervisor";
		public const string DigitalContentPlanning = "keyDigitalContentPlanning";
		public const string VideomakerMCN = "keyVideomakerMCN";
		public const string DigitalCommunicationAn = "keyDigitalCommunicationAn";
		public const string DigitalMarketingAn = "keyDigitalMarketingAn";
		public const string TranslationEN = "keyTranslationEN";
		public const string TranslationESP = "keyTranslationESP";
		/// <summary>
		/// QualityAssurance is stored under the abbreviation keyQA.
		/// </summary>
		public const string QualityAssurance = "keyQA";
		public const string LegalDepartment = "keyLegalDepartment";

		public const string GameDirection = "keyGameDirection";
		public const string CreditsArt = "keyCreditsArt";
		public const string GameDesign = "keyGameDesign";
		public const string Programming = "keyProgramming";
		public const string PRMarketing = "keyPRMarketing";
		public const string Collaborators = "keyCollaborators";
		public const string Artist = "keyArtist";
		public const string SoundDesign = "keySoundDesign";
		public const string Composition = "keyComposition";
		public const string SpecialThanks = "keySpecialThanks";
	
    	/// <summary>
    	/// These four keys still belong to the Credits region, which closes after
    	/// DevelopedPublished.
    	/// </summary>
    	public const string PoweredBy = "keyPoweredBy";
    	public const string ToEveryone = "keyToEveryone";
    	public const string Family = "keyFamily";
    	public const string DevelopedPublished = "keyDevelopedPublished";

        #endregion

        //Controller observation
        public const string ProController = "keyProController";

        //Split controller observation
        public const string ProControllerSplit = "keyProControllerSplit";

        
    }
}
