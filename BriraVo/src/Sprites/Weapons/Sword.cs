/*
 * Defines the sword weapon, passing the SWORD type to BaseWeapon.
 */
namespace BriraVo.Sprites.Weapons
{
    public class Sword : BaseWeapon
    {

        public Sword()
            : base(SWORD)
        {
        }
    }
}
