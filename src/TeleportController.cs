using UnityEngine;

/// <summary>
/// One end of a teleport pair. An entry of the hero's colour sends the hero to trTeleportTarget, the
/// exit; an entry of another colour ends the run. The exit is harmless.
/// </summary>
public class TeleportController : MonoBehaviour
{
    public Transform trTeleportTarget;
    /// <summary>
    /// The index into GameController.colors (or the data value itself when it is outside the slots).
    /// </summary>
    public int type_color;
    public bool isEntry;

    GameController gc;

    void Awake()
    {
        gc = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
    }

    /// <summary>
    /// data_color is a slot of the level's wall colours. target_pos is only where the exit was laid:
    /// the exit may move, so the caller links the exit itself through trTeleportTarget.
    /// </summary>
    public void Init(int[] work_colors, int data_color, Vector3 target_pos, bool is_entry)
    {
        isEntry = is_entry;
        type_color = data_color < work_colors.Length ? work_colors[data_color] : data_color;
        if (type_color < gc.colors.Length)
        {
            foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>())
            {
                sr.color = gc.colors[type_color];
            }
        }
    }

    /// <summary>
    /// Moves like a wall block, through the WallBlockMove on the teleport.
    /// </summary>
    public void InitModeMove(ModeMove mode, float speed, float min_x, float max_x, float min_y, float max_y)
    {
        WallBlockMove wbm = GetComponent<WallBlockMove>();
        wbm.InitModeMove(mode, speed, min_x, max_x, min_y, max_y);
        wbm.enabled = mode != ModeMove.None;
    }
}
