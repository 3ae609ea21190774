using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays the bonus mini-games: a stretch without walls full of coloured coins (bonus balls) to collect.
/// </summary>
public class BonusLevelsController : MonoBehaviour
{
    public ObjectPool ObjPoolBonus;
    public int countColumns = 10;
    public int countLines = 5;
    public float stepX = 2f;
    public float stepY = 1.5f;

    List<GameObject> listBonus;
    GameController gc;

    void Awake()
    {
        gc = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        ObjPoolBonus = GetComponent<ObjectPool>();
        listBonus = new List<GameObject>();
    }

    /// <summary>
    /// Lays a bonus mini-game from start_x and returns the width it takes. Shine fills every line of
    /// every column with balls; Fire puts one ball per column on a random line.
    /// </summary>
    public float preInitLevel(TypeBonusLevel type, float start_x)
    {
        GameObject prefab = ObjPoolBonus.startupPools[0].prefab;
        for (int col = 0; col < countColumns; col++)
        {
            int line = Random.Range(0, countLines);
            for (int i = 0; i < countLines; i++)
            {
                if (type == TypeBonusLevel.Shine || i == line)
                {
                    Vector3 pos = new Vector3(start_x + stepX * (col + 0.5f), (i - (countLines - 1) / 2f) * stepY, 0f);
                    GameObject go = ObjPoolBonus.Spawn(prefab, pos);
                    go.GetComponent<ScoreColorBonusJump>().Init(1, gc.colors, type == TypeBonusLevel.Fire);
                    listBonus.Add(go);
                }
            }
        }
        return countColumns * stepX;
    }

    public void clearBonusLevel()
    {
        foreach (GameObject go in listBonus)
        {
            ObjPoolBonus.Recycle(go);
        }
        listBonus.Clear();
    }
}
