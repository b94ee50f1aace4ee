using UnityEngine;

/// <summary>
/// The level's UI that GameController reaches: the level panel (child 1 the timer label, child 4
/// the touch marker) and the sprite that a reached dot takes. The scene sets both.
/// </summary>
public class UIManager : MonoBehaviour {

    public GameObject panelLevel;
    public Sprite newDotSprite;
}
