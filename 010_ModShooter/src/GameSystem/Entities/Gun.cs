namespace ModShooter.GameSystem.Entities
{
    #region Enums
    /// <summary>
    /// enum for item quality
    /// </summary>
    public enum itemQualityEnum { Broken, Poor, Good, Excellent }
    /// <summary>
    /// enum for barrell length
    /// </summary>
    public enum barrelLengthEnum { Short, Medium, Long }
    /// <summary>
    /// enum for ammo type
    /// </summary>
    public enum ammoTypeEnum { SmallBullet, LargeBullet, Shotgun }
    #endregion
}
