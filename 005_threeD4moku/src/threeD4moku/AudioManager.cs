/*
 * Plays XACT sound cues and looping background songs through one static instance. Initialize must
 * run before PlayCue or PlayMusic, since both read that instance. It builds the audio engine, wave
 * bank and sound bank and adds the instance to the game's components. Its Update then advances the
 * audio engine once per frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace threeD4moku
{
    /// <summary>
    /// 効果音（XACT のキュー）と BGM（Song）を鳴らす。どの画面からでも呼べるように static にしている。
    /// </summary>
    public class AudioManager : GameComponent
    {
        static AudioManager audioManager = null;

        AudioEngine audioEngine;
        WaveBank waveBank;
        SoundBank soundBank;
        ContentManager content;

        private AudioManager(Game game, string settingsFile, string waveBankFile, string soundBankFile)
            : base(game)
        {
            audioEngine = new AudioEngine(settingsFile);
            waveBank = new WaveBank(audioEngine, waveBankFile);
            soundBank = new SoundBank(audioEngine, soundBankFile);
            // Songs load through this manager of its own, rooted at "Content". Asking for the same
            // name again returns the cached asset.
            content = new ContentManager(game.Services, "Content");
        }

        /// <summary>
        /// 音の準備。ゲームのコンポーネントに加えて毎フレーム更新させる
        /// </summary>
        public static void Initialize(Game game, string settingsFile, string waveBankFile, string soundBankFile)
        {
            audioManager = new AudioManager(game, settingsFile, waveBankFile, soundBankFile);
            game.Components.Add(audioManager);
        }

        /// <summary>
        /// 効果音を一回鳴らす
        /// </summary>
        public static void PlayCue(string cueName)
        {
            audioManager.soundBank.GetCue(cueName).Play();
        }

        /// <summary>
        /// BGM を切り替える。繰り返し鳴らす
        /// </summary>
        public static void PlayMusic(string songName)
        {
            // Stopping first ends any song already playing, so each call replaces the music
            // instead of queuing it.
            MediaPlayer.Stop();
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Play(audioManager.content.Load<Song>(songName));
        }

        public override void Update(GameTime gameTime)
        {
            audioEngine.Update();

            base.Update(gameTime);
        }
    }
}
