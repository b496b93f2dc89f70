using UnityEngine;

public class GameManager : MonoBehaviour
{
    // Number of cleared stages; StageSelect unlocks entries 0 to stageScore.
    public static int stageScore;
}
