/*
 * Sets up a player character with radius 32, adds weapon 3 and makes the weapon at the current
 * weaponIndex its active weapon.
 */
namespace BriraVo.Sprites.Players
{
    public class PlayerThud : BasePlayerCharacter
    {
        public PlayerThud ()
            : base ("char_thud",  THUD)
        {
            radius = 32;
            addWeapon(3);
            weapon = weaponCollection [weaponIndex];
        }
    }
}
