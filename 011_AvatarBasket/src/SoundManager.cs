using Microsoft.Xna.Framework.Audio;

namespace AvatarBasket
{
    /// <summary>
    /// Gestor de sonido: el motor XACT del juego con sus bancos de ondas y de sonidos.
    /// </summary>
    public class SoundManager
    {
        private AudioEngine audioEngine;
        private WaveBank waveBank;
        private SoundBank soundBank;

        public SoundManager()
        {
            audioEngine = new AudioEngine(@"Content\Audio\AvatarBasket.xgs");
            waveBank = new WaveBank(audioEngine, @"Content\Audio\Wave Bank.xwb");
            soundBank = new SoundBank(audioEngine, @"Content\Audio\Sound Bank.xsb");
        }

        /// <summary>
        /// Devuelve un cue nuevo del banco de sonidos
        /// </summary>
        public Cue GetCue(string nombre)
        {
            return soundBank.GetCue(nombre);
        }
    }
}
