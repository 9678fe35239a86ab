/*
 * Runs the whole game as a PixGame subclass: at startup it loads every image, sound, font, input
 * mapping, trophy, UI panel and game state, then moves play between those states by name. A run
 * goes through ResetGame and StartGame, and after a death or reset through StopGame or EndGame.
 * Each frame, Update and Draw drive the camera, music fade, end-of-run countdown, distance
 * tracking and room updates. Save data is shared state: ReadSaveData loads it and UpdateGamer
 * copies settings, trophies and quips out of it. The trophy, quip and checkpoint methods write
 * back into it, and WriteSaveData stores it when a run stops and when the game exits.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// The single game object, reached through Instance; rooms, menus and player code call its
    /// public methods to award trophies, control music, show popups and start or end runs.
    /// </summary>
    public class KungFuGame : PixGame
    {
        public const bool DebugMode = false;
        public const bool ShowGameUI = true;

        /// <summary>
        /// Size in screen pixels of one art pixel. It sizes the pixel particles and the dust
        /// particles (four times larger), and it divides CameraX in Update to get the distance
        /// shown on the mini map.
        /// </summary>
        public const int PixelScale = 5;
        /// <summary>
        /// Screen Y used as the ground line (BaseY) for the physics particle types created in
        /// LoadContent.
        /// </summary>
        public const int FloorOffset = 410;
        public const int CeilingOffset = 165;
        /// <summary>
        /// Screen distance kept between the camera's left edge and the player while the camera
        /// follows; with player X at 1000, Update sets CameraX to 750.
        /// </summary>
        public const int PlayerScreenOffset = 250;

        public static KungFuGame Instance
        {
            get
            {
                // Uses "as" rather than a cast, so this returns null when the engine's current
                // instance is not a KungFuGame.
                return PixelEngine.PixGame.Instance as KungFuGame;
            }
        }
        /// <summary>
        /// Stays Normal until SetDifficultyMode changes it; WinGame reads it to choose which
        /// completion trophy to award.
        /// </summary>
        private EDifficultyMode difficultyMode = EDifficultyMode.Normal;
        /// <summary>
        /// Coins given by ResetCoins. SetDifficultyMode rewrites it (4, 3, 2 or 1), so a new mode
        /// only changes the coin count at the next ResetCoins.
        /// </summary>
        private int startCoins = 4;
        private Player player;
        private PixelEngine.PixSoundInstance backgroundMusic;
        /// <summary>
        /// Milliseconds left in the background music fade-out; 0 means no fade is running.
        /// StopMusic(true) sets it and Update counts it down.
        /// </summary>
        private float fadeMS;
        public Player Player { get { return player; } }
        /// <summary>
        /// Shared level generator. ResetGame replaces it with a fresh instance on every run, and
        /// the CheckPointPosition setter records its seed.
        /// </summary>
        public static PixelEngine.PixRandom WorldRandom = new PixelEngine.PixRandom();

        private BloomComponent bloomComponent;

        public PixelParticleSystem PixelParticlSystem { get { return pixelParticlSystem; } }
        public PixelEngine.PixParticleSystem DustParticleSystem { get { return dustParticleSystem; } }
        private PixelParticleSystem pixelParticlSystem;
        private PixelEngine.PixParticleSystem dustParticleSystem;
        
        public BloomComponent BloomComponent { get { return bloomComponent; } }
        /// <summary>
        /// Initialize copies these into the bloom settings; the two saturation constants also
        /// supply the bloom and base intensity values.
        /// </summary>
        public const float DefaultBloomSaturation = 1.25f;
        public const float DefaultBaseSaturation = 1f;
        public const float DefaultBloomThreshold = 0.9f;
        public const float DefaultBloomBlur = 3f;

        private PixelEngine.PixBackdrop skyBackdrop;
        public PixelEngine.PixBackdrop SkyBackdrop { get { return skyBackdrop; } }
        private PixelEngine.ScreenFade screenFade;
        public EDifficultyMode DifficultyMode { get { return difficultyMode; } }

        /// <summary>
        /// Run statistics. UpdateGamer replaces LifetimeData with the saved copy, Update feeds it
        /// distance, and StopGame clears StreakData at the end of every run.
        /// </summary>
        StatsAccumulator stats = new StatsAccumulator();
        public StatsAccumulator Stats { get { return stats; } }
        private StringBuilder statsSB = new StringBuilder();


        /// <summary>
        /// End-of-run countdown set by DoEndGame: Update decrements endGameFrames each unpaused
        /// frame while doEndGame is set. At zero it either opens the reset UI or restarts,
        /// depending on showResetUI.
        /// </summary>
        bool doEndGame;
        int endGameFrames;
        bool showResetUI;

        private float checkPointPosition;
        public float CheckPointPosition
        {
            get { return checkPointPosition; }
            // Setting the position through this property also captures the current WorldRandom
            // seed. ResetGame and EnableMidPoint assign the field directly and leave the stored
            // seed as it was.
            set
            {
                checkPointPosition = value;
                checkPointSeed = KungFuGame.WorldRandom.GetSeed();
            }
        }
        /// <summary>
        /// Seed of WorldRandom at the moment the last checkpoint was set through
        /// CheckPointPosition.
        /// </summary>
        private uint checkPointSeed;
        /// <summary>
        /// Current coin count; UpdateCoinDisplay draws one coin image per unit.
        /// </summary>
        private int numCoins;
        PixelEngine.PixImage coinImage;

        /// <summary>
        /// Unpaused play time in seconds, added to in Update after the pause check.
        /// </summary>
        private float playSeconds;
        /// <summary>
        /// Zero until EndOfTrial first runs; after that it holds the playSeconds value from that
        /// moment.
        /// </summary>
        private float trialSeconds;
        /// <summary>
        /// Furthest value of CameraX / PixelScale reached while in the InGame state.
        /// </summary>
        private int maxPenetration;

        /// <summary>
        /// Root of the full-screen menu layer. Every menu and overlay is added here hidden, and the
        /// game states or Show calls make them visible.
        /// </summary>
        private PixelEngine.Dock mainDock;
        private PixelEngine.HorizontalStack coinDisplay;
        private ResetUI resetUI;
        private StatsDisplay statsDisplay;
        private PauseDisplay pauseDisplay;
        private PurchaseUpsellDisplay purchaseDisplay;
        private Popup popupWindow;

        /// <summary>
        /// Separate in-game HUD layer holding coins, mini map and health bar. Update and DrawImages
        /// update and draw it apart from the menu UI.
        /// </summary>
        private PixelEngine.PixUI gameUI;
        private PixelEngine.Dock gameUIDock;
        private MiniMap miniMap;
        private HealthBar healthBar;
        public MiniMap MiniMap { get { return miniMap; } }
        public HealthBar HealthBar { get { return healthBar; } }

        private MainMenu mainMenu;
        private ModeMenu modeMenu;
        private MoreGamesMenu moreGamesMenu;
        private DifficultyMenu difficultyMenu;
        private StartPointSelectMenu startPointSelectMenu;
        private TrophyDisplay trophyDisplay;
        private TrophyInGameDisplay trophyInGameDisplay;
        private OptionsMenu optionsMenu;
        public MainMenu MainMenu { get { return mainMenu; } }
        public OptionsMenu OptionsMenu { get { return optionsMenu; } }
        private PressStartUI pressStartUI;
        private HowToPlayUI howToPlayUI;
        public PixelEngine.PixUI GameUI { get { return gameUI; } }

        private PixelEngine.ImageElement outlineBox;
        public PixelEngine.ImageElement OutlineBox { get { return outlineBox; } }
        /// <summary>
        /// Keyed by the names used in LoadContent. BumpTrophy, UnlockTrophy and AwardTrophy index
        /// it directly, so an unknown name throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, Trophy> trophies = new Dictionary<string, Trophy>();
        public Dictionary<string, Trophy> Trophies { get { return trophies; } }
        private TunescapePromo tunescapePromo;
        private AvatarPinballPromo avatarPinballPromo;

        /// <summary>
        /// Camera shake set by ShakeCamera: Update counts cameraShakeMS down, and Draw offsets the
        /// camera by up to the DX and DY spreads while it is positive.
        /// </summary>
        float cameraShakeMS;
        float cameraShakeDX;
        float cameraShakeDY;

        /// <summary>
        /// When true, Update snaps the camera to the player each unpaused frame; StartGame turns it
        /// on.
        /// </summary>
        private bool cameraFollowsPlayer;
        public bool CameraFollowsPlayer { get { return cameraFollowsPlayer; } set { cameraFollowsPlayer = value; } }


        private SaveData saveData;
        public SaveData SaveData { get { return saveData; } }

        private Rain rain;
        public Rain Rain { get { return rain; } }

        /// <summary>
        /// When set, a run that does not resume from a checkpoint starts at Room.MidPointPosition.
        /// EnableMidPoint sets it.
        /// </summary>
        private bool startAtMidPoint;
        public bool StartAtMidPoint { get { return startAtMidPoint; } set { startAtMidPoint = value; } }

        private String gamerTag;
        private PixImage gamerImage;
        private GamerDisplay gamerDisplay;
        public GamerDisplay GamerDisplay { get { return gamerDisplay; } }
        /// <summary>
        /// Quips already spoken for the current user, rebuilt from saveData.QuipsQuipped in
        /// UpdateGamer so each quip plays once across sessions.
        /// </summary>
        Dictionary<string, bool> quipDict = new Dictionary<string, bool>();

        /// <summary>
        /// Pause state captured in LostControl, so RegainedControl only resumes play that was
        /// running before control was lost.
        /// </summary>
        private bool wasPaused;

        /// <summary>
        /// Passes a 1280 by 480 size to PixGame; ScreenWidth and ScreenHeight are used later to lay
        /// out the HUD.
        /// </summary>
        public KungFuGame()
            : base(1280, 480)
        {
            
        }
        public override void Initialize()
        {
            // The base call comes first because the bloom setup below needs GameHost.
            base.Initialize();

            // The storage container name must be set before ReadSaveData or WriteSaveData touch
            // storage.
            StorageManager.ContainerName = "KungFuFight Save";

            // set up bloom components
            bloomComponent = new BloomComponent(GameHost);
            bloomComponent.Visible = true;

            bloomComponent.Settings.BloomThreshold = DefaultBloomThreshold;
            bloomComponent.Settings.BloomIntensity = DefaultBloomSaturation;
            bloomComponent.Settings.BloomSaturation = DefaultBloomSaturation;
            bloomComponent.Settings.BlurAmount = DefaultBloomBlur;
            bloomComponent.Settings.BaseIntensity = DefaultBaseSaturation;
            bloomComponent.Settings.BaseSaturation = DefaultBaseSaturation;

            // Registering bloom with the host lets Draw call BeginDraw on it so that world images
            // are drawn through the bloom pass.
            GameHost.AddComponent(bloomComponent);

            // Starting volume only; UpdateGamer replaces it with the saved MasterVolume once save
            // data exists.
            MasterVolume = .7f;
        }

        // use loadcontent to set up images, objects and set the first game state
        public override void LoadContent()
        {
            // Images, sounds and fonts are registered under string keys; GetImage, PlaySound,
            // StartSound and GetFont look them up by those keys elsewhere.
            base.LoadContent();

            // Logos
            AddImage("PixelEn", "Textures\\PixelEn");
            AddImage("BrarafenSoftware", "Textures\\BrarafenSoftware");
            AddImage("Kung", "Textures\\Kung");
            AddImage("Fu", "Textures\\Fu");
            AddImage("Fight", "Textures\\Fight");

            // Backgrounds
            AddImage("Backdrop", "Textures\\Backdrop");
            AddImage("BackdropPink", "Textures\\BackdropPink");
            AddImage("BackdropBlue", "Textures\\BackdropBlue");
            AddImage("BackdropKitchen", "Textures\\BackdropKitchen");
            AddImage("BackdropLatticed", "Textures\\BackdropLatticed");
            AddImage("BackdropRafter", "Textures\\BackdropRafter");
            AddImage("BackdropBit", "Textures\\BackdropBit");
            AddImage("BackdropCourtyard", "Textures\\BackdropCourtyard");
            AddImage("BackdropInteriorStart", "Textures\\BackdropInteriorStart");
            AddImage("BackdropInteriorStartBlue", "Textures\\BackdropInteriorStartBlue");
            AddImage("BackdropInteriorEnd", "Textures\\BackdropInteriorEnd");
            AddImage("BackdropOutside", "Textures\\BackdropOutside");
            AddImage("BackdropVillage", "Textures\\BackdropVillage");
            AddImage("BackdropFortressEntryBack", "Textures\\BackdropFortressEntryBack");
            AddImage("BackdropFortressEntryFront", "Textures\\BackdropFortressEntryFront");
            AddImage("BackdropFortressMid", "Textures\\BackdropFortressMid");
            AddImage("BackdropFortressExit", "Textures\\BackdropFortressExit");
            AddImage("BackdropDungeon", "Textures\\BackdropDungeon");

            AddImage("BackdropFromGreen", "Textures\\BackdropFromGreen");
            AddImage("BackdropToGreen", "Textures\\BackdropToGreen");
            AddImage("BackdropGardenStart", "Textures\\BackdropGardenStart");
            AddImage("BackdropGardenMid", "Textures\\BackdropGardenMid");
            AddImage("BackdropGardenEnd", "Textures\\BackdropGardenEnd");
            AddImage("GardenGateFG", "Textures\\GardenGateFG");
            AddImage("GardenGateBG", "Textures\\GardenGateBG");
            AddImage("GardenTree", "Textures\\GardenTree");
            AddImage("GardenShrub", "Textures\\GardenShrub");
            AddImage("CatTails", "Textures\\CatTails");
            AddImage("GardenPagoda", "Textures\\GardenPagoda");

            AddImage("SpikesFloor", "Textures\\SpikesFloor");
            AddImage("SpikesFloorMid", "Textures\\SpikesFloorMid");
            AddImage("SpikesFloorBG", "Textures\\SpikesFloorBG");
            AddImage("SpikesFloorMask", "Textures\\SpikesFloorMask");
            AddImage("SpikesWall", "Textures\\SpikesWall");
            AddImage("SpikesWallBG", "Textures\\SpikesWallBG");
            AddImage("SpikesWallMask", "Textures\\SpikesWallMask");

            AddImage("Torch", "Textures\\Torch");
            AddImage("Barrels", "Textures\\Barrels");
            AddImage("BarrelsTwo", "Textures\\BarrelsTwo");
            AddImage("BarrelFlying", "Textures\\BarrelFlying");
            AddImage("OakTreeBG", "Textures\\OakTreeBG");
            AddImage("OakTreeFG", "Textures\\OakTreeFG");

            AddImage("HealthBar", "Textures\\HealthBar");
            AddImage("HealthSegment", "Textures\\HealthSegment");
            AddImage("Portcullis", "Textures\\Portcullis");

            AddImage("Sky", "Textures\\Sky");
            AddImage("SkyDusk", "Textures\\SkyDusk");
            AddImage("Raindrop", "Textures\\Raindrop");
            AddImage("Fire", "Textures\\Fire");

            // Characters
            AddImage("HeroRun", "Textures\\HeroRun");
            AddImage("HeroRunMask", "Textures\\HeroRunMask");
            AddImage("HeroAttackMask", "Textures\\HeroAttackMask");
            AddImage("OldMan", "Textures\\OldMan");

            AddImage("PeasantYoke", "Textures\\PeasantYoke");
            AddImage("PeasantYokeFG", "Textures\\PeasantYokeFG");
            AddImage("PeasantYokeFGSM", "Textures\\PeasantYokeFGSM");

            AddImage("TableFG", "Textures\\TableFG");
            AddImage("TableBG", "Textures\\TableBG");
            AddImage("TableDarkFG", "Textures\\TableDarkFG");
            AddImage("TableDarkBG", "Textures\\TableDarkBG");
            AddImage("TableMask", "Textures\\TableMask");

            AddImage("Flowers", "Textures\\Flowers");
            AddImage("FishPlate", "Textures\\FishPlate");
            AddImage("Oranges", "Textures\\Oranges");
            AddImage("RiceBowl", "Textures\\RiceBowl");
            // The key "TeaPot" points at the TeaPot2 asset, so callers ask for "TeaPot".
            AddImage("TeaPot", "Textures\\TeaPot2");
            AddImage("CutTuna", "Textures\\CutTuna");
            AddImage("Sake", "Textures\\Sake");
            AddImage("Wok", "Textures\\Wok");

            AddImage("KitchenShelf1", "Textures\\KitchenShelf1");
            AddImage("KitchenShelf2", "Textures\\KitchenShelf2");

            AddImage("Chandalier", "Textures\\Chandalier");
            AddImage("ChandalierBG", "Textures\\ChandalierBG");
            AddImage("OxCart", "Textures\\OxCart");
            AddImage("OxCartMask", "Textures\\OxCartMask");

            AddImage("BreakableCrate", "Textures\\BreakableCrate");
            AddImage("UnbreakableCrate", "Textures\\UnbreakableCrate");
            AddImage("UnbreakableCrates2", "Textures\\UnbreakableCrates2");
            AddImage("UnbreakableCrates2Alt", "Textures\\UnbreakableCrates2Alt");
            AddImage("UnbreakableCrates3", "Textures\\UnbreakableCrates3");
            AddImage("UnbreakableCrates3Alt", "Textures\\UnbreakableCrates3Alt");

            AddImage("LargeJarCracked", "Textures\\LargeJarCracked");

            AddImage("HangingTuna", "Textures\\HangingTuna");
            AddImage("HangingTunaBG", "Textures\\HangingTunaBG");
            AddImage("CherryBlossom", "Textures\\CherryBlossom");
            AddImage("Cloud1", "Textures\\Cloud1");
            AddImage("Cloud2", "Textures\\Cloud2");
            AddImage("Flag", "Textures\\Flag");
            AddImage("StoneLantern", "Textures\\StoneLantern");
            AddImage("LanternRed", "Textures\\LanternRed");
            AddImage("WallHanging", "Textures\\WallHanging");
            AddImage("WallHanging2", "Textures\\WallHanging2");
            AddImage("FountainStatue", "Textures\\FountainStatue");

            AddImage("VillainFG", "Textures\\VillainFG");
            AddImage("VillainBG", "Textures\\VillainBG");
            AddImage("VillainMask", "Textures\\VillainMask");

            AddImage("EnemyGray", "Textures\\EnemyGray");
            AddImage("EnemyRed", "Textures\\EnemyRed");
            AddImage("EnemyBlack", "Textures\\EnemyBlack");
            AddImage("EnemyPolearm", "Textures\\EnemyPolearm");
            AddImage("PolearmMask", "Textures\\PolearmMask");
            AddImage("EnemyChef", "Textures\\EnemyChef");
            AddImage("Sumo", "Textures\\Sumo");
            AddImage("Shuriken", "Textures\\Shuriken");
            AddImage("Firebomb", "Textures\\Firebomb");
            AddImage("Cleaver", "Textures\\Cleaver");
            AddImage("SakeThrown", "Textures\\SakeThrown");

            // Particles
            AddImage("DustParticle", "Textures\\DustParticle");

            // UI
            AddImage("SpeechLineLeft", "Textures\\SpeechLineLeft");
            AddImage("SpeechLineRight", "Textures\\SpeechLineRight");
            // Kept in a field as well as by key, since AddImage returns the loaded image.
            coinImage = AddImage("Coin", "Textures\\Coin");
            AddImage("OutlineBox", "Textures\\OutlineBox");
            AddImage("PopupOutline", "Textures\\PopupOutline");
            AddImage("GamerOutline", "Textures\\GamerOutline");
            AddImage("GamerOutlineBG", "Textures\\GamerOutlineBG");

            AddImage("MiniMap", "Textures\\MiniMap");
            AddImage("HeroMapMarker", "Textures\\HeroMapMarker");
            AddImage("CheckPointMapMarker", "Textures\\CheckPointMapMarker");

            AddImage("TrophyBackground", "Textures\\TrophyBackground");
            AddImage("TrophyBackgroundAwarded", "Textures\\TrophyBackgroundAwarded");
            AddImage("TrophyForeground", "Textures\\TrophyForeground");
            AddImage("TrophyForegroundSelected", "Textures\\TrophyForegroundSelected");
            AddImage("TrophyLocked", "Textures\\TrophyLocked");

            AddImage("MenuFight", "Textures\\MenuFight");
            AddImage("MenuHowTo", "Textures\\MenuHowTo");
            AddImage("MenuSettings", "Textures\\MenuSettings");
            AddImage("MenuTrophy", "Textures\\MenuTrophy");
            AddImage("MenuGames", "Textures\\MenuGames");
            AddImage("MenuBuy", "Textures\\MenuBuy");
            AddImage("MenuCredits", "Textures\\MenuCredits");
            AddImage("MenuStats", "Textures\\MenuStats");
            AddImage("MenuExit", "Textures\\MenuExit");


            AddImage("AvatarPinball", "Textures\\AvatarPinball");

            // Trophies
            trophies["BigSpender"] = new Trophy()
            {
                Name = "Big Spender",
                Description = "Just buy the @#%$! game!\nIt only costs a dollar.",
                Image = AddImage("TrophyBigSpender", "Textures\\TrophyBigSpender"),
                NumberToUnlock = 0,
            };
            // A NumberToUnlock of 0 makes UpdateTrophies show the trophy as unlocked from the
            // start. NumberToAchieve is how many BumpTrophy calls award it, and StopGame resets
            // that count at the end of each run.
            trophies["BadHouseguest"] = new Trophy()
            {
                Name = "Bad Houseguest",
                Description = "Take out your anger on the Warlord's stuff! Break\n15 things without dying and don't even apologize.",
                Image = AddImage("TrophyBadHouseguest", "Textures\\TrophyBadHouseguest"),
                NumberToAchieve = 15,
            };
            trophies["Pacifist"] = new Trophy()
            {
                Name = "Pacifist",
                Description = "Get past 5 enemies in a row . . .\n. . . without killing any (Sumos don't count!).", //five in a row without killing
                Image = AddImage("TrophyAngel", "Textures\\TrophyAngel"),
                NumberToUnlock = 0,
                NumberToAchieve = 5,
            };
            trophies["ApeMan"] = new Trophy()
            {
                Name = "Ape Man",
                Description = "Swing on a chandalier.",
                Image = AddImage("TrophyApeMan", "Textures\\TrophyApeMan"),
                NumberToAchieve = 1,
            };
            trophies["OnFire"] = new Trophy()
            {
                Name = "On Fire!",
                Description = "Take out 20 enemies in a row\nwithout dying.",
                Image = AddImage("TrophyOnFire", "Textures\\TrophyOnFire"),
                NumberToUnlock = 0,
                NumberToAchieve = 20,
            };
            trophies["DeathFromAbove"] = new Trophy()
            {
                Name = "Death From Above",
                Description = "Go to the air!\nTake out 10 enemies with a jump-kick without dying.",
                Image = AddImage("TrophyDeathAbove", "Textures\\TrophyDeathAbove"),
                NumberToAchieve = 10,
            };
            trophies["LowBlow"] = new Trophy()
            {
                Name = "Low Blow",
                Description = "Slide-kick 10 enemies without dying.",
                Image = AddImage("TrophyLowBlow", "Textures\\TrophyLowBlow"),
                NumberToUnlock = 0,
                NumberToAchieve = 10,
            };
            trophies["PoleVault"] = new Trophy()
            {
                Name = "Pole Vault",
                Description = "Take out an enemy over top of his polearm.",
                Image = AddImage("TrophyPoleVault", "Textures\\TrophyPoleVault"),
            };
            trophies["CreditWatcher"] = new Trophy()
            {
                Name = "Credit Watcher",
                Description = "You always stay until the very end.\nPlay to the end of the credits without dying.",
                Image = AddImage("TrophyCreditWatcher", "Textures\\TrophyCreditWatcher"),
                NumberToUnlock = 0,
            };
            trophies["HighJump"] = new Trophy()
            {
                Name = "High Jump",
                Description = "Jump over 5 high-thrown shurikens without dying.",
                Image = AddImage("TrophyHighJump", "Textures\\TrophyHighJump"),
                NumberToAchieve = 5,
            };
            // Update bumps this every InGame frame while rooms are infinite and the distance
            // exceeds 1500; BumpTrophy ignores bumps once the trophy is awarded.
            trophies["Survivor"] = new Trophy()
            {
                Name = "Survivor",
                Description = "Make it 1500m in Infinite Fortress.",
                Image = AddImage("TrophySurvivor", "Textures\\TrophySurvivor"),
                NumberToUnlock = 0,
            };
            trophies["Survivorer"] = new Trophy()
            {
                Name = "Survivorer",
                Description = "Make it 3000m in Infinite Fortress.",
                Image = AddImage("TrophySurvivorer", "Textures\\TrophySurvivorer"),
                NumberToUnlock = 0,
            };
            // Points weight the trophy in GetTrophyScore; the four trophies for the boss and for
            // each completion set 20 here.
            trophies["NoCigar"] = new Trophy()
            {
                Name = "Close, but no cigar",
                Description = "Make it through the first boss battle.",
                Image = AddImage("TrophyNoCigar", "Textures\\TrophyNoCigar"),
                Points=20,
            };
            trophies["NormalComplete"] = new Trophy()
            {
                Name = "Normal Mode Complete",
                Description = "Complete the game on Normal or Easy mode.",
                Image = AddImage("TrophyNormalComplete", "Textures\\TrophyNormalComplete"),
                Points=20,
            };
            trophies["HardComplete"] = new Trophy()
            {
                Name = "Hard Mode Complete",
                Description = "Complete the game on Hard mode.",
                Image = AddImage("TrophyHardComplete", "Textures\\TrophyHardComplete"),
                Points=20,
            };
            trophies["BrutalComplete"] = new Trophy()
            {
                Name = "Brutal Mode Complete",
                Description = "Complete the game on Brutal mode.",
                Image = AddImage("TrophyBrutalComplete", "Textures\\TrophyBrutalComplete"),
                Points=20,
            };


            // Sounds
            AddSound("DrumIntro", "Audio\\Drums");
            // StartMusic plays this key looping; the other sounds are played by key from game
            // code.
            AddSound("BackgroundMusic", "Audio\\AsianSomething");
            AddSound("Jump", "Audio\\Jump");
            AddSound("Punch", "Audio\\Punch");
            AddSound("Die", "Audio\\Die");
            AddSound("EnemyDie", "Audio\\EnemyDie");
            AddSound("Smash", "Audio\\Smash");
            AddSound("RecordScratch", "Audio\\RecordScratch");
            AddSound("Kung", "Audio\\Kung");
            AddSound("Fu", "Audio\\Fu");
            AddSound("Fight", "Audio\\Fight");
            AddSound("Checkpoint", "Audio\\Checkpoint");
            AddSound("MenuMove", "Audio\\MenuMove");
            AddSound("MenuSelect", "Audio\\MenuSelect");
            AddSound("Trophy", "Audio\\Trophy");
            AddSound("Gong", "Audio\\Gong");
            AddSound("Explode", "Audio\\Explode");
            AddSound("Rain", "Audio\\Rain");
            AddSound("Thwack", "Audio\\Thwack");
            AddSound("Fire", "Audio\\Fire");
            AddSound("Flop", "Audio\\Flop");
            AddSound("ShurikenLow", "Audio\\ShurikenLow");
            AddSound("ShurikenHigh", "Audio\\ShurikenHigh");
            AddSound("Sparkler", "Audio\\Sparkler");
            AddSound("Thunder", "Audio\\Thunder");
            AddSound("Land", "Audio\\Land");
            AddSound("Clank", "Audio\\Clank");
            AddSound("Thump", "Audio\\Thump");
            AddSound("Chandalier", "Audio\\Chandalier");
            AddSound("RadioStatic", "Audio\\RadioStatic");
            AddSound("PixelEn", "Audio\\PixelEn");

            // Negative spacing draws characters closer together than their glyph widths.
            AddFont("Score", "Fonts\\Score").Spacing = -1;
            AddFont("Speech", "Fonts\\Speech").Spacing = -8;
            AddFont("Credits", "Fonts\\Credits").Spacing = -1;

            // Input bindings
            InputManager.AddMapping("Jump", new ButtonMapping(Buttons.A, Buttons.LeftThumbstickUp, Buttons.DPadUp));
            InputManager.AddMapping("Slide", new ButtonMapping(Buttons.RightTrigger, Buttons.DPadDown, Buttons.LeftThumbstickDown));
            InputManager.AddMapping("Attack", new ButtonMapping(Buttons.X, Buttons.LeftTrigger));
            InputManager.AddMapping("Tuck", new ButtonMapping(Buttons.RightTrigger, Buttons.DPadUp, Buttons.LeftThumbstickUp));
            InputManager.AddMapping("Drop", new ButtonMapping(Buttons.B, Buttons.LeftThumbstickDown, Buttons.DPadDown));
            
            InputManager.AddMapping("WatchCredits", new ButtonMapping(Buttons.Y));
            InputManager.AddMapping("Pause", new ButtonMapping(Buttons.Back, Buttons.Start));
            InputManager.AddMapping("Start", new ButtonMapping(Buttons.Start, Buttons.A));
            InputManager.AddMapping("Continue", new ButtonMapping(Buttons.A));
            InputManager.AddMapping("Reset", new ButtonMapping(Buttons.X));
            InputManager.AddMapping("MainMenu", new ButtonMapping(Buttons.Y));
            InputManager.AddMapping("Purchase", new ButtonMapping(Buttons.Y));
            InputManager.AddMapping("MenuSelect", new ButtonMapping(Buttons.A));
            InputManager.AddMapping("MenuBack", new ButtonMapping(Buttons.B));
            InputManager.AddMapping("MenuNext", new ButtonMapping(Buttons.LeftThumbstickDown, Buttons.DPadDown));
            InputManager.AddMapping("MenuPrevious", new ButtonMapping(Buttons.LeftThumbstickUp, Buttons.DPadUp));
            InputManager.AddMapping("MenuRight", new ButtonMapping(Buttons.LeftThumbstickRight, Buttons.DPadRight));
            InputManager.AddMapping("MenuLeft", new ButtonMapping(Buttons.LeftThumbstickLeft, Buttons.DPadLeft));
            InputManager.AddMapping("MenuUp", new ButtonMapping(Buttons.LeftThumbstickUp, Buttons.DPadUp));
            InputManager.AddMapping("MenuDown", new ButtonMapping(Buttons.LeftThumbstickDown, Buttons.DPadDown));
            

            // Text elements that do not name a font use the Score font.
            DefaultFont = GetFont("Score");

            mainDock = new PixelEngine.Dock();
            mainDock.HorizontalPadding = 25;
            mainDock.VerticalPadding = 25;
            pressStartUI = new PressStartUI();
            pressStartUI.Visible = false;
            mainDock.Children.Add(pressStartUI);

            // OutlineBox must already be registered with AddImage above, because GetImage looks it
            // up by key here.
            outlineBox = new PixelEngine.ImageElement() { Image = PixelEngine.PixGame.Instance.GetImage("OutlineBox"), HorizontalAlignment = PixelEngine.EHorizontalAlignment.Center, VerticalAlignment = PixelEngine.EVerticalAlignment.Center };
            outlineBox.Visible = false;
            mainDock.Children.Add(outlineBox);

            gamerDisplay = new GamerDisplay();
            gamerDisplay.Visible = false;
            mainDock.Children.Add(gamerDisplay);

            mainMenu = new MainMenu();
            mainMenu.Visible = false;
            mainDock.Children.Add(mainMenu);

            modeMenu = new ModeMenu();
            modeMenu.Visible = false;
            mainDock.Children.Add(modeMenu);

            moreGamesMenu = new MoreGamesMenu();
            moreGamesMenu.Visible = false;
            mainDock.Children.Add(moreGamesMenu);

            difficultyMenu = new DifficultyMenu();
            difficultyMenu.Visible = false;
            mainDock.Children.Add(difficultyMenu);

            startPointSelectMenu = new StartPointSelectMenu();
            startPointSelectMenu.Visible = false;
            mainDock.Children.Add(startPointSelectMenu);

            // The trophy case is built from a copy of the dictionary values taken now, so every
            // trophy has to be added before this line to appear in it.
            trophyDisplay = new TrophyDisplay(new List<Trophy>(trophies.Values));
            trophyDisplay.Visible = false;
            mainDock.Children.Add(trophyDisplay);

            howToPlayUI = new HowToPlayUI();
            howToPlayUI.Visible = false;
            mainDock.Children.Add(howToPlayUI);

            resetUI = new ResetUI();
            resetUI.Visible = false;
            mainDock.Children.Add(resetUI);

            statsDisplay = new StatsDisplay();
            statsDisplay.Visible = false;
            mainDock.Children.Add(statsDisplay);

            pauseDisplay = new PauseDisplay();
            pauseDisplay.Visible = false;
            mainDock.Children.Add(pauseDisplay);

            purchaseDisplay = new PurchaseUpsellDisplay();
            purchaseDisplay.Visible = false;
            mainDock.Children.Add(purchaseDisplay);

            popupWindow = new Popup();
            popupWindow.Visible = false;
            mainDock.Children.Add(popupWindow);

            trophyInGameDisplay = new TrophyInGameDisplay();
            trophyInGameDisplay.Visible = false;
            // The in-game trophy notice sits in the top-right corner, apart from the centred
            // menus.
            trophyInGameDisplay.HorizontalAlignment = PixelEngine.EHorizontalAlignment.Right;
            trophyInGameDisplay.VerticalAlignment = PixelEngine.EVerticalAlignment.Top;
            mainDock.Children.Add(trophyInGameDisplay);

            optionsMenu = new OptionsMenu();
            optionsMenu.Visible = false;
            optionsMenu.HorizontalAlignment = PixelEngine.EHorizontalAlignment.Center;
            optionsMenu.VerticalAlignment = PixelEngine.EVerticalAlignment.Center;
            mainDock.Children.Add(optionsMenu);

            tunescapePromo = new TunescapePromo();
            tunescapePromo.Visible = false;
            tunescapePromo.HorizontalAlignment = PixelEngine.EHorizontalAlignment.Center;
            tunescapePromo.VerticalAlignment = PixelEngine.EVerticalAlignment.Center;
            mainDock.Children.Add(tunescapePromo);

            avatarPinballPromo = new AvatarPinballPromo();
            avatarPinballPromo.Visible = false;
            avatarPinballPromo.HorizontalAlignment = PixelEngine.EHorizontalAlignment.Center;
            avatarPinballPromo.VerticalAlignment = PixelEngine.EVerticalAlignment.Center;
            mainDock.Children.Add(avatarPinballPromo);

            // Menus and overlays become the engine's main UI tree; the HUD below is drawn
            // separately through gameUI.
            UserInterface.RootUIElement = mainDock;



            // The HUD covers the middle 90 percent of the width: on the 1280-wide screen it starts
            // at x 64 and is 1152 wide.
            gameUI = new PixelEngine.PixUI(ScreenWidth * .05f, 0, ScreenWidth * 0.9f, ScreenHeight);
            gameUIDock = new PixelEngine.Dock();
            gameUIDock.HorizontalPadding = 25;
            gameUIDock.VerticalPadding = 25;
            gameUIDock.Visible = false;
            gameUI.RootUIElement = gameUIDock;

            coinDisplay = new HorizontalStack();
            coinDisplay.Visible = false;
            coinDisplay.HorizontalAlignment = PixelEngine.EHorizontalAlignment.Left;
            coinDisplay.VerticalAlignment = PixelEngine.EVerticalAlignment.Top;
            gameUIDock.Children.Add(coinDisplay);
            // Needs gameUI to exist, because it flags gameUI for layout. numCoins is still 0 here,
            // so the coin row starts empty until ResetCoins fills it.
            UpdateCoinDisplay();

            miniMap = new MiniMap();
            gameUIDock.Children.Add(miniMap);

            healthBar = new HealthBar();
            healthBar.Visible = false;
            gameUIDock.Children.Add(healthBar);

            // The screen fade takes this light grey as its colour; ResetGame and StartGame later
            // switch the background to black.
            BackgroundColor = new Color(240, 240, 240);
            screenFade = new PixelEngine.ScreenFade(BackgroundColor, .001f);

            rain = new Rain();

            player = new Player();
            // The three physics pixel types differ in spread and gravity. PixelExplode scatters at
            // velocity 3 against 0.5 for Pixel, and Spark falls more slowly with gravity 0.03.
            pixelParticlSystem = new PixelParticleSystem(PixelScale, PixelScale, 256);
            pixelParticlSystem.AddParticleType("Pixel", new PixelEngine.SimplePhysicsParticle()
            {
                Duration = 60,
                DurationRand = 20,
                DX = .5f,
                DY = -1f,
                VelocityRand = .5f,
                Gravity = .1f,
                BaseY=FloorOffset,
                Fade = true,
            });
            pixelParticlSystem.AddParticleType("PixelExplode", new PixelEngine.SimplePhysicsParticle()
            {
                Duration = 60,
                DurationRand = 20,
                DX = .5f,
                DY = -1f,
                VelocityRand = 3f,
                Gravity = .1f,
                BaseY = FloorOffset,
                Fade = true,
            });
            pixelParticlSystem.AddParticleType("Spark", new PixelEngine.SimplePhysicsParticle()
            {
                Duration = 60,
                DurationRand = 20,
                DX = 0,
                DY = -.5f,
                VelocityRand = 2f,
                Gravity = .03f,
                BaseY = FloorOffset,
                Fade = true,
            });
            // The two petal types match apart from BaseY, 380 for the background layer and 465 for
            // the foreground.
            pixelParticlSystem.AddParticleType("PetalBackground", new PixelEngine.DriftParticle()
            {
                Duration = 240,
                DurationRand = 20,
                DriftDX = 1,
                DriftDY = .3f,
                DriftDelta = 1f,
                BaseY = 380,
                Fade = true,
            });
            pixelParticlSystem.AddParticleType("PetalForeground", new PixelEngine.DriftParticle()
            {
                Duration = 240,
                DurationRand = 20,
                DriftDX = 1,
                DriftDY = .3f,
                DriftDelta = 1f,
                BaseY=465,
                Fade = true,
            });
            // Dust particles are drawn from the DustParticle sheet at four times PixelScale,
            // cycling frames 0 to 3. Collision bursts spread at velocity 1 with no upward drift.
            dustParticleSystem = new PixParticleSystem(PixelEngine.PixGame.Instance.GetImage("DustParticle"), PixelScale*4, PixelScale*4, 10);
            dustParticleSystem.AddParticleType("Dust", new PixelEngine.SimplePhysicsParticle()
            {
                Frames = new int[] { 0, 1, 2, 3 },
                Duration = 40,
                DurationRand = 20,
                DX = 0,
                DY = -.25f,
                VelocityRand = .25f,
                Gravity = 0f,
                Fade = true,
            });
            dustParticleSystem.AddParticleType("Collision", new PixelEngine.SimplePhysicsParticle()
            {
                Frames = new int[] { 0, 1, 2, 3 },
                Duration = 40,
                DurationRand = 20,
                DX = 0,
                DY = 0f,
                VelocityRand = 1f,
                Gravity = 0f,
                Fade = true,
            });

            // A parallax below 1 makes the sky scroll slower than the camera. StopGame re-adds
            // this backdrop after clearing all objects.
            skyBackdrop = new PixelEngine.PixBackdrop(PixelEngine.PixGame.Instance.GetImage("Sky"));
            skyBackdrop.Parallax = .75f;


            // These names are the strings used with SetGameState, PushGameState and the
            // CurrentGameState checks in Update and DrawImages.
            AddGameState("BrarafenLogo", new BrarafenLogoState());
            AddGameState("PixelEnLogo", new PixelEnLogoState());
            AddGameState("KungFuLogo", new KungFuLogoState());
            AddGameState("PressStart", new PressStartState(pressStartUI));
            AddGameState("Loading", new LoadingState());
            AddGameState("MainMenu", new MainMenuGameState(mainMenu));
            AddGameState("ModeMenu", new MenuGameState(modeMenu));
            AddGameState("DifficultyMenu", new MenuGameState(difficultyMenu));
            AddGameState("StartPointSelectMenu", new MenuGameState(startPointSelectMenu));
            AddGameState("TrophyCase", new TrophyDisplayState(trophyDisplay));
            AddGameState("HowToPlay", new HowToPlayState(howToPlayUI));
            AddGameState("OptionsMenu", new UIGameState(optionsMenu));
            AddGameState("TitleSequence", new TitleSequenceState());
            AddGameState("InGame", new InGameState());
            AddGameState("Paused", new PauseDisplaySate(pauseDisplay));
            AddGameState("Credits", new CreditDisplay());
            AddGameState("Stats", new UIGameState(statsDisplay));
            AddGameState("PurchaseUpsell", new UIGameState(purchaseDisplay));
            AddGameState("MoreGames", new MenuGameState(moreGamesMenu));
            AddGameState("TunescapePromo", new TunescapeVideoState(tunescapePromo));
            AddGameState("AvatarPinballPromo", new AvatarPinballState(avatarPinballPromo));


            // Requires screenFade, which is created above. The first state shown after loading is
            // the BrarafenLogo state.
            Instance.FadeIn(0);
            SetGameState("BrarafenLogo");
        }

        /// <summary>
        /// Saves before the base shutdown so progress is written on exit.
        /// </summary>
        public override void Exiting()
        {
            WriteSaveData();
            base.Exiting();
        }

        /// <summary>
        /// Sign-in and sign-out both reload the gamer tag, picture and per-user save settings, then
        /// refresh the gamer panel.
        /// </summary>
        public override void UserSignedIn()
        {
            base.UserSignedIn();
            UpdateGamer();
            UpdateGamerDisplay();
        }
        public override void UserSignedOut()
        {
            base.UserSignedOut();
            UpdateGamer();
            UpdateGamerDisplay();
        }
        /// <summary>
        /// Picks the signed-in gamertag, or "Guest", then tries to load and pixelate the profile
        /// picture at factor 4. Once save data exists, it switches saveData to that user and
        /// reapplies rumble, volume, trophies, lifetime stats and spoken quips.
        /// </summary>
        public void UpdateGamer()
        {
            if (GameHost.Gamer != null)
                gamerTag = GameHost.Gamer.Gamertag;
            else
                gamerTag = "Guest";
            gamerImage = null;
            // Any failure here, including a null Gamer when nobody is signed in, is swallowed and
            // leaves gamerImage null.
            try
            {
                GamerProfile profile = GameHost.Gamer.GetProfile();
                gamerImage = PixelEngine.PixImageGen.GetPixelatedImage(new PixelEngine.PixImage(Texture2D.FromStream(GameHost.GraphicsDevice, profile.GetGamerPicture())), 4);
            }
            catch { }

            // saveData is still null until ReadSaveData runs, so sign-in events before that only
            // update the tag and picture.
            if (saveData != null)
            {
                saveData.SetUser(gamerTag);
                RumbleEnabled = saveData.RumbleEnabled;
                MasterVolume = saveData.MasterVolume;
                UpdateTrophies();
                stats.LifetimeData = saveData.Stats;
                // Cleared first so quips spoken by the previous user do not carry over.
                quipDict.Clear();
                foreach (string quip in saveData.QuipsQuipped)
                {
                    quipDict[quip] = true;
                }
            }
        }
        public void UpdateGamerDisplay()
        {
            // The score passed here is the awarded share of trophy points from GetTrophyScore.
            gamerDisplay.UpdateGamer(gamerTag, GetTrophyScore(), gamerImage);
        }
        /// <summary>
        /// Called when the game loses input focus. During live play it opens the pause menu; in any
        /// other case it pauses the engine directly.
        /// </summary>
        public override void LostControl()
        {
            wasPaused = Paused;
            if (!Paused && CurrentGameState == "InGame")
            {
                ShowPauseUI();
            }
            else
            {
                PauseGame();
            }
        }
        /// <summary>
        /// Resumes only when no pause menu is showing and play was running before focus was lost. A
        /// pause menu opened by LostControl stays up until the player closes it.
        /// </summary>
        public override void RegainedControl()
        {
            if (!pauseDisplay.Visible && !wasPaused)
            {
                ResumeGame();
            }
            if (CurrentGameState == "Paused")
            {
                // While paused, music stops if the media player is no longer under game control,
                // and restarts if control came back and nothing is playing.
                if (!MediaPlayer.GameHasControl)
                {
                    StopMusic();
                }
                else if (backgroundMusic == null)
                {
                    StartMusic();
                }
            }
        }
        /// <summary>
        /// Awards the purchase trophy and refreshes trial-dependent menu items. If the upsell
        /// screen is open, it closes it and returns to the portcullis button-mash prompt.
        /// </summary>
        public override void GamePurchased()
        {
            base.GamePurchased();
            AwardTrophy("BigSpender");
            trophies["BigSpender"].Description = "Thank you for your purchase!";
            KungFuGame.Instance.MainMenu.UpdateTrialSensitiveUI();

            if (PixelEngine.PixGame.Instance.CurrentGameState == "PurchaseUpsell")
            {
                PopGameState();
                Portcullis.Instance.ShowButtonMash();
            }
        }
        /// <summary>
        /// Loads the save when storage is available, falling back to a new SaveData when there is
        /// no storage or nothing could be read. It then applies the save through UpdateGamer and
        /// rebuilds the options menu.
        /// </summary>
        public void ReadSaveData()
        {
            if (PixelEngine.PixGame.Instance.StorageIsAvailable)
            {
                saveData = ReadSaveData("SaveGame", typeof(SaveData)) as SaveData ?? new SaveData();
            }
            else
            {
                saveData = new SaveData();
            }
            UpdateGamer();
            UpdateGamerDisplay();
            // Each option receives the current saveData and a property name as a string, so the
            // options edit this instance; the next ReadSaveData rebuilds them for the new one.
            optionsMenu.SetMenuItems(new List<OptionsMenuItem>() {
                new BooleanOptionsMenuItem("Rumble:", saveData, "RumbleEnabled", "Off ", "On  ", false),
                new PercentOptionsMenuItem("Sound Volume:", saveData,"MasterVolume"),
                new BooleanOptionsMenuItem("Tutorial Text:", saveData, "TutorialEnabled" , "Off ", "On  ", false),

            });
            UserInterface.NeedLayoutUpdate = true;
        }
        /// <summary>
        /// Rebuilds every trophy's unlocked and awarded flags from scratch: defaults first, then
        /// the saved lists, skipping any saved names not in the dictionary. Finally it refreshes
        /// the trophy case.
        /// </summary>
        public void UpdateTrophies()
        {
            
            foreach (Trophy trophy in trophies.Values)
            {
                
                // Trophies with a NumberToUnlock of 0 start unlocked; the rest stay locked until
                // saved data or a bump unlocks them.
                trophy.Unlocked = trophy.NumberToUnlock == 0;
                trophy.Awarded = false;
            }
            if (saveData != null)
            {
                foreach (string name in saveData.UnlockedTrophies)
                {
                    if (trophies.ContainsKey(name))
                        trophies[name].Unlocked = true;
                }
                foreach (string name in saveData.AwardedTrophies)
                {
                    if (trophies.ContainsKey(name))
                    {
                        trophies[name].Unlocked = true;
                        trophies[name].Awarded = true;
                    }
                }

                // BigSpender follows the purchase state rather than the save, and this only runs
                // when save data is loaded.
                if (!IsTrialMode)
                {
                    trophies["BigSpender"].Awarded = true;
                    trophies["BigSpender"].Description = "Thank you for your purchase!";
                }
                else
                {
                    trophies["BigSpender"].Awarded = false;
                }
            }
            trophyDisplay.Update();
        }

        /// <summary>
        /// Returns the awarded share of all trophy points from 0 to 1. For example, if only the
        /// four 20-point trophies carry points and one of them is awarded, the result is 20 / 80 =
        /// 0.25.
        /// </summary>
        public float GetTrophyScore()
        {
            int score = 0;
            int total = 0;
            foreach (Trophy trophy in trophies.Values)
            {
                if (trophy.Awarded)
                {
                    score += trophy.Points;
                }
                total += trophy.Points;
            }
            return (float)score / total;
        }
        /// <summary>
        /// Does nothing before ReadSaveData has created saveData.
        /// </summary>
        public void WriteSaveData()
        {
            if (saveData != null)
            {
                WriteSaveData("SaveGame", saveData);
            }
        }



        /// <summary>
        /// Stores the mode, rebuilds the crate-run bucket table and starting coins for it, and
        /// regenerates rooms. An enum value outside the four cases leaves startCoins as it was and
        /// the bucket table empty.
        /// </summary>
        public void SetDifficultyMode(EDifficultyMode difficultyMode)
        {
            this.difficultyMode = difficultyMode;
            // Cleared first so entries from the previous mode do not mix with the new ones.
            CrateRoom.MinInARowBucket.Clear();
            switch (difficultyMode)
            {
                case EDifficultyMode.Easy:
                    startCoins = 4;
                    Room.DefaultRoomSize = 13;
                    CrateRoom.MinInARowBucket.Add(4, 1);
                    break;
                case EDifficultyMode.Normal:
                    startCoins = 3;
                    Room.DefaultRoomSize = 13;
                    CrateRoom.MinInARowBucket.Add(4, 1);
                    CrateRoom.MinInARowBucket.Add(3, 2);
                    break;
                case EDifficultyMode.Hard:
                    startCoins = 2;
                    Room.DefaultRoomSize = 13;
                    CrateRoom.MinInARowBucket.Add(3, 1);
                    break;
                case EDifficultyMode.Brutal:
                    startCoins = 1;
                    Room.DefaultRoomSize = 13;
                    CrateRoom.MinInARowBucket.Add(3, 1);
                    CrateRoom.MinInARowBucket.Add(2, 1);
                    break;
            }
            // Rooms are regenerated after the size and bucket settings above, so they are built
            // with the new values.
            Room.InitalizeRooms();
        }
        /// <summary>
        /// Applies the mode before switching states, so rooms are ready when the title sequence
        /// starts.
        /// </summary>
        public void StoryMode(EDifficultyMode difficultyMode)
        {
            SetDifficultyMode(difficultyMode);
            PixelEngine.PixGame.Instance.SetGameState("TitleSequence");
        }

        /// <summary>
        /// Prepares a new run without starting it: it resets the camera, adds the player, creates a
        /// new level generator and places the player. The player resumes at the checkpoint only
        /// when asked to and a checkpoint past 0 exists.
        /// </summary>
        public void ResetGame(bool useCheckpoint)
        {
            // Don't let leftover presses carry over
            InputManager.ClearPressed();

            // Set Environment
            BackgroundColor = Color.Black;
            CameraX = 0;
            CameraDX = 0;
            CameraY = 0;
            CameraDY = 0;
            // Needed on every run because StopGame removes all objects, including the player.
            AddObject(player);

            // A new generator on each reset, created before the checkpoint check below.
            WorldRandom = new PixelEngine.PixRandom();
            
            // Put the player in place
            player.Initialize();
            // Resuming at a checkpoint keeps the current coin count; every other path refills
            // coins with ResetCoins.
            if (useCheckpoint && checkPointPosition > 0f)
            {
                player.X = checkPointPosition;
            }
            else
            {
                // With no checkpoint, the run starts at the midpoint if it is enabled, and
                // otherwise at 0, which also clears any old checkpoint.
                ResetCoins();
                if (startAtMidPoint)
                {
                    checkPointPosition = Room.MidPointPosition;
                    player.X = checkPointPosition;
                }
                else
                {
                    checkPointPosition = 0f;
                }
            }

        }
        /// <summary>
        /// Both fades delegate to screenFade, which Update advances and DrawImages draws over the
        /// HUD.
        /// </summary>
        public void FadeIn(float fadeMS)
        {
            screenFade.FadeIn(fadeMS);
        }
        public void FadeOut(float fadeMS)
        {
            screenFade.FadeOut(fadeMS);
        }
        

        /// <summary>
        /// Starts the rain at strength 0 and adds it to the world; ChangeRainStrength then ramps it
        /// over the given frames.
        /// </summary>
        public void StartRain()
        {
            rain.Start(0f);
            AddObject(rain);
        }
        public void ChangeRainStrength(float strength, int frames)
        {
            rain.ChangeStrength(strength, frames);
        }
        /// <summary>
        /// Removing the rain object stops it from being updated and drawn along with stopping its
        /// effect.
        /// </summary>
        public void StopRain()
        {
            rain.Stop();
            RemoveObject(rain);
        }
        /// <summary>
        /// Shows each quip in the player's speech bubble for 2000 ms at most once per user,
        /// recording it in both the lookup and the save. saveData must already be loaded.
        /// </summary>
        public void Quip(string quip)
        {
            if (!quipDict.ContainsKey(quip))
            {
                player.SpeechBubble.PlayText(quip, 2000);
                quipDict[quip] = true;
                saveData.QuipsQuipped.Add(quip);
            }
        }
        /// <summary>
        /// Starts the end-of-run sequence: music fades, and with fade set the screen fades over
        /// 1000 ms while Update waits 80 frames. Without fade, Update acts on the next unpaused
        /// frame.
        /// </summary>
        public void DoEndGame(bool showResetUI, bool fade)
        {
            this.showResetUI = showResetUI;
            StopMusic();
            if (fade)
            {
                FadeOut(1000);
                endGameFrames = 80;
            }
            else
                endGameFrames = 0;

            doEndGame = true;
        }
        /// <summary>
        /// Stops any current track at once and cancels a pending fade before starting a new looping
        /// track. Nothing plays when the media player is not under game control, for example while
        /// the user's own music is playing.
        /// </summary>
        public void StartMusic()
        {
            if (backgroundMusic != null)
            {
                backgroundMusic.Stop();
                backgroundMusic = null;
                fadeMS = 0;
            }

            if (MediaPlayer.GameHasControl)
                backgroundMusic = StartSound("BackgroundMusic", true);
        }
        public void StopMusic()
        {
            StopMusic(true);
        }
        /// <summary>
        /// With fade set, Update lowers the volume over 500 ms and then stops the track; without
        /// it, the track stops at once. Both do nothing when no music is playing.
        /// </summary>
        public void StopMusic(bool fade)
        {
            if (backgroundMusic != null)
            {
                if (fade)
                {
                    fadeMS = 500;
                }
                else
                {
                    backgroundMusic.Stop();
                    backgroundMusic = null;
                }
            }
        }
        /// <summary>
        /// Tears down a run: it cancels any pending end sequence, saves, hides the HUD, empties the
        /// world and rooms, and resets per-run trophy counts and streak stats. This means every
        /// "without dying" trophy count starts over on the next run.
        /// </summary>
        public void StopGame()
        {
            doEndGame = false;
            StopMusic();
            WriteSaveData();
            gameUIDock.Visible = false;
            healthBar.Visible = false;

            // RemoveAllObjects also removes the sky backdrop, which is why the backdrop is added
            // back below.
            RemoveAllObjects();
            // Moving the player and camera far to the left keeps them away from anything in the
            // rebuilt rooms until ResetGame places them.
            player.X = -10000;
            CameraX = -10000;
            CameraY = -10000;
            Room.ResetRooms();
            pixelParticlSystem.Clear();
            dustParticleSystem.Clear();
            AddObject(skyBackdrop);

            foreach (Trophy trophy in trophies.Values)
            {
                trophy.NumberAcheived = 0;
            }
            stats.StreakData.Clear();
        }
        /// <summary>
        /// Runs the full restart in order: StopGame clears the world, ResetGame re-adds and places
        /// the player, StartGame begins play, and the screen fades in over 500 ms.
        /// </summary>
        public void EndGame(bool useCheckpoint)
        {
            StopGame();
            ResetGame(useCheckpoint);
            StartGame();
            FadeIn(500);
        }
        /// <summary>
        /// Makes the reset run live: it enables and starts the player, shows the HUD, makes the
        /// camera follow and starts the music. saveData must be loaded, because its ShowHowTo and
        /// TutorialEnabled values are read here.
        /// </summary>
        public void StartGame()
        {
            if (saveData.ShowHowTo)
            {
                PauseGame();
                // The how-to screen is pushed with the game paused and resumes it on close; the
                // setup below still runs now, so play is ready behind it.
                PixGame.Instance.PushGameState("HowToPlay", false, () =>
                {
                    ResumeGame();
                });
            }
            // Start the game state
            player.Enabled = true;
            player.TutorialEnabled = saveData.TutorialEnabled;
            resetUI.Visible = false;
            UserInterface.NeedLayoutUpdate = true;
            gameUIDock.Visible = true;
            gameUI.NeedLayoutUpdate = true;
            BackgroundColor = Color.Black;
            player.StartRunning();
            cameraFollowsPlayer = true;
            // Forces a garbage collection before play starts, after the previous run's objects
            // have been dropped.
            GC.Collect();
            StartMusic();
        }
        /// <summary>
        /// Awards the completion trophy for the current mode; Easy and Normal share NormalComplete.
        /// </summary>
        public void WinGame()
        {
            switch (difficultyMode)
            {
                case EDifficultyMode.Easy:
                    AwardTrophy("NormalComplete");
                    break;
                case EDifficultyMode.Normal:
                    AwardTrophy("NormalComplete");
                    break;
                case EDifficultyMode.Hard:
                    AwardTrophy("HardComplete");
                    break;
                case EDifficultyMode.Brutal:
                    AwardTrophy("BrutalComplete");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Goes through the CheckPointPosition property so the generator seed is captured with the
        /// position. It returns true on every call.
        /// </summary>
        public bool CheckPoint(float position, bool isFreebie)
        {
            Instance.CheckPointPosition = position;
            return true;
        }

        /// <summary>
        /// Marks the midpoint as reached: it bumps NoCigar, refills coins and makes later runs
        /// start at the midpoint. The checkpoint is set to it directly, without capturing a seed.
        /// </summary>
        public void EnableMidPoint()
        {
            KungFuGame.Instance.BumpTrophy("NoCigar");
            ResetCoins();
            // Enables the midpoint for the current mode's index and every lower index; a mode
            // whose value is 2 sets entries 2, 1 and 0.
            for (int ix = (int)difficultyMode; ix >= 0; --ix)
            {
                saveData.MidPointEnabled[ix] = true;
            }
            startAtMidPoint = true;
            checkPointPosition = Room.MidPointPosition;
        }

        public void ResetCoins()
        {
            numCoins = startCoins;
            UpdateCoinDisplay();
        }

        /// <summary>
        /// Rebuilds the coin row from scratch, one Coin image per coin, and flags the HUD for
        /// layout so the row resizes.
        /// </summary>
        private void UpdateCoinDisplay()
        {
            coinDisplay.Children.Clear();
            for (int ix = 0; ix < numCoins; ++ix)
            {
                coinDisplay.Children.Add(new PixelEngine.ImageElement(GetImage("Coin")));
            }
            gameUI.NeedLayoutUpdate = true;
        }
        /// <summary>
        /// Adds one to a trophy's per-run count and returns true only when that bump awards it. An
        /// awarded trophy is left untouched and returns false. For example, HighJump awards on its
        /// fifth bump; earlier bumps may unlock it once the count reaches NumberToUnlock.
        /// </summary>
        public bool BumpTrophy(string name)
        {
            Trophy trophy = trophies[name];
            if (trophy.Awarded)
                return false;
            trophy.NumberAcheived++;
            if (trophy.NumberAcheived >= trophy.NumberToAchieve)
            {
                AwardTrophy(name);
                return true;
            }
            // The unlock check is skipped when this bump awards, since AwardTrophy unlocks the
            // trophy as well.
            if (!trophy.Unlocked && trophy.NumberAcheived >= trophy.NumberToUnlock)
            {
                UnlockTrophy(name);
            }
            return false;
        }
        /// <summary>
        /// Returns early when already unlocked, so the name is saved and the notice shown only
        /// once.
        /// </summary>
        public void UnlockTrophy(string name)
        {
            Trophy trophy = trophies[name];
            if (trophy.Unlocked)
                return;
            trophy.Unlocked = true;
            saveData.UnlockedTrophies.Add(name);
            PlaySound("Trophy");
            trophyInGameDisplay.ShowTrophy(trophy);
            UserInterface.NeedLayoutUpdate = true;
        }
        /// <summary>
        /// Returns early when already awarded. Otherwise it unlocks and awards the trophy, saves
        /// the name, plays the sound, shows the notice and refreshes the gamer score.
        /// </summary>
        public void AwardTrophy(string name)
        {
            Trophy trophy = trophies[name];
            if (trophy.Awarded)
                return;
            trophy.Unlocked = true;
            trophy.Awarded = true;
            saveData.AwardedTrophies.Add(name);
            PlaySound("Trophy");
            trophyInGameDisplay.ShowTrophy(trophy);
            UserInterface.NeedLayoutUpdate = true;
            UpdateGamerDisplay();
        }
        /// <summary>
        /// Records play time once, using 0 to mean not yet recorded.
        /// </summary>
        public void EndOfTrial()
        {
            if (trialSeconds == 0)
            {
                trialSeconds = playSeconds;
            }
        }
        /// <summary>
        /// A new shake replaces any shake in progress rather than adding to it.
        /// </summary>
        public void ShakeCamera(float dx, float dy, float shakeMS)
        {
            this.cameraShakeDX = dx;
            this.cameraShakeDY = dy;
            this.cameraShakeMS = shakeMS;
        }

        /// <summary>
        /// Offers the checkpoint option only when a checkpoint past 0 exists.
        /// </summary>
        private void ShowResetUI()
        {
            resetUI.Show(checkPointPosition > 0);
        }
        /// <summary>
        /// Resets the pause menu's selection before the Paused state is pushed over the current
        /// one.
        /// </summary>
        public void ShowPauseUI()
        {
            pauseDisplay.ResetMenu();
            PushGameState("Paused", false);
        }


        /// <summary>
        /// Adds the element to the menu layer and gives it input focus.
        /// </summary>
        public void ShowPopup(UIElement popup)
        {
            mainDock.Children.Add(popup);
            UserInterface.PushActiveInputElement(popup);
            UserInterface.NeedLayoutUpdate = true;
        }
        /// <summary>
        /// Pops the top input element rather than this specific one, so popups must close in the
        /// reverse order they were shown.
        /// </summary>
        public void ClosePopup(UIElement popup)
        {
            UserInterface.PopActiveInputElement();
            mainDock.Children.Remove(popup);
        }

        public void ShowPopup(string text, string closeInput, Action exitAction)
        {
            popupWindow.Show(text, closeInput, exitAction);
        }
        public void ShowPopup(string text, string yesInput, Action yesAction, string noInput, Action noAction)
        {
            popupWindow.Show(text, yesInput, yesAction, noInput, noAction);
        }
        /// <summary>
        /// MenuSelect runs resetAction and MenuBack runs cancelAction; the reset label is placed
        /// inside the warning text.
        /// </summary>
        public void ShowResetAreYouSurePopup(string resetText, Action resetAction, Action cancelAction)
        {
            Instance.ShowPopup("This will result in a loss of your\nprogress. Are you sure?\n\n~ " + resetText + "    } Oops - no!", "MenuSelect", resetAction, "MenuBack", cancelAction);
        }
        /// <summary>
        /// Loads the stats into the display before pushing its state, with showStreak controlling
        /// whether the current run's streak is shown.
        /// </summary>
        public void ShowStats(bool showStreak)
        {
            statsDisplay.SetStats(stats, showStreak);
            PushGameState("Stats");
        }
        /// <summary>
        /// Per-frame update. The music fade, screen fade, trophy notice and base engine update run
        /// even while paused. Camera, HUD, play time, end-of-run countdown, distance, trophies,
        /// rooms and particles only advance when unpaused.
        /// </summary>
        public override void Update(float msElapsed)
        {
            bool wasRecordScratch = false;
            
            // Fades the volume linearly: with 250 ms of a 500 ms fade left, the volume is 0.5.
            // When the timer reaches 0, the track is stopped and released.
            if (fadeMS > 0)
            {
                fadeMS -= msElapsed;
                if (fadeMS <= 0)
                {
                    fadeMS = 0;
                    if (backgroundMusic != null)
                    {
                        backgroundMusic.Stop();
                        backgroundMusic = null;
                    }
                }
                else if (backgroundMusic != null)
                {
                    backgroundMusic.SetVolume(fadeMS / 500f);
                }
            }
            screenFade.Update();
            trophyInGameDisplay.Update(msElapsed);
            base.Update(msElapsed);

            // Everything below is skipped while paused, so play time, the end-of-run countdown and
            // camera shake all freeze.
            if (Paused)
                return;

            // CameraX is truncated to a whole number, and CameraY is held at 0 while following.
            if (cameraFollowsPlayer)
            {
                CameraX = (int)(Instance.Player.X - PlayerScreenOffset);
                CameraY = 0;
            }
            if (cameraShakeMS > 0)
                cameraShakeMS -=msElapsed;
            gameUI.Update(msElapsed);
            playSeconds += msElapsed / 1000f;
            

            // Counts down the frames set in DoEndGame. The expiry path depends on the state:
            // Credits re-enters credits after a fade-in, InGame shows the reset UI or restarts
            // from the start, and any other state just clears the flag.
            if (doEndGame)
            {
                endGameFrames--;
                if (endGameFrames <= 0)
                {
                    doEndGame = false;
                    if(CurrentGameState=="Credits")
                    {
                        FadeIn(500);
                        SetGameState("Credits");
                    }
                    else if (CurrentGameState == "InGame")
                    {
                        if (showResetUI)
                        {
                            ShowResetUI();
                        }
                        else
                        {
                            EndGame(false);
                        }
                    }
                }
            }

            if (CurrentGameState == "InGame")
            {
                // Distance comes from the camera, not the player: CameraX 75050 gives position
                // 15010, which is 1501 on the map and enough for the Survivor check.
                int currentPosition = (int)(CameraX / PixelScale);
                maxPenetration = Math.Max(currentPosition, maxPenetration);
                miniMap.SetDistance(currentPosition / 10);

                // The stats change uses a finer scale (CameraX / 50). Only steps between 0 and 10
                // are counted, so a jump of 200 from -10000 to 0, or a checkpoint respawn, adds
                // nothing to the distance run.
                float position = CameraX / 50f;
                float dPosition = position - lastPosition;
                int distance = currentPosition / 10;
                stats.SetDistance(distance, dPosition > 0 && dPosition < 10 ? dPosition : 0);
                lastPosition = position;

                if (Room.IsInfinite && distance > 1500)
                {
                    BumpTrophy("Survivor");
                    if (distance > 3000)
                    {
                        BumpTrophy("Survivorer");
                    }
                }
            }
            // Rooms advance only during play and the title sequence.
            if (CurrentGameState == "InGame" || CurrentGameState == "TitleSequence")
            {
                Room.UpdateRooms();
            }
            pixelParticlSystem.Update();
            dustParticleSystem.Update();
            
            if (wasRecordScratch)
            {
                PauseGame();
                wasRecordScratch = false;
            }
        }
        
        /// <summary>
        /// CameraX / 50 from the previous InGame frame, used for the per-frame distance change
        /// above.
        /// </summary>
        private float lastPosition;
        /// <summary>
        /// Applies a random shake offset to the camera only for this draw, then restores it, so
        /// Update's camera, distance and stats never see the shake.
        /// </summary>
        public override void Draw()
        {
            float camX = CameraX;
            float camY = CameraY;
            if (cameraShakeMS > 0)
            {
                // The offset starts at minus half the spread and adds Random.Next() times the
                // spread; when Next yields values from 0 to 1, the camera moves between -dx/2 and
                // +dx/2.
                CameraX += -(cameraShakeDX / 2) + PixelEngine.PixGame.Random.Next() * cameraShakeDX;
                CameraY += -(cameraShakeDY / 2) + PixelEngine.PixGame.Random.Next() * cameraShakeDY;
            }
            // Prepare the bloom
            bloomComponent.BeginDraw();

            // Call base draw- images will be drawn with bloom
            base.Draw();
            CameraX = camX;
            CameraY = camY;
        }
        public override void DrawImages()
        {
            // Rooms are also drawn while the InGame state is suspended, so the level stays visible
            // under a state pushed on top of it.
            if (CurrentGameState == "InGame" || CurrentGameState == "TitleSequence" || GetGameState("InGame").Suspended)
            {
                Room.DrawRooms();
            }
            pixelParticlSystem.Draw();
            dustParticleSystem.Draw();
            // Depth is cleared after the world and particles so that the HUD and fade drawn next
            // are not hidden by world depth.
            ClearDepth();

            
            // The HUD is drawn before the screen fade, so fades cover the HUD too.
            gameUI.Draw();
            screenFade.Draw();
            base.DrawImages();
        }
    }
}
