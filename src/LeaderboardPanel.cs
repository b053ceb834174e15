/*
 * Switches a panel between a pause view and a round-results view, where the results view compares
 * the current player's score with every leaderboard entry to fill the score, best-score and
 * greeting labels.
 */
using UnityEngine;

public class LeaderboardPanel : MonoBehaviour
{
    public GameObject roundResultsGroup;
    public GameObject pauseGroup;
    public UILabel scoreValueLabel;
    public UILabel bestScoreValueLabel;
    public UILabel greatingLabel;

    public void ShowWithPause()
    {
        this.gameObject.SetActive(true);
        roundResultsGroup.SetActive(false);
        pauseGroup.SetActive(true);
    }
    public void ShowWithResults(Player current_player,Leaderboard lb)
    {
        this.gameObject.SetActive(true);
        roundResultsGroup.SetActive(true);
        pauseGroup.SetActive(false);
        if (lb != null)
        {
           // Starting from the current player with a strict less-than test keeps them as best on a
           // tie, so current 50 against an entry of 50 still shows the winner greeting.
           Player best_player = current_player;
           foreach (Player player in lb.players)
           {
               if(best_player.score < player.score)
               {
                   best_player = player;
               }
           }
           scoreValueLabel.text = current_player.score.ToString();
           bestScoreValueLabel.text = best_player.score.ToString();
           greatingLabel.text = Localization.instance.Get(best_player == current_player ? "You are the winner!" : "Try again!");
        }
        else
        {
            scoreValueLabel.text = current_player.score.ToString();
            greatingLabel.text = Localization.instance.Get("Try again!");
            // This fixed text is not passed through Localization, unlike the greeting.
            bestScoreValueLabel.text = "Uncknown";
            Debug.LogError("Can't show round results: the leaderboard is null");
        }
    }
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

}
