using UnityEngine;

/// <summary>
/// Game-wide state the scripts share through Instance: Jet is true while the player is out of robot
/// form, CurrentLevel is the level being played. The scene sets both; Awake makes this the Instance.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public bool Jet;
    public int CurrentLevel;

    void Awake()
    {
        Instance = this;
    }
}
