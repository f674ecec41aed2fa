// Stand-in for the player controller, which the game takes from outside: only the fields that
// GameManager reads and writes. Hit points are on the 0..100 scale that GameManager uses.
using UnityEngine;

/// <summary>
/// The player: where it stands, its hit points and its weapons.
/// </summary>
public class FPSPlayer : MonoBehaviour
{
    //-------------------------------------------------------------
    public float hitPoints = 100f;
    public float maximumHitPoints = 100f;
    public PlayerWeapons PlayerWeaponsComponent;
}

/// <summary>
/// The player's weapons; currentWeapon is the index of the weapon in hand.
/// </summary>
public class PlayerWeapons : MonoBehaviour
{
    //-------------------------------------------------------------
    public int currentWeapon;
}
