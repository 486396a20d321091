/*
 * Holds the labels and sprites for one ranking row, and lets the player visit the user shown in
 * that row.
 */
using UnityEngine;

public class RankingIndex : MonoBehaviour {
    public UILabel playerName;
    public UILabel rank;
    public UILabel date;
    public UILabel point;
    public UILabel stage;
    public UILabel country;
    public UISprite countrySprite;
    public UISprite animalIcon;

    public GameObject visitButton;

    public int userId;

    void Start() {
    }

    void Update() {
    }

    public void Visit() {
        // A zero or negative id means the row has no real user, so Visit does nothing.
        if (userId <= 0) {
            return;
        }

        PostManager.SetAutoOpen(PostManager.WindowType.Ranking);
        PostManager.VisitFromUserId(userId);
    }
}
