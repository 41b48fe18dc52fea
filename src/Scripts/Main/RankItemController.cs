/*
 * Writes already formatted rank, nickname and score strings into three UI Text labels that must be
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankItemController : MonoBehaviour
{
    public Text rankText;
    public Text nicknameText;
    public Text scoreText;

    public void Initialize(string rank, string nickname, string score)
    {
        rankText.text = rank;
        nicknameText.text = nickname;
        scoreText.text = score;
    }
}
