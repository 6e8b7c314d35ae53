namespace AvatarBasket
{
    /// <summary>
    /// Que hace el StorageDeviceManager despues de avisar de que no hay dispositivo
    /// </summary>
    public enum StorageDeviceSelectorEventResponse
    {
        // no se vuelve a pedir dispositivo
        Cancel,
        // se vuelve a mostrar el selector hasta que se elija un dispositivo
        Force,
    }
}
