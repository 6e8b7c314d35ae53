using System;

namespace AvatarBasket
{
    /// <summary>
    /// Argumentos de los eventos del StorageDeviceManager: quien escucha decide la respuesta.
    /// </summary>
    public class StorageDeviceEventArgs : EventArgs
    {
        private StorageDeviceSelectorEventResponse eventResponse = StorageDeviceSelectorEventResponse.Cancel;

        public StorageDeviceSelectorEventResponse EventResponse
        {
            get { return eventResponse; }
            set { eventResponse = value; }
        }
    }
}
