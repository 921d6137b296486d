using UnityEngine;

/// <summary>
/// Reads the input device each frame into fields the player's scripts read.
/// </summary>
public class PlayerInputController : MonoBehaviour
{
    public Vector2 movementDir;
    public Vector2 mouseDelta;
    public bool fireInput;
    public bool aimInput;
    public bool abilityTrigger;
    public bool switchWeaponInput;

    private void Update()
    {
        movementDir = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        mouseDelta = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
        fireInput = Input.GetButton("Fire1");
        aimInput = Input.GetButton("Fire2");
        abilityTrigger = Input.GetButton("Jump");
        // True only in the frame of the press, as the weapons swap on every frame it is true.
        switchWeaponInput = Input.GetButtonDown("Switch Weapon");
    }
}
