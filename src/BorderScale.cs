using UnityEngine;

/// <summary>
/// One piece of floor and ceiling: children "Top" and "Bottom", each a sprite with a box collider.
/// </summary>
public class BorderScale : MonoBehaviour
{
    /// <summary>
    /// Stretches both parts over length around the piece's centre. A part that is off leaves the way
    /// open: no bottom under a tesla is the lava gap.
    /// </summary>
    public void setSize(float length, bool is_top, bool is_bottom)
    {
        setPart(transform.Find("Top"), length, is_top);
        setPart(transform.Find("Bottom"), length, is_bottom);
    }

    void setPart(Transform part, float length, bool is_on)
    {
        part.gameObject.SetActive(is_on);
        BoxCollider2D bc = part.GetComponent<BoxCollider2D>();
        bc.size = new Vector2(length, bc.size.y);
        SpriteRenderer sr = part.GetComponent<SpriteRenderer>();
        sr.size = new Vector2(length, sr.size.y);
    }

    public void setSprite(Sprite spr, Color clr, Material mtl)
    {
        foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>(true))
        {
            sr.sprite = spr;
            sr.color = clr;
            sr.material = mtl;
        }
    }
}
