using UnityEngine;

/// <summary>
/// HP and death of one fighter ("player" or a "bot"). HP at or below 0 means death.
/// </summary>
public class Stats : MonoBehaviour {

    public float HP;
    public bool dead;

    void Update () {

        if (HP <= 0) {
            Dead ();
        }
    }

    /// <summary>
    /// Acts once although callers repeat it every frame: a bot's death scores, the player's ends
    /// the round.
    /// </summary>
    public void Dead () {

        if (dead) {
            return;
        }
        dead = true;

        Manager Manager = GameObject.Find ("total").GetComponent<Manager> ();
        if (gameObject.name == "player") {
            Manager.GameEnd ();
        } else {
            Manager.ScorePlus ();
        }
    }
}
