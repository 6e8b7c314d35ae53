using Microsoft.Xna.Framework.Audio;

namespace AvatarBasket
{
    /// <summary>
    /// Un sonido (o musica) del banco de sonidos que se puede reiniciar y parar.
    /// </summary>
    public class cSound
    {
        private SoundManager soundManager;
        private string nombre;
        private Cue cue;

        public cSound(SoundManager soundManager, string nombre)
        {
            this.soundManager = soundManager;
            this.nombre = nombre;
        }

        /// <summary>
        /// Indica si el sonido esta sonando
        /// </summary>
        public bool IsPlaying()
        {
            return cue != null && cue.IsPlaying;
        }

        /// <summary>
        /// Para el sonido si sonaba y lo hace sonar desde el principio
        /// </summary>
        public void RestartAndPlay()
        {
            Stop();
            // un cue de XACT solo se reproduce una vez, asi que se pide uno nuevo
            cue = soundManager.GetCue(nombre);
            cue.Play();
        }

        public void Stop()
        {
            if (cue != null && cue.IsPlaying)
                cue.Stop(AudioStopOptions.Immediate);
        }
    }
}
