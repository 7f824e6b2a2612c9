/*
 * Sets up a player character with radius 30, adds weapon 1 and makes the weapon at the current
 * weaponIndex its active weapon.
 */
namespace BriraVo.Sprites.Players
{
    public class PlayerPierce : BasePlayerCharacter
    {

        public PlayerPierce ()
            : base ("char_pierce", PIERCE)
        {
            radius = 30;
            addWeapon(1);
            weapon = weaponCollection [weaponIndex];
        }
    }
}
