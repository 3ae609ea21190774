/*
 * Holds the game's UI text for two languages as key-to-string dictionaries and returns the string
 * for the active language. Awake first creates one empty dictionary in each slot of langs, then
 * FillLangs loads the built-in English and Russian entries into them. addKeyLang can add more
 * entries afterwards. getByKey reads from the slot chosen by currentLanguage and upper-cases the
 * result by default. Both reading and adding need Awake to have run first, because the array slots
 * are null until then.
 */
using System.Collections.Generic;
using UnityEngine;

public class LangManager : MonoBehaviour {

    public string[] arLang;

    /// <summary>
    /// Picks which slot of langs getByKey reads. It starts as Russian, so lookups return the
    /// Russian table until this is changed. A change applies from the next getByKey call onward.
    /// </summary>
    public LangType currentLanguage = LangType.ru;

    /// <summary>
    /// Two slots, one per language, indexed by casting a LangType value to int, as FillLangs,
    /// addKeyLang and getByKey all do. The elements are null until Awake fills them. Each
    /// dictionary rejects a second Add of the same key.
    /// </summary>
    public Dictionary<string, string>[] langs = new Dictionary<string, string>[2];

    /// <summary>
    /// Unity calls Awake before any Start. The dictionaries have to exist before FillLangs runs,
    /// because FillLangs calls Add on them directly.
    /// </summary>
    void Awake()
    {
        for(int i = 0; i < langs.Length; i++)
        {
            langs[i] = new Dictionary<string, string>();
        }
        FillLangs();
    }

    /// <summary>
    /// Loads every built-in string. Each key must be added only once per language: Dictionary.Add
    /// throws ArgumentException on a repeated key, which would stop Awake partway and leave all
    /// later entries missing. A key present in only one language makes getByKey throw
    /// KeyNotFoundException whenever the other language is current.
    /// </summary>
    void FillLangs()
    {
        // Takes the English slot once, so the Add calls that follow go straight into it.
        Dictionary<string, string> langEN = langs[(int)LangType.en];
        langEN.Add("loading", "Loading");

        // Buttons
        langEN.Add("share", "Share");
        // Keys ending in _r1 and _r2 split one label into two parts, for example "Baby" and "Mode"
        // for babymode. Both parts of a pair have to exist in every language.
        langEN.Add("babymode_r1", "Baby");
        langEN.Add("babymode_r2", "Mode");
        langEN.Add("multiplayer", "Multiplayer");
		langEN.Add("multiplayer_r1", "Multi");
		langEN.Add("multiplayer_r2", "Player");
        langEN.Add("singleplayer_r1", "Single");
        langEN.Add("singleplayer_r2", "Player");
        langEN.Add("dailychallenge_r1", "Daily");
        langEN.Add("dailychallenge_r2", "Challenge");
        langEN.Add("settings", "Settings");
        langEN.Add("music", "Music");
        langEN.Add("sound", "Sound");
		langEN.Add("on", "On");
		langEN.Add("off", "Off");
		langEN.Add("sign_in", "Sign In");
		langEN.Add("sign_out", "Sign Out");
		langEN.Add("rate_us", "Rate Us");
        langEN.Add("restore_buy", "Restore  Purchases");
        langEN.Add("restore_purchases", "Successful: restore  purchases");
        langEN.Add("achievements", "Achievements");
        langEN.Add("rank", "Rank");
        langEN.Add("best_score", "Best Score");
        langEN.Add("cur_score", "Last Score");
        langEN.Add("back", "Back");
        langEN.Add("day", "Day");
        langEN.Add("coins", "Coins");
        langEN.Add("currency", "RUB");
        langEN.Add("shop_unlock_all", "Unlock all");
        langEN.Add("menu_last_level", "Last Level");
        langEN.Add("menu_hi_level", "High Level");
        langEN.Add("menu_count_game", "Total Games");
        langEN.Add("continue", "Continue");
        langEN.Add("by_score", "By Score");
        langEN.Add("by_ads", "Show Ads");
        langEN.Add("free", "Free");
        langEN.Add("free_skin", "Gift");
        langEN.Add("start", "Start");
        langEN.Add("training", "Practice");
        langEN.Add("everyday_bonus", "Daily Bonus");
        langEN.Add("skins", "Heroes");
        langEN.Add("locations", "Worlds");
        langEN.Add("boosters", "Boosters");
        langEN.Add("shop", "Shop");
        langEN.Add("friends", "Friends");
        langEN.Add("friends_invite", "Invite Friends");
        langEN.Add("friends_share", "Share");
        langEN.Add("events", "Events");
        langEN.Add("score", "Score");
        langEN.Add("hiscore", "Highscore");
        langEN.Add("norvora", "Norvora");
        langEN.Add("facebook", "Facebook");
        langEN.Add("facebook_title", "Norvora - Color Jump");
        langEN.Add("facebook_req_msg", "You Really should try this game!");
        langEN.Add("facebook_share_link", "This game is awesome!");
        langEN.Add("daily_challenge", "Daily Challenge");
        langEN.Add("tap", "Tap");
        langEN.Add("change", "Change");
        langEN.Add("change_skin", "Change Hero");
        langEN.Add("change_location", "Change World");
        langEN.Add("have_location", "This world already unlocked");
        langEN.Add("buy", "Buy");
        langEN.Add("buyed", "Purchased");
        langEN.Add("cool_color", "Cool!\u00A0Now\u00A0look\u00A0at\u00A0you\u00A0color!");

        langEN.Add("mp_start", "Start");
        langEN.Add("mp_new", "New");
        langEN.Add("mp_game", "Game");
        langEN.Add("mp_rematch", "Rematch");
        langEN.Add("result", "Result");
        langEN.Add("your_result", "Your Result");
        langEN.Add("you_win", "You Win!");
        langEN.Add("you_lose", "You Lose!");
        langEN.Add("mp_close_game", "Close");
        langEN.Add("mp_wins", "Wins");
        langEN.Add("mp_loosers", "Loosers");
        langEN.Add("mp_play", "Play");
        langEN.Add("mp_my_last_game", "My Last Game");
		langEN.Add("no_internet", "No Internet Connection");
        // Only "You" and "unlocked" are joined by a non-breaking space, so a wrap can only happen
        // after "unlocked".
        langEN.Add("autosave", "You\u00A0unlocked a level");
        langEN.Add("gameover_autosave", "Next checkpoint is level");

        // These values end with a colon and a space, so a value appended to them reads naturally.
        // For example, "You WIN Coins: " followed by 50 gives "You WIN Coins: 50".
        langEN.Add("roulette_money_win", "You WIN Coins: ");
        langEN.Add("roulette_booster_win", "You WIN Booster: ");
        langEN.Add("roulette_skin_win", "You WIN Hero: ");
        langEN.Add("gift", "Gift");

        // \n forces a line break, so "Save" and "Level" always render on separate lines.
        langEN.Add("save_level", "Save\nLevel");
        langEN.Add("retry_level", "Restart\nlevel");

        langEN.Add("score_coins", "Coins");
        langEN.Add("score_levels", "Levels");
        langEN.Add("score_blocks", "Obstacles");
        langEN.Add("score_color_balls", "Color balls");
        langEN.Add("score_one_color", "One\u00A0color combo");
        langEN.Add("score_10_level", "x10 Levels");

        langEN.Add("apply_booster", "Booster used: ");
        langEN.Add("everyday_win_bonus", "Daily Bonus.\u00A0You\u00A0WIN\u00A0Coins:\u00A0");
        langEN.Add("everyhour_win_bonus", "3-Hour\u00A0Bonus.\u00A0You\u00A0WIN\u00A0Coins:\u00A0");
        langEN.Add("cheat_money", "Hey, Cheater! You get coins: ");

        langEN.Add("available_booster", "Now\u00A0available\u00A0for\u00A0buying\u00A0booster:");
        langEN.Add("available_skin", "Now\u00A0available\u00A0for\u00A0buying\u00A0hero:");

        // "not yet available" is joined by non-breaking spaces. "You need:" uses ordinary spaces,
        // so a wrap can fall there.
        langEN.Add("not_available_skin", "This\u00A0skin\u00A0is\u00A0not\u00A0yet\u00A0available.\u00A0You need:");
        langEN.Add("not_available_booster", "This\u00A0booster\u00A0is\u00A0not\u00A0yet\u00A0available. You need:");

        // Each _before/_after pair wraps a value in Unity rich-text color tags. _before opens two
        // nested color tags and _after closes both, so the two must be used together with the
        // value between them. For example, before + 15 + after shows "Go to 15 level" with 15 in
        // the inner color. getByKey's default upper-casing would also turn the tag name into
        // COLOR.
        langEN.Add("msg_available_level_before", "<color=\"#FFB555FF\">Go to <color=\"#FC5E57FF\">");
        langEN.Add("msg_available_level_after", "</color> level</color>");
        langEN.Add("msg_available_hiscore_before", "<color=\"#FFB555FF\">Get <color=\"#FC5E57FF\">");
        langEN.Add("msg_available_hiscore_after", "</color> points</color>");
        langEN.Add("msg_available_sumscore_before", "<color=\"#FFB555FF\">Get <color=\"#FC5E57FF\">");
        langEN.Add("msg_available_sumscore_after", "</color> points in total</color>");

        // These are already upper case, so the upper-casing in getByKey leaves them unchanged. The
        // doubled spaces and \n breaks are part of the displayed text.
        langEN.Add("msg_training_lava", "DON 'T  TOUCH  LAVA !");
        langEN.Add("msg_training_color", "CHANGE  YOUR  COLOR !");
        langEN.Add("msg_training_block", "GO  OVER WALLS  OF  YOUR  COLOR !");
        langEN.Add("msg_training_teleport", "RUN THROUGH TELEPORT\nOF YOUR  COLOR !");
        langEN.Add("msg_training_booster", "CONGRATULATION  !\nYOU  HAVE  ONE  NEW  BOOSTER!\nLET'S  TRY  IT!");
        langEN.Add("msg_training_bonus", "AND  DON 'T  FORGET  TO  COLLECT  COINS !");

        // Ends with a non-breaking space so an appended world name stays on the same line as the
        // colon.
        langEN.Add("msg_buy_line_game", "Congratulation!\u00A0You\u00A0have unlocked new\u00A0World:\u00A0");
        langEN.Add("msg_change_world", "CONGRATULATION !\nNOW  YOU  CAN  CHECK  OUT\nNEW  WORLD");
        langEN.Add("msg_help_line", "YOU  CAN  ALWAYS  CHANGE  THE  WORLD  IN  MENU");

        ///  Daily chellenge
        langEN.Add("dc_round", " Round");
        // The trailing digit pairs each before key with its after key. A value placed between the
        // two keys with the same digit forms the sentence. For example, digit 2 with 12 gives
        // "Complete 12 levels". The before text ends with a space and the after text starts with
        // one, so the value is spaced on both sides.
        langEN.Add("dc_type_mission_before_0", "Collect ");
        langEN.Add("dc_type_mission_after_0", " points");
        langEN.Add("dc_type_mission_before_1", "Collect ");
        langEN.Add("dc_type_mission_after_1", " points in a day");
        langEN.Add("dc_type_mission_before_2", "Complete ");
        langEN.Add("dc_type_mission_after_2", " levels");
        langEN.Add("dc_type_mission_before_3", "Complete with one color ");
        langEN.Add("dc_type_mission_after_3", " levels");
        langEN.Add("dc_type_mission_before_4", "Hit the TOP ");
        langEN.Add("dc_type_mission_after_4", " with your score");

        // Same pattern: "Start from " + 5 + " level" gives "Start from 5 level".
        langEN.Add("dc_start_level_before", "Start from ");
        langEN.Add("dc_start_level_after", " level");

        // Four reward labels, told apart only by the trailing digit 0 to 3.
        langEN.Add("dc_type_win_0", "Win Coins");
        langEN.Add("dc_type_win_1", "Win Booster");
        langEN.Add("dc_type_win_2", "Win Hero");
        langEN.Add("dc_type_win_3", "Win World");

        // \n splits these over two and three lines.
        langEN.Add("dc_complete", "Challenge\nComplete");
        langEN.Add("dc_complete_not", "Challenge\nNot\nComplete");

        // Two trailing spaces separate the label from the number placed after it.
        langEN.Add("dc_text_score", "Score:  ");
        langEN.Add("dc_text_levels", "Levels:  ");

		langEN.Add("no_auth", "Not logged to Google Play Service");
		langEN.Add("shareDefault", "Follow\u00A0Norvora!\u00A0Make NORVORA\u00A0run as far\u00A0as\u00A0you\u00A0can!");

        ///  Notifications
        langEN.Add("notify_24hour", "Help Norvora, get a gift!");
        langEN.Add("notify_4hour", "Take the prize from Norvora!");

        // ru
        Dictionary<string, string> langRU = langs[(int)LangType.ru];

        // Loading text, read like any other key through getByKey.
        langRU.Add("loading", "Загрузка");

        // Buttons
        langRU.Add("share", "Поделиться");
        // The Russian two-part labels mirror the English _r1/_r2 keys.
        langRU.Add("babymode_r1", "Детский");
        langRU.Add("babymode_r2", "Режим");
        langRU.Add("singleplayer_r1", "Одиночная");
        langRU.Add("singleplayer_r2", "Игра");
        langRU.Add("multiplayer", "Сетевая игра");
        langRU.Add("multiplayer_r1", "Сетевая");
		langRU.Add("multiplayer_r2", "Игра");
        langRU.Add("dailychallenge_r1", "Дневной");
        langRU.Add("dailychallenge_r2", "Челендж");
        langRU.Add("settings", "Настройки");
        langRU.Add("music", "Музыка");
        langRU.Add("sound", "Звуки");
		langRU.Add("on", "Вкл");
		langRU.Add("off", "Выкл");
		langRU.Add("sign_in", "Войти");
		langRU.Add("sign_out", "Выйти");
		langRU.Add("rate_us", "Оцените нас");
        langRU.Add("restore_buy", "Возврат  покупок");
        langRU.Add("restore_purchases", "Вы успешно возвратили покупки");
        langRU.Add("achievements", "Достижения");
        langRU.Add("rank", "Рейтинг");
        langRU.Add("best_score", "Рекорд очков");
        langRU.Add("cur_score", "Последние очки");
        langRU.Add("back", "Назад");
        langRU.Add("day", "День");
        // The dictionary returns this text exactly as stored, apart from the upper-casing getByKey
        // applies by default.
        langRU.Add("coins", "монет");
        langRU.Add("currency", "РУБ");
        langRU.Add("shop_unlock_all", "Открыть все");
        langRU.Add("menu_last_level", "Последний");
        langRU.Add("menu_hi_level", "Рекорд");
        langRU.Add("menu_count_game", "Кол-во игр");
        langRU.Add("continue", "Продолжить");
        langRU.Add("by_score", "За монеты");
        langRU.Add("by_ads", "За просмотр");
        langRU.Add("free", "Бесплатно");
        langRU.Add("free_skin", "Подарок");
        langRU.Add("start", "Старт");
        langRU.Add("training", "Тренировка");
        langRU.Add("everyday_bonus", "Дневной бонус");
        langRU.Add("skins", "Герои");
        langRU.Add("locations", "Миры");
        langRU.Add("boosters", "Бустеры");
        langRU.Add("shop", "Магазин");
        langRU.Add("friends", "Друзья");
        langRU.Add("friends_invite", "Пригласить друзей");
        langRU.Add("friends_share", "Поделиться");
        langRU.Add("events", "События");
        langRU.Add("score", "Очки");
        langRU.Add("hiscore", "Рекорд");
        langRU.Add("norvora", "Norvora");
        langRU.Add("facebook", "Facebook");
        langRU.Add("facebook_title", "Norvora - Color Jump");
        langRU.Add("facebook_req_msg", "Ты реально должен попробовать эту игру!");
        langRU.Add("facebook_share_link", "Эта игра реально крутая!");
        langRU.Add("daily_challenge", "Дневной челендж");
        langRU.Add("tap", "Tap");
        langRU.Add("change", "Сменить");
        langRU.Add("change_skin", "Сменить Героя");
        langRU.Add("change_location", "Сменить мир");
        langRU.Add("have_location", "Этот мир уже открыт");
        langRU.Add("buy", "Купить");
        langRU.Add("buyed", "Куплено");
        // Unlike the English entry, this uses ordinary spaces, so the Russian sentence may wrap
        // between any two words.
        langRU.Add("cool_color", "Класс! Теперь следи за своим цветом!");

        langRU.Add("mp_start", "Начать");
        langRU.Add("mp_new", "Новую");
        langRU.Add("mp_game", "Игру");
        langRU.Add("mp_rematch", "Еще раз");
        langRU.Add("result", "Результат");
        langRU.Add("your_result", "Ваш Результат");
        langRU.Add("you_win", "Вы выйграли!");
        langRU.Add("you_lose", "Вы проиграли!");
        langRU.Add("mp_close_game", "Закрыть");
        langRU.Add("mp_wins", "Выйграно");
        langRU.Add("mp_loosers", "Проиграно");
        langRU.Add("mp_play", "Играть");
        langRU.Add("mp_my_last_game", "Моя Последняя игра");
		langRU.Add("no_internet", "Нет интернет соединения");
        // Uses ordinary spaces throughout, so it wraps freely.
        langRU.Add("autosave", "Вы открыли уровень");
        langRU.Add("gameover_autosave", "Следующий Чекпоинт это уровень");

        // Like the English versions, these end with a colon and a space, ready for an appended
        // value.
        langRU.Add("roulette_money_win", "Вы выйграли монеты: ");
        langRU.Add("roulette_booster_win", "Вы выйграли бустер: ");
        langRU.Add("roulette_skin_win", "Вы выйграли героя: ");
        langRU.Add("gift", "Подарок");

        // \n gives the same two-line layout as the English label.
        langRU.Add("save_level", "Сохранить\nуровень");
        langRU.Add("retry_level", "Рестарт\nуровня");

        langRU.Add("score_coins", "Монеты");
        langRU.Add("score_levels", "Уровни");
        langRU.Add("score_blocks", "Препятствия");
        langRU.Add("score_color_balls", "Цветные шары");
        langRU.Add("score_one_color", "Комбо одного цвета");
        langRU.Add("score_10_level", "x10 уровней");

        langRU.Add("apply_booster", "Применен бустер: ");
        // Appended coin amounts follow the trailing space. There is no non-breaking space here, so
        // the number can wrap onto its own line.
        langRU.Add("everyday_win_bonus", "Ежедневный бонус. Вы выйграли монеты: ");
        langRU.Add("everyhour_win_bonus", "Бонус каждые 3 часа. Вы выйграли монеты: ");
        langRU.Add("cheat_money", "Ага-а, Читер! Вы получаете монеты: ");

        langRU.Add("available_booster", "Теперь доступен для покупки бустер:");
        langRU.Add("available_skin", "Теперь доступен для покупки герой:");

        langRU.Add("not_available_skin", "Этот герой пока не доступен. Требуется:");
        langRU.Add("not_available_booster", "Этот бустер пока не доступен. Требуется:");

        // Same tag structure as the English pairs: _before opens two color tags and _after closes
        // both, with the value placed between them.
        langRU.Add("msg_available_level_before", "<color=\"#FFB555FF\">Дойдите до <color=\"#FC5E57FF\">");
        langRU.Add("msg_available_level_after", "</color> уровня</color>");
        langRU.Add("msg_available_hiscore_before", "<color=\"#FFB555FF\">Наберите <color=\"#FC5E57FF\">");
        langRU.Add("msg_available_hiscore_after", "</color> очков</color>");
        langRU.Add("msg_available_sumscore_before", "<color=\"#FFB555FF\">Наберите <color=\"#FC5E57FF\">");
        langRU.Add("msg_available_sumscore_after", "</color> суммарных очков</color>");

        // Already upper case with doubled spaces, matching the English training messages.
        langRU.Add("msg_training_lava", "НЕ  ТРОГАЙ  ЛАВУ !");
        langRU.Add("msg_training_color", "МЕНЯЙ  СВОЙ  ЦВЕТ !");
        langRU.Add("msg_training_block", "ПРОХОДИ  ЧЕРЕЗ  БЛОКИ  ТВОЕГО  ЦВЕТА !");
        langRU.Add("msg_training_teleport", "ПРОХОДИ  ЧЕРЕЗ  ТЕЛЕПОРТ\nТВОЕГО  ЦВЕТА !");
        langRU.Add("msg_training_booster", "ПОЗДРАВЛЯЕМ  !\nВЫ  ПОЛУЧИЛИ  ОДИН  НОВЫЙ  БУСТЕР  ПОПРОБУЙ  !");
        langRU.Add("msg_training_bonus", "И  НЕ  ЗАБЫВАЙ  СОБИРАТЬ  МОНЕТЫ !");

        // Ends with a colon and a space for an appended world name.
        langRU.Add("msg_buy_line_game", "Поздравляем! Вы открыли новый мир: ");
        langRU.Add("msg_change_world", "ПОЗДРАВЛЯЕМ !\nТЕПЕРЬ ТЫ МОЖЕШЬ\nПОПРОБОВАТЬ НОВЫЙ МИР");
        langRU.Add("msg_help_line", "ВЫ  ВСЕГДА  МОЖЕТЕ  ПОМЕНЯТЬ  МИР  В  МЕНЮ");


        ///  Daily chellenge
        langRU.Add("dc_round", " этап");
        // Same digit-matched before/after pairs as the English mission texts. The spaces at the
        // joins are kept so the inserted value is separated on both sides.
        langRU.Add("dc_type_mission_before_0", "Набери ");
        langRU.Add("dc_type_mission_after_0", " очков");
        langRU.Add("dc_type_mission_before_1", "Набери суммарно ");
        langRU.Add("dc_type_mission_after_1", " очков в день");
        langRU.Add("dc_type_mission_before_2", "Пройдите ");
        langRU.Add("dc_type_mission_after_2", " уровней");
        langRU.Add("dc_type_mission_before_3", "Пройдите одним цветом ");
        langRU.Add("dc_type_mission_after_3", " уровней");
        langRU.Add("dc_type_mission_before_4", "Будь в ТОП ");
        langRU.Add("dc_type_mission_after_4", " по очкам");

        langRU.Add("dc_start_level_before", "Старт с ");
        langRU.Add("dc_start_level_after", " уровня");

        // Four reward labels selected by the trailing digit, as in English.
        langRU.Add("dc_type_win_0", "Выигрыш Монеты");
        langRU.Add("dc_type_win_1", "Выигрыш Бустер");
        langRU.Add("dc_type_win_2", "Выигрыш Герой");
        langRU.Add("dc_type_win_3", "Выигрыш Игра");

        langRU.Add("dc_complete", "Челендж\nВыполнен");
        langRU.Add("dc_complete_not", "Челендж\nНе\nВыполнен");

        // Two trailing spaces before the number that follows.
        langRU.Add("dc_text_score", "Очков:  ");
        langRU.Add("dc_text_levels", "Уровней:  ");

        //  Notifications
        langRU.Add("notify_24hour", "Помоги Norvora, получи подарок!");
        langRU.Add("notify_4hour", "Забери приз от Norvora!");

		langRU.Add("no_auth", "Вы не вошли в Google Play Service");
		langRU.Add("shareDefault", "Следуй за Norvora! Проведи NORVORA так далеко, как только сможешь!");
    }

    /// <summary>
    /// Adds one string to a language after the built-in ones. Only the exact string "ru" selects
    /// Russian; anything else, including "RU", null or another code, goes to English. Adding a key
    /// that already exists in that language throws ArgumentException, so this cannot replace a
    /// built-in string. Calling it before Awake fails because the slot is still null.
    /// </summary>
    public void addKeyLang(string slang, string key, string value)
    {
        int idlang = (int)LangType.en;
        if (slang == "ru")
            idlang = (int)LangType.ru;
        Dictionary<string, string> lang = langs[idlang];
        lang.Add(key, value);
    }

    /// <summary>
    /// Looks the key up in the dictionary for currentLanguage. By default it returns the text
    /// upper-cased under the current culture, e.g. "back" in English gives "BACK". Pass false to
    /// get the stored text unchanged. An unknown key throws KeyNotFoundException instead of falling
    /// back to the other language, and a null key throws ArgumentNullException.
    /// </summary>
    public string getByKey(string key, bool with_upper = true)
    {
        if (with_upper)
            return langs[(int)currentLanguage][key].ToUpper();
        else
            return langs[(int)currentLanguage][key];
    }

}
