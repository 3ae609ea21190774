using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;
using DevToDev;

/// <summary>
/// Идентификаторы типов оринтаций палитры цветов
/// </summary>
public enum TypeLightStep
{
    Universal = 3,
    Linear = 5
};

/// <summary>
/// Описание состояний уровня сложности
/// </summary>
public class DifficultsLevel
{
    public string id;
    public int levelEnter;
    public int diffEnter;
}

/// <summary>
/// Описание состояния локации
/// </summary>
public partial class LineGame : MonoBehaviour
{
    /// <summary>
    /// Идентификатор локации
    /// </summary>
    public int id;
    /// <summary>
    /// Параметр для проверки действующей линии игры - отнесен к меню SelectLevel
    /// </summary>
    public bool isSelectedLineGame;
    /// <summary>
    /// Последний действующий лвл
    /// </summary>
    public int maxLevel;
    /// <summary>
    /// Максимальный сохраненный уровень
    /// </summary>
    public int saveLevelMax;
    /// <summary>
    /// Сложности объектов в данной локации - сложность -
    /// </summary>
    public Dictionary<int, DifficultsLevel> dictDifficults;
    /// <summary>
    /// Массив групп цветов для заднего плана и объектов игры сверхне-определенному на основе контрольно-проверочной суммы
    ///  условия перехода к стречей группе цветов
    /// </summary>
    public int[] IndexesBGLineGame;

    /// <summary>
    /// Условие при котором задний фон изменяется
    /// </summary>
    public int stepLevelChangeBg;
    /// <summary>
    /// Условие при котором фон уровня изменяется
    /// </summary>
    public int stepLevelChangeColor;
    /// <summary>
    /// Группы цветов на общее колесо цветов
    /// </summary>
    public LineGameColors[] ColorsLineGame;
    /// <summary>
    /// Сохраненные уровни при которых будет автоматически созраняться игра
    /// </summary>
    public int[] saveLevels;
    /// <summary>
    /// Индекс следующего уровня для автоматического сохранения
    /// </summary>
    public int autoSaveLevelNextIdx;

    /// <summary>
    /// Фоновая музыка данной локации
    /// </summary>
    public AudioClip audioMusic;
    //- полы/стены
    public bool is_dynamic;
    public int type_id;
    public int type_speed;
    public int type_wallBlock;
    //- задний фон 
    public bool is_reload_bg;

    //- спрайт границы полов/стен
    public Sprite spriteBorder;
    public Color colorBorder;
    public Material materialBorder;
    /// <summary>
    /// Индекс блока цветовой палитры с которого будет брать цветовую палитру (<0 - текущий)
    /// </summary>
    public int changeLineIdx = -1;

    public bool is_fog;
    public Color fogColor;
    public FogMode fogMode;

    public bool is_color_corrections;

    /// <summary>
    /// Дефолтный цвет панельки с рекламой для данной локации  
    /// </summary>
    public Color colorADSPanel;

    public Color clrWallPol;

    // hero
    /// <summary>
    /// Типы палитры цветов для данной локации
    /// </summary>
    public LineGameSprites[] SpritesHeroByColor;
    /// <summary>
    /// Типы палитры цветов для данной локации
    /// </summary>
    public LineGameSprites[] SpritesHeroBySkin;

    /// <summary>
    /// Порталы, которые позволяют перейти к следующим локациям
    /// </summary>
    public Dictionary<int, LineGamePortal> listPortal;
    /// <summary>
    /// Есть ли обучение при зоезде в локации
    /// </summary>
    public bool is_have_training = true;

    /// <summary>
    /// Уровни автосохранений
    /// </summary>
    public void autoSaveLevelsGeneration()
    {
        // There are always 30 slots. The first 15 hold 5, 10, …, 75 and the next 15 hold 10 * (i -
        // 9), that is 60, 70, …, 200.
        if (this.autoSaveLevels == null || this.autoSaveLevels.Length < 30)
        {
            this.autoSaveLevels = new int[30];
        }

        // как минимум 15 уровней
        for (int i = 0; i < 15; i++)
        {
            this.autoSaveLevels[i] = 5 * (i + 1);
        }
        for (int i = 15; i < 30; i++)
        {
            this.autoSaveLevels[i] = 10 * (i - 9);
        }

        // Each level already in saveLevels is removed by shifting the tail one place left and
        // writing 0 into the last slot, so the list shrinks from the end.
        for (int i = 0; i < this.saveLevels.Length; i++)
        {
            for (int j = 0; j < this.autoSaveLevels.Length; j++)
            {
                if (this.saveLevels[i] == this.autoSaveLevels[j])
                {
                    for (int q = j; q < this.autoSaveLevels.Length - 1; q++)
                    {
                        this.autoSaveLevels[q] = this.autoSaveLevels[q + 1];
                    }
                    this.autoSaveLevels[this.autoSaveLevels.Length - 1] = 0;
                }
            }
        }

        // The next autosave index is the first entry above maxLevel. If no entry is above it, the
        // previous index is kept.
        for (int i = 0; i < this.autoSaveLevels.Length; i++)
        {
            if (this.autoSaveLevels[i] > this.maxLevel)
            {
                this.autoSaveLevelNextIdx = i;
                break;
            }
        }
    }
}

/// <summary>
/// Описание состояния портала
/// </summary>
public partial class LineGamePortal
{
    /// <summary>
    /// A portal world covers newCount levels starting at newLevel of location newLine. The way back
    /// lands on backLevel of backLine.
    /// </summary>
    public int newLine;
    public int newLevel;
    public int newDiffLevel;
    public int newCount;
    public int backLine;
    public int backLevel;
}
