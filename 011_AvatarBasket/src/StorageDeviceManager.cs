using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace AvatarBasket
{
    /// <summary>
    /// Componente que pide al jugador un dispositivo de almacenamiento y vigila que siga conectado.
    /// </summary>
    public class StorageDeviceManager : GameComponent
    {
        private PlayerIndex player;
        private StorageDevice device;
        // hay que mostrar el selector en la siguiente actualizacion
        private bool mostrarSelector = false;

        /// <summary>
        /// El jugador cancelo el selector sin elegir dispositivo
        /// </summary>
        public event EventHandler<StorageDeviceEventArgs> DeviceSelectorCanceled;

        /// <summary>
        /// El dispositivo elegido se ha desconectado
        /// </summary>
        public event EventHandler<StorageDeviceEventArgs> DeviceDisconnected;

        public StorageDeviceManager(Game game, PlayerIndex player)
            : base(game)
        {
            this.player = player;
        }

        /// <summary>
        /// Dispositivo elegido (null mientras no haya ninguno)
        /// </summary>
        public StorageDevice Device
        {
            get { return device; }
        }

        /// <summary>
        /// Pide un dispositivo: el selector se muestra en cuanto la guia este libre
        /// </summary>
        public void PromptForDevice()
        {
            mostrarSelector = true;
        }

        public override void Update(GameTime gameTime)
        {
            // el dispositivo se ha quitado
            if (device != null && !device.IsConnected)
            {
                device = null;
                Responder(DeviceDisconnected);
            }

            if (mostrarSelector && !Guide.IsVisible)
            {
                mostrarSelector = false;
                Guide.BeginShowStorageDeviceSelector(player, SelectorTerminado, null);
            }

            base.Update(gameTime);
        }

        private void SelectorTerminado(IAsyncResult result)
        {
            device = Guide.EndShowStorageDeviceSelector(result);
            if (device == null)
                Responder(DeviceSelectorCanceled);
        }

        /// <summary>
        /// Lanza el evento y, si quien lo escucha responde Force, vuelve a pedir dispositivo
        /// </summary>
        private void Responder(EventHandler<StorageDeviceEventArgs> evento)
        {
            StorageDeviceEventArgs args = new StorageDeviceEventArgs();
            if (evento != null)
                evento(this, args);
            if (args.EventResponse == StorageDeviceSelectorEventResponse.Force)
                mostrarSelector = true;
        }
    }
}
