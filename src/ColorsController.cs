using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A colour ball set: columns of balls, children "Ball_&lt;column&gt;_&lt;row&gt;" (from 1), each a sprite
/// with a trigger collider. The hero takes the colour of the ball it runs through.
/// </summary>
public class ColorsController : MonoBehaviour
{
    /// <summary>
    /// The game colours (indices into GameController.colors) of the ball's local colours 0, 1, ...
    /// </summary>
    public int[] type_colors;
    /// <summary>
    /// The first workColorsCount entries of type_colors are the target colours that the walls after
    /// the ball are made of.
    /// </summary>
    public int workColorsCount;

    NorvoraObjectColorBall objBall;
    Dictionary<Transform, int> ballColors;
    GameController gc;

    void Awake()
    {
        gc = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        ballColors = new Dictionary<Transform, int>();
    }

    public void InitTypeBalls(NorvoraObjectColorBall ob)
    {
        objBall = ob;
    }

    /// <summary>
    /// Draws the ball's colours from the current palette and paints every ball; each char of a
    /// column is the local colour digit of one ball.
    /// </summary>
    public void ColorInit()
    {
        type_colors = gc.sortRandomColor(objBall.colors);
        workColorsCount = objBall.target_colors;
        ballColors.Clear();
        for (int col = 0; col < objBall.colors_by_column.Length; col++)
        {
            string chars = objBall.colors_by_column[col] ?? string.Empty;
            for (int row = 0; row < chars.Length; row++)
            {
                Transform ball = transform.Find("Ball_" + (col + 1) + "_" + (row + 1));
                int type_color = type_colors[chars[row] - '0'];
                ballColors[ball] = type_color;
                ball.GetComponent<SpriteRenderer>().color = gc.colors[type_color];
            }
        }
    }

    /// <summary>
    /// The game colour of one ball of this set, or -1 for any other child.
    /// </summary>
    public int getTypeColor(Transform ball)
    {
        int type_color;
        return ballColors.TryGetValue(ball, out type_color) ? type_color : -1;
    }
}
