/// <summary>
/// Shared table of string keys and integer constants. The strings are public static fields, not
/// const or readonly, so any code can reassign them at runtime and each use reads the value current
/// at that moment. The integers are const, so the compiler copies their values into the code that
/// uses them, and changing one means rebuilding that code. Most string values equal their own field
/// names, but a few do not, so code that writes a literal must use the value, not the field name.
/// </summary>
public static class Globals
{


    /// <summary>
    /// Each value here equals its field name, so reading the field or writing the literal gives the
    /// same string.
    /// </summary>
    public static string MM_PLAY = "MM_PLAY";
    public static string MM_OPTIONS = "MM_OPTIONS";
    public static string MM_VERA = "MM_VERA";
    public static string MM_LEADERBOARDS = "MM_LEADERBOARDS";
    public static string MM_EXIT = "MM_EXIT";
    public static string SHOW_LOGO = "SHOW_LOGO";
    public static string MM_HIDE_MAIN = "MM_HIDE_MAIN";
    public static string MM_SHOW_MAIN = "MM_SHOW_MAIN";
    public static string MM_UNHIDE_MAIN = "MM_UNHIDE_MAIN";
    public static string MM_VERA_BG = "MM_VERA_BG";
    public static string MM_SHOW_MODES = "MM_SHOW_MODES";
    public static string MM_SHOW_DIFFS = "MM_SHOW_DIFFS";
    public static string MM_SHOW_WEAPONS = "MM_SHOW_WEAPONS";
    public static string MM_SHOW_WORLDS = "MM_SHOW_WORLDS";
    public static string MM_BACK_TO_WORLDS = "MM_BACK_TO_WORLDS";
    public static string MM_SHOW_LEVELS = "MM_SHOW_LEVELS";


    /// <summary>
    /// Two fields sharing one value could not be told apart by code that compares values, so each
    /// new entry needs a value not already in this table.
    /// </summary>
    public static string REFRESH_TEXT = "REFRESH_TEXT";


    public static string RIGHT_BOSS_DEAD = "RIGHT_BOSS_DEAD";
    public static string END_LEVEL_ENEMY_UPDATE = "END_LEVEL_ENEMY_UPDATE";


    public static string PLAYER1 = "PLAYER1";
    public static string PLAYER2 = "PLAYER2";
    public static string WEAPON_FIRE = "WEAPON_FIRE";
    public static string ENEMY_DESTROYED = "ENEMY_DESTROYED";
    public static string ADD_POINTS = "ADD_POINTS";
    public static string ENERGY_DROP = "ENERGY_DROP";
    /// <summary>
    /// The value keeps the name's spelling exactly; any literal compared with it must use the same
    /// letters.
    /// </summary>
    public static string PLAYER_COL_ENMEY = "PLAYER_COL_ENMEY";
    public static string PLAYER_COL_WEAPON = "PLAYER_COL_WEAPON";
    public static string PLAYER_COL_ENV = "PLAYER_COL_ENV";
    public static string PLAYER_DIED = "PLAYER_DIED";
    public static string PLAYER_EXIT = "PLAYER_EXIT";
    public static string PLAYER_DIED_ENDED = "PLAYER_DIED_ENDED";
    public static string PLAYER_JUMP = "PLAYER_JUMP";
    public static string PLAYER_RESPAWN_ENDED = "PLAYER_RESPAWN_ENDED";
    public static string PLAYER_KILL_END_LEVEL_ENEMY = "PLAYER_KILL_END_LEVEL_ENEMY";
    public static string PLAYER_STOP_INPUT = "PLAYER_STOP_INPUT";
    public static string PLAYER_START_INPUT = "PLAYER_START_INPUT";

    public static string PLAYER_LEVEL_ENTER_ENDED = "PLAYER_LEVEL_ENTER_ENDED";
    public static string PLAYER_LEVEL_EXIT_ENDED = "PLAYER_LEVEL_EXIT_ENDED";
    public static string PLAYER_LEVEL_ENTER = "PLAYER_LEVEL_ENTER";
    public static string PLAYER_LEVEL_EXIT = "PLAYER_LEVEL_EXIT";
    public static string ENERGY_WARNING = "ENERGY_WARNING";
    public static string REGISTER_CONTROLS = "REGISTER_CONTROLS";
    public static string SHOW_BOSS_COMIC = "SHOW_BOSS_COMIC";
    /// <summary>
    /// SHOW_BOSS_COMIC_ENDED and BOSS_COMIC_ENDED further down hold different strings and do not
    /// match each other.
    /// </summary>
    public static string SHOW_BOSS_COMIC_ENDED = "SHOW_BOSS_COMIC_ENDED";
    public static string PAUSE_GAME = "PAUSE_GAME";
    public static string PLAYER_RESTART_LEVEL = "PLAYER_RESTART_LEVEL";
    public static string PLAYER_RESTART_LEVEL_DIED = "PLAYER_RESTART_LEVEL_DIED";


    /// <summary>
    /// SHIELD_UPDATE and UPDATE_SHIELD further down are separate keys with different values and are
    /// not interchangeable.
    /// </summary>
    public static string SHIELD_UPDATE = "SHIELD_UPDATE";
    public static string SHIELD_IMPACT = "SHIELD_IMPACT";
    public static string UPDATE_ENERGY = "UPDATE_ENERGY";
    public static string UPDATE_PLAYER_LIVES = "UPDATE_PLAYER_LIVES";
    public static string BUBBLE_ACTION = "BUBBLE_ACTION";
    public static string BUBBLE_ENDED = "BUBBLE_ENDED";
    public static string BUBBLES_STARTS = "BUBBLES_STARTS";
    /// <summary>
    /// The blinds keys differ only by suffix, so OPEN_CLOSED_BLINDS and OPEN_CLOSED_DIED_BLINDS
    /// never match each other.
    /// </summary>
    public static string CLOSE_BLINDS = "CLOSE_BLINDS";
    public static string OPEN_CLOSED_BLINDS = "OPEN_CLOSED_BLINDS";
    public static string OPEN_CLOSED_DIED_BLINDS = "OPEN_CLOSED_DIED_BLINDS";
    public static string CLOSE_BLINDS_FAILED = "CLOSE_BLINDS_FAILED";
    public static string BLINDS_OPENED = "BLINDS_OPENED";
    public static string BLINDS_CLOSED = "BLINDS_CLOSED";
    public static string BLINDS_CLOSED_RESTART = "BLINDS_CLOSED_RESTART";
    public static string START_BLINDS_CLOSE = "START_BLINDS_CLOSE";
    public static string UPDATE_SHIELD = "UPDATE_SHIELD";
    //New levels
    public static string START_ANIMATION_END_LEVEL = "START_ANIMATION_END_LEVEL";
    public static string ANIM_END_LEVEL_ENDED = "ANIM_END_LEVEL_ENDED";
    /// <summary>
    /// ANIM_INIT_LEVEL_ENDED and START_ANIMATION_INIT_LEVEL use different word orders, so neither
    /// can be built from the other by swapping a prefix.
    /// </summary>
    public static string ANIM_INIT_LEVEL_ENDED = "ANIM_INIT_LEVEL_ENDED";
    public static string START_ANIMATION_INIT_LEVEL = "START_ANIMATION_INIT_LEVEL";
    public static string START_ANIMATION_RESPAWN = "START_ANIMATION_RESPAWN";
    public static string END_ANIMATION_RESPAWN = "END_ANIMATION_RESPAWN";
    public static string SHOW_LR = "SHOW_LR";
    public static string LR_ENDED = "LR_ENDED";
    public static string BOSS_COMIC_START = "BOSS_COMIC_START";
    public static string BOSS_COMIC_ENDED = "BOSS_COMIC_ENDED";
    public static string ENABLE_PAUSE_MENU = "ENABLE_PAUSE_MENU";
    public static string DISABLE_PAUSE_MENU = "DISABLE_PAUSE_MENU";


    public static string SCORE_UPDATED = "SCORE_UPDATED";
    /// <summary>
    /// The value carries an "SC_" prefix that the field name lacks, so a literal "RESET_MULTI" does
    /// not equal it.
    /// </summary>
    public static string RESET_MULTI = "SC_RESET_MULTI";
    /// <summary>
    /// The value is "SC_RESET_SCORE", not the field name.
    /// </summary>
    public static string RESET_SCORE = "SC_RESET_SCORE";
    /// <summary>
    /// The value is "SC_ADD_ENEMIES_COUNT", not the field name.
    /// </summary>
    public static string ADD_ENEMIES_COUNT = "SC_ADD_ENEMIES_COUNT";

    public static string FLOW_SPLASH_END = "FLOW_SPLASH_END";
    public static string FLOW_TO_MAIN_MENU = "FLOW_TO_MAIN_MENU";
    public static string FLOW_LEVEL_ENDED = "FLOW_LEVEL_ENDED";
    public static string FLOW_EXIT_SCREEN = "FLOW_EXIT_SCREEN";
    /// <summary>
    /// The value is "FLOW_LOAD_HELP", not the field name; a literal "FLOW_LOAD_CONTROLLER" will not
    /// match it.
    /// </summary>
    public static string FLOW_LOAD_CONTROLLER = "FLOW_LOAD_HELP";
    public static string FLOW_LOAD_LEVEL = "FLOW_LOAD_LEVEL";
    public static string FLOW_LOAD_WARP = "FLOW_LOAD_WARP";
    /// <summary>
    /// The trailing C makes this a different string from FLOW_LOAD_LEVEL.
    /// </summary>
    public static string FLOW_LOAD_LEVELC = "FLOW_LOAD_LEVELC";

    public static string FLOW_TO_ENDING = "FLOW_TO_ENDING";
    public static string FLOW_TO_CREDITS = "FLOW_TO_CREDITS";
    public static string FLOW_TO_VIDEO_PLAY = "FLOW_TO_VIDEO_PLAY";


    public static string LEVEL_ENDED = "LEVEL_ENDED";
    public static string ON_LEVEL_LOADED = "ON_LEVEL_LOADED";
    /// <summary>
    /// ON_LEVEL_LOADED and ON_LEVEL_HAS_LOADED are distinct strings.
    /// </summary>
    public static string ON_LEVEL_HAS_LOADED = "ON_LEVEL_HAS_LOADED";

    public static string PU_ADD_SHIELD = "PU_ADD_SHIELD";
    public static string PU_ADD_WEAPON = "PU_ADD_WEAPON";
    public static string PU_DATA_CUBE = "PU_DATA_CUBE";
    /// <summary>
    /// PU_DATA_CUBE and PU_DATA_CUBE_UPDATED are distinct strings.
    /// </summary>
    public static string PU_DATA_CUBE_UPDATED = "PU_DATA_CUBE_UPDATED";

    public static string EF_ADD_EFFECT = "EF_ADD_EFFECT";
    public static string START_SCROLL = "START_SCROLL";
    public static string START_TUTORIAL = "START_TUTORIAL";
    public static string STOP_SCROLL = "STOP_SCROLL";
    public static string JUMP_TO_RESPAWN = "JUMP_TO_RESPAWN";
    public static string NEW_RESPAWN_POS = "NEW_RESPAWN_POS";
    public static string RESPAWN_DIALOGUE_START = "RESPAWN_DIALOGUE_START";
    public static string PAUSE_ENDED = "PAUSE_ENDED";
    public static string PAUSE_INIT = "PAUSE_INIT";
    
    public static string CHANGE_TO_BOSS_MUSIC = "CHANGE_TO_BOSS_MUSIC";

    //BOSS 02
    public static string BOSS02_DIE = "BOSS02_DIE";
    /// <summary>
    /// These keys use the prefix "BOSS02_" with no underscore before the digits, while the next
    /// group uses "BOSS_03_", so code that builds keys from a prefix must follow each group's own
    /// form.
    /// </summary>
    public static string BOSS02_OPEN_BL = "BOSS02_OPEN_BL";
    public static string BOSS02_CLOSE_BL = "BOSS02_CLOSE_BL";
    public static string BOSS02_OPEN_BR = "BOSS02_OPEN_BR";
    public static string BOSS02_CLOSE_BR = "BOSS02_CLOSE_BR";
    public static string BOSS02_OPEN_TL = "BOSS02_OPEN_TL";
    public static string BOSS02_CLOSE_TL = "BOSS02_CLOSE_TL";
    public static string BOSS02_OPEN_TR = "BOSS02_OPEN_TR";
    public static string BOSS02_CLOSE_TR = "BOSS02_CLOSE_TR";
    public static string BOSS02_OPEN_TURRET = "BOSS02_OPEN_TURRET";
    public static string BOSS02_RESET_MATERIAL = "BOSS02_RESET_MATERIAL";
    public static string BOSS02_CLOSE_TURRET = "BOSS02_CLOSE_TURRET";
    //BOSS 03
    public static string BOSS_03_OPEN_CORE = "BOSS_03_OPEN_CORE";
    public static string BOSS_03_RESET_CANNONS = "BOSS_03_RESET_CANNONS";

    //BOSS 04
    public static string BOSS_04_OPEN_COREL = "BOSS_04_OPEN_COREL";
    public static string BOSS_04_CLOSE_COREL = "BOSS_04_CLOSE_COREL";
    public static string BOSS_04_OPEN_CORER = "BOSS_04_OPEN_CORER";
    public static string BOSS_04_CLOSE_CORER = "BOSS_04_CLOSE_CORER";



    //ACHIEVEMENTS CONST
    public static string ACH_FAN = "ACH_FAN";
    public static string ACH_MILLION = "ACH_MILLION";
    public static string ACH_CINEMATIC = "ACH_CINEMATIC";
    public static string ACH_CLEAN_ENERGY = "ACH_CLEAN_ENERGY";
    /// <summary>
    /// It is static and not readonly, so text joined with one separator and split after the value
    /// has been reassigned would no longer split the same way.
    /// </summary>
    public static string ACH_SEPARATOR = "#";

    // Level numbers and counts the achievements compare against.
    public const int ONE = 1;
    public const int TWO = 2;
    public const int THREE = 3;
    public const int FOUR = 4;
    public const int FIVE = 5;
    public const int SIX = 6;
    public const int SEVEN = 7;
    public const int EIGHT = 8;
    public const int NINE = 9;
    public const int TEN = 10;
    public const int ELEVEN = 11;
    public const int TWELVE = 12;
    public const int THIRTEEN = 13;
    /// <summary>
    /// 1000000 is far below int.MaxValue (2,147,483,647), so it fits in int with no overflow.
    /// </summary>
    public const int ONE_MIL = 1000000;


 
}
