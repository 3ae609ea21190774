using UnityEngine;

// Opens the game's store page so the player can rate it.
public class AppRating : MonoBehaviour
{
    public void Open()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
}
