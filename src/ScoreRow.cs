/*
 * Displays one ranked leaderboard row. The setters only store values and set a dirty flag, and
 * Update copies rank, name, score and a yellow or white highlight into the three text meshes once
 * per change.
 */
using UnityEngine;

public class ScoreRow : MonoBehaviour {

    [SerializeField]
    tk2dTextMesh ID;
    [SerializeField]
    tk2dTextMesh scoreName;
    [SerializeField]
    tk2dTextMesh score;

    public void SetRow(int rank, string name, int score){
        this.playerName = name;
        this.scoreAmt = score;
        this.rank = rank;
        dirty = true;
    }

    /// <summary>
    /// Keeps the score from the previous SetRow, so the row repaints with that earlier amount.
    /// </summary>
    public void SetRow(int rank, string name){
        this.playerName = name;
        this.rank = rank;
        dirty = true;
    }

    public void Highlight(){
        highlight = true;
        dirty = true;
    }

    public void RemoveHighlight(){
        highlight = false;
        dirty = true;
    }

    public void Update(){
        if (dirty) {

            if(highlight){
                ID.color = Color.yellow;
                scoreName.color = Color.yellow;
                score.color = Color.yellow;
            }else{
                ID.color = Color.white;
                scoreName.color = Color.white;
                score.color = Color.white;
            }

            ID.text = rank + "";
            scoreName.text = playerName;
            score.text = "" + scoreAmt;

            dirty = false;
        }
    }

    public void Restart(){
        // Only the displayed text and colours are cleared; the stored values and highlight remain,
        // so the next setter call repaints with them.
        dirty = false;

        scoreName.text = "";
        score.text = "";
        ID.text = "";

        ID.color = Color.white;
        scoreName.color = Color.white;
        score.color = Color.white;
    }

    bool dirty = false;

    string playerName;
    int rank;
    int scoreAmt;
    bool highlight;
}
