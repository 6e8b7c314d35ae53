/*
 * Holds the quality grade shared by actions and barrels. The constructor stores it before
 * subclasses build names from it.
 */
namespace ModShooter.GameSystem.Entities
{
    public class WeaponPart : Item
    {
        protected itemQualityEnum quality;

        public itemQualityEnum Quality
        {
            get { return this.quality; }
        }

        public WeaponPart(GameManager gameManager, itemQualityEnum quality)
            : base(gameManager)
        {
            this.quality = quality;
        }
    }
}
