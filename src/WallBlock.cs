using UnityEngine;

/// <summary>
/// One coloured block of a wall (a child of its WallController, tagged "Wall", with a BoxCollider2D).
/// The hero passes through a block of its own colour; GameController.setTypeBlocks makes those
/// colliders triggers.
/// </summary>
public class WallBlock : MonoBehaviour
{
    /// <summary>
    /// The wall's colour slot from the level data. 9 is neutral and always passable; any other value
    /// outside the slots is a plain block in the floor colour.
    /// </summary>
    public int type_wall;
    /// <summary>
    /// The index into GameController.colors, or type_wall itself for a value outside the slots.
    /// </summary>
    public int type_color;

    public void Init()
    {
        WallController wc = GetComponentInParent<WallController>();
        Color clr = type_wall == 9 ? Color.white : wc.colorPol;
        type_color = type_wall;
        if (type_wall < wc.typeColors.Length)
        {
            type_color = wc.typeColors[type_wall];
            clr = wc.colors[type_wall];
        }
        GetComponent<SpriteRenderer>().color = clr;
    }
}
