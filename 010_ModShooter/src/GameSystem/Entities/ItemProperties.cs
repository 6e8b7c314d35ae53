/*
 * Lookup tables that turn the quality, ammo type and barrel length enums into numbers and display
 * names. Weapon multiplies their results into damage: a large bullet (20) at Excellent quality
 * (1.25) with a long barrel (1.1) gives 27.5, which is truncated to 27.
 */
namespace ModShooter.GameSystem.Entities
{
    static class ItemQuality
    {
        private const float Broken = 0.5f;
        private const float Poor = 0.75f;
        private const float Good = 1.0f;
        private const float Excellent = 1.25f;

        public static float Modifier(itemQualityEnum quality)
        {
            switch (quality)
            {
                case itemQualityEnum.Broken:
                    return Broken;
                case itemQualityEnum.Poor:
                    return Poor;
                case itemQualityEnum.Good:
                    return Good;
                case itemQualityEnum.Excellent:
                    return Excellent;
                // An unlisted quality gives 0, which zeroes any stat scaled by it. Action's
                // FireRate then raises its result to 1.
                default:
                    return 0f;
            }
        }
    }

    static class AmmoType
    {
        private const float smallBulletDamage = 5f;
        private const float largeBulletDamage = 20f;
        /// <summary>
        /// Damage is per projectile, and Weapon fires eight pellets for each shotgun shot.
        /// </summary>
        private const float shotgunDamage = 2f;

        public static float Damage(ammoTypeEnum ammoType)
        {
            switch (ammoType)
            {
                case ammoTypeEnum.SmallBullet:
                    return smallBulletDamage;
                case ammoTypeEnum.LargeBullet:
                    return largeBulletDamage;
                case ammoTypeEnum.Shotgun:
                    return shotgunDamage;
                // Unlisted ammo types deal no damage.
                default:
                    return 0f;
            }
        }

        /// <summary>
        /// Names each ammo type by the gun that fires it. The result is part of generated part and
        /// weapon names, with "Gun" for unlisted values.
        /// </summary>
        public static string ToString(ammoTypeEnum ammoType)
        {
            switch (ammoType)
            {
                case ammoTypeEnum.LargeBullet:
                    return "Rifle";
                case ammoTypeEnum.Shotgun:
                    return "Shotgun";
                case ammoTypeEnum.SmallBullet:
                    return "Pistol";
                default:
                    return "Gun";
            }
        }
    }

    static class BarrelLength
    {
        private const float shortDamageMod = 0.8f;
        private const float mediumDamageMod = 1.0f;
        private const float longDamageMod = 1.1f;

        public static float DamageMod(barrelLengthEnum barrelLength)
        {
            switch (barrelLength)
            {
                case barrelLengthEnum.Short:
                    return shortDamageMod;
                case barrelLengthEnum.Medium:
                    return mediumDamageMod;
                case barrelLengthEnum.Long:
                    return longDamageMod;
                // An unlisted length gives 0, which makes the weapon's computed damage 0.
                default:
                    return 0f;
            }
        }
    }
}
