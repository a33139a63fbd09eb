/*
 * Writes the player's score and previous high score into text meshes and can show a new-high-score
 * marker; Restart hides that marker and blanks the high score, leaving the player score text as it
 * is.
 */
using UnityEngine;

public class ScoreBoard : MonoBehaviour {
    [SerializeField]
    tk2dTextMesh playerScore;
    [SerializeField]
    tk2dTextMesh prevHighScore;
    [SerializeField]
    tk2dTextMesh isHighScore;

	public void SetPlayerScore(int score){
        playerScore.text = score.ToString();
    }

    public void SetPlayerPrevHighScore(int highScore, bool newHighScore){
        prevHighScore.text = highScore.ToString();

        if (newHighScore) {
            isHighScore.gameObject.SetActive(true);
        }else{

        }
    }

    public void Restart(){
        isHighScore.gameObject.SetActive (false);
        prevHighScore.text = "";
    }
}
