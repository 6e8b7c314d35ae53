namespace AvatarBasket
{
    /// <summary>
    /// Forma de pintar una entidad
    /// </summary>
    public enum cTipoRender
    {
        // modelo con su textura y la luz por defecto
        normal = 0,
        // modelo con la luz ya pintada en su textura (sin luces)
        lightmap = 1,
        // modelo con transparencia
        normalAlpha = 2,
    }
}
